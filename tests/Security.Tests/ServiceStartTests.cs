/*
 * Starts each executable under mono-service with its port setting replaced and checks its console
 * output. Each row gives the exe, the appSettings key holding its port, a line to expect and the
 * line that marks a completed start.
 */
using System.Net.Sockets;
using Xunit;

namespace Security.Tests
{
    public class ServiceStartTests
    {
        [Theory]
        [InlineData("Bootstrap.exe", "apiServicePort", "当前系统位数:", "服务启动完成")]
        [InlineData("BackupServer.exe", "Port", "Spring Object Constructed", "Backup-Restore Service Started")]
        public void StartsUnderMonoServiceAndListensOnTheConfiguredPort(string exe, string key, string logged, string started)
        {
            var port = TestSupport.FreePort();
            var connected = false;
            // The TcpClient constructor throws if nothing listens on the port, so connected
            // becomes true only after a real connection.
            var output = TestSupport.RunUnderMonoService(exe, key, port.ToString(), started,
                () => { new TcpClient("127.0.0.1", port).Dispose(); connected = true; });

            Assert.Contains(logged, output);
            Assert.Contains(started, output);
            Assert.True(connected);
        }

        [Theory]
        [InlineData("Bootstrap.exe", "apiServicePort", "服务启动异常", "服务启动完成")]
        [InlineData("BackupServer.exe", "Port", "Error on constructing spring object", "Backup-Restore Service Started")]
        public void StartFailsOnAPortThatIsNotANumber(string exe, string key, string failed, string started)
        {
            // The callback does nothing; failure is judged from the captured output alone.
            var output = TestSupport.RunUnderMonoService(exe, key, "not-a-port", started, () => { });

            Assert.Contains(failed, output);
            Assert.DoesNotContain(started, output);
        }
    }
}
