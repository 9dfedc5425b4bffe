/*
 * Base for the screen's controls. It keeps the engine reference, a pressed-mouse flag for
 * subclasses, and a position and size that are mirrored into Rect for hit tests and layout.
 * Subclasses must handle TranseMessage and may draw in Render.
 */
using System.Drawing;
using Ixdaren.War;
using Ixdaren.War.Net;
using Microsoft.DirectX.DirectDraw;
namespace Ixdaren.War.UI
{
    #region Control

    public abstract class Control
    {
        #region Attributes
        /// <summary>
        /// A control is 71 by 23 until a subclass sets Size.
        /// </summary>
        private Size m_size = new Size(71, 23);
        private Point m_position = new Point(0, 0);
        protected GameEngine m_game;
        protected bool m_bMouseDown;
        private Rectangle m_rect;
        #endregion

        #region Constructors
        public Control(GameEngine game)
        {
            m_game = game;
            m_rect = new Rectangle(m_position, m_size);
        }
        #endregion

        #region Properties
        public bool IsVisibled
        {
            get { return m_isVisibled; }
            set { m_isVisibled = value; }
        }
        public Size Size
        {
            get { return m_size; }
            // Only width and height change here, so Rect keeps its location; the Position setter
            // instead rebuilds Rect from both values.
            set 
            {
                m_size = value;
                m_rect.Width = m_size.Width;
                m_rect.Height = m_size.Height;
            }
        }
        public Rectangle Rect
        {
            get { return m_rect; }
        }
        public Point Position
        {
            get { return m_position; }
            set
            {
                m_position = value;
                m_rect = new Rectangle(m_position, m_size);
            }
        }
        #endregion

        #region Messge Chain
        public abstract void TranseMessage(OperatingMessage msg, Point pt, long eventTime);

        private bool m_isVisibled = true;
        #endregion

        #region Render

        public virtual void Render()
        {
           
        }
        #endregion
    }
    #endregion
}
