namespace C1.Olap
{
    /// <summary>
    /// Defines options for <see cref="FieldBase.ShowTotals"/> property.
    /// Similar to SUBTOTAL function in Microsoft Excel.
    /// </summary>
    public enum ShowTotals
    {
        /// <summary>
        /// All items are shown, totals are hidden.
        /// </summary>
        None,
        /// <summary>
        /// Only OLAP server totals are shown, whether they are hierarchy members 
        /// or are in the Totals section.
        /// </summary>
        GrandTotals,
        /// <summary>
        /// Total rows for each <b>grouped</b> field are shown in Excel style - above the subheaders.
        /// Compliant with Excel's "Display subtotals at the bottom of each group." 
        /// (in Excel 2010 - PivotTable Tools Desing / Subtotals / Show all Subtotals at Bottom of Group.)
        /// E.g. such "Selected" subtotals are excluded from "Category" subtotals.
        /// </summary>
        Subtotals
    }
}
