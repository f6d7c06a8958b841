/*
 * Mutable holder for the target worksheet, its row and column offsets, content indent and current
 * group level.
 */
using C1.WPF.Excel;

namespace C1.WPF.DataGrid.Excel
{
    internal class ExcelTargetContext
    {
        public int HorzOffset { get; set; }
        public int VertOffset { get; set; }
        public int ContentIndent { get; set; }
        public XLSheet Sheet { get; set; }
        public int GroupLevel { get; set; }
    }
}
