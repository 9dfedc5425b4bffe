/*
 * A push button drawn as a 127 by 38 image with its caption centered on it. It uses the same hit
 * test as the room rows. Hovering swaps to the highlighted image and red text, and Click is raised
 * when a left press and release both land inside.
 */
using System;
using System.Drawing;
using Microsoft.DirectX;
using Microsoft.DirectX.DirectDraw;
namespace Ixdaren.War.UI
{
    class TextButton : Control
    {
        #region Attributes
        string m_text;
        Color m_textColor;
        #endregion

        #region Events
        public event EventHandler Click;
        #endregion
        #region Constructors
        public TextButton(string text,GameEngine game)
            : base(game)
        {
            m_text = text;
            m_textColor = Color.Black;

            // The size matches the 127 by 38 source area drawn in Render.
            Size = new Size(127, 38);

            m_g = System.Drawing.Graphics.FromImage(new Bitmap(10, 10));
        } 
        #endregion

        #region Render
        Graphics m_g;
        Font m_font = new Font("宋体", 9);
        private bool m_isMouseOver;
        public override void Render()
        {
            SizeF textLen = m_g.MeasureString(m_text, m_font);

            // Centers the caption on both axes; a 40 by 12 caption on a 127 by 38 button gives
            // offsets 43 and 13.
            int x = (this.Size.Width - (int)textLen.Width) / 2;
            int y = (this.Size.Height - (int)textLen.Height) / 2;

            if (m_isMouseOver)
            {
                // Both images come from the ResourceManager instance for the engine's Ddraw.
                m_game.Ddraw.DrawImageColorKey(ResourceManager.GetInstance(m_game.Ddraw).m_textButtonUSurface, Position,
                new Rectangle(0, 0, 127, 38));
            }
            else
            {
                m_game.Ddraw.DrawImageColorKey(ResourceManager.GetInstance(m_game.Ddraw).m_textButtonSurface, Position,
                new Rectangle(0, 0, 127, 38));
            }

            m_game.Ddraw.DrawText(m_text, Position.X + x, Position.Y + y, m_textColor);
            base.Render();
        } 
        #endregion

        #region Messge Chain
        public override void TranseMessage(OperatingMessage msg, Point pt, long eventTime)
        {
            // Strict comparisons leave the border outside the button.
            if (pt.X > Rect.Left)
            {
                if (pt.Y > Rect.Top)
                {
                    if (pt.X < Rect.Right)
                    {
                        if (pt.Y < Rect.Bottom)
                        {
                            m_isMouseOver = true;
                            if (msg == OperatingMessage.LButtonDown)
                            {
                                m_bMouseDown = true;
                            }
                            else
                            {
                                // A release counts only after a press seen inside this button.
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
            // Leaving the button clears the pressed flag, so a press that ends outside never
            // clicks.
            m_isMouseOver = false;
            m_bMouseDown = false;
            m_textColor = Color.Black;
        } 
        #endregion
    }
}
