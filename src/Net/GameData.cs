/*
 * Holds the state of one match: the grid cells, the player units, up to 255 barrier units in fixed
 * slots plus a flat list of them, and a tick counter that counts down. On the host, Initialize
 * stores the UDPHelper used to report results, and player commands arrive through OnReceiveAction.
 * GameHost then repeatedly calls Update, sends the state and calls RemoveDestoriedObject. On a
 * client, InitializeForClient loads the same map, and DataParser.GetGameData2 overwrites cells and
 * players and keeps the barrier slots in step through UpdateBarrier and RemoveBarrier. Barrier
 * slot indices therefore mean the same unit on both sides.
 */
using System;
using System.Collections.Generic;
using Ixdaren.War.Maps;
using Ixdaren.War.Shit;
using System.Drawing;

namespace Ixdaren.War.Net
{
    /// <summary>
    /// GameHost에서 생성되며 갱신되는 게임 데이터
    /// </summary>
    public class GameData
    {
        public string m_hostIp;
        public string m_hostName;

        /// <summary>
        /// Grid size, used to index m_cells as row * m_colCount + col and to size the cell section
        /// of game packets.
        /// </summary>
        public int m_rowCount = 15;
        public int m_colCount = 15;

        /// <summary>
        /// Not created here. MapLoader.LoadMap is handed this object during initialization, and
        /// Update and the packet code expect the array to exist by then.
        /// </summary>
        public MapCell2[] m_cells;

        public int m_playerCount = 8;
        public List<Unit> m_playerUnitList;
        /// <summary>
        /// Every barrier added or created is also added here, and it is removed from here along
        /// with its slot.
        /// </summary>
        public List<Unit> m_unitList;
        /// <summary>
        /// 255 slots, so a slot index fits in the single byte that game packets use for it.
        /// </summary>
        public Unit[] m_barrierArray;
        public Random m_gameRandom;
        /// <summary>
        /// Counts down from 12000, once per host cycle; the end-of-game check in Update only starts
        /// below 11000.
        /// </summary>
        public int m_gameTick = 12000;
        public Room m_room;
        /// <summary>
        /// Only Initialize sets this, and Update uses it to send results.
        /// </summary>
        UDPHelper m_udpHelper;
        public bool m_isGameOver;

        MapLoader m_mapLoader;

        public GameData()
        {
            m_gameRandom = new Random();
            m_playerUnitList = new List<Unit>();
            m_unitList = new List<Unit>();
            m_mapLoader = new MapLoader();
            m_barrierArray = new Unit[255];
        }

        /// <summary>
        /// Host-side setup: keeps the UDPHelper for result messages, then loads the room's map.
        /// </summary>
        public void Initialize(Room room,UDPHelper udpHelper)
        {
            m_udpHelper = udpHelper;
            m_room = room;
            m_mapLoader.LoadMap(room.m_mapNumber, this);
        }
        /// <summary>
        /// Client-side setup: loads the same map without a UDPHelper, because state arrives through
        /// DataParser.GetGameData2.
        /// </summary>
        public void InitializeForClient(Room room)
        {
            m_room = room;
            m_mapLoader.LoadMap(room.m_mapNumber, this);
        }


        #region 플레이어로부터 정보 업데이트

        /// <summary>
        /// Finds the sender's seat by IP: home slot i gives index i and enemy slot i gives 4 + i.
        /// The unit carrying that m_playerIndex then receives the action. An unknown IP leaves the
        /// index at -1, and if no unit carries the index the action is dropped.
        /// </summary>
        public void OnReceiveAction(PlayerData player, ActionData action)
        {
            Unit playerUnit = null;
            int playerIndex = -1;
            for (int i = 0; i < m_room.m_homeTeam.Length; i++)
            {
                if (m_room.m_homeTeam[i] != null)
                {
                    if (m_room.m_homeTeam[i].m_playerIp == player.m_playerIp)
                    {
                        playerIndex = i;
                        break;
                    }
                }
            }
            if (playerIndex == -1)
            {
                for (int i = 0; i < m_room.m_enemyTeam.Length; i++)
                {
                    if (m_room.m_enemyTeam[i] != null)
                    {
                        if (m_room.m_enemyTeam[i].m_playerIp == player.m_playerIp)
                        {
                            playerIndex = 4 + i;
                            break;
                        }
                    }
                }
            }

            for (int i = 0; i < m_playerUnitList.Count; i++)
            {
                if (m_playerUnitList[i].m_playerIndex == playerIndex)
                {
                    playerUnit = m_playerUnitList[i];
                    break;
                }
            }

            if (playerUnit == null)
                return;

            // Move actions set the unit's direction, ATTCK only raises m_isSetBomb, and any other
            // action type is ignored.
            if (action.m_actionType == ActionType.MOVELEFT)
            {
                playerUnit.SetMoveDirect(ActionType.MOVELEFT);
            }
            else if (action.m_actionType == ActionType.MOVEUP)
            {
                playerUnit.SetMoveDirect(ActionType.MOVEUP);
            }
            else if (action.m_actionType == ActionType.MOVERIGHT)
            {
                playerUnit.SetMoveDirect(ActionType.MOVERIGHT);
            }
            else if (action.m_actionType == ActionType.MOVEDOWN)
            {
                playerUnit.SetMoveDirect(ActionType.MOVEDOWN);
            }
            else if (action.m_actionType == ActionType.NOTMOVE)
            {
                playerUnit.SetMoveDirect(ActionType.NOTMOVE);
            }
            else if (action.m_actionType == ActionType.ATTCK)
            {
                playerUnit.m_isSetBomb = true;
            }
        }

        #endregion

        #region 게임데이터 업데이트

        #region
        /// <summary>
        /// One simulation step, which does nothing once the game is over. Cells update first, then
        /// every barrier unit. A second pass checks destruction only after all of them have
        /// updated, so no unit is judged before every update of this tick is done.
        /// </summary>
        public void Update()
        {
            if (m_isGameOver)
                return;

            for (int i = 0; i < m_cells.Length; i++)
            {
                m_cells[i].Update();
            }

            for (int i = 0; i < m_barrierArray.Length; i++)
            {
                if (m_barrierArray[i] != null)
                {
                    UnitExcuter.Update(m_barrierArray[i], this);
                }
            }
            for (int i = 0; i < m_barrierArray.Length; i++)
            {
                if (m_barrierArray[i] != null)
                {
                    UnitExcuter.IsDestory(m_barrierArray[i], this);
                }
            }

            #region 게임이 끝났는지 체크한다.
            // Results are only decided after the first 1000 ticks, once the tick is below 11000.
            // team1 stays true when no living unit has index 0-3 (home), and team2 stays true when
            // no living unit has index 4 or above (enemy).
            if (m_gameTick < 11000)
            {
                bool team1 = true;
                bool team2 = true;
                for (int i = 0; i < m_playerUnitList.Count; i++)
                {
                    Unit unit = m_playerUnitList[i];
                    if (unit.m_isDestory == false)
                    {
                        if (unit.m_playerIndex < 4)
                        {
                            team1 = false;
                        }
                        else
                        {
                            team2 = false;
                        }
                    }
                }
                // If every unit is gone or time is up, everyone is sent a failure. Otherwise the
                // side with no survivors loses and the other side wins, and with survivors on both
                // sides the game goes on.
                if ((team1 && team2) || m_gameTick <= 0)
                {
                    for (int i = 0; i < m_room.m_homeTeam.Length; i++)
                    {
                        if (m_room.m_homeTeam[i] != null)
                        {
                            m_udpHelper.GameFailure(m_room.m_homeTeam[i]);
                        }
                    }
                    for (int i = 0; i < m_room.m_enemyTeam.Length; i++)
                    {
                        if (m_room.m_enemyTeam[i] != null)
                        {
                            m_udpHelper.GameFailure(m_room.m_enemyTeam[i]);
                        }
                    }

                    m_isGameOver = true;
                }
                else if (team1)
                {
                    for (int i = 0; i < m_room.m_homeTeam.Length; i++)
                    {
                        if (m_room.m_homeTeam[i] != null)
                        {
                            m_udpHelper.GameFailure(m_room.m_homeTeam[i]);
                        }
                    }
                    for (int i = 0; i < m_room.m_enemyTeam.Length; i++)
                    {
                        if (m_room.m_enemyTeam[i] != null)
                        {
                            m_udpHelper.GameVictory(m_room.m_enemyTeam[i]);
                        }
                    }

                    m_isGameOver = true;
                }
                else if (team2)
                {
                    for (int i = 0; i < m_room.m_enemyTeam.Length; i++)
                    {
                        if (m_room.m_enemyTeam[i] != null)
                        {
                            m_udpHelper.GameFailure(m_room.m_enemyTeam[i]);
                        }
                    }
                    for (int i = 0; i < m_room.m_homeTeam.Length; i++)
                    {
                        if (m_room.m_homeTeam[i] != null)
                        {
                            m_udpHelper.GameVictory(m_room.m_homeTeam[i]);
                        }
                    }
                    m_isGameOver = true;
                }
            }
            #endregion
        }
        #endregion

        /// <summary>
        /// Empties every slot whose unit is flagged destroyed. GameHost calls this after sending
        /// the state, so each destroyed barrier is sent once with its flag set, which is how
        /// clients learn to remove it.
        /// </summary>
        public void RemoveDestoriedObject()
        {
            for (int i = 0; i < m_barrierArray.Length; i++)
            {
                if (m_barrierArray[i] != null && m_barrierArray[i].m_isDestory == true)
                {
                    RemoveBarrier(i);
                }
            }
        }


        /// <summary>
        /// Takes the first empty slot; if all 255 are full, the barrier is not stored anywhere.
        /// </summary>
        public void AddBarrier(Unit barrier)
        {
            for (int i = 0; i < m_barrierArray.Length; i++)
            {
                if (m_barrierArray[i] == null)
                {
                    m_barrierArray[i] = barrier;
                    m_unitList.Add(barrier);

                    break;
                }
            }
        }

        /// <summary>
        /// An empty slot is left alone, and an index outside 0-254 throws.
        /// </summary>
        public void RemoveBarrier(int index)
        {
            Unit unit = m_barrierArray[index];
            if (unit != null)
            {
                m_barrierArray[index] = null;
                m_unitList.Remove(unit);
            }
        }

        /// <summary>
        /// Used when applying packets. An occupied slot gets its position, action type, direction
        /// and action index overwritten while keeping its unit number; an empty slot gets a new
        /// unit built from the record.
        /// </summary>
        public void UpdateBarrier(int index, int unitNumber, Point centerPos, int actionType,int currentDirect,int actionIndex)
        {
            Unit unit = m_barrierArray[index];
            if (unit != null)
            {
                unit.m_actionIndex = actionIndex;
                unit.m_currentDirect = currentDirect;
                unit.m_centerPos = centerPos;
                unit.m_actionType = actionType;
            }
            else
            {
                Unit newUnit = new Unit(centerPos, unitNumber);
                newUnit.m_actionIndex = actionIndex;
                newUnit.m_currentDirect = currentDirect;
                newUnit.m_actionType = actionType;
                m_barrierArray[index] = newUnit;
                m_unitList.Add(newUnit);
            }
        }

        #region 나머지
        private void SortUnit()
        {
        }
        #endregion
    } 
    #endregion
}
