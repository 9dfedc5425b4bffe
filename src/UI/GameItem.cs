/*
 * One clickable row in the room list, showing the room's name. TranseMessage hit-tests the pointer
 * against Rect. The text turns red while hovered, and Click is raised when a left press and
 * release both land inside. Render draws the name at the left edge, centered vertically.
 */
using System;
using System.Drawing;
using Ixdaren.War.Net;
using Microsoft.DirectX;
using Microsoft.DirectX.DirectDraw;
namespace Ixdaren.War.UI
{
    class GameItem : Control
    {
        #region Attributes
        Room m_room;
        string m_text;
        Color m_textColor;
        #endregion

        #region Props
        public Room Room
        {
            get { return m_room; }
        }
        #endregion

        #region Events
        public event EventHandler Click;
        #endregion
        #region Constructors
        public GameItem(GameEngine gameEngine, Room room)
            : base(gameEngine)
        {
            m_room = room;
            m_text = m_room.m_roomName;
            m_textColor = Color.Black;

            Size = new Size(127, 38);

            // The Graphics from this small bitmap is used only to measure text in Render.
            m_g = System.Drawing.Graphics.FromImage(new Bitmap(10, 10));
        } 
        #endregion

        #region Messge Chain
        public override void TranseMessage(OperatingMessage msg, Point pt, long eventTime)
        {
            // The test uses strict comparisons, so a point on the border counts as outside.
            if (pt.X > Rect.Left)
            {
                if (pt.Y > Rect.Top)
                {
                    if (pt.X < Rect.Right)
                    {
                        if (pt.Y < Rect.Bottom)
                        {
                            m_isMouseOver = true;
                            // Click needs a press first seen inside, so a release on its own does
                            // nothing.
                            if (msg == OperatingMessage.LButtonDown)
                            {
                                m_bMouseDown = true;
                            }
                            else
                            {
                                if (msg == OperatingMessage.LButtonUp && m_bMouseDown)
                                {
                                    if (Click!=null)
                                    {
                                        Click(this, null);
                                    }
                                    m_bMouseDown = false;
                                }
                            }
                            m_textColor = Color.Red;
                            msg = OperatingMessage.None;
                            return;
                        }
                    }
                }
            }
            // Any message outside the item clears hover and the pressed flag, so pressing inside,
            // moving out and releasing does not click.
            m_isMouseOver = false;
            m_bMouseDown = false;
            m_textColor = Color.Black;
        }
        #endregion

        #region Render
        Graphics m_g;
        Font m_font = new Font("宋体", 9);
        private bool m_isMouseOver;
        public override void Render()
        {
            // With a height of 38 and a measured text height of 12, y is 13, which is then added
            // to Position.Y.
            SizeF textLen = m_g.MeasureString(m_text, m_font);


            int x = this.Position.X;
            // Centers the text vertically.
            int y = (this.Size.Height - (int)textLen.Height) / 2;

            m_game.Ddraw.DrawText(m_text, x, Position.Y + y, m_textColor);
        } 
        #endregion
    }
}
