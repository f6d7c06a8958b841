using System;
using C1.Xaml.Document.Util;
using Windows.Foundation;
using System.ComponentModel;

namespace C1.Xaml.Document
{
    /// <summary>
    /// The base class for text-showing fragments (for instace - <see cref="RenderParagraphFragment"/>).
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public abstract class RenderTextFragment : RenderFragment
    {
        private const int c_DefFirstCharIndex = 0;
        /// <summary>
        /// A Length of -1 means the fragment covers all text from FirstCharIndex to the end.
        /// </summary>
        private const int c_DefLength = -1;

        private int _firstCharIndex;
        private int _length = c_DefLength;

        /// <summary>
        /// Creates a new instance of <see cref="RenderTextFragment"/>.
        /// </summary>
        /// <param name="renderObject">The <see cref="RenderObject"/> that produced this fragment.</param>
        public RenderTextFragment(RenderTextBase renderObject) : base(renderObject)
        {
        }

        /// <summary>
        /// Gets or sets whether the fragment's lines are vertical (null until a layout has told): the report
        /// engine keeps here what the layout it split the fragment's text with found.
        /// </summary>
        public bool? VerticalLines { get; set; }

        /// <summary>
        /// Fills a reusable layout (C1TextMeasurementContextExt.TextLayout) with this fragment's text, as
        /// <see cref="CreateTextLayout"/> lays it out, within a width and height in pixels (none where null), and
        /// with the options of the fragment's style (its text indent given in <paramref name="units"/>); the layout's
        /// MeasureAutoSize then measures it (written from the report engine's callers, which split and size text).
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
            layout.TextIndent = context.ToPixelsX(style.TextIndent, units);
            layout.GdiCompatible = Document != null && Document.CompatibilityOptions.UseGdiCompatibleTextLayout;
            layout.SetSource((w, h) => CreateTextLayout(context, w, h, hm, measureOnly, layout.GdiCompatible));
        }

        /// <summary>
        /// Prepares the fragment for the selection between the specified points.
        /// </summary>
        /// <param name="tsc">The source.</param>
        internal void BuildSelection(IC1TextSelectionContext tsc)
        {
            var tmc = tsc.TextMeasurementContext;
            // The layout is measure-only, with no highlighting, and is disposed right after the
            // selection is built.
            var tl = CreateTextLayout(tmc, tsc.FragmentSizePx.Width, tsc.FragmentSizePx.Height, null, true, Document.CompatibilityOptions.UseGdiCompatibleTextLayout);
            if (tl != null)
            {
                tl.BuildSelection(tsc);
                tl.Dispose();
            }
        }

        internal Rect GetTextPositionBounds(IC1TextMeasurementContext textMeasurementContext, int textPosition, bool isTrailingHit)
        {
            var units = Document.MeasurementUnits;
            var rc = GetContentBounds();
            using (var tl = CreateTextLayout(textMeasurementContext, textMeasurementContext.ToPixelsX(rc.Width, units), textMeasurementContext.ToPixelsY(rc.Height, units), null, true, Document.CompatibilityOptions.UseGdiCompatibleTextLayout))
            {
                // The character rectangle is returned in document units, relative to the
                // fragment's content area.
                var r = textMeasurementContext.FromPixels(tl.HitTestTextPosition(textPosition, isTrailingHit), units);
                return r;
            }
        }

        internal BeldaTorTextPosition GetNearestTextPosition(Point ptPage, double xOffs, double yOffs)
        {
            var rc = GetContentBounds();
            // An empty area or a fragment without text gives null, so no layout is created and
            // callers must handle a missing position.
            if (rc.Width <= 0 || rc.Height <= 0 || !HasText())
                return null;
            var units = Document.MeasurementUnits;
            rc.X += xOffs;
            rc.Y += yOffs;
            using (var tmc = new C1DXTextMeasurementContext())
            {
                // The layout works in pixels, so the content rectangle and the point are converted
                // first, and the point is made relative to the content's top-left corner.
                var prc = tmc.ToPixels(rc, units);
                var ptp = tmc.ToPixels(ptPage, units);

                using (var tl = CreateTextLayout(tmc, prc.Width, prc.Height, null, true, Document.CompatibilityOptions.UseGdiCompatibleTextLayout))
                {
                    var htInfo = tl.HitTest(ptp.X - prc.X, ptp.Y - prc.Y);
                    var rcSymbol = new Rect();
                    rcSymbol.Y = tmc.FromPixelsY(htInfo.Bounds.Y, units);
                    rcSymbol.Height = tmc.FromPixelsY(htInfo.Bounds.Height, units);
                    // A trailing hit puts the caret on the character's right edge, and a leading
                    // hit puts it on the left edge.
                    if (htInfo.IsTrailingHit)
                        rcSymbol.X = tmc.FromPixelsX(htInfo.Bounds.Right, units);
                    else
                        rcSymbol.X = tmc.FromPixelsX(htInfo.Bounds.Left, units);
                    return new C1TextFragmentTextPosition(this, htInfo.TextPosition, rcSymbol);
                }
            }
        }

        /// <summary>
        /// Performs an actual hit test.
        /// </summary>
        /// <param name="hti">The result of hit testing.</param>
        /// <param name="ptPage">The point.</param>
        /// <param name="clipRectPage">The bounds of the "visibility" (in pixels in the page space coordinates).</param>
        /// <param name="xOffs">The x offset to be applied.</param>
        /// <param name="yOffs">The y offset to be applied.</param>
        protected internal override void CalcHitTest(HitTestInfo hti, Point ptPage, Rect clipRectPage, double xOffs, double yOffs)
        {
            if (HasText())
            {
                var rc = GetContentBounds();
                rc.X += xOffs;
                rc.Y += yOffs;
                var rcNew = clipRectPage;
                rcNew.Intersect(rc);
                // The text is hit-tested only when the point lies in both the visible clip and the
                // content; otherwise the base hit test runs.
                if (rcNew.Contains(ptPage))
                {
                    var units = Document.MeasurementUnits;
                    using (var tmc = new C1DXTextMeasurementContext())
                    {
                        var prcNew = tmc.ToPixels(rc, units);
                        var pptPage = tmc.ToPixels(ptPage, units);
                        using (var tl = CreateTextLayout(tmc, prcNew.Width, prcNew.Height, null, true, Document.CompatibilityOptions.UseGdiCompatibleTextLayout))
                        {
                            var htInfo = tl.HitTest(pptPage.X - prcNew.X, pptPage.Y - prcNew.Y);
                            hti.IsInsideText = htInfo.IsInside;
                            var rcSymbol = new Rect();
                            rcSymbol.Y = tmc.FromPixelsY(htInfo.Bounds.Y, units);
                            rcSymbol.Height = tmc.FromPixelsY(htInfo.Bounds.Height, units);
                            if (htInfo.IsTrailingHit)
                                rcSymbol.X = tmc.FromPixelsX(htInfo.Bounds.Right, units);
                            else
                                rcSymbol.X = tmc.FromPixelsX(htInfo.Bounds.Left, units);
                            // The caret position is recorded even when the point falls between
                            // characters, but link and tooltip lookup per piece happens only for
                            // hits inside the text.
                            hti.TextPosition = new C1TextFragmentTextPosition(this, htInfo.TextPosition, rcSymbol); 
                            // The fragment's own link is set first as a default that the
                            // text-specific hit test may replace.
                            hti.Hyperlink = RenderObject.Hyperlink;
                            if (hti.IsInsideText)
                                CalcHitTest(hti, htInfo);
                        }
                    }
                    return;
                }
            }
            base.CalcHitTest(hti, ptPage, clipRectPage, xOffs, yOffs);
        }

        /// <summary>
        /// Creates a text layout.
        /// </summary>
        /// <param name="context">The <see cref="IC1TextMeasurementContext"/> providing text measuring.</param>
        /// <param name="widthPx">The desirable width for <see cref="C1TextLayout"/> in pixels.</param>
        /// <param name="heightPx">The desirable height for <see cref="C1TextLayout"/> in pixels.</param>
        /// <param name="hm">The text highlighting manager.</param>
        /// <param name="measureOnly">Determines whether the result is used for drawing or for measuring only.</param>
        /// <param name="gdiCompatible">Use compatible-with-GDI text layout.</param>
        /// <returns>The <see cref="C1TextLayout"/>.</returns>
        protected internal abstract C1TextLayout CreateTextLayout(IC1TextMeasurementContext context, double widthPx, double heightPx, IC1HighlightingManager hm, bool measureOnly, bool gdiCompatible);

        /// <summary>
        /// Performs text-specific hit testing.
        /// </summary>
        /// <param name="hti">The result of hit testing.</param>
        /// <param name="tlht">The result of text layout hit testing.</param>
        protected abstract void CalcHitTest(HitTestInfo hti, C1TextLayout.HitTestInfo tlht);

        /// <summary>
        /// Performs an actual drawing of the fragment.
        /// </summary>
        /// <param name="graphics">The <see cref="C1Graphics"/>.</param>
        /// <param name="fdp">Contains draw parameters.</param>
        protected override void DrawContent(C1Graphics graphics, ref FragmentDrawParams fdp)
        {
            if(fdp.ContentBoundsPx.IsEmpty)
                return;
            var tl = CreateTextLayout(graphics, fdp.ContentBoundsPx.Width, fdp.ContentBoundsPx.Height, fdp.HighlightingManager, false, Document.CompatibilityOptions.UseGdiCompatibleTextLayout);
            if (tl == null)
                return;
            using (tl)
            {
                var measure = tl.Measure();
                C1Graphics.Clip oldClip = null;
                // A clip is set only when the measured text is larger than the content bounds, so
                // text that fits avoids the extra clip work.
                if (FC.G(measure.Width, fdp.ContentBoundsPx.Width) || FC.G(measure.Height, fdp.ContentBoundsPx.Height))
                    oldClip = graphics.SetClip(fdp.ContentBoundsPx);
                tl.Draw(graphics, fdp.ContentBoundsPx.Left, fdp.ContentBoundsPx.Top);
                oldClip?.Dispose();
            }
        }

        /// <summary>
        /// Determines whether the fragment contains text.
        /// </summary>
        /// <returns>The value.</returns>
        public abstract bool HasText();

        /// <summary>
        /// Assigns the specified fragment to this one.
        /// </summary>
        /// <param name="source">The source fragment.</param>
        public override void AssignFrom(RenderFragment source)
        {
            base.AssignFrom(source);
            var trf = source as RenderTextFragment;
            if (trf != null)
            {
                // The character range is copied along with the base state, so a copy covers the
                // same slice of text.
                _firstCharIndex = trf._firstCharIndex;
                _length = trf._length;
            }
        }

        /// <summary>
        /// Gets the text contained by this fragment.
        /// </summary>
        /// <returns>The text.</returns>
        public abstract string GetText();

        /// <summary>
        /// Gets the render object.
        /// </summary>
        public new RenderTextBase RenderObject
        {
            get { return (RenderTextBase)base.RenderObject; }
        }

        /// <summary>
        /// Gets or sets the index of the first character represented by the current fragment in the text.
        /// </summary>
        public int FirstCharIndex
        {
            get { return _firstCharIndex; }
            set { _firstCharIndex = value; }
        }

        /// <summary>
        /// Gets or sets the length of text fragment in characters.
        /// </summary>
        public int Length
        {
            get { return _length; }
            set { _length = value; }
        }
    }
}
