/*
 * String helpers. They split PascalCase words, wrap string.Format, and parse digit-only strings
 * into numbers without validation.
 */
namespace CALNORA.Extensions.System
{
    using global::System.Text.RegularExpressions;

    public static class StringExtensions
    {
        public static string PutASpaceBetweenWordsInPascalCase(this string pascalCaseString)
        {
            // A space goes before every uppercase ASCII letter except at the start, so
            // "PascalCase" becomes "Pascal Case".
            return Regex.Replace(pascalCaseString, "(?!^)([A-Z])", " $1");
        }

        public static string Format(this string text, params object[] args)
        {
            return string.Format(text, args);
        }

        public static int FastToIntConvert(this string text)
        {
            int result = 0;
            for (int i = 0; i < text.Length; i++)
            {
                // Subtracting 48, the code of '0', turns each character into its digit value, so
                // "123" builds up as 1, 12, 123. Signs, whitespace and overflow are not handled,
                // and an empty string returns 0.
                result = result * 10 + text[i] - 48;
            }

            return result;
        }

        public static long FastToLongConvert(this string text)
        {
            long result = 0;
            for (int i = 0; i < text.Length; i++)
            {
                result = result * 10 + text[i] - 48;
            }

            return result;
        }
    }
}
