// Stand-in for Windows Runtime names that the chart engine's shared interface files (391_C1's DorviRo) mention: the
// namespaces Windows.Foundation and Windows.UI.Core (usings only) and Windows.UI.Xaml.GridLength, the width or
// height of a plot area (IPlotArea): a value and its unit, read by the chart's plot area layout.
namespace Windows.Foundation
{
    public static class WinRTNamespace
    {
    }
}

namespace Windows.UI.Xaml
{
    public enum GridUnitType
    {
        Auto,
        Pixel,
        Star
    }

    public struct GridLength
    {
        public GridLength(double value, GridUnitType type)
        {
            Value = value;
            GridUnitType = type;
        }

        public double Value { get; }

        public GridUnitType GridUnitType { get; }
    }
}

namespace Windows.UI.Core
{
    public static class WinRTNamespace
    {
    }
}
