/*
 * Edits up to three ethernet interface entries of a gateway configuration, each as a check box
 * (enabled) paired with a combo box (IP address). Refresh loads the pairs from the configuration,
 * and UpdateEthernetInterfaces writes them back by the same index. Opening any combo box rebuilds
 * all three lists from the machine's current IPv4 addresses. The event handlers keep the "scan
 * all" check box consistent with the three pairs: it is checked and disabled whenever no entry is
 * checked, and it is unchecked as soon as one is. IsModified records user edits made since the
 * last Refresh, and isInitializing keeps Refresh's own text changes from counting as edits.
 */
#region using clause...

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using JaldeMex.GatewayService;
using JaldeMex.GatewayService.ServiceControl.GatewayConfigFile;
using JaldeMex.GatewayServiceConsole.GUI;
using System.Net.NetworkInformation;
using System.Net;
using JaldeMex.GatewayServiceConsole.Model;
using System.Net.Sockets;

#endregion

namespace JaldeMex.GatewayServiceConsole.GUI
{
    /// <summary>
    /// User control to set the scanned IP interfaces in the gateway config file.
    /// </summary>
   public partial class ScannedIpAddressesControl : UserControl
    {
        // An indication that the control is currently initializing and does not to executt special logic which is invoked because of selection changes.
        private bool isInitializing;

        /// <summary>
        /// Initializes a new instance of the <see cref="ScannedIpAddressesControl"/> class.
        /// </summary>
      public ScannedIpAddressesControl()
      {
         InitializeComponent();

            // Owner drawing lets OnIpAddressComboBoxDrawItem show the address and the interface
            // name in two aligned columns.
            cmbIpAddress1.DrawItem += this.OnIpAddressComboBoxDrawItem;
            cmbIpAddress1.DrawMode = DrawMode.OwnerDrawFixed;
            cmbIpAddress2.DrawItem += this.OnIpAddressComboBoxDrawItem;
            cmbIpAddress2.DrawMode = DrawMode.OwnerDrawFixed;
            cmbIpAddress3.DrawItem += this.OnIpAddressComboBoxDrawItem;
            cmbIpAddress3.DrawMode = DrawMode.OwnerDrawFixed;
      }

        /// <summary>
        /// Gets a value indicating whether this instance is modified because of user input.
        /// </summary>
        /// <value>True, if this instance is modifed; otherwise, false.</value>
        public bool IsModified
        {
            // Set by SetModifiedState from the handlers and reset to false at the end of Refresh.
            get;
            private set;
        }

        /// <summary>
        /// Refreshes the control with the specified gateway configuration.
        /// </summary>
        /// <param name="gatewayConfiguration">The gateway configuration to set in the UI.</param>
        public void Refresh(GatewayConfiguration gatewayConfiguration)
      {
         // Stops the text-changed handler from auto-checking boxes. The check box handlers still
         // run and mark the control modified, which is why IsModified is cleared at the end.
         this.isInitializing = true;

            // Entries past the end of the list hide their pair; with two interfaces, the third
            // check box and combo box are hidden.
            this.RefreshIpAddressControls(gatewayConfiguration.EthernetInterfaces, chkIpAddress1, cmbIpAddress1, 0);
            this.RefreshIpAddressControls(gatewayConfiguration.EthernetInterfaces, chkIpAddress2, cmbIpAddress2, 1);
            this.RefreshIpAddressControls(gatewayConfiguration.EthernetInterfaces, chkIpAddress3, cmbIpAddress3, 2);

            // Set the scan all checkbox.
            bool isScanAllSelected = true;
            // Scan all is selected when no entry is enabled, and also when the list is empty.
            foreach (EthernetInterface ethernetInterface in gatewayConfiguration.EthernetInterfaces)
            {
                if (ethernetInterface.Enabled)
                {
                    isScanAllSelected = false;
                    break;
                }
            }

            chkScanAllIpAddresses.Checked = isScanAllSelected;
            // Disabled while selected, so scan all can only be turned off by checking one of the
            // entries.
            chkScanAllIpAddresses.Enabled = !isScanAllSelected;

            this.IsModified = false;
         this.isInitializing = false;
      }

        /// <summary>
        /// Updates the ethernet interfaces in the gateway configuration file.
        /// </summary>
        /// <param name="ethernetInterfaces">The ethernet interfaces to be updated.</param>
        public void UpdateEthernetInterfaces(List<EthernetInterface> ethernetInterfaces)
        {
            // Lists shorter than three update only the entries they have, and entries past index 2
            // are left untouched.
            if (ethernetInterfaces == null)
            {
                throw new ArgumentNullException("ethernetInterfaces", "'ethernetInterfaces' cannot be null.");
            }

            if (ethernetInterfaces.Count > 0)
            {
                ethernetInterfaces[0].Enabled = chkIpAddress1.Checked;
                // Stores the address as typed or selected.
                ethernetInterfaces[0].IpAddress = GetIpAddressFromComboBox(cmbIpAddress1);
            }

            if (ethernetInterfaces.Count > 1)
            {
                ethernetInterfaces[1].Enabled = chkIpAddress2.Checked;
                ethernetInterfaces[1].IpAddress = GetIpAddressFromComboBox(cmbIpAddress2);
            }

            if (ethernetInterfaces.Count > 2)
            {
                ethernetInterfaces[2].Enabled = chkIpAddress3.Checked;
                ethernetInterfaces[2].IpAddress = GetIpAddressFromComboBox(cmbIpAddress3);
            }
        }

      /// <summary>
      /// Shows the pair bound to the entry at interfaceIndex, or hides the pair when the list has
      /// no such entry; possibleInterfaces must not be null.
      /// </summary>
      private void RefreshIpAddressControls(List<EthernetInterface> possibleInterfaces, CheckBox checkBox, ComboBox comboBox, int interfaceIndex)
        {
            if (possibleInterfaces.Count > interfaceIndex)
            {
                checkBox.Checked = possibleInterfaces[interfaceIndex].Enabled;
                comboBox.Text = possibleInterfaces[interfaceIndex].IpAddress;

                checkBox.Visible = true;
                comboBox.Visible = true;
            }
            else
            {
                checkBox.Visible = false;
                comboBox.Visible = false;
            }
        }

        private void ClearAllIpAddressComboBoxes()
        {
            this.cmbIpAddress1.Items.Clear();
            this.cmbIpAddress2.Items.Clear();
            this.cmbIpAddress3.Items.Clear();
        }

        /// <summary>
        /// Each combo box gets its own item, because every item carries the check box of its own
        /// pair.
        /// </summary>
        private void AddItemToIpAddressComboBox(IPAddress ipAddress, string networkInterfaceName)
        {
            this.cmbIpAddress1.Items.Add(new IpAddressListViewItem(ipAddress, networkInterfaceName, chkIpAddress1));
            this.cmbIpAddress2.Items.Add(new IpAddressListViewItem(ipAddress, networkInterfaceName, chkIpAddress2));
            this.cmbIpAddress3.Items.Add(new IpAddressListViewItem(ipAddress, networkInterfaceName, chkIpAddress3));
        }

        /// <summary>
        /// Picking an item checks the item's linked check box, which then clears scan all through
        /// OnIpAddressCheckedChanged.
        /// </summary>
        private void OnIpAddressComboBoxSelectedIndexChanged(object sender, EventArgs e)
        {
            SetModifiedState();
            ComboBox comboBox = sender as ComboBox;
            if (comboBox.SelectedItem != null)
            {
                IpAddressListViewItem ipAddressListItem = (IpAddressListViewItem)comboBox.SelectedItem;
                ipAddressListItem.LinkedCheckBox.Checked = true;
            }
        }

        private void OnIpAddressComboBoxDropDown(object sender, EventArgs e)
        {
            // The lists are rebuilt on every drop-down, so they show the adapters present now, and
            // all three combo boxes hold the same addresses.
            this.ClearAllIpAddressComboBoxes();

            IPAddress emptyAddress = new IPAddress(0);

            foreach (NetworkInterface networkInterface in NetworkInterface.GetAllNetworkInterfaces())
            {
                // Loopback and tunnel adapters are skipped, and the inner test keeps only IPv4
                // addresses.
                if (networkInterface.NetworkInterfaceType == NetworkInterfaceType.Loopback ||
                    networkInterface.NetworkInterfaceType == NetworkInterfaceType.Tunnel)
                {
                    continue;
                }

                foreach (UnicastIPAddressInformation ipInfo in networkInterface.GetIPProperties().UnicastAddresses)
                {
                    if (ipInfo.Address.AddressFamily == AddressFamily.InterNetwork &&
                        ipInfo.IPv4Mask != null &&
                        !ipInfo.IPv4Mask.Equals(emptyAddress))
                    {
                        AddItemToIpAddressComboBox(ipInfo.Address, networkInterface.Name);
                    }
                }
            }
        }

        private void chkScanAllIpAddresses_CheckedChanged(object sender, EventArgs e)
        {
            // Unchecking scan all does nothing by itself. Checking it clears all three entries,
            // and each cleared entry runs OnIpAddressCheckedChanged, which then finds nothing
            // checked and disables scan all.
            if (chkScanAllIpAddresses.Checked)
            {
                chkIpAddress1.Checked = false;
                chkIpAddress2.Checked = false;
                chkIpAddress3.Checked = false;
            }
        }

        private void OnIpAddressCheckedChanged(object sender, EventArgs e)
        {
            SetModifiedState();

            // Checking an entry releases scan all. If no entry is left checked afterwards (for
            // example, when the last one is unchecked), scan all is checked and disabled again.
            if ((sender as CheckBox).Checked)
            {
                chkScanAllIpAddresses.Checked = false;
                chkScanAllIpAddresses.Enabled = true;
            }

            if (AreAllIpAddressSectionsDisabled())
            {
                chkScanAllIpAddresses.Checked = true;
                chkScanAllIpAddresses.Enabled = false;
            }
        }

        private void OnIpAddressComboBoxTextChanged(object sender, EventArgs e)
        {
            // During Refresh the loaded text must not mark the control modified or check the
            // pair's box.
            if (this.isInitializing)
            {
                return;
            }

            SetModifiedState();

            ComboBox comboBox = sender as ComboBox;
            // Typing an address enables its own pair, which in turn clears scan all.
            if (comboBox == this.cmbIpAddress1)
            {
                chkIpAddress1.Checked = true;
            }
            else if (comboBox == this.cmbIpAddress2)
            {
                chkIpAddress2.Checked = true;
            }
            else if (comboBox == this.cmbIpAddress3)
            {
                chkIpAddress3.Checked = true;
            }
        }

        /// <summary>
        /// Raises when the combo box should draw an item.
        /// This function formats every string with a network interface name and an IP address.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.DrawItemEventArgs" /> instance containing the event data.</param>
        private void OnIpAddressComboBoxDrawItem(object sender, DrawItemEventArgs e)
        {
            // Index -1 (an empty list, or the edit portion) has no item to draw.
            if (e.Index < 0)
            {
                return;
            }

            IpAddressListViewItem lvi = ((ComboBox)sender).Items[e.Index] as IpAddressListViewItem;

            Brush textBrush = null;
            // A selected row is drawn as white text on the highlight colour, and any other row in
            // the item's own colours; each brush is disposed after use.
            if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
            {
                SolidBrush highlightBrush = new SolidBrush(Color.FromKnownColor(KnownColor.Highlight));
                e.Graphics.FillRectangle(highlightBrush, e.Bounds);
                highlightBrush.Dispose();
                textBrush = new SolidBrush(Color.White);
            }
            else
            {
                SolidBrush highlightBrush = new SolidBrush(e.BackColor);
                e.Graphics.FillRectangle(highlightBrush, e.Bounds);
                highlightBrush.Dispose();
                textBrush = new SolidBrush(e.ForeColor);
            }

            string ipString = lvi.IpAddress.ToString();
            SizeF stringSize = e.Graphics.MeasureString(ipString, e.Font);
            float x = e.Bounds.Left + 2;
            // The address starts 2 pixels in from the left edge and is centred vertically in the
            // row.
            float y = e.Bounds.Top + (e.Bounds.Height - stringSize.Height) / 2;
            e.Graphics.DrawString(ipString, e.Font, textBrush, x, y);

            // The name column starts 100 pixels in, or 5 pixels past a wider address. For an
            // address 80 pixels wide, max(Left+100, Left+87) gives Left+100.
            x = Math.Max(e.Bounds.Left + 100, x + stringSize.Width + 5);
            e.Graphics.DrawString(lvi.NetworkInterfaceName, e.Font, textBrush, x, y);
            textBrush.Dispose();
        }

        private bool AreAllIpAddressSectionsDisabled()
        {
            // A box counts only when it is both enabled and checked.
            if (chkIpAddress1.Enabled && chkIpAddress1.Checked)
            {
                return false;
            }

            if (chkIpAddress2.Enabled && chkIpAddress2.Checked)
            {
                return false;
            }

            if (chkIpAddress3.Enabled && chkIpAddress3.Checked)
            {
                return false;
            }

            return true;
        }

        private void SetModifiedState()
        {
            this.IsModified = true;
        }

        private string GetIpAddressFromComboBox(ComboBox comboBox)
        {
            // A picked item shows the address with the interface name; only the address is stored.
            IpAddressListViewItem item = comboBox.SelectedItem as IpAddressListViewItem;
            if (item != null && comboBox.Text == item.ToString())
            {
                return item.IpAddress.ToString();
            }

            return comboBox.Text;
        }
    }
}
