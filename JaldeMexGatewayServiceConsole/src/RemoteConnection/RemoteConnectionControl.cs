using System;
using System.Windows.Forms;

namespace JaldeMex.GatewayServiceConsole.RemoteConnection
{
    /// <summary>
    /// Lists the gateway's remote connections and opens and closes them over the gateway's control
    /// pipe. The pipe is connected before and disconnected after each exchange.
    /// </summary>
    public partial class RemoteConnectionControl : UserControl
    {
        /// <summary>
        /// Time the gateway is given to open a connection, in milliseconds.
        /// </summary>
        private const uint OpenTimeout = 10000;

        private readonly GatewayConfiguration gatewayConfiguration = new GatewayConfiguration();
        private readonly PipeControl pipeControl = new PipeControl();
        private readonly System.ComponentModel.ComponentResourceManager texts = new System.ComponentModel.ComponentResourceManager(typeof(RemoteConnectionControl));

        public RemoteConnectionControl()
        {
            InitializeComponent();
            listViewConnections.View = View.Details;
            listViewConnections.FullRowSelect = true;
        }

        /// <summary>
        /// Reads each connection slot of the gateway into the list.
        /// </summary>
        public void RefreshConnections()
        {
            Exchange(() =>
            {
                listViewConnections.Items.Clear();
                for (int index = 0; index < gatewayConfiguration.MaxNumberOfBridges; index++)
                {
                    ConnectionInfo info = new ConnectionInfo { Index = index };
                    pipeControl.GetInfo(index, out info.IpAddress, out info.Port, out info.ClientCount, out info.State);
                    ListViewItem item = new ListViewItem(new[] { info.IpAddress.ToString(), info.Port.ToString(), StateName(info.State), info.ClientCount.ToString() });
                    item.Tag = info;
                    listViewConnections.Items.Add(item);
                }
            });
        }

        /// <summary>
        /// The name of a connection state the gateway reports, or its number when it is no Status.
        /// </summary>
        internal static string StateName(int state)
        {
            return Enum.IsDefined(typeof(Status), state) ? ((Status)state).ToString() : state.ToString();
        }

        /// <summary>
        /// Runs one exchange with the gateway; says so when its pipe cannot be reached.
        /// </summary>
        private bool Exchange(Action exchange)
        {
            try
            {
                if (!pipeControl.ConnectPipe())
                {
                    lblStatus.Text = texts.GetString("GatewayNotReachable");
                    return false;
                }

                try
                {
                    exchange();
                }
                finally
                {
                    pipeControl.DisconnectPipe();
                }

                return true;
            }
            catch (Exception ex)
            {
                lblStatus.Text = texts.GetString("GatewayNotReachable");
                return false;
            }
        }

        /// <summary>
        /// Closes the connection to the host in the box when the gateway has it open.
        /// </summary>
        private void CloseConnection(bool force)
        {
            string hostAndPort = txtHostAndPort.Text;
            bool done = Exchange(() =>
            {
                int isConnected, index;
                pipeControl.IsOpen(hostAndPort, out isConnected, out index);
                if (isConnected == 0)
                {
                    lblStatus.Text = texts.GetString("NotConnected");
                }
                else if (force)
                {
                    pipeControl.ForceClose(hostAndPort);
                }
                else
                {
                    pipeControl.Close(hostAndPort);
                }
            });
            if (done)
            {
                RefreshConnections();
            }
        }

        private void btnOpen_Click(object sender, EventArgs e)
        {
            string hostAndPort = txtHostAndPort.Text;
            if (Exchange(() => pipeControl.Open(hostAndPort, OpenTimeout)))
            {
                lblStatus.Text = string.Empty;
                RefreshConnections();
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            lblStatus.Text = string.Empty;
            CloseConnection(false);
        }

        private void btnForceClose_Click(object sender, EventArgs e)
        {
            lblStatus.Text = string.Empty;
            CloseConnection(true);
        }

        private void btnRefresh_Click(object sender, EventArgs e)
        {
            lblStatus.Text = string.Empty;
            RefreshConnections();
        }

        private void RemoteConnectionControl_VisibleChanged(object sender, EventArgs e)
        {
            if (Visible)
            {
                RefreshConnections();
            }
        }
    }
}
