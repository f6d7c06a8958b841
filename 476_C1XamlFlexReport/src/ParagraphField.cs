using System;

#if WINFORMS
using C1.Win.BeldaTor.Util;
using C1.Win.BeldaTor;
#else
using C1.Xaml.Document.Util;
using C1.Xaml.Document;
#endif

using System.ComponentModel;
using System.Linq;
#if WINFORMS
using C1.Win.FlexReport.Rendering;
#else
using C1.Xaml.FlexReport.Rendering;
#endif

#if WINFORMS
using C1.Win.BeldaTor.Serialization;
#else
using C1.Xaml.Document.Serialization;
#endif

#if WINFORMS
namespace C1.Win.FlexReport
#else
namespace C1.Xaml.FlexReport
#endif
{
    /// <summary>
    /// Represents a field in the BraneLia control that is used to display paragraph items, such as the <see cref="ParagraphText"/>.
    /// </summary>
    public class ParagraphField : TextFieldBase
    {
        #region Static Fields

        private static readonly PropsTable s_PropsTable = new PropsTable();

        private class PropsTable : PropsTable<ParagraphField>
        {
            private const string c_Content = "Content";

            public PropsTable()
            {
                RegisterProp(
                    c_Content,
                    (w, o) =>
                    {
                        // An empty collection writes no Content entry at all, so only fields with
                        // items carry one.
                        if (o._content.Count > 0)
                        {
                            w.WriteCollection(c_Content, o._content, false, false, false, true);
                        }
                    },
                    (r, o) => { r.ReadCollection(o._content, null); });
            }
        }

        #endregion

        #region Fields

        private ParagraphItemCollection _content;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ParagraphField"/> class.
        /// </summary>
        public ParagraphField()
        {
            _content = new ParagraphItemCollection(this);
        }

        #endregion

        #region Overrides

        internal override IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }

        /// <summary>
        /// Each text item is given the new color and its cached style is reset, so the field color
        /// reaches pieces already built.
        /// </summary>
#if WINFORMS
        internal override void SetForeColor(System.Drawing.Color value)
#else
        internal override void SetForeColor(Windows.UI.Color value)
#endif
        {
            foreach (var item in Content)
            {
                var pt = item as ParagraphText;
                if (pt != null)
                {
                    pt.SetForeColor(value);
                    pt.ResetStyle();
                }
            }

            base.SetForeColor(value);
        }

        /// <summary>
        /// Text items drop their own font and cached style, so a font change on the field is picked
        /// up by every piece.
        /// </summary>
        internal override void FontChanged(object sender, PropertyChangedEventArgs e)
        {
            foreach (var item in Content)
            {
                var pt = item as ParagraphText;
                if (pt != null)
                {
                    pt.Font.Reset();
                    pt.ResetStyle();
                }
            }

            base.FontChanged(sender, e);
        }

        internal override void BeforeRender()
        {
            // The field prepares itself before its items, and after rendering the same order
            // holds.
            base.BeforeRender();

            foreach (var item in Content)
            {
                item.BeforeRender();
            }
        }

        internal override void AfterRender()
        {
            base.AfterRender();

            foreach (var item in Content)
            {
                item.AfterRender();
            }
        }

        internal override void ResetState()
        {
            base.ResetState();

            foreach (var item in _content)
            {
                item.ResetState();
            }
        }

        /// <summary>
        /// Creates a new instance of the field, excluding all content from the new field.
        /// </summary>
        /// <returns>Returns a new field.</returns>
        protected internal override ReportObject CreateSame()
        {
            return new ParagraphField();
        }

        /// <summary>
        /// Builds the shared field style from the field's own key plus the alignment mapped from
        /// Align.
        /// </summary>
        private void InitStyle()
        {
            var key = new TextStyleKeyBase();
            BuildStyleKey(key);

            Utils.FieldAlignEnumToDocAlign(Align, null, out key.HorzAlign, out key.VertAlign);

            m_StyleCache.BuildStyle(key);
        }

        internal override FieldBrickBase InternalBuildBrick(SubSectionBrick subSectionBrick)
        {
            // A RenderParagraph and its fragment are created together and added to the
            // sub-section's object and fragment trees together, keeping both trees parallel.
            var brk = new TextBrick(this);
            var trgt = new RenderParagraph();
            var trgtFrag = new RenderParagraphFragment(trgt);

            brk.RenderObject = trgt;
            brk.RenderFragment = trgtFrag;

            subSectionBrick.RenderObject.ChildObjects.Add(trgt);
            subSectionBrick.RenderFragment.ChildFragments.Add(trgtFrag);

            brk.SplitHorzBehavior = SplitHorzBehavior;
            brk.SplitVertBehavior = SplitVertBehavior;
            brk.SetHSplitAsImage(Align, m_WidthAutoCalculated, WritingMode);
            brk.SetVSplitAsImage(Align, m_HeightAutoCalculated, WritingMode);

            // The style is built lazily on first use and then reused by later bricks.
            if (m_StyleCache.Style == null)
            {
                InitStyle();
            }
            trgt.Style.Parents = m_StyleCache.Style;

            // One paragraph object is added per item, in content order; InternalRefreshBrick
            // relies on this order to match rt.Content[i] with Content[i].
            foreach (var item in Content)
            {
                var ro = item.BuildParagraphObject(trgtFrag);
                trgt.Content.Add(ro);
            }

            brk.Bounds = m_RenderBounds;

            return brk;
        }

        internal override void InternalRefreshBrick(FieldBrickBase brick)
        {
            // When the style was built here for the first time, the existing brick is pointed at
            // it.
            if (m_StyleCache.Style == null)
            {
                InitStyle();
                brick.RenderObject.Style.Parents = m_StyleCache.Style;
            }

            var rt = (RenderParagraph)brick.RenderObject;

            // Assumes the brick was built from the same item list, so counts and order still
            // match.
            for (var i = 0; i < Content.Count; i++)
            {
                Content[i].RefreshParagraphObject(rt.Content[i]);
            }
        }

        /// <summary>
        /// A given width or height is returned unchanged; only the missing dimension is measured.
        /// Values are in inches, while the text layout works in pixels.
        /// </summary>
        private void GetAutoSize(double? width, double? height, out double autoWidth, out double autoHeight)
        {
            // With no items nothing is measured: a missing dimension becomes 0.
            if (Content.Count <= 0)
            {
                autoWidth = width.HasValue? width.Value : 0;
                autoHeight = height.HasValue ? height.Value : 0;
                return;
            }

            var context = ParentReport.MeasureContext;
            var tl = context.TextLayout;
            // The shared measure layout keeps state from earlier fields, so it is cleared and
            // every option is set again here.
            tl.Clear();

            // A null limit leaves that direction unbounded, so the text grows freely along it.
            tl.MaxWidth = width.HasValue ? context.ToPixelsX(width.Value, UnitTypeEnum.Inch) : default(double?);
            tl.MaxHeight = height.HasValue ? context.ToPixelsY(height.Value, UnitTypeEnum.Inch) : default(double?);
            tl.GdiCompatible = false;
            tl.WordWrap = WordWrap;
            tl.RightToLeft = ActualRightToLeft;
            tl.NewParagraph = true;
            tl.JustifyLastLine = false;
            tl.LinesAlign = AlignVertEnum.Top;
            // LineSpacing is a percentage; for example 150 gives a factor of 1.5.
            tl.LineSpacing = LineSpacing/100;
            // Measuring uses left alignment and no indent, as alignment does not change the
            // measured extent here.
            tl.TextAlign = AlignHorzEnum.Near;
            tl.TextAngle = TextAngle;
            tl.TextIndent = 0;
            tl.WritingMode = WritingMode;

            foreach (var item in Content)
            {
                string text = item.GetText();
                // A null item text is measured as an empty string so the item still adds its
                // format.
                if (text == null)
                {
                    text = string.Empty;
                }

                tl.AddText(text, item.GetTextFormat());
            }

            tl.MeasureAutoSize();

            // For example, when only the height is given, the height is returned as passed in and
            // the width is the measured pixel width converted to inches.
            autoWidth = width.HasValue ? width.Value : context.FromPixelsX(tl.Width, UnitTypeEnum.Inch);
            autoHeight = height.HasValue ? height.Value : context.FromPixelsY(tl.Height, UnitTypeEnum.Inch);
        }

        internal override double GetContentAutoHeight(double width)
        {
            double autoWidth, autoHeight;
            GetAutoSize(width, null, out autoWidth, out autoHeight);
            return autoHeight;
        }

        internal override double GetContentAutoWidth(double height)
        {
            double autoWidth, autoHeight;
            GetAutoSize(null, height, out autoWidth, out autoHeight);
            return autoWidth;
        }

        internal override void GetContentAutoSize(out double autoWidth, out double autoHeight)
        {
            GetAutoSize(null, null, out autoWidth, out autoHeight);
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the content of the field.
        /// </summary>
        public ParagraphItemCollection Content
        {
            get { return _content; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Assigns the specified report object to this report object.
        /// </summary>
        /// <param name="source">The source object used to initialize this report object.</param>
        /// <param name="assignName">A value indicating whether the Name property should be included.</param>
        public override void AssignFrom(ReportObject source, bool assignName)
        {
            base.AssignFrom(source, assignName);

            // Content is copied only from another ParagraphField; other sources copy just the base
            // properties.
            var sourceField = source as ParagraphField;
            if (sourceField != null)
            {
                _content.AssignFrom(sourceField._content);
            }
        }

        #endregion
    }
}
