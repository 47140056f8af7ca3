using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace JaldeMex.GatewayServiceConsole.RemoteConnection
{
    #region Win32 API original messages structs

    /// <summary>
    /// Structure to send close request
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]      // 1 mini assigement
    internal struct GW_MSG_CLOSE
    {
        /// <summary>
        /// Pack = 1 removes padding: four address bytes plus a 2-byte port make 6 bytes.
        /// </summary>
        public Byte in_IP1;
        public Byte in_IP2;
        public Byte in_IP3;
        public Byte in_IP4;
        public UInt16 in_Port;
    };

    /// <summary>
    /// Structure to send a force close request
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]      // 1 mini assigement
    internal struct GW_MSG_FORCE_CLOSE
    {
        public Byte in_IP1;
        public Byte in_IP2;
        public Byte in_IP3;
        public Byte in_IP4;
        public UInt16 in_Port;
    };

    /// <summary>
    /// Structure to receive informations on a Open BOOT/TCP session
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]      // 1 mini assigement
    internal struct GW_MSG_INFO
    {
        /// <summary>
        /// Caller fills in_Index; the out_ fields hold the reply. Packed size: 4 + 4 + 2 + 4 + 4 =
        /// 18 bytes.
        /// </summary>
        public UInt32 in_Index;
        public Byte out_IP1;
        public Byte out_IP2;
        public Byte out_IP3;
        public Byte out_IP4;
        public UInt16 out_Port;
        public UInt32 out_Status;
        public UInt32 out_ClientCount;
    };

    /// <summary>
    /// Structure to send a isOpen request
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]      // 1 mini assigement
    internal struct GW_MSG_ISOPEN
    {
        /// <summary>
        /// Packed size: 6 bytes of address and port, then two 4-byte replies, 14 bytes in all.
        /// </summary>
        public Byte in_IP1;
        public Byte in_IP2;
        public Byte in_IP3;
        public Byte in_IP4;
        public UInt16 in_Port;
        public UInt32 out_Connected;
        public UInt32 out_Index;
    };

    /// <summary>
    /// Structure to send an open request
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]      // 1 mini assigement
    internal struct GW_MSG_OPEN
    {
        /// <summary>
        /// Packed size: 6 bytes of address and port plus a 4-byte timeout, 10 bytes in all.
        /// </summary>
        public Byte in_IP1;
        public Byte in_IP2;
        public Byte in_IP3;
        public Byte in_IP4;
        public UInt16 in_Port;
        public UInt32 in_Timeout;
    };

    /// <summary>
    /// Status of the BOOT/TCP
    /// </summary>
    internal enum Status
    {
        /// <summary>
        /// Numbering starts at 1, so BDTCP_PRE_USED is 5 and 0 is not a defined status.
        /// </summary>
        BDTCP_NONE = 1,                      // None connexion
        BDTCP_CLIENT_PENDING,                // Contacting gateway
        BDTCP_CLIENT,                        // Connecting gateway
        BDTCP_SERVER,                        // Connected with gateway
        BDTCP_PRE_USED                       // Session init -> waiting for token from gateway
    }
    #endregion
}
