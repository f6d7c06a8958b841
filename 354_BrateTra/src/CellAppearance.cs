/*
 * Holds one cell's display data: style, check state, icon and tag object.
 */
using C1.Win.BrateTra;
using C1.Win.BrateTra.Util.Styles;

internal class CellAppearance
{
    internal Style SellaRex;
    internal CheckEnum CheckState;
    internal System.Drawing.Image Icon;
    internal object Tag;
}
