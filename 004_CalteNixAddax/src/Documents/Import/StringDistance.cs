/*
 * Measures how alike two strings are. Levenshtein counts the single-character insertions,
 * deletions and substitutions between them using two rolling rows, and similarity turns that count
 * into a ratio of the longer string's length.
 */
using System;
using System.Linq;
using log4net;

namespace CalteNix.Addax.Documents.Import
{
    class StringDistance
    {
        public static int Levenshtein(string s, string t)
        {
            if (s == t)
                return 0;
            if (s.Length == 0)
                return t.Length;
            if (t.Length == 0)
                return s.Length;

            // d holds the previous row and p the row being built, so memory grows with the length
            // of t only, not with a full matrix.
            int n = t.Length;
            int m = n + 1;
            int[] d = new int[m];
            int[] p = new int[m];
            for (int i = 0; i < m; i++)
                d[i] = i;

            for (int j = 0; j < s.Length; j++)
            {
                p[0] = j + 1;
                for (int i = 0; i < n; i++)
                {
                    int cost = (s[j] == t[i]) ? 0 : 1;
                    p[i + 1] = Math.Min(
                        Math.Min(p[i] + 1, d[i + 1] + 1),
                        d[i] + cost);
                    // d[i] is overwritten only after serving as the diagonal for p[i + 1], so the
                    // next cell still sees the old row.
                    d[i] = p[i];
                }
                d[n] = p[n];
            }
            return p[n];
        }

        public static double similarity(string s1, string s2)
        {
            // Null input counts as no similarity, and it also keeps Levenshtein from reading
            // Length on null.
            if (s1 == null || s2 == null)
                return 0;

            if (s1.Length < s2.Length)
            {
                string temp = s1;
                s1 = s2;
                s2 = temp;
            }

            int max = s1.Length;
            if (max == 0)
            {
                return 1.0;
            }
            // Example: "abc" and "abd" differ by one substitution, so (3 - 1) / 3 gives about
            // 0.67; identical strings give 1.
            double ratio = (max - Levenshtein(s1, s2)) / (double)max;
            return (ratio);
        }
    }
}
