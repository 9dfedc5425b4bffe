using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Ixdaren.War;
using Ixdaren.War.Net;

namespace EggKillYou.Tests
{
    /// <summary>
    /// A player at the second network namespace's address (EGG_REMOTE_IP), played by sending the
    /// packets that player would send to the program's port 9050. What the program sends back to
    /// that address leaves this namespace and is dropped.
    /// </summary>
    class RemotePlayer
    {
        public PlayerData Player = new PlayerData();
        UdpClient m_udp = new UdpClient(0);

        public RemotePlayer(string name)
        {
            Player.m_playerName = name;
            Player.m_playerIp = Environment.GetEnvironmentVariable("EGG_REMOTE_IP");
        }

        /// <summary>The program's address, as the launch dialog would choose it (EGG_LOCAL_IP).</summary>
        public static string LocalIp
        {
            get { return Environment.GetEnvironmentVariable("EGG_LOCAL_IP"); }
        }

        public Room NewRoom(int mapNumber)
        {
            Room room = new Room();
            room.m_hostIp = Player.m_playerIp;
            room.m_hostName = Player.m_playerName;
            room.m_roomName = Player.m_playerName + "'s room";
            room.m_mapNumber = mapNumber;
            room.m_homeTeam[0] = Player;
            return room;
        }

        public void Send(byte cmd, params byte[][] parts)
        {
            SendTo(new IPEndPoint(IPAddress.Parse(LocalIp), 9050), cmd, parts);
        }

        /// <summary>What a host sends to everyone on the LAN.</summary>
        public void Broadcast(byte cmd, params byte[][] parts)
        {
            m_udp.EnableBroadcast = true;
            SendTo(new IPEndPoint(IPAddress.Broadcast, 9050), cmd, parts);
        }

        void SendTo(IPEndPoint endPoint, byte cmd, byte[][] parts)
        {
            byte[] body = parts.SelectMany(part => part).ToArray();
            byte[] data = DataParser.ComponseData(new MessageFlag(cmd, Player.m_playerIp), body);
            m_udp.Send(data, data.Length, endPoint);
        }

        public byte[] Me
        {
            get { return DataParser.GetPlayerData(Player); }
        }

        public static UserData NewUserData()
        {
            LauchForm.CurrentIPAddress = LocalIp;
            UserData userData = new UserData();
            userData.m_userName = "me";
            userData.m_upKey = (int)System.Windows.Forms.Keys.Up;
            userData.m_downKey = (int)System.Windows.Forms.Keys.Down;
            userData.m_leftKey = (int)System.Windows.Forms.Keys.Left;
            userData.m_rightKey = (int)System.Windows.Forms.Keys.Right;
            userData.m_bombKey = (int)System.Windows.Forms.Keys.Space;
            userData.m_runMode = 1; // full screen
            return userData;
        }
    }
}
