// Stand-in for Managed DirectX DirectDraw: the device, its clipper, flags and descriptions.
// It draws with System.Drawing; the display mode of the X server is left as it is.
using System;
using System.Windows.Forms;

namespace Microsoft.DirectX
{
    /// <summary>An error that DirectDraw reports.</summary>
    public class DirectXException : Exception
    {
        public DirectXException(string message) : base(message) { }
    }
}

namespace Microsoft.DirectX.DirectDraw
{
    public enum CooperativeLevelFlags { Normal = 8, FullscreenExclusive = 17 }

    [Flags]
    public enum DrawFlags { KeySource = 0x8000, Wait = 0x1000000 }

    [Flags]
    public enum DrawFastFlags { SourceColorKey = 1, Wait = 0x10 }

    public enum ColorKeyFlags { SourceDraw = 8 }

    public class SurfaceCaps
    {
        public bool PrimarySurface;
        public bool OffScreenPlain;
    }

    public class SurfaceDescription
    {
        public int Width;
        public int Height;
        public SurfaceCaps SurfaceCaps = new SurfaceCaps();
    }

    public struct ColorKey
    {
        public int ColorSpaceLowValue;
        public int ColorSpaceHighValue;
    }

    /// <summary>Clips the primary surface to a window, which then shows it.</summary>
    public class Clipper
    {
        public Clipper(Device device) { }
        public Control Window { get; set; }
    }

    public class Device : IDisposable
    {
        internal Control m_window;

        public void SetCooperativeLevel(Control window, CooperativeLevelFlags flags)
        {
            if (window == null)
            {
                throw new DirectXException("A cooperative level needs a window.");
            }
            m_window = window;
        }

        public void SetDisplayMode(int width, int height, int bitsPerPixel, int refreshRate, bool useStandardVgaMode)
        {
            if (m_window == null)
            {
                throw new DirectXException("The display mode needs the exclusive cooperative level.");
            }
            if (width > Screen.PrimaryScreen.Bounds.Width || height > Screen.PrimaryScreen.Bounds.Height)
            {
                throw new DirectXException("The display cannot show that mode.");
            }
        }

        public void Dispose()
        {
            m_window = null;
        }
    }
}
