/*
 * A Windows Forms dialog that shows and controls the gateway run by a background service. It
 * displays the current gateway and its status, starts, stops and switches gateways, edits the
 * recheck settings, and edits a per-gateway configuration made of two device drivers, scanned IP
 * addresses and parallel routing. Data arrives through PublishNotification events after
 * ServiceDiscovery.DiscoverService runs; each handler posts to the captured
 * SynchronizationContext, where a property setter stores the value and calls the matching
 * ...Retrieved method to refresh the controls. Commands and edited settings go back through static
 * ServiceDiscovery calls, and OK writes any configuration change before it sends the recheck
 * settings. With an uninstall argument the form stays hidden, switches to the highest-versioned
 * installed gateway not marked Suggested once the list arrives, and then exits.
 */
namespace JaldeMex.GatewayServiceConsole.GUI
{
    using System;
    using JaldeMex.GatewayService;
    using System.Threading;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows.Forms;
    using System.Management;
    using System.Diagnostics;
    using JaldeMex.GatewayServiceConsole.Model;

    /// <summary>
    /// Gateway configurationsconsole
    /// </summary>
    public class GatewayManagementConsole : Form
    {
        /// <summary>
        /// Command-line argument matched in Load with a culture-aware, case-insensitive comparison;
        /// a match sets HideAtStartup.
        /// </summary>
        private const string UNINSTALL = "uninstall";

        // number of subnets still available for additional components, -1 if not limited
        private int freeSubnets;

        /// <summary>
        /// True while RefreshControlFromGatewayConfiguration writes driver controls, so the USB,
        /// Bluetooth and COM-port handlers return at once instead of applying the subnet limit or
        /// marking the configuration modified.
        /// </summary>
        private bool ignoreDriverSelectionChanges;

        /// <summary>
        /// Set by any edit on the configuration tab and cleared after each refresh; together with
        /// scannedIpAddressesControl.IsModified it decides whether OK writes a configuration at
        /// all.
        /// </summary>
        private bool isGatewayConfigurationModified;

        /// <summary>
        /// Set in Load when the uninstall argument is present; GatewayListRetrieved then picks a
        /// gateway and ends the application instead of updating the view.
        /// </summary>
        private bool HideAtStartup;

        private CurrentGatewayComparer comparer = new CurrentGatewayComparer();

        /// <summary>
        /// Parameters for recheck from GatewayService
        /// </summary>
        private RecheckSettings recheckSettings;

        /// <summary>
        /// Own current Gateway
        /// </summary>
        private CurrentGateway currentGateway;

        /// <summary>
        /// Own collection with gateway sources
        /// </summary>
        private ObservableCollection<GatewaySource> gatewayCollection;

        /// <summary>
        /// Context for the synchronization
        /// </summary>
        private SynchronizationContext syncContext;

        private System.ComponentModel.IContainer components;
        private TabControl tabControl;
        private TabPage generalTab;
        private TableLayoutPanel tableLayoutParent;
        private GroupBox groupBoxInformation;
        private TableLayoutPanel tableLayoutInformation;
        private Label labelCurrentGateway;
        private Label labelStatus;
        private Label labelStatusText;
        private GroupBox groupBoxButtonGateway;
        private TableLayoutPanel tableLayoutButtonGateway;
        private Button buttonSwitchGateway;
        private Button buttonStartGateway;
        private Button buttonStopGatway;
        private GroupBox groupBoxRecheck;
        private TableLayoutPanel tableLayoutRecheck;
        private CheckBox checkBoxKeepActive;
        private TableLayoutPanel tableLayoutPanel1;
        private NumericUpDown numericUpDownRecheck;
        private Label labelRecheck;
        private GroupBox groupBoxMessages;
        private TableLayoutPanel tableLayoutMessages;
        private Label labelMessages;
        private TabPage gatewayConfigurationTab;
        private Button buttonOk;
        private Button buttonCancel;
        private GroupBox groupBox1;
        private CheckBox chkLmc078Usb;
        private CheckBox chkM2xxBluetooth;
        private ComboBox cmbM2xxBluetoothComPort;
        private Label lblM2xxBluetoothComPort;
        private GroupBox grpIpAddressesToScan;
        private ScannedIpAddressesControl scannedIpAddressesControl;
        private GroupBox gropScanBehaviour;
        private CheckBox chkForwardScannedDevices;
        private Label lblLmc078UsbCheckWithPortName;
        private ComboBox cmbLmc078UsbCheckWithPortName;
        private Button btnHelp;
        private TabPage remoteConnectionsTab;
        private JaldeMex.GatewayServiceConsole.RemoteConnection.RemoteConnectionControl remoteConnectionControl;
        private TableLayoutPanel mainTableLayoutPanel;
        private Label lblInfo;

        /// <summary>
        /// Initializes a new instance of the <see cref="GatewayManagementConsole"/> class.
        /// </summary>
        public GatewayManagementConsole()
        {
            // Controls are created first, and creating the first control installs the Windows
            // Forms synchronization context that the next line captures for the Post calls in the
            // event handlers.
            this.InitializeComponent();
            this.syncContext = SynchronizationContext.Current;
            // The handlers are attached before discovery starts, so notifications raised in
            // response to DiscoverService reach this form.
            PublishNotification.currentGatewayCollectionEventHandler += new GatewaySourceCollectionEventHandler(this.CurrentGatewayCollectionHandler);
            PublishNotification.currentGatewayEventHandler += new CurrentGatewayEventHandler(this.CurrentGatewayHandler);
            PublishNotification.currentRecheckSettingsEventHandler += new RecheckSettingsEventHandler(this.CurrentRecheckSettingsHandler);
            ServiceDiscovery.DiscoverService();
        }

        /// <summary>
        /// Parameters for recheck from GatewayService
        /// </summary>
        public RecheckSettings RecheckSettings
        {
            get
            {
                // get
                if (recheckSettings == null)
                {
                    // Lazily built from the controls, so a read before the service has sent
                    // settings returns the designer defaults (interval 5, keep-active checked).
                    recheckSettings = new RecheckSettings();
                    recheckSettings.RecheckRange = this.numericUpDownRecheck.Value;
                    recheckSettings.RecheckEnabled = this.checkBoxKeepActive.Checked;
                }

                return recheckSettings;
            }

            set
            {
                // set
                recheckSettings = value;
            }
        }

        /// <summary>
        /// Own current Gateway
        /// </summary>
        public CurrentGateway CurrentGateway
        {
            get
            {
                // get
                return currentGateway;
            }

            set
            {
                // set
                currentGateway = value;
                // Every assignment refreshes the general tab and the configuration tab; the event
                // handlers assign it on the UI thread through the posted callback.
                this.CurrentGatewayRetrieved();
            }
        }

        /// <summary>
        /// Own collection with gateway sources
        /// </summary>
        public ObservableCollection<GatewaySource> GatewayCollection
        {
            get
            {                
                // get
                return gatewayCollection;
            }

            set
            {
                // set
                if (gatewayCollection == null)
                {
                    gatewayCollection = new ObservableCollection<GatewaySource>();
                }

                // Assigning runs GatewayListRetrieved, so each list the service pushes
                // re-evaluates silent mode, the foreign-gateway message and the Switch button.
                gatewayCollection = value;
                this.GatewayListRetrieved();
            }
        }

        /// <summary>
        /// Retrieve the Gateway list if that is available
        /// </summary>
        public void GatewayListRetrieved()
        {
            try
            {                
                // Silent mode: only sources that are installed, not Suggested and whose file still
                // exists take part, and a source whose FileVersion is missing or unparsable is
                // skipped by TryParse.
                if (HideAtStartup)
                {             
                    // read the versions of all gateways and find the latest
                    List<KeyValuePair<string, Version>> availableGatewayPaths = new List<KeyValuePair<string, Version>>();
                    foreach (GatewaySource gatewaySource in GatewayCollection)
                    {
                        Version gatewayFileVersion;
                        // A gateway whose program is gone by now is left out.
                        if (gatewaySource.Installed && !gatewaySource.Suggested && System.IO.File.Exists(gatewaySource.Path))
                        {
                            if (Version.TryParse(FileVersionInfo.GetVersionInfo(gatewaySource.Path).FileVersion, out gatewayFileVersion))
                            {
                                availableGatewayPaths.Add(new KeyValuePair<string, Version>(gatewaySource.Path, gatewayFileVersion));
                            }
                        }
                    }

                    if (availableGatewayPaths.Any())
                    {
                        availableGatewayPaths.Sort(
                            delegate(KeyValuePair<string, Version> firstPair, KeyValuePair<string, Version> nextPair)
                            {
                                return firstPair.Value.CompareTo(nextPair.Value);
                            }
                        );

                        // When no source qualifies, no switch is sent, but the application still
                        // exits below.
                        ServiceDiscovery.SwitchGateway(availableGatewayPaths.Last().Key);
                    }

                    // terminate
                    Application.Exit();
                    // Returning keeps the normal view updates from running while the application
                    // shuts down.
                    return;
                }

                // Expects CurrentGateway to have arrived; if it is still null, the exception goes
                // to the catch below and the rest of this method, including enabling Switch, is
                // skipped for this list.
                if (!this.CurrentGateway.Suggested)
                {
                    foreach (GatewaySource gatewaySource in this.GatewayCollection)
                    {
                        if (gatewaySource.Installed && gatewaySource.Suggested)
                        {
                            this.labelMessages.Text = Resource.ForeignGatewayFound;
                        }
                    }
                }

                // Switch is only enabled here, with two or more sources; only ServiceOffline
                // disables it again.
                if (this.GatewayCollection.Count > 1)
                {
                    this.buttonSwitchGateway.Enabled = true;
                }

                this.EnableCommonCommands();
            }
            catch (Exception)
            {
                // NoImplementationNeeded
            }
        }

        /// <summary>
        /// Retrieves the Recheck settings if that are available
        /// </summary>
        public void RecheckSettingsRetrieved()
        {
            // try to retrieve the recheck settings
            try
            {
                // A range outside the control's Minimum and Maximum throws, and the catch then
                // skips the checkbox and EnableCommonCommands. Setting Value also fires
                // ValueChanged, which writes the same number back into RecheckSettings.
                this.numericUpDownRecheck.Value = this.RecheckSettings.RecheckRange;
                this.checkBoxKeepActive.Checked = this.RecheckSettings.RecheckEnabled;
                this.EnableCommonCommands();
            }
            catch (Exception)
            {
                // NoImplementationNeeded
            }
        }

        /// <summary>
        /// Retrieves the current Gateway if that is available
        /// </summary>
        public void CurrentGatewayRetrieved()
        {
            try
            {
                // A null CurrentGateway throws here and the whole refresh is skipped by the catch.
                this.labelCurrentGateway.Text = this.CurrentGateway.Name;
                string text = this.CurrentGateway.Status;
                // Status strings map as follows: "Running" shows Resource.Running with Start
                // disabled and Stop enabled; "Stopped" shows Resource.Stopped with Stop disabled
                // and Start enabled; any other string is shown as is, with both buttons enabled.
                if (this.CurrentGateway.Status != "Running")
                {
                    this.buttonStartGateway.Enabled = true;
                }
                else
                {
                    text = Resource.Running;
                    this.buttonStartGateway.Enabled = false;
                }

                if (this.CurrentGateway.Status != "Stopped")
                {
                    this.buttonStopGatway.Enabled = true;
                }
                else
                {
                    text = Resource.Stopped;
                    this.buttonStopGatway.Enabled = false;
                }

                this.labelStatusText.Text = text;
                // A Suggested current gateway clears the message. Otherwise the foreign-gateway
                // text is shown if any installed source is Suggested, and an earlier message is
                // left as it was if none is.
                if (this.CurrentGateway.Suggested)
                {
                    this.labelMessages.Text = string.Empty;
                }
                else if (this.GatewayCollection != null)
                {
                    foreach (GatewaySource gatewaySource in this.GatewayCollection)
                    {
                        if (gatewaySource.Installed && gatewaySource.Suggested)
                        {
                            this.labelMessages.Text = Resource.ForeignGatewayFound;
                        }
                    }
                }

                this.EnableCommonCommands();
                // The configuration tab is rebuilt on every gateway update, which also clears the
                // modified flag, so a new push from the service replaces unsaved edits on that
                // tab.
                this.RefreshControlFromGatewayConfiguration();
            }
            catch (Exception)
            {
                // NoImplementationNeeded
            }
        }
        
        /// <summary>
        /// Set the common commands for the console
        /// </summary>
        public void EnableCommonCommands()
        {
            // Re-enables only the recheck controls and OK; Start, Stop and Switch are managed by
            // the status and list methods.
            this.numericUpDownRecheck.Enabled = true;
            this.checkBoxKeepActive.Enabled = true;
            this.buttonOk.Enabled = true;
        }

        /// <summary>
        /// Update the view Information when service is online
        /// </summary>
        public void ServiceAnnounced()
        {
            try
            {
                // Only the label and OK change; the status and command buttons wait for the first
                // CurrentGateway update.
                this.labelCurrentGateway.Text = Resource.InformationServiceOnline;
                this.buttonOk.Enabled = true;
            }
            catch (Exception)
            {
                // NoImplementationNeeded
            }
        }

        /// <summary>
        /// Update the view Information when service is offline
        /// </summary>
        public void ServiceOffline()
        {
            try
            {
                // Runs when the service sends a null gateway: the view is cleared and every
                // command is disabled until data arrives again.
                this.labelCurrentGateway.Text = Resource.InformationServiceOffline;
                this.labelStatusText.Text = string.Empty;
                this.labelMessages.Text = string.Empty;
                this.numericUpDownRecheck.Enabled = false;
                this.checkBoxKeepActive.Enabled = false;
                this.buttonOk.Enabled = false;
                this.buttonSwitchGateway.Enabled = false;
                this.buttonStartGateway.Enabled = false;
                this.buttonStopGatway.Enabled = false;
                // The configuration tab is locked too, so no driver edits can be made against a
                // missing service.
                this.EnableGatewayConfigurationTab(false);
            }
            catch (Exception)
            {
                // NoImplementationNeeded
            }
        }

        /// <summary>
        /// Handles the Click event of the buttonSwitchGateway control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="T:System.EventArgs" /> instance containing the event data.</param>
        private void buttonSwitchGateway_Click(object sender, EventArgs e)
        {
            // we want to catch exceptions because .Net would call terminate() and the
            // monitoring service had to restart the Gateway Manager, which would appear
            // as flickering on the user interface
            try
            {
                // The selection dialog is modal and disposed when the using block ends, whatever
                // the result.
                using (GatewaySelection gatewaySelection = new GatewaySelection(this.GatewayCollection, this.CurrentGateway))
                {
                    if (gatewaySelection.ShowDialog() == DialogResult.OK)
                    {
                        string pathOfGatewayToActivate = this.GatewayCollection.ElementAt(gatewaySelection.SelectedGatewaySourceIndex).Path;
                        // The paths are compared with ignoreCase true, so choosing the gateway
                        // that already runs (for example C:\Gw\a.exe against c:\gw\A.EXE) sends no
                        // switch.
                        if ((gatewaySelection.SelectedGatewaySourceIndex != -1) && (this.GatewayCollection.Count() >= gatewaySelection.SelectedGatewaySourceIndex)
                            && (string.Compare(pathOfGatewayToActivate, this.CurrentGateway.Path, true) != 0))
                        {
                            // switch gateway
                            ServiceDiscovery.SwitchGateway(pathOfGatewayToActivate);
                        }                        
                    }
                }
            }
            catch (Exception)
            {
                // NoImplementationNeeded
            }
        }

        /// <summary>
        /// Handles the Click event of the buttonStartGateway control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="T:System.EventArgs" /> instance containing the event data.</param>
        private void buttonStartGateway_Click(object sender, EventArgs e)
        {
            // we want to catch exceptions because .Net would call terminate() and the
            // monitoring service had to restart the Gateway Manager, which would appear
            // as flickering on the user interface
            try
            {
                // The UI is not changed here; the button states follow the status the service
                // publishes next.
                ServiceDiscovery.StartGateway();
            }
            catch (Exception)
            {
                // NoImplementationNeeded
            }
        }

        /// <summary>
        /// Handles the Click event of the buttonStopGatway control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="T:System.EventArgs" /> instance containing the event data.</param>
        private void buttonStopGatway_Click(object sender, EventArgs e)
        {
            // we want to catch exceptions because .Net would call terminate() and the
            // monitoring service had to restart the Gateway Manager, which would appear
            // as flickering on the user interface
            try
            {
                // As with Start, the displayed status and the buttons update only when the next
                // CurrentGateway notification arrives.
                ServiceDiscovery.StopGateway();
            }
            catch (Exception)
            {
                // NoImplementationNeeded
            }
        }

        /// <summary>
        /// Handles the Click event of the buttonOk control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="T:System.EventArgs" /> instance containing the event data.</param>
        private void buttonOk_Click(object sender, EventArgs e)
        {
            // we want to catch exceptions because .Net would call terminate() and the
            // monitoring service had to restart the Gateway Manager, which would appear
            // as flickering on the user interface
            try
            {
                // Returns None when nothing changed or the configuration is incomplete, Yes or No
                // after the restart prompt, and None without a prompt for a stopped gateway.
                DialogResult modificationResult = this.UpdateGatewayConfigurationAndRestartGatewayIfRequired();
                // Cancel on the restart prompt keeps the dialog open and does not send the recheck
                // settings.
                if (modificationResult == DialogResult.Cancel)
                {
                    return;
                }

                // Convert.ToInt32 rounds a decimal to the nearest integer with ties to even, for
                // example 4.5 becomes 4 and 5.5 becomes 6.
                ServiceDiscovery.ChangeRecheckSettings(this.checkBoxKeepActive.Checked, Convert.ToInt32(this.numericUpDownRecheck.Value));
            }
            catch (Exception ex)
            {
                // A failed apply is shown and the dialog stays open, so the user can retry or
                // cancel.
                Messages.ShowError(ex.Message);
                return;
            }

            // Reached only when the configuration step and the recheck call both succeeded.
            this.Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // Closes without sending anything; OnClosing still saves the application settings.
            this.Close();
        }

        /// <summary>
        /// Handles the CheckedChanged event of the checkBoxKeepActive control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="T:System.EventArgs" /> instance containing the event data.</param>
        private void checkBoxKeepActive_CheckedChanged(object sender, EventArgs e)
        {
            // Writes into the lazily created RecheckSettings; the value reaches the service only
            // when OK is pressed.
            this.RecheckSettings.RecheckEnabled = ((CheckBox)sender).Checked;
        }

        /// <summary>
        /// Handles the ValueChanged event of the numericUpDownRecheck control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="T:System.EventArgs" /> instance containing the event data.</param>
        private void numericUpDownRecheck_ValueChanged(object sender, EventArgs e)
        {
            // Also runs when RecheckSettingsRetrieved sets Value, writing the received range back
            // into the same object.
            this.RecheckSettings.RecheckRange = ((NumericUpDown)sender).Value;
        }

        /// <summary>
        /// Handles the Load event of the GatewayManagementConsole control.
        /// </summary>
        /// <remarks>It ensures that controls of the gateway configuration 
        /// tab aren't enabled till the service is available.</remarks>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="T:System.EventArgs" /> instance containing the event data.</param>
        private void GatewayManagementConsole_Load(object sender, EventArgs e)
        {
            // The configuration tab stays locked until a gateway with a supported configuration
            // version arrives and RefreshControlFromGatewayConfiguration unlocks it.
            this.EnableGatewayConfigurationTab(false);

            // GetCommandLineArgs includes the program path as its first element; only an argument
            // equal to the whole word matches.
            var args = Environment.GetCommandLineArgs();
            foreach (var arg in args)
            {
                if (string.Equals(arg, UNINSTALL, StringComparison.CurrentCultureIgnoreCase))
                {
                    // The flag is set at once, as callbacks posted before Load read it. The hide
                    // is put off with BeginInvoke because the form is not yet shown during Load.
                    // Calling Hide directly here would be undone when the form is shown.
                    this.HideAtStartup = true;
                    this.BeginInvoke((MethodInvoker)delegate()
                    {
                        this.Hide();
                    });
                }
            }           
        }

        private void btnAccept_Click(object sender, EventArgs e)
        {
            try
            {
                this.UpdateGatewayConfigurationAndRestartGatewayIfRequired();
            }
            catch(Exception)
            { 
            }
        }

        // react on click of the USB entry
        private void chkLmc078Usb_CheckedChanged(object sender, EventArgs e)
        {
            // ignore if control is disabled
            if (this.ignoreDriverSelectionChanges)
            {
                return;
            }

            try
            {
                // we need to ensure that not more then possible subnets are allocated by the driver (except the primary)
                if (this.MaximumNumberOfSubnetsReached())
                {
                    // Example: with freeSubnets 1, checking USB while Bluetooth is already checked
                    // needs 2 subnets, so Bluetooth is unchecked. That unchecking fires the
                    // Bluetooth handler, which finds 1 needed, not over the limit.
                    this.chkM2xxBluetooth.Checked = false;
                }

                // anyhow, state has be set modified, to ensure that user is informed about next restart of the gateway.
                // because this is also required if the user once checks and immediately afterwarts unchecks (un)-use of this driver, which
                // would end up (resetted status) in no gateway modification, but gateway would only shortly stop-start.
                this.SetGatewayModifiedState();
            }
            catch (Exception)
            {
                // NoImplementationNeeded
            }
        }

        // react on click of the Bluetooth entry
        private void chkM2xxBluetooth_CheckedChanged(object sender, EventArgs e)
        {
            // ignore if control is disabled
            if (this.ignoreDriverSelectionChanges)
            {
                return;
            }

            try
            {
                // we need to ensure that not more then possible subnets are allocated by the driver (except the primary)
                if (this.MaximumNumberOfSubnetsReached())
                {
                    // Mirror of the USB handler: the other driver's box is cleared, and its own
                    // handler then runs with one box fewer.
                    this.chkLmc078Usb.Checked = false;
                }

                // anyhow, state has be set modified, to ensure that user is informed about next restart of the gateway.
                // because this is also required if the user once checks and immediately afterwarts unchecks (un)-use of this driver, which
                // would end up (resetted status) in no gateway modification, but gateway would only shortly stop-start.
                this.SetGatewayModifiedState();
            }
            catch (Exception)
            {
                // NoImplementationNeeded
            }
        }

        // react on change of Bluetooth com port
        private void cmbM2xxBluetoothComPort_SelectedIndexChanged(object sender, EventArgs e)
        {
            // ignore if control is disabled
            if (this.ignoreDriverSelectionChanges)
            {
                return;
            }

            try
            {
                // Any port choice by the user marks the configuration modified, even when it
                // re-selects the stored port.
                this.SetGatewayModifiedState();
            }
            catch (Exception)
            {
                // NoImplementationNeeded
            }
        }

        // react on click of "forward scanned ip-addresses" checkbox
        private void chkForwardScannedDevices_CheckedChanged(object sender, EventArgs e)
        {
            // This handler does not check ignoreDriverSelectionChanges; writes made during a
            // refresh are undone by the reset at the end of
            // RefreshControlFromGatewayConfiguration.
            this.SetGatewayModifiedState();
        }

        // react on change (after leaving text) of "USB-Schnittstelle/USB-Schnittelle ... COMxx)" combo box
        private void cmbLmc078UsbCheckWithPortName_TextChanged(object sender, EventArgs e)
        {            
            // Fires on every keystroke and on programmatic Text writes; as with the forward
            // checkbox, the refresh clears the flag afterwards.
            this.SetGatewayModifiedState();
        }

        // React on click of the drop down button of the combo box
        private void cmbLmc078UsbCheckWithPortName_DropDown(object sender, EventArgs e)
        {
            // Rebuilt on each opening, so newly attached adapters appear; the two fixed names
            // follow the device-manager entries and may repeat one of them.
            this.cmbLmc078UsbCheckWithPortName.Items.Clear();
            this.cmbLmc078UsbCheckWithPortName.Items.AddRange(this.GetAllSerialPortDeviceNamesFromDeviceManager());
            this.cmbLmc078UsbCheckWithPortName.Items.Add("USB Serial Port");
            this.cmbLmc078UsbCheckWithPortName.Items.Add("Serial Port, USB Multi-function Cable");
        }

        /// <summary>
        /// Handles the Click event of the btnHelp control. only used in special case to provide consistent GUIs
        /// </summary>
        /// <param name="sender">
        /// The source of the event.
        /// </param>
        /// <param name="e">
        /// The <see cref="T:System.EventArgs"/> instance containing the event data.
        /// </param>
        private void btnHelp_Click(object sender, EventArgs e)
        {
            try
            {
                this.OpenHelp();
            }
            catch (Exception ex)
            {
                Messages.ShowError(ex.Message);
            }
        }

        private void GatewayManagementConsole_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            try
            {
                if (this.tabControl.SelectedTab == this.gatewayConfigurationTab)
                {
                    // The help topic follows the selected tab, and the general tab is the
                    // fallback.
                    OnlineHelp.ShowHelp(this, 69002);  // route
                }
                else if (this.tabControl.SelectedTab == this.remoteConnectionsTab)
                {
                    OnlineHelp.ShowHelp(this, 69004);  // SecureRemoteAccess
                }
                else
                {
                    OnlineHelp.ShowHelp(this, 69001);  // Information
                }
            }
            catch (Exception ex)
            {
                Messages.ShowError(ex.Message);
            }
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            // Application settings are saved on every close, whether through OK, Cancel or the
            // window frame.
            JaldeMex.GatewayServiceConsole.Properties.Settings.Default.Save();
            base.OnClosing(e);
        }

        private void CurrentGatewayCollectionHandler(object sender, GatewaySourceCollectionChangedEventArgs e)
        {
            System.Threading.SendOrPostCallback cb = new System.Threading.SendOrPostCallback(
            unused => 
            { 
                // retrieve data
                this.GatewayCollection = e.GetGatewayCollection(); 
            });
            
            // Post queues the callback on the UI thread without waiting, so notifications raised
            // on service threads never touch the controls directly.
            this.syncContext.Post(cb, null);
        }

        private void CurrentGatewayHandler(object sender, CurrentGatewayChangedEventArgs e)
        {
            System.Threading.SendOrPostCallback cb = new System.Threading.SendOrPostCallback(
            unused => 
            { 
                // retrieve data
                if (e.GetGateway() != null)
                {
                    // GetGateway is called twice; the null check and the assignment each read it
                    // separately.
                    this.CurrentGateway = e.GetGateway();
                }
                else
                {
                    // A null gateway is how the service being gone reaches the form.
                    this.ServiceOffline();
                }                
            });

            this.syncContext.Post(cb, null);
        }

        private void CurrentRecheckSettingsHandler(object sender, RecheckSettingsChangedEventArgs e)
        {
            System.Threading.SendOrPostCallback cb = new System.Threading.SendOrPostCallback(
            unused =>
            {
                // retrieve data
                this.RecheckSettings.RecheckEnabled = e.IsRecheckEnabled();
                // Both values are stored before the controls are updated, so
                // RecheckSettingsRetrieved shows the service's values.
                this.RecheckSettings.RecheckRange = e.RecheckInterval();
                // Refreshes the form held by Program.GatewayManagementConsole rather than going
                // through this.
                Program.GatewayManagementConsole.RecheckSettingsRetrieved();
            });

            this.syncContext.Post(cb, null);
        }

        private DialogResult GetUserAgreesRestartOfGatewayAfterGatewayConfigurationChangesResult()
        {
            // Yes, No and Cancel are offered; Cancel is the default button, so pressing Enter on
            // the prompt cancels.
            return MessageBox.Show(this, Resource.UserRequestForRestartGatewayAfterGatewayConfigurationModifications, Resource.AcceptRestartGatewayCaption, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button3);
        }

        private void SetGatewayModifiedState()
        {
            // Only sets the flag; nothing is sent until OK runs the configuration update.
            this.isGatewayConfigurationModified = true;
        }

        private void ResetGatewayModifiedState()
        {
            this.isGatewayConfigurationModified = false;
        }

        private DialogResult UpdateGatewayConfigurationAndRestartGatewayIfRequired()
        {
            // Without edits on the tab or in the IP-address control, nothing is sent and no prompt
            // appears.
            if (!this.isGatewayConfigurationModified && !this.scannedIpAddressesControl.IsModified)
            {
                return DialogResult.None;
            }

            var updatedGatewayConfiguration = this.CurrentGateway.GatewayConfiguration;
            if (updatedGatewayConfiguration == null)
            {
                return DialogResult.None;
            }

            // Both drivers must exist in the configuration, or no changes are written at all.
            var driverLmc078Usb = updatedGatewayConfiguration.GetDeviceDriverByID("LMC078_USB");
            var driverM2xxBluetooth = updatedGatewayConfiguration.GetDeviceDriverByID("M2xx_Bluetooth");
            if (driverLmc078Usb == null || driverM2xxBluetooth == null)
            {
                return DialogResult.None;
            }

            var userConsent = DialogResult.None;
            // A gateway already Stopped is updated without asking, and userConsent stays None, so
            // no restart follows.
            if (this.CurrentGateway.Status != "Stopped")
            {
                // user has to agree to restart
                userConsent = this.GetUserAgreesRestartOfGatewayAfterGatewayConfigurationChangesResult();
            }

            // Cancel leaves the configuration object and the service untouched.
            if (userConsent == DialogResult.Cancel)
            {
                return DialogResult.Cancel;
            }

            // driver activation
            driverLmc078Usb.Enabled = this.chkLmc078Usb.Checked;
            if (driverLmc078Usb.CheckWithPortNames != null && driverLmc078Usb.CheckWithPortNames.Count > 0)
            {
                // Only the first port name is edited, matching the single entry shown by the
                // refresh.
                driverLmc078Usb.CheckWithPortNames[0] = this.cmbLmc078UsbCheckWithPortName.Text;
            }
            driverM2xxBluetooth.Enabled = this.chkM2xxBluetooth.Checked;
            // A stored port outside the list selects nothing and is kept as it is.
            if (this.cmbM2xxBluetoothComPort.SelectedItem != null)
            {
                driverM2xxBluetooth.ComPort = this.cmbM2xxBluetoothComPort.SelectedItem.ToString();
            }

            // ethernet interface selection
            if (this.grpIpAddressesToScan.Enabled && updatedGatewayConfiguration.EthernetInterfaces != null)
            {
                // The IP-address control writes its edits into the configuration's interface list,
                // but only while its group is enabled.
                this.scannedIpAddressesControl.UpdateEthernetInterfaces(updatedGatewayConfiguration.EthernetInterfaces);
            }

            // parallel routing: route all connections to the right connection or just one into each subnet
            if (this.CurrentGateway.GatewayConfiguration.ComponentRouter != null)
            {
                // Checked maps to 1 and unchecked to 2; the refresh treats only 1 as checked, so
                // any other stored value reads as unchecked.
                this.CurrentGateway.GatewayConfiguration.ComponentRouter.EnableParallelRouting = this.chkForwardScannedDevices.Checked ? 1 : 2;
            }

            // pass gateway configuration to service
            ServiceDiscovery.SetGatewayConfiguration(updatedGatewayConfiguration);

            // restart gateway bases on users decision
            if (userConsent == DialogResult.Yes)
            {
                // The restart is requested after the new configuration has been sent, so the
                // gateway comes back up with it.
                this.RestartGateway();
            }

            // buttonOk_Click treats only Cancel specially; every other result lets it continue.
            return userConsent;
        }

        private void RestartGateway()
        {
            try
            {
                // The form is disabled to block input while the restart call runs.
                this.Enabled = false;
                ServiceDiscovery.RestartGateway();
            }
            finally
            {
                // Re-enabled even when the restart throws; the exception still reaches
                // buttonOk_Click, which shows it.
                this.Enabled = true;
            }                
        }

        private void EnableGatewayConfigurationTab(bool enabled)
        {
            // Only the tab's direct children (the three group boxes) are toggled; a disabled
            // container makes everything inside it unusable as well.
            foreach (var ctrl in this.gatewayConfigurationTab.Controls)
            {
                ((Control)ctrl).Enabled = enabled;
            }
        }

        private void RefreshControlFromGatewayConfiguration()
        {
            // Raised before any driver control is written and lowered only after the whole
            // restore, so the handlers ignore every programmatic change made in between.
            this.ignoreDriverSelectionChanges = true;
            // No limit until ComputeFreeSubnets finds a router below.
            this.freeSubnets = -1;

            // Everything starts hidden and unchecked; only drivers that exist in the configuration
            // are shown again below.
            this.chkLmc078Usb.Visible = false;
            this.chkLmc078Usb.Enabled = false;
            this.chkLmc078Usb.Checked = false;
            this.lblLmc078UsbCheckWithPortName.Enabled = false;
            this.cmbLmc078UsbCheckWithPortName.Enabled = false;

            this.chkM2xxBluetooth.Visible = false;
            this.chkM2xxBluetooth.Enabled = false;
            this.chkM2xxBluetooth.Checked = false;
            this.lblM2xxBluetoothComPort.Visible = false;
            this.lblM2xxBluetoothComPort.Enabled = false;
            this.cmbM2xxBluetoothComPort.Visible = false;
            this.cmbM2xxBluetoothComPort.Enabled = false;
            
            this.chkForwardScannedDevices.Enabled = false;

            // create selection for com port
            if (this.cmbM2xxBluetoothComPort.Items.Count == 0)
            {
                // allow additional free ports
                for (int i = 1; i < 256; i++)
                {
                    this.cmbM2xxBluetoothComPort.Items.Add(i.ToString());
                }
            }
            
            // enable controls of second tab page based on gateway version
            bool enabled = this.CurrentGateway.GatewayConfiguration != null && 
                           this.CurrentGateway.GatewayConfiguration.Version >= new Version("1.0.0.0") &&
                           this.CurrentGateway.GatewayConfiguration.Version < new Version("2.0.0.0");

            this.EnableGatewayConfigurationTab(enabled);

            if (enabled)
            {
                // restore USB driver selection
                DeviceDriver driverLmc078Usb = this.CurrentGateway.GatewayConfiguration.GetDeviceDriverByID("LMC078_USB");
                // A driver that is missing or not marked Exists stays hidden and unchecked.
                if (driverLmc078Usb != null && driverLmc078Usb.Exists)
                {
                    this.chkLmc078Usb.Text = driverLmc078Usb.DisplayedName;
                    this.chkLmc078Usb.Enabled = true;
                    this.chkLmc078Usb.Checked = driverLmc078Usb.Enabled;
                    this.chkLmc078Usb.Visible = true;
                    // opportunity to change the port name for Windows 10 (only use the first in case of multiple interfaces)
                    if (driverLmc078Usb.CheckWithPortNames != null && driverLmc078Usb.CheckWithPortNames.Count > 0)
                    {
                        this.lblLmc078UsbCheckWithPortName.Enabled = true;
                        this.cmbLmc078UsbCheckWithPortName.Enabled = true;
                        // Only the first of several port names is shown and edited.
                        this.cmbLmc078UsbCheckWithPortName.Text = driverLmc078Usb.CheckWithPortNames[0];
                    }
                }

                // restore Bluetooth driver selection
                DeviceDriver driverM2xxBluetooth = this.CurrentGateway.GatewayConfiguration.GetDeviceDriverByID("M2xx_Bluetooth");
                if (driverM2xxBluetooth != null && driverM2xxBluetooth.Exists)
                {
                    this.chkM2xxBluetooth.Text = driverM2xxBluetooth.DisplayedName;
                    this.chkM2xxBluetooth.Enabled = true;
                    this.chkM2xxBluetooth.Checked = driverM2xxBluetooth.Enabled;
                    this.chkM2xxBluetooth.Visible = true;
                    // DropDownList limits the user to the listed numbers.
                    this.cmbM2xxBluetoothComPort.DropDownStyle = ComboBoxStyle.DropDownList;
                    // A null stored port selects the entry "88".
                    this.cmbM2xxBluetoothComPort.SelectedItem = driverM2xxBluetooth.ComPort ?? "88";
                    this.lblM2xxBluetoothComPort.Visible = true;
                    this.lblM2xxBluetoothComPort.Enabled = true;
                    this.cmbM2xxBluetoothComPort.Visible = true;
                    this.cmbM2xxBluetoothComPort.Enabled = true;
                }

                // restore IP address configuration of this gateway
                var interfacesAvailable = this.CurrentGateway.GatewayConfiguration.EthernetInterfaces != null &&
                                          this.CurrentGateway.GatewayConfiguration.EthernetInterfaces.Count > 0;

                // The IP-address group is usable only when the configuration lists at least one
                // Ethernet interface.
                this.grpIpAddressesToScan.Enabled = interfacesAvailable;
                if (interfacesAvailable)
                {
                    this.scannedIpAddressesControl.Refresh(this.CurrentGateway.GatewayConfiguration);
                }

                // Activate parallel routing selection if there is a router
                if (this.CurrentGateway.GatewayConfiguration.ComponentRouter != null)
                {
                    this.chkForwardScannedDevices.Enabled = true;
                    // Only the stored value 1 shows as checked.
                    this.chkForwardScannedDevices.Checked = (this.CurrentGateway.GatewayConfiguration.ComponentRouter.EnableParallelRouting == 1);
                }
            }

            // Must run after the checkboxes have been restored, because the count depends on their
            // Checked state.
            this.ComputeFreeSubnets();

            // Handlers react to user changes again from here on.
            this.ignoreDriverSelectionChanges = false;

            // reset modified state, because we have initialized the new selection, a restart of the gateway is not required immediately
            this.ResetGatewayModifiedState();
        }

        // uses device manager to get all port names of USB ports.
        // This is required because users possibly don't know what there USB interface is named. Not even the list of selection
        // helped because the names there have nothing to do with the names known on the device manager
        // T0 then it's required to search for name without USB as part a string.
        // ... because it's hard to identify the one device, offer all such ports
        private string[] GetAllSerialPortDeviceNamesFromDeviceManager()
        {
            // Collects full device names, not COM numbers, since the chosen text is stored as the
            // port name to check.
            var portlistUSB = new List<string>();

            // search USB devices (vendor independent, because all of them are using toibe USB - "USB...")
            using (var searcher = new ManagementObjectSearcher("SELECT * FROM Win32_PnPEntity WHERE ConfigManagerErrorCode = 0"))
            {
                // The WMI query returns only Plug and Play devices whose ConfigManagerErrorCode is
                // 0.
                var portNames = searcher.Get();
                foreach (var entry in portNames)
                {
                    // Both "USB" and "(COM" must appear, ignoring case; for example "USB Serial
                    // Device (COM3)" is kept and "Communications Port (COM1)" is not.
                    var description = entry.GetPropertyValue("Name") as string;
                    if (description != null && 
                        description.IndexOf("USB", StringComparison.OrdinalIgnoreCase) != -1 &&
                        description.IndexOf("(COM", StringComparison.OrdinalIgnoreCase) != -1)
                    {
                        portlistUSB.Add(entry.GetPropertyValue("Name") as string);
                    }
                }
                // The result collection is disposed explicitly; the searcher itself is disposed by
                // the using block.
                portNames.Dispose();
            }
            
            return portlistUSB.ToArray();
        }

        // Compute the number of adapter/subnets available for additional components
        // => 9 adapters/Subnets - router - LMC078USB ? - M2xxBluetooth ?
        private void ComputeFreeSubnets()
        {
            // Without a router there is no limit, shown by -1, and MaximumNumberOfSubnetsReached
            // then always allows the selection.
            if (this.CurrentGateway == null || this.CurrentGateway.GatewayConfiguration == null || this.CurrentGateway.GatewayConfiguration.ComponentRouter == null)
            {
                this.freeSubnets = -1;
                return;
            }

            // consider max possible subnets (9) - the one subnet of the router
            int freeSubnets = 9 - this.CurrentGateway.GatewayConfiguration.ComponentRouter.NumberOfSubnets;
            // consider selection (which causes an allocation immediatly)
            if (this.chkLmc078Usb.Checked)
            {
                // Example: with a router reporting 7 subnets and only the USB box checked, the
                // result is 9 - 7 + 1 = 3.
                freeSubnets += 1;
            }
            if (this.chkM2xxBluetooth.Checked)
            {
                freeSubnets += 1;
            }
            this.freeSubnets = freeSubnets;
        }

        // test if subnet selection is possible considering the limtied number of available subnets
        private bool MaximumNumberOfSubnetsReached()
        {
            // -1 means unlimited, so no driver box is ever unchecked.
            if (this.freeSubnets == -1)
            {
                return false;
            }

            int neededSubnets = 0;
            if (this.chkLmc078Usb.Checked)
            {
                neededSubnets += 1;
            }
            if (this.chkM2xxBluetooth.Checked)
            {
                neededSubnets += 1;
            }

            // Example: with freeSubnets 1 and both boxes checked, needed is 2 and the result is
            // true; with one box checked it is false.
            return this.freeSubnets < neededSubnets;
        }

        /// <summary>
        /// The F1 key raises HelpRequested, so the help button opens the same tab-dependent topic
        /// as pressing F1.
        /// </summary>
        private void OpenHelp()
        {
            // sending F1 is same as showing help topic
            SendKeys.Send("{F1}");
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components holds only designer-created non-visual parts; the controls are disposed
            // by base.Dispose.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. Texts and positions come from the resource file, checkBoxKeepActive's
        /// handler is attached to Click rather than CheckedChanged, OK and Cancel are the Enter and
        /// Escape buttons, and the recheck interval starts at 5.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GatewayManagementConsole));
            this.tabControl = new System.Windows.Forms.TabControl();
            this.generalTab = new System.Windows.Forms.TabPage();
            this.tableLayoutParent = new System.Windows.Forms.TableLayoutPanel();
            this.groupBoxInformation = new System.Windows.Forms.GroupBox();
            this.tableLayoutInformation = new System.Windows.Forms.TableLayoutPanel();
            this.labelCurrentGateway = new System.Windows.Forms.Label();
            this.labelStatus = new System.Windows.Forms.Label();
            this.labelStatusText = new System.Windows.Forms.Label();
            this.groupBoxButtonGateway = new System.Windows.Forms.GroupBox();
            this.tableLayoutButtonGateway = new System.Windows.Forms.TableLayoutPanel();
            this.buttonSwitchGateway = new System.Windows.Forms.Button();
            this.buttonStartGateway = new System.Windows.Forms.Button();
            this.buttonStopGatway = new System.Windows.Forms.Button();
            this.groupBoxRecheck = new System.Windows.Forms.GroupBox();
            this.tableLayoutRecheck = new System.Windows.Forms.TableLayoutPanel();
            this.checkBoxKeepActive = new System.Windows.Forms.CheckBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.numericUpDownRecheck = new System.Windows.Forms.NumericUpDown();
            this.labelRecheck = new System.Windows.Forms.Label();
            this.groupBoxMessages = new System.Windows.Forms.GroupBox();
            this.tableLayoutMessages = new System.Windows.Forms.TableLayoutPanel();
            this.labelMessages = new System.Windows.Forms.Label();
            this.gatewayConfigurationTab = new System.Windows.Forms.TabPage();
            this.gropScanBehaviour = new System.Windows.Forms.GroupBox();
            this.chkForwardScannedDevices = new System.Windows.Forms.CheckBox();
            this.grpIpAddressesToScan = new System.Windows.Forms.GroupBox();
            this.scannedIpAddressesControl = new ScannedIpAddressesControl();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.lblLmc078UsbCheckWithPortName = new System.Windows.Forms.Label();
            this.cmbLmc078UsbCheckWithPortName = new System.Windows.Forms.ComboBox();
            this.cmbM2xxBluetoothComPort = new System.Windows.Forms.ComboBox();
            this.lblM2xxBluetoothComPort = new System.Windows.Forms.Label();
            this.chkM2xxBluetooth = new System.Windows.Forms.CheckBox();
            this.chkLmc078Usb = new System.Windows.Forms.CheckBox();
            this.remoteConnectionsTab = new System.Windows.Forms.TabPage();
            this.mainTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.remoteConnectionControl = new JaldeMex.GatewayServiceConsole.RemoteConnection.RemoteConnectionControl();
            this.lblInfo = new System.Windows.Forms.Label();
            this.buttonOk = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.btnHelp = new System.Windows.Forms.Button();
            this.tabControl.SuspendLayout();
            this.generalTab.SuspendLayout();
            this.tableLayoutParent.SuspendLayout();
            this.groupBoxInformation.SuspendLayout();
            this.tableLayoutInformation.SuspendLayout();
            this.groupBoxButtonGateway.SuspendLayout();
            this.tableLayoutButtonGateway.SuspendLayout();
            this.groupBoxRecheck.SuspendLayout();
            this.tableLayoutRecheck.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownRecheck)).BeginInit();
            this.groupBoxMessages.SuspendLayout();
            this.tableLayoutMessages.SuspendLayout();
            this.gatewayConfigurationTab.SuspendLayout();
            this.gropScanBehaviour.SuspendLayout();
            this.grpIpAddressesToScan.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.remoteConnectionsTab.SuspendLayout();
            this.mainTableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl
            // 
            resources.ApplyResources(this.tabControl, "tabControl");
            this.tabControl.Controls.Add(this.generalTab);
            this.tabControl.Controls.Add(this.gatewayConfigurationTab);
            this.tabControl.Controls.Add(this.remoteConnectionsTab);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            // 
            // generalTab
            // 
            this.generalTab.Controls.Add(this.tableLayoutParent);
            resources.ApplyResources(this.generalTab, "generalTab");
            this.generalTab.Name = "generalTab";
            this.generalTab.UseVisualStyleBackColor = true;
            // 
            // tableLayoutParent
            // 
            resources.ApplyResources(this.tableLayoutParent, "tableLayoutParent");
            this.tableLayoutParent.Controls.Add(this.groupBoxInformation, 0, 0);
            this.tableLayoutParent.Controls.Add(this.groupBoxButtonGateway, 1, 0);
            this.tableLayoutParent.Controls.Add(this.groupBoxRecheck, 0, 1);
            this.tableLayoutParent.Controls.Add(this.groupBoxMessages, 0, 2);
            this.tableLayoutParent.Name = "tableLayoutParent";
            // 
            // groupBoxInformation
            // 
            resources.ApplyResources(this.groupBoxInformation, "groupBoxInformation");
            this.groupBoxInformation.Controls.Add(this.tableLayoutInformation);
            this.groupBoxInformation.Name = "groupBoxInformation";
            this.groupBoxInformation.TabStop = false;
            // 
            // tableLayoutInformation
            // 
            resources.ApplyResources(this.tableLayoutInformation, "tableLayoutInformation");
            this.tableLayoutInformation.Controls.Add(this.labelCurrentGateway, 0, 0);
            this.tableLayoutInformation.Controls.Add(this.labelStatus, 0, 1);
            this.tableLayoutInformation.Controls.Add(this.labelStatusText, 1, 1);
            this.tableLayoutInformation.Name = "tableLayoutInformation";
            // 
            // labelCurrentGateway
            // 
            this.tableLayoutInformation.SetColumnSpan(this.labelCurrentGateway, 2);
            resources.ApplyResources(this.labelCurrentGateway, "labelCurrentGateway");
            this.labelCurrentGateway.Name = "labelCurrentGateway";
            // 
            // labelStatus
            // 
            resources.ApplyResources(this.labelStatus, "labelStatus");
            this.labelStatus.Name = "labelStatus";
            // 
            // labelStatusText
            // 
            resources.ApplyResources(this.labelStatusText, "labelStatusText");
            this.labelStatusText.Name = "labelStatusText";
            // 
            // groupBoxButtonGateway
            // 
            resources.ApplyResources(this.groupBoxButtonGateway, "groupBoxButtonGateway");
            this.groupBoxButtonGateway.Controls.Add(this.tableLayoutButtonGateway);
            this.groupBoxButtonGateway.Name = "groupBoxButtonGateway";
            this.groupBoxButtonGateway.TabStop = false;
            // 
            // tableLayoutButtonGateway
            // 
            resources.ApplyResources(this.tableLayoutButtonGateway, "tableLayoutButtonGateway");
            this.tableLayoutButtonGateway.Controls.Add(this.buttonSwitchGateway, 0, 0);
            this.tableLayoutButtonGateway.Controls.Add(this.buttonStartGateway, 0, 1);
            this.tableLayoutButtonGateway.Controls.Add(this.buttonStopGatway, 0, 2);
            this.tableLayoutButtonGateway.Name = "tableLayoutButtonGateway";
            // 
            // buttonSwitchGateway
            // 
            resources.ApplyResources(this.buttonSwitchGateway, "buttonSwitchGateway");
            this.buttonSwitchGateway.Name = "buttonSwitchGateway";
            this.buttonSwitchGateway.UseVisualStyleBackColor = true;
            this.buttonSwitchGateway.Click += new System.EventHandler(this.buttonSwitchGateway_Click);
            // 
            // buttonStartGateway
            // 
            resources.ApplyResources(this.buttonStartGateway, "buttonStartGateway");
            this.buttonStartGateway.Name = "buttonStartGateway";
            this.buttonStartGateway.UseVisualStyleBackColor = true;
            this.buttonStartGateway.Click += new System.EventHandler(this.buttonStartGateway_Click);
            // 
            // buttonStopGatway
            // 
            resources.ApplyResources(this.buttonStopGatway, "buttonStopGatway");
            this.buttonStopGatway.Name = "buttonStopGatway";
            this.buttonStopGatway.UseVisualStyleBackColor = true;
            this.buttonStopGatway.Click += new System.EventHandler(this.buttonStopGatway_Click);
            // 
            // groupBoxRecheck
            // 
            resources.ApplyResources(this.groupBoxRecheck, "groupBoxRecheck");
            this.tableLayoutParent.SetColumnSpan(this.groupBoxRecheck, 2);
            this.groupBoxRecheck.Controls.Add(this.tableLayoutRecheck);
            this.groupBoxRecheck.Name = "groupBoxRecheck";
            this.groupBoxRecheck.TabStop = false;
            // 
            // tableLayoutRecheck
            // 
            resources.ApplyResources(this.tableLayoutRecheck, "tableLayoutRecheck");
            this.tableLayoutRecheck.Controls.Add(this.checkBoxKeepActive, 0, 0);
            this.tableLayoutRecheck.Controls.Add(this.tableLayoutPanel1, 1, 0);
            this.tableLayoutRecheck.Name = "tableLayoutRecheck";
            // 
            // checkBoxKeepActive
            // 
            resources.ApplyResources(this.checkBoxKeepActive, "checkBoxKeepActive");
            this.checkBoxKeepActive.Checked = true;
            this.checkBoxKeepActive.CheckState = System.Windows.Forms.CheckState.Checked;
            this.tableLayoutRecheck.SetColumnSpan(this.checkBoxKeepActive, 2);
            this.checkBoxKeepActive.Name = "checkBoxKeepActive";
            this.checkBoxKeepActive.UseVisualStyleBackColor = true;
            this.checkBoxKeepActive.Click += new System.EventHandler(this.checkBoxKeepActive_CheckedChanged);
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.numericUpDownRecheck, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.labelRecheck, 0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // numericUpDownRecheck
            // 
            resources.ApplyResources(this.numericUpDownRecheck, "numericUpDownRecheck");
            this.numericUpDownRecheck.Name = "numericUpDownRecheck";
            this.numericUpDownRecheck.Value = new decimal(new int[] { 5, 0, 0, 0 });
            this.numericUpDownRecheck.ValueChanged += new System.EventHandler(this.numericUpDownRecheck_ValueChanged);
            // 
            // labelRecheck
            // 
            resources.ApplyResources(this.labelRecheck, "labelRecheck");
            this.labelRecheck.Name = "labelRecheck";
            // 
            // groupBoxMessages
            // 
            resources.ApplyResources(this.groupBoxMessages, "groupBoxMessages");
            this.tableLayoutParent.SetColumnSpan(this.groupBoxMessages, 2);
            this.groupBoxMessages.Controls.Add(this.tableLayoutMessages);
            this.groupBoxMessages.Name = "groupBoxMessages";
            this.groupBoxMessages.TabStop = false;
            // 
            // tableLayoutMessages
            // 
            resources.ApplyResources(this.tableLayoutMessages, "tableLayoutMessages");
            this.tableLayoutMessages.Controls.Add(this.labelMessages, 0, 1);
            this.tableLayoutMessages.Name = "tableLayoutMessages";
            // 
            // labelMessages
            // 
            resources.ApplyResources(this.labelMessages, "labelMessages");
            this.labelMessages.Name = "labelMessages";
            // 
            // gatewayConfigurationTab
            // 
            this.gatewayConfigurationTab.Controls.Add(this.gropScanBehaviour);
            this.gatewayConfigurationTab.Controls.Add(this.grpIpAddressesToScan);
            this.gatewayConfigurationTab.Controls.Add(this.groupBox1);
            resources.ApplyResources(this.gatewayConfigurationTab, "gatewayConfigurationTab");
            this.gatewayConfigurationTab.Name = "gatewayConfigurationTab";
            this.gatewayConfigurationTab.UseVisualStyleBackColor = true;
            // 
            // gropScanBehaviour
            // 
            resources.ApplyResources(this.gropScanBehaviour, "gropScanBehaviour");
            this.gropScanBehaviour.Controls.Add(this.chkForwardScannedDevices);
            this.gropScanBehaviour.Name = "gropScanBehaviour";
            this.gropScanBehaviour.TabStop = false;
            // 
            // chkForwardScannedDevices
            // 
            resources.ApplyResources(this.chkForwardScannedDevices, "chkForwardScannedDevices");
            this.chkForwardScannedDevices.Name = "chkForwardScannedDevices";
            this.chkForwardScannedDevices.UseVisualStyleBackColor = true;
            this.chkForwardScannedDevices.CheckedChanged += new System.EventHandler(this.chkForwardScannedDevices_CheckedChanged);
            // 
            // grpIpAddressesToScan
            // 
            resources.ApplyResources(this.grpIpAddressesToScan, "grpIpAddressesToScan");
            this.grpIpAddressesToScan.Controls.Add(this.scannedIpAddressesControl);
            this.grpIpAddressesToScan.Name = "grpIpAddressesToScan";
            this.grpIpAddressesToScan.TabStop = false;
            // 
            // scannedIpAddressesControl
            // 
            resources.ApplyResources(this.scannedIpAddressesControl, "scannedIpAddressesControl");
            this.scannedIpAddressesControl.Name = "scannedIpAddressesControl";
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.lblLmc078UsbCheckWithPortName);
            this.groupBox1.Controls.Add(this.cmbLmc078UsbCheckWithPortName);
            this.groupBox1.Controls.Add(this.cmbM2xxBluetoothComPort);
            this.groupBox1.Controls.Add(this.lblM2xxBluetoothComPort);
            this.groupBox1.Controls.Add(this.chkM2xxBluetooth);
            this.groupBox1.Controls.Add(this.chkLmc078Usb);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // lblLmc078UsbCheckWithPortName
            // 
            resources.ApplyResources(this.lblLmc078UsbCheckWithPortName, "lblLmc078UsbCheckWithPortName");
            this.lblLmc078UsbCheckWithPortName.Name = "lblLmc078UsbCheckWithPortName";
            // 
            // cmbLmc078UsbCheckWithPortName
            // 
            resources.ApplyResources(this.cmbLmc078UsbCheckWithPortName, "cmbLmc078UsbCheckWithPortName");
            this.cmbLmc078UsbCheckWithPortName.DropDownWidth = 350;
            this.cmbLmc078UsbCheckWithPortName.FormattingEnabled = true;
            this.cmbLmc078UsbCheckWithPortName.Name = "cmbLmc078UsbCheckWithPortName";
            this.cmbLmc078UsbCheckWithPortName.DropDown += new System.EventHandler(this.cmbLmc078UsbCheckWithPortName_DropDown);
            this.cmbLmc078UsbCheckWithPortName.TextChanged += new System.EventHandler(this.cmbLmc078UsbCheckWithPortName_TextChanged);
            // 
            // cmbM2xxBluetoothComPort
            // 
            this.cmbM2xxBluetoothComPort.FormattingEnabled = true;
            resources.ApplyResources(this.cmbM2xxBluetoothComPort, "cmbM2xxBluetoothComPort");
            this.cmbM2xxBluetoothComPort.Name = "cmbM2xxBluetoothComPort";
            this.cmbM2xxBluetoothComPort.SelectedIndexChanged += new System.EventHandler(this.cmbM2xxBluetoothComPort_SelectedIndexChanged);
            // 
            // lblM2xxBluetoothComPort
            // 
            resources.ApplyResources(this.lblM2xxBluetoothComPort, "lblM2xxBluetoothComPort");
            this.lblM2xxBluetoothComPort.Name = "lblM2xxBluetoothComPort";
            // 
            // chkM2xxBluetooth
            // 
            resources.ApplyResources(this.chkM2xxBluetooth, "chkM2xxBluetooth");
            this.chkM2xxBluetooth.Name = "chkM2xxBluetooth";
            this.chkM2xxBluetooth.UseVisualStyleBackColor = true;
            this.chkM2xxBluetooth.CheckedChanged += new System.EventHandler(this.chkM2xxBluetooth_CheckedChanged);
            // 
            // chkLmc078Usb
            // 
            resources.ApplyResources(this.chkLmc078Usb, "chkLmc078Usb");
            this.chkLmc078Usb.Name = "chkLmc078Usb";
            this.chkLmc078Usb.UseVisualStyleBackColor = true;
            this.chkLmc078Usb.CheckedChanged += new System.EventHandler(this.chkLmc078Usb_CheckedChanged);
            // 
            // remoteConnectionsTab
            // 
            this.remoteConnectionsTab.Controls.Add(this.mainTableLayoutPanel);
            resources.ApplyResources(this.remoteConnectionsTab, "remoteConnectionsTab");
            this.remoteConnectionsTab.Name = "remoteConnectionsTab";
            this.remoteConnectionsTab.UseVisualStyleBackColor = true;
            // 
            // mainTableLayoutPanel
            // 
            resources.ApplyResources(this.mainTableLayoutPanel, "mainTableLayoutPanel");
            this.mainTableLayoutPanel.Controls.Add(this.remoteConnectionControl, 0, 0);
            this.mainTableLayoutPanel.Controls.Add(this.lblInfo, 0, 1);
            this.mainTableLayoutPanel.Name = "mainTableLayoutPanel";
            // 
            // remoteConnectionControl
            // 
            resources.ApplyResources(this.remoteConnectionControl, "remoteConnectionControl");
            this.remoteConnectionControl.Name = "remoteConnectionControl";
            // 
            // lblInfo
            // 
            resources.ApplyResources(this.lblInfo, "lblInfo");
            this.lblInfo.BackColor = System.Drawing.Color.PaleGoldenrod;
            this.lblInfo.Name = "lblInfo";
            // 
            // buttonOk
            // 
            resources.ApplyResources(this.buttonOk, "buttonOk");
            this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.UseVisualStyleBackColor = true;
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // btnHelp
            // 
            resources.ApplyResources(this.btnHelp, "btnHelp");
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.UseVisualStyleBackColor = true;
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
            // 
            // GatewayManagementConsole
            // 
            this.AcceptButton = this.buttonOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.btnHelp);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.tabControl);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "GatewayManagementConsole";
            this.Load += new System.EventHandler(this.GatewayManagementConsole_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.GatewayManagementConsole_HelpRequested);
            this.tabControl.ResumeLayout(false);
            this.generalTab.ResumeLayout(false);
            this.generalTab.PerformLayout();
            this.tableLayoutParent.ResumeLayout(false);
            this.tableLayoutParent.PerformLayout();
            this.groupBoxInformation.ResumeLayout(false);
            this.groupBoxInformation.PerformLayout();
            this.tableLayoutInformation.ResumeLayout(false);
            this.tableLayoutInformation.PerformLayout();
            this.groupBoxButtonGateway.ResumeLayout(false);
            this.groupBoxButtonGateway.PerformLayout();
            this.tableLayoutButtonGateway.ResumeLayout(false);
            this.tableLayoutButtonGateway.PerformLayout();
            this.groupBoxRecheck.ResumeLayout(false);
            this.groupBoxRecheck.PerformLayout();
            this.tableLayoutRecheck.ResumeLayout(false);
            this.tableLayoutRecheck.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownRecheck)).EndInit();
            this.groupBoxMessages.ResumeLayout(false);
            this.groupBoxMessages.PerformLayout();
            this.tableLayoutMessages.ResumeLayout(false);
            this.gatewayConfigurationTab.ResumeLayout(false);
            this.gropScanBehaviour.ResumeLayout(false);
            this.grpIpAddressesToScan.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.remoteConnectionsTab.ResumeLayout(false);
            this.remoteConnectionsTab.PerformLayout();
            this.mainTableLayoutPanel.ResumeLayout(false);
            this.mainTableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
