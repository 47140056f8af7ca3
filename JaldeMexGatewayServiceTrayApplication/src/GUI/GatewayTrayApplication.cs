/*
 * Shows the state of a gateway service as a tray icon and drives it from the icon's context menu;
 * the form only hosts the icon and is hidden. Gateway state, the installed gateways and recheck
 * settings arrive through static PublishNotification events, whose handlers post the update to the
 * captured UI context, where ShowGateway and ShowGatewayCollection set the icon, its text and the
 * menu items. Menu clicks pass start, stop, restart and switch requests to ServiceDiscovery. The
 * constructor must build the controls before the first ShowGateway call, since that call writes to
 * the icon and menu items.
 */
namespace JaldeMex.GatewayServiceTrayApplication.GUI
{
    using System;
    using System.Collections.ObjectModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.IO;
    using System.Threading;
    using System.Windows.Forms;
    using JaldeMex.GatewayService;
    using JaldeMex.GatewayServiceTrayApplication.GUI.AboutBox;

    /// <summary>
    /// The tray program's main class: a notify icon that shows the current gateway's state, with a
    /// menu to open the management console, start, stop, restart and switch the gateway, show the
    /// About box and exit. The form itself is never shown.
    /// </summary>
    public class GatewayTrayApplication : Form
    {
        /// <summary>
        /// Looked up in the program's base directory when the first menu item is clicked or the
        /// icon is double-clicked.
        /// </summary>
        private const string ManagementConsoleFileName = "JaldeMexGatewayServiceConsole.exe";

        private readonly Icon runningIcon = Resource.ElreViaGatewayService_Running_16x16;
        private readonly Icon notRunningIcon = Resource.ElreViaGatewayService_NotRunning_16x16;

        /// <summary>
        /// Context for the synchronization
        /// </summary>
        private SynchronizationContext syncContext;

        /// <summary>
        /// Null until a gateway notification arrives; ShowGateway reads it to detect a running
        /// gateway stopping, and IsCurrent uses it to check the switch entries.
        /// </summary>
        private CurrentGateway currentGateway;
        private ObservableCollection<GatewaySource> gatewayCollection;
        private RecheckSettingsChangedEventArgs recheckSettings;

        private System.ComponentModel.IContainer components;
        private NotifyIcon notifyIcon;
        private ContextMenuStrip contextMenu;
        private ToolStripMenuItem menuOpenConsole;
        private ToolStripMenuItem menuStartGateway;
        private ToolStripMenuItem menuStopGateway;
        private ToolStripMenuItem menuRestartGateway;
        private ToolStripMenuItem menuSwitchGateway;
        private ToolStripMenuItem menuAbout;
        private ToolStripMenuItem menuExit;

        public GatewayTrayApplication()
        {
            this.InitializeComponent();
            // Captured on the UI thread, so the notification handlers can post to it.
            this.syncContext = SynchronizationContext.Current;
            // With null the icon shows not running, the text has no gateway part, and start, stop
            // and restart are disabled.
            this.ShowGateway(null);
            PublishNotification.currentGatewayEventHandler += new CurrentGatewayEventHandler(this.CurrentGatewayHandler);
            PublishNotification.currentRecheckSettingsEventHandler += new RecheckSettingsEventHandler(this.CurrentRecheckSettingsHandler);
            PublishNotification.currentGatewayCollectionEventHandler += new GatewaySourceCollectionEventHandler(this.CurrentGatewayCollectionHandler);
            // Discovery starts after the handlers are subscribed, so early notifications are not missed.
            ServiceDiscovery.DiscoverService();
        }

        /// <summary>
        /// Hides the form once Application.Run has shown it: only the notify icon is shown.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            // Put off with BeginInvoke: a hide during Load is undone when the form is shown.
            this.BeginInvoke((MethodInvoker)this.Hide);
            base.OnLoad(e);
        }

        private static bool IsRunning(CurrentGateway gateway)
        {
            // The status is compared exactly and case-sensitively, so any other value, such as
            // "Stopped" or "running", counts as not running.
            return gateway != null && gateway.Status == "Running";
        }

        private bool IsCurrent(string path)
        {
            // The comparison ignores case, so a current path "C:\Gw" matches an entry tagged
            // "c:\gw".
            return this.currentGateway != null && string.Compare(this.currentGateway.Path, path, true) == 0;
        }

        /// <summary>
        /// Shows the gateway's state in the icon, its text and the menu; a balloon tells when a
        /// running gateway stops.
        /// </summary>
        private void ShowGateway(CurrentGateway gateway)
        {
            // Read before the field is overwritten; otherwise it would always equal running and
            // the balloon would never show.
            bool wasRunning = IsRunning(this.currentGateway);
            this.currentGateway = gateway;
            bool running = IsRunning(gateway);

            this.notifyIcon.Icon = running ? this.runningIcon : this.notRunningIcon;
            // For a gateway named "Gw1" with status "Stopped" the text is NotifyIconText followed
            // by ": Gw1 (Stopped)".
            string text = Resource.NotifyIconText + (gateway == null ? string.Empty : ": " + gateway.Name + " (" + gateway.Status + ")");
            // A notify icon's text holds at most 63 characters.
            this.notifyIcon.Text = text.Length > 63 ? text.Substring(0, 63) : text;
            // Start needs a known gateway that is not running; stop and restart need a running
            // one.
            this.menuStartGateway.Enabled = gateway != null && !running;
            this.menuStopGateway.Enabled = running;
            this.menuRestartGateway.Enabled = running;
            // The existing switch entries are rechecked rather than rebuilt, so the check mark
            // follows the current gateway.
            foreach (ToolStripMenuItem item in this.menuSwitchGateway.DropDownItems)
            {
                item.Checked = this.IsCurrent((string)item.Tag);
            }

            // Only a change from running to not running, including to no gateway at all, shows the
            // warning balloon, for 5000 ms.
            if (wasRunning && !running)
            {
                this.notifyIcon.ShowBalloonTip(5000, Resource.BalloonHealine, Resource.BalloonMessage, ToolTipIcon.Warning);
            }
        }

        /// <summary>
        /// One switch entry for each installed gateway; the current one is checked.
        /// </summary>
        private void ShowGatewayCollection(ObservableCollection<GatewaySource> collection)
        {
            this.gatewayCollection = collection;
            // The list is rebuilt from scratch; a null collection counts as empty, which leaves
            // the menu disabled.
            this.menuSwitchGateway.DropDownItems.Clear();
            foreach (GatewaySource gatewaySource in collection ?? new ObservableCollection<GatewaySource>())
            {
                if (!gatewaySource.Installed)
                {
                    continue;
                }

                // Copied to a local so each entry's click handler captures its own path.
                string path = gatewaySource.Path;
                ToolStripMenuItem item = new ToolStripMenuItem(gatewaySource.Name, null, (sender, e) => ServiceDiscovery.SwitchGateway(path));
                // The tag keeps the path so ShowGateway can recheck the entries later.
                item.Tag = path;
                item.Checked = this.IsCurrent(path);
                this.menuSwitchGateway.DropDownItems.Add(item);
            }

            this.menuSwitchGateway.Enabled = this.menuSwitchGateway.DropDownItems.Count > 0;
        }

        private void CurrentGatewayHandler(object sender, CurrentGatewayChangedEventArgs e)
        {
            // Notifications arrive on WCF threads; the icon is changed on the UI thread.
            this.syncContext.Post(unused => this.ShowGateway(e.GetGateway()), null);
        }

        private void CurrentGatewayCollectionHandler(object sender, GatewaySourceCollectionChangedEventArgs e)
        {
            this.syncContext.Post(unused => this.ShowGatewayCollection(e.GetGatewayCollection()), null);
        }

        private void CurrentRecheckSettingsHandler(object sender, RecheckSettingsChangedEventArgs e)
        {
            // Assigned on the UI thread; each notification replaces the previous settings.
            this.syncContext.Post(unused => this.recheckSettings = e, null);
        }

        private void menuOpenConsole_Click(object sender, EventArgs e)
        {
            string console = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ManagementConsoleFileName);
            // A missing file is reported in a message box before Process.Start is tried.
            if (!File.Exists(console))
            {
                MessageBox.Show(Resource.GatewayManagementConsoleNotFoundText, Resource.ProgramName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            try
            {
                Process.Start(console);
            }
            catch (Exception ex)
            {
                // Any failure to start the console is shown as a message instead of ending the
                // program.
                MessageBox.Show(ex.Message, Resource.ProgramName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void menuStartGateway_Click(object sender, EventArgs e)
        {
            ServiceDiscovery.StartGateway();
        }

        private void menuStopGateway_Click(object sender, EventArgs e)
        {
            ServiceDiscovery.StopGateway();
        }

        private void menuRestartGateway_Click(object sender, EventArgs e)
        {
            ServiceDiscovery.RestartGateway();
        }

        private void menuAbout_Click(object sender, EventArgs e)
        {
            // The using block disposes the About form once its modal dialog closes.
            using (Form aboutBox = new AboutFormManager().CreateAboutBoxForm(Resource.ProgramName, AboutFormManager.GetApplicationIcon(), Resource.JaldeMex.ToBitmap()))
            {
                aboutBox.ShowDialog();
            }
        }

        private void menuExit_Click(object sender, EventArgs e)
        {
            MessageBox.Show(Resource.InformationOnExitText, Resource.InformationOnExitTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
            // The icon is hidden before the exit so it is taken out of the tray.
            this.notifyIcon.Visible = false;
            Application.Exit();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                // Disposed by itself as well: Mono's NotifyIcon does not join the container.
                this.notifyIcon.Dispose();
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// The switch menu starts disabled until ShowGatewayCollection adds entries; a double-click
        /// on the icon opens the console like the first menu item; the 1x1 borderless form is kept
        /// out of the taskbar.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.notifyIcon = new NotifyIcon(this.components);
            this.contextMenu = new ContextMenuStrip(this.components);
            this.menuOpenConsole = new ToolStripMenuItem("Open Gateway Management Console", null, this.menuOpenConsole_Click);
            this.menuStartGateway = new ToolStripMenuItem("Start gateway", null, this.menuStartGateway_Click);
            this.menuStopGateway = new ToolStripMenuItem("Stop gateway", null, this.menuStopGateway_Click);
            this.menuRestartGateway = new ToolStripMenuItem("Restart gateway", null, this.menuRestartGateway_Click);
            this.menuSwitchGateway = new ToolStripMenuItem("Switch gateway");
            this.menuAbout = new ToolStripMenuItem("About...", null, this.menuAbout_Click);
            this.menuExit = new ToolStripMenuItem("Exit", null, this.menuExit_Click);
            this.menuSwitchGateway.Enabled = false;
            this.contextMenu.Items.AddRange(new ToolStripItem[]
            {
                this.menuOpenConsole, new ToolStripSeparator(), this.menuStartGateway, this.menuStopGateway, this.menuRestartGateway,
                this.menuSwitchGateway, new ToolStripSeparator(), this.menuAbout, this.menuExit
            });
            this.notifyIcon.ContextMenuStrip = this.contextMenu;
            this.notifyIcon.DoubleClick += this.menuOpenConsole_Click;
            this.notifyIcon.Visible = true;
            this.ShowInTaskbar = false;
            this.FormBorderStyle = FormBorderStyle.None;
            this.Size = new Size(1, 1);
            this.Text = Resource.ProgramName;
        }
    }
}
