using System;
using System.ComponentModel;
#if WINFORMS
using C1.Win.BeldaTor;
using Style = C1.Win.BeldaTor.Style;
using C1.Win.BeldaTor.Serialization;
using C1.Win.FlexReport.Rendering;
using FC = C1.Win.FlexReport.Rendering.FC;
using C1.Win.Interop;
using Point = C1.Win.Interop.Point;
using Size = C1.Win.Interop.Size;
using Rect = C1.Win.Interop.Rect;
#else
using C1.Xaml.Document;
using Style = C1.Xaml.Document.Style;
using C1.Xaml.Document.Serialization;
using C1.Xaml.FlexReport.Rendering;
using FC = C1.Xaml.FlexReport.Rendering.FC;
using Windows.Foundation;
using Windows.UI.Xaml;
#endif

#if WINFORMS
namespace C1.Win.FlexReport
#else
namespace C1.Xaml.FlexReport
#endif
{
    /// <summary>
    /// Base class for <see cref="Field"/>, <see cref="Image"/> and <see cref="Barcode"/>.
    /// </summary>
    public abstract partial class FieldBase : VisualReportObject
    {
        #region Constants

        /// <summary>
        /// Bit masks for _flags. Visible owns the lowest bit. c_flgMax is the first bit left free,
        /// so flags added lower in the hierarchy start from it and don't overlap this one.
        /// </summary>
        internal const int c_flgVisible = 0x00000001;
        internal const int c_flgMax = 0x00000002; // next flag.

        private const int c_DefSubSectionIndex = 0;
        internal const bool c_DefVisible = true;
        internal const int c_DefZOrder = 1;
        internal const double c_DefMargin = 0.0;
        internal const ForcePageBreakEnum c_DefForcePageBreak = ForcePageBreakEnum.None;
        internal const AutoSizeBehavior c_DefAutoHeight = AutoSizeBehavior.None;
        private const AutoSizeBehavior c_DefAutoWidth = AutoSizeBehavior.None;
        internal const AnchorEnum c_DefAnchor = AnchorEnum.Top;
        private const SplitBehavior c_DefSplitVertBehavior = SplitBehavior.SplitIfNeeded;
        private const SplitBehavior c_DefSplitHorzBehavior = SplitBehavior.Never;

        #endregion Constants

        #region Fields

        private BraneLia _report;

        internal SectionTypeEnum _section;
        internal int _subSectionIndex;

        /// <summary>
        /// Starts at c_DefZOrder so a new field matches the default that the serializer compares
        /// against. The other fields start at zero or the first enum value.
        /// </summary>
        internal int _zOrder = FieldBase.c_DefZOrder;
        internal int _flags;

        internal double _left;
        internal double _top;
        internal double _width;
        internal double _height;

        internal double _marginLeft;
        internal double _marginTop;
        internal double _marginRight;
        internal double _marginBottom;

        internal ForcePageBreakEnum _forcePageBreak;

        internal AutoSizeBehavior _autoHeight;
        AutoSizeBehavior _autoWidth;

        internal AnchorEnum _anchor;

        internal SplitBehavior _splitVertBehavior;
        SplitBehavior _splitHorzBehavior;

        ReportHyperlink _hyperlink;

        /// <summary>
        /// Null means the direction is inherited from the report. ActualRightToLeft resolves it.
        /// </summary>
        bool? _rightToLeft;

        /// <summary>
        /// Nesting depth of BeginUpdate. While it is non-zero, OnPropertyChanged does nothing at
        /// all.
        /// </summary>
        int _updateCounter;

        /// <summary>
        /// Only Width and Height are set here, by CalculateSize. The Render* getters expose these
        /// values during generation.
        /// </summary>
        internal Rect m_RenderBounds;
        internal bool m_WidthAutoCalculated;
        internal bool m_HeightAutoCalculated;
        internal int m_RenderIndex;

        #endregion Fields

        #region Events

        /// <summary>
        /// Occurs when one of the properties of this ReportObject is changed.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public System.EventHandler PropertyChanged;

        #endregion Events

        #region Object Model

        /// <summary>
        /// Initializes a new instance of the FieldBase class.
        /// </summary>
        public FieldBase()
        {
            // Defaults come from virtual getters. Called from this constructor, they run the most
            // derived override before that class's own constructor body has run, so overrides must
            // not read instance state that a derived constructor sets.
            SetFlag(c_flgVisible, true);
            _splitVertBehavior = GetDefSplitVertBehavior();
            _splitHorzBehavior = GetDefSplitHorzBehavior();
            _autoWidth = GetDefAutoWidth();
            _autoHeight = GetDefAutoHeight();
            // Owner ties the hyperlink to this field. AssignFrom and loading both fill this same
            // instance rather than replacing it, so the link to the owner is kept.
            _hyperlink = new ReportHyperlink() { Owner = this };
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected bool ShouldSerializeRightToLeft()
        {
            // Only an explicit value is saved. Null stays out of the file and is inherited again
            // after loading.
            return _rightToLeft.HasValue;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected void ResetRightToLeft()
        {
            _rightToLeft = null;
        }

        bool ShouldSerializeSplitVertBehavior()
        {
            // Compared against the virtual default, so a derived type with a different default
            // saves only real deviations from its own default.
            return _splitVertBehavior != GetDefSplitVertBehavior();
        }
        void ResetSplitVertBehavior()
        {
            _splitVertBehavior = GetDefSplitVertBehavior();
        }

        bool ShouldSerializeSplitHorzBehavior()
        {
            return _splitHorzBehavior != GetDefSplitHorzBehavior();
        }
        void ResetSplitHorzBehavior()
        {
            _splitHorzBehavior = GetDefSplitHorzBehavior();
        }
        bool ShouldSerializeAutoWidth()
        {
            return _autoWidth != GetDefAutoWidth();
        }
        void ResetAutoWidth()
        {
            _autoWidth = GetDefAutoWidth();
        }
        bool ShouldSerializeAutoHeight()
        {
            return _autoHeight != GetDefAutoHeight();
        }
        void ResetAutoHeight()
        {
            _autoHeight = GetDefAutoHeight();
        }

        internal bool ShouldSerializeHyperlink()
        {
            return _hyperlink.ShouldSerialize();
        }
        internal void ResetHyperlink()
        {
            _hyperlink.Reset();
        }

        #endregion Object Model

        #region Protected

        internal override IC1PropsTable GetPropsTable()
        {
            // Every FieldBase shares this one static table, which lists how each property is
            // written and read.
            return s_PropsTable;
        }

        internal virtual object GetState()
        {
            // The base field has no extra state. SetState ignores whatever it is given.
            return null;
        }

        internal virtual void SetState(object state)
        {
        }

        /// <summary>
        /// Return default for <see cref="AutoWidth"/> property.
        /// </summary>
        internal virtual AutoSizeBehavior GetDefAutoWidth()
        {
            return AutoSizeBehavior.None;
        }

        /// <summary>
        /// Return default for <see cref="AutoHeight"/> property.
        /// </summary>
        internal virtual AutoSizeBehavior GetDefAutoHeight()
        {
            return AutoSizeBehavior.None;
        }

        /// <summary>
        /// Return default for <see cref="SplitVertBehavior"/> property.
        /// </summary>
        internal virtual SplitBehavior GetDefSplitVertBehavior()
        {
            return c_DefSplitVertBehavior;
        }

        /// <summary>
        /// Return default for <see cref="SplitHorzBehavior"/> property.
        /// </summary>
        internal virtual SplitBehavior GetDefSplitHorzBehavior()
        {
            return c_DefSplitHorzBehavior;
        }

        /// <summary>
        /// Create field brick that draws the field in the specified subsection brick.
        /// </summary>
        internal abstract FieldBrickBase InternalBuildBrick(SubSectionBrick subSectionBrick);

        /// <summary>
        /// Refreshes the field brick created on previous pass.
        /// </summary>
        internal abstract void InternalRefreshBrick(FieldBrickBase brick);

        internal bool GetFlag(int mask)
        {
            return Utils.GetFlag(_flags, mask);
        }
        internal void SetFlag(int mask, bool value)
        {
            Utils.SetFlag(ref _flags, mask, value);
        }

        internal Thickness GetOffsets()
        {
            // Inset of the content box from the field edge: the margin plus half of each border's
            // width. Example: a 4 left margin and a 2-wide left border give Left = 5.
            Thickness offsets = new Thickness(_marginLeft, _marginTop, _marginRight, _marginBottom);

            // consider borders
            offsets.Left   += Border.Left  .ActualWidth / 2;
            offsets.Top    += Border.Top   .ActualWidth / 2;
            offsets.Right  += Border.Right .ActualWidth / 2;
            offsets.Bottom += Border.Bottom.ActualWidth / 2;

            return offsets;
        }

        internal double GetClientWidth()
        {
            // Same inset as GetOffsets, subtracted from the size. Example: width 100, margins 5
            // and 5, left and right borders 2 each give 100 - 10 - 1 - 1 = 88.
            return _width - _marginLeft - _marginRight
                - Border.Left.ActualWidth / 2 - Border.Right.ActualWidth / 2;
        }
        internal double GetClientHeight()
        {
            return _height - _marginTop - _marginBottom
                - Border.Top.ActualWidth / 2 - Border.Bottom.ActualWidth / 2;
        }

        // Calculate width or height.
        private double CalcDimension(double dim, double autoContentDim, 
            double offsetMin, double offsetMax, AutoSizeBehavior autoSize, out bool sizeAutoCalculated)
        {
            // Field size that would hold the content exactly: the content size plus the insets on
            // both sides. dim is the designed size.
            double autoSizeIncludesMargins = autoContentDim + offsetMin + offsetMax;

            switch (autoSize)
            {
                case AutoSizeBehavior.CanGrow:
                    // CanGrow never returns less than the designed size. Example: dim 50, content
                    // 60, insets 5 and 5 give 70, and the flag is true.
                    sizeAutoCalculated = FC.GEQ(autoSizeIncludesMargins, dim);
                    return Math.Max(dim, autoSizeIncludesMargins);

                case AutoSizeBehavior.CanShrink:
                    // Empty content with IgnoreMarginsForEmptyFields collapses the field to zero
                    // instead of leaving room for margins only.
                    if (FC.LEQ(autoContentDim, 0) && ParentReport.BehaviorOptions.IgnoreMarginsForEmptyFields)
                    {
                        sizeAutoCalculated = true;
                        return 0;
                    }
                    // CanShrink never returns more than the designed size. Example: dim 50,
                    // content 20, insets 5 and 5 give 30, and the flag is true.
                    sizeAutoCalculated = FC.LEQ(autoSizeIncludesMargins, dim);
                    return Math.Min(dim, autoSizeIncludesMargins);

                case AutoSizeBehavior.GrowAndShrink:
                    if (FC.LEQ(autoContentDim, 0) && ParentReport.BehaviorOptions.IgnoreMarginsForEmptyFields)
                    {
                        sizeAutoCalculated = true;
                        return 0;
                    }
                    // GrowAndShrink ignores the designed size completely and always counts as
                    // auto-calculated.
                    sizeAutoCalculated = true;
                    return autoSizeIncludesMargins;

                default:
                    // No auto-sizing: the designed size is kept, and the measured content is
                    // ignored.
                    sizeAutoCalculated = false;
                    return dim;
            }
        }

        /// <summary>
        /// When one dimension is fixed, its client size is passed to the content measurer, so
        /// content can be fitted to a fixed width before its height is measured. Only when both
        /// dimensions are automatic is content measured without a constraint.
        /// </summary>
        internal void CalculateSize()
        {
            double w, h;
            Thickness offsets = this.GetOffsets();

            if (_autoHeight == AutoSizeBehavior.None)
            {
                h = _height - offsets.Top - offsets.Bottom;
                if (_autoWidth == AutoSizeBehavior.None)
                {
                    w = _width - offsets.Left - offsets.Right;
                }
                else
                {
                    w = this.GetContentAutoWidth(h);
                }
            }
            else if (_autoWidth == AutoSizeBehavior.None)
            {
                w = _width - offsets.Left - offsets.Right;
                h = this.GetContentAutoHeight(w);
            }
            else
            {
                this.GetContentAutoSize(out w, out h);
            }

            // Width and height are resolved independently from the measured content sizes, and
            // each sets its own auto-calculated flag. The X and Y of m_RenderBounds are not
            // touched here.
            m_RenderBounds.Width = this.CalcDimension(_width, w, offsets.Left, offsets.Right, _autoWidth,
                out m_WidthAutoCalculated);

            m_RenderBounds.Height = this.CalcDimension(_height, h, offsets.Top, offsets.Bottom, _autoHeight,
                out m_HeightAutoCalculated);
        }

        /// <summary>
        /// Get autosize for field with current font.
        /// </summary>
        internal abstract double GetContentAutoHeight(double width);
        /// <summary>
        /// Get autosize for field with current font.
        /// </summary>
        internal abstract double GetContentAutoWidth(double height);
        /// <summary>
        /// Get autosize for field with current font.
        /// </summary>
        internal abstract void GetContentAutoSize(out double width, out double height);

        /// <summary>
        /// Clears the calculated values.
        /// </summary>
        internal virtual void PrecalculateValues()
        {
        }

        internal virtual void ResetSumOverGroupFields()
        {
        }

        internal override void AfterRender()
        {
            // Base processing runs before the hyperlink's own after-render step.
            base.AfterRender();
            _hyperlink.AfterRender();
        }

        internal virtual void ResetState()
        {
            // Clears the evaluated values of the outline label, hyperlink and bookmark so that a
            // following pass evaluates them again.
            OutlineLabel.ResetValue();
            _hyperlink.ResetValue();
            Bookmark.ResetValue();
        }

#if BARCODE // the bar code field's measuring: the document library's bar code options are not built for UWP
        internal void GetBarcodeAutoSize(string text, BarCodeEnum barCode,
#if WINFORMS
            C1.Win.BeldaTor.Util.C1TextFormat tf, BarcodeOptions options, double? width, double? height, out double autoWidth, out double autoHeight)
#else
            Document.Util.C1TextFormat tf, BarcodeOptions options, double? width, double? height, out double autoWidth, out double autoHeight)
#endif
        {
            // A width or height that is given is returned unchanged; only the missing dimension
            // comes from measurement. If measuring throws, the missing dimension falls back to the
            // client size instead.
            BarcodeExRenderer barcodeRenderer = new BarcodeExRenderer(ParentReport.MeasureContext, options,
                tf, UnitTypeEnum.Pixel, false, ActualRightToLeft);
            try
            {
#if WINFORMS
                barcodeRenderer.GetSize(text, C1.Win.BeldaTor.Utils.BarCodeEnumToCodeType(barCode), out autoWidth, out autoHeight);
#else
                barcodeRenderer.GetSize(text, C1.Xaml.Document.Utils.BarCodeEnumToCodeType(barCode), out autoWidth, out autoHeight);
#endif
                // The measured size gets one extra unit before unit conversion.
                autoWidth = width.HasValue ? width.Value : Unit.Convert(autoWidth + 1, UnitTypeEnum.Display, UnitTypeEnum.Pixel);
                autoHeight = height.HasValue ? height.Value : Unit.Convert(autoHeight + 1, UnitTypeEnum.Display, UnitTypeEnum.Pixel);
            }
            catch
            {
                // error converting text to barcode (maybe 128-E is used, and the text don't confirm to 128-E rules).
                autoWidth = width.HasValue ? width.Value : GetClientWidth();
                autoHeight = height.HasValue ? height.Value : GetClientHeight();
            }
        }
#endif

        // get Document.Util.C1TextFormat instance to pass to Document.Util.C1TextMeasurement methods.
#if WINFORMS
        internal static C1.Win.BeldaTor.Util.C1TextFormat GetMeasurementTextFormat(BraneLia parentReport,
#else
        internal static Document.Util.C1TextFormat GetMeasurementTextFormat(BraneLia parentReport,
#endif
            FontHolder fontHolder, bool? rightToLeft = null)
        {
            // Only bold and italic are carried over from the font. Stretch is always Normal, and
            // the culture comes from the report.
#if WINFORMS
            C1.Win.BeldaTor.Util.C1TextFormat tf = default(C1.Win.BeldaTor.Util.C1TextFormat);
#else
            Document.Util.C1TextFormat tf = default(Document.Util.C1TextFormat);
#endif

            var font = fontHolder.Font;
            tf.FontName = font.Name;
            tf.FontSize = font.Size;
#if WINFORMS
            tf.FontWeight = font.Bold ? C1.Win.BeldaTor.C1FontWeight.Bold : C1.Win.BeldaTor.C1FontWeight.Normal;
#else
            tf.FontWeight = font.Bold ? Document.C1FontWeight.Bold : Document.C1FontWeight.Normal;
#endif
#if WINFORMS
            tf.FontStyle = font.Italic ? C1.Win.BeldaTor.C1FontStyle.Italic : C1.Win.BeldaTor.C1FontStyle.Normal;
#else
            tf.FontStyle = font.Italic ? Document.C1FontStyle.Italic : Document.C1FontStyle.Normal;
#endif
#if FONTSTRETCH // the document library's text format has no stretch: it measures normal stretch
#if WINFORMS
            tf.FontStretch = C1.Win.BeldaTor.C1FontStretch.Normal;
#else
            tf.FontStretch = Document.C1FontStretch.Normal;
#endif
#endif
            tf.Culture = parentReport.ActualCulture;
            // May be null in the static overload. The instance overload always passes the resolved
            // direction.
            tf.RightToLeft = rightToLeft ?? false;

            return tf;
        }
#if WINFORMS
        internal C1.Win.BeldaTor.Util.C1TextFormat GetMeasurementTextFormat(FontHolder fontHolder)
#else
        internal Document.Util.C1TextFormat GetMeasurementTextFormat(FontHolder fontHolder)
#endif
        {
            return FieldBase.GetMeasurementTextFormat(this.ParentReport, fontHolder, ActualRightToLeft);
        }

        // StyleKey used for Field and Barcode
#if WINFORMS
        internal class StyleKey : C1.Win.FlexReport.Rendering.StyleKey
#else
        internal class StyleKey : C1.Xaml.FlexReport.Rendering.StyleKey
#endif
        {
            /// <summary>
            /// Adds margins and direction to the rendering key, so fields that differ only in these
            /// get different keys.
            /// </summary>
            public double MarginLeft, MarginTop, MarginRight, MarginBottom;
            public bool RightToLeft;

            public override bool Equals(object obj)
            {
                StyleKey other = obj as StyleKey;
                if (other == null)
                    return false;

                // Margins are compared with the FC.EQ tolerance, not exact equality. The base part
                // of the key must also match.
#if WINFORMS
                return base.Equals(obj) && C1.Win.FlexReport.Rendering.FC.EQ(this.MarginLeft, other.MarginLeft) && 
#else
                return base.Equals(obj) && C1.Xaml.FlexReport.Rendering.FC.EQ(this.MarginLeft, other.MarginLeft) && 
#endif
#if WINFORMS
                    C1.Win.FlexReport.Rendering.FC.EQ(this.MarginTop, other.MarginTop) && C1.Win.FlexReport.Rendering.FC.EQ(this.MarginRight, other.MarginRight) && 
#else
                    C1.Xaml.FlexReport.Rendering.FC.EQ(this.MarginTop, other.MarginTop) && C1.Xaml.FlexReport.Rendering.FC.EQ(this.MarginRight, other.MarginRight) && 
#endif
#if WINFORMS
                    C1.Win.FlexReport.Rendering.FC.EQ(this.MarginBottom, other.MarginBottom) && this.RightToLeft == other.RightToLeft;
#else
                    C1.Xaml.FlexReport.Rendering.FC.EQ(this.MarginBottom, other.MarginBottom) && this.RightToLeft == other.RightToLeft;
#endif
            }
            public override int GetHashCode()
            {
                // Margins are truncated to int before the XOR, so margins that differ only in
                // their fractions hash alike. RightToLeft toggles the lowest bit.
                return base.GetHashCode() ^ (int)this.MarginLeft ^ (int)this.MarginTop ^ (int)this.MarginRight ^ (int)this.MarginBottom ^ (RightToLeft ? 0x1 : 0x0);
            }
            public override void BuildStyle(Style style)
            {
                base.BuildStyle(style);
                // Padding is set only when some margin is non-zero. Otherwise the padding built by
                // the base key is left as is.
#if WINFORMS
                if (!C1.Win.FlexReport.Rendering.FC.EQ(this.MarginLeft, 0.0) || !C1.Win.FlexReport.Rendering.FC.EQ(this.MarginTop, 0.0) || 
#else
                if (!C1.Xaml.FlexReport.Rendering.FC.EQ(this.MarginLeft, 0.0) || !C1.Xaml.FlexReport.Rendering.FC.EQ(this.MarginTop, 0.0) || 
#endif
#if WINFORMS
                    !C1.Win.FlexReport.Rendering.FC.EQ(this.MarginRight, 0.0) || !C1.Win.FlexReport.Rendering.FC.EQ(this.MarginBottom, 0.0))
#else
                    !C1.Xaml.FlexReport.Rendering.FC.EQ(this.MarginRight, 0.0) || !C1.Xaml.FlexReport.Rendering.FC.EQ(this.MarginBottom, 0.0))
#endif
                {
                    style.Padding = new Thickness(this.MarginLeft, this.MarginTop, this.MarginRight, this.MarginBottom);
                }
                style.RightToLeft = RightToLeft;
            }
        }

        // fills StyleKey members with the properties of this field
        internal virtual void BuildStyleKey(StyleKey sk)
        {
            // Direction is stored already resolved, so a field that inherits RTL from the report
            // keys the same as one set explicitly to the same value.
            sk.Background = this.Background;
            sk.Border = this.Border;
            sk.MarginLeft = this.MarginLeft;
            sk.MarginTop = this.MarginTop;
            sk.MarginRight = this.MarginRight;
            sk.MarginBottom = this.MarginBottom;
            sk.RightToLeft = this.ActualRightToLeft;
        }

        internal FieldBrickBase BuildBrick(SubSectionBrick subSectionBrick)
        {
            // The derived class creates the brick first, and the shared settings are applied over
            // it. Anything InternalBuildBrick sets for border, padding, page break, outline,
            // anchor, bookmark or hyperlink is overwritten here.
            FieldBrickBase brick = InternalBuildBrick(subSectionBrick);
            brick.SetBorder(this.Border);
            brick.Padding = new Thickness(MarginLeft, MarginTop, MarginRight, MarginBottom);
            brick.ForcePageBreak = ForcePageBreak;
            brick.RenderObject.BordersSplitVertMode = this.BordersSplitVertMode;
            brick.RenderObject.BordersSplitHorzMode = this.BordersSplitHorzMode;
            brick.Outline = OutlineInfo.Build(OutlineLabel, Name, OutlineParent); // BuildTOCInfo is checked here.
            brick.Anchor = Anchor;
            // Distance from the subsection's top to the field's top, used when anchored to the
            // top.
            brick.TopAnchorOffset = this.Top;
            SubSection subSection = SubSection;
            // Distance from the field's bottom to the subsection's inner bottom. Example:
            // subsection height 100, top and bottom borders 2 each, field Top 10 and Height 30
            // give 100 - 1 - 1 - 40 = 58.
            brick.BottomAnchorOffset = subSection.Height - subSection.Border.Top.ActualWidth / 2 -
                subSection.Border.Bottom.ActualWidth / 2 - this.Bottom;
            brick.RenderObject.Bookmark = Bookmark.Value;
            brick.RenderObject.Hyperlink = _hyperlink.Build();

            return brick;
        }

        internal void RefreshBrick(FieldBrickBase brick)
        {
            // ZOrder is set before the derived refresh, so derived code sees the current value.
            brick.RenderObject.ZOrder = this.ZOrder;
            // method implemented in derived class should call SetRenderContent only, implementation
            // in base class do needed finalization (these code cannot be placed to method for overridden,
            // because it's the last in implementation)
            InternalRefreshBrick(brick);
            // Cleared last, so the brick no longer reaches this field after refresh completes.
            brick.Field = null;
        }

        internal void OnInternalSerialeAdded()
        {
            OnSerializeAdded();
        }
        protected virtual void OnSerializeAdded()
        {
        }

        /// <summary>
        /// Raises the <see cref="ReportObject.PropertyChanged"/> event.
        /// </summary>
        public override void OnPropertyChanged()
        {
            // While inside BeginUpdate, notification is suppressed entirely, including the base
            // class's handling.
            if (_updateCounter != 0)
                return;

            base.OnPropertyChanged();

            if (this.PropertyChanged != null)
                this.PropertyChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Begins a series of changes to a field preventing repeated updates until <see cref="EndUpdate"/> is called.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void BeginUpdate()
        {
            // Calls may nest. Each call must be matched by one EndUpdate.
            _updateCounter++;
        }

        /// <summary>
        /// Ends a series of changes to a field, allowing updates to function normally.
        /// </summary>
        /// <param name="changed">Value indicating whether this object has been changed.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void EndUpdate(bool changed)
        {
            // Only the outermost EndUpdate can notify, and only its changed argument counts.
            // Example: BeginUpdate twice, then EndUpdate(true), then EndUpdate(false) gives no
            // notification.
            _updateCounter--;

            if (_updateCounter != 0)
                return;

            if (changed)
                this.OnPropertyChanged();
        }

        #endregion Protected

        #region Public

        /// <summary>
        /// Copy fields and properties of the another field.
        /// </summary>
        /// <param name="source">Object to copy fields from.</param>
        public void AssignFrom(FieldBase source)
        {
            // The name is not copied by this overload.
            AssignFrom(source, false);
        }

        public override void AssignFrom(ReportObject source, bool assignName)
        {
            base.AssignFrom(source, assignName);

            // For a source that is not a FieldBase, only the part handled by the base class is
            // copied.
            FieldBase src = source as FieldBase;

            if (src != null)
            {
                // Backing fields are assigned directly, so no validation, ResetStyle or
                // PropertyChanged happens here. The report link and the render results are not
                // copied.
                this._section = src._section;
                this._subSectionIndex = src._subSectionIndex;
                this._flags = src._flags;

                this._left = src._left;
                this._top = src._top;
                this._width = src._width;
                this._height = src._height;

                this._splitVertBehavior = src._splitVertBehavior;
                this._splitHorzBehavior = src._splitHorzBehavior;

                this._zOrder = src._zOrder;

                this._marginLeft = src._marginLeft;
                this._marginTop = src._marginTop;
                this._marginRight = src._marginRight;
                this._marginBottom = src._marginBottom;

                this._forcePageBreak = src._forcePageBreak;

                this._autoHeight = src._autoHeight;
                this._autoWidth = src._autoWidth;
                this._anchor = src._anchor;
                this._rightToLeft = src._rightToLeft;

                // Content is copied into the existing hyperlink, so its Owner stays this field.
                this._hyperlink.AssignFrom(src._hyperlink);
            }
        }

        /// <summary>
        /// Create exact copy of this field.
        /// </summary>
        public FieldBase Clone()
        {
            // CreateSame supplies the same runtime type. Passing true copies the name as well.
            FieldBase o = (FieldBase)this.CreateSame();
            o.AssignFrom(this, true);
            return o;
        }

        /// <summary>
        /// Move the field in ZOrder to the front (or back) of all fields in the report.
        /// </summary>
        /// <param name="front">
        /// True to move the field to the front; False to move the field to the back.
        /// </param>
        public void SetZOrder(bool front)
        {
            var report = this.ParentReport;
            // Without a report there are no other fields to compare against, so nothing changes.
            if (report == null)
                return;

            int min, max;
            // Seeded with the field's own value, so with no other fields it still moves by one.
            // Example: others at 1, 3 and 5, this at 2: front gives 6, back gives 0.
            min = max = _zOrder;
            foreach (FieldBase field in report.FieldList)
            {
                if (field != this)
                {
                    min = Math.Min(field._zOrder, min);
                    max = Math.Max(field._zOrder, max);
                }
            }

            // _zOrder is assigned directly, so PropertyChanged is not raised. SortFields then
            // reorders the report's field list.
            _zOrder = front ? max + 1 : min - 1;
            report.SortFields();
        }

        /// <summary>
        /// Gets or sets a Rect that represents Left, Top, Width, and Height properties of this field.
        /// </summary>
        public Rect Bounds
        {
            get
            {
                return new Rect(this._left, this._top, this._width, this._height);
            }
            set
            {
                // Compared with tolerance. Changing all four values raises a single notification,
                // unlike setting Left, Top, Width and Height one by one.
#if WINFORMS
                if (C1.Win.FlexReport.Rendering.FC.EQ(this._left, value.X) && C1.Win.FlexReport.Rendering.FC.EQ(this._top, value.Y) && 
#else
                if (C1.Xaml.FlexReport.Rendering.FC.EQ(this._left, value.X) && C1.Xaml.FlexReport.Rendering.FC.EQ(this._top, value.Y) && 
#endif
#if WINFORMS
                    C1.Win.FlexReport.Rendering.FC.EQ(this._width, value.Width) && C1.Win.FlexReport.Rendering.FC.EQ(this._height, value.Height))
#else
                    C1.Xaml.FlexReport.Rendering.FC.EQ(this._width, value.Width) && C1.Xaml.FlexReport.Rendering.FC.EQ(this._height, value.Height))
#endif
                {
                    return;
                }
                _left = value.Left;
                _top = value.Top;
                _width = value.Width;
                _height = value.Height;
                OnPropertyChanged();
            }
        }

        public override BraneLia ParentReport
        {
            get
            {
                return _report;
            }
            internal set
            {
                _report = value;
            }
        }

        /// <summary>
        /// Gets or sets a field name.
        /// </summary>
        public override string Name
        {
            get
            {
                return base.Name;
            }
            set
            {
                base.Name = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating what section the field is attached to.
        /// </summary>
        public SectionTypeEnum Section
        {
            get
            {
                return _section;
            }
            set
            {
                if (_section == value)
                    return;
                _section = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets a zero-based index of the SubSection the field is attached to.
        /// </summary>
        public int SubSectionIndex
        {
            get
            {
                return _subSectionIndex;
            }
            set
            {
                if (_subSectionIndex == value)
                    return;
                _subSectionIndex = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets a SubSection the field is attached to.
        /// </summary>
        public SubSection SubSection
        {
            get
            {
                if (this.ParentReport == null)
                    return null;
                // Sections are indexed by section type. An out-of-range subsection index yields
                // null instead of throwing.
                var section = this.ParentReport.Sections[this.Section];
                if (_subSectionIndex < 0 || _subSectionIndex >= section.SubSections.Count)
                    return null;
                return section.SubSections[_subSectionIndex];
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the field is visible (currently - during report rendering).
        /// </summary>
        [DefaultValue(FieldBase.c_DefVisible)]
        public bool Visible
        {
            get
            {
                return GetFlag(c_flgVisible);
            }
            set
            {
                // Visible reads and writes only its bit in _flags, leaving the other flags
                // untouched.
                if (this.Visible == value)
                    return;
                SetFlag(c_flgVisible, value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Hyperlink attached to the field.
        /// </summary>
        public ReportHyperlink Hyperlink
        {
            get
            {
                return _hyperlink;
            }
            set
            {
                // not editable
            }
        }

        /// <summary>
        /// Gets or sets the distance between the left side of the field and the left side of its SubSection.
        /// </summary>
        [DefaultValue(0.0)]
        public double Left
        {
            get
            {
                return _left;
            }
            set
            {
                if (this.Left == value)
                    return;
                _left = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets a distance between the top of the field and the top of its SubSection.
        /// </summary>
        [DefaultValue(0.0)]
        public double Top
        {
            get
            {
                return _top;
            }
            set
            {
                if (_top == value)
                    return;
                _top = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets a width of the field.
        /// </summary>
        [DefaultValue(0.0)]
        public double Width
        {
            get
            {
                return _width;
            }
            set
            {
                if (_width == value)
                    return;
                // A negative value is stored as zero.
                _width = Math.Max(0, value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets a height of the field.
        /// </summary>
        [DefaultValue(0.0)]
        public double Height
        {
            get
            {
                return _height;
            }
            set
            {
                if (_height == value)
                    return;
                _height = Math.Max(0, value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets a distance between the right side of the field and left side of its SubSection.
        /// </summary>
        public double Right
        {
            get
            {
                // Derived, not stored. Example: Left 10 and Width 30 give 40.
                return _left + _width;
            }
        }

        /// <summary>
        /// Gets a distance between the bottom of the field and the top of its SubSection.
        /// </summary>
        public double Bottom
        {
            get
            {
                // Derived, not stored. Example: Top 10 and Height 30 give 40.
                return _top + _height;
            }
        }

        /// <summary>
        /// Gets or sets left margin for the field.
        /// </summary>
        /// <remarks>
        /// WPF report generator read this property.
        /// <para>
        /// If left margin is set, <see cref="BraneLia.Zoom"/> factor is applied to margins,
        /// report preview and exported reports are saled as well as fields are.
        /// </para>
        /// </remarks>
        [DefaultValue(0.0)]
        public double MarginLeft
        {
            get
            {
                return _marginLeft;
            }
            set
            {
                // A negative value throws before anything changes. ResetStyle is needed because
                // margins are part of the style key. Loading from a file does not pass through
                // this check.
                if (value < 0)
                    throw new ArgumentException(Strings.MarginsCannotBeNegative);
                if (_marginLeft == value)
                    return;
                _marginLeft = value;
                ResetStyle();
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets top margin for the field.
        /// </summary>
        /// <remarks>
        /// WPF report generator read this property.
        /// <para>
        /// If top margin is set, <see cref="BraneLia.Zoom"/> factor is applied to margins,
        /// report preview and exported reports are saled as well as fields are.
        /// </para>
        /// </remarks>
        [DefaultValue(0.0)]
        public double MarginTop
        {
            get
            {
                return _marginTop;
            }
            set
            {
                if (value < 0)
                    throw new ArgumentException(Strings.MarginsCannotBeNegative);
                if (_marginTop == value)
                    return;
                _marginTop = value;
                ResetStyle();
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets right margin for the field.
        /// </summary>
        /// <remarks>
        /// WPF report generator read this property.
        /// <para>
        /// If right margin is set, <see cref="BraneLia.Zoom"/> factor is applied to margins,
        /// report preview and exported reports are saled as well as fields are.
        /// </para>
        /// </remarks>
        [DefaultValue(0.0)]
        public double MarginRight
        {
            get
            {
                return _marginRight;
            }
            set
            {
                if (value < 0)
                    throw new ArgumentException(Strings.MarginsCannotBeNegative);
                if (_marginRight == value)
                    return;
                _marginRight = value;
                ResetStyle();
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets bottom margin for the field.
        /// </summary>
        /// <remarks>
        /// WPF report generator read this property.
        /// <para>
        /// If bottom margin is set, <see cref="BraneLia.Zoom"/> factor is applied to margins,
        /// report preview and exported reports are saled as well as fields are.
        /// </para>
        /// </remarks>
        [DefaultValue(0.0)]
        public double MarginBottom
        {
            get
            {
                return _marginBottom;
            }
            set
            {
                if (value < 0)
                    throw new ArgumentException(Strings.MarginsCannotBeNegative);
                if (_marginBottom == value)
                    return;
                _marginBottom = value;
                ResetStyle();
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether page break should be forced prior to rendering the field.
        /// </summary>
        /// <remarks>
        /// <para>
        /// This feature is useful when a few fields or barcode are placed one by one vertically.
        /// This may be a cheque pattern, the page is filled with the same pattern infinitely.
        /// If some pattern doesn't fit to current empty space on a page, force page break before it,
        /// and pattern will be bound to the top of the new page.
        /// </para>
        /// <para>
        /// If the field is put to Header or Footer section, this property should be set to
        /// .<see cref="ForcePageBreakEnum.None"/>.
        /// If it is not, then the exception is thrown due to the restriction.
        /// And if page break is forced on a field in Details section, it will be repeated on all pages
        /// where the field is rendered.
        /// </para>
        /// </remarks>
        [DefaultValue(FieldBase.c_DefForcePageBreak)]
        public ForcePageBreakEnum ForcePageBreak
        {
            get
            {
                return _forcePageBreak;
            }
            set
            {
                if (_forcePageBreak == value)
                    return;
                _forcePageBreak = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the height of the field be changed when actual size of rendered cell content is
        /// different from the value defined in the <see cref="FieldBase.Height"/> property.
        /// </summary>
        public AutoSizeBehavior AutoHeight
        {
            get
            {
                return _autoHeight;
            }
            set
            {
                if (_autoHeight == value)
                    return;
                _autoHeight = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the width of the field be changed when actual size of rendered cell content is
        /// different from the value defined in the <see cref="FieldBase.Width"/> property.
        /// </summary>
        public AutoSizeBehavior AutoWidth
        {
            get
            {
                return _autoWidth;
            }
            set
            {
                if (_autoWidth == value)
                    return;
                _autoWidth = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the field should be split if its upper part falls into
        /// one page, and lower part falls into another page.
        /// </summary>
        public SplitBehavior SplitVertBehavior
        {
            get
            {
                return _splitVertBehavior;
            }
            set
            {
                if (_splitVertBehavior == value)
                    return;
                _splitVertBehavior = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the field should be split if its left part falls into
        /// one page column, and right part falls into another page columns.
        /// </summary>
        public SplitBehavior SplitHorzBehavior
        {
            get
            {
                return _splitHorzBehavior;
            }
            set
            {
                if (_splitHorzBehavior == value)
                    return;
                _splitHorzBehavior = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating what side of subsection the field should be attached to.
        /// </summary>
        [DefaultValue(FieldBase.c_DefAnchor)]
        public AnchorEnum Anchor
        {
            get
            {
                return _anchor;
            }
            set
            {
                if (_anchor == value)
                    return;
                _anchor = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets a value specifying order for overlapped objects to be drawn.
        /// </summary>
        [DefaultValue(FieldBase.c_DefZOrder)]
        public int ZOrder
        {
            get
            {
                return _zOrder;
            }
            set
            {
                if (_zOrder == value)
                    return;
                _zOrder = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating a tunr of text inside the field is right-to-left.
        /// This setting have allow to reverse text in all kind of fields, make Arabic and Hebrew text correctly shaped.
        /// </summary>
        /// <remarks>
        /// If set to <b>false</b> the text rendered left-to-rigth way; if it is set to <b>true</b>
        /// the text rendered right-to-left way.
        /// </remarks>
        public bool? RightToLeft
        {
            get
            {
                return _rightToLeft;
            }
            set
            {
                if (_rightToLeft == value)
                    return;
                _rightToLeft = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets a <b>true</b> if the text inside the field will be rendered right-to-left;
        /// <b>false</b> if the text will be rendered left-to-rigth
        /// </summary>
        public bool ActualRightToLeft
        {
            get
            {
                // Resolution order: the field's own value, then the report's, then the library
                // default when there is no report.
                if (_rightToLeft.HasValue)
                    return _rightToLeft.Value;
                if (_report != null)
                    return _report.ActualRightToLeft;
                return BraneLia.DefaultRightToLeft;
            }
        }

        /// <summary>
        /// Gets a left coordinate of the rendered field.
        /// </summary>
        public double RenderLeft
        {
            get
            {
                var mreport = ParentReport?.MasterReport;
                // Returns -1 unless the master report is generating or updating. A field with no
                // report, or whose report has no master, also gets -1.
#if WINFORMS
                if (mreport == null || (mreport.BusyState != C1.Win.BeldaTor.BeldaTorSourceBusyState.Generating))
#else
                if (mreport == null || (mreport.BusyState != Document.BeldaTorSourceBusyState.Generating))
#endif
                    return -1;
                return this.m_RenderBounds.Left;
            }
        }
        /// <summary>
        /// Gets a top coordinate of the rendered field.
        /// </summary>
        public double RenderTop
        {
            get
            {
                var mreport = ParentReport?.MasterReport;
#if WINFORMS
                if (mreport == null || (mreport.BusyState != C1.Win.BeldaTor.BeldaTorSourceBusyState.Generating))
#else
                if (mreport == null || (mreport.BusyState != Document.BeldaTorSourceBusyState.Generating))
#endif
                    return -1;
                return this.m_RenderBounds.Top;
            }
        }
        /// <summary>
        /// Gets a width of the rendered field.
        /// </summary>
        public double RenderWidth
        {
            get
            {
                var mreport = ParentReport?.MasterReport;
#if WINFORMS
                if (mreport == null || (mreport.BusyState != C1.Win.BeldaTor.BeldaTorSourceBusyState.Generating))
#else
                if (mreport == null || (mreport.BusyState != Document.BeldaTorSourceBusyState.Generating))
#endif
                    return -1;
                return this.m_RenderBounds.Width;
            }
        }
        /// <summary>
        /// Gets a height of the rendered field.
        /// </summary>
        public double RenderHeight
        {
            get
            {
                var mreport = ParentReport?.MasterReport;
#if WINFORMS
                if (mreport == null || (mreport.BusyState != C1.Win.BeldaTor.BeldaTorSourceBusyState.Generating))
#else
                if (mreport == null || (mreport.BusyState != Document.BeldaTorSourceBusyState.Generating))
#endif
                    return -1;
                return this.m_RenderBounds.Height;
            }
        }

        #endregion Public
    }
}
