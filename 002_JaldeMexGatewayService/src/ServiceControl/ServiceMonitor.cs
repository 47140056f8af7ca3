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
            ServiceController sc = new ServiceController(serviceName);
            try
            {
                return sc.Status;
            }
            finally
            {
                sc.Close();
            }
        }

        public static void StartService(string serviceName)
        {
            ServiceController sc = new ServiceController(serviceName);
            try
            {
                sc.Start();
            }
            finally
            {
                sc.Close();
            }
        }

        public static void StopService(string serviceName)
        {
            ServiceController sc = new ServiceController(serviceName);
            try
            {
                sc.Stop();
            }
            finally
            {
                sc.Close();
            }
        }

        /// <summary>
        /// Stops the service when it is not stopped, waits until it is, then starts it.
        /// </summary>
        public static void RestartService(string serviceName)
        {
            ServiceController sc = new ServiceController(serviceName);
            try
            {
                if (sc.Status != ServiceControllerStatus.Stopped)
                {
                    sc.Stop();
                }
                sc.WaitForStatus(ServiceControllerStatus.Stopped);
                sc.Start();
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
