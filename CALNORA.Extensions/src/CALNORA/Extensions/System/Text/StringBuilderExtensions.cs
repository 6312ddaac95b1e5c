/*
 * Tests whether a StringBuilder holds no characters; a builder holding only whitespace is not
 * empty.
 */
namespace CALNORA.Extensions.System.Text
{
    using global::System.Text;

    public static class StringBuilderExtensions
    {
        public static bool IsEmpty(this StringBuilder text)
        {
            return text.Length == 0 ? true : false;
        }
    }
}
