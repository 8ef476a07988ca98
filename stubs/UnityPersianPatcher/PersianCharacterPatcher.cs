// Stands in for the UnityPersianPatcher text-shaping library: joins Persian/Arabic letters into their
// presentation forms and reverses each line for a left-to-right renderer (Latin/digit runs keep their order).
using System.Collections.Generic;
using System.Text;

namespace UnityPersianPatcher
{
    public static class PersianCharacterPatcher
    {
        // letter -> (isolated form, number of forms). Forms follow: isolated, final, initial, medial.
        // 1 form: joins neither side; 2 forms: joins only the previous letter; 4 forms: joins both sides.
        static readonly Dictionary<char, (int Form, int Count)> Letters = new Dictionary<char, (int, int)>
        {
            ['\u0621'] = (0xFE80, 1), ['\u0622'] = (0xFE81, 2), ['\u0623'] = (0xFE83, 2), ['\u0624'] = (0xFE85, 2),
            ['\u0625'] = (0xFE87, 2), ['\u0626'] = (0xFE89, 4), ['\u0627'] = (0xFE8D, 2), ['\u0628'] = (0xFE8F, 4),
            ['\u0629'] = (0xFE93, 2), ['\u062A'] = (0xFE95, 4), ['\u062B'] = (0xFE99, 4), ['\u062C'] = (0xFE9D, 4),
            ['\u062D'] = (0xFEA1, 4), ['\u062E'] = (0xFEA5, 4), ['\u062F'] = (0xFEA9, 2), ['\u0630'] = (0xFEAB, 2),
            ['\u0631'] = (0xFEAD, 2), ['\u0632'] = (0xFEAF, 2), ['\u0633'] = (0xFEB1, 4), ['\u0634'] = (0xFEB5, 4),
            ['\u0635'] = (0xFEB9, 4), ['\u0636'] = (0xFEBD, 4), ['\u0637'] = (0xFEC1, 4), ['\u0638'] = (0xFEC5, 4),
            ['\u0639'] = (0xFEC9, 4), ['\u063A'] = (0xFECD, 4), ['\u0641'] = (0xFED1, 4), ['\u0642'] = (0xFED5, 4),
            ['\u0643'] = (0xFED9, 4), ['\u0644'] = (0xFEDD, 4), ['\u0645'] = (0xFEE1, 4), ['\u0646'] = (0xFEE5, 4),
            ['\u0647'] = (0xFEE9, 4), ['\u0648'] = (0xFEED, 2), ['\u0649'] = (0xFEEF, 2), ['\u064A'] = (0xFEF1, 4),
            ['\u067E'] = (0xFB56, 4), ['\u0686'] = (0xFB7A, 4), ['\u0698'] = (0xFB8A, 2), ['\u06A9'] = (0xFB8E, 4),
            ['\u06AF'] = (0xFB92, 4), ['\u06CC'] = (0xFBFC, 4),
        };
        // alef variant after lam -> isolated lam-alef ligature (final form is +1)
        static readonly Dictionary<char, int> LamAlef = new Dictionary<char, int>
        { ['\u0622'] = 0xFEF5, ['\u0623'] = 0xFEF7, ['\u0625'] = 0xFEF9, ['\u0627'] = 0xFEFB };
        const string Mirrors = "()[]{}<>\u00AB\u00BB";

        static bool IsMark(char c) => (c >= '\u064B' && c <= '\u065F') || c == '\u0670';
        static bool IsLtr(char c) => (c >= 'A' && c <= 'Z') || (c >= 'a' && c <= 'z') || char.IsDigit(c);
        static int Count(char c) => Letters.TryGetValue(c, out var l) ? l.Count : 0;

        public static string Patch(string s)
        {
            if (string.IsNullOrEmpty(s)) return s;
            bool any = false;
            foreach (char c in s) if (Letters.ContainsKey(c)) { any = true; break; }
            if (!any) return s;
            string[] lines = s.Split('\n');
            for (int i = 0; i < lines.Length; i++)
            {
                string line = lines[i];
                bool cr = line.EndsWith("\r");
                if (cr) line = line.Substring(0, line.Length - 1);
                lines[i] = Reverse(Shape(line)) + (cr ? "\r" : "");
            }
            return string.Join("\n", lines);
        }

        // Replaces each letter with its joined form, by whether its neighbours (marks skipped) join to it.
        static string Shape(string s)
        {
            var sb = new StringBuilder(s.Length);
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '\u200C') continue; // zero-width non-joiner: only breaks the joining
                if (!Letters.TryGetValue(c, out var l)) { sb.Append(c); continue; }
                int p = i - 1; while (p >= 0 && IsMark(s[p])) p--;
                int n = i + 1; while (n < s.Length && IsMark(s[n])) n++;
                bool joinPrev = l.Count >= 2 && p >= 0 && Count(s[p]) == 4;
                if (c == '\u0644' && n < s.Length && LamAlef.TryGetValue(s[n], out int lig))
                {
                    sb.Append((char)(lig + (joinPrev ? 1 : 0)));
                    sb.Append(s, i + 1, n - i - 1); // marks between lam and alef
                    i = n;
                    continue;
                }
                bool joinNext = l.Count == 4 && n < s.Length && Count(s[n]) >= 2;
                int form = joinPrev ? (joinNext ? 3 : 1) : (joinNext ? 2 : 0);
                sb.Append((char)(l.Form + form));
            }
            return sb.ToString();
        }

        // Reverses the line by tokens: runs of Latin letters/digits (with . , : between digits) and
        // letters with their marks stay whole; brackets are mirrored.
        static string Reverse(string s)
        {
            var tokens = new List<string>();
            int i = 0;
            while (i < s.Length)
            {
                int j = i + 1;
                if (IsLtr(s[i]))
                {
                    while (j < s.Length && (IsLtr(s[j]) || (".,:".IndexOf(s[j]) >= 0 && char.IsDigit(s[j - 1])
                        && j + 1 < s.Length && char.IsDigit(s[j + 1])))) j++;
                    tokens.Add(s.Substring(i, j - i));
                }
                else
                {
                    while (j < s.Length && IsMark(s[j])) j++;
                    int m = Mirrors.IndexOf(s[i]);
                    tokens.Add(m >= 0 ? Mirrors[m ^ 1] + s.Substring(i + 1, j - i - 1) : s.Substring(i, j - i));
                }
                i = j;
            }
            tokens.Reverse();
            return string.Concat(tokens);
        }
    }
}
