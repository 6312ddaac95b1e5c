/*
 * Converts a GDI+ bitmap into a WPF bitmap by copying its raw pixels. The whole bitmap is locked
 * as 32-bit RGB, the buffer is written into a WriteableBitmap of the same size and resolution, and
 * then the bitmap is unlocked.
 */
namespace CALNORA.Extensions.System.Windows.Media.Imaging
{
    using global::System.Windows.Media;
    using global::System.Windows.Media.Imaging;
    using GdiBitmap = global::System.Drawing.Bitmap;

    public static class BitmapSourceExtensionMethods
    {
        public static BitmapSource ToBitmapSource(this GdiBitmap bmp)
        {
            var rect = new global::System.Drawing.Rectangle(0, 0, bmp.Width, bmp.Height);

            // lock entire range
            var data =
                bmp.LockBits(
                    rect,
                    global::System.Drawing.Imaging.ImageLockMode.ReadWrite, global::System.Drawing.Imaging.PixelFormat.Format32bppRgb);

            // The byte count is the row stride times the row count, e.g. a 100x50 image has a
            // stride of 400 bytes and needs 20000 bytes.
            var size = (data.Stride * bmp.Height);

            var source = new WriteableBitmap(
                 bmp.Width, bmp.Height,
                 bmp.HorizontalResolution, bmp.VerticalResolution,
                 PixelFormats.Bgr32, null);

            source.WritePixels(new global::System.Windows.Int32Rect(0,0,bmp.Width,bmp.Height), data.Scan0, size, data.Stride);

            // finished with the bitmap for now.
            bmp.UnlockBits(data);

            return source;
        }
    }
}
