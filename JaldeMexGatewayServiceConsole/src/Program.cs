/*
 * Starts the console. It configures WinForms rendering and opens the discovery announcement host,
 * so gateway services that announce themselves on this machine are noticed. It then runs the
 * GatewayManagementConsole form until the form closes, and closes the host when the application
 * exits. An exception during startup or the message loop ends in an error message instead of an
 * unhandled crash.
 */
using JaldeMex.GatewayServiceConsole.GUI;
using System;
using System.ServiceModel;
using System.Windows.Forms;

namespace JaldeMex.GatewayServiceConsole
{
    static class Program
    {
        public static GatewayManagementConsole GatewayManagementConsole;
        public static ServiceHost AnnouncementServiceHost;

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // An exception from startup or the message loop is shown to the user before the
            // process exits.
            try
            {                
                Application.EnableVisualStyles();
                // Must run before any window is created, which is why it comes before the form is
                // constructed.
                Application.SetCompatibleTextRenderingDefault(false);
                Application.ApplicationExit += Application_ApplicationExit;
                AnnouncementServiceHost = ServiceDiscovery.CreateAnnouncementServiceHost();
                AnnouncementServiceHost.Open();

                GatewayManagementConsole = new GatewayManagementConsole();
                Application.Run(GatewayManagementConsole);
            }
            catch (Exception ex)
            {
                Model.Messages.ShowError(ex.Message);
            }
        }

        static void Application_ApplicationExit(object sender, EventArgs e)
        {
            if (AnnouncementServiceHost != null)
            {
                // Setting the field to null afterwards turns a repeated exit notification into a
                // no-op.
                AnnouncementServiceHost.Close();
                AnnouncementServiceHost = null;
            }
        }
    }
}
