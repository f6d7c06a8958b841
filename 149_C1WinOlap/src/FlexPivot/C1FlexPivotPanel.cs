// The FlexPivot panel and its print document, which the FlexPivot designers (146_C1, C1.Win.FlexPivot.4.Design) are
// made for: the product's later names of the OLAP panel and print document (the designers offer the same smart-tag
// items and About verb as 525's C1OlapPanelDesigner, with the totals typed as C1.FlexPivot.ShowTotals, whose
// values are C1.Olap.ShowTotals' under the later namespace, and TotalsBeforeData). They are the OLAP controls under
// those names, pivoting through their engine; the panel meets the OLAP panel's licence check.
using System.ComponentModel;
using C1.Win.Olap;

namespace C1.Win.FlexPivot
{
    /// <summary>
    /// Provides a user interface for interactively transforming regular data tables into pivot tables.
    /// </summary>
    [Designer("C1.Win.FlexPivot.Design.C1FlexPivotPanelDesigner, C1.Win.FlexPivot.4.Design")]
    [ToolboxItem(true)]
    public class C1FlexPivotPanel : C1OlapPanel
    {
        /// <summary>
        /// Gets or sets the type of total rows to include in the output table.
        /// </summary>
        [DefaultValue(C1.FlexPivot.ShowTotals.GrandTotals)]
        public new C1.FlexPivot.ShowTotals ShowTotalsRows
        {
            get { return (C1.FlexPivot.ShowTotals)base.ShowTotalsRows; }
            set { base.ShowTotalsRows = (C1.Olap.ShowTotals)value; }
        }

        /// <summary>
        /// Gets or sets the type of total columns to include in the output table.
        /// </summary>
        [DefaultValue(C1.FlexPivot.ShowTotals.GrandTotals)]
        public new C1.FlexPivot.ShowTotals ShowTotalsColumns
        {
            get { return (C1.FlexPivot.ShowTotals)base.ShowTotalsColumns; }
            set { base.ShowTotalsColumns = (C1.Olap.ShowTotals)value; }
        }

        /// <summary>
        /// Gets or sets whether the totals come before the data rows and columns they total.
        /// </summary>
        [DefaultValue(false)]
        public bool TotalsBeforeData
        {
            get { return OlapEngine.TotalsBeforeData; }
            set { OlapEngine.TotalsBeforeData = value; }
        }
    }

    /// <summary>
    /// Prints the pivot page's grid, chart and raw data.
    /// </summary>
    [Designer("C1.Win.FlexPivot.Design.C1FlexPivotPrintDocumentDesigner, C1.Win.FlexPivot.4.Design")]
    public class C1FlexPivotPrintDocument : C1OlapPrintDocument
    {
    }
}
