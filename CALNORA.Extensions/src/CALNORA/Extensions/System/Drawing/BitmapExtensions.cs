/*
 * Extension helpers for GDI+ bitmaps. They report orientation and aspect ratio from the pixel
 * width and height, save a bitmap as JPEG at a fixed quality of 90, and scale a bitmap to a target
 * height while keeping its proportions. SaveAsJPG builds the encoder settings and looks up the
 * installed JPEG codec by MIME type before writing the file. It disposes the source bitmap after a
 * successful save, so callers must not use the bitmap again afterwards.
 */
namespace CALNORA.Extensions.System.Drawing
{
    using global::System;
    using global::System.Drawing;
    using global::System.Drawing.Drawing2D;
    using global::System.Drawing.Imaging;

    public static class BitmapExtensions
    {
        private const string MimeTypeJPG = "image/jpeg";

        public static bool IsLandscapeFormat(this Bitmap image)
        {
            return image.Width > image.Height;
        }

        public static bool IsPortraitFormat(this Bitmap image)
        {
            return image.Width < image.Height;
        }

        public static bool IsSquareFormat(this Bitmap image)
        {
            return image.Height == image.Width;
        }

        /// <summary>
        /// Division happens in double, so 1920x1080 gives about 1.778. A zero height yields
        /// infinity rather than an exception.
        /// </summary>
        public static double AspectRatio(this Bitmap image)
        {
            return (double)image.Width / image.Height;
        }

        public static double InvertedAspectRatio(this Bitmap image)
        {
            return (double)image.Height / image.Width;
        }

        public static bool SaveAsJPG(this Bitmap image, string destinationFilePath)
        {
            // The method returns true only after a successful save; a failure surfaces as an
            // exception instead of a false result.
            bool result = false;

            EncoderParameters encoderSettings = GetJPGEncoderParameters();
            ImageCodecInfo encoder = GetEncoderInfo(MimeTypeJPG);

            try
            {
                image.Save(destinationFilePath, encoder, encoderSettings);
                // Ownership of the bitmap ends here. The instance is disposed only if Save
                // succeeds, so it stays usable after a failed save.
                image.Dispose();
                result = true;
            }
            catch (Exception exception)
            {
                throw exception;
            }

            return result;
        }

        public static Bitmap Resize(this Bitmap image, int newHeight)
        {
            int originalWidth = image.Width;
            int originalHeight = image.Height;

            // A single scale factor is applied to both sides to keep the aspect ratio, e.g.
            // scaling 800x600 to height 300 gives a ratio of 0.5.
            double ratio = (double)newHeight / originalHeight;

            // The cast truncates toward zero, so a 1001x600 image scaled to height 300 becomes 500
            // pixels wide.
            int width = (int)(originalWidth * ratio);
            int height = (int)(originalHeight * ratio);

            // The new bitmap has no alpha channel. It belongs to the caller, and the source bitmap
            // is left undisposed.
            Bitmap resizedimage = new Bitmap(width, height, PixelFormat.Format24bppRgb);
            using (Graphics graphics = Graphics.FromImage(resizedimage))
            {
                graphics.CompositingQuality = CompositingQuality.HighQuality;
                graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                graphics.SmoothingMode = SmoothingMode.HighQuality;
                graphics.DrawImage(image, 0, 0, width, height);
            }

            return resizedimage;
        }

        private static EncoderParameters GetJPGEncoderParameters()
        {
            const int parameterCount = 1;
            Encoder qualityEncoder = Encoder.Quality;
            // JPEG quality runs from 0 to 100; higher values give larger files with fewer
            // compression artifacts.
            long quality = 90;
            EncoderParameter qualityParameter = new EncoderParameter(qualityEncoder, quality);
            EncoderParameters encoderParams = new EncoderParameters(parameterCount);
            encoderParams.Param[0] = qualityParameter;
            return encoderParams;
        }

        /// <summary>
        /// Searches the installed encoders in order and returns the first one whose MIME type
        /// matches, or null if none is registered.
        /// </summary>
        private static ImageCodecInfo GetEncoderInfo(string mimeType)
        {
            ImageCodecInfo[] encoders = ImageCodecInfo.GetImageEncoders();
            for (int j = 0; j < encoders.Length; ++j)
            {
                if (encoders[j].MimeType == mimeType)
                {
                    return encoders[j];
                }
            }

            return null;
        }
    }
}
