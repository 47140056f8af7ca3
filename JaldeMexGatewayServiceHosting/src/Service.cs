using JaldeMex.GatewayService;
using System;
using System.Diagnostics;
using System.ServiceModel;
using System.ServiceProcess;
using System.Threading;

namespace JaldeMex.GatewayServiceHosting
{
    public class Service : ServiceBase
    {
        private ServiceHost host;
        private System.ComponentModel.IContainer components;

        [Conditional("DEBUG_SERVICE")]
        private static void DebugMode()
        {
            // wait for debugger
            Debugger.Break();
        }

        public Service()
        {
            InitializeComponent();
        }

        protected override void OnStart(string[] args)
        {
            // The attempts to open the host can take two minutes, longer than the service control
            // manager waits for OnStart, so they run on a thread of their own; a host that never
            // opens ends the service with its error.
            new Thread(Start) { IsBackground = true }.Start();
        }

        /// <summary>
        /// Nimmt die Kommunikation auf (benutzt ServiceHost).
        /// </summary>
        public void Start()
        {
            // Each failed attempt waits 5 seconds, so 24 attempts give about 2 minutes before
            // the last error is passed on to the caller.
            for(int i=0; i< 24; i++)    // 2 minutes (24 * 5 sec)
            {
                try
                {
                    // A fresh host is created on every attempt, since a host whose Open failed is
                    // not reused.
                    host = ServiceHostConfiguration.CreateServiceHost();
                    host.Open();
                }
                catch(Exception exception)
                {
                    ServiceDebugger.WriteExceptionAndStackTrace(exception, true);
                    // The failed host is released before the next attempt replaces it.
                    if (host != null)
                    {
                        host.Abort();
                    }
                    // After the last attempt the error goes to the caller.
                    if (i == 23)
                    {
                        throw;
                    }
                    Thread.Sleep(5 * 1000); // 5 sec
                    continue;
                }
                // Reached only after Open succeeds; ends the retry loop.
                break;
            }
        }
        protected override void OnStop()
        {
            Stop();
        }

        /// <summary>
        /// Stellt die Kommunikation ein (ServiceHost wird geschlossen).
        /// </summary>
        public void Stop()
        {
            try
            {
                if (host != null)
                {
                    // A faulted host cannot be closed gracefully, so it is aborted instead.
                    if (host.State == CommunicationState.Faulted)
                    {
                        host.Abort();
                    }
                    else
                    {
                        host.Close();
                    }
                }
            }
            catch (Exception)
            { }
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
            ServiceName = "GatewayTrayService";
        }
    }
}
