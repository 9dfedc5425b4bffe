/*
 * Sets up DirectDraw on a WinForms window and gives scenes drawing calls that all write into one
 * off-screen back buffer the size of the window's client area. Init must succeed before any other
 * call. It places the form at the screen origin, then creates the device, a primary surface
 * clipped to the form, and the back buffer. Images are loaded into their own surfaces by
 * CraeteSurface and copied into the back buffer with or without their colour key. Flush then
 * copies the whole buffer to the client area on screen, and ReleaseDDraw frees what Init made.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.DirectX;
using Microsoft.DirectX.DirectDraw;

namespace Ixdaren.War
{
    /// <summary>
    /// DirectDraw for the game window: scenes draw into a back buffer, and Flush shows it on the
    /// primary surface in the window's client area, which sits at the screen's top-left.
    /// </summary>
    public class Ddraw
    {
        Device m_device;
        Surface m_primarySurface;
        Surface m_backSurface;
        /// <summary>
        /// The client area in screen coordinates and the target of every Flush; its size is also
        /// the back buffer's size.
        /// </summary>
        Rectangle m_screenRect;

        public Device Device
        {
            get { return m_device; }
        }

        /// <summary>
        /// 窗口模式
        /// </summary>
        public bool InitDDrawWindow(Form form, int widthPix, int heightPix)
        {
            return Init(form, widthPix, heightPix, CooperativeLevelFlags.Normal);
        }

        /// <summary>
        /// 全屏模式
        /// </summary>
        public bool InitDDraw(Form form, int widthPix, int heightPix)
        {
            return Init(form, widthPix, heightPix, CooperativeLevelFlags.FullscreenExclusive);
        }

        /// <summary>
        /// Returns false when DirectDraw reports a DirectXException, keeping any fields already
        /// set; any other exception passes to the caller.
        /// </summary>
        bool Init(Form form, int widthPix, int heightPix, CooperativeLevelFlags level)
        {
            try
            {
                form.StartPosition = FormStartPosition.Manual;
                form.Location = Point.Empty;
                form.ClientSize = new Size(widthPix, heightPix);
                // The form's location is taken as the client area's screen origin, which holds
                // only when the form has no border or title bar, as GameRunner sets.
                m_screenRect = new Rectangle(form.Location, form.ClientSize);

                m_device = new Device();
                m_device.SetCooperativeLevel(form, level);
                if (level == CooperativeLevelFlags.FullscreenExclusive)
                {
                    // Only full-screen mode changes the display, to the requested size at 32 bits
                    // per pixel.
                    m_device.SetDisplayMode(widthPix, heightPix, 32, 0, false);
                }

                SurfaceDescription description = new SurfaceDescription();
                description.SurfaceCaps.PrimarySurface = true;
                m_primarySurface = new Surface(description, m_device);
                // The clipper keeps blits to the primary surface inside the form, so windows lying
                // over it are not drawn on.
                Clipper clipper = new Clipper(m_device);
                clipper.Window = form;
                m_primarySurface.Clipper = clipper;

                description = new SurfaceDescription();
                description.SurfaceCaps.OffScreenPlain = true;
                description.Width = widthPix;
                description.Height = heightPix;
                // Every drawing method below writes into this buffer of exactly widthPix by
                // heightPix, and nothing reaches the screen until Flush.
                m_backSurface = new Surface(description, m_device);
                // TextButton centres its text measured in this font.
                m_backSurface.SetFont(new Font("宋体", 9));
                return true;
            }
            catch (DirectXException)
            {
                return false;
            }
        }

        /// <summary>
        /// Needs a successful Init first, since all three objects are disposed without null checks;
        /// the surfaces go before the device that made them.
        /// </summary>
        public void ReleaseDDraw()
        {
            m_backSurface.Dispose();
            m_primarySurface.Dispose();
            m_device.Dispose();
        }

        /// <summary>
        /// 显示后台缓冲
        /// </summary>
        public void Flush()
        {
            // The source rectangle is the whole back buffer, from 0,0 at the client size, so
            // nothing is stretched; Wait makes the call wait until the blit can be done.
            m_primarySurface.Draw(m_screenRect, m_backSurface, new Rectangle(0, 0, m_screenRect.Width, m_screenRect.Height), DrawFlags.Wait);
        }

        public Surface CraeteSurface(Bitmap bitmap, Color colorKey)
        {
            SurfaceDescription description = new SurfaceDescription();
            description.SurfaceCaps.OffScreenPlain = true;
            description.Width = bitmap.Width;
            description.Height = bitmap.Height;
            Surface surface = new Surface(bitmap, description, m_device);

            // Low and high values are the same colour, so only pixels of exactly that colour are
            // left out when the surface is drawn with its source colour key.
            ColorKey key = new ColorKey();
            key.ColorSpaceLowValue = colorKey.ToArgb();
            key.ColorSpaceHighValue = colorKey.ToArgb();
            surface.SetColorKey(ColorKeyFlags.SourceDraw, key);
            return surface;
        }

        /// <summary>
        /// Copies srcRect unscaled with its top-left at pt, leaving out colour-keyed pixels; the
        /// overload below stretches it to destRect instead.
        /// </summary>
        public void DrawImageColorKey(Surface surface, Point pt, Rectangle srcRect)
        {
            m_backSurface.DrawFast(pt.X, pt.Y, surface, srcRect, DrawFastFlags.SourceColorKey | DrawFastFlags.Wait);
        }

        public void DrawImageColorKey(Surface surface, Rectangle destRect, Rectangle srcRect)
        {
            m_backSurface.Draw(destRect, surface, srcRect, DrawFlags.KeySource | DrawFlags.Wait);
        }

        /// <summary>
        /// Like the point overload of DrawImageColorKey, but copies every pixel with no colour key.
        /// </summary>
        public void DrawImage(Surface surface, Point pt, Rectangle srcRect)
        {
            m_backSurface.DrawFast(pt.X, pt.Y, surface, srcRect, DrawFastFlags.Wait);
        }

        public void DrawText(string text, int x, int y, Color color)
        {
            // ForeColor stays set on the back surface, so each text or box call sets its own
            // colour first.
            m_backSurface.ForeColor = color;
            m_backSurface.DrawText(x, y, text);
        }

        public void DrawText(string text, Rectangle rect, Color color)
        {
            // Only the rectangle's top-left corner is used; the text is neither clipped nor
            // centred in it.
            DrawText(text, rect.X, rect.Y, color);
        }

        public void Clear(Color color)
        {
            // Fills the whole back buffer, erasing the previous frame.
            m_backSurface.ColorFill(color);
        }

        public void DrawRectangle(Rectangle rect, Color borderColor, Color fillColor)
        {
            m_backSurface.ForeColor = borderColor;
            m_backSurface.FillColor = fillColor;
            // Right and Bottom are position plus size, e.g. Rectangle(10, 10, 100, 20) gives left
            // 10, top 10, right 110, bottom 30.
            m_backSurface.DrawBox(rect.Left, rect.Top, rect.Right, rect.Bottom);
        }
    }
}
