// The preset shapes of the drawing canvas that no part's files hold for UWP (the Office drawing format's lines and
// connectors, callouts, block arrows and text effects): RtfShape's ShapeType setter makes one of these for each
// shape type number it reads. No UWP part declares them (types.tsv); each is its shape type number on one of two
// bases written here, a shape (a line or connector leaves its fill unset) or a text effect (a text box), whose other
// members the shape's RtfShape reads and writes.
#if WINDOWS_UWP
using Windows.Foundation;
#else
using System.Drawing;
using Rect = System.Drawing.Rectangle;
using Point = System.Drawing.Point;
using Size = System.Drawing.SizeF;
#endif

#if WINDOWS_UWP
namespace C1.Xaml.Word.Canvas
#else
namespace C1.ElbeLio.Canvas
#endif
{
    /// <summary>A preset shape of a fixed shape type (a line or connector is one whose fill stays unset).</summary>
    public abstract class PresetShape : FilledShape
    {
        readonly ShapeType _type;

        internal PresetShape(ShapeType type)
            : base(null)
        {
            _type = type;
            EndPoint = new Point(-1, -1);
        }

        internal override ShapeType ShapeType
        {
            get { return _type; }
        }

        internal override AnchorType AnchorType
        {
            get { return AnchorType.Default; }
        }
    }

    /// <summary>A text effect of a fixed shape type: a text box whose text follows the effect.</summary>
    public abstract class PresetTextShape : TextBoxShape
    {
        readonly ShapeType _type;

        internal PresetTextShape(ShapeType type)
            : base((IShapeContainer)null)
        {
            _type = type;
            EndPoint = new Point(-1, -1);
        }

        internal override ShapeType ShapeType
        {
            get { return _type; }
        }
    }

    /// <summary>The BentConnector2 shape.</summary>
    public class BentConnector2Shape : PresetShape
    {
        public BentConnector2Shape() : base(ShapeType.BentConnector2) { }
    }
    /// <summary>The BentConnector3 shape.</summary>
    public class BentConnector3Shape : PresetShape
    {
        public BentConnector3Shape() : base(ShapeType.BentConnector3) { }
    }
    /// <summary>The BentConnector4 shape.</summary>
    public class BentConnector4Shape : PresetShape
    {
        public BentConnector4Shape() : base(ShapeType.BentConnector4) { }
    }
    /// <summary>The BentConnector5 shape.</summary>
    public class BentConnector5Shape : PresetShape
    {
        public BentConnector5Shape() : base(ShapeType.BentConnector5) { }
    }
    /// <summary>The CurvedConnector2 shape.</summary>
    public class CurvedConnector2Shape : PresetShape
    {
        public CurvedConnector2Shape() : base(ShapeType.CurvedConnector2) { }
    }
    /// <summary>The CurvedConnector3 shape.</summary>
    public class CurvedConnector3Shape : PresetShape
    {
        public CurvedConnector3Shape() : base(ShapeType.CurvedConnector3) { }
    }
    /// <summary>The CurvedConnector4 shape.</summary>
    public class CurvedConnector4Shape : PresetShape
    {
        public CurvedConnector4Shape() : base(ShapeType.CurvedConnector4) { }
    }
    /// <summary>The CurvedConnector5 shape.</summary>
    public class CurvedConnector5Shape : PresetShape
    {
        public CurvedConnector5Shape() : base(ShapeType.CurvedConnector5) { }
    }
#if WINDOWS_UWP // the Windows Forms build has 368's
    /// <summary>The Line shape.</summary>
    public class LineShape : PresetShape
    {
        public LineShape() : base(ShapeType.Line) { }
    }
#endif
    /// <summary>The StraightConnector1 shape.</summary>
    public class StraightConnector1Shape : PresetShape
    {
        public StraightConnector1Shape() : base(ShapeType.StraightConnector1) { }
    }
    /// <summary>The AccentBorderCallout1 shape.</summary>
    public class AccentBorderCallout1Shape : PresetShape
    {
        public AccentBorderCallout1Shape() : base(ShapeType.AccentBorderCallout1) { }
    }
    /// <summary>The AccentBorderCallout2 shape.</summary>
    public class AccentBorderCallout2Shape : PresetShape
    {
        public AccentBorderCallout2Shape() : base(ShapeType.AccentBorderCallout2) { }
    }
    /// <summary>The AccentBorderCallout3 shape.</summary>
    public class AccentBorderCallout3Shape : PresetShape
    {
        public AccentBorderCallout3Shape() : base(ShapeType.AccentBorderCallout3) { }
    }
    /// <summary>The AccentBorderCallout90 shape.</summary>
    public class AccentBorderCallout90Shape : PresetShape
    {
        public AccentBorderCallout90Shape() : base(ShapeType.AccentBorderCallout90) { }
    }
    /// <summary>The AccentCallout90 shape.</summary>
    public class AccentCallout90Shape : PresetShape
    {
        public AccentCallout90Shape() : base(ShapeType.AccentCallout90) { }
    }
    /// <summary>The BorderCallout90 shape.</summary>
    public class BorderCallout90Shape : PresetShape
    {
        public BorderCallout90Shape() : base(ShapeType.BorderCallout90) { }
    }
    /// <summary>The Callout90 shape.</summary>
    public class Callout90Shape : PresetShape
    {
        public Callout90Shape() : base(ShapeType.Callout90) { }
    }
    /// <summary>The CloudCallout shape.</summary>
    public class CloudCalloutShape : PresetShape
    {
        public CloudCalloutShape() : base(ShapeType.CloudCallout) { }
    }
    /// <summary>The DownArrowCallout shape.</summary>
    public class DownArrowCalloutShape : PresetShape
    {
        public DownArrowCalloutShape() : base(ShapeType.DownArrowCallout) { }
    }
    /// <summary>The FlowChartConnector shape.</summary>
    public class FlowChartConnectorShape : PresetShape
    {
        public FlowChartConnectorShape() : base(ShapeType.FlowChartConnector) { }
    }
    /// <summary>The FlowChartOffpageConnector shape.</summary>
    public class FlowChartOffpageConnectorShape : PresetShape
    {
        public FlowChartOffpageConnectorShape() : base(ShapeType.FlowChartOffpageConnector) { }
    }
    /// <summary>The LeftArrowCallout shape.</summary>
    public class LeftArrowCalloutShape : PresetShape
    {
        public LeftArrowCalloutShape() : base(ShapeType.LeftArrowCallout) { }
    }
    /// <summary>The LeftRightArrowCallout shape.</summary>
    public class LeftRightArrowCalloutShape : PresetShape
    {
        public LeftRightArrowCalloutShape() : base(ShapeType.LeftRightArrowCallout) { }
    }
    /// <summary>The QuadArrowCallout shape.</summary>
    public class QuadArrowCalloutShape : PresetShape
    {
        public QuadArrowCalloutShape() : base(ShapeType.QuadArrowCallout) { }
    }
    /// <summary>The RightArrowCallout shape.</summary>
    public class RightArrowCalloutShape : PresetShape
    {
        public RightArrowCalloutShape() : base(ShapeType.RightArrowCallout) { }
    }
    /// <summary>The UpArrowCallout shape.</summary>
    public class UpArrowCalloutShape : PresetShape
    {
        public UpArrowCalloutShape() : base(ShapeType.UpArrowCallout) { }
    }
    /// <summary>The UpDownArrowCallout shape.</summary>
    public class UpDownArrowCalloutShape : PresetShape
    {
        public UpDownArrowCalloutShape() : base(ShapeType.UpDownArrowCallout) { }
    }
    /// <summary>The WedgeEllipseCallout shape.</summary>
    public class WedgeEllipseCalloutShape : PresetShape
    {
        public WedgeEllipseCalloutShape() : base(ShapeType.WedgeEllipseCallout) { }
    }
    /// <summary>The WedgeRRectCallout shape.</summary>
    public class WedgeRRectCalloutShape : PresetShape
    {
        public WedgeRRectCalloutShape() : base(ShapeType.WedgeRRectCallout) { }
    }
    /// <summary>The WedgeRectCallout shape.</summary>
    public class WedgeRectCalloutShape : PresetShape
    {
        public WedgeRectCalloutShape() : base(ShapeType.WedgeRectCallout) { }
    }
    /// <summary>The TextButtonPour shape.</summary>
    public class TextButtonPourShape : PresetTextShape
    {
        public TextButtonPourShape() : base(ShapeType.TextButtonPour) { }
    }
#if WINDOWS_UWP // the Windows Forms build has 368's
    /// <summary>The TextCanDown shape.</summary>
    public class TextCanDownShape : PresetTextShape
    {
        public TextCanDownShape() : base(ShapeType.TextCanDown) { }
    }
#endif
#if WINDOWS_UWP // the Windows Forms build has 368's
    /// <summary>The TextCanUp shape.</summary>
    public class TextCanUpShape : PresetTextShape
    {
        public TextCanUpShape() : base(ShapeType.TextCanUp) { }
    }
#endif
#if WINDOWS_UWP // the Windows Forms build has 368's
    /// <summary>The TextCascadeDown shape.</summary>
    public class TextCascadeDownShape : PresetTextShape
    {
        public TextCascadeDownShape() : base(ShapeType.TextCascadeDown) { }
    }
#endif
#if WINDOWS_UWP // the Windows Forms build has 368's
    /// <summary>The TextCascadeUp shape.</summary>
    public class TextCascadeUpShape : PresetTextShape
    {
        public TextCascadeUpShape() : base(ShapeType.TextCascadeUp) { }
    }
#endif
#if WINDOWS_UWP // the Windows Forms build has 368's
    /// <summary>The TextCurveDown shape.</summary>
    public class TextCurveDownShape : PresetTextShape
    {
        public TextCurveDownShape() : base(ShapeType.TextCurveDown) { }
    }
#endif
#if WINDOWS_UWP // the Windows Forms build has 368's
    /// <summary>The TextCurveUp shape.</summary>
    public class TextCurveUpShape : PresetTextShape
    {
        public TextCurveUpShape() : base(ShapeType.TextCurveUp) { }
    }
#endif
    /// <summary>The TextDeflateBottom shape.</summary>
    public class TextDeflateBottomShape : PresetTextShape
    {
        public TextDeflateBottomShape() : base(ShapeType.TextDeflateBottom) { }
    }
    /// <summary>The TextDeflateInflateDeflate shape.</summary>
    public class TextDeflateInflateDeflateShape : PresetTextShape
    {
        public TextDeflateInflateDeflateShape() : base(ShapeType.TextDeflateInflateDeflate) { }
    }
    /// <summary>The TextDeflateInflate shape.</summary>
    public class TextDeflateInflateShape : PresetTextShape
    {
        public TextDeflateInflateShape() : base(ShapeType.TextDeflateInflate) { }
    }
    /// <summary>The TextDeflate shape.</summary>
    public class TextDeflateShape : PresetTextShape
    {
        public TextDeflateShape() : base(ShapeType.TextDeflate) { }
    }
    /// <summary>The TextDeflateTop shape.</summary>
    public class TextDeflateTopShape : PresetTextShape
    {
        public TextDeflateTopShape() : base(ShapeType.TextDeflateTop) { }
    }
    /// <summary>The TextFadeDown shape.</summary>
    public class TextFadeDownShape : PresetTextShape
    {
        public TextFadeDownShape() : base(ShapeType.TextFadeDown) { }
    }
    /// <summary>The TextFadeLeft shape.</summary>
    public class TextFadeLeftShape : PresetTextShape
    {
        public TextFadeLeftShape() : base(ShapeType.TextFadeLeft) { }
    }
    /// <summary>The TextFadeRight shape.</summary>
    public class TextFadeRightShape : PresetTextShape
    {
        public TextFadeRightShape() : base(ShapeType.TextFadeRight) { }
    }
    /// <summary>The TextFadeUp shape.</summary>
    public class TextFadeUpShape : PresetTextShape
    {
        public TextFadeUpShape() : base(ShapeType.TextFadeUp) { }
    }
    /// <summary>The TextInflateBottom shape.</summary>
    public class TextInflateBottomShape : PresetTextShape
    {
        public TextInflateBottomShape() : base(ShapeType.TextInflateBottom) { }
    }
    /// <summary>The TextInflate shape.</summary>
    public class TextInflateShape : PresetTextShape
    {
        public TextInflateShape() : base(ShapeType.TextInflate) { }
    }
    /// <summary>The TextInflateTop shape.</summary>
    public class TextInflateTopShape : PresetTextShape
    {
        public TextInflateTopShape() : base(ShapeType.TextInflateTop) { }
    }
    /// <summary>The TextSlantDown shape.</summary>
    public class TextSlantDownShape : PresetTextShape
    {
        public TextSlantDownShape() : base(ShapeType.TextSlantDown) { }
    }
    /// <summary>The TextSlantUp shape.</summary>
    public class TextSlantUpShape : PresetTextShape
    {
        public TextSlantUpShape() : base(ShapeType.TextSlantUp) { }
    }
#if WINDOWS_UWP // the Windows Forms build has 368's
    /// <summary>The TextWave1 shape.</summary>
    public class TextWave1Shape : PresetTextShape
    {
        public TextWave1Shape() : base(ShapeType.TextWave1) { }
    }
#endif
#if WINDOWS_UWP // the Windows Forms build has 368's
    /// <summary>The TextWave2 shape.</summary>
    public class TextWave2Shape : PresetTextShape
    {
        public TextWave2Shape() : base(ShapeType.TextWave2) { }
    }
#endif
#if WINDOWS_UWP // the Windows Forms build has 368's
    /// <summary>The TextWave3 shape.</summary>
    public class TextWave3Shape : PresetTextShape
    {
        public TextWave3Shape() : base(ShapeType.TextWave3) { }
    }
#endif
#if WINDOWS_UWP // the Windows Forms build has 368's
    /// <summary>The TextWave4 shape.</summary>
    public class TextWave4Shape : PresetTextShape
    {
        public TextWave4Shape() : base(ShapeType.TextWave4) { }
    }
#endif
}
