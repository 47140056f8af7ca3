using System;
using System.Reflection;

namespace JaldeMex.GatewayServiceTrayApplication.GUI.AboutBox
{
    /// <summary>
    /// Various informations about assembly (version, copyright, ...).
    /// </summary>
    public class AssemblyInfos
    {
        /// <summary>
        /// Assembly informations
        /// </summary>
        private Assembly _assembly;

        /// <summary>
        /// Assembly copyright informations
        /// </summary>
        private string _stCopyright;

        /// <summary>
        /// Assembly description informations
        /// </summary>
        private string _stDescription;

        /// <summary>
        /// Assembly title
        /// </summary>
        private string _stTitle;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="assembly">Assembly to extract informations</param>
        public AssemblyInfos(Assembly assembly)
        {
            // Stored as given; if it is null, each getter below hits an exception in its try block
            // and returns an empty string.
            _assembly = assembly;
        }

        /// <summary>
        /// Version property
        /// </summary>
        public string Version
        {
            get
            {
                try
                {
                    // Not cached, so the assembly name is built again on each read; a null Version
                    // also ends in the catch and yields an empty string.
                    return _assembly.GetName().Version.ToString();
                }
                catch (Exception)
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Copyright property
        /// </summary>
        public string Copyright
        {
            get
            {
                try
                {
                    // Null means not yet looked up; a missing attribute caches string.Empty, so
                    // the lookup runs once, unless it throws, which leaves the field null so the
                    // next read tries again.
                    if (_stCopyright == null)
                    {
                        // Getting copyright informations
                        object[] attributes = _assembly.GetCustomAttributes(typeof(AssemblyCopyrightAttribute), false);
                        // Only the first matching attribute is read; an empty result array maps to
                        // string.Empty.
                        _stCopyright = (attributes != null) && (attributes.Length > 0) ? ((AssemblyCopyrightAttribute)attributes[0]).Copyright : string.Empty;
                    }

                    return _stCopyright;
                }
                catch (Exception)
                {
                    // The cached field is left unchanged here.
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Description property
        /// </summary>
        public string Description
        {
            get
            {
                try
                {
                    if (_stDescription == null)
                    {
                        // Getting description informations
                        object[] attributes = _assembly.GetCustomAttributes(typeof(AssemblyDescriptionAttribute), false);
                        // Only the first AssemblyDescriptionAttribute counts; none gives
                        // string.Empty.
                        _stDescription = (attributes != null) && (attributes.Length > 0) ? ((AssemblyDescriptionAttribute)attributes[0]).Description : string.Empty;
                    }

                    return _stDescription;
                }
                catch (Exception)
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Title property
        /// </summary>
        public string Title
        {
            get
            {
                try
                {
                    if (_stTitle == null)
                    {
                        // Getting title informations
                        object[] attributes = _assembly.GetCustomAttributes(typeof(AssemblyTitleAttribute), false);
                        // Only the first AssemblyTitleAttribute counts; none gives string.Empty.
                        _stTitle = (attributes != null) && (attributes.Length > 0) ? ((AssemblyTitleAttribute)attributes[0]).Title : string.Empty;
                    }

                    return _stTitle;
                }
                catch (Exception)
                {
                    return string.Empty;
                }
            }
        }
    }
}
