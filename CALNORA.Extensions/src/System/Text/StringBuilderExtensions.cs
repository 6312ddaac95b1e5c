/*
 * Reports whether a StringBuilder holds no characters by checking that its Length is zero.
 */
namespace System.Text
{
    public static class StringBuilderExtensions
    {
        public static bool IsEmpty(this StringBuilder text)
        {
            return text.Length == 0;
        }
    }
}
