// Stand-in for Managed DirectX DirectDraw: a surface holds a bitmap and draws into it with
// System.Drawing; the primary surface has none and shows what is drawn into it in its clipper's
// window, painted on the window's own thread one frame at a time.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace Microsoft.DirectX.DirectDraw
{
    public class Surface : IDisposable
    {
        Bitmap m_bitmap;
        SurfaceDescription m_description;
        ColorKey? m_sourceColorKey;
        Font m_font = SystemFonts.DefaultFont;
        volatile bool m_isFramePending;

        public Color ForeColor = Color.Black;
        public Color FillColor = Color.White;
        public Clipper Clipper { get; set; }

        public SurfaceDescription SurfaceDescription
        {
            get { return m_description; }
        }

        public Surface(SurfaceDescription description, Device device)
        {
            if (description.SurfaceCaps.PrimarySurface)
            {
                if (device.m_window == null)
                {
                    throw new DirectXException("No cooperative level is set.");
                }
            }
            else
            {
                m_bitmap = new Bitmap(description.Width, description.Height);
            }
            m_description = description;
        }

        /// <summary>A surface of the description's size holding the bitmap, stretched to it.</summary>
        public Surface(Bitmap bitmap, SurfaceDescription description, Device device)
        {
            m_bitmap = new Bitmap(description.Width, description.Height);
            using (Graphics g = Graphics.FromImage(m_bitmap))
            {
                g.InterpolationMode = InterpolationMode.NearestNeighbor;
                g.DrawImage(bitmap, new Rectangle(0, 0, description.Width, description.Height));
            }
            m_description = description;
        }

        /// <summary>
        /// The flags are ignored and the key is always kept as the source key, whereas in
        /// DirectDraw the flags choose which colour key is set.
        /// </summary>
        public void SetColorKey(ColorKeyFlags flags, ColorKey key)
        {
            m_sourceColorKey = key;
        }

        public void SetFont(Font font)
        {
            m_font = font;
        }

        public void ColorFill(Color color)
        {
            using (Graphics g = Graphics.FromImage(m_bitmap))
            {
                g.Clear(color);
            }
        }

        public void DrawFast(int x, int y, Surface source, Rectangle sourceRectangle, DrawFastFlags flags)
        {
            Blit(new Rectangle(x, y, sourceRectangle.Width, sourceRectangle.Height), source, sourceRectangle,
                (flags & DrawFastFlags.SourceColorKey) != 0);
        }

        /// <summary>Copies, and stretches where the sizes differ, the source rectangle into the destination.</summary>
        public void Draw(Rectangle destination, Surface source, Rectangle sourceRectangle, DrawFlags flags)
        {
            Blit(destination, source, sourceRectangle, (flags & DrawFlags.KeySource) != 0);
        }

        public void DrawText(int x, int y, string text)
        {
            using (Graphics g = Graphics.FromImage(m_bitmap))
            using (Brush brush = new SolidBrush(ForeColor))
            {
                g.DrawString(text, m_font, brush, x, y);
            }
        }

        /// <summary>A box filled with FillColor and bordered with ForeColor; right and bottom are outside it.</summary>
        public void DrawBox(int left, int top, int right, int bottom)
        {
            using (Graphics g = Graphics.FromImage(m_bitmap))
            using (Brush brush = new SolidBrush(FillColor))
            using (Pen pen = new Pen(ForeColor))
            {
                g.FillRectangle(brush, left, top, right - left, bottom - top);
                g.DrawRectangle(pen, left, top, right - left - 1, bottom - top - 1);
            }
        }

        void Blit(Rectangle destination, Surface source, Rectangle sourceRectangle, bool useSourceColorKey)
        {
            if (m_bitmap == null)
            {
                Show(destination, source, sourceRectangle);
                return;
            }
            using (Graphics g = Graphics.FromImage(m_bitmap))
            using (ImageAttributes attributes = new ImageAttributes())
            {
                if (useSourceColorKey && source.m_sourceColorKey.HasValue)
                {
                    attributes.SetColorKey(Color.FromArgb(source.m_sourceColorKey.Value.ColorSpaceLowValue),
                        Color.FromArgb(source.m_sourceColorKey.Value.ColorSpaceHighValue));
                }
                g.InterpolationMode = InterpolationMode.NearestNeighbor;
                g.DrawImage(source.m_bitmap, destination, sourceRectangle.X, sourceRectangle.Y,
                    sourceRectangle.Width, sourceRectangle.Height, GraphicsUnit.Pixel, attributes);
            }
        }

        /// <summary>The primary surface: destination is in screen coordinates.</summary>
        void Show(Rectangle destination, Surface source, Rectangle sourceRectangle)
        {
            Control window = Clipper == null ? null : Clipper.Window;
            // While an earlier frame still waits to be painted, a new frame to the primary surface
            // is dropped, whereas DirectDraw with the Wait flag waits for the blit instead of
            // skipping it.
            if (window == null || !window.IsHandleCreated || m_isFramePending)
            {
                return;
            }
            Bitmap frame = source.m_bitmap.Clone(sourceRectangle, source.m_bitmap.PixelFormat);
            m_isFramePending = true;
            window.BeginInvoke((MethodInvoker)delegate
            {
                try
                {
                    using (Graphics g = window.CreateGraphics())
                    {
                        g.DrawImage(frame, window.RectangleToClient(destination));
                    }
                }
                finally
                {
                    frame.Dispose();
                    m_isFramePending = false;
                }
            });
        }

        public void Dispose()
        {
            if (m_bitmap != null)
            {
                m_bitmap.Dispose();
            }
        }
    }
}
