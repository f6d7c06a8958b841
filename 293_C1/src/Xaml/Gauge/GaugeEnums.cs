// The gauge's enums that its decorators and C1Gauge use. They stand only in the UWP XAML compiler's output file
// (C1_UWP_Gauge_XamlTypeInfo/C1_UWP_Geuge_XamlTypeInfo.g.cs), whose type info classes need the generated
// XamlTypeInfoProvider in no part and which this project leaves out; their names and values are taken from there.
namespace C1.Xaml.Gauge
{
    /// <summary>Where a decorator sits against its location.</summary>
    public enum C1GaugeAlignment
    {
        In,
        Out,
        Center
    }

    /// <summary>An axis of the gauge.</summary>
    public enum C1GaugeAxis
    {
        X,
        Y
    }

    /// <summary>Which end of a range follows the gauge's value.</summary>
    public enum RangeValueBinding
    {
        None,
        From,
        To
    }

    /// <summary>Why a decorator lays itself out again.</summary>
    public enum UpdateLayoutReason
    {
        AppearanceChanged,
        DefinitionChanged,
        TemplateChanged,
    }
}
