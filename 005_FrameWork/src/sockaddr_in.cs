/*
 * Mirrors the Winsock IPv4 sockaddr_in structure as nested value types: family, port, and the
 * address as four separate bytes.
 */
using System.Net.Sockets;

namespace FrameWork {
    public struct sockaddr_in {
        public short sin_family;
        public ushort sin_port;
        public in_addr sin_addr;
        public struct in_addr {
            public _S_un_b S_un_b;
            public struct _S_un_b {
                public byte s_b1;
                public byte s_b2;
                public byte s_b3;
                public byte s_b4;
            }
        }
    }
}
