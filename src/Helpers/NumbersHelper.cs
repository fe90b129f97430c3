using System.Linq;

namespace WeltaTra.Helpers
{
    public static class NumbersHelper
    {
        /// <summary>
        /// Writes the digits of the text in the given language: Arabic-Indic digits for "ar".
        /// </summary>
        public static string ConvertNumbersAndTimeToSpecificLanguage(string text, string language)
        {
            // Other languages and null text are returned unchanged.
            if (language != "ar" || text == null)
                return text;

            // Only ASCII 0-9 are shifted from Arabic-Indic zero, so "15" becomes "١٥". All other
            // characters pass through.
            return string.Concat(text.Select(c => char.IsAsciiDigit(c) ? (char)('٠' + (c - '0')) : c));
        }
    }
}
