using System.ServiceProcess;

namespace JaldeMex.GatewayService.ServiceControl
{
    /// <summary>
    /// Queries and controls one Windows service by name through the service control manager.
    /// </summary>
    public class ServiceMonitor
    {
        /// <summary>
        /// The service's program path; empty when the service is not installed.
        /// </summary>
        public static string QueryServiceConfig(string serviceName)
        {
            return ServiceMonitorManaged.GetServicePath(serviceName);
        }

        public static ServiceControllerStatus QueryServiceStatus(string serviceName)
        {
            ServiceControllerStatus status = ServiceControllerStatus.Stopped;
            WithController(serviceName, sc => status = sc.Status);
            return status;
        }

        public static void StartService(string serviceName)
        {
            WithController(serviceName, sc => sc.Start());
        }

        public static void StopService(string serviceName)
        {
            WithController(serviceName, sc => sc.Stop());
        }

        /// <summary>
        /// Stops the service when it is not stopped, waits until it is, then starts it.
        /// </summary>
        public static void RestartService(string serviceName)
        {
            WithController(serviceName, sc =>
            {
                if (sc.Status != ServiceControllerStatus.Stopped)
                {
                    sc.Stop();
                }
                sc.WaitForStatus(ServiceControllerStatus.Stopped);
                sc.Start();
            });
        }

        /// <summary>
        /// Runs the action on a controller for the service and closes the controller afterwards.
        /// </summary>
        private static void WithController(string serviceName, System.Action<ServiceController> action)
        {
            ServiceController sc = new ServiceController(serviceName);
            try
            {
                action(sc);
            }
            finally
            {
                sc.Close();
            }
        }

        /// <summary>
        /// Installs the service as ServiceMonitorManaged.InstallService does (which names it after
        /// the service), then starts it.
        /// </summary>
        public static void InstallAndStart(string serviceName, string displayName, string filePath)
        {
            ServiceMonitorManaged.InstallService(serviceName, filePath);
            StartService(serviceName);
        }
    }
}
