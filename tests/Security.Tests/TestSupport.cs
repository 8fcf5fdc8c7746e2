/*
 * Helpers for tests that touch process-wide state: free ports, registered remoting channels and a
 * service process run from its own copy of the output folder. RunUnderMonoService rewrites one
 * appSettings value in the copied config and starts mono-service in the foreground. A background
 * task reads standard output until the start marker appears or the stream ends. The callback runs
 * only if the process is still alive, and the process is killed and the folder deleted before the
 * output is returned.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Remoting.Channels;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Linq;
using Xunit;

// Remoting channels are process-wide.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Security.Tests
{
    internal static class TestSupport
    {
        internal static int FreePort()
        {
            // Port 0 lets the system pick an unused port; the listener is stopped so the caller
            // can bind that port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        internal static void UnregisterChannels(params string[] names)
        {
            // GetChannel gives null for a name that is not registered, so names a test never used
            // are skipped.
            foreach (var channel in names.Select(ChannelServices.GetChannel).Where(c => c != null))
            {
                ChannelServices.UnregisterChannel(channel);
            }
        }

        /// <summary>
        /// Starts the exe under mono-service, as its users do, from a copy of the test's output folder
        /// with one appSettings value replaced. Reads its output until it prints
        /// <paramref name="started"/> (then runs <paramref name="whileRunning"/>) or exits.
        /// </summary>
        internal static string RunUnderMonoService(string exe, string key, string value, string started, Action whileRunning)
        {
            var dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            foreach (var file in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory))
            {
                File.Copy(file, Path.Combine(dir, Path.GetFileName(file)));
            }
            var config = XDocument.Load(Path.Combine(dir, exe + ".config"));
            // Single throws unless the config has exactly one add element with that key.
            config.Descendants("add").Single(e => (string)e.Attribute("key") == key).SetAttributeValue("value", value);
            config.Save(Path.Combine(dir, exe + ".config"));

            var output = new StringBuilder();
            var info = new ProcessStartInfo("mono-service", $"--no-daemon -l:{dir}/lock {exe}") { WorkingDirectory = dir, UseShellExecute = false, RedirectStandardOutput = true };
            using (var process = Process.Start(info))
            {
                var reading = Task.Run(() =>
                {
                    string line;
                    do
                    {
                        // ReadLine returns null once the process closes its output; that null
                        // still appends an empty line before the loop ends.
                        line = process.StandardOutput.ReadLine();
                        output.AppendLine(line);
                    }
                    while (line != null && !line.Contains(started));
                });
                try
                {
                    if (reading.Wait(60000) && !process.HasExited)
                    {
                        whileRunning();
                    }
                }
                finally
                {
                    if (!process.HasExited)
                    {
                        process.Kill();
                    }
                    process.WaitForExit();
                }
            }
            Directory.Delete(dir, true);
            return output.ToString();
        }
    }
}
