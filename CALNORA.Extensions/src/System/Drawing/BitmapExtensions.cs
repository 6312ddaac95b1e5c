/*
 * Extension methods for System.Drawing bitmaps: orientation and aspect-ratio checks from Width and
 * Height, a resize to a target height that keeps proportions, and a JPEG save. SaveAsJPG pairs the
 * quality-90 parameter set from GetJPGEncoderParameters with the codec that GetEncoderInfo finds
 * by MIME type. It then disposes the bitmap after writing, so the caller must not use that bitmap
 * afterwards.
 */
using System.Drawing.Imaging;

namespace System.Drawing
{
    public static class BitmapExtensions
    {
        /// <summary>
        /// MIME type that GetEncoderInfo matches against the installed encoders to find the JPEG
        /// codec.
        /// </summary>
        private const string MimeTypeJPG = "image/jpeg";

        #region Perspective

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
        /// Width over height as a double, e.g. 1600x900 gives about 1.78; the cast avoids integer
        /// division.
        /// </summary>
        public static double AspectRatio(this Bitmap image)
        {
            return (double)image.Width / image.Height;
        }

        public static double InvertedAspectRatio(this Bitmap image)
        {
            return (double)image.Height / image.Width;
        }

        #endregion Perspective

        /// <summary>
        /// Returns true on success; an exception from Save propagates to the caller instead of
        /// returning false.
        /// </summary>
        public static bool SaveAsJPG(this Bitmap image, string destinationFilePath)
        {
            var result = false;

            // Get the settings
            var encoderParameters = GetJPGEncoderParameters();

            // Get the encorder
            var encoderInfo = GetEncoderInfo(MimeTypeJPG);

            try
            {
                // Save the bitmap as JPEG with a certain quality
                image.Save(destinationFilePath, encoderInfo, encoderParameters);
                // The bitmap is disposed here, so a successful save consumes it.
                image.Dispose();
                result = true;
            }
            catch (Exception e)
            {
                throw e;
            }
            return result;
        }

        #region Resizing

        /// <summary>
        /// Resize the Image to the specified height, keeping the aspect ratio
        /// </summary>
        public static Bitmap Resize(this Bitmap image, int newHeight)  {
            // Both dimensions use the same scale factor, newHeight divided by the original height.
            var originalWidth = image.Width;
            var originalHeight = image.Height;

            // To preserve the aspect ratio
            var ratioY = (double)newHeight / originalHeight;

            // Truncates toward zero, e.g. 1001x600 resized to 300 gives ratio 0.5 and width 500
            // (from 500.5).
            var newWidth = (int)(originalWidth * ratioY);
            var scaledHeight = (int)(originalHeight * ratioY);

            // The result is always 24-bit RGB, whatever the source format, so any alpha channel is
            // dropped.
            var thumbnail = new Bitmap(newWidth, scaledHeight, PixelFormat.Format24bppRgb);
            using (var graphic = Graphics.FromImage(thumbnail))
            {
                graphic.CompositingQuality = Drawing2D.CompositingQuality.HighQuality;
                graphic.InterpolationMode = Drawing2D.InterpolationMode.HighQualityBicubic;
                graphic.SmoothingMode = Drawing2D.SmoothingMode.HighQuality;
                graphic.DrawImage(image, 0, 0, newWidth, scaledHeight);
            }

            return thumbnail;
        }
        #endregion Resizing

        #region Private Methods

        /// <summary>
        /// Builds a single-entry parameter set holding only the JPEG quality setting.
        /// </summary>
        private static EncoderParameters GetJPGEncoderParameters()
        {
            const int length = 1;
            var qulityEncoder = Encoder.Quality;
            // Quality 90 on the 0 to 100 scale.
            var longValue = 90L;
            var encoderParameter = new EncoderParameter(qulityEncoder, longValue);
            var myEncoderParameters = new EncoderParameters(length);
            myEncoderParameters.Param[0] = encoderParameter;
            return myEncoderParameters;
        }

        /// <summary>
        /// Linear search of installed encoders by exact MIME string; returns null when none
        /// matches.
        /// </summary>
        private static ImageCodecInfo GetEncoderInfo(string mimeType)
        {
            var encoders = ImageCodecInfo.GetImageEncoders();

            for (var j = 0; j < encoders.Length; j++)
            {
                if (encoders[j].MimeType == mimeType)
                {
                    return encoders[j];
                }
            }

            return null;
        }
        #endregion Private Methods

    }
}
