using System;
using System.ComponentModel;
using C1.ZenraFen;

namespace Examples
{
    /// <summary>
    /// 389_C1ZenraFen: tries to create a workbook, which the licence check refuses (no licence can be had
    /// here), then shows what works without one: cell ranges parsed and printed in A1 and R1C1 style.
    /// </summary>
    public static class Workbook
    {
        public static void Run(string[] args)
        {
            try
            {
                var book = new C1XLBook();
                Console.WriteLine("workbook created with " + book.Sheets.Count + " sheet(s)");
            }
            catch (LicenseException e)
            {
                Console.WriteLine("workbook refused: " + e.Message);
            }
            foreach (var range in new[] { new XLRange("B3:AA10"), new XLRange("R2C3:R4C5", XLReferenceMode.R1C1), new XLRange(9, 0, 0, 2) })
                Console.WriteLine("range {0}: rows {1}-{2}, columns {3}-{4}", range, range.RowFirst, range.RowLast, range.ColumnFirst, range.ColumnLast);
        }
    }
}
