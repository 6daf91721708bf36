using System.Globalization;
using System.Text;

namespace CalteNix.Addax.Tools
{
    /// <summary>
    /// Helpers for texts
    /// </summary>
    public static class StringHelper
    {
        /// <summary>
        /// Returns the text with accented letters replaced by their plain forms (e.g. "Żółć" gives "Zolc")
        /// </summary>
        public static string RemoveDiacritics(string text)
        {
            if (text == null) return null;
            // Ł and ł do not decompose, so they are replaced directly.
            string normalized = text.Replace('ł', 'l').Replace('Ł', 'L').Normalize(NormalizationForm.FormD);
            var builder = new StringBuilder(normalized.Length);
            foreach (char c in normalized)
            {
                if (CharUnicodeInfo.GetUnicodeCategory(c) != UnicodeCategory.NonSpacingMark)
                    builder.Append(c);
            }
            return builder.ToString().Normalize(NormalizationForm.FormC);
        }
    }
}
