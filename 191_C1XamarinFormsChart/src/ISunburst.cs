// Written from its caller (C1Sunburst): the Xamarin.Forms form of the other platforms' ISunburst (038_C1UWPChart);
// the sunburst's hierarchy items are built by the platform's chart, so it adds no member here.
using System.ComponentModel;

namespace C1.Xamarin.Forms.Chart
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    interface ISunburst : IPieChart, IChartBase, IStyleProvider, IPalette, IBrushConverter
    {
    }
}
