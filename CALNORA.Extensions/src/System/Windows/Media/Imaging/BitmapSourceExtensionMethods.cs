/*
 * Converts a GDI+ Bitmap into a WPF WriteableBitmap by locking its pixels as 32-bit RGB, copying
 * the raw buffer across, and then unlocking.
 */
using System.Drawing;
using System.Drawing.Imaging;

namespace System.Windows.Media.Imaging
{
    //Image Extensions
    public static class BitmapSourceExtensionMethods
    {
        public static BitmapSource ToBitmapSource(this Bitmap bmp)
        {
            var rect = new Rectangle(0, 0, bmp.Width, bmp.Height);
            // Locking as Format32bppRgb makes GDI+ supply four bytes per pixel, matching the Bgr32
            // layout of the target.
            var data = bmp.LockBits(rect, ImageLockMode.ReadWrite, System.Drawing.Imaging.PixelFormat.Format32bppRgb);

            // Stride is bytes per row including padding, so a 100-pixel-wide row is 400 bytes,
            // times height for the whole buffer.
            var size = (data.Stride*bmp.Height);

            var writeableBitmap = new WriteableBitmap(
                bmp.Width,
                bmp.Height,
                bmp.HorizontalResolution,
                bmp.VerticalResolution,
                PixelFormats.Bgr32,
                null);

            writeableBitmap.WritePixels(
                new Int32Rect(0, 0, bmp.Width, bmp.Height),
                data.Scan0,
                size,
                data.Stride);

            // Scan0 is valid only while the bits are locked, so unlocking must follow the copy.
            bmp.UnlockBits(data);

            return writeableBitmap;
        }
    }
}
