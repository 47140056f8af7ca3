/*
 * Defines the binary messages exchanged with the gateway over the control pipe. All the structures
 * are packed without padding, so their fields sit at fixed byte offsets in the machine's native
 * byte order. GW_MSG_PARAM overlays the three parameter layouts at offset 0, so one message type
 * serves every request.
 */
using System.Runtime.InteropServices;

namespace JaldeMex.GatewayServiceConsole.RemoteConnection
{
    internal enum GW_MSG_ID
    {
        ID_UNKNOWN = 0x0000,

        ID_SHUTDOWN = 0x1001,

        ID_OPEN = 0x1010,
        ID_ISOPEN = 0x1012,
        ID_CLOSE = 0x1014,
        ID_FORCE_CLOSE = 0x1016,
        ID_INFO = 0x1020,

        /// <summary>
        /// Takes the value after ID_INFO, 0x1021, since C# assigns consecutive values.
        /// </summary>
        ID_END
    };

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct ISOPEN
    {
        public byte in_IP1;
        public byte in_IP2;
        public byte in_IP3;
        public byte in_IP4;
        public ushort in_Port;
        public byte out_Connected;
        /// <summary>
        /// ISOPEN spans 8 bytes: address 0–3, port 4–5, connected flag 6, index 7.
        /// </summary>
        public byte out_Index;
    };

    /// <summary>
    /// Address and port at the offsets of ISOPEN's, then the timeout, as the gateway's OPEN
    /// request lays them out.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct OPEN
    {
        public byte in_IP1;
        public byte in_IP2;
        public byte in_IP3;
        public byte in_IP4;
        public ushort in_Port;
        /// <summary>
        /// Occupies bytes 6 to 9, the same bytes as ISOPEN's out_Connected and out_Index.
        /// </summary>
        public uint in_Timeout;
    };

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct INFO
    {
        public uint in_Index;
        public byte out_IP1;
        public byte out_IP2;
        public byte out_IP3;
        public byte out_IP4;
        public ushort out_Port;
        public byte out_Status;
        /// <summary>
        /// INFO spans 15 bytes: index 0–3, address 4–7, port 8–9, status 10, client count 11–14. As
        /// the largest member, it sets the union's size.
        /// </summary>
        public uint out_ClientCount;
    };

    [StructLayout(LayoutKind.Explicit, Pack = 1)]
    public struct GW_MSG_PARAM
    {
        [FieldOffset(0)]
        public ISOPEN isOpen;

        [FieldOffset(0)]
        public OPEN open;

        [FieldOffset(0)]
        public INFO info;
    }

    ///////////////////////////////////////////////////////////////////////////////
    // Gateway와 주고받는 메시지
    //
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct GW_MSG
    {
        public uint msgID;                   // MsgID_Constants
        public GW_MSG_PARAM param;               // 파라메터 정보를 담는 union (Explicit)

        public GW_MSG(GW_MSG_ID id)
        {
            msgID = (uint)id;
            // Zeroes every parameter byte, so fields a request does not fill are sent as 0.
            param = new GW_MSG_PARAM();
        }
    }
}
