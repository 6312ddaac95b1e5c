/*
 * String helpers that space out PascalCase words, call string.Format in instance style, and parse
 * digits to int or long.
 */
using System.Text.RegularExpressions;

namespace System
{
    public static class StringExtensions
    {
        public static string PutASpaceBetweenWordsInPascalCase(this string pascalCaseString)
        {
            // The lookahead (?!^) skips position zero, so "PascalCase" becomes "Pascal Case"
            // without a leading space.
            return Regex.Replace(pascalCaseString, "(?!^)([A-Z])", @" $1");
        }

        public static string Format(this string text,params object[] args) {
            return string.Format(text, args);
        }

        public static int FastToIntConvert(this string text)
        {
            var num = 0;
            for (var i = 0; i < text.Length; i++) {
                // There is no sign or digit check: each character minus '0' is added after
                // multiplying by ten, so "42" gives 4 then 42. An empty string gives 0.
                num = num * 10 + (text[i] - (char)48);
            }
            return num;
        }
        public static long FastToLongConvert(this string text)
        {
            long num = 0;
            for (var i = 0; i < text.Length; i++)
            {
                num = num * 10 + (text[i] - (char)48);
            }
            return num;
        }
    }
}
