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
    /// Enumeration to send the type of requests
    /// </summary>
    internal enum GW_MSG_ID
    {
        /// <summary>
        /// Values are implicit (0 to 4); inserting or reordering entries changes the ids sent.
        /// </summary>
        ID_ISOPEN,
        ID_OPEN,
        ID_CLOSE,
        ID_FORCE_CLOSE,
        ID_INFO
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
    /// Unified structure to send requests
    /// MUST identical to the GW_MSG_PARAM structure defined in GatewayClient.h
    /// MUST Be Unicode compliant
    /// </summary>
    [StructLayout(LayoutKind.Explicit, CharSet = CharSet.Ansi)]
   internal struct GW_MSG_PARAM
    {
        /// <summary>
        /// All members start at offset 0, so this is a union sized by its largest member
        /// (GW_MSG_INFO, 18 bytes). Writing one member overwrites the others; read only the member
        /// that matches the message id.
        /// </summary>
        [FieldOffset(0)]
        public GW_MSG_ISOPEN isOpen;
        [FieldOffset(0)]
        public GW_MSG_OPEN open;
        [FieldOffset(0)]
        public GW_MSG_CLOSE close;
        [FieldOffset(0)]
        public GW_MSG_FORCE_CLOSE forceClose;
        [FieldOffset(0)]
        public GW_MSG_INFO info;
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
