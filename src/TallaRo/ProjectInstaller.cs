/*
 * Registers the executable as a Windows service named LanraZo that runs as LocalSystem and starts
 * automatically. An AfterInstall handler starts the service right after installation.
 */
using System.ComponentModel;
using System.Configuration.Install;
using System.ServiceProcess;

namespace TallaRo
{
   [RunInstaller(true)]
    public class ProjectInstaller : Installer
    {
        private ServiceProcessInstaller LanraZoProcessInstaller;
        private ServiceInstaller TallaRoInstaller;
        private IContainer components = null;

        public ProjectInstaller()
        {
            InitializeComponent();
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            LanraZoProcessInstaller = new ServiceProcessInstaller();
            TallaRoInstaller = new ServiceInstaller();
            LanraZoProcessInstaller.Account = ServiceAccount.LocalSystem;
            LanraZoProcessInstaller.Password = null;
            LanraZoProcessInstaller.Username = null;
            TallaRoInstaller.Description = "LanraZo Svc";
            TallaRoInstaller.DisplayName = "LanraZo";
            TallaRoInstaller.ServiceName = "LanraZo";
            TallaRoInstaller.StartType = ServiceStartMode.Automatic;
            TallaRoInstaller.AfterInstall += new InstallEventHandler(ServiceInstaller_AfterInstall);
            Installers.AddRange(new Installer[] { LanraZoProcessInstaller, TallaRoInstaller });
        }

        /// <summary>
        /// sender is the ServiceInstaller that raised the event. Start sends the start request and
        /// returns without waiting for the service to reach the running state.
        /// </summary>
        public void ServiceInstaller_AfterInstall(object sender, InstallEventArgs e)
        {
            ServiceInstaller installer = (ServiceInstaller)sender;
            using (ServiceController sc = new ServiceController(installer.ServiceName))
            {
                sc.Start();
            }
        }
    }
}
