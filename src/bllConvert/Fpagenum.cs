using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace PDFConvert.bllConvert
{
    /// <summary>
    /// The page-range text typed in the list: items separated by ',', spans with '-', and ';'
    /// separating ranges that each become their own output file. Text that is no page number or
    /// span (the "all pages" words, the trial notice) names no page.
    /// </summary>
    public class Fpagenum
    {
        public static string strRemoveTrim(string s, bool all)
        {
            return new string((s ?? "").Where(c => !char.IsWhiteSpace(c)).ToArray());
        }

        /// <summary>
        /// Each ';' group sorted, duplicates dropped and runs merged: "3,1,2,7" gives "1-3,7".
        /// </summary>
        public static string strMergeNum(string s, bool all)
        {
            return string.Join(";", strRemoveTrim(s, all).Split(';').Select(g => ToText(Pages(g, int.MaxValue))).Where(g => g != "").ToArray());
        }

        /// <summary>
        /// The named pages within 1..max, ascending; null when s names no page.
        /// </summary>
        public static List<int> GetPage(string s, int max, string tips)
        {
            List<int> named = Pages(strRemoveTrim(s, true), int.MaxValue);
            if (s == tips || named.Count == 0)
                return null;
            return named.Where(p => p <= max).ToList();
        }

        /// <summary>
        /// The pages of 1..total that s does not name, as range text: "2-3" of 5 gives "1,4-5".
        /// "" when s names no page of 1..total.
        /// </summary>
        public static string numberDeduction(string s, string tips, int total)
        {
            List<int> named = GetPage(s, total, tips);
            if (named == null || named.Count == 0)
                return "";
            return ToText(Enumerable.Range(1, total).Except(named).ToList());
        }

        /// <summary>
        /// "start-end" for start..min(start + step - 1, count), "start" for one page, "" when
        /// start is past count.
        /// </summary>
        public static string analyzeInterval(int start, int count, int step)
        {
            if (start > count)
                return "";
            int end = System.Math.Min(start + step - 1, count);
            return end > start ? start + "-" + end : start.ToString();
        }

        /// <summary>
        /// The page number when it is odd (odd true) or even (odd false), else "".
        /// </summary>
        public static string analyzeOddEven(int page, bool odd)
        {
            return (page % 2 == 1) == odd ? page.ToString() : "";
        }

        private static List<int> Pages(string s, int max)
        {
            SortedSet<int> pages = new SortedSet<int>();
            foreach (string item in s.Split(',', ';'))
            {
                string[] ends = item.Split('-');
                int from, to;
                if (ends.Length == 1 && int.TryParse(ends[0], out from))
                    to = from;
                else if (ends.Length != 2 || !int.TryParse(ends[0], out from) || !int.TryParse(ends[1], out to))
                    continue;
                for (int p = System.Math.Max(1, System.Math.Min(from, to)); p <= System.Math.Min(System.Math.Max(from, to), max); p++)
                    pages.Add(p);
            }
            return pages.ToList();
        }

        private static string ToText(List<int> pages)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < pages.Count; i++)
            {
                int j = i;
                while (j + 1 < pages.Count && pages[j + 1] == pages[j] + 1)
                    j++;
                sb.Append(sb.Length > 0 ? "," : "").Append(j > i ? pages[i] + "-" + pages[j] : pages[i].ToString());
                i = j;
            }
            return sb.ToString();
        }
    }
}
