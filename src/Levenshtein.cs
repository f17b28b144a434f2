/*
 * Computes the edit distance between s and t, the fewest single-character insertions, deletions
 * and substitutions that turn one into the other, by filling a table where d[i, j] holds the
 * distance between their first i and j characters.
 */
using System;
using System.Windows.Forms;
using System.IO.Compression;
using System.Security.Permissions;

namespace SuperSpellCheckerLibrary
{
    public class Levenshtein
    {
        public int Levenshtein_distance(string s, string t)
        {
            int n = s.Length;
            int m = t.Length;
            int[,] d = new int[n + 1, m + 1];
            if (n == 0)
            {
                return m;
            }
            if (m == 0)
            {
                return n;
            }
            int cost;
            for (int i = 0; i <= n; d[i, 0] = i++) ;
            for (int j = 0; j <= m; d[0, j] = j++) ;
            for (int i = 1; i <= n; i++)
            {
                for (int j = 1; j <= m; j++)
                {
                    cost = t.Substring(j - 1, 1) == s.Substring(i - 1, 1) ? 0 : 1;
                    // Each cell takes the cheapest of a deletion, an insertion, or a match or
                    // substitution from its three neighbours; for "cat" and "cut" the table ends
                    // at 1.
                    d[i, j] = Math.Min(Math.Min(d[i - 1, j] + 1, d[i, j - 1] + 1), d[i - 1, j - 1] + cost);
                }
            }
            return d[n, m];
        }
    }
}
