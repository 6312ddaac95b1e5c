/*
 * Computes width-to-height ratios for floating-point rectangles. A zero divisor yields infinity or
 * NaN instead of throwing.
 */
namespace CALNORA.Extensions.System.Drawing
{
    using global::System.Drawing;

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
