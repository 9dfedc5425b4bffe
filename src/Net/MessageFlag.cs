/*
 * Header placed at the start of every datagram: a command byte holding a NetCmd value, and the
 * sender's IP as text.
 */
namespace Ixdaren.War.Net
{
    class MessageFlag
    {
        /// <summary>
        /// cmd[1],ip[32]
        /// </summary>
        public const int DataLength = 33;
        public byte m_cmd;
        public string m_ip;

        public MessageFlag()
        {
        }
        public MessageFlag(byte cmd,string ip)
        {
            m_cmd = cmd;
            m_ip = ip;
        }
    }
}
