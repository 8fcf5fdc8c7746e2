/*
 * Checks the installers that ProjectInstaller holds: exactly one process installer running as
 * LocalSystem, and exactly one service installer with delayed automatic start. The service
 * installer's name must match BackupService's own ServiceName. Single throws if either kind is
 * missing or repeated.
 */
using System.Linq;
using System.ServiceProcess;
using PELDEBEX.ServerCluster.Personal.Backup;
using ServiceHost;
using Xunit;

namespace Security.Tests
{
    public class ProjectInstallerTests
    {
        [Fact]
        public void InstallsTheBackupServiceAsLocalSystemWithDelayedAutomaticStart()
        {
            var installers = new ProjectInstaller().Installers;
            var process = installers.OfType<ServiceProcessInstaller>().Single();
            var service = installers.OfType<ServiceInstaller>().Single();

            Assert.Equal(ServiceAccount.LocalSystem, process.Account);
            Assert.Equal(ServiceStartMode.Automatic, service.StartType);
            Assert.True(service.DelayedAutoStart);
            Assert.Equal(new BackupService().ServiceName, service.ServiceName);
            Assert.Equal("WebFrame.Client.Service", service.DisplayName);
            Assert.Equal("WebFrame.Client.Service", service.Description);
        }
    }
}
