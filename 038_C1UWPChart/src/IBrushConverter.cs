/*
 * Declares conversion between a brush, passed as an object, and its string form, in both
 * directions.
 */
using System;
using System.ComponentModel;
namespace C1.UWP.Chart
{
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public partial interface IBrushConverter
    {
        string Convert(object brush);
        object ConvertBack(string s);
    }
}
