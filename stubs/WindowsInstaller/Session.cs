// Stand-in for Windows Installer's custom-action API (Microsoft.Deployment.WindowsInstaller), a
// host this machine lacks: only what CAControlProcesses calls. A session is made the way the
// installer makes one: immediate, with its properties, or deferred (scheduled), with the
// CustomActionData the installer passes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Deployment.WindowsInstaller
{
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class CustomActionAttribute : Attribute
    {
    }

    public enum ActionResult
    {
        Success,
        NotExecuted
    }

    public enum InstallRunMode
    {
        Scheduled
    }

    /// <summary>KEY=value pairs separated by ';', as the installer passes them to a deferred action.</summary>
    public class CustomActionData
    {
        private readonly List<KeyValuePair<string, string>> pairs = new List<KeyValuePair<string, string>>();

        public CustomActionData(string data)
        {
            foreach (string pair in (data ?? string.Empty).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = pair.IndexOf('=');
                pairs.Add(eq < 0 ? new KeyValuePair<string, string>(pair, string.Empty)
                                 : new KeyValuePair<string, string>(pair.Substring(0, eq), pair.Substring(eq + 1)));
            }
        }

        /// <summary>Null for a key that was not passed.</summary>
        public string this[string key]
        {
            get { return pairs.Where(p => p.Key == key).Select(p => p.Value).FirstOrDefault(); }
        }

        public override string ToString()
        {
            return string.Join(";", pairs.Select(p => p.Key + "=" + p.Value));
        }
    }

    public class Session
    {
        private readonly Dictionary<string, string> properties;
        private readonly List<string> messages = new List<string>();

        /// <summary>An immediate session with the installer's properties.</summary>
        public Session(IDictionary<string, string> properties)
        {
            this.properties = new Dictionary<string, string>(properties);
            CustomActionData = new CustomActionData(string.Empty);
        }

        /// <summary>A deferred (scheduled) session, which sees only its CustomActionData.</summary>
        public Session(CustomActionData customActionData)
        {
            properties = new Dictionary<string, string>();
            CustomActionData = customActionData;
            IsDeferred = true;
        }

        public bool IsDeferred { get; private set; }

        public CustomActionData CustomActionData { get; private set; }

        /// <summary>What the action wrote to the setup log.</summary>
        public IList<string> Messages
        {
            get { return messages; }
        }

        /// <summary>An unset property reads as the empty string, as in the installer.</summary>
        public string this[string property]
        {
            get
            {
                string value;
                return properties.TryGetValue(property, out value) ? value : string.Empty;
            }
            set { properties[property] = value; }
        }

        public bool GetMode(InstallRunMode mode)
        {
            return mode == InstallRunMode.Scheduled && IsDeferred;
        }

        public void Log(string msg)
        {
            messages.Add(msg);
        }
    }
}
