/*
 * Declares what every chart kind shares. It combines styling, palette and brush conversion, and
 * adds a legend, header, footer, selection index and mode, margin, load and update animations, and
 * a pair of rendering hooks that take an engine plus width and height.
 */
namespace C1.Xamarin.Forms.Chart
{
    using System.ComponentModel;
    using System.Dynamic;
    using C1.Xamarin.Forms.Core;

    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IChartBase : IStyleProvider, IPalette, IBrushConverter
    {
        IChartLegend Legend { get; }

        string Header { get; set; }

        string Footer { get; set; }

        int SelectedIndex { get; }

        ChartSelectionModeType SelectionMode { get; }

        void OnRendering(IRenderEngine engine, double w, double h);

        void OnRendered(IRenderEngine engine, double w, double h);

        _Margin GetMargin();

        C1Animation LoadAnimation { get; set; }

        C1Animation UpdateAnimation { get; set; }

        AnimationMode AnimationMode { get; set; }
    }
}
