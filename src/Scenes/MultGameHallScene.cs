/*
 * Lobby screen that lists open rooms and serves as the IHallController the UDP helper reports to.
 * Its buttons start room creation, ask the selected room's host to join, broadcast a search, or
 * leave network play. The list fills and empties as create, destroy and start messages arrive.
 * Creating and joining are completed only by callbacks, which reset the room scene before showing
 * it.
 */
using System;
using Ixdaren.War.UI;
using Ixdaren.War.Net;

namespace Ixdaren.War.Scenes
{
    /// <summary>
    /// 网络游戏大厅界面
    /// </summary>
    class MultGameHallScene : Scene,IHallController
    {
        /// <summary>
        /// 创建，加入房间的按钮
        /// </summary>
        TextButton m_btnCreateGame;
        TextButton m_btnJoinGame;
        TextButton m_btnExitHall;

        TextButton m_btnRefresh;

        GameListView m_lstGame;

        public MultGameHallScene(GameEngine game)
            : base(game)
        {
           //四个按键
            m_btnCreateGame = new TextButton("创建游戏", m_game);
            m_btnCreateGame.Position = new System.Drawing.Point(30, 530);
            m_btnCreateGame.Click += new EventHandler(m_btnCreateGame_Click);
            Controls.Add(m_btnCreateGame);

            m_btnJoinGame = new TextButton("加入游戏",m_game);
            m_btnJoinGame.Position = new System.Drawing.Point(180, 530);
            m_btnJoinGame.Click += new EventHandler(m_btnJoinGame_Click);
            Controls.Add(m_btnJoinGame);

            m_btnRefresh = new TextButton("刷新", m_game);
            m_btnRefresh.Position = new System.Drawing.Point(330, 530);
            m_btnRefresh.Click += new EventHandler(m_btnRefresh_Click);
            Controls.Add(m_btnRefresh);

            m_btnExitHall = new TextButton("取消", m_game);
            m_btnExitHall.Position = new System.Drawing.Point(600, 530);
            m_btnExitHall.Click += new EventHandler(m_btnExitHall_Click);
            Controls.Add(m_btnExitHall);

            m_lstGame = new GameListView(m_game, new System.Drawing.Point(0, 0), new System.Drawing.Size(800, 500));
            Controls.Add(m_lstGame);
        }

        void m_btnCreateGame_Click(object sender, EventArgs e)
        {
            m_game.CurrentScene = m_game.MultCreatingGameScene;
            
        }

        void m_btnExitHall_Click(object sender, EventArgs e)
        {
            // The helper is released first. Me is still readable afterwards, so the win and loss
            // counts are copied into Program.s_userData before returning to the start screen.
            m_game.UdpHelper.Release();
            Program.s_userData.m_winCount = m_game.UdpHelper.Me.m_winCount;
            Program.s_userData.m_loseCount = m_game.UdpHelper.Me.m_loseCount;
            m_game.CurrentScene = m_game.WaitStartSence;
        }



        void m_btnRefresh_Click(object sender, EventArgs e)
        {

            //作为搜索房间的客户端发送搜索信息,
            m_game.UdpHelper.SearchGame();

        }

        void m_btnJoinGame_Click(object sender, EventArgs e)
        {
            
            // Clicking join without a selection does nothing. Otherwise only a request goes out,
            // and the screen changes when the host's reply reaches OnJoinGameFinish.
            if(m_lstGame.SelectedGame == null )
            {
                return;
            }
             m_game.UdpHelper.JoinGame(m_lstGame.SelectedGame);
        }

        public override void Render()
        {
            m_game.Ddraw.Clear(System.Drawing.Color.White);
            m_game.Ddraw.DrawImageColorKey(ResourceManager.GetInstance(m_game.Ddraw).m_multGameHallSurface, new System.Drawing.Point(0, 0), new System.Drawing.Rectangle(0, 0, 800, 600));
            //渲染多有控件
            base.Render();
        }

        public override void TranseMessage(OperatingMessage msg, System.Drawing.Point pt, long eventTime)
        {
            base.TranseMessage(msg, pt, eventTime);
        }

        public override void ReSet()
        {
            
        }

        #region 实现IHallController接口
        public void OnCreateGameFinish(Room room)
        {

            // ReSet runs before the room scene becomes current, here and in OnJoinGameFinish.
            m_game.MultGameRoomScene.ReSet();
            m_game.CurrentScene = m_game.MultGameRoomScene;
        }

        public void OnGameCreated(Room room)
        {
            m_lstGame.AddItem(room);
        }

        public void OnGameDestoried(Room room)
        {
            m_lstGame.RemoveItem(room);
        }

        public void OnJoinGameFinish(Room room)
        {
            // The list is cleared on entering a room because, while m_room is set, the helper
            // stops passing create and destroy messages to the hall, so its entries would go
            // stale.
            m_lstGame.Clear();
            m_game.MultGameRoomScene.ReSet();
            m_game.CurrentScene = m_game.MultGameRoomScene;
        }

        public void OnLeaveGameFinish(Room room)
        {
            // On returning to the hall, the stale list is dropped and a search is broadcast so
            // that hosts answer with their current rooms.
            m_game.CurrentScene = m_game.MultGameHallScene;
            m_lstGame.Clear();
            m_game.UdpHelper.SearchGame();
        }

        /// <summary>
        /// Membership changes reported while in the hall leave the list unchanged.
        /// </summary>
        public void OnUpdateGame(Room room)
        {

        }
        #endregion
    }
}
