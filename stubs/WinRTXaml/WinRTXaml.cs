// Stand-in for Windows Runtime names that the chart engine's shared interface files mention; on Windows Forms no
// member of them is called. The WinRT GridLength is a cell length: a value and its unit.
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
