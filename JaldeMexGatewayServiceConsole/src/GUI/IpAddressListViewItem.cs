using System;
using System.Text;
using System.Windows.Forms;
using System.Net;

namespace JaldeMex.GatewayServiceConsole.GUI
{
   /// <summary>
   /// Helper class to store IP address items within ComboBoxes.
   /// </summary>
   public class IpAddressListViewItem : ListViewItem
   {
      /// <summary>
      /// Initializes a new instance of the <see cref="IpAddressListViewItem"/> class.
      /// </summary>
      /// <param name="ipAddress">The IP address.</param>
      /// <param name="networkInterfaceName">The network interface name.</param>
      /// <param name="linkedCheckBox">The linked check box.</param>
      /// <exception cref="System.ArgumentNullException">Will be raised if any parameter is null.</exception>
      public IpAddressListViewItem(IPAddress ipAddress, string networkInterfaceName, CheckBox linkedCheckBox)
      {
         // All three values are required; the linked check box is the one a combo box selection
         // checks.
         if (ipAddress == null)
         {
            throw new ArgumentNullException("ipAddress", "'ipAddress' cannot be null.");
         }

         if (networkInterfaceName == null)
         {
            throw new ArgumentNullException("networkInterfaceName", "'networkInterfaceName' cannot be null.");
         }

         if (linkedCheckBox == null)
         {
            throw new ArgumentNullException("checkBox", "'checkBox' cannot be null.");
         }

         // Setters are private, so an item never changes after construction.
         this.IpAddress = ipAddress;
         this.NetworkInterfaceName = networkInterfaceName;
         this.LinkedCheckBox = linkedCheckBox;
      }

      /// <summary>
      /// Gets or sets the IP address.
      /// </summary>
      /// <value>
      /// The IP address.
      /// </value>
      public IPAddress IpAddress
      {
         get;
         private set;
      }

      /// <summary>
      /// Gets or sets the name of the network interface.
      /// </summary>
      /// <value>
      /// The name of the network interface.
      /// </value>
      public string NetworkInterfaceName
      {
         get;
         private set;
      }

      /// <summary>
      /// Gets or sets the linked check box.
      /// </summary>
      /// <value>
      /// The linked check box.
      /// </value>
      public CheckBox LinkedCheckBox
      {
         get;
         private set;
      }

      /// <summary>
      /// Returns a <see cref="System.String" /> that represents this instance.
      /// </summary>
      /// <returns>
      /// A <see cref="System.String" /> that represents this instance.
      /// </returns>
      public override string ToString()
      {
         int paddingLength = 15 - this.IpAddress.ToString().Length;

         StringBuilder padding = new StringBuilder(paddingLength);
         for (int i = 0; i < paddingLength; i++)
         {
            padding.Append(" ");
         }

         // With the fixed-width address, the ";" before the interface name lands in the same
         // column for every IPv4 item.
         return string.Format("{0}{1} ;{2}", this.IpAddress, padding, this.NetworkInterfaceName);
      }
   }
}
