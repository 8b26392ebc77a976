/*
 * Windows service whose OnStart and OnStop hand the work to an MNGSvcCls instance through StartSvc
 * and Stop. That instance is created along with the service object, so it already exists before
 * OnStart runs.
 */
using System.ServiceProcess;
using AAC_AMC;
using AppCommon.Log;
namespace TallaRo
{
    public class Service1 : ServiceBase
    {
        private EventTextLog eventTextLog = new EventTextLog();
        private MNGSvcCls mNGSvcCls = new MNGSvcCls();
        private System.ComponentModel.IContainer components = null;

        public Service1()
        {
            InitializeComponent();

        }

        protected override void OnStart(string[] args)
        {
            mNGSvcCls.StartSvc();
        }

        protected override void OnStop()
        {
            mNGSvcCls.Stop();
        }

        /// <summary>
        /// Disposes the component container when disposing is true, then lets ServiceBase release
        /// its own resources.
        /// </summary>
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
            components = new System.ComponentModel.Container();
        }
       
    }
}
