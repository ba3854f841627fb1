// Stand-in for the framework's image writer: writes a captured screen as PNG, BMP or JPEG.
using System.IO;
using System.Windows.Media.Imaging;

namespace Keysight.XFramework.Common.Infrastructure
{
    public static class BitmapSaveHelper
    {
        public static void SavePng(string file, BitmapFrame image)
        {
            Save(file, image, new PngBitmapEncoder());
        }

        public static void SaveBmp(string file, BitmapFrame image)
        {
            Save(file, image, new BmpBitmapEncoder());
        }

        public static void SaveJpeg(string file, BitmapFrame image)
        {
            Save(file, image, new JpegBitmapEncoder());
        }

        private static void Save(string file, BitmapFrame image, BitmapEncoder encoder)
        {
            encoder.Frames.Add(image);
            using (var stream = new FileStream(file, FileMode.Create, FileAccess.Write))
                encoder.Save(stream);
        }
    }
}
