using System.ServiceProcess;
using System.Windows.Forms;
namespace TallaRo
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main()
        {
            // The process must be launched by the Service Control Manager; ServiceBase.Run blocks
            // until the service stops.
            ServiceBase[] ServicesToRun;
            ServicesToRun = new ServiceBase[]
			{new Service1()}; ServiceBase.Run(ServicesToRun);
        }

    }
}
