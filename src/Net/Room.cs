/*
 * Holds one game room's description and its two four-seat teams, and seats, unseats and moves
 * players between the teams under a single lock. AddPlayer fills the first free seat of m_homeTeam
 * before trying m_enemyTeam. RemovePlayer and ChangeForce find players by m_playerIp rather than
 * by reference. ChangeForce takes the new seat before clearing the old one, so a full target team
 * leaves the room unchanged. The lock only orders calls to these three methods; the team arrays
 * are public fields that other code reads without it.
 */
namespace Ixdaren.War.Net
{
    /// <summary>
    /// 游戏房间信息类
    /// </summary>
    public class Room
    {
        /// <summary>
        /// 房间名称
        /// </summary>
        public string m_roomName;
        /// <summary>
        /// 房主ip
        /// </summary>
        public string m_hostIp;
        /// <summary>
        /// 房主名称
        /// </summary>
        public string m_hostName;
        /// <summary>
        /// 房间地图编号
        /// </summary>
        public int m_mapNumber;
        /// <summary>
        /// 房间名称
        /// </summary>
        public string RoomName
        {
            get
            {
                return m_roomName;
            }
        }
        /// <summary>
        /// 玩家列表锁
        /// </summary>
        private object m_playerListLock = new object();
        /// <summary>
        /// 房间内的玩家列表
        /// </summary>
        public PlayerData[] m_homeTeam = new PlayerData[4];
        /// <summary>
        /// Seats for force 1 in ChangeForce, tried by AddPlayer only when all four m_homeTeam seats
        /// are taken. With both arrays of length 4 a room holds at most eight players, and a null
        /// entry is a free seat.
        /// </summary>
        public PlayerData[] m_enemyTeam = new PlayerData[4];
        /// <summary>
        /// 增加玩家
        /// </summary>
        /// <param name="player">要加入房间的玩家</param>
        /// <returns>操作成功返回true,失败返回false</returns>
        public bool AddPlayer(PlayerData player)
        {
            // Seats the player in the first null slot, home team first. For example, with every
            // home seat filled and enemy seat 0 empty, the player goes to m_enemyTeam[0]; with all
            // eight seats filled, result stays false. Nothing checks whether the player is already
            // seated, so adding the same player twice takes two seats.
            bool result = false;
            lock (m_playerListLock)
            {
                for (int i = 0; i < m_homeTeam.Length; i++)
                {
                    if (m_homeTeam[i] == null)
                    {
                        m_homeTeam[i] = player;
                        result = true;
                        break;
                    }
                }
                if (result == false)
                {
                    for (int i = 0; i < m_enemyTeam.Length; i++)
                    {
                        if (m_enemyTeam[i] == null)
                        {
                            m_enemyTeam[i] = player;
                            result = true;
                            break;
                        }
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// 删除一个玩家的信息
        /// </summary>
        /// <param name="player">要删除的玩家</param>
        public void RemovePlayer(PlayerData player)
        {
            // Matches on m_playerIp, so a different PlayerData object with the same address
            // removes the seated one. In m_homeTeam only the first match is cleared. The
            // m_enemyTeam loop runs only when no home seat matched, and it clears every seat with
            // that address. An unseated player leaves both arrays unchanged.
            bool removed = false;
            lock (m_playerListLock)
            {
                for (int i = 0; i < m_homeTeam.Length; i++)
                {
                    if (m_homeTeam[i] != null)
                    {
                        if (m_homeTeam[i].m_playerIp == player.m_playerIp)
                        {
                            m_homeTeam[i] = null;
                            removed = true;
                            break;
                        }
                    }
                }
                if (removed == false)
                {
                    for (int i = 0; i < m_enemyTeam.Length; i++)
                    {
                        if (m_enemyTeam[i] != null)
                        {
                            if (m_enemyTeam[i].m_playerIp == player.m_playerIp)
                            {
                                m_enemyTeam[i] = null;
                                removed = true;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// 改变玩家的进攻或防守信息
        /// </summary>
        /// <param name="targetForce">目标进攻防守方</param>
        /// <param name="currentForce">玩家当前进攻防守方</param>
        /// <param name="player">要改变信息的玩家</param>
        /// <returns>返回true操作成功,否则操作失败</returns>
        public bool ChangeForce(int targetForce, int currentForce, PlayerData player)
        {
            // Force 0 means m_homeTeam and force 1 means m_enemyTeam. Equal forces return here,
            // and any pair other than (0,1) and (1,0) falls through to false with nothing changed.
            if (targetForce == currentForce)
                return false;
            lock (m_playerListLock)
            {
                bool result = false;
                // The new seat is taken before the old one is cleared, so when the target team has
                // no free seat the method returns false and the player keeps the old seat.
                // Example: with target 0, current 1 and home seats [H,A,null,null], the player
                // lands in m_homeTeam[2], then the first m_enemyTeam seat with that address is
                // cleared. Success does not depend on finding that old seat.
                if (targetForce == 0 && currentForce == 1)//防守变进攻
                {
                    for (int i = 0; i < m_homeTeam.Length; i++)
                    {
                        if (m_homeTeam[i] == null)
                        {
                            m_homeTeam[i] = player;
                            result = true;
                            break;
                        }
                    }
                    if (result)
                    {
                        for (int i = 0; i < m_enemyTeam.Length; i++)
                        {
                            if (m_enemyTeam[i] != null && m_enemyTeam[i].m_playerIp == player.m_playerIp)
                            {
                                m_enemyTeam[i] = null;
                                break;
                            }
                        }
                        return true;
                    }
                    return false;
                }
                // Mirror of the branch above with the teams swapped: the player takes the first
                // free m_enemyTeam seat, and only then is the first m_homeTeam seat with the same
                // address cleared.
                if (targetForce == 1 && currentForce == 0)//进攻变防守
                {
                    for (int i = 0; i < m_enemyTeam.Length; i++)
                    {
                        if (m_enemyTeam[i] == null)
                        {
                            m_enemyTeam[i] = player;
                            result = true;
                            break;
                        }
                    }
                    if (result)
                    {
                        for (int i = 0; i < m_homeTeam.Length; i++)
                        {
                            if (m_homeTeam[i] != null && m_homeTeam[i].m_playerIp == player.m_playerIp)
                            {
                                m_homeTeam[i] = null;
                                break;
                            }
                        }
                        return true;
                    }
                    return false;
                }
            }
            return false;
        }
    }
}
