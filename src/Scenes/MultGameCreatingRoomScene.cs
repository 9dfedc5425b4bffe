/*
 * Screen for setting up a new room: the host toggles between two map previews and then confirms or
 * cancels. Confirming builds a Room from the UDP helper's address and player name and passes it to
 * CreateGame. The switch to the room screen comes back through the hall controller's
 * OnCreateGameFinish, not from this class. Cancelling returns to the hall with no network traffic.
 */
using System;
using Ixdaren.War.UI;
using Ixdaren.War.Net;

namespace Ixdaren.War.Scenes
{
    class MultGameCreatingRoomScene : Scene
    {
        /// <summary>
        /// 确认和退出按钮
        /// </summary>
        private TextButton m_btnConform;
        private TextButton m_btnCancelCreating;
        private TextButton m_btnChangeMap;
        /// <summary>
        /// Only ever 0 or 1, starting at 0; it is stored in the room and also selects the preview
        /// frame.
        /// </summary>
        private int m_selMapNumber;



        public MultGameCreatingRoomScene(GameEngine game)
            : base(game)
        {
            //三个按键
            m_btnConform = new TextButton("确定", m_game);
            m_btnConform.Position = new System.Drawing.Point(30, 530);
            m_btnConform.Click += new EventHandler(m_btnConform_Click);
            Controls.Add(m_btnConform);

            m_btnCancelCreating = new TextButton("取消", m_game);
            m_btnCancelCreating.Position = new System.Drawing.Point(650, 530);
            m_btnCancelCreating.Click += new EventHandler(m_btnCancelCreating_Click);
            Controls.Add(m_btnCancelCreating);

            m_btnChangeMap = new TextButton("更换地图", m_game);
            m_btnChangeMap.Position = new System.Drawing.Point(330, 350);
            m_btnChangeMap.Click += new EventHandler(m_btnChangeMap_Click);
            Controls.Add(m_btnChangeMap);

        }

        void m_btnChangeMap_Click(object sender, EventArgs e)
        {
            // Flips between the two maps: 1 becomes 0, and any other value becomes 1.
            if( m_selMapNumber == 1)
            {
                m_selMapNumber = 0;
            }
            else
            {
                m_selMapNumber = 1;
            }
        }

        /// <summary>
        /// 确定创立房间的回调函数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void m_btnConform_Click(object sender, EventArgs e)
        {

            Room room = new Room();
            room.m_hostIp = m_game.UdpHelper.UDPIp;
            room.m_hostName = m_game.UdpHelper.Me.m_playerName;
            // The room name is the host's player name followed by "'s room", so two machines with
            // the same name produce rooms with the same name.
            room.m_roomName = m_game.UdpHelper.Me.m_playerName + "'s room";
            room.m_mapNumber = m_selMapNumber;
            m_game.UdpHelper.CreateGame(room);
        }
        /// <summary>
        /// 取消创立房间的回调函数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void m_btnCancelCreating_Click(object sender, EventArgs e)
        {
            m_game.CurrentScene = m_game.MultGameHallScene;
        }

        public override void Render()
        {
            m_game.Ddraw.DrawImageColorKey(ResourceManager.GetInstance(m_game.Ddraw).m_multGameHallSurface, 
                new System.Drawing.Point(0, 0), new System.Drawing.Rectangle(0, 0, 800, 600));
            // The preview strip holds 180-pixel-wide frames side by side, so map 0 reads x 0 to
            // 180 and map 1 reads x 180 to 360.
            m_game.Ddraw.DrawImageColorKey(m_game.m_res.m_mapPerviewSurface, 
                new System.Drawing.Point(310, 160), new System.Drawing.Rectangle(180*this.m_selMapNumber, 0, 180,180));

            base.Render();
        }

        public override void TranseMessage(OperatingMessage msg, System.Drawing.Point pt, long eventTime)
        {
            base.TranseMessage(msg, pt, eventTime);
        }

        public override void ReSet()
        {
            
        }
    }
}
