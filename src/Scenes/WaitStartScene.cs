/*
 * Builds the start screen with two framing boxes, an edit box and buttons for network play and
 * quitting. The button handlers switch the engine's current scene. The network handler first
 * creates a UDP helper on port 9050 that reports to the hall, room and running scenes, then copies
 * the saved profile into the local player before it shows the hall. Input is recorded and passed
 * to the base scene, except a key-down of 112, which starts the single game at once.
 */
using System;
using Microsoft.DirectX.DirectDraw;
using System.Drawing;
using Ixdaren.War.UI;
using Ixdaren.War.Net;

namespace Ixdaren.War.Scenes
{
	public class WaitStartScene : Scene
	{
		/// <summary>
		/// Last input point, updated by every message except the handled key-down.
		/// </summary>
		Point m_mousePt;
		public WaitStartScene(GameEngine game) : base(game)
		{
			TextButton tbSingleGame = new TextButton("单人游戏(S)",game);
            tbSingleGame.Position = new Point(50, 220);
			tbSingleGame.Click+=new EventHandler(btnSingleGame_Click);
			Controls.Add(new Box(game, new Point(10, 10), new Size(780, 380)));
			Controls.Add(new Box(game, new Point(10, 400), new Size(780, 190)));

            TextButton tbMultGame = new TextButton("网络对战(N)",game);
			tbMultGame.Position = new Point(50, 450);
			tbMultGame.Click += new EventHandler(btnMultGame_Click);
			Controls.Add(tbMultGame);

            TextButton tbClose = new TextButton("退出游戏",game);
            tbClose.Position = new Point(500+70, 450);
            tbClose.Click += new EventHandler(btnClose_Click);
            Controls.Add(tbClose);

            Controls.Add(new EditBox(game, new Point(300, 300), new Size(100, 50)));
			m_mousePt = new Point(0, 0);
		}

        private void btnSingleGame_Click(object sender, EventArgs e)
        {
			m_game.CurrentScene = new MultGameScene(m_game);
        }

		private void btnMultGame_Click(object sender, EventArgs e)
		{
			// The helper is given the hall, room and running scenes as listeners so it can call
			// back into them; an as-cast yields null for any scene that lacks the interface.
			m_game.UdpHelper = new UDPHelper(m_game.MultGameHallScene as IHallController, m_game.MultGameRoomScene as IRoomController, m_game.RunningSence as IGameController, 9050);
			m_game.UdpHelper.Me.m_playerName = Program.s_userData.m_userName;
			m_game.UdpHelper.Me.m_winCount = Program.s_userData.m_winCount;
			m_game.UdpHelper.Me.m_loseCount = Program.s_userData.m_loseCount;
			m_game.CurrentScene = m_game.MultGameHallScene;
		}

		private void btnClose_Click(object sender, EventArgs e)
		{
			m_game.Exit();
		}

		public override void TranseMessage(OperatingMessage msg, Point pt, long eventTime)
        {
			if (msg == OperatingMessage.KeyDown)
			{
				if (pt.X == 112)    //p键
				{
					btnSingleGame_Click(null, null);
					// Returning here keeps this key from reaching the base scene's controls.
					return;
				}
			}

            m_mousePt = pt;
            base.TranseMessage(msg, pt, eventTime);
        }

        public override void Render()
        {
            // The background is drawn before base.Render so that the controls appear on top of it.
            m_game.Ddraw.DrawImageColorKey(ResourceManager.GetInstance(m_game.Ddraw).m_selectModeSurface,
                new Point(0, 0), new Rectangle(0, 0, 800, 600));
            base.Render();
        }

        public override void ReSet()
        {
        }
    }
}
