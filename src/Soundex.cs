using System;
using System.Text;

namespace SuperSpellCheckerLibrary
{
    public class Soundex
    {
        /// <summary>
        /// The four-character Soundex code: the first letter, then the digits of the letters
        /// after it, padded with zeros. Letters of one code side by side, or parted only by h or
        /// w, count once; vowels part them. Anything but A-Z is skipped, e.g. "Robert" and
        /// "Rupert" give R163, "Ashcraft" A261.
        /// </summary>
        public static string ToSoundexCode(string word)
        {
            const string codes = "01230120022455012623010202"; // A-Z; 0 for vowels, h, w and y
            StringBuilder sb = new StringBuilder();
            char last = ' ';
            foreach (char ch in word.ToUpperInvariant())
            {
                if (ch < 'A' || ch > 'Z') continue;
                char code = codes[ch - 'A'];
                if (sb.Length == 0)
                {
                    sb.Append(ch);
                }
                else if (code != '0' && code != last)
                {
                    sb.Append(code);
                    if (sb.Length == 4) break;
                }
                // h and w do not part letters of one code; vowels do.
                if (ch != 'H' && ch != 'W') last = code;
            }
            if (sb.Length == 0) return "";
            return sb.ToString().PadRight(4, '0');
        }
    }
}
