/*
 * Holds one connection entry reported by the gateway and tests two entries for equality across all
 * their fields.
 */
using System;

using System.Net;



namespace JaldeMex.GatewayServiceConsole.RemoteConnection
{
    //////////////////////////////////////////////////////////////////////////////////
    // ConnectionInfo Definition : Communication-Information transferred from Gateway
    //
    internal class ConnectionInfo : System.IComparable
    {
        public int Index;
        public IPAddress IpAddress;
        public ushort Port;
        public int State;
        public int ClientCount;

        /// <summary>
        /// Copies field by field; the IPAddress object is shared with the source, not duplicated.
        /// </summary>
        public ConnectionInfo(ConnectionInfo source)
        {
            Index = source.Index;
            IpAddress = source.IpAddress;
            Port = source.Port;
            State = source.State;
            ClientCount = source.ClientCount;
        }

        public ConnectionInfo()
        {
        }

        /// <summary>
        /// Works as an equality test, not an ordering. It returns 0 only when all five fields
        /// match, with addresses compared by their string form, and -1 otherwise, never a positive
        /// value. For example, entries that differ only in ClientCount, 3 against 4, give -1. An
        /// IpAddress of null on either side throws.
        /// </summary>
        public int CompareTo(Object obj)
        {
            ConnectionInfo con = obj as ConnectionInfo;
            if (con != null
                && this.Index == con.Index
                && this.IpAddress.ToString() == con.IpAddress.ToString()
                && this.Port == con.Port
                && this.State == con.State
                && this.ClientCount == con.ClientCount
                )
                return 0;
            return -1;
        }
    }
}
