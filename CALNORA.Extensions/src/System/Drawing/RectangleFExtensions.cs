/*
 * Computes width-over-height and height-over-width ratios of a RectangleF as doubles; a zero
 * denominator gives infinity or NaN instead of throwing.
 */
namespace System.Drawing
{
    public static class RectangleFExtensions
    {
        public static double AspectRatio(this RectangleF rectangle)
        {
            return (double)rectangle.Width / rectangle.Height;
        }

        public static double InvertedAspectRatio(this RectangleF rectangle)
        {
            return (double)rectangle.Height / rectangle.Width;
        }
    }
}
