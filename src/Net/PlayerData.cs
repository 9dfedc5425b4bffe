/*
 * One seat's player; DataParser stores it in a 68-byte slot, and an empty slot reads back as null.
 */
using System.Net.Sockets;

namespace Ixdaren.War.Net
{
    public class PlayerData
    {
        public string m_playerName;
        public string m_playerIp;
        public int m_unitNumber;
        public int m_winCount;
        public int m_loseCount;
        public PlayerData() { }
    }
}
