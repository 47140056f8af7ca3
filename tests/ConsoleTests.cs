/*
 * Drives the management console's forms and controls the way the service's callbacks and the user
 * would. A shared ConsoleWindow builds the console on its own UI thread, and every read or change
 * of its controls goes through that thread by control name. Other tests reach past the form: they
 * give ServiceDiscovery an in-process GatewayService, start the console in a child process, or
 * exercise helpers such as PipeControl's address parsing and the packed layout of the gateway
 * message structs. Callbacks reach the form asynchronously, so each test waits for the first
 * visible effect before reading further controls.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using JaldeMex.GatewayService;
using JaldeMex.GatewayService.ServiceControl;
using JaldeMex.GatewayService.ServiceControl.GatewayConfigFile;
using JaldeMex.GatewayServiceConsole;
using JaldeMex.GatewayServiceConsole.GUI;
using JaldeMex.GatewayServiceConsole.RemoteConnection;
using Xunit;

namespace GatewaySuite.Tests
{
    /// <summary>The console window, as the program shows it, driven by the service's callbacks.</summary>
    public sealed class ConsoleWindow : IDisposable
    {
        /// <summary>
        /// The form is built on the UiThread's own thread. The second delegate registers it as
        /// Program.GatewayManagementConsole, just as Main below does before Application.Run.
        /// </summary>
        public readonly UiThread<GatewayManagementConsole> Ui = new UiThread<GatewayManagementConsole>(
            () => new GatewayManagementConsole(), form => Program.GatewayManagementConsole = form);

        public void Dispose()
        {
            Ui.Dispose();
        }
    }

    [Collection("gateway service")]
    public class ConsoleTests : IClassFixture<ConsoleWindow>
    {
        private readonly UiThread<GatewayManagementConsole> ui;
        private readonly GatewayFixture fixture;
        /// <summary>
        /// A fresh Callback is made for each test, yet all of them act on the single shared console
        /// window.
        /// </summary>
        private readonly Callback callback = new Callback();

        public ConsoleTests(ConsoleWindow window, GatewayFixture fixture)
        {
            ui = window.Ui;
            this.fixture = fixture;
        }

        private string Text(string control)
        {
            // Controls are read inside ui.Invoke so that the access happens on the form's own
            // thread.
            return ui.Invoke(() => ui.Field<Control>(control).Text);
        }

        private bool Enabled(string control)
        {
            return ui.Invoke(() => ui.Field<Control>(control).Enabled);
        }

        private CurrentGateway Gateway(string status, string version = "1.2.0.0")
        {
            var configuration = GatewayConfigurationServices.GetConfiguration(Path.Combine(fixture.Root, "GatewayC"));
            configuration.Version = new Version(version);
            return new CurrentGateway { Name = "Gateway C", Path = fixture.GatewayPath("GatewayC"), Status = status, Suggested = true, GatewayConfiguration = configuration };
        }

        [Fact]
        public void CurrentGatewayCallbacks_ShowNameStatusAndOfflineState()
        {
            callback.CurrentGateway(Gateway("Running"));
            // The callback returns before the form has updated, so the test waits on the status
            // label first. The other controls are then read directly, since they are expected to
            // have changed by then.
            Assert.True(ui.WaitFor(() => ui.Field<Label>("labelStatusText").Text == Resource.Running));
            Assert.Equal("Gateway C", Text("labelCurrentGateway"));
            Assert.False(Enabled("buttonStartGateway"));
            Assert.True(Enabled("buttonStopGatway"));
            Assert.True(Enabled("buttonOk"));

            callback.CurrentGateway(Gateway("Stopped"));
            Assert.True(ui.WaitFor(() => ui.Field<Label>("labelStatusText").Text == Resource.Stopped));
            Assert.True(Enabled("buttonStartGateway"));
            Assert.False(Enabled("buttonStopGatway"));

            // A null gateway is the service-offline case: the name label shows the offline text
            // and every action button is disabled, including switching.
            callback.CurrentGateway(null);
            Assert.True(ui.WaitFor(() => ui.Field<Label>("labelCurrentGateway").Text == Resource.InformationServiceOffline));
            Assert.False(Enabled("buttonStartGateway") || Enabled("buttonStopGatway") || Enabled("buttonOk") || Enabled("buttonSwitchGateway"));
        }

        [Fact]
        public void GatewayCollectionAndRecheckCallbacks_EnableSwitchAndSetTheInterval()
        {
            callback.CurrentGateway(Gateway("Running"));
            callback.GatewaySourceCollection(new ObservableCollection<GatewaySource>
            {
                new FileSystem { Name = "Gateway A", Path = fixture.GatewayPath("GatewayA"), Installed = true },
                new FileSystem { Name = "Gateway C", Path = fixture.GatewayPath("GatewayC"), Installed = true }
            });
            // The two arguments arrive as the unchecked checkBoxKeepActive and the numeric
            // interval 12. The switch button becomes enabled only once the source collection has
            // arrived.
            callback.RecheckSettings(false, 12);

            Assert.True(ui.WaitFor(() => ui.Field<NumericUpDown>("numericUpDownRecheck").Value == 12));
            Assert.False(ui.Invoke(() => ui.Field<CheckBox>("checkBoxKeepActive").Checked));
            Assert.True(ui.WaitFor(() => ui.Field<Button>("buttonSwitchGateway").Enabled));
        }

        /// <summary>
        /// Started as "GatewaySuite.Tests.exe uninstall": the console as Program starts it, with the
        /// service's first callbacks posted while it is constructed, before Application.Run.
        /// </summary>
        [STAThread]
        private static void Main()
        {
            // The form exists but has not been shown when both callbacks below are posted. This is
            // the case the test at 381 checks: callbacks that arrive before the form has loaded.
            Program.GatewayManagementConsole = new GatewayManagementConsole();
            // Both gateways point at a GatewayStandIn.exe next to the test assembly.
            string gateway = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "GatewayStandIn.exe");
            new Callback().CurrentGateway(new CurrentGateway { Name = "Gateway A", Path = gateway, Status = "Running", Suggested = true });
            new Callback().GatewaySourceCollection(new ObservableCollection<GatewaySource> { new FileSystem { Name = "Gateway B", Path = gateway, Installed = true } });
            Application.Run(Program.GatewayManagementConsole);
        }

        [Fact]
        public void UninstallMode_SwitchesAndExitsOnCallbacksPostedBeforeLoad()
        {
            // The test assembly itself is run under mono, with "uninstall" on its command line, so
            // Main above runs in a child process.
            var start = new System.Diagnostics.ProcessStartInfo("mono", "\"" + typeof(ConsoleTests).Assembly.Location + "\" uninstall") { UseShellExecute = false };
            using (var console = System.Diagnostics.Process.Start(start))
            {
                // The child gets up to 60 seconds to exit by itself; if it has not, it is killed
                // so that it does not outlive the run, and the test fails.
                bool exited = console.WaitForExit(60000);
                if (!exited) console.Kill();
                Assert.True(exited);
            }
        }

        [Fact]
        public void ConfigurationOfVersion1_FillsTheConfigurationTab_OtherVersionsDisableIt()
        {
            callback.CurrentGateway(Gateway("Running"));
            // The wait is on the USB checkbox becoming enabled. The expected values below, such as
            // the port name "USB Serial Port" and the COM port "88", come from GatewayC's
            // configuration files in the fixture.
            Assert.True(ui.WaitFor(() => ui.Field<CheckBox>("chkLmc078Usb").Enabled));
            Assert.True(ui.Invoke(() => ui.Field<CheckBox>("chkLmc078Usb").Checked));
            Assert.Equal("USB Serial Port", Text("cmbLmc078UsbCheckWithPortName"));
            Assert.False(ui.Invoke(() => ui.Field<CheckBox>("chkM2xxBluetooth").Checked));
            Assert.Equal("88", ui.Invoke(() => ui.Field<ComboBox>("cmbM2xxBluetoothComPort").SelectedItem));
            Assert.True(ui.Invoke(() => ui.Field<CheckBox>("chkForwardScannedDevices").Checked));
            Assert.True(Enabled("grpIpAddressesToScan"));

            callback.CurrentGateway(Gateway("Running", "2.0.0.0"));
            Assert.True(ui.WaitFor(() => !ui.Field<GroupBox>("groupBox1").Enabled));
        }

        [Fact]
        public void Apply_WithTheBluetoothPortOutsideTheList_SendsTheOtherSettings()
        {
            string ini = Path.Combine(fixture.Root, "GatewayA", "Gateway.ini");
            string original = File.ReadAllText(ini);
            // ServiceDiscovery's private static channel is replaced with an in-process
            // GatewayService, so the console's calls run directly without WCF. It is put back to
            // null in the finally block.
            var channel = typeof(ServiceDiscovery).GetField("channel", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
            var service = new GatewayService();
            channel.SetValue(null, service);
            try
            {
                service.SwitchGateway(fixture.GatewayPath("GatewayA"));
                GatewayCollection.CheckCurrentGateway();
                var configuration = GatewayConfigurationServices.GetConfiguration(Path.Combine(fixture.Root, "GatewayA"));
                // "300" is a COM port the console's port list is assumed not to contain; the apply
                // step must still write the other settings.
                configuration.GetDeviceDriverByID("M2xx_Bluetooth").ComPort = "300";
                callback.CurrentGateway(new CurrentGateway { Name = "Gateway A", Path = fixture.GatewayPath("GatewayA"), Status = "Stopped", Suggested = true, GatewayConfiguration = configuration });
                Assert.True(ui.WaitFor(() => ui.Field<CheckBox>("chkForwardScannedDevices").Checked));

                // what the OK button applies, after the user unchecks parallel routing
                ui.Invoke(() => ui.Field<CheckBox>("chkForwardScannedDevices").Checked = false);
                // The private method behind the OK button is invoked through reflection on the UI
                // thread.
                ui.Invoke(() => typeof(GatewayManagementConsole).GetMethod("UpdateGatewayConfigurationAndRestartGatewayIfRequired", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(ui.Form, null));

                // The write reaches the real Gateway.ini in GatewayA. That is why the file's
                // original text is saved above and written back in the finally block.
                Assert.Contains("0.EnableParallelRouting=2", File.ReadAllText(ini));
            }
            finally
            {
                channel.SetValue(null, null);
                File.WriteAllText(ini, original);
            }
        }

        [Fact]
        public void PublishedNotification_ReachesEverySubscriberThoughOneThrows()
        {
            var reached = new System.Threading.ManualResetEvent(false);
            // The delegate is multicast: the first subscriber throws and the second sets the
            // event. The event can only be set if publishing goes on past the exception.
            Action<string> notification = address => { throw new InvalidOperationException(address); };
            notification += address => reached.Set();

            PublishNotification.PublishNotificationEvent(notification, "net.pipe://localhost/gateway");

            Assert.True(reached.WaitOne(5000));
            System.Threading.Thread.Sleep(1000);
        }

        [Fact]
        public void RemoteConnectionsTab_ReportsAnUnreachableGateway()
        {
            var control = ui.Field<RemoteConnectionControl>("remoteConnectionControl");
            // RefreshConnections returns nothing, so it is wrapped in a lambda returning 0 to fit
            // the Func form of Invoke.
            ui.Invoke(() => { control.RefreshConnections(); return 0; });

            var status = (Label)typeof(RemoteConnectionControl).GetField("lblStatus", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(control);
            Assert.Equal("The gateway is not reachable.", ui.Invoke(() => status.Text));
            Assert.Equal("BDTCP_SERVER", RemoteConnectionControl.StateName(4));
            // A state with no name comes back as its number written as text.
            Assert.Equal("-1", RemoteConnectionControl.StateName(-1));
        }

        [Fact]
        public void GatewaySelection_ListsVersionsAndMarksTheCurrentGateway()
        {
            var sources = new List<GatewaySource>
            {
                new FileSystem { Name = "Gateway A", Path = fixture.GatewayPath("GatewayA") },
                new FileSystem { Name = "Missing", Path = Path.Combine(fixture.Root, "none.exe") },
                new FileSystem { Name = "Gateway B", Path = fixture.GatewayPath("GatewayB") }
            };
            // The current gateway matches source B by path, so that row is the one marked.
            var current = new CurrentGateway { Path = fixture.GatewayPath("GatewayB"), Status = "Stopped" };
            // Shown as the console shows it: Mono raises SelectionChanged with no row selected.
            using (var dialog = new UiThread<GatewaySelection>(() => new GatewaySelection(sources, current)))
            {
                var grid = dialog.Field<DataGridView>("dataGridView");

                // All three sources get a row, but the missing executable's row is hidden instead
                // of removed. The indexes therefore still match the positions in the sources list.
                Assert.Equal(3, grid.Rows.Count);
                Assert.Equal("Gateway A (1.2.0.0)", grid.Rows[0].Cells[0].Value);
                Assert.False(grid.Rows[1].Visible);
                // The current gateway's row is shown as "name (version) - status" in bold; the
                // other rows show only name and version.
                Assert.Equal("Gateway B (1.2.0.0) - " + Resource.Stopped, grid.Rows[2].Cells[0].Value);
                Assert.True(grid.Rows[2].Cells[0].Style.Font.Bold);

                // A click on a row selects it, as the console then reads.
                Assert.Equal(2, dialog.Invoke(() => { grid.CurrentCell = grid.Rows[2].Cells[0]; return dialog.Form.SelectedGatewaySourceIndex; }));
            }
        }

        [Fact]
        public void ScannedIpAddresses_RefreshThenUpdateWritesTheChoicesBack()
        {
            using (var control = new ScannedIpAddressesControl())
            {
                var interfaces = new List<EthernetInterface> { new EthernetInterface("127.0.0.2", true), new EthernetInterface("127.0.0.3", false) };
                // After Refresh, interface 1 is enabled and interface 2 is not, so its checkbox is
                // checked, scan-all stays unchecked and IsModified starts out false.
                control.Refresh(new JaldeMex.GatewayService.GatewayConfiguration { EthernetInterfaces = interfaces });
                Func<string, CheckBox> check = name => (CheckBox)typeof(ScannedIpAddressesControl).GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(control);
                Assert.False(control.IsModified);
                Assert.True(check("chkIpAddress1").Checked);
                Assert.False(check("chkScanAllIpAddresses").Checked);

                check("chkIpAddress2").Checked = true;
                check("chkScanAllIpAddresses").Checked = true;
                control.UpdateEthernetInterfaces(interfaces);

                Assert.True(control.IsModified);
                Assert.Equal(new[] { "127.0.0.2:False", "127.0.0.3:False" }, interfaces.Select(i => i.IpAddress + ":" + i.Enabled));

                // an address picked from the list is stored without its interface name
                var combo = (ComboBox)typeof(ScannedIpAddressesControl).GetField("cmbIpAddress1", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(control);
                combo.Items.Add(new IpAddressListViewItem(IPAddress.Parse("10.0.0.5"), "eth0", check("chkIpAddress1")));
                combo.SelectedIndex = 0;
                control.UpdateEthernetInterfaces(interfaces);
                Assert.Equal("10.0.0.5", interfaces[0].IpAddress);

                // an empty list's edit portion is drawn with index -1
                using (var bitmap = new System.Drawing.Bitmap(100, 20))
                using (var graphics = System.Drawing.Graphics.FromImage(bitmap))
                {
                    // The draw handler is called directly with index -1. Any exception it throws
                    // comes back wrapped by reflection and fails the test.
                    typeof(ScannedIpAddressesControl).GetMethod("OnIpAddressComboBoxDrawItem", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                        .Invoke(control, new object[] { new ComboBox(), new DrawItemEventArgs(graphics, combo.Font, new System.Drawing.Rectangle(0, 0, 100, 20), -1, DrawItemState.None) });
                }
            }
        }

        [Fact]
        public void PipeControl_ParsesHostAndPort()
        {
            var pipe = new PipeControl();
            byte a, b, c, d;
            ushort port;

            // "a.b.c.d:port" fills the four address bytes and the port.
            Assert.True(pipe.GetHostAndPort("10.1.2.3:1200", out a, out b, out c, out d, out port));
            Assert.Equal(new byte[] { 10, 1, 2, 3 }, new[] { a, b, c, d });
            Assert.Equal(1200, port);
            Assert.True(pipe.GetHostAndPort("192.168.0.7", out a, out b, out c, out d, out port));
            // An address without a port gets the port 1105.
            Assert.Equal(1105, port);
            Assert.False(pipe.GetHostAndPort("10.1.2.3:port", out a, out b, out c, out d, out port));
            // On a port that does not parse, the call returns false and leaves every output at
            // zero.
            Assert.Equal(0, a + b + c + d + port);
        }

        [Fact]
        public void GatewayMessages_HaveThePackedLayoutOfTheGatewaysStructs()
        {
            // A 4-byte message id followed by a 15-byte parameter area, with no padding.
            Assert.Equal(4 + 15, Marshal.SizeOf(typeof(GW_MSG)));
            Assert.Equal(4, (int)Marshal.OffsetOf(typeof(GW_MSG), "param"));
            Assert.Equal(8, Marshal.SizeOf(typeof(ISOPEN)));
            Assert.Equal(10, Marshal.SizeOf(typeof(OPEN)));
            Assert.Equal(4, (int)Marshal.OffsetOf(typeof(OPEN), "in_Port"));
            // The timeout sits at offset 6, right after the 2-byte port, which shows the struct is
            // packed.
            Assert.Equal(6, (int)Marshal.OffsetOf(typeof(OPEN), "in_Timeout"));
            Assert.Equal(10, (int)Marshal.OffsetOf(typeof(INFO), "out_Status"));
            Assert.Equal(11, (int)Marshal.OffsetOf(typeof(INFO), "out_ClientCount"));

            // Open fills the address and port through the ISOPEN view, then the timeout: all three stay.
            var message = new GW_MSG(GW_MSG_ID.ID_OPEN);
            new PipeControl().GetHostAndPort("10.1.2.3:1200", out message.param.isOpen.in_IP1, out message.param.isOpen.in_IP2,
                                             out message.param.isOpen.in_IP3, out message.param.isOpen.in_IP4, out message.param.isOpen.in_Port);
            // In OPEN, the address and port fill bytes 0 to 5, and the timeout goes into bytes 6
            // to 9. Writing the timeout therefore leaves what was set through the ISOPEN view
            // untouched, as the next asserts check.
            message.param.open.in_Timeout = 5000;
            Assert.Equal(new byte[] { 10, 1, 2, 3 }, new[] { message.param.open.in_IP1, message.param.open.in_IP2, message.param.open.in_IP3, message.param.open.in_IP4 });
            Assert.Equal(1200, message.param.open.in_Port);
            Assert.Equal(5000u, message.param.open.in_Timeout);
        }
    }
}
