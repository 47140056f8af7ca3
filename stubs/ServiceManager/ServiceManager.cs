// Stand-in for the Windows service control manager (System.ServiceProcess,
// System.Configuration.Install) and WMI (System.Management), hosts this machine lacks: only the
// members this project calls. It keeps its state in one folder, GATEWAY_SCM_DIR (default
// <temp>/gateway-scm): services/<name>.service (display name, program path, dependencies),
// services/<name>.pid (the process of a running service) and devices.txt (the Win32_PnPEntity
// device names, one a line; none unless a test or run records some).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;

namespace System.ServiceProcess
{
    public enum ServiceControllerStatus
    {
        Stopped = 1,
        StartPending = 2,
        StopPending = 3,
        Running = 4,
        ContinuePending = 5,
        PausePending = 6,
        Paused = 7
    }

    /// <summary>
    /// Only Automatic is defined here; the real enum also has Boot, System, Manual and Disabled.
    /// </summary>
    public enum ServiceStartMode
    {
        Automatic = 2
    }

    /// <summary>
    /// Only LocalSystem is defined here; the real enum also has LocalService, NetworkService and
    /// User.
    /// </summary>
    public enum ServiceAccount
    {
        LocalSystem = 2
    }

    internal static class ServiceStore
    {
        /// <summary>The state folder: GATEWAY_SCM_DIR, else gateway-scm in the temp folder.</summary>
        public static string Root
        {
            get
            {
                string root = Environment.GetEnvironmentVariable("GATEWAY_SCM_DIR");
                return string.IsNullOrEmpty(root) ? Path.Combine(Path.GetTempPath(), "gateway-scm") : root;
            }
        }

        public static string Folder
        {
            get { return Directory.CreateDirectory(Path.Combine(Root, "services")).FullName; }
        }

        public static string ServiceFile(string name)
        {
            return Path.Combine(Folder, name + ".service");
        }

        public static string PidFile(string name)
        {
            return Path.Combine(Folder, name + ".pid");
        }

        /// <summary>Display name, program path and dependencies, a line each; null when not installed.</summary>
        public static string[] Read(string name)
        {
            string file = ServiceFile(name);
            return File.Exists(file) ? File.ReadAllLines(file) : null;
        }

        public static IEnumerable<string> Names
        {
            get { return Directory.GetFiles(Folder, "*.service").Select(Path.GetFileNameWithoutExtension); }
        }

        /// <summary>The recorded process, while it lives and still runs the service's program.</summary>
        public static int RunningPid(string name, string programPath)
        {
            string pidFile = PidFile(name);
            int pid;
            if (!File.Exists(pidFile) || !int.TryParse(File.ReadAllText(pidFile).Trim(), out pid))
            {
                return 0;
            }
            string cmdline = Path.Combine("/proc", pid.ToString(), "cmdline");
            try
            {
                return File.Exists(cmdline) && File.ReadAllText(cmdline).Contains(Path.GetFileName(programPath)) ? pid : 0;
            }
            catch (IOException)
            {
                return 0;
            }
        }
    }

    public class ServiceController
    {
        private readonly string name;

        public ServiceController(string name)
        {
            this.name = name;
        }

        private string[] Service
        {
            get
            {
                string[] service = ServiceStore.Read(name);
                if (service == null)
                {
                    throw new InvalidOperationException("Service " + name + " was not found on computer '.'.");
                }
                return service;
            }
        }

        public ServiceControllerStatus Status
        {
            // Reports only Running or Stopped here, never the pending or paused states the real
            // controller can report.
            get { return ServiceStore.RunningPid(name, Service[1]) != 0 ? ServiceControllerStatus.Running : ServiceControllerStatus.Stopped; }
        }

        public void WaitForStatus(ServiceControllerStatus desiredStatus)
        {
            // A wait for Stopped also ends when the process that ran as it began has ended, though
            // another has started since: a stop, reinstall and start can fall within one sample.
            int pid = ServiceStore.RunningPid(name, Service[1]);
            while (Status != desiredStatus)
            {
                if (desiredStatus == ServiceControllerStatus.Stopped && pid != 0 && ServiceStore.RunningPid(name, Service[1]) != pid)
                {
                    return;
                }
                Thread.Sleep(250);
            }
        }

        public void Start()
        {
            string program = Service[1];
            if (Status == ServiceControllerStatus.Running)
            {
                throw new InvalidOperationException("An instance of the service is already running.");
            }
            string fullPath = Path.GetFullPath(program);
            var process = Process.Start(new ProcessStartInfo(fullPath)
            {
                UseShellExecute = false,
                WorkingDirectory = Path.GetDirectoryName(fullPath)
            });
            File.WriteAllText(ServiceStore.PidFile(name), process.Id.ToString());
        }

        /// <summary>
        /// The process is killed and awaited for up to ten seconds here, whereas the real Stop only
        /// sends a stop request and returns without waiting.
        /// </summary>
        public void Stop()
        {
            int pid = ServiceStore.RunningPid(name, Service[1]);
            if (pid == 0)
            {
                throw new InvalidOperationException("Cannot stop " + name + " service on computer '.'.");
            }
            using (Process process = Process.GetProcessById(pid))
            {
                process.Kill();
                process.WaitForExit(10000);
            }
            File.Delete(ServiceStore.PidFile(name));
        }

        /// <summary>
        /// Does nothing here; the real Close releases the controller's handle to the service
        /// control manager.
        /// </summary>
        public void Close()
        {
        }
    }

    public class ServiceProcessInstaller : System.Configuration.Install.Installer
    {
        public ServiceAccount Account { get; set; }
    }

    public class ServiceInstaller : System.Configuration.Install.Installer
    {
        public string DisplayName { get; set; }

        public string Description { get; set; }

        public string ServiceName { get; set; }

        public ServiceStartMode StartType { get; set; }

        public string[] ServicesDependedOn { get; set; }

        /// <summary>Registers the service with the program given by /assemblypath=; fails for a name that exists.</summary>
        public void Install(IDictionary stateSaver)
        {
            // StartType, Description and the service account are not recorded here, unlike the
            // real installer, which registers them with the service control manager.
            if (ServiceStore.Read(ServiceName) != null)
            {
                throw new InvalidOperationException("The specified service already exists: " + ServiceName);
            }
            string program = Context.Parameters["assemblypath"];
            File.WriteAllLines(ServiceStore.ServiceFile(ServiceName),
                new[] { DisplayName ?? ServiceName, program, string.Join(",", ServicesDependedOn ?? new string[0]) });
        }

        /// <summary>Stops the service when it runs and removes it.</summary>
        public void Uninstall(IDictionary savedState)
        {
            var controller = new ServiceController(ServiceName);
            if (controller.Status == ServiceControllerStatus.Running)
            {
                controller.Stop();
            }
            File.Delete(ServiceStore.ServiceFile(ServiceName));
        }
    }
}

namespace System.Configuration.Install
{
    public class Installer
    {
        public InstallContext Context { get; set; }

        public Installer Parent { get; set; }
    }

    public class InstallContext
    {
        public InstallContext()
        {
            Parameters = new StringDictionary();
        }

        /// <summary>Takes /name=value arguments into Parameters.</summary>
        public InstallContext(string logFilePath, string[] commandLine) : this()
        {
            // logFilePath is ignored here; the real context writes its log messages to that file.
            foreach (string argument in commandLine ?? new string[0])
            {
                string text = argument.TrimStart('/', '-');
                int eq = text.IndexOf('=');
                Parameters[eq < 0 ? text : text.Substring(0, eq)] = eq < 0 ? "true" : text.Substring(eq + 1);
            }
        }

        public StringDictionary Parameters { get; private set; }
    }
}

namespace System.Management
{
    public class ManagementObject
    {
        private readonly Dictionary<string, object> properties;

        internal ManagementObject(Dictionary<string, object> properties)
        {
            this.properties = properties;
        }

        /// <summary>
        /// An unknown property gives null here, whereas the real object throws a
        /// ManagementException.
        /// </summary>
        public object GetPropertyValue(string propertyName)
        {
            object value;
            return properties.TryGetValue(propertyName, out value) ? value : null;
        }
    }

    public class ManagementObjectCollection : IEnumerable<ManagementObject>, IDisposable
    {
        private readonly List<ManagementObject> objects;

        internal ManagementObjectCollection(IEnumerable<ManagementObject> objects)
        {
            this.objects = objects.ToList();
        }

        public IEnumerator<ManagementObject> GetEnumerator()
        {
            return objects.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void Dispose()
        {
        }
    }

    /// <summary>Win32_Service: each installed service with its Name and PathName.</summary>
    public class ManagementClass : IDisposable
    {
        private readonly string path;

        public ManagementClass(string path)
        {
            this.path = path;
        }

        /// <summary>
        /// Only Win32_Service is served here, with Name and PathName alone, unlike the real class,
        /// which serves any WMI class.
        /// </summary>
        public ManagementObjectCollection GetInstances()
        {
            if (path != "Win32_Service")
            {
                throw new ManagementException("Invalid class " + path);
            }
            return new ManagementObjectCollection(System.ServiceProcess.ServiceStore.Names.Select(name =>
                new ManagementObject(new Dictionary<string, object>
                {
                    { "Name", name },
                    { "PathName", "\"" + System.ServiceProcess.ServiceStore.Read(name)[1] + "\"" }
                })));
        }

        public void Dispose()
        {
        }
    }

    /// <summary>SELECT ... FROM Win32_PnPEntity: the devices recorded in devices.txt, each with its Name.</summary>
    public class ManagementObjectSearcher : IDisposable
    {
        private readonly string query;

        public ManagementObjectSearcher(string queryString)
        {
            query = queryString;
        }

        /// <summary>
        /// The select list and any WHERE clause are ignored here, so every recorded device comes
        /// back with only its Name, unlike the real searcher, which filters.
        /// </summary>
        public ManagementObjectCollection Get()
        {
            if (query.IndexOf("FROM Win32_PnPEntity", StringComparison.OrdinalIgnoreCase) < 0)
            {
                throw new ManagementException("Invalid query " + query);
            }
            string devices = Path.Combine(System.ServiceProcess.ServiceStore.Root, "devices.txt");
            var names = File.Exists(devices) ? File.ReadAllLines(devices).Where(l => l.Length > 0) : Enumerable.Empty<string>();
            return new ManagementObjectCollection(names.Select(name =>
                new ManagementObject(new Dictionary<string, object> { { "Name", name } })));
        }

        public void Dispose()
        {
        }
    }

    public class ManagementException : Exception
    {
        public ManagementException(string message) : base(message)
        {
        }
    }
}
