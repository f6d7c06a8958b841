// The core's enumerations, written from their callers: they stand in no part in their Android form.
namespace C1.Android.Core
{
    public enum C1PointerDeviceType { Mouse, Touch, Pen }
    public enum BindingMode { OneTime, OneWay, TwoWay, OneWayToSource }
    internal enum HighLightMode { HighLightAll, HighLightFirst, HighLightLast }
    public enum C1SwipeDirection { Left, Right, Up, Down }
    internal enum C1DataType { Null, Object, String, Number, Boolean, Date, Array }
    internal enum DeviceType { Phone, Desktop, Other }
    internal enum DeviceOrientation { Undefined, Landscape, Portrait }
    internal enum TruncateType { NONE, ELLIPSIZE, CLIPRECT }
    /// <summary>The line break modes of a label (LabelEx.SetLineBreakMode).</summary>
    internal enum LineBreakModeEx { NoWrap, WordWrap, TailTruncation, Clip }
}
