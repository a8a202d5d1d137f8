/*
 * Runs an APIRemotingServiceClass as a Windows service, starting and stopping it on separate
 * threads so OnStart and OnStop return without waiting for them. The stop thread first joins the
 * start thread, so Stop is called only after Start has finished. The remoting object is created on
 * the first start and reused on later starts.
 */
using System.ComponentModel;
using System.ServiceProcess;
using GarriVel.GraphicsAmplifier.RemotingService;
using System.Configuration.Install;
using System.Threading;


namespace GarriVel.GraphicsAmplifier.WindowsService
{
    public class GraphicsAmplifierWindowsService : ServiceBase
    {
        private APIRemotingServiceClass remotingService;

        private IContainer components = null;

        private Thread thStart;

        public GraphicsAmplifierWindowsService()
        {
            InitializeComponent();
        }

        protected override void OnStart(string[] args)
        {
            // Start runs on its own thread, and thStart is kept in a field so stopService can wait
            // for it to finish.
            thStart = new Thread(startService);
            thStart.Start();
        }

        protected override void OnStop()
        {       
            Thread thStop = new Thread(stopService);
            thStop.Start();
        }

        private void startService()
        {
            if (remotingService == null)
            {
                remotingService = new APIRemotingServiceClass();
            }

            remotingService.Start();
        }

        private void stopService()
        {
            // Waiting here keeps Stop from running while Start is still in progress on the other
            // thread.
            thStart.Join();
            if (remotingService == null)
            {
                return;
            }

            remotingService.Stop();
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support 
        /// </summary> 
        private void InitializeComponent() 
        { 
            this.ServiceName = "GraphicsAmplifierWindowsService"; 
        } 

        /// <summary> 
        /// Clean up any resources being used. 
        /// </summary> 
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param> 
        protected override void Dispose(bool disposing) 
        { 
            if (disposing && (components != null)) 
            { 
                components.Dispose(); 
            } 

            base.Dispose(disposing); 
        } 

        #endregion
    }
}
