/*
 * Declares a palette that returns a color for an index and derives a border color from a color.
 */
using System.ComponentModel;
namespace C1.UWP.Chart
{
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public partial interface IPalette
    {
        object GetColor(int i);
        object GenerateBorderColor(object color);
    }
}
