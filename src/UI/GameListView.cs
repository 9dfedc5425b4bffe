/*
 * A vertical list of rooms built from GameItem rows. Every message goes to every row, so each row
 * updates its own hover and click state, and a row's Click makes its room the selection. AddItem
 * and RemoveItem match rooms by host IP and room name, then lay out all rows again.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Ixdaren.War.Net;
namespace Ixdaren.War.UI
{
    class GameListView : Control
    {
        #region Attributes
        Size m_itemSize = new Size(32, 500);
        List<GameItem> m_items;
        Room m_selectedGame;
        #endregion

        #region Properties
        public Room SelectedGame
        {
            get { return m_selectedGame; }
        }
        #endregion

        #region Constructors
        public GameListView(GameEngine gameEngine, Point position, Size size):base(gameEngine)
        {
            Position = position;
            Size = size;

            m_items = new List<GameItem>();
        }
        #endregion

        #region Messge Chain
        public override void TranseMessage(OperatingMessage msg, Point pt, long eventTime)
        {
            for (int i = 0; i < m_items.Count; i++)
            {
                m_items[i].TranseMessage(msg, pt, eventTime);
            }
        } 
        #endregion

        #region Render
        public override void Render()
        {
            base.Render();
            for (int i = 0; i < m_items.Count; i++)
            {   
                // The selection is compared by Room reference. The selected row gets a blue
                // background and the rest get white, drawn before the row's text.
                if (m_selectedGame == m_items[i].Room)
                {
                    m_game.Ddraw.DrawRectangle(m_items[i].Rect, Color.Black, Color.Blue);
                }
                else
                {
                    m_game.Ddraw.DrawRectangle(m_items[i].Rect, Color.Black, Color.White);
                }

                m_items[i].Render();
            }
        } 
        #endregion

        #region Public Method

        public void AddItem(Room room)
        {
            bool isHasIt = false;
            for (int i = 0; i < m_items.Count; i++)
            {
                // A room already listed under the same host and name is not added again, but the
                // rows are still laid out.
                if (m_items[i].Room.m_hostIp == room.m_hostIp && m_items[i].Room.m_roomName == room.m_roomName)
                {
                    isHasIt = true;
                    break;
                }
            }

            if (!isHasIt)
            {
                GameItem item = new GameItem(m_game, room);
                item.Click += new EventHandler(item_Click);

                m_items.Add(item);
            }

            Resize();
        }

        void item_Click(object sender, EventArgs e)
        {
            m_selectedGame = (sender as GameItem).Room;
        }

        public void RemoveItem(Room room)
        {
            for (int i = 0; i < m_items.Count; i++)
            {
                if (m_items[i].Room.m_hostIp == room.m_hostIp && m_items[i].Room.m_roomName == room.m_roomName)
                {
                    // Only the first match is removed, and the selection is cleared if it was that
                    // room. Removing the handler with a new delegate works because delegates
                    // compare equal by target and method.
                    if (m_items[i].Room == m_selectedGame)
                    {
                        m_selectedGame = null;
                    }
                    m_items[i].Click -= new EventHandler(item_Click);
                    m_items.RemoveAt(i);
                    break;
                }
            }

            Resize();
        }

        private void Resize()
        {
            for (int i = 0; i < m_items.Count; i++)
            {
                // Rows are 32 pixels tall, placed 30 pixels apart after a 5-pixel inset. With the
                // list at (20, 40) and 300 wide, row 2 is at (25, 105) and 290 wide.
                m_items[i].Position = new Point(Rect.X + 5, Rect.Y + 5 + i * 30);
                m_items[i].Size = new Size(Rect.Width - 10, 32);
            }
        }

        public void Clear()
        {
            m_items.Clear();
            m_selectedGame = null;
        } 
        #endregion
    }
}
