/*
 * Sends datagrams on an already created UDP socket, either to one endpoint or to every occupied
 * seat in a room. Room sends address each player at its m_playerIp on the single port given at
 * construction. One overload skips players whose IP equals that of a given player.
 */
using System.Net.Sockets;
using System.Net;

namespace Ixdaren.War.Net
{
    /// <summary>
    /// UDP데이터를 송신하는 클래스(캡슐화용)
    /// </summary>
    class MessageSender
    {
        Socket m_udpSocket;
        int m_udpPort;
        public MessageSender(Socket udpSocket, int udpPort)
        {
            m_udpSocket = udpSocket;
            m_udpPort = udpPort;
        }

       
        public void SendData(byte[] data, IPEndPoint endpoint)
        {
            m_udpSocket.SendTo(data, endpoint);
        }

        /// <summary>
        /// A null room sends nothing. Home seats go first, then enemy seats. IPAddress.Parse throws
        /// FormatException for a seat whose IP text is not an address, which stops the remaining
        /// sends.
        /// </summary>
        public void SendData(byte[] data, Room room)
        {
            if (room == null)
                return;
            for (int i = 0; i < room.m_homeTeam.Length; i++)
            {
                if (room.m_homeTeam[i] != null)
                {
                    IPEndPoint endpoint = new IPEndPoint(IPAddress.Parse(room.m_homeTeam[i].m_playerIp), m_udpPort);
                    m_udpSocket.SendTo(data, endpoint);
                }
            }
            for (int i = 0; i < room.m_enemyTeam.Length; i++)
            {
                if (room.m_enemyTeam[i] != null)
                {
                    IPEndPoint endpoint = new IPEndPoint(IPAddress.Parse(room.m_enemyTeam[i].m_playerIp), m_udpPort);
                    m_udpSocket.SendTo(data, endpoint);
                }
            }

        }

        /// <summary>
        /// Skips by IP string, so every seat sharing the excluded player's IP is skipped.
        /// excepetPlayer must not be null when the room has occupied seats.
        /// </summary>
        public void SendData(byte[] data, Room room, PlayerData excepetPlayer)
        {
            if (room == null)
                return;
            for (int i = 0; i < room.m_homeTeam.Length; i++)
            {
                if (room.m_homeTeam[i] != null)
                    if (room.m_homeTeam[i].m_playerIp != excepetPlayer.m_playerIp)
                    {
                        IPEndPoint endpoint = new IPEndPoint(IPAddress.Parse(room.m_homeTeam[i].m_playerIp), m_udpPort);
                        m_udpSocket.SendTo(data, endpoint);
                    }
            }
            for (int i = 0; i < room.m_enemyTeam.Length; i++)
            {
                if (room.m_enemyTeam[i] != null)
                    if (room.m_enemyTeam[i].m_playerIp != excepetPlayer.m_playerIp)
                    {
                        IPEndPoint endpoint = new IPEndPoint(IPAddress.Parse(room.m_enemyTeam[i].m_playerIp), m_udpPort);
                        m_udpSocket.SendTo(data, endpoint);
                    }
            }
        }
    }
}
