using System;
using System.Windows.Forms;
using JaldeMex.GatewayServiceTrayApplication.GUI;
using JaldeMex.GatewayServiceModel;
using System.ServiceModel;

namespace JaldeMex.GatewayServiceTrayApplication
{
    /// <summary>
    /// The program starts here
    /// </summary>
    internal static class Program
    {
        /// <summary>
        /// Create here one instance of the gateway application
        /// </summary>
        public static GatewayTrayApplication GatewayApplication;
        public static ServiceHost AnnouncementServiceHost;

        /// <summary>
        /// Entry point of the program
        /// </summary>
        [STAThread]
        private static void Main()
        {
            try
            {
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);

                // The mutex stays held while Application.Run is running, because the using block
                // disposes it only after Run returns.
                using (SingleInstanceMutex singleInstanceMutex = new SingleInstanceMutex())
                {
                    if (singleInstanceMutex.IsOtherInstanceRunning)
                    {
                        // another instance of myself found!
                        System.Windows.Forms.MessageBox.Show(Resource.WarningAnotherInstanceIsNotAllowed);
                        // No message loop has started yet, so this only lets Main fall through and
                        // release the mutex; the exit handler is not attached in this branch.
                        Application.Exit();
                    }
                    else
                    {
                        // Enable hooking the application exit event
                        Application.ApplicationExit += new EventHandler(Application_ApplicationExit);

                        // Touching ServiceDiscovery first runs its static constructor, which hooks
                        // the address-changed handler before any announcement can set the address.
                        AnnouncementServiceHost = ServiceDiscovery.CreateAnnouncementServiceHost();
                        // Opened before Run so that announcements arriving while the tray starts
                        // are already received.
                        AnnouncementServiceHost.Open();

                        GatewayApplication = new GatewayTrayApplication();
                        Application.Run(GatewayApplication);
                    }
                }
            }
            catch(Exception exception)
            {
                // A failed start is shown before the program ends.
                System.Windows.Forms.MessageBox.Show(exception.Message);
            }
        }

        // ExitEvent for closing the dialog -----------------------------------------
        private static void Application_ApplicationExit(object sender, EventArgs e)
        {
            try
            {
                if (AnnouncementServiceHost != null)
                {
                    AnnouncementServiceHost.Close();
                    // Cleared so that a second exit event finds nothing left to close.
                    AnnouncementServiceHost = null;
                }
            }
            catch (Exception)
            {
            }
        }
        // --------------------------------------------------------------------------
    }
}
