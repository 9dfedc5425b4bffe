/*
 * Plays a networked match on the client. It turns local key presses into actions sent through
 * UdpHelper and draws the game state that arrives from the network. Held direction keys are kept
 * in m_myDir in press order, so after every key change the latest still-held direction is sent.
 * OnReceiveGameData parses incoming bytes into m_gameData, which Render draws each frame as map
 * cells, units, a side panel per player and the remaining time. ReSet must run before the scene is
 * shown, because it creates m_gameData from the current room and Render reads it. OnVictory and
 * OnFailure stop action sending and bring up the result box.
 */
using System;
using System.Collections.Generic;
using Microsoft.DirectX.DirectDraw;
using System.Drawing;
using Ixdaren.War.UI;
using Ixdaren.War.Net;
using Ixdaren.War.Shit;

namespace Ixdaren.War.Scenes
{
    public class MultGameScene : Scene , IGameController
    {
        private TextButton m_exitButton;
        private Box m_resultBox;
        private GameData m_gameData;
        private bool m_isGameOver;
        private EditBox m_editOutput;
        private Font m_gameTimeFont;
        /// <summary>
        /// 2 means no result yet, 1 victory and 0 failure. Render draws the failure image for any
        /// value other than 1.
        /// </summary>
        private int m_result;
        /// <summary>
        /// Held direction keys, oldest first. 0 marks an empty slot, and the last non-zero entry is
        /// the direction in force.
        /// </summary>
        private int[] m_myDir = new int[4];
        public MultGameScene(GameEngine game)
            : base(game)
        {
            m_result = 2;

            m_exitButton = new TextButton("退出游戏", m_game);
            m_exitButton.Position = new Point(250, 370);
            m_exitButton.Click += new EventHandler(m_exitButton_Click);
            this.Controls.Add(m_exitButton);

            m_resultBox = new Box(game, new Point(185, 255), new Size(264, 170));
            this.Controls.Add(m_resultBox);

            m_editOutput = new EditBox(game, new Point(609, 503), new Size(187, 94));
            m_editOutput.Set(true, true, 0, 6);
            this.Controls.Add(m_editOutput);

            m_gameTimeFont = new Font("楷体", 18);
        }

        void m_exitButton_Click(object sender, EventArgs e)
        {
            m_game.UdpHelper.ExitGame();
        }
        /// <summary>
        /// Moves key to the end of the held list. Any existing copy is removed by shifting later
        /// entries left, then key goes into the first empty slot, so a repeated KeyDown never
        /// duplicates it. Example: [UP, LEFT, 0, 0] with UP gives [LEFT, 0, 0, 0] after the shift
        /// and [LEFT, UP, 0, 0] after the insert. If key is absent, destIndex stays at Length and
        /// only the insert runs.
        /// </summary>
        private void InKey(int[] dir, int key)
        {

            int destIndex = dir.Length;

            for (int i = 0; i < dir.Length; i++)
            {
                if (dir[i] == key)
                {
                    destIndex = i;
                    break;
                }
            }
            for (int i = destIndex; i < dir.Length - 1; i++)
            {
                dir[i] = dir[i + 1];
                dir[i + 1] = 0;
            }

            for (int i = 0; i < dir.Length; i++)
            {
                if (dir[i] == 0)
                {
                    dir[i] = key;
                    break;
                }
            }
        }
        /// <summary>
        /// Clears the key and shifts the later entries left.
        /// </summary>
        private void OutKey(int[] dir, int key)
        {
            // If the key is not held, destIndex stays at Length and the list is left unchanged.
            // Example: [LEFT, UP, DOWN, 0] with UP clears index 1 and shifts to [LEFT, DOWN, 0,
            // 0].
            int destIndex = dir.Length;
            for (int i = dir.Length - 1; i >= 0; i--)
            {
                if (dir[i] == key)
                {
                    dir[i] = 0;
                    destIndex = i;
                    break;
                }
            }
            for (int i = destIndex; i < dir.Length - 1; i++)
            {
                dir[i] = dir[i + 1];
                dir[i + 1] = 0;
            }
        }
        /// <summary>
        /// Scans from the end, so it returns the most recently pressed held direction, or 0 when
        /// none is held.
        /// </summary>
        private int FindLastKey(int[] dir)
        {

            for (int i = dir.Length - 1; i >= 0; i--)
            {
                if (dir[i] != 0)
                {
                    return dir[i];
                }
            }
            return 0;
        }
        /// <summary>
        /// For key messages, pt.X holds the key code, which is matched against the user's
        /// configured keys in Program.s_userData.
        /// </summary>
        public override void TranseMessage(OperatingMessage msg, Point pt, long eventTime)
        {
            // After game over no actions are sent, but messages still reach base.TranseMessage.
            if (!m_isGameOver )
            {
                if (msg == OperatingMessage.KeyDown)
                {
                    if (pt.X == Program.s_userData.m_upKey)
                    {
                        InKey(m_myDir, ActionType.MOVEUP);
                    }
                    else if (pt.X == Program.s_userData.m_downKey)
                    {
                        InKey(m_myDir, ActionType.MOVEDOWN);
                    }
                    else if (pt.X == Program.s_userData.m_leftKey)
                    {
                        InKey(m_myDir, ActionType.MOVELEFT);
                    }
                    else if (pt.X == Program.s_userData.m_rightKey)
                    {
                        InKey(m_myDir, ActionType.MOVERIGHT);
                    }
                    else if (pt.X == Program.s_userData.m_bombKey)
                    {
                        // The bomb key sends an attack action and returns at once, skipping both
                        // the direction send and base.TranseMessage.
                        ActionData bombData = new ActionData(ActionType.ATTCK);
                        m_game.UdpHelper.SendAction(bombData);

                        return;
                    }

                    // Reached for direction keys and for any other unmatched key, so every such
                    // KeyDown resends the current direction.
                    ActionData data = new ActionData(FindLastKey(m_myDir));
                    m_game.UdpHelper.SendAction(data);

                }
                else if (msg == OperatingMessage.KeyUp)
                {
                    if (pt.X == Program.s_userData.m_upKey)
                    {
                        OutKey(m_myDir, ActionType.MOVEUP);
                    }
                    else if (pt.X == Program.s_userData.m_downKey)
                    {
                        OutKey(m_myDir, ActionType.MOVEDOWN);
                    }
                    else if (pt.X == Program.s_userData.m_leftKey)
                    {
                        OutKey(m_myDir, ActionType.MOVELEFT);
                    }
                    else if (pt.X == Program.s_userData.m_rightKey)
                    {
                        OutKey(m_myDir, ActionType.MOVERIGHT);
                    }
                    // Every KeyUp resends the direction now in force; releasing the last held
                    // direction sends an action built from 0.
                    ActionData data = new ActionData(FindLastKey(m_myDir));
                    m_game.UdpHelper.SendAction(data);
                }
            }
           
            base.TranseMessage(msg, pt, eventTime);

        }

        /// <summary>
        /// Draws from bottom to top: a white clear, the map and units, the colour-keyed 800x600
        /// frame image over them, the result box, the side panel, the timer, and then the controls
        /// through base.Render.
        /// </summary>
        public override void Render()
        {
            m_game.Ddraw.Clear(Color.White);

            Room room = m_game.UdpHelper.Room;
            if (room != null)
            {
                RenderGameData(room);

                m_game.Ddraw.DrawImageColorKey(ResourceManager.GetInstance(m_game.Ddraw).m_gameSurface, new Point(0, 0), new Rectangle(0, 0, 800, 600));

                if (m_isGameOver)
                {
                    // Every result shows the exit button. A result of 1 draws the victory image
                    // and any other value draws the failure image, both at (202, 272).
                    m_resultBox.IsVisibled = true;
                    if (m_result == 0)
                    {
                        m_exitButton.IsVisibled = true;
                        m_game.Ddraw.DrawImageColorKey(m_game.m_res.m_failureSurface, new Point(202, 272), new Rectangle(0, 0, 230, 90));

                    }
                    else if (m_result == 1)
                    {
                        m_exitButton.IsVisibled = true;
                        m_game.Ddraw.DrawImageColorKey(m_game.m_res.m_victorySurface, new Point(202, 272), new Rectangle(0, 0, 230, 90));


                    }
                    else
                    {
                        m_exitButton.IsVisibled = true;
                        m_game.Ddraw.DrawImageColorKey(m_game.m_res.m_failureSurface, new Point(202, 272), new Rectangle(0, 0, 230, 90));


                    }
                }

                // render unit list  On top of the image
                for (int i = 0; i < m_gameData.m_playerUnitList.Count; i++)
                {
                    Unit unit = m_gameData.m_playerUnitList[i];
                    // Player indices 0 to 3 are home seats and 4 to 7 are enemy seats, read at
                    // index minus 4. Home panel rows start at y 50 and enemy rows at y 283, 55
                    // pixels apart.
                    if (unit.m_playerIndex < 4)
                    {
                        PlayerData player = m_gameData.m_room.m_homeTeam[unit.m_playerIndex];
                        if (player != null)
                        {
                            m_game.Ddraw.DrawText(player.m_playerName, new Rectangle(628, 51 + unit.m_playerIndex * 54, 152, 40),
                                Color.White);

                            // The chart strips hold one 19-pixel column per value, starting at 1:
                            // a maximum of 3 bombs selects x 38, and power 1 selects x 0. Speed
                            // uses 13-pixel rows, so speed 2 selects y 13.
                            m_game.Ddraw.DrawImageColorKey(m_game.m_res.m_bombChartSurface,
                                new Point(609, 50 + unit.m_playerIndex * 55), new Rectangle((unit.m_maxBmbCount - 1) * 19, 0, 19, 52));

                            m_game.Ddraw.DrawImageColorKey(m_game.m_res.m_powerChartSurface,
                              new Point(777, 50 + unit.m_playerIndex * 55), new Rectangle((unit.m_bombPower - 1) * 19, 0, 19, 52));

                            m_game.Ddraw.DrawImageColorKey(m_game.m_res.m_speedChartSurface,
                              new Point(627, 89 + unit.m_playerIndex * 55), new Rectangle(0, 13 * (unit.m_moveSpeed - 1), 151, 13));
                        }

                    }
                    else
                    {
                        PlayerData player =m_gameData.m_room.m_enemyTeam[unit.m_playerIndex-4];
                        if (player != null)
                        {
                            m_game.Ddraw.DrawText(player.m_playerName, new Rectangle(628, 283 + (unit.m_playerIndex - 4) * 55, 152, 40),
                                Color.White);

                            m_game.Ddraw.DrawImageColorKey(m_game.m_res.m_bombChartSurface,
                                new Point(609, 283 + (unit.m_playerIndex - 4) * 55), new Rectangle((unit.m_maxBmbCount - 1) * 19, 0, 19, 52));

                            m_game.Ddraw.DrawImageColorKey(m_game.m_res.m_powerChartSurface,
                              new Point(777, 283 + (unit.m_playerIndex - 4) * 55), new Rectangle((unit.m_bombPower - 1) * 19, 0, 19, 52));

                            m_game.Ddraw.DrawImageColorKey(m_game.m_res.m_speedChartSurface,
                              new Point(627, 322 + (unit.m_playerIndex - 4) * 55), new Rectangle(0, 13 * (unit.m_moveSpeed - 1), 151, 13));
                        }
                    }
                }
            }
            // This sits outside the room check, so m_gameData must already exist. Example: a tick
            // of 12345 gives 12345/1000/6 = 2 minutes and 12345/100 % 60 = 3 seconds.
            int min = m_gameData.m_gameTick / 1000 / 6;
            int sec = m_gameData.m_gameTick / 100 % 60;
            m_game.Ddraw.DrawText("剩余时间:" + min.ToString() + "分" + sec.ToString()+"秒", new Rectangle(609,3,187,44), Color.Blue);
            base.Render();
        }


        /// <summary>
        /// Resets everything the previous match left behind, including held keys, so no stale
        /// direction is sent in the next match.
        /// </summary>
        public override void ReSet()
        {
            m_exitButton.IsVisibled = false;
            m_resultBox.IsVisibled = false;
            
            m_editOutput.Clear();
            m_result = 2;
            for (int i = 0; i < this.m_myDir.Length; i++)
            {
                this.m_myDir[i] = 0;
            }

         

            if (!m_game.UdpHelper.IsHost())
            {
                m_exitButton.IsVisibled = false;
            }

            m_isGameOver = false;
            // A new object replaces the old one, so the previous match's GameData is not reused.
            m_gameData = new GameData();
            m_gameData.InitializeForClient(m_game.UdpHelper.Room);
        }


        /// <summary>
        /// Cells are 40 pixels square and stored row-major: with 15 columns, row 2 column 3 is
        /// index 33, drawn at (120, 80). A dangerous cell shows fire in place of its background and
        /// any effect overlay.
        /// </summary>
        private void RenderGameData(Room room)
        {
            if (m_gameData == null) return;
            //render back ground
            for (int i = 0; i < m_gameData.m_rowCount; i++)
            {
                for (int j = 0; j < m_gameData.m_colCount; j++)
                {
                    if (m_gameData.m_cells[i * m_gameData.m_colCount + j].m_isDangerous)
                    {
                        m_game.Ddraw.DrawImage(m_game.m_res.FireSurface, new Point(j * 40, i * 40), new Rectangle(0, 0, 40, 40));
                    }
                    else
                    {
                        MapCell2 cell = m_gameData.m_cells[i * m_gameData.m_colCount + j];
                        // cell.Value selects a 40 pixel column of the background strip.
                        m_game.Ddraw.DrawImage(m_game.m_res.BgSurface, new Point(j * 40, i * 40), new Rectangle(cell.Value * 40, 0, 40, 40));
                        // Effect values 10 to 13 each add their own overlay; any other value adds
                        // none.
                        if (cell.m_addEffect == 10)
                        {
                            m_game.Ddraw.DrawImage(m_game.m_res.AddShitSurface, new Point(j * 40, i * 40), new Rectangle(0, 0, 40, 40));
                        }
                        else if (cell.m_addEffect == 11)
                        {
                            m_game.Ddraw.DrawImage(m_game.m_res.AddPowerSurface, new Point(j * 40, i * 40), new Rectangle(0, 0, 40, 40));
                        }
                        else if (cell.m_addEffect == 12)
                        {
                            m_game.Ddraw.DrawImage(m_game.m_res.AddSpeedSurface, new Point(j * 40, i * 40), new Rectangle(0, 0, 40, 40));
                        }
                        else if (cell.m_addEffect == 13)
                        {
                            m_game.Ddraw.DrawImage(m_game.m_res.m_speedX2Surface, new Point(j * 40, i * 40), new Rectangle(0, 0, 40, 40));
                        }
                    }
                }
            }

            // SortUnit pushes units with a larger centre Y toward the end, so they tend to be
            // drawn later, over units higher on screen.
            SortUnit(m_gameData.m_unitList);

            for (int i = 0; i < m_gameData.m_unitList.Count; i++)
            {

                Unit unit = m_gameData.m_unitList[i];

                if(unit.m_unitType==ObjectType.UT_UNIT)
                {
                    PlayerData player=null;
                    if (unit.m_playerIndex < 4)
                    {//home team
                        player = m_gameData.m_room.m_homeTeam[unit.m_playerIndex];
                    }
                    else
                    {//enemy team
                        player = m_gameData.m_room.m_enemyTeam[unit.m_playerIndex-4];
                    }
                    // Player shadows come from column playerIndex+1, so player 0 uses x 40; other
                    // objects use column 0.
                    m_game.Ddraw.DrawImageColorKey(m_game.m_res.m_shadowSurface, new Point(unit.m_centerPos.X-20, unit.m_centerPos.Y-20),
                        new Rectangle(40 * (unit.m_playerIndex+1), 0, 40, 40));

                    UnitExcuter.Render(m_game.Ddraw, unit);

                    if (player != null)
                    {

                        m_game.Ddraw.DrawText(player.m_playerName, new Rectangle(unit.m_centerPos.X-20, unit.m_centerPos.Y, 40, 20), Color.White);

                        // Only the local player's own destroyed unit brings up the game-over image
                        // over the board.
                        if (player.m_playerIp == m_game.UdpHelper.Me.m_playerIp)
                        {
                            if (unit.m_isDestory)
                            {
                                m_game.Ddraw.DrawImageColorKey(m_game.m_res.m_gameoverSurface, new Point(202, 272),
                                    new Rectangle(0, 0, 230, 90));
                            }
                        }
                    }
                }
                else
                {
                    m_game.Ddraw.DrawImageColorKey(m_game.m_res.m_shadowSurface, new Point(unit.m_centerPos.X-20, unit.m_centerPos.Y-20),
                        new Rectangle(0, 0, 40, 40));
                    UnitExcuter.Render(m_game.Ddraw, unit);
                }
            }
        }
        /// <summary>
        /// Makes one pass of adjacent swaps. This moves the largest Y to the end but need not fully
        /// order the list: Y values 30, 20, 10 become 20, 10, 30.
        /// </summary>
        private void SortUnit(List<Unit> unitList)
        {
            for (int i = 0; i < unitList.Count - 1; i++)
            {
                if (unitList[i].m_centerPos.Y > unitList[i + 1].m_centerPos.Y)
                {
                    Unit temp = unitList[i];
                    unitList[i] = unitList[i + 1];
                    unitList[i + 1] = temp;
                }
            }
        }

        #region IGameController 成员

        public void OnPlayerExit(PlayerData player)
        {
            m_editOutput.AppendString(player.m_playerName + " leave the game!");
        }

        /// <summary>
        /// Clears the engine's m_isStopRender flag set by OnGameStart, returns to the hall and
        /// searches for games again.
        /// </summary>
        public void OnHostExit(PlayerData host)
        {
            m_game.m_isStopRender = false;
            m_game.CurrentScene = m_game.MultGameHallScene;
            m_game.UdpHelper.SearchGame();
        }

        /// <summary>
        /// m_gameData is passed by ref, so the parser may update it in place or replace it.
        /// </summary>
        public void OnReceiveGameData(byte[] data, int startIndex)
        {
            DataParser.GetGameData2(ref m_gameData, data, startIndex);
        }

        public void OnExit()
        {
            m_game.CurrentScene = m_game.MultGameHallScene;
            m_game.UdpHelper.SearchGame();
        }

        /// <summary>
        /// Records the result and counts the win on UdpHelper.Me. Setting m_isGameOver stops action
        /// sending and makes Render show the result box.
        /// </summary>
        public void OnVictory()
        {
            m_result = 1;
            m_isGameOver = true;
            m_game.UdpHelper.Me.m_winCount++;
            
            m_game.m_isStopRender = false;
        }

        /// <summary>
        /// Same as OnVictory, but with result 0 and a loss counted.
        /// </summary>
        public void OnFailure()
        {
            m_result = 0;
            m_isGameOver = true;
            m_game.UdpHelper.Me.m_loseCount++;

            m_game.m_isStopRender = false;
        }

        #endregion
    }
}
