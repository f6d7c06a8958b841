// Written from the callers (476's report bricks, linked into 371 under WINFORMS: StackPanelBrick and CheckBoxBrick
// lay fields in a RenderArea, ImageBrick a RenderImage, ShapeBrick a RenderShape, TextBrick and the field values a
// RenderValue; the second pass of a paragraph value fills a RenderParagraphValue and tags it with a SpecialInfo; the
// style cache keeps its styles in a StyleCollection): the render objects a report lays on its pages, their fragments
// and what they draw. 572's XAML library (C1.Xaml.Document) holds the same classes over Windows types.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using C1.Win.BeldaTor.Util;
using C1.Win.Interop;
using Point = C1.Win.Interop.Point;
using Font = System.Drawing.Font;

namespace C1.Win.BeldaTor
{
    /// <summary>Rectangle helpers of the report's layout.</summary>
    public static class RectExtensions
    {
        /// <summary>Grows a rectangle by the given amount on each side (negative amounts shrink it), never below an empty size.</summary>
        public static void Inflate(ref this Rect rect, double left, double top, double right, double bottom)
        {
            if (rect.IsEmpty)
                return;
            double width = rect.Width + left + right;
            double height = rect.Height + top + bottom;
            rect = new Rect(rect.X - left, rect.Y - top, width > 0 ? width : 0, height > 0 ? height : 0);
        }
    }

    /// <summary>Extra data a render object carries for a later pass (a page number tag, say).</summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class SpecialInfo
    {
    }

    /// <summary>
    /// The page numbering tags of a rendered value (the report's second pass sets them when the value's expression reads
    /// the page number or count); the RTF export writes them as page fields.
    /// </summary>
    public class PageNumberingInfo : SpecialInfo
    {
        /// <summary>The tags, as the report's script context's PrepareForSecondPass returned them.</summary>
        public string FormatString;
    }

    /// <summary>A container of render objects laid at their own places.</summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class RenderArea : RenderObject, IRenderObjectOwner
    {
        RenderObjectCollection _children;

        public override object CreateSame() { return new RenderArea(); }

        public override bool HasChildObjects { get { return _children != null && _children.Count > 0; } }

        public override RenderObjectCollection ChildObjects { get { return Children; } }

        public RenderObjectCollection Children
        {
            get
            {
                if (_children == null)
                    _children = new RenderObjectCollection { Owner = this };
                return _children;
            }
        }
    }

    /// <summary>A render area's fragment: its background and its children's fragments.</summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class RenderAreaFragment : RenderContainerFragment
    {
        public RenderAreaFragment(RenderArea renderObject) : base(renderObject) { }

        public override RenderFragment CreateSame() { return new RenderAreaFragment(RenderObject); }

        public new RenderArea RenderObject { get { return (RenderArea)base.RenderObject; } }
    }

    /// <summary>A section's fragment on a page: the section's background and the fragments laid in it.</summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class RenderSectionFragment : RenderContainerFragment
    {
        public RenderSectionFragment(RenderSection renderObject) : base(renderObject) { }

        public override RenderFragment CreateSame() { return new RenderSectionFragment(RenderObject); }

        public new RenderSection RenderObject { get { return (RenderSection)base.RenderObject; } }
    }

    /// <summary>A picture.</summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class RenderImage : RenderObject
    {
        public override object CreateSame() { return new RenderImage(); }

        /// <summary>The picture drawn.</summary>
        public C1Image Image { get; set; }

        /// <summary>The name of the picture in the document's dictionary, when it is kept there.</summary>
        public string ImageName { get; set; }

        /// <summary>Whether the picture keeps its aspect ratio when it is stretched to the bounds.</summary>
        public bool KeepAspectRatio { get; set; }

        public override void AssignFrom(object source)
        {
            base.AssignFrom(source);
            var ri = source as RenderImage;
            if (ri != null)
            {
                Image = ri.Image;
                ImageName = ri.ImageName;
                KeepAspectRatio = ri.KeepAspectRatio;
            }
        }
    }

    /// <summary>A picture's fragment: the picture stretched into the children area (keeping its aspect ratio if asked).</summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class RenderImageFragment : RenderFragment
    {
        public RenderImageFragment(RenderImage renderObject) : base(renderObject) { }

        public override RenderFragment CreateSame() { return new RenderImageFragment(RenderObject); }

        public new RenderImage RenderObject { get { return (RenderImage)base.RenderObject; } }

        protected override void DrawContent(C1Graphics graphics, Rect boundsPx, UnitTypeEnum units, IC1HighlightingManager highlightingManager)
        {
            if (RenderObject.Image == null)
                return;
            using (var image = RenderObject.Image.ToGdiImage())
                DrawImage(graphics, boundsPx, units, image);
        }

        void DrawImage(C1Graphics graphics, Rect boundsPx, UnitTypeEnum units, Image image)
        {
            var c = graphics.ToPixels(GetContentBounds(), units);
            var r = new Rect(boundsPx.X + c.X, boundsPx.Y + c.Y, c.Width, c.Height);
            if (RenderObject.KeepAspectRatio && image.Width > 0 && image.Height > 0)
            {
                double k = Math.Min(r.Width / image.Width, r.Height / image.Height);
                r = new Rect(r.X + (r.Width - image.Width * k) / 2, r.Y + (r.Height - image.Height * k) / 2, image.Width * k, image.Height * k);
            }
            graphics.DrawImage(image, r);
        }
    }

    /// <summary>A shape (line, rectangle, ellipse, ...) with its outline and fill.</summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class RenderShape : RenderObject
    {
        public override object CreateSame() { return new RenderShape(); }

        public ShapeBase Shape { get; set; }

        /// <summary>The kind of <see cref="Shape"/> (the most derived one it is).</summary>
        public ShapeType ShapeType
        {
            get
            {
                if (Shape is PieShape) return ShapeType.Pie;
                if (Shape is ArcShape) return ShapeType.Arc;
                if (Shape is EllipseShape) return ShapeType.Ellipse;
                if (Shape is LineShape) return ShapeType.Line;
                if (Shape is IsoscelesTriangleShape) return ShapeType.IsoscelesTriangle;
                if (Shape is RightTriangleShape) return ShapeType.RightTriangle;
                if (Shape is RectangleShape) return ShapeType.Rectangle;
                if (Shape is PolygonShape) return ShapeType.Polygon;
                return ShapeType.None;
            }
        }

        public override void AssignFrom(object source)
        {
            base.AssignFrom(source);
            var rs = source as RenderShape;
            if (rs != null)
                Shape = rs.Shape;
        }
    }

    /// <summary>A shape's fragment: the shape drawn into the children area with the style's line and background.</summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class RenderShapeFragment : RenderFragment
    {
        public RenderShapeFragment(RenderShape renderObject) : base(renderObject) { }

        public override RenderFragment CreateSame() { return new RenderShapeFragment(RenderObject); }

        public new RenderShape RenderObject { get { return (RenderShape)base.RenderObject; } }

        protected override void DrawContent(C1Graphics graphics, Rect boundsPx, UnitTypeEnum units, IC1HighlightingManager highlightingManager)
        {
            var shape = RenderObject.Shape;
            if (shape == null)
                return;
            var c = graphics.ToPixels(GetContentBounds(), units);
            var style = RenderObject.Style;
            var color = C1Colors.IsTransparent(style.ForeColor) ? Color.Black : style.ForeColor;
            shape.Draw(graphics, new Rect(boundsPx.X + c.X, boundsPx.Y + c.Y, c.Width, c.Height), color, 1, DashStyle.Solid, null);
        }
    }

    /// <summary>A render object showing a text.</summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class RenderTextBase : RenderObject
    {
        /// <summary>The text shown.</summary>
        public abstract string Text { get; }
    }

    /// <summary>An RTF text (written into the RTF and DOCX exports as it is).</summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class RenderRtf : RenderTextBase
    {
        public override object CreateSame() { return new RenderRtf(); }

        /// <summary>The RTF text.</summary>
        public string Rtf { get; set; }

        public override string Text { get { return Rtf ?? string.Empty; } }

        public override void AssignFrom(object source)
        {
            base.AssignFrom(source);
            var rr = source as RenderRtf;
            if (rr != null)
                Rtf = rr.Rtf;
        }
    }

    /// <summary>A value shown as text; a later pass may set it (a page number) through its <see cref="SpecialInfo"/>.</summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class RenderValue : RenderTextBase
    {
        object _value;
        string _format;
        string _text;

        public override object CreateSame() { return new RenderValue(); }

        public override string Text { get { return _text ?? string.Empty; } }

        /// <summary>The value shown; setting it formats the text with <see cref="Format"/> in the style's culture.</summary>
        public object Value
        {
            get { return _value; }
            set
            {
                _value = value;
                _text = Utils.FormatValueTalleRen(_format, Style.Culture, _value);
            }
        }

        /// <summary>The report format the value is shown in.</summary>
        public string Format
        {
            get { return _format; }
            set
            {
                _format = value;
                _text = Utils.FormatValueTalleRen(_format, Style.Culture, _value);
            }
        }

        /// <summary>Sets the value, its text as given (not formatted again) and the format.</summary>
        public void SetValue(object value, string text, string format)
        {
            _value = value;
            _text = text;
            _format = format;
        }

        public SpecialInfo SpecialInfo { get; set; }

        public override void AssignFrom(object source)
        {
            base.AssignFrom(source);
            var rv = source as RenderValue;
            if (rv != null)
            {
                _value = rv._value;
                _format = rv._format;
                _text = rv._text;
                SpecialInfo = rv.SpecialInfo;
            }
        }
    }

    /// <summary>
    /// The part of a text laid on a page (a text split across pages has one fragment a page, each with the first
    /// character and length of its part): drawn in the object's font and colour, wrapped to the children area.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract partial class RenderTextFragment : RenderFragment
    {
        protected RenderTextFragment(RenderTextBase renderObject) : base(renderObject)
        {
            Length = -1;
        }

        public new RenderTextBase RenderObject { get { return (RenderTextBase)base.RenderObject; } }

        /// <summary>Whether the text's lines are vertical (set when the text is measured for a split); null until then.</summary>
        public bool? VerticalLines { get; set; }

        /// <summary>
        /// Fills the layout with the fragment's text and the object's style, to be measured in widthPx/heightPx (pixels
        /// of the context; none where null).
        /// </summary>
        public void BuildTextLayout(IC1TextMeasurementContext context, C1TextLayout layout, double? widthPx, double? heightPx,
            IC1HighlightingManager hm, bool measureOnly, UnitTypeEnum units)
        {
            layout.Clear();
            layout.MaxWidth = widthPx;
            layout.MaxHeight = heightPx;
            var style = RenderObject.Style;
            layout.TextAlign = style.TextAlignHorz;
            layout.LinesAlign = style.TextAlignVert;
            layout.WritingMode = style.WritingMode;
            layout.WordWrap = style.WordWrap;
            layout.RightToLeft = style.RightToLeft;
            layout.LineSpacing = style.LineSpacing / 100;
            layout.TextAngle = style.Rotation;
            layout.AddText(GetText(), new C1TextFormat
            {
                FontName = style.FontName,
                FontSize = style.FontSize,
                FontWeight = style.FontWeight,
                FontStyle = style.FontStyle,
                Culture = style.Culture,
                RightToLeft = style.RightToLeft,
                ForeColor = style.ForeColor,
            });
        }

        /// <summary>The index of the fragment's first character in the object's text.</summary>
        public int FirstCharIndex { get; set; }

        /// <summary>The number of characters; -1 for the rest of the text.</summary>
        public int Length { get; set; }

        public virtual bool HasText()
        {
            var text = RenderObject.Text;
            return Length != 0 && !string.IsNullOrEmpty(text) && FirstCharIndex < text.Length;
        }

        public virtual string GetText()
        {
            if (!HasText())
                return string.Empty;
            var text = RenderObject.Text;
            int len = Length < 0 ? text.Length - FirstCharIndex : Math.Min(Length, text.Length - FirstCharIndex);
            return text.Substring(FirstCharIndex, len);
        }

        public override void AssignFrom(RenderFragment source)
        {
            base.AssignFrom(source);
            var tf = source as RenderTextFragment;
            if (tf != null)
            {
                FirstCharIndex = tf.FirstCharIndex;
                Length = tf.Length;
                VerticalLines = tf.VerticalLines;
            }
        }

        internal Font CreateFont()
        {
            var style = RenderObject.Style;
            return new Font(string.IsNullOrEmpty(style.FontName) ? "Arial" : style.FontName, style.FontSize > 0 ? style.FontSize : 10f, GraphicsUnit.Point);
        }

        /// <summary>Draws the text line by line in the object's font and colour, with the highlights (C1TextRange) behind their characters.</summary>
        protected override void DrawContent(C1Graphics graphics, Rect boundsPx, UnitTypeEnum units, IC1HighlightingManager highlightingManager)
        {
            // measured on the surface's own GDI+ graphics (a bitmap's, the screen's, or the PDF surface's 96-dpi one)
            var tmc = graphics as IC1TextMeasurementContext;
            var g = tmc == null ? null : tmc.Handle as System.Drawing.Graphics;
            string text = GetText();
            if (g == null || text.Length == 0)
                return;
            var content = GetContentBounds();
            double left = boundsPx.X + graphics.ToPixelsX(content.X, units), top = boundsPx.Y + graphics.ToPixelsY(content.Y, units);
            var highlights = highlightingManager == null ? null : highlightingManager.GetFragmentHighlight(this);
            var style = RenderObject.Style;
            var foreColor = C1Colors.IsTransparent(style.ForeColor) ? Color.Black : style.ForeColor;
            using (var font = CreateFont())
            {
                double lineHeight = font.GetHeight(g);
                var lines = RenderParagraphFragment.WrapLines(g, font, text, graphics.ToPixelsX(content.Width, units));
                for (int i = 0; i < lines.Count; i++)
                {
                    double y = top + i * lineHeight;
                    int ls = lines[i].Key, ll = lines[i].Value;
                    if (highlights != null)
                        foreach (var h in highlights)
                        {
                            if (!(h.Range is C1TextRange))
                                continue;
                            var tr = (C1TextRange)h.Range;
                            int s = Math.Max(ls, tr.StartPosition), e = Math.Min(ls + ll, tr.StartPosition + tr.Length);
                            if (e <= s)
                                continue;
                            double x1 = RenderParagraphFragment.Measure(g, font, text.Substring(ls, s - ls)), x2 = RenderParagraphFragment.Measure(g, font, text.Substring(ls, e - ls));
                            graphics.FillRectangle(h.Attrs.BackColor, new Rect(left + x1, y, x2 - x1, lineHeight));
                        }
                    graphics.DrawString(text.Substring(ls, ll), font, foreColor, left, y);
                }
            }
        }
    }

    /// <summary>A value's fragment.</summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class RenderValueFragment : RenderTextFragment
    {
        public RenderValueFragment(RenderValue renderObject) : base(renderObject) { }

        public new RenderValue RenderObject { get { return (RenderValue)base.RenderObject; } }

        public override RenderFragment CreateSame() { return new RenderValueFragment(RenderObject); }
    }

    /// <summary>A run of a paragraph whose text a later pass sets (a page number in a paragraph field).</summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class RenderParagraphValue : ParagraphText
    {
        public SpecialInfo SpecialInfo { get; set; }

        /// <summary>The report format of the value.</summary>
        public string Format { get; set; }

        /// <summary>The value shown.</summary>
        public object Value { get; private set; }

        /// <summary>Sets the value, the run's text as given and the format.</summary>
        public void SetValue(object value, string text, string format)
        {
            Value = value;
            Text = text;
            Format = format;
        }
    }

    /// <summary>Styles kept together, owned by a style that is their ambient parent (a style made with the collection
    /// as its owner takes its ambient values from that style).</summary>
    public class StyleCollection : Collection<Style>, IStyleOwner
    {
        public Style Owner { get; internal set; }

        Style IStyleOwner.GetAmbientParentStyle() { return Owner; }
        Style IStyleOwner.Style { get { return Owner; } }
        Dictionary IStyleOwner.Dictionary { get { return Owner != null && Owner.Owner != null ? Owner.Owner.Dictionary : null; } }
    }
}
