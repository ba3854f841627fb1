// Stand-in for the framework's screen capture: renders the host's screen element into a bitmap.
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Keysight.XFramework.Presentation.Infrastructure
{
    public class ScreenCaptureManager
    {
        /// <summary>The element that shows the instrument screen; set by the host.</summary>
        public FrameworkElement Screen { get; set; }

        public SkinColor CaptureSkin { get; set; }
        public SkinColor CurrentSkin { get; set; }

        public BitmapFrame CapturedBitmap { get; private set; }

        public event EventHandler OnCapturedBitmapChanged;

        public void CaptureScreen()
        {
            if (Screen == null)
                throw new InvalidOperationException("No screen to capture");
            var bitmap = new RenderTargetBitmap((int)Screen.ActualWidth, (int)Screen.ActualHeight, 96, 96, PixelFormats.Pbgra32);
            bitmap.Render(Screen);
            CapturedBitmap = BitmapFrame.Create(bitmap);
            OnCapturedBitmapChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
