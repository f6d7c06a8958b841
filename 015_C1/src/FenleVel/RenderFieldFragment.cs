/*
 * Provides layout, splitting and drawing for one fragment of a RenderField, choosing per call by
 * the field's content type: text, check box, image, rich text, sub-report or empty. Most cases
 * hand the work to TextUtils, ImageUtils, RichTextUtils or AreaUtils, and fall back to the
 * RenderFragment base for anything a helper does not cover. For text-like content the fragment
 * keeps a slice of the field's rendered text as a first character index and a length, where a
 * length of -1 means everything from that index on. From that slice it builds the text object used
 * for measuring and drawing. The explicit interface members let those helpers read and change the
 * slice and reach the base split and layout methods directly.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using C1.FenleVel.Serialization;
using C1.FenleVel.Util;
using System.Xml.Serialization;

namespace C1.FenleVel
{
    /// <summary>
    /// Fragment type for RenderField objects; it also acts as a text, rich-text and area fragment
    /// so the matching helpers can work on it.
    /// </summary>
    [C1ClassSerialization(true)]
    public class RenderFieldFragment : RenderFragment, IRenderTextFragment, IRichRenderTextFragment, IAreaFragment
    {
        #region Ctor
        internal RenderFieldFragment()
        {
        }

        /// <summary>
        /// Passes ro to the base; RenderObject later casts it back to RenderField, so ro must be a
        /// RenderField for the casts in this class to succeed.
        /// </summary>
        internal RenderFieldFragment(RenderObject ro)
            : base(ro)
        { }
        #endregion Ctor

        #region Public Properties
        /// <summary>
        /// Typed view of the base render object; the cast throws InvalidCastException if the
        /// fragment was created for another object type.
        /// </summary>
        public RenderField RenderObject
        {
            get
            {
                return (RenderField)base.RenderObject;
            }
        }
        #endregion Public Properties

        #region Internal Properties
        /// <summary>
        /// Content type read from the field on every access; each override below switches on it.
        /// </summary>
        internal RenderField.ContentTypeEnum ContentType
        {
            get
            {
                return RenderObject.ContentType;
            }
        }
        #endregion Internal Properties

        #region IRenderTextFragment Members
        /// <summary>
        /// Text slice start and length; the rich-text interface maps the same two fields, so both
        /// views see one slice.
        /// </summary>
        int IRenderTextFragment.FirstCharIndex
        {
            get
            {
                return _firstCharIndex;
            }
            set
            {
                _firstCharIndex = value;
            }
        }

        int IRenderTextFragment.Length
        {
            get
            {
                return _length;
            }
            set
            {
                _length = value;
            }
        }

        /// <summary>
        /// Always false for fields; line direction is carried separately by IsLinesVertical.
        /// </summary>
        bool IRenderTextFragment.VerticalText { get { return false; } }

        bool IRenderTextFragment.IsLinesVertical
        {
            get
            {
                return IsLinesVertical;
            }
            set
            {
                IsLinesVertical = value;
            }
        }

        bool IRenderTextFragment.IsNewParagraph
        {
            get
            {
                return IsNewParagraph;
            }
            set
            {
                IsNewParagraph = value;
            }
        }

        double IRenderTextFragment.LeftIndent
        {
            get
            {
                return this._leftIndent;
            }
            set
            {
                this._leftIndent = value;
            }
        }

        double[] IRenderTextFragment.TabPositions
        {
            get
            {
                return this._tabPositions;
            }
            set
            {
                this._tabPositions = value;
            }
        }

        /// <summary>
        /// Calls the RenderFragment version directly and skips this class's content-type switch;
        /// calling SplitHorzContent itself would dispatch back into the override and its TextUtils
        /// branch.
        /// </summary>
        void IRenderTextFragment.BaseSplitHorzContent(RenderFragment newFragment, SplitParams p)
        {
            base.SplitHorzContent(newFragment, p);
        }

        void IRenderTextFragment.BaseSplitVertContent(RenderFragment newFragment, SplitParams p)
        {
            base.SplitVertContent(newFragment, p);
        }

        /// <summary>
        /// Exposes the private builder so text helpers can get the measured or drawn text for this
        /// slice.
        /// </summary>
        C1TextBase IRenderTextFragment.BuildC1Text(bool drawing)
        {
            return this.BuildC1Text(drawing);
        }
        #endregion IRenderTextFragment Members

        #region Private Methods

        /// <summary>
        /// Creates the text object for this fragment's slice, or returns null for any content other
        /// than text and check box. The document's UseGdiPlusTextRendering setting picks the GDI+
        /// or the GDI text class, the field supplies the alignment for this fragment, and the
        /// drawing argument is passed through to AddText.
        /// </summary>
        private C1.FenleVel.Util.C1TextBase BuildC1Text(bool drawing)
        {
            if (this.ContentType != RenderField.ContentTypeEnum.Text
                && this.ContentType != RenderField.ContentTypeEnum.CheckBox)
                return null;
            AlignVertEnum vertAlign;
            AlignHorzEnum horzAlign;
            this.RenderObject.GetRenderedTextAlignment(this, out horzAlign, out vertAlign);
            C1.FenleVel.Util.C1TextBase c1text;
            if (this.Document.UseGdiPlusTextRendering)
                c1text = new C1.FenleVel.Util.C1GdiPlusText();
            else
                c1text = new C1.FenleVel.Util.C1Text();
            c1text.Style = RenderObject.Style;
            c1text.HorzAlign = horzAlign;
            c1text.VertAlign = vertAlign;
            c1text.LinesDirection = this.IsLinesVertical ? C1TextBase.LinesDirectionEnum.Vertical
                : C1TextBase.LinesDirectionEnum.Horizontal;
            // A paragraph starts here when the field has no first fragment yet, when this is that
            // first fragment, or when the IsNewParagraph bit was set on a later fragment.
            c1text.IsNewParagraph = this.RenderObject.FirstFragment == null || this.RenderObject.FirstFragment == this
                || this.IsNewParagraph;
            c1text.TextIndent = _leftIndent;
            // True whenever Length holds an explicit count instead of -1, meaning the fragment
            // shows a cut slice rather than the rest of the text; its last line is then justified.
            c1text.ForceJustifyOfLastLine = this._length != c_DefLength;
            // One tab stop per entry in the field's TabPositions, placed from this fragment's
            // _tabPositions array but aligned and filled from the field's definitions, so
            // _tabPositions needs at least as many entries as the field has tabs.
            if (this.RenderObject.HasTabPositions)
            {
                for (int ti = 0; ti < this.RenderObject.TabPositions.Count; ti++)
                {
                    c1text.TabPositions.Add(
                        new C1TextBase.TabPosition(_tabPositions[ti], this.RenderObject.TabPositions[ti].Alignment
                        , this.RenderObject.TabPositions[ti].FillChar));
                }
            }
            string fontName;
            int fontCharset;
            // Check boxes use the WingDings font name and charset held by RenderField; text passes
            // a null font name and int.MinValue as the charset.
            if (this.ContentType == RenderField.ContentTypeEnum.CheckBox)
            {
                fontName = RenderField.s_WingDingsFontName;
                fontCharset = RenderField.s_WingDingsFontCharSet;
            }
            else
            {
                fontName = null;
                fontCharset = int.MinValue;
            }
            // Cuts this fragment's part out of the field's full rendered text. With the text Hello
            // world and FirstCharIndex 6, Length -1 yields world and Length 3 yields wor; an index
            // or length past the end makes Substring throw.
            string text = this.RenderObject.GetRenderedText(this);
            if (this.Length == c_DefLength)
                text = text.Substring(this.FirstCharIndex);
            else
                text = text.Substring(this.FirstCharIndex, this.Length);
            c1text.AddText(this.Document, text, this.RenderObject.Style, fontName, fontCharset
                , this.RenderObject.Hyperlink, drawing);
            return c1text;
        }
        #endregion Private Methods

        #region Overrides
        /// <summary>
        /// Field fragments carry their split state in FieldSplitParams.
        /// </summary>
        protected override SplitParams CreateSplitParams()
        {
            SplitParams p = new FieldSplitParams();
            return p;
        }

        /// <summary>
        /// Computes the content height for a given width: TextUtils for text and check box, the
        /// rendered image for images, RichTextUtils for RTF, zero for empty fields, and the base
        /// rule for other types such as sub-reports.
        /// </summary>
        protected internal override void GetContentAutoHeight(double width, ref double height)
        {
            switch (this.ContentType)
            {
                case RenderField.ContentTypeEnum.Text:
                case RenderField.ContentTypeEnum.CheckBox:
                    height = TextUtils.GetContentAutoHeight(this, width);
                    break;
                case RenderField.ContentTypeEnum.Image:
                    {
                        height = ImageUtils.GetContentAutoHeight(this
                            , this.RenderObject.GetRenderedImage(), width);
                        break;
                    }
                case RenderField.ContentTypeEnum.Rtf:
                    {
                        height = RichTextUtils.GetContentAutoHeight(this, width);
                        break;
                    }
                case RenderField.ContentTypeEnum.Empty:
                    height = 0;
                    break;
                default:
                    base.GetContentAutoHeight(width, ref height);
                    break;
            }
        }

        /// <summary>
        /// Width counterpart of GetContentAutoHeight; RTF has no branch here, so it uses the base
        /// rule, as sub-reports do.
        /// </summary>
        protected internal override void GetContentAutoWidth(double height, ref double width)
        {
            switch (this.ContentType)
            {
                case RenderField.ContentTypeEnum.Text:
                case RenderField.ContentTypeEnum.CheckBox:
                    width = TextUtils.GetContentAutoWidth(this, height);
                    break;
                case RenderField.ContentTypeEnum.Image:
                    {
                        width = ImageUtils.GetContentAutoWidth(this
                            , this.RenderObject.GetRenderedImage(), height);
                        break;
                    }
                case RenderField.ContentTypeEnum.Empty:
                    width = 0;
                    break;
                default:
                    base.GetContentAutoWidth(height, ref width);
                    break;
            }
        }

        /// <summary>
        /// Measures both sides at once for text, check box and image content, and returns zero by
        /// zero for empty fields; RTF and other types use the base rule.
        /// </summary>
        protected internal override void GetContentAutoSize(ref double width, ref double height)
        {
            switch (this.ContentType)
            {
                case RenderField.ContentTypeEnum.Text:
                case RenderField.ContentTypeEnum.CheckBox:
                    TextUtils.GetContentAutoSize(this, ref width, ref height);
                    break;
                case RenderField.ContentTypeEnum.Image:
                    {
                        ImageUtils.GetContentAutoSize(this, this.RenderObject.GetRenderedImage(), ref width, ref height);
                        break;
                    }
                case RenderField.ContentTypeEnum.Empty:
                    width = 0;
                    height = 0;
                    break;
                default:
                    base.GetContentAutoSize(ref width, ref height);
                    break;
            }
        }

        /// <summary>
        /// For sub-reports the area length is calculated as for an area; other content takes the
        /// base calculation.
        /// </summary>
        protected internal override void CalcLength(RefDim dim)
        {
            switch (ContentType)
            {
                case RenderField.ContentTypeEnum.SubReport:
                    AreaUtils.CalcLength(this, dim);
                    break;
                default:
                    base.CalcLength(dim);
                    break;
            }
        }
        /// <summary>
        /// Sub-reports lay out their children as an area. Every other type runs the base layout and
        /// then TextUtils.CheckTextPropsResolved, image and empty content included.
        /// </summary>
        protected override void ResolveChildrenLayout(LengthBase width, LengthBase height)
        {
            switch (ContentType)
            {
                case RenderField.ContentTypeEnum.SubReport:
                    AreaUtils.ResolveChildrenLayout(this, width, height);
                    break;
                default:
                    base.ResolveChildrenLayout(width, height);
                    TextUtils.CheckTextPropsResolved(this);
                    break;
            }
        }
        /// <summary>
        /// Sub-reports add ContentIsEmpty to the base flags. For other types a line slant overrides
        /// everything: the result is just BeginHyperlink, plus SetClipping when the field clips,
        /// and no base flags. Otherwise text and check box ask for GDI drawing unless GDI+ text
        /// rendering is on, images begin a hyperlink, RTF asks for both, and the remaining types
        /// report empty content.
        /// </summary>
        protected override DrawingFlagsEnum GetDrawingFlags(bool renderInputControls)
        {
            switch (ContentType)
            {
                case RenderField.ContentTypeEnum.SubReport:
                    return base.GetDrawingFlags(renderInputControls) | DrawingFlagsEnum.ContentIsEmpty;
                default:
                    {
                        DrawingFlagsEnum flags;
                        if (this.RenderObject.GetLineSlant() != null)
                        {
                            flags = DrawingFlagsEnum.BeginHyperlink;
                            if (this.RenderObject.Clip)
                                flags |= DrawingFlagsEnum.SetClipping;
                            return flags;
                        }
                        else
                            switch (ContentType)
                            {
                                case RenderField.ContentTypeEnum.CheckBox:
                                case RenderField.ContentTypeEnum.Text:
                                    if (!this.Document.UseGdiPlusTextRendering)
                                        return DrawingFlagsEnum.UseGdiDrawing;
                                    return DrawingFlagsEnum.None;
                                case RenderField.ContentTypeEnum.Image:
                                    return DrawingFlagsEnum.BeginHyperlink;
                                case RenderField.ContentTypeEnum.Rtf:
                                    return DrawingFlagsEnum.UseGdiDrawing | DrawingFlagsEnum.BeginHyperlink;
                                default:
                                    return DrawingFlagsEnum.ContentIsEmpty;
                            }
                    }
            }
        }
        /// <summary>
        /// Only text, check box and RTF content draw through the device context; these are the
        /// types for which GetDrawingFlags can return UseGdiDrawing.
        /// </summary>
        private protected override void InternalDraw(GraphicsUtils.GdiDc dc, System.Drawing.Rectangle clipRect, System.Drawing.Rectangle drawRect, bool renderInputControls, bool renderChildren)
        {
            switch (this.ContentType)
            {
                case RenderField.ContentTypeEnum.Text:
                case RenderField.ContentTypeEnum.CheckBox:
                    TextUtils.Draw((RenderFragment)this, dc, clipRect, drawRect);
                    break;
                case RenderField.ContentTypeEnum.Rtf:
                    {
                        RichTextUtils.Draw(this, dc, clipRect, drawRect);
                        break;
                    }
            }
        }
        /// <summary>
        /// Graphics-based drawing. A field that is not a sub-report and has a line slant draws just
        /// that line and returns. Otherwise text and check box go through TextUtils and images
        /// through ImageUtils unless HidePicture is set, while RTF and sub-report content draw
        /// nothing here.
        /// </summary>
        protected override void InternalDraw(Graphics graphics, Rectangle clipRect, Rectangle drawRect, bool renderInputControls, bool renderChildren)
        {
            if (this.ContentType != RenderField.ContentTypeEnum.SubReport)
            {
                LineDef lineDef = RenderObject.GetLineSlant();
                if (lineDef != null)
                {
                    // Pen width in device pixels: the line width is resolved to an absolute length
                    // for this field's style and fragment, then converted using graphics.DpiX. A
                    // result of zero or less draws nothing.
                    int nPen = this.Document.FromRU(this.Document.GetLengthAbsValue((LengthAbs)lineDef.Width.AsUnit, this.RenderObject.Style, this), graphics.DpiX, false);
                    if (nPen <= 0)
                        return;
                    // Down runs from the top-left to the bottom-right corner and Up from the
                    // bottom-left to the top-right; NoSlant draws along the top edge when
                    // FC.G(width, height) holds and along the left edge otherwise.
                    switch (this.RenderObject.LineSlant)
                    {
                        case C1.TalleRen.LineSlantEnum.Down:
                            lineDef.DrawLine(graphics, nPen, drawRect.Left, drawRect.Top, drawRect.Right, drawRect.Bottom);
                            break;
                        case C1.TalleRen.LineSlantEnum.NoSlant:
                            if (FC.G(drawRect.Width, drawRect.Height))
                                lineDef.DrawLine(graphics, nPen, drawRect.Left, drawRect.Top, drawRect.Right, drawRect.Top);
                            else
                                lineDef.DrawLine(graphics, nPen, drawRect.Left, drawRect.Top, drawRect.Left, drawRect.Bottom);
                            break;
                        case C1.TalleRen.LineSlantEnum.Up:
                            lineDef.DrawLine(graphics, nPen, drawRect.Left, drawRect.Bottom, drawRect.Right, drawRect.Top);
                            break;
                    }
                    return;
                }
            }
            switch (this.ContentType)
            {
                case RenderField.ContentTypeEnum.Text:
                case RenderField.ContentTypeEnum.CheckBox:
                    TextUtils.Draw((RenderFragment)this, graphics, clipRect, drawRect);
                    break;
                case RenderField.ContentTypeEnum.Image:
                    if (!this.RenderObject.HidePicture)
                    {
                        // The last argument is true only when a document exists and its EmfType is
                        // EmfOnly.
                        ImageUtils.Draw(this, this.RenderObject.GetRenderedImage()
                            , graphics, clipRect, drawRect, this.Document != null && this.Document.EmfType == EmfType.EmfOnly);
                    }
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// For RTF, RichTextUtils adds its break positions before the base adds its own; other
        /// types use only the base splits.
        /// </summary>
        protected override void GetVertSplits(List<double> splits)
        {
            switch (this.ContentType)
            {
                case RenderField.ContentTypeEnum.Rtf:
                    RichTextUtils.GetVertSplits(this, splits);
                    base.GetVertSplits(splits);
                    break;
                default:
                    base.GetVertSplits(splits);
                    break;
            }
        }
        /// <summary>
        /// Text and check box split vertically by content only when TextUtils.IsSplitVertByContent
        /// allows it. RTF goes to RichTextUtils unless Length is 0, which takes the base path, so a
        /// Length of -1 still counts as content.
        /// </summary>
        protected override bool FindVertSplitPosContent(SplitParams p)
        {
            switch (this.ContentType)
            {
                case RenderField.ContentTypeEnum.Text:
                case RenderField.ContentTypeEnum.CheckBox:
                    if (TextUtils.IsSplitVertByContent(this))
                        return TextUtils.FindVertSplitPosContent(this, p);
                    return base.FindVertSplitPosContent(p);
                case RenderField.ContentTypeEnum.Rtf:
                    {
                        if (this.Length == 0)
                            return base.FindVertSplitPosContent(p);
                        return RichTextUtils.FindVertSplitPosContent(this, p);
                    }
                default:
                    return base.FindVertSplitPosContent(p);
            }
        }
        /// <summary>
        /// Only text and check box can split horizontally by content, and only when
        /// TextUtils.IsSplitHorzByContent allows it; RTF and all other types use the base search.
        /// </summary>
        protected override bool FindHorzSplitPosContent(SplitParams p)
        {
            switch (this.ContentType)
            {
                case RenderField.ContentTypeEnum.Text:
                case RenderField.ContentTypeEnum.CheckBox:
                    if (TextUtils.IsSplitHorzByContent(this))
                        return TextUtils.FindHorzSplitPosContent(this, p);
                    return base.FindHorzSplitPosContent(p);
                default:
                    return base.FindHorzSplitPosContent(p);
            }
        }
        /// <summary>
        /// Splits content into newFragment by type: TextUtils for text-like types, RichTextUtils
        /// for RTF, and the base for everything else.
        /// </summary>
        protected override void SplitHorzContent(RenderFragment newFragment, SplitParams p)
        {
            switch (this.ContentType)
            {
                case RenderField.ContentTypeEnum.Text:
                case RenderField.ContentTypeEnum.CheckBox:
                    TextUtils.SplitHorzContent(this, newFragment, p);
                    break;
                case RenderField.ContentTypeEnum.Rtf:
                    RichTextUtils.SplitHorzContent(this, newFragment, p);
                    break;
                default:
                    base.SplitHorzContent(newFragment, p);
                    break;
            }
        }

        /// <summary>
        /// Vertical counterpart of SplitHorzContent, with the same routing by type.
        /// </summary>
        protected override void SplitVertContent(RenderFragment newFragment, SplitParams p)
        {
            switch (this.ContentType)
            {
                case RenderField.ContentTypeEnum.Text:
                case RenderField.ContentTypeEnum.CheckBox:
                    TextUtils.SplitVertContent(this, newFragment, p);
                    break;
                case RenderField.ContentTypeEnum.Rtf:
                    RichTextUtils.SplitVertContent(this, newFragment, p);
                    break;
                default:
                    base.SplitVertContent(newFragment, p);
                    break;
            }
        }
        #endregion Overrides

        #region Serialization
        /// <summary>
        /// Serialized as attributes with defaults of 0 and -1; -1 in _length is the rest-of-text
        /// marker tested by BuildC1Text and LastCharIndex.
        /// </summary>
        [XmlAttribute("FirstCharIndex")]
        [DefaultValue(c_DefFirstCharIndex)]
        private int _firstCharIndex = c_DefFirstCharIndex;
        internal const int c_DefFirstCharIndex = 0;

        [XmlAttribute("Length")]
        [DefaultValue(c_DefLength)]
        private int _length = c_DefLength;
        internal const int c_DefLength = -1;

        [XmlAttribute("LeftIndent")]
        [DefaultValue(c_DefLeftIdent)]
        private double _leftIndent = c_DefLeftIdent;
        internal const double c_DefLeftIdent = 0.0;

        /// <summary>
        /// Resolved tab stop positions for this fragment, indexed in step with the field's
        /// TabPositions list.
        /// </summary>
        [XmlElement("TabPositions")]
        private double[] _tabPositions;

        #region Internal Properties
        internal int FirstCharIndex
        {
            get
            {
                return _firstCharIndex;
            }
            set
            {
                _firstCharIndex = value;
            }
        }
        internal int Length
        {
            get
            {
                return _length;
            }
            set
            {
                _length = value;
            }
        }
        /// <summary>
        /// Exclusive end of the slice. With an explicit length it is start plus length, e.g. 6 + 3
        /// = 9. With length -1 the slice runs to the end, so the total rendered text or RTF
        /// plain-text length is returned without adding FirstCharIndex, and types other than text,
        /// check box and RTF give 0.
        /// </summary>
        internal int LastCharIndex
        {
            get
            {
                if (_length == c_DefLength)
                    switch (ContentType)
                    {
                        case RenderField.ContentTypeEnum.CheckBox:
                        case RenderField.ContentTypeEnum.Text:
                            return RenderObject.GetRenderedTextLength(this);
                        case RenderField.ContentTypeEnum.Rtf:
                            return RenderObject.GetRenderedRtfPlainLength(this);
                        default:
                            return 0;
                    }
                return _firstCharIndex + _length;
            }
        }
        internal bool IsNewParagraph
        {
            get
            {
                return GetFlag(c_flgIsNewParagraph);
            }
            set
            {
                SetFlag(c_flgIsNewParagraph, value);
            }
        }
        /// <summary>
        /// Bit values 64 and 128 (bits 6 and 7) in the flag word this fragment reads through
        /// GetFlag and SetFlag.
        /// </summary>
        internal const int c_flgIsNewParagraph = 64;

        internal bool IsLinesVertical
        {
            get
            {
                return GetFlag(c_flgIsLinesVertical);
            }
            set
            {
                SetFlag(c_flgIsLinesVertical, value);
            }
        }
        internal const int c_flgIsLinesVertical = 128;
        #endregion Internal Properties
        #endregion Serialization

        #region IRichRenderTextFragment Members
        /// <summary>
        /// Same fields as the IRenderTextFragment members, so text and rich-text helpers share one
        /// slice.
        /// </summary>
        int IRichRenderTextFragment.FirstCharIndex
        {
            get
            {
                return _firstCharIndex;
            }
            set
            {
                _firstCharIndex = value;
            }
        }

        int IRichRenderTextFragment.Length
        {
            get
            {
                return _length;
            }
            set
            {
                _length = value;
            }
        }

        /// <summary>
        /// Base split calls that bypass this class's content-type routing, for use by rich-text
        /// helpers.
        /// </summary>
        void IRichRenderTextFragment.BaseSplitHorzContent(RenderFragment rf, SplitParams p)
        {
            base.SplitHorzContent(rf, p);
        }

        void IRichRenderTextFragment.BaseSplitVertContent(RenderFragment rf, SplitParams p)
        {
            base.SplitVertContent(rf, p);
        }

        /// <summary>
        /// Rich-text object for this fragment, built by the field from this fragment.
        /// </summary>
        C1RichText IRichRenderTextFragment.CreateC1RichText()
        {
            return RenderObject.GetRenderedC1RichText(this);
        }

        #endregion
        #region IAreaFragment Members
        /// <summary>
        /// Give area helpers the base length and layout behaviour without going through this
        /// class's overrides, which would send a sub-report back to AreaUtils.
        /// </summary>
        void IAreaFragment.BaseCalcLength(RefDim dim)
        {
            base.CalcLength(dim);
        }

        void IAreaFragment.BaseResolveChildrenLayout( LengthBase width, LengthBase height)
        {
            base.ResolveChildrenLayout(width, height);
        }
        #endregion
    }
}
