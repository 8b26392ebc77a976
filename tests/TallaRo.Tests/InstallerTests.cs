/*
 * Finds by reflection the installer type in AppConfig's assembly and checks the service it
 * registers: its name, automatic start and LocalSystem account.
 */
using System;
using System.ComponentModel;
using System.Configuration.Install;
using System.Linq;
using System.ServiceProcess;
using Xunit;

namespace TallaRo.Tests
{
    public class InstallerTests
    {
        [Fact]
        public void InstallerFoundByInstallutilRegistersLanraZo()
        {
            // installutil runs each public type marked [RunInstaller(true)].
            Type type = typeof(AppConfig).Assembly.GetTypes().Single(t => t.GetCustomAttributes(typeof(RunInstallerAttribute), false).Cast<RunInstallerAttribute>().Any(a => a.RunInstaller));
            Installer installer = (Installer)Activator.CreateInstance(type);
            ServiceInstaller service = installer.Installers.OfType<ServiceInstaller>().Single();
            Assert.Equal("LanraZo", service.ServiceName);
            Assert.Equal(ServiceStartMode.Automatic, service.StartType);
            Assert.Equal(ServiceAccount.LocalSystem, installer.Installers.OfType<ServiceProcessInstaller>().Single().Account);
        }
    }
}
