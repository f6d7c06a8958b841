/*
 * Yields the row objects covered by the current selection, from its first row through its last row
 * inclusive, and yields nothing when there is no selection.
 */
namespace C1.Xamarin.Forms.Grid
{
    partial class FlexGrid
    {
        internal System.Collections.Generic.IEnumerable<GridRow> SelectedRows
        {
            get
            {
                var range = Selection;
                if (range != null)
                {
                    for (int i = range.Row; i <= range.Row2; ++i)
                    {
                        yield return Rows[i];
                    }
                }
            }
        }
    }
}
