/*
 * Shows a multiplayer room before a match: the room name, every home and enemy seat with the
 * player's record and chosen unit stats, and a chat log. The constructor builds five buttons and
 * two edit boxes and adds them to Controls. The click handlers and Enter in the input box only
 * send requests through the engine's UdpHelper and change no local state. Render reads
 * UdpHelper.Room afresh on every frame, so the seats show whatever the network side has stored
 * there. The IRoomController methods append lines to the output box or move the engine to another
 * scene.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.DirectX.DirectDraw;
using Ixdaren.War.UI;
using Ixdaren.War.Net;

namespace Ixdaren.War.Scenes
{
    /// <summary>
    /// Also serves as an IRoomController; its handlers are the On methods at the end of the class.
    /// </summary>
    internal class MultGameRoomScene : Scene,IRoomController
    {
        TextButton m_btnStartGame;
        TextButton m_btnCancelGame;
        TextButton m_btnUpGame;
        TextButton m_btnDownGame;
        TextButton m_btnChangeUnit;

        EditBox m_editInput;
        EditBox m_editOutput;

        public MultGameRoomScene(GameEngine game)
            : base(game)
        {
            // Start is placed here, but ReSet decides whether it is visible, based on host status.
            m_btnStartGame = new TextButton("开始游戏(S)", m_game);
            m_btnStartGame.Position = new Point(650, 500);
            m_btnStartGame.Click += new EventHandler(m_btnStartGame_Click);
            this.Controls.Add(m_btnStartGame);

            m_btnCancelGame = new TextButton("取消(C)", m_game);
            m_btnCancelGame.Position = new Point(650, 550);
            m_btnCancelGame.Click += new EventHandler(m_btnCancelGame_Click);

            this.Controls.Add(m_btnCancelGame);

            // The Up and Down buttons join the left (home) and right (enemy) side. Both carry the
            // same label and are told apart only by position and handler.
            m_btnUpGame = new TextButton("加入这边", m_game);
            m_btnUpGame.Position = new Point(4, 2);
            m_btnUpGame.Click += new EventHandler(m_btnUpGame_Click);

            this.Controls.Add(m_btnUpGame);

            m_btnDownGame = new TextButton("加入这边", m_game);
            m_btnDownGame.Position = new Point(669, 2);
            m_btnDownGame.Click += new EventHandler(m_btnDownGame_Click);

            this.Controls.Add(m_btnDownGame);

            // This starting position is only a default: Render moves the button beside the local
            // player's seat on every frame.
            m_btnChangeUnit = new TextButton("改变角色", m_game);
            m_btnChangeUnit.Position = new Point(10, 550);
            m_btnChangeUnit.Click += new EventHandler(m_btnChangeUnit_Click);

            this.Controls.Add(m_btnChangeUnit);

            m_editInput = new EditBox(game, new Point(5, 575), new Size(600, 20));
            m_editInput.Set(false, false, 50, 0);
            this.Controls.Add(m_editInput);

            // 565-100 puts the 100-pixel log at y 465 to 565, so it ends just above the input line
            // at 575.
            m_editOutput = new EditBox(game, new Point(5, 565-100), new Size(600, 100));
            m_editOutput.Set(true, true, 0, 5);
            this.Controls.Add(m_editOutput);
        }



        /// <summary>
        /// Asks to move the local player from side 1 to side 0. The request is only sent when the
        /// player currently sits in m_enemyTeam, so clicking on the side you are already on does
        /// nothing.
        /// </summary>
        void m_btnUpGame_Click(object sender, EventArgs e)
        {
            int targetForce = 0;
            int currentForce = 1;

            bool is_in_team = false;
            // Seats are matched by m_playerIp, so the local player is recognised by address, not
            // by object. Empty seats are null and are skipped.
            for(int i=0;i<m_game.UdpHelper.Room.m_enemyTeam.Length;i++)
            {
                if (m_game.UdpHelper.Room.m_enemyTeam[i] != null && m_game.UdpHelper.Room.m_enemyTeam[i].m_playerIp == m_game.UdpHelper.Me.m_playerIp)
                {
                    is_in_team = true;
                    break;
                }
            }

            if (is_in_team)
                m_game.UdpHelper.ChangeForce(targetForce, currentForce, m_game.UdpHelper.Me);
        }
        void m_btnChangeUnit_Click(object sender, EventArgs e)
        {
            // Steps through unit numbers 0 to 7 in a cycle: 3 becomes 4, and 7 becomes 8, which
            // wraps to 0. Only a request is sent; Me is not changed here.
            int dest_unit = m_game.UdpHelper.Me.m_unitNumber;
            dest_unit++;
            if (dest_unit >= 8) dest_unit = 0;

            m_game.UdpHelper.ChangeUnit(dest_unit, m_game.UdpHelper.Me);
        }

        /// <summary>
        /// Mirror of m_btnUpGame_Click. It asks to move the player from side 0 to side 1, and only
        /// when the player is found in m_homeTeam.
        /// </summary>
        void m_btnDownGame_Click(object sender, EventArgs e)
        {
            int targetForce = 1;
            int currentForce = 0;
            bool is_in_team = false;

            for (int i = 0; i < m_game.UdpHelper.Room.m_homeTeam.Length; i++)
            {
                if (m_game.UdpHelper.Room.m_homeTeam[i] != null && m_game.UdpHelper.Room.m_homeTeam[i].m_playerIp == m_game.UdpHelper.Me.m_playerIp)
                {
                    is_in_team = true;
                    break;
                }
            }

            if (is_in_team)
                m_game.UdpHelper.ChangeForce(targetForce, currentForce, m_game.UdpHelper.Me);
        }
        void m_btnStartGame_Click(object sender,EventArgs e)
        {
            m_game.UdpHelper.StartGame();
        }
        void m_btnCancelGame_Click(object sender, EventArgs e)
        {
            m_game.UdpHelper.LeaveGame();
        }

         
        /// <summary>
        /// Draws the room backdrop, then seat text and sprites, and finally base.Render, so the
        /// controls sit on top of the seats.
        /// </summary>
        public override void Render()
        {
            m_game.Ddraw.DrawImageColorKey(ResourceManager.GetInstance(m_game.Ddraw).m_roomSurface, new Point(0, 0), new Rectangle(0, 0, 800, 600));
            // With no room yet, only the backdrop and the controls are drawn.
            if (m_game.UdpHelper.Room != null)
            {
                m_game.Ddraw.DrawText(m_game.UdpHelper.Room.m_roomName, new System.Drawing.Rectangle(242, 5, 317, 30), Color.Black);
                //render People
                for (int i = 0; i < m_game.UdpHelper.Room.m_homeTeam.Length; i++)
                {
                    // Each home seat i is laid out 98 pixels below the one before: seat 0's name
                    // row is at y 58, seat 1's at 156.
                    PlayerData player = m_game.UdpHelper.Room.m_homeTeam[i];
                    if (player != null)
                    {
                        m_game.Ddraw.DrawText(player.m_playerName, new Rectangle(88, 58 + i * 98, 130, 20), Color.Black);
                        m_game.Ddraw.DrawText(player.m_winCount.ToString() + "胜", new Rectangle(88, 86 + i * 98, 49, 19), Color.Black);
                        m_game.Ddraw.DrawText(player.m_loseCount.ToString() + "败", new Rectangle(88, 114 + i * 98, 49, 19), Color.Black);
                        // Whichever team holds the local player decides where the change-unit
                        // button goes: x 225 on the home side, x 450 on the enemy side.
                        if (player.m_playerIp == m_game.UdpHelper.Me.m_playerIp)
                        {
                            m_btnChangeUnit.Position = new Point(225, 58 + i * 98);
                        }


                        // The sprite is centred on (45, 130 + i*95) and then lifted 30 pixels. For
                        // a 40x40 frame in seat 0, its corner lands at (25, 80).
                        int X = 45;
                        int Y = 130 + i * 95;
                        // m_unitNumber indexes the unit table directly; the change-unit button
                        // only requests values 0 to 7.
                        MetaData.UnitStructure unit = m_game.m_res.m_unitStructures[player.m_unitNumber];
                        Surface surface = unit.GetSurface(ActionType.Move, ActionType.MOVEDOWN, 0);
                        
                        m_game.Ddraw.DrawImageColorKey(surface, new Point(X - surface.SurfaceDescription.Width / 2, Y - surface.SurfaceDescription.Height / 2 - 30), new Rectangle(0, 0, surface.SurfaceDescription.Width, surface.SurfaceDescription.Height));

                        m_game.Ddraw.DrawText("初始炸弹:" + unit.m_originalBombCount.ToString(),
                           145, 80 + i * 98, Color.Blue);
                        m_game.Ddraw.DrawText("最大炸弹:" + unit.m_maxBombCount.ToString(),
                            145, 92 + i * 98, Color.Blue);
                        m_game.Ddraw.DrawText("初始威力:" + unit.m_originalPower.ToString(),
                            145, 104 + i * 98, Color.Blue);
                        m_game.Ddraw.DrawText("最大威力:" + unit.m_maxPower.ToString(),
                            145, 116 + i * 98, Color.Blue);
                        m_game.Ddraw.DrawText("初始速度:" + unit.m_originalSpeed.ToString(),
                            145, 128 + i * 98, Color.Blue);
                        m_game.Ddraw.DrawText("最大速度:" + unit.m_maxSpeed.ToString(),
                            145, 140 + i * 98, Color.Blue);
                    }
                    else
                    {
                        // An empty seat shows a placeholder in its name row.
                        m_game.Ddraw.DrawText("无", new Rectangle(88, 58 + i * 98, 130, 20), Color.Black);
                    }
                }
                // Enemy seats mirror the home layout on the right: text at x 583 to 663, and the
                // sprite centred at x 750.
                for (int i = 0; i < m_game.UdpHelper.Room.m_enemyTeam.Length; i++)
                {
                    PlayerData player = m_game.UdpHelper.Room.m_enemyTeam[i];
                    if (player != null)
                    {
                        m_game.Ddraw.DrawText(player.m_playerName, new Rectangle(583, 58 + i * 98, 130, 20), Color.Black);
                        m_game.Ddraw.DrawText(player.m_winCount.ToString() + "胜", new Rectangle(663, 86 + i * 98, 49, 19), Color.Black);
                        m_game.Ddraw.DrawText(player.m_loseCount.ToString() + "败", new Rectangle(663, 114 + i * 98, 49, 19), Color.Black);
                        if (player.m_playerIp == m_game.UdpHelper.Me.m_playerIp)
                        {
                            m_btnChangeUnit.Position = new Point(450, 58 + i * 98);
                        }

                        int X = 750;
                        int Y = 130 + i * 95;
                        MetaData.UnitStructure unit = m_game.m_res.m_unitStructures[player.m_unitNumber];
                        Surface surface = unit.GetSurface(ActionType.Move, ActionType.MOVEDOWN, 0);
                        m_game.Ddraw.DrawImageColorKey(surface, new Point(X - surface.SurfaceDescription.Width / 2, Y - surface.SurfaceDescription.Height / 2 - 30), new Rectangle(0, 0, surface.SurfaceDescription.Width, surface.SurfaceDescription.Height));

                        m_game.Ddraw.DrawText("初始炸弹:" + unit.m_originalBombCount.ToString(),
                           585, 80 + i * 98, Color.Blue);
                        m_game.Ddraw.DrawText("最大炸弹:" + unit.m_maxBombCount.ToString(),
                            585, 92 + i * 98, Color.Blue);
                        m_game.Ddraw.DrawText("初始威力:" + unit.m_originalPower.ToString(),
                            585, 104 + i * 98, Color.Blue);
                        m_game.Ddraw.DrawText("最大威力:" + unit.m_maxPower.ToString(),
                            585, 116 + i * 98, Color.Blue);
                        m_game.Ddraw.DrawText("初始速度:" + unit.m_originalSpeed.ToString(),
                            585, 128 + i * 98, Color.Blue);
                        m_game.Ddraw.DrawText("最大速度:" + unit.m_maxSpeed.ToString(),
                            585, 140 + i * 98, Color.Blue);
                    }
                    else
                    {
                        m_game.Ddraw.DrawText("无", new Rectangle(583, 58 + i * 98, 130, 20), Color.Black);
                    }
                }
            }
            base.Render();
        }

        /// <summary>
        /// For key messages, pt.X carries the key code. Enter is consumed here: the trimmed text is
        /// sent as chat if anything is left, the box is cleared either way, and the message is not
        /// passed on to the controls.
        /// </summary>
        public override void TranseMessage(OperatingMessage msg, Point pt, long eventTime)
        {
            if (msg == OperatingMessage.KeyDown && pt.X == (int)Keys.Enter)
            {
                string strText = m_editInput.Text.Trim();
                if (strText!=null && strText.Length>0)
                {
                    m_game.UdpHelper.SendTextInGame(strText);
                }
                m_editInput.Clear();
                
                return;
            }
            else
            {
                base.TranseMessage(msg, pt, eventTime);
            }
        }


        /// <summary>
        /// Clears both boxes and shows Start only when UdpHelper reports this side as host.
        /// </summary>
        public override void ReSet()
        {
            m_editInput.Clear();
            m_editOutput.Clear();

            if (m_game.UdpHelper.IsHost())
            {
                m_btnStartGame.IsVisibled = true;
            }
            else
            {
                m_btnStartGame.IsVisibled = false;
            }
        }


        public void OnPlayerJoined(Room room, PlayerData joiner)
        {
            // Room events become lines in the output log; joins and leaves add a fixed suffix
            // after the player's name.
            m_editOutput.AppendString(joiner.m_playerName + " join in the game!");
        }

        public void OnPlayerLeaved(Room room, PlayerData leaver)
        {
            m_editOutput.AppendString(leaver.m_playerName + " leave the game!");
        }

        /// <summary>
        /// Order matters here. ReSet on the game scene builds its GameData from the current room
        /// before CurrentScene points there, because the loop thread may render the new scene on
        /// its next frame, and MultGameScene.Render reads that data.
        /// </summary>
        public void OnGameStart(Room room)
        {
            m_game.m_isStopRender = true;
            m_game.RunningSence.ReSet();
            m_game.CurrentScene = m_game.RunningSence;
        }

        /// <summary>
        /// Both room-ending events return to the hall and start a new search for games.
        /// </summary>
        public void OnDestoryGameFinish(Room room)
        {
            m_game.CurrentScene = m_game.MultGameHallScene;
            m_game.UdpHelper.SearchGame();
        }

        public void OnGameDestoried(Room room)
        {
            m_game.CurrentScene = m_game.MultGameHallScene;
            m_game.UdpHelper.SearchGame();
        }

        public void OnReceiveGameText(PlayerData sender, string text)
        {
            // Chat lines read as name:text.
            m_editOutput.AppendString(sender.m_playerName + ":" + text);
        }

    }
}
