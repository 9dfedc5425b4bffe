/*
 * Draws a framed panel from sprite pieces and ignores all input. The constructor sets position and
 * size through the base setters so that Rect is current. Render reads Rect for the right and
 * bottom edges.
 */
using System.Drawing;

namespace Ixdaren.War.UI
{
    class Box : Control
    {
        #region Attributes
        protected Rectangle m_clientSize;
        #endregion
        #region Constructors
        public Box(GameEngine gameEngine, Point position, Size size)
            : base(gameEngine)
        {
            Position = position;
            Size = size;
            // The inner area is inset 9 pixels on each side, which is where the 3-pixel offset and
            // 6-pixel edge strips end. Position (100, 50) and size (200, 120) give (109, 59, 182,
            // 102).
            m_clientSize = new Rectangle(position.X + 9, position.Y + 9, Size.Width - 18, Size.Height - 18);
        }
        #endregion

        #region Render

        public override void Render()
        {
            base.Render();
            #region Step 1 : Boarder
            // The corners are 17 by 17 pieces taken side by side from one strip, at x 0, 17, 34
            // and 51, for top-left, top-right, bottom-left and bottom-right.
            m_game.Ddraw.DrawImageColorKey(m_game.m_res.m_boxHLSurface, Position,
                new Rectangle(0, 0, 17, 17));

            m_game.Ddraw.DrawImageColorKey(m_game.m_res.m_boxHLSurface, new Point(Rect.Right - 17, Position.Y),
                new Rectangle(17, 0, 17, 17));

            m_game.Ddraw.DrawImageColorKey(m_game.m_res.m_boxHLSurface, new Point(Position.X, Rect.Bottom - 17),
                new Rectangle(34, 0, 17, 17));

            m_game.Ddraw.DrawImageColorKey(m_game.m_res.m_boxHLSurface, new Point(Rect.Right - 17, Rect.Bottom - 17),
                new Rectangle(51, 0, 17, 17));

            // The edges fill the gap between corners: 34 pixels shorter than the side, 6 pixels
            // thick and 3 pixels in from the outside. Source and destination are the same size, so
            // the strip is cut to length, not stretched.
            m_game.Ddraw.DrawImageColorKey(m_game.m_res.m_boxBVHLSurface,
              new Rectangle(Position.X + 17, Position.Y + 3, Size.Width - 34, 6),
              new Rectangle(0, 0, Size.Width - 34, 6));

            m_game.Ddraw.DrawImageColorKey(m_game.m_res.m_boxBVHLSurface,
              new Rectangle(Position.X + 17, Rect.Bottom - 9, Rect.Width - 34, 6),
              new Rectangle(0, 0, Rect.Width - 34, 6));

            m_game.Ddraw.DrawImageColorKey(m_game.m_res.m_boxBHHLSurface,
              new Rectangle(Position.X + 3, Position.Y + 17, 6, Size.Height - 34),
              new Rectangle(0, 0, 6, Size.Height - 34));

            m_game.Ddraw.DrawImageColorKey(m_game.m_res.m_boxBHHLSurface,
              new Rectangle(Rect.Right - 9, Position.Y + 17, 6, Size.Height - 34),
              new Rectangle(0, 0, 6, Size.Height - 34));
            #endregion
        } 
        #endregion

        #region Control Implement
        public override void TranseMessage(OperatingMessage msg, Point pt, long eventTime)
        {
           
        }
        #endregion
    }
}
