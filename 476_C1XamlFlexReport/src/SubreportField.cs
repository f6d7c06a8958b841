using System;
#if WINFORMS
using C1.Win.BeldaTor.Serialization;
#else
using C1.Xaml.Document.Serialization;
#endif
using System.ComponentModel;
#if WINFORMS
using C1.Win.BeldaTor;
using C1.Win.FlexReport.Rendering;
using C1.Win.BeldaTor.Util;
using C1.Win.FlexReport.Serialization;
using C1.Win.Interop;
using Point = C1.Win.Interop.Point;
using Size = C1.Win.Interop.Size;
using Rect = C1.Win.Interop.Rect;
#else
using Windows.UI.Xaml;
using C1.Xaml.Document;
using C1.Xaml.FlexReport.Rendering;
using C1.Xaml.Document.Util;
using C1.Xaml.FlexReport.Serialization;
using Windows.Foundation;
#endif
using System.Linq;
using System.Runtime.InteropServices.ComTypes;

#if WINFORMS
namespace C1.Win.FlexReport
#else
namespace C1.Xaml.FlexReport
#endif
{
    /// <summary>
    /// Class presenting the subreport field.
    /// </summary>
    public class SubreportField : FieldBase, ITalleRenOwner, IReportParameterValuesOwner
    {
        const bool c_DefOutlinesVisible = true;

        BraneLia _subreport;
        ScriptStringValue _subreportFilter;
        ReportParameterValues _parameterValues;
        bool _outlinesVisible = c_DefOutlinesVisible;

        FieldBrickBase _subreportBrick;

        #region Ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="SubreportField"/> class.
        /// </summary>
        public SubreportField()
        {
            _subreportFilter = new ScriptStringValue() { Owner = this };
            _parameterValues = new ReportParameterValues() { Owner = this };
        }

        #endregion Ctor

        #region Public properties

        /// <summary>
        /// Gets or sets a subreport to be rendered in the field.
        /// </summary>
        [DefaultValue(null)]
        public BraneLia Subreport
        {
            get
            {
                return _subreport;
            }
            set
            {
                // Assigning the same instance again raises no change notification.
                if (object.ReferenceEquals(_subreport, value)) return;
                _subreport = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Gets boolean value indicating whether subreport contains data.
        /// </summary>
        /// <remarks>
        /// Returns false if no subreport is assigned.
        /// </remarks>
        public bool SubreportHasData
        {
            get
            {
                if (_subreport == null)
                    return false;
                
                return _subreport.InternalGetSubReportHasData(_subreportFilter.Value, _parameterValues);
            }
        }
        /// <summary>
        /// Gets or sets the subreport filter script
        /// </summary>
        public ScriptStringValue SubreportFilter
        {
            get { return _subreportFilter; }
            set
            {
                if (_subreportFilter.SetProp(value))
                    OnPropertyChanged();
            }
        }
        /// <summary>
        /// Gets parameters to pass when rendering a subreport.
        /// </summary>
        public ReportParameterValues ParameterValues
        {
            get { return _parameterValues; }
        }
        /// <summary>
        /// Gets or sets a value indicating whether the subreport outlines should be visible in a document outline tree.
        /// </summary>
        [DefaultValue(c_DefOutlinesVisible)]
        public bool OutlinesVisible
        {
            get { return _outlinesVisible; }
            set
            {
                if (_outlinesVisible == value) return;
                _outlinesVisible = value;
                OnPropertyChanged();
            }
        }

        #endregion Public properties

        #region Public methods

        /// <summary>
        /// Copies the source field properties to the current field.
        /// </summary>
        /// <param name="source">Other field to clone properties from.</param>
        /// <param name="assignName">Whether to copy the <see cref="ReportObject.Name"/> property.</param>
        public override void AssignFrom(ReportObject source, bool assignName)
        {
            base.AssignFrom(source, assignName);

            SubreportField src = source as SubreportField;
            if (src != null)
            {
                // The nested report is shared by reference, while the filter and parameters are
                // copied into this field's own objects. No change notification is raised.
                _subreport = src._subreport;
                _subreportFilter.AssignFrom(src._subreportFilter);
                _parameterValues.AssignFrom(src._parameterValues);
                _outlinesVisible = src._outlinesVisible;
            }
        }

        #endregion

        #region Private serialization band-aid

        /// <summary>
        /// ShouldSerialize and Reset methods follow the System.ComponentModel naming pattern, which
        /// finds them by reflection even though they are private.
        /// </summary>
        private bool ShouldSerializeSubreportFilter()
        {
            return _subreportFilter.ShouldSerialize(null);
        }
        private void ResetSubreportFilter()
        {
            _subreportFilter.Clear();
        }
        private bool ShouldSerializeParameterValues()
        {
            return _parameterValues.Count > 0;
        }
        private void ResetParameterValues()
        {
            _parameterValues.Clear();
        }

        #endregion Private serialization band-aid

        #region Binary serialization

        #region Props table

        /// <summary>
        /// Binary serialization table for the field's own properties; a single static instance is
        /// shared by all subreport fields.
        /// </summary>
        class PropsTable : PropsTable<SubreportField>
        {
            const string c_Subreport = "Subreport";
            const string c_SubreportFilter = "SubreportFilter";
            const string c_ParameterValues = "ParameterValues";

            public PropsTable()
            {
                RegisterProp(c_Subreport,
                    (w, o) =>
                    {
                        w.WriteSubreport(c_Subreport, o._subreport);
                    },
                    (r, o) =>
                    {
                        o._subreport = r.ReadSubreport();
                    });
                RegisterProp(c_SubreportFilter,
                    (w, o) =>
                    {
                        // The filter is written only when ShouldSerialize reports a value, so an
                        // empty filter adds no entry to the stream.
                        if (o._subreportFilter.ShouldSerialize(null))
                        {
                            w.WriteObject(c_SubreportFilter, o._subreportFilter, false, false);
                        }
                    },
                    (r, o) =>
                    {
                        r.ReadObject(o._subreportFilter, null);
                    });
                RegisterProp(c_ParameterValues,
                    (w, o) =>
                    {
                        // An empty parameter collection is not written, matching
                        // ShouldSerializeParameterValues.
                        if (o._parameterValues.Count > 0)
                        {
                            w.WriteCollection(c_ParameterValues, o._parameterValues, false, false, false, true);
                        }
                    },
                    (r, o) =>
                    {
                        r.ReadCollection(o._parameterValues, null);
                    });
            }
        }

        #endregion Props table

        static PropsTable s_PropsTable = new PropsTable();

        internal override IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }

        #endregion Binary serialization

        #region Helpers

        /// <summary>
        /// Renders the nested report at most once per render pass; the cached brick is cleared in
        /// AfterRender and ResetState so the next pass renders again.
        /// </summary>
        void BuildSubreport()
        {
            if (_subreportBrick != null)
                return;

            // The brick must exist before rendering starts, because rendering calls back into
            // AddBrick and the outline methods, which cast it to SubreportBrick.
            _subreportBrick = SubreportBrick.Create(this);

            if (_subreport != null)
            {
                try
                {
                    // While Owner points here, the nested report's sections and outlines are
                    // routed into this field's brick. The finally block clears Owner even when
                    // rendering throws.
                    _subreport.Owner = this;
                    _subreport.InternalRenderSubreport(null, _subreportFilter.Value, _parameterValues);
                }
                catch (Exception e)
                {
                    // On failure the partly filled brick is replaced by an error message brick
                    // that names the nested report, so the parent report still renders.
                    _subreportBrick = ParentReport.BuildErrorMessageBrick(this, string.Format(Strings.SubreportCanNotRender + "\r\n\r\n", _subreport.ReportName), e);
                }
                finally
                {
                    _subreport.Owner = null;
                }
            }
        }

        #endregion

        internal override AutoSizeBehavior GetDefAutoHeight()
        {
            // The field's height follows the rendered content, growing or shrinking to fit it.
            return AutoSizeBehavior.GrowAndShrink;
        }

        internal override void BeforeRender()
        {
            base.BeforeRender();
        }

        internal override void AfterRender()
        {
            base.AfterRender();

            // Drops the brick built for this pass so the next render pass builds it again.
            _subreportBrick = null;
            _subreportFilter.Deinit();
            _parameterValues.AfterRender();
        }

        internal override void ResetState()
        {
            base.ResetState();

            _subreportBrick = null;
            _subreportFilter.ResetValue();
            _parameterValues.ResetState();
        }

        internal override double GetContentAutoHeight(double width)
        {
            BuildSubreport();
            // A TextBrick here is measured as laid-out text. Width goes from twips to pixels for
            // layout and height comes back from pixels to twips.
            var textBrick = _subreportBrick as TextBrick;
            if (textBrick != null)
            {
                var fragment = (RenderTextFragment)textBrick.RenderFragment;
                var context = ParentReport.MeasureContext;
                var textLayout = context.TextLayout;
                fragment.BuildTextLayout(context,
                    textLayout,
                    context.ToPixelsX(width, UnitTypeEnum.Twip),
                    null,
                    null,
                    false,
                    UnitTypeEnum.Twip);
                textLayout.MeasureAutoSize();
                return context.FromPixelsY(textLayout.Height, UnitTypeEnum.Twip);
            }
            else
            {
                // A SubreportBrick's height is already the sum of the section heights added in
                // AddBrick.
                return _subreportBrick.Height;
            }
        }

        internal override double GetContentAutoWidth(double height)
        {
            Thickness offsets = GetOffsets();
            // Auto width never changes the field's width. A width of 1440 with offsets of 100 on
            // each side gives 1240.
            return _width - offsets.Left - offsets.Right;
        }

        internal override void GetContentAutoSize(out double autoWidth, out double autoHeight) 
        {
            Thickness offsets = GetOffsets();
            autoWidth = _width - offsets.Left - offsets.Right;
            // Height is measured at the content width, so the nested content wraps to the field's
            // inner width.
            autoHeight = GetContentAutoHeight(autoWidth);
        }

        void InitStyle()
        {
            StyleKey key = new StyleKey();
            BuildStyleKey(key);

            m_StyleCache.BuildStyle(key); 
        }

        internal override FieldBrickBase InternalBuildBrick(SubSectionBrick subSectionBrick)
        {
            BuildSubreport();

            subSectionBrick.RenderObject.ChildObjects.Add(_subreportBrick.RenderObject);
            subSectionBrick.RenderFragment.ChildFragments.Add(_subreportBrick.RenderFragment);
            _subreportBrick.SplitHorzBehavior = SplitHorzBehavior;
            _subreportBrick.SplitVertBehavior = SplitVertBehavior;

            // Style and content width apply only to a rendered subreport, not to an error message
            // brick.
            if (_subreportBrick is SubreportBrick)
            {
                if (m_StyleCache.Style == null)
                    InitStyle();
                _subreportBrick.RenderObject.Style.Parents = m_StyleCache.Style;
                
                SubreportBrick brick = ((SubreportBrick)_subreportBrick);
                brick.UpdateContentWidth(m_RenderBounds.Width);
            }

            // Bounds are set last, after the brick is attached to the section and its content
            // width is updated.
            _subreportBrick.Bounds = m_RenderBounds;

            return _subreportBrick;
        }

        internal override void InternalRefreshBrick(FieldBrickBase brick)
        {
            // Builds the style only when it has not been built yet.
            if (brick is SubreportBrick && m_StyleCache.Style == null)
            {
                InitStyle();
                brick.RenderObject.Style.Parents = m_StyleCache.Style;
            }
        }

        #region ITalleRenOwner

        BraneLia ITalleRenOwner.ParentReport
        {
            get { return ParentReport; }
        }

        bool ITalleRenOwner.RightToLeft
        {
            get { return ActualRightToLeft; }
        }

        /// <summary>
        /// Stacks each rendered section below the previous one. With sections 100 and 50 high, the
        /// first gets Y 0, the second Y 100, and both the content and the outer brick end up 150
        /// high.
        /// </summary>
        void ITalleRenOwner.AddBrick(BrickBase sectionBrick)
        {
            // Valid only during BuildSubreport, while _subreportBrick is still a SubreportBrick.
            SubreportBrick brick = (SubreportBrick)_subreportBrick;
            SubreportContentBrick cont = brick.ContentBrick;
            cont.Bricks.Add(sectionBrick);
            sectionBrick.Parent = cont;
            if (_outlinesVisible)
            {
                brick.OutlinesBuilder.AddBrickOutlines(sectionBrick);
            }
            sectionBrick.Bounds = new Rect(0, cont.Height, 0, sectionBrick.Height);
            cont.Height += sectionBrick.Height;
            brick.Height += sectionBrick.Height;
            cont.RenderObject.ChildObjects.Add(sectionBrick.RenderObject);
            cont.RenderFragment.ChildFragments.Add(sectionBrick.RenderFragment);
        }

        void ITalleRenOwner.PushOutline( OutlineInfo outline )
        {
            // PushOutline and PopOutline test the same flag, so pushes and pops stay balanced when
            // outlines are hidden.
            if (_outlinesVisible)
            {
                ((SubreportBrick)_subreportBrick).OutlinesBuilder.PushOutline(outline, null );
            }
        }

        void ITalleRenOwner.PopOutline()
        {
            if (_outlinesVisible)
            {
                ((SubreportBrick)_subreportBrick).OutlinesBuilder.PopOutline();
            }
        }

        #endregion ITalleRenOwner

        #region IReportParameterValuesOwner

        /// <summary>
        /// Parameter values are owned by the parent report, not by the nested report.
        /// </summary>
        BraneLia IReportParameterValuesOwner.Report
        {
            get { return ParentReport; }
        }

        #endregion IReportParameterValuesOwner
    }
}
