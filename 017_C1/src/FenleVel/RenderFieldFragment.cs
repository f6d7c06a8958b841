/*
 * Lays out, splits and draws one fragment of a RenderField, choosing the handler by the field's
 * content type. Text and CheckBox go to TextUtils, Rtf to RichTextUtils, Image to ImageUtils,
 * SubReport to AreaUtils, and other cases to the RenderFragment base. For text the fragment keeps
 * its own character range, left indent and tab positions, and BuildC1Text uses them to build a
 * C1TextBase for just that slice of the field's rendered text. The explicit interface members let
 * the helper classes read and write that shared state and reach the base implementations directly.
 * On the Graphics draw path a slant line on the field replaces any content drawing.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Security.Permissions;
using System.Xml;
using System.Xml.Serialization;
using System.Diagnostics.CodeAnalysis;

using C1.FenleVel;
using C1.FenleVel.Serialization;
using C1.FenleVel.Scripting;
using C1.TalleRen;
using C1.FenleVel.Util;

namespace C1.FenleVel
{
    /// <summary>
    /// One fragment class serves every content type of a RenderField; each override below checks
    /// ContentType on every call instead of relying on subclasses.
    /// </summary>
    [C1ClassSerialization(true)]
    public class RenderFieldFragment : RenderFragment, IRenderTextFragment, IRichRenderTextFragment, IAreaFragment
    {
        #region ** constructors/destructor

        internal RenderFieldFragment()
            : base()
        {
        }

        internal RenderFieldFragment(RenderObject ro)
            : base(ro)
        {
        }

        #endregion

        #region ** static

        #region DEFAULT VALUES

        /// <summary>
        /// Bit masks kept in the base fragment's flag storage, read and written through
        /// GetFlag/SetFlag by IsNewParagraph and IsLinesVertical below.
        /// </summary>
        internal const int c_flgIsNewParagraph = 0x40;
        internal const int c_flgIsLinesVertical = 0x80;

        internal const int c_DefFirstCharIndex = 0;
        /// <summary>
        /// A length of -1 means the range runs to the end of the rendered text. With text "Hello"
        /// and FirstCharIndex 2, Length -1 selects "llo" while Length 2 selects "ll".
        /// </summary>
        internal const int c_DefLength = -1;
        internal const double c_DefLeftIdent = 0;

        #endregion

        #endregion

        #region ** fields

        /// <summary>
        /// The DefaultValue on each serialized field matches its initializer, so a fragment whose
        /// range was never narrowed has the defaults.
        /// </summary>
        [XmlAttribute("FirstCharIndex"), DefaultValue(c_DefFirstCharIndex)]
        int _firstCharIndex = c_DefFirstCharIndex;
        [XmlAttribute("Length"), DefaultValue(c_DefLength)]
        int _length = c_DefLength;
        [XmlAttribute("LeftIndent"), DefaultValue(c_DefLeftIdent)]
        double _leftIndent = c_DefLeftIdent;
        /// <summary>
        /// Per-fragment tab stop positions. BuildC1Text indexes them in step with
        /// RenderObject.TabPositions, so when the field has tab positions this array must hold at
        /// least that many entries.
        /// </summary>
        [XmlElement("TabPositions")]
        double[] _tabPositions;

        #endregion

        #region ** object model

        /// <summary>
        /// Returns null for any content type other than Text or CheckBox, so callers must handle
        /// null. Otherwise it builds a text object holding only this fragment's character range,
        /// with the field's style, the fragment's alignment, indent and tab stops. The drawing
        /// argument is passed through unchanged to AddText.
        /// </summary>
        C1.FenleVel.Util.C1TextBase BuildC1Text(bool drawing)
        {
            // build text, taking into account char range
            if (ContentType != RenderField.ContentTypeEnum.Text &&
                ContentType != RenderField.ContentTypeEnum.CheckBox)
                return null;

            // get text lines alignment
            AlignVertEnum vAlign;
            AlignHorzEnum hAlign;

            // Alignment is resolved for this fragment, not read straight from the style.
            RenderObject.GetRenderedTextAlignment(this, out hAlign, out vAlign);

            // create and initialize C1Text object
            C1.FenleVel.Util.C1TextBase t;
            // The GDI+ or GDI text class is chosen by the same document setting that
            // GetDrawingFlags uses to decide whether to request UseGdiDrawing.
            if (Document.UseGdiPlusTextRendering)
                t = new C1.FenleVel.Util.C1GdiPlusText();
            else
                t = new C1.FenleVel.Util.C1Text();
            t.Style = RenderObject.Style;
            t.Context = this;
            t.HorzAlign = hAlign;
            t.VertAlign = vAlign;
            t.LinesDirection = (IsLinesVertical) ? C1.FenleVel.Util.C1TextBase.LinesDirectionEnum.Vertical : C1.FenleVel.Util.C1TextBase.LinesDirectionEnum.Horizontal;
            // A paragraph starts here if the field has no first fragment, this is that first
            // fragment, or the flag was set on this fragment. The object casts force a reference
            // comparison.
            t.IsNewParagraph = RenderObject.FirstFragment == null || (object)RenderObject.FirstFragment == (object)this || IsNewParagraph;
            t.TextIndent = _leftIndent;
            // Set only when the fragment has an explicit length, that is, a cut range. A fragment
            // running to the end of the text (Length -1) leaves it off.
            t.ForceJustifyOfLastLine = (_length != c_DefLength);

            if (RenderObject.HasTabPositions)
            {
                // Alignment and fill character come from the field's tab definitions, and the
                // position comes from this fragment's own array at the same index.
                for (int i = 0; i < RenderObject.TabPositions.Count; ++i)
                    t.TabPositions.Add(new C1.FenleVel.Util.C1TextBase.TabPosition(
                        _tabPositions[i],
                        (AlignHorzEnum)RenderObject.TabPositions[i].Alignment,
                        RenderObject.TabPositions[i].FillChar));
            }

            // correct font name and char set for checkbox controls
            string fontName;
            int fontCharSet;
            // Checkbox content is rendered with the field's WingDings font name and character set.
            // Plain text passes null and int.MinValue instead.
            if (ContentType == RenderField.ContentTypeEnum.CheckBox)
            {
                fontName = RenderField.s_WingDingsFontName;
                fontCharSet = RenderField.s_WingDingsFontCharSet;
            }
            else
            {
                fontName = null;
                fontCharSet = int.MinValue;
            }

            // get text with processed input controls
            string text = RenderObject.GetRenderedText(this);

            // FirstCharIndex must be within the rendered text, and with an explicit Length the
            // range must fit. Otherwise Substring throws ArgumentOutOfRangeException.
            if (Length == c_DefLength)
                text = text.Substring(FirstCharIndex);
            else
                text = text.Substring(FirstCharIndex, Length);

            // The link target is resolved for this fragment and passed together with the field's
            // own Hyperlink.
            C1LinkTarget hyperlink = RenderObject.GetLinkTarget(this);

            // add text lines
            t.AddText(Document, text, RenderObject.Style, fontName, fontCharSet, RenderObject.Hyperlink, hyperlink, drawing);

            return t;
        }

        #endregion

        #region ** overrides

        /// <summary>
        /// Gives the split search a FieldSplitParams, so the split helpers receive field-specific
        /// parameters.
        /// </summary>
        protected override SplitParams CreateSplitParams()
        {
            return new FieldSplitParams();
        }

        /// <summary>
        /// Empty content is forced to zero height. Rtf has its own height measurement, but the
        /// width and size methods below have no Rtf case and fall back to the base.
        /// </summary>
        protected internal override void GetContentAutoHeight(double width, ref double height)
        {
            switch (ContentType)
            {
                case RenderField.ContentTypeEnum.Empty:
                    height = 0;
                    break;

                case RenderField.ContentTypeEnum.Text:
                case RenderField.ContentTypeEnum.CheckBox:
                    height = TextUtils.GetContentAutoHeight(this, width);
                    break;

                case RenderField.ContentTypeEnum.Image:
                    height = ImageUtils.GetContentAutoHeight(this, RenderObject.GetRenderedImage(), width);
                    break;

                case RenderField.ContentTypeEnum.Rtf:
                    height = RichTextUtils.GetContentAutoHeight(this, width);
                    break;

                default:
                    base.GetContentAutoHeight(width, ref height);
                    break;
            }
        }

        /// <summary>
        /// Empty gives zero width. Text, CheckBox and Image measure their content, and Rtf and
        /// other types use the base result.
        /// </summary>
        protected internal override void GetContentAutoWidth(double height, ref double width)
        {
            switch (ContentType)
            {
                case RenderField.ContentTypeEnum.Empty:
                    width = 0;
                    break;

                case RenderField.ContentTypeEnum.Text:
                case RenderField.ContentTypeEnum.CheckBox:
                    width = TextUtils.GetContentAutoWidth(this, height);
                    break;

                case RenderField.ContentTypeEnum.Image:
                    width = ImageUtils.GetContentAutoWidth(this, RenderObject.GetRenderedImage(), height);
                    break;

                default:
                    base.GetContentAutoWidth(height, ref width);
                    break;
            }
        }

        /// <summary>
        /// Both dimensions are set together, so an Empty field collapses to 0 by 0 regardless of
        /// the values passed in.
        /// </summary>
        protected internal override void GetContentAutoSize(ref double width, ref double height)
        {
            switch (ContentType)
            {
                case RenderField.ContentTypeEnum.Empty:
                    width = 0;
                    height = 0;
                    break;

                case RenderField.ContentTypeEnum.Text:
                case RenderField.ContentTypeEnum.CheckBox:
                    TextUtils.GetContentAutoSize(this, ref width, ref height);
                    break;

                case RenderField.ContentTypeEnum.Image:
                    ImageUtils.GetContentAutoSize(this, RenderObject.GetRenderedImage(), ref width, ref height);
                    break;

                default:
                    base.GetContentAutoSize(ref width, ref height);
                    break;
            }
        }

        /// <summary>
        /// Only SubReport content measures through AreaUtils, which can call back into the base
        /// through IAreaFragment.BaseCalcLength.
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
        /// For non-subreport content the base layout runs first, and only then are the text
        /// properties checked, so the check sees the resolved layout.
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
        /// SubReport keeps the base flags and adds ContentIsEmpty. A slant line asks only for
        /// BeginHyperlink, with no GDI drawing, because the Graphics overload draws the line. Text
        /// requests GDI drawing only when GDI+ text rendering is off, Rtf always requests it, and
        /// Empty or unknown types report ContentIsEmpty.
        /// </summary>
        protected override DrawingFlagsEnum GetDrawingFlags(bool renderInputControls)
        {
            if (ContentType == RenderField.ContentTypeEnum.SubReport)
                return base.GetDrawingFlags(renderInputControls) | DrawingFlagsEnum.ContentIsEmpty;

            if (RenderObject.GetLineSlant() != null)
                return DrawingFlagsEnum.BeginHyperlink;

            switch (ContentType)
            {
                case RenderField.ContentTypeEnum.Text:
                case RenderField.ContentTypeEnum.CheckBox:
                    return (Document.UseGdiPlusTextRendering) ? DrawingFlagsEnum.None : DrawingFlagsEnum.UseGdiDrawing;

                case RenderField.ContentTypeEnum.Image:
                    return DrawingFlagsEnum.BeginHyperlink;

                case RenderField.ContentTypeEnum.Rtf:
                    return DrawingFlagsEnum.UseGdiDrawing | DrawingFlagsEnum.BeginHyperlink;

                default:
                    return DrawingFlagsEnum.ContentIsEmpty;
            }
        }

        /// <summary>
        /// The GDI device-context path draws only text, checkbox and Rtf content. Images and slant
        /// lines are drawn by the Graphics overload.
        /// </summary>
        protected override void InternalDraw(GraphicsUtils.GdiDc dc, Rectangle clipRect, Rectangle drawRect, bool renderInputControls, bool renderChildren, bool writeMetafileComments)
        {
            switch (ContentType)
            {
                case RenderField.ContentTypeEnum.Text:
                case RenderField.ContentTypeEnum.CheckBox:
                    TextUtils.Draw(this, dc, clipRect, drawRect, writeMetafileComments);
                    break;

                case RenderField.ContentTypeEnum.Rtf:
                    RichTextUtils.Draw(this, dc, clipRect, drawRect);
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// A slant line on a non-subreport field is drawn instead of the content, and the method
        /// returns early. Otherwise text, checkbox and visible images are drawn. Rtf and other
        /// types draw nothing here.
        /// </summary>
        protected override void InternalDraw(Graphics graphics, Rectangle clipRect, Rectangle drawRect, bool renderInputControls, bool renderChildren, bool writeMetafileComments)
        {
            if (ContentType != RenderField.ContentTypeEnum.SubReport)
            {
                LineDef slantLine = RenderObject.GetLineSlant();
                if (slantLine != null)
                {
                    // The line width is resolved against the field's style, then converted to
                    // device pixels using the horizontal resolution of the target graphics.
                    int width = Document.FromRU(
                        Document.GetLengthAbsValue(slantLine.Width.AsUnit, RenderObject.Style, this),
                        graphics.DpiX, false);

                    // If the width comes out as zero or less, no line is drawn, but the method
                    // still returns below, so the content stays undrawn.
                    if (width > 0)
                    {
                        switch (RenderObject.LineSlant)
                        {
                            // Down runs from the top-left corner to the bottom-right corner of the
                            // draw rectangle.
                            case LineSlantEnum.Down:
                                slantLine.DrawLine(graphics, width,
                                    drawRect.Left,
                                    drawRect.Top,
                                    drawRect.Right,
                                    drawRect.Bottom);

                                break;

                            case LineSlantEnum.NoSlant:
                                // NoSlant draws either a horizontal line along the top edge or a
                                // vertical line down the left edge, chosen by the FC.G test on the
                                // rectangle's width and height.
                                if (FC.G(drawRect.Width, drawRect.Height))
                                    slantLine.DrawLine(graphics, width,
                                        drawRect.Left,
                                        drawRect.Top,
                                        drawRect.Right,
                                        drawRect.Top);
                                else
                                    slantLine.DrawLine(graphics, width,
                                        drawRect.Left,
                                        drawRect.Top,
                                        drawRect.Left,
                                        drawRect.Bottom);
                                break;

                            // Up runs from the bottom-left corner to the top-right corner.
                            case LineSlantEnum.Up:
                                slantLine.DrawLine(graphics, width,
                                    drawRect.Left,
                                    drawRect.Bottom,
                                    drawRect.Right,
                                    drawRect.Top);
                                break;
                        }
                    }

                    return;
                }
            }

            switch (ContentType)
            {
                case RenderField.ContentTypeEnum.Text:
                case RenderField.ContentTypeEnum.CheckBox:
                    TextUtils.Draw(this, graphics, clipRect, drawRect, writeMetafileComments);
                    break;

                case RenderField.ContentTypeEnum.Image:
                    // HidePicture suppresses the image but not the rest of the fragment. The last
                    // argument is true only when a document exists and its EmfType is EmfOnly.
                    if (!RenderObject.HidePicture)
                    {
                        ImageUtils.Draw(
                            this,
                            RenderObject.GetRenderedImage(),
                            graphics,
                            clipRect, drawRect,
                            Document != null && Document.EmfType == System.Drawing.Imaging.EmfType.EmfOnly);
                    }

                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// For Rtf the rich-text split positions are added first, then the base appends its own to
        /// the same list.
        /// </summary>
        protected override void GetVertSplits(List<double> splits)
        {
            switch (ContentType)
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
        /// Text splits inside its content only when TextUtils allows it, otherwise the fragment is
        /// treated as a block. An Rtf fragment with an explicit empty range (Length 0) uses the
        /// base search, while Length -1 still goes to RichTextUtils.
        /// </summary>
        protected override bool FindVertSplitPosContent(SplitParams p)
        {
            switch (ContentType)
            {
                case RenderField.ContentTypeEnum.Text:
                case RenderField.ContentTypeEnum.CheckBox:
                    if (TextUtils.IsSplitVertByContent(this))
                        return TextUtils.FindVertSplitPosContent(this, p);
                    else
                        return base.FindVertSplitPosContent(p);

                case RenderField.ContentTypeEnum.Rtf:
                    if (this.Length == 0)
                        return base.FindVertSplitPosContent(p);
                    else
                        return RichTextUtils.FindVertSplitPosContent(this, p);

                default:
                    return base.FindVertSplitPosContent(p);
            }
        }

        /// <summary>
        /// Only Text and CheckBox can split horizontally by content. Rtf and other types use the
        /// base search here, although Rtf does have its own horizontal split below.
        /// </summary>
        protected override bool FindHorzSplitPosContent(SplitParams p)
        {
            switch (ContentType)
            {
                case RenderField.ContentTypeEnum.Text:
                case RenderField.ContentTypeEnum.CheckBox:
                    if (TextUtils.IsSplitHorzByContent(this))
                        return TextUtils.FindHorzSplitPosContent(this, p);
                    else
                        return base.FindHorzSplitPosContent(p);

                default:
                    return base.FindHorzSplitPosContent(p);
            }
        }

        /// <summary>
        /// Moves part of the content into newFragment. The helpers can reach the base behavior
        /// through BaseSplitHorzContent, because calling this override again would dispatch back to
        /// them.
        /// </summary>
        protected override void SplitHorzContent(RenderFragment newFragment, SplitParams p)
        {
            switch (ContentType)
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
        /// Same dispatch as the horizontal split. The helpers use BaseSplitVertContent to reach the
        /// base without re-entering this override.
        /// </summary>
        protected override void SplitVertContent(RenderFragment newFragment, SplitParams p)
        {
            switch (ContentType)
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

        /// <summary>
        /// Read from the owning field on every access, so the fragment keeps no copy of the content
        /// type.
        /// </summary>
        internal RenderField.ContentTypeEnum ContentType
        {
            get { return RenderObject.ContentType; }
        }

        #endregion

        #region ** render object accessor

        /// <summary>
        /// Hides the base property with a typed view. The cast throws InvalidCastException if the
        /// owner is not a RenderField.
        /// </summary>
        new public C1.FenleVel.RenderField RenderObject
        {
            get { return (C1.FenleVel.RenderField)base.RenderObject; }
        }

        #endregion

        #region ** our properties

        internal int FirstCharIndex
        {
            get { return _firstCharIndex; }
            set { _firstCharIndex = value; }
        }
        internal int Length
        {
            get { return _length; }
            set { _length = value; }
        }
        /// <summary>
        /// The exclusive end of the range. With Length -1 it is the full rendered length (text or
        /// Rtf plain text) and 0 for other types. With an explicit range, FirstCharIndex 3 and
        /// Length 4 give 7.
        /// </summary>
        internal int LastCharIndex
        {
            get
            {
                if (_length == c_DefLength)
                {
                    switch (ContentType)
                    {
                        case RenderField.ContentTypeEnum.Text:
                        case RenderField.ContentTypeEnum.CheckBox:
                            return RenderObject.GetRenderedTextLength(this);

                        case RenderField.ContentTypeEnum.Rtf:
                            return RenderObject.GetRenderedRtfPlainLength(this);

                        default:
                            return 0;
                    }
                }
                else
                {
                    return _firstCharIndex + _length;
                }
            }
        }
        /// <summary>
        /// Stored in the base flag bits rather than a field, so it is kept alongside the other
        /// fragment flags.
        /// </summary>
        internal bool IsNewParagraph
        {
            get { return GetFlag(c_flgIsNewParagraph); }
            set { SetFlag(c_flgIsNewParagraph, value); }
        }
        internal bool IsLinesVertical
        {
            get { return GetFlag(c_flgIsLinesVertical); }
            set { SetFlag(c_flgIsLinesVertical, value); }
        }

        #endregion

        #region ** IRenderTextFragment

        /// <summary>
        /// Always false for a field fragment. Line direction is carried separately by
        /// IsLinesVertical.
        /// </summary>
        bool IRenderTextFragment.VerticalText
        {
            get { return false; }
        }
        /// <summary>
        /// These interface members read and write the same fields as the internal properties, so
        /// range changes made by TextUtils are the ones BuildC1Text uses.
        /// </summary>
        int IRenderTextFragment.FirstCharIndex
        {
            get { return _firstCharIndex; }
            set { _firstCharIndex = value; }
        }
        int IRenderTextFragment.Length
        {
            get { return _length; }
            set { _length = value; }
        }
        bool IRenderTextFragment.IsLinesVertical
        {
            get { return IsLinesVertical; }
            set { IsLinesVertical = value; }
        }
        bool IRenderTextFragment.IsNewParagraph
        {
            get { return IsNewParagraph; }
            set { IsNewParagraph = value; }
        }
        double IRenderTextFragment.LeftIndent
        {
            get { return _leftIndent; }
            set { _leftIndent = value; }
        }
        /// <summary>
        /// Returns and stores the array reference itself, so the helper and this fragment share one
        /// array.
        /// </summary>
        double[] IRenderTextFragment.TabPositions
        {
            get { return _tabPositions; }
            set { _tabPositions = value; }
        }
        /// <summary>
        /// Runs the RenderFragment split directly, bypassing this class's content-type dispatch.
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
        /// Lets TextUtils obtain the text object for measuring or drawing, with the same null
        /// result for non-text content.
        /// </summary>
        C1.FenleVel.Util.C1TextBase IRenderTextFragment.BuildC1Text(bool drawing)
        {
            return BuildC1Text(drawing);
        }

        #endregion

        #region ** IRichRenderTextFragment

        /// <summary>
        /// Shares the same range fields as IRenderTextFragment, so Rtf splitting and text splitting
        /// adjust one range.
        /// </summary>
        int IRichRenderTextFragment.FirstCharIndex
        {
            get { return _firstCharIndex; }
            set { _firstCharIndex = value; }
        }
        int IRichRenderTextFragment.Length
        {
            get { return _length; }
            set { _length = value; }
        }
        void IRichRenderTextFragment.BaseSplitHorzContent(RenderFragment rf, SplitParams p)
        {
            base.SplitHorzContent(rf, p);
        }
        void IRichRenderTextFragment.BaseSplitVertContent(RenderFragment rf, SplitParams p)
        {
            base.SplitVertContent(rf, p);
        }
        /// <summary>
        /// Rich text is produced by the field for this fragment, so the field can apply the
        /// fragment's range.
        /// </summary>
        C1RichText IRichRenderTextFragment.CreateC1RichText()
        {
            return RenderObject.GetRenderedC1RichText(this);
        }

        #endregion

        #region ** IAreaFragment

        /// <summary>
        /// Give AreaUtils the base measuring and layout for subreport content without re-entering
        /// the overrides above.
        /// </summary>
        void IAreaFragment.BaseCalcLength(RefDim dim)
        {
            base.CalcLength(dim);
        }
        void IAreaFragment.BaseResolveChildrenLayout(LengthBase width, LengthBase height)
        {
            base.ResolveChildrenLayout(width, height);
        }

        #endregion
    }
}
