using System;
using System.Threading;
using System.ServiceProcess;
using System.Configuration.Install;
using System.Management;
using System.Collections.Specialized;


namespace JaldeMex.GatewayService.ServiceControl
{
    /// <summary>
    /// Watches one Windows service on a background thread and raises Changed before and after each
    /// Running/Stopped transition, and on every failed poll.
    /// </summary>
    public class ServiceMonitorManaged
    {
        private Thread monitorThread;
        private string serviceName;
        public delegate void ServiceChangeHandler(object sender, ManagedServiceChangeArgs e);

        public event ServiceChangeHandler Changed;

        /// <summary>
        /// The finalizer only clears the thread reference; it does not wait for or abort the
        /// monitor thread.
        /// </summary>
        ~ServiceMonitorManaged()
        {
            // Perform the service cleanup by disposing
            Dispose(false);
        }

        public ServiceMonitorManaged(string serviceName)
        {
            this.serviceName = serviceName;
        }

        private void Dispose(bool disposing)
        {
            // Suppressing finalization only on explicit Dispose keeps the finalizer from running
            // Stop a second time.
            if (disposing)
            {
                System.GC.SuppressFinalize(this);
            }

            Stop();
        }

        public void Dispose()
        {
            Dispose(true);
        }

        public void Start()
        {
            lock (this)
            {
                // The thread object is created once and reused, so a Start after the thread has
                // finished would try to restart a dead thread and throw.
                if (monitorThread == null)
                {
                    monitorThread = new Thread(MonitorThread);
                    // Background thread so a blocked WaitForStatus never keeps the process alive
                    // on exit.
                    monitorThread.IsBackground = true;
                }

                if (!monitorThread.IsAlive)
                    monitorThread.Start();
            }
        }

        public void Stop()
        {
            lock (this)
            {
                if (monitorThread != null)
                {
                    // Stop only clears the reference; the loop checks it after the next status
                    // change or failed poll, so the thread can stay blocked in WaitForStatus until
                    // the service changes state. A Start meanwhile makes a new thread, and the old
                    // one, no longer the monitor thread, ends at its next check.
                    monitorThread = null;
                }
            }
        }

        /// <summary>
        /// The loop ends when this thread is no longer monitorThread after a transition or a
        /// failed poll, or when the outer catch swallows an exception thrown by the inner handler
        /// or by a Changed subscriber.
        /// </summary>
        public void MonitorThread()
        {
            try
            {
                while (true)
                {
                    ServiceController sc = null;
                    try
                    {
                        sc = new ServiceController(serviceName);

                        // Waits for the opposite of the current state, so any state other than
                        // Running (including pending states) waits for Running.
                        ServiceControllerStatus waitForChange =
                            sc.Status == ServiceControllerStatus.Running
                                ? ServiceControllerStatus.Stopped
                                : ServiceControllerStatus.Running;

                        // fire off the status event update, so we can react to restarts
                        if (Changed != null)
                        {

                            ManagedServiceChangeArgs args = new ManagedServiceChangeArgs(this);
                            Changed(this, args);
                        }

                        // block for the service to stop or start
                        sc.WaitForStatus(waitForChange);
                        sc.Close();

                        // fire off the status event update, so we can react to restarts
                        if (Changed != null)
                        {

                            ManagedServiceChangeArgs args = new ManagedServiceChangeArgs(this);
                            Changed(this, args);
                        }

                    }
                    catch (System.Exception)
                    {
                        // On any failure, including a service that does not exist, the loop raises
                        // Changed and retries every 2 seconds until it is stopped.
                        if (sc != null)
                            sc.Close();

                        // in case of exception, or the service doesn't exist, flag it, sleep for a little while, and continue iteration - this keeps the app from crashing
                        if (Changed != null)
                        {

                            ManagedServiceChangeArgs args = new ManagedServiceChangeArgs(this);
                            Changed(this, args);
                        }

                        // wait before iterating again, so that we don't spin!
                        Thread.Sleep(2000);
                    }

                    // kick out when the thread signals us to, after a transition or a failed poll
                    if (monitorThread != Thread.CurrentThread)
                        break;
                }
            }
            catch (Exception) { }
            finally
            {
                lock (this)
                {
                    // A thread that Stop already released leaves a newer monitor thread running.
                    if (monitorThread == Thread.CurrentThread)
                        monitorThread = null;
                }
            }
        }

        /// <summary>
        /// Returns the service binary path with surrounding quotes removed, or an empty string when
        /// the service is not found or WMI fails.
        /// </summary>
        public static string GetServicePath(string ServiceName)
        {
            try
            {
                using (ManagementClass mService = new ManagementClass("Win32_Service"))
                using (ManagementObjectCollection mInstances = mService.GetInstances())
                {
                    foreach (ManagementObject mInstance in mInstances)
                    {
                        if (mInstance.GetPropertyValue("Name").ToString() == ServiceName)
                        {
                            // Trim only strips quote characters at the ends, so any arguments after
                            // the quoted path stay in the returned string.
                            return mInstance.GetPropertyValue("PathName").ToString().Trim('"');
                        }
                    }
                }
                return string.Empty;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Uninstall runs first so the install under the same name does not collide; it swallows
        /// its own errors, so a failed uninstall still lets the install be tried. A failed install
        /// throws to the caller.
        /// </summary>
        public static void SwitchService(string serviceName, string newFilePath)
        {
            ServiceMonitorManaged.UninstallService(serviceName);
            ServiceMonitorManaged.InstallService(serviceName, newFilePath);
        }

        /// <summary>
        /// Installs the service as LocalSystem with automatic start. An error is passed on to the
        /// caller.
        /// </summary>
        public static void InstallService(string serviceName, string filePath)
        {
            try
            {
                // set the privileges
                ServiceProcessInstaller processInstaller = new ServiceProcessInstaller();
                processInstaller.Account = ServiceAccount.LocalSystem;

                System.ServiceProcess.ServiceInstaller serviceInstaller = new System.ServiceProcess.ServiceInstaller();
                InstallContext ctx = new InstallContext();

                String path = String.Format("/assemblypath={0}", filePath);
                String[] cmdline = { path };

                // bug on the installer: it parses all arguments,
                // including parent's cmdline and that can be corrupted
                // hence, we overwrite them
                ctx = new InstallContext("", cmdline);

                serviceInstaller.Context = ctx;
                serviceInstaller.DisplayName = serviceName;
                serviceInstaller.Description = "";
                serviceInstaller.ServiceName = serviceName;
                serviceInstaller.StartType = ServiceStartMode.Automatic;
                serviceInstaller.Parent = processInstaller;

                foreach (GatewaySource src in GatewayCollection.Gateways)
                {
                    // A dependency is added only when the gateway's declared dependency service is
                    // itself installed; otherwise the install would fail on a missing dependent
                    // service.
                    if (filePath.Equals(src.Path) && !String.IsNullOrEmpty(src.Dependency) && !String.IsNullOrEmpty(ServiceMonitorManaged.GetServicePath(src.Dependency)))
                    {
                        serviceInstaller.ServicesDependedOn = new string[] { src.Dependency };
                    }
                }

                ListDictionary state = new ListDictionary();
                serviceInstaller.Install(state);

                // Recorded only after Install returns without throwing.
                Configuration.ServiceSettings.LastActiveGateway = filePath;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Every error is swallowed, so uninstalling a service that is not installed is a no-op for
        /// the caller.
        /// </summary>
        public static void UninstallService(string serviceName)
        {
            try
            {
                System.ServiceProcess.ServiceInstaller serviceInstaller = new System.ServiceProcess.ServiceInstaller();
                InstallContext ctx = new InstallContext("", null);
                serviceInstaller.Context = ctx;
                serviceInstaller.ServiceName = serviceName;

                serviceInstaller.Uninstall(null);
            }
            catch (Exception)
            {
            }
        }
    }
}
