using System;
using C1.Win.FenleVel;

namespace Examples
{
    /// <summary>
    /// The report preview's find (106_C1WinFenleVel, C1.Win.TalleRen.4): the word searched in a page's lines, found
    /// forward and backward, with and without whole words, as the preview's selection asks.
    /// </summary>
    public static class PreviewFind
    {
        public static void Run(string[] args)
        {
            string what = args.Length > 0 ? args[0] : "total";
            string[] lines = { "Total: the total TOTAL, totals", "Subtotal of the page", "Grand total" };
            for (int i = 0; i < lines.Length; i++)
            {
                string line = lines[i];
                int[] all = TextSearchUtil.FindTextInstances(what, line, 0, int.MaxValue, int.MaxValue, true, false, false);
                int[] words = TextSearchUtil.FindTextInstances(what, line, 0, int.MaxValue, int.MaxValue, true, false, true);
                int[] last = TextSearchUtil.FindTextInstances(what, line, line.Length - 1, int.MaxValue, 1, false, false, false);
                Console.WriteLine("line {0}: at [{1}], whole words [{2}], last {3}", i + 1, string.Join(",", all),
                    string.Join(",", words), last.Length > 0 ? last[0].ToString() : "-");
            }
        }
    }
}
