/*
 * Talks to the local gateway over the named pipe GWControl using a fixed binary request/reply
 * format. ConnectPipe opens the pipe and wraps it in an asynchronous FileStream. Each command
 * builds a GW_MSG with its message id, resolves a "host[:port]" string into four address bytes and
 * a port through GetHostAndPort, and hands the message to WriteRead. WriteRead sends the message
 * and overwrites it with a reply of the same size. ConnectPipe has to succeed before any command,
 * since the stream is null until then.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;


namespace JaldeMex.GatewayServiceConsole.RemoteConnection
{
    /////////////////////////////////////////////////////////////////////////////////
    // Class
    //
    internal class PipeControl
    {
        #region MEMBERS
        // PRIVATE VARIABLES

        // PIPE-CONTROL
        private const uint GENERIC_READ            = 0x80000000;   // GENERIC_READ_ACCESS
        private const uint GENERIC_WRITE           = 0x40000000;   // GENERIC_WRITE_ACCESS
        private const uint OPEN_EXISTING           = 0x00000003;   // OPEN_EXISTING

        /// <summary>
        /// Must agree with the isAsync argument given to the FileStream in ConnectPipe; both mark
        /// the handle for overlapped I/O.
        /// </summary>
        private const uint FILE_FLAG_OVERLAPPED    = 0x40000000;   // FILE_FLAG_OVERLAPPED

        private const String GW_CONTROL_PIPE       = @"\\.\pipe\GWControl";                          // pipe name
        private const int    BUFFER_SIZE           = 4096;         // Pipe Control 에서 사용할 버퍼 크기
        /// <summary>
        /// Used when the host string carries no port, or has more than one colon.
        /// </summary>
        private const ushort DEFAULT_PORT          = 1105;         // 통신용 Default Port

        private FileStream stream;
        private SafeFileHandle handle;
        #endregion

        #region DLL IMPORT
        // CreateFileRead or CreateFileWrite is simple, we can use this structure.
        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern SafeFileHandle CreateFile(string pipeName, uint dwDesiredAccess, uint dwShareMode, IntPtr lpSecurityAttributes, uint dwCreationDisposition, uint dwFlagsAndAttributes, IntPtr hTemplate);
        #endregion
        #region CONSTRUCTOR
        public PipeControl()
        {
            handle = null;
            stream = null;
        }
        #endregion

        #region PIPE METHOD

        public bool ConnectPipe()
        {
            // Share mode 0 asks for exclusive access. OPEN_EXISTING makes the call fail, instead
            // of creating anything, when the gateway has not created the pipe; the handle is then
            // invalid and false is returned.
            handle = CreateFile(GW_CONTROL_PIPE, GENERIC_READ | GENERIC_WRITE, 0, IntPtr.Zero, OPEN_EXISTING, FILE_FLAG_OVERLAPPED, IntPtr.Zero);
            if (handle.IsInvalid)
            {
                stream = null;
                return false;
            }
            stream = new FileStream(handle, FileAccess.ReadWrite, BUFFER_SIZE, true);
            return true;
        }

        public void DisconnectPipe()
        {
            if (stream != null) stream.Close();
            // The fields keep pointing at the closed objects, so ConnectPipe must run again before
            // any further command.
            if (handle != null && !handle.IsInvalid) handle.Close();
        }

        public bool GetHostAndPort(String strHostAndPort, out byte IP1, out byte IP2, out byte IP3, out byte IP4, out ushort Port)
        {
            try
            {
                IPHostEntry ipHost;
                String[] words = strHostAndPort.Split(':');
                if (words.Length == 2 && words[1] != null) Port = UInt16.Parse(words[1]);
                else Port = DEFAULT_PORT;
                // case : IP address(NOT hostname and port)
                Regex IPCheck = new Regex(@"^(25[0-5]|2[0-4]\d|[0-1]?\d?\d)(\.(25[0-5]|2[0-4]\d|[0-1]?\d?\d)){3}$");
                // A dotted IPv4 literal is parsed directly; anything else goes to the DNS lookup
                // below.
                if (IPCheck.IsMatch(words[0]))
                {
                    byte[] ip = IPAddress.Parse(words[0]).GetAddressBytes();
                    if (ip.Length == 4)
                    {
                        IP1 = ip[0];
                        IP2 = ip[1];
                        IP3 = ip[2];
                        IP4 = ip[3];
                        return true;
                    }
                }
                // case : NOT IP address(with result destination ip-address)
                ipHost = Dns.GetHostEntry(words[0]);
                // The first IPv4 address is taken; the message has room for four bytes only.
                IPAddress ipAddress = Array.Find(ipHost.AddressList, address => address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork);
                // If the lookup returns no IPv4 address, the bytes are zeroed and false is
                // returned, though Port has already been set.
                if (ipAddress == null)
                {
                    IP1 = 0;
                    IP2 = 0;
                    IP3 = 0;
                    IP4 = 0;
                    return false;
                }
                IP1 = ipAddress.GetAddressBytes()[0];
                IP2 = ipAddress.GetAddressBytes()[1];
                IP3 = ipAddress.GetAddressBytes()[2];
                IP4 = ipAddress.GetAddressBytes()[3];
                return true;
            }
            catch (Exception e)
            {
                IP1 = 0;
                IP2 = 0;
                IP3 = 0;
                IP4 = 0;
                Port = 0;
                return false;
            }
        }

        /// <summary>
        /// The Write and the ReadAsync are independent(different thread).
        /// So, if a response message is timeouted, above case can be generated normally.
        /// To handle this matter, we need the relationship between response and requester.
        /// At present, we don't have it, so sometimes unexpected packet can be received.
        /// Therefore, this time we must avoid this case to use Async(this time will Write and ReadSync use instead of current method)
        /// </summary>
        public bool WriteRead(ref GW_MSG gwMsg)
        {
            // The packed layout makes the message 19 bytes: a 4-byte id followed by the 15-byte
            // parameter union, which takes the size of its largest member, INFO.
            int size = Marshal.SizeOf(gwMsg);
            byte[] arrin = new Byte[size];

            IntPtr ptrin = Marshal.AllocHGlobal(size);
            // The struct is copied to unmanaged memory and from there into a byte array, because
            // the pipe stream writes only bytes; the path below reverses this to rebuild the
            // struct from the reply.
            Marshal.StructureToPtr(gwMsg, ptrin, true);   //IntPtr
            Marshal.Copy(ptrin, arrin, 0, size);
            Marshal.FreeHGlobal(ptrin);

            stream.Write(arrin, 0, size);
            stream.Flush();
            // A reply counts only if a single Read returns exactly as many bytes as were sent. A
            // shorter read returns false and leaves gwMsg as it was.
            if (stream.Read(arrin, 0, size) == size)
            {
                IntPtr ptrout = Marshal.AllocHGlobal(size);
                Marshal.Copy(arrin, 0, ptrout, size);
                // The whole reply replaces the request, msgID included, so callers read the out_
                // fields from the same variable afterwards.
                gwMsg = (GW_MSG)Marshal.PtrToStructure(ptrout, gwMsg.GetType());
                Marshal.FreeHGlobal(ptrout);
                return true;
            }
            return false;
        }

        public void IsOpen(string strHostAndPort, out int isConnected, out int index)
        {
            GW_MSG gwMsg = new GW_MSG(GW_MSG_ID.ID_ISOPEN);       // 메시지 타입은 여기서 결정한다.
            // Because of &&, nothing is sent unless the address resolves; either failure reports
            // not connected with index -1.
            if (GetHostAndPort(strHostAndPort, out gwMsg.param.isOpen.in_IP1, out gwMsg.param.isOpen.in_IP2, out gwMsg.param.isOpen.in_IP3, out gwMsg.param.isOpen.in_IP4, out gwMsg.param.isOpen.in_Port) && WriteRead(ref gwMsg))
            {
                isConnected = gwMsg.param.isOpen.out_Connected;
                index = gwMsg.param.isOpen.out_Index;
            }
            else
            {
                isConnected = 0;
                index = -1;
            }
        }

        /// <summary>
        /// Returns nothing and does not look at the reply, so the caller cannot tell whether the
        /// gateway opened the connection.
        /// </summary>
        public void Open(string strHostAndPort, uint nTimeout)
        {
            GW_MSG gwMsg = new GW_MSG(GW_MSG_ID.ID_OPEN);               
            // Host and port fill the isOpen view, whose address and port share OPEN's offsets; the
            // timeout follows them.
            if (GetHostAndPort(strHostAndPort, out gwMsg.param.isOpen.in_IP1, out gwMsg.param.isOpen.in_IP2, out gwMsg.param.isOpen.in_IP3, out gwMsg.param.isOpen.in_IP4, out gwMsg.param.isOpen.in_Port))
            {
                gwMsg.param.open.in_Timeout = nTimeout;
                WriteRead(ref gwMsg);
            }
        }

        public void Close(string strHostAndPort)
        {
            // Like ForceClose, sends only when the address resolves and does not examine the
            // reply.
            GW_MSG gwMsg = new GW_MSG(GW_MSG_ID.ID_CLOSE);
            if (GetHostAndPort(strHostAndPort, out gwMsg.param.isOpen.in_IP1, out gwMsg.param.isOpen.in_IP2, out gwMsg.param.isOpen.in_IP3, out gwMsg.param.isOpen.in_IP4, out gwMsg.param.isOpen.in_Port))
            {
                WriteRead(ref gwMsg);
            }
        }

        public void ForceClose(string strHostAndPort)
        {
            GW_MSG gwMsg = new GW_MSG(GW_MSG_ID.ID_FORCE_CLOSE);
            if (GetHostAndPort(strHostAndPort, out gwMsg.param.isOpen.in_IP1, out gwMsg.param.isOpen.in_IP2, out gwMsg.param.isOpen.in_IP3, out gwMsg.param.isOpen.in_IP4, out gwMsg.param.isOpen.in_Port))
            {
                WriteRead(ref gwMsg);
            }
        }

        public int GetInfo(int index, out IPAddress addr, out ushort port, out int clientCount, out int state)
        {
            GW_MSG gwMsg = new GW_MSG(GW_MSG_ID.ID_INFO);
            gwMsg.param.info.in_Index = (uint)index;
            if (WriteRead(ref gwMsg))
            {
                byte[] ip = new byte[4] { gwMsg.param.info.out_IP1, gwMsg.param.info.out_IP2, gwMsg.param.info.out_IP3, gwMsg.param.info.out_IP4 };
                addr = new IPAddress(ip);
                port = gwMsg.param.info.out_Port;
                state = gwMsg.param.info.out_Status;
                clientCount = (int)gwMsg.param.info.out_ClientCount;
                return state;
            }
            addr = new IPAddress(0);
            port = 0;
            state = -1;
            clientCount = 0;
            return -1;
        }
        #endregion
    }
}
