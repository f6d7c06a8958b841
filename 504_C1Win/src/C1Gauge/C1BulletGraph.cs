using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Windows.Forms;
using C1.Win.C1Gauge.BulletGraph;
using C1.Win.C1Themes.Shared;

namespace C1.Win.C1Gauge
{
    /// <summary>
    /// Control that shows a bullet graph.
    /// </summary>
    [ToolboxItem(true)]
    [ToolboxBitmap(typeof(C1.Win.C1Gauge.C1Gauge), "C1Gauge.png")]
    [LicenseProvider]
    [C1.Win.C1Gauge.Localization.C1Description("C1BulletGraph", "Control that shows a bullet graph.")]
    [global::System.ComponentModel.Designer("C1.Win.C1Gauge.Design.C1BulletGraphDesigner, C1.Win.C1Gauge.4.Design, Version=4.0.20211.495, Culture=neutral, PublicKeyToken=79882d576c6336da")]
    public class C1BulletGraph : Control, IGaugeHost, ISupportInitialize, IC1ThemeControl
    {
        /// <summary>
        /// Remembers the back color last taken from a theme, so that clearing the theme resets
        /// BackColor only while the user has not set a different color in the meantime.
        /// </summary>
        private Color _themedBackColor = Color.Empty;

        public C1BulletGraph()
        {
            // License validation runs before any setup, so a failed check happens before the
            // container and model exist.
            C1.Util.Licensing.ProviderInfo.Validate(typeof(C1BulletGraph), this);

            // Double buffering keeps the redraws caused by every property change from flickering.
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            // The graph is display only, so it never takes keyboard focus.
            SetStyle(ControlStyles.Selectable, false);
            // The container is built before the model because the model is constructed over it.
            // Initializing is switched off only once both exist, so redraws asked for during
            // construction come before the control is ready.
            _container = new GaugeContainer(this);
            _model = new BulletGraphModel(_container);
            _container.Initializing = false;
        }

                /// <summary>
        /// The smallest value that can be displayed.
        /// </summary>
        [C1.Win.C1Gauge.Localization.C1Category("Data")]
        [C1.Win.C1Gauge.Localization.C1Description("C1BulletGraph.Minimum", "The smallest value that can be displayed.")]
        [DefaultValue(C1BulletGraph.c_min)]
        public double Minimum
        {
            // All data and appearance properties forward to the model; the control keeps no copy
            // of its own, so the model's rules on ranges and defaults apply unchanged.
            get { return _model.Minimum; }
            set { _model.Minimum = value; }
        }

        /// <summary>
        /// The largest value that can be displayed on the gauge.
        /// </summary>
        [C1.Win.C1Gauge.Localization.C1Category("Data")]
        [C1.Win.C1Gauge.Localization.C1Description("C1BulletGraph.Maximum", "The largest value that can be displayed on the gauge.")]
        [DefaultValue(C1BulletGraph.c_max)]
        public double Maximum
        {
            get { return _model.Maximum; }
            set { _model.Maximum = value; }
        }

        /// <summary>
        /// A reference value considered good for the measure.
        /// </summary>
        [C1.Win.C1Gauge.Localization.C1Category("Data")]
        [C1.Win.C1Gauge.Localization.C1Description("C1BulletGraph.Good", "A reference value considered good for the measure.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public BulletGraphRange Good
        {
            get { return _model.Good; }
        }

        /// <summary>
        /// Indicates whether the BulletGraph.Good property value should be persisted.
        /// </summary>
        /// <returns>True if the BulletGraph.Good property value should be persisted.</returns>
        protected internal bool ShouldSerializeGood()
        {
            // The Good range decides on its own whether it holds non-default values, since it is
            // exposed as an expandable object without a setter.
            return _model.Good.ShouldSerialize();
        }

        /// <summary>
        /// Resets the BulletGraph.Good property value to default.
        /// </summary>
        protected internal void ResetGood()
        {
            _model.Good.Reset();
        }

        /// <summary>
        /// A reference value considered bad for the measure.
        /// </summary>
        [C1.Win.C1Gauge.Localization.C1Category("Data")]
        [C1.Win.C1Gauge.Localization.C1Description("C1BulletGraph.Bad", "A reference value considered bad for the measure.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public BulletGraphRange Bad
        {
            get { return _model.Bad; }
        }

        /// <summary>
        /// Indicates whether the BulletGraph.Bad property value should be persisted.
        /// </summary>
        /// <returns>True if the BulletGraph.Bad property value should be persisted.</returns>
        protected internal bool ShouldSerializeBad()
        {
            return _model.Bad.ShouldSerialize();
        }

        /// <summary>
        /// Resets the BulletGraph.Bad property value to default.
        /// </summary>
        protected internal void ResetBad()
        {
            _model.Bad.Reset();
        }

        /// <summary>
        /// The target value for the measure.
        /// </summary>
        [C1.Win.C1Gauge.Localization.C1Category("Data")]
        [C1.Win.C1Gauge.Localization.C1Description("C1BulletGraph.Target", "The target value for the measure.")]
        [DefaultValue(C1BulletGraph.c_targetValue)]
        public double Target
        {
            get { return _model.Target; }
            set { _model.Target = value; }
        }

        /// <summary>
        /// BulletGraphScale object that defines the appearance of the graph scale.
        /// </summary>
        [C1.Win.C1Gauge.Localization.C1Category("Appearance")]
        [C1.Win.C1Gauge.Localization.C1Description("C1BulletGraph.GraphScale", "BulletGraphCaption object that defines the appearance of the graph scale.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public BulletGraphScale GraphScale
        {
            get { return _model.Scale; }
        }
        /// <summary>
        /// Indicates whether the BulletGraph.GraphScale property value should be persisted.
        /// </summary>
        /// <returns>True if the BulletGraph.GraphScale property value should be persisted.</returns>
        protected internal bool ShouldSerializeGraphScale()
        {
            return _model.Scale.ShouldSerialize();
        }

        /// <summary>
        /// Resets the BulletGraph.GraphScale property value to default.
        /// </summary>
        protected internal void ResetGraphScale()
        {
            _model.Scale.Reset();
        }

        /// <summary>
        /// Current value of the graph.
        /// </summary>
        [C1.Win.C1Gauge.Localization.C1Category("Data")]
        [C1.Win.C1Gauge.Localization.C1Description("C1BulletGraph.Value", "Current value of the graph.")]
        [DefaultValue(0.0)]
        public double Value
        {
            get { return _model.Value; }
            set { _model.Value = value; }
        }

        /// <summary>
        /// Gets or sets the graph origin.
        /// </summary>
        [C1.Win.C1Gauge.Localization.C1Category("Data")]
        [C1.Win.C1Gauge.Localization.C1Description("C1BulletGraph.Origin", "Gets or sets the graph origin.")]
        [DefaultValue(0.0)]
        public double Origin
        {
            get { return _model.Origin; }
            set { _model.Origin = value; }
        }

        /// <summary>
        /// Orientation of a C1LinearGauge.
        /// </summary>
        [C1.Win.C1Gauge.Localization.C1Category("Appearance")]
        [C1.Win.C1Gauge.Localization.C1Description("C1LinearGauge.Orientation", "Orientation of a C1LinearGauge.")]
        [DefaultValue(C1GaugeOrientation.Horizontal)]
        public C1GaugeOrientation Orientation
        {
            get { return _model.Orientation; }
            set { _model.Orientation = value; }
        }

        /// <summary>
        /// Indicates whether scale values should appear in reversed order (from Maximum to Minimum).
        /// </summary>
        [C1.Win.C1Gauge.Localization.C1Category("Behavior")]
        [C1.Win.C1Gauge.Localization.C1Description("C1GaugeBase.IsReversed", "Indicates whether scale values should appear in reversed order (from Maximum to Minimum).")]
        [DefaultValue(false)]
        public bool IsReversed
        {
            get { return _model.IsReversed; }
            set { _model.IsReversed = value; }
        }

        /// <summary>
        /// BulletGraphCaption object that defines the appearance of the graph caption.
        /// </summary>
        [C1.Win.C1Gauge.Localization.C1Category("Appearance")]
        [C1.Win.C1Gauge.Localization.C1Description("C1BulletGraph.Caption", "BulletGraphCaption object that defines the appearance of the graph caption.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public BulletGraphCaption Caption
        {
            get { return _model.Caption; }
        }

        /// <summary>
        /// Indicates whether the BulletGraph.Caption property value should be persisted.
        /// </summary>
        /// <returns>True if the BulletGraph.Caption property value should be persisted.</returns>
        protected internal bool ShouldSerializeCaption()
        {
            return _model.Caption.ShouldSerialize();
        }

        /// <summary>
        /// Resets the BulletGraph.Caption property value to default.
        /// </summary>
        protected internal void ResetCaption()
        {
            _model.Caption.Reset();
        }

        /// <summary>
        /// Gets C1BulletGraph styles.
        /// </summary>
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1.Win.C1Gauge.Localization.C1Description("C1BulletGraph.Styles","Gets C1BulletGraph styles.")]
        [C1.Win.C1Gauge.Localization.C1Category("Appearance")]
        public BulletGraphTheme Styles
        {
            get { return _model.Styles; }
        }

        /// <summary>
        /// Indicates whether the C1BulletGraph.Styles property value should be persisted.
        /// </summary>
        /// <returns>True if the C1BulletGraph.Styles property value should be persisted.</returns>
        protected internal bool ShouldSerializeStyles()
        {
            // Styles are persisted only when they differ from the defaults, so forms using the
            // default theme write no style code.
            return !_model.Styles.IsDefault;
        }
        /// <summary>
        /// Resets the C1BulletGraph.Styles property value to default.
        /// </summary>
        protected internal void ResetStyles()
        {
            _model.Styles.Reset();
        }

        /// <summary>
        /// Indicates whether value text should be displayed on the bullet graph.
        /// </summary>
        [C1.Win.C1Gauge.Localization.C1Category("Appearance")]
        [C1.Win.C1Gauge.Localization.C1Description("C1BulletGraph.ShowValue", "Indicates whether the control displays value text at runtime.")]
        [DefaultValue(false)]
        public bool ShowValue
        {
            get { return _model.ShowValueText; }
            set { _model.ShowValueText = value; }
        }

        /// <summary>
        /// A private C1LinearGauge object.
        /// </summary>
        internal C1LinearGauge Gauge
        {
            // The control hosts one linear gauge, expected at index 0 of the container. The "as"
            // cast gives null if that entry is of another type.
            get { return _container.Gauges[0] as C1LinearGauge; }
        }

        /// <summary>
        /// Returns a DecoratorCollection object that contains C1Decorator objects and CustomDecorator objects.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public DecoratorCollection Decorators
        {
            get
            {
                // Kept for designer and serialization use; hidden from the property grid and from
                // IntelliSense.
                return Gauge.Decorators;
            }
        }

        /// <summary>
        /// Returns a ShapeCollection object that contains the face shape objects.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public ShapeCollection FaceShapes
        {
            get
            {
                return Gauge.FaceShapes;
            }
        }

        /// <summary>
        /// Returns an image object representing the BulletGraph. The image is created with the size of the BulletGraph.
        /// </summary>
        /// <returns>An Image object containing graphical representation of the BulletGraph. Its size is equal to the size of the BulletGraph.</returns>
        public Image GetImage()
        {
            // Uses the current control size, so a control that has never been laid out gives an
            // image of its DefaultSize.
            return GetImage(Width, Height);
        }

        /// <summary>
        /// Returns an image object representing the BulletGraph. The image is created with the given width and height.
        /// </summary>
        /// <param name="width">Width of the image.</param>
        /// <param name="height">Height of the image.</param>
        /// <returns>An Image object containing graphical representation of the BulletGraph.</returns>
        public Image GetImage(int width, int height)
        {
            // The 32 bpp ARGB format keeps transparent parts of the graph transparent in the
            // bitmap.
            return GetImage(width, height, PixelFormat.Format32bppArgb);
        }

        /// <summary>
        /// Returns an image object representing the BulletGraph. The image is created with the given width, height and pixel format.
        /// </summary>
        /// <param name="width">Width of the image.</param>
        /// <param name="height">Height of the image.</param>
        /// <param name="format">Pixel format of the image.</param>
        /// <returns>An Image object containing graphical representation of the BulletGraph.</returns>
        public Image GetImage(int width, int height, PixelFormat format)
        {
            // The control's background image and layout are passed along, so the bitmap matches
            // what is shown on screen.
            return _model.GetImage(width, height, format, BackgroundImage, BackgroundImageLayout);
        }

        /// <summary>
        /// Displays a graphical representation of the BulletGraph with the specified size on a target graphics object.
        /// </summary>
        /// <param name="g">Target graphics object for rendering.</param>
        /// <param name="width">Width of the BulletGraph rendering on the target graphics object.</param>
        /// <param name="height">Height of the BulletGraph rendering on the target graphics object.</param>
        public void Render(Graphics g, int width, int height)
        {
            // The background image is drawn here, unlike the overload with a viewport offset,
            // which passes null and ImageLayout.None.
            _model.Render(g, width, height, false, BackgroundImage, BackgroundImageLayout);
        }

        /// <summary>
        /// Displays a graphical representation of the BulletGraph with the specified size on a target graphics object.
        /// </summary>
        /// <param name="g">Target graphics object for rendering.</param>
        /// <param name="x">X coordinate of the viewport in GDI+ world coordinates for rendering.</param>
        /// <param name="y">Y coordinate of the viewport in GDI+ world coordinates for rendering.</param>
        /// <param name="width">Width of the BulletGraph rendering on the target graphics object.</param>
        /// <param name="height">Height of the BulletGraph rendering on the target graphics object.</param>
        public void Render(Graphics g, int x, int y, int width, int height)
        {
            // No background image is drawn when the graph is rendered into a viewport at an
            // offset.
            _model.Render(g, x, y, width, height, false, null, ImageLayout.None);
        }

        /// <summary>
        /// Shows the BulletGraph About box.
        /// </summary>
        public void ShowAboutBox()
        {
            C1.Util.Licensing.ProviderInfo.ShowAboutBox(this);
        }

        protected override Size DefaultSize
        {
            get
            {
                // The default size is wide and short, suited to the horizontal orientation that is
                // the default.
                return new Size(200, 50);
            }
        }

        protected override void OnBindingContextChanged(EventArgs e)
        {
            base.OnBindingContextChanged(e);

            // While initialization is in progress, or after disposal, the binding context is not
            // passed on; a null context is never passed on either.
            if (!_container.Initializing && !IsDisposed)
            {
                BindingContext bc = BindingContext;
                if (bc != null)
                    _container.BindingContext = bc;
            }
        }

        /// <summary>
        /// Performs repaint operation when it's necessary.
        /// </summary>
        /// <param name="pe">Paint event arguments.</param>
        protected override void OnPaint(PaintEventArgs pe)
        {
            GaugeContainer gc = _container;
            // Pending work is checked before drawing. While updating is suppressed, base.OnPaint
            // is skipped too, so Paint handlers do not run for that pass.
            gc.CheckWaiting();
            if (!gc.UpdatingSuppressed)
            {
                Render(pe.Graphics, Width, Height);
                base.OnPaint(pe);
            }
            // State and enabled lists are refreshed only while the control is alive, because
            // painting can come in after disposal has started.
            if (!IsDisposed)
            {
                gc.CheckStateList();
                gc.CheckEnabled();
            }
        }

        /// <summary>
        /// Handles gauge resize.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // The caption layout depends on the control size, so it is updated before the
            // immediate redraw; otherwise the frame would use the old layout.
            _model.UpdateCaption();
            _container.RedrawImmediately();
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            // The font goes to the model only while both the control and the theme provider are
            // still alive. The redraw below runs in every case.
            if (!this.IsDisposed)
            {
                if (!_model.ThemeProvider.IsDisposed)
                    _model.ControlFont = Font;
            }

            // Colors, fonts and the background image all feed the rendered picture, so each change
            // asks the container for a full redraw.
            _container.Redraw(true);
        }

        protected override void OnForeColorChanged(EventArgs e)
        {
            base.OnForeColorChanged(e);
            _container.Redraw(true);
        }

        protected override void OnBackColorChanged(EventArgs e)
        {
            base.OnBackColorChanged(e);
            _container.Redraw(true);
        }

        protected override void OnBackgroundImageChanged(EventArgs e)
        {
            base.OnBackgroundImageChanged(e);
            _container.Redraw(true);
        }

        protected override void OnBackgroundImageLayoutChanged(EventArgs e)
        {
            base.OnBackgroundImageLayoutChanged(e);
            _container.Redraw(true);
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            if (!this.IsDisposed)
            {
                GaugeContainer ge = _container;
                // When the control is disabled, all mouse interaction state is cleared, so a drag
                // or press that was in progress cannot resume after the control is enabled again.
                if (Enabled)
                {
                    ge.ControlEnabled = true;
                }
                else
                {
                    ge.HoveredItem = null;
                    ge.PressedItem = null;
                    ge.LeftButtonPressed = false;
                    ge.CheckDragging = false;
                    ge.DraggingMode = false;
                    ge.ControlEnabled = false;
                    // Gauges and hot spots drop their enabled state after ControlEnabled is
                    // cleared, so they see the control as already disabled.
                    ge.ClearEnabledGauges();
                    ge.HotSpotList.OnEnabledChanged();
                }
                ge.Redraw(true);
            }
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            // A control that becomes visible while enabled marks the container enabled again.
            // Hiding it changes nothing.
            if (!IsDisposed && Enabled)
            {
                _container.ControlEnabled = true;
            }
        }

        #region ISupportInitialize

        void ISupportInitialize.BeginInit()
        {
            // From the designer's BeginInit to EndInit, the container treats property changes as
            // initialization, which holds back work such as passing on the binding context.
            _container.Initializing = true;
        }

        void ISupportInitialize.EndInit()
        {
            _container.Initializing = false;
            // A single immediate redraw after EndInit shows every property that was set during
            // initialization.
            _container.RedrawImmediately();
        }

        #endregion ISupportInitialize

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The model is disposed before the container it was built over.
                if (_model != null)
                    _model.Dispose();
                if (_container != null)
                    _container.Dispose();
            }
            base.Dispose(disposing);
        }

        #region ** ThemeProvider implementation

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ThemeChanged(object newTheme)
        {
            if (newTheme != null)
            {
                // A theme that supplies this key sets BackColor; a theme without it, or no theme
                // at all, removes the themed color.
                string key = "C1Gauge\\BulletGraph\\Common\\BackColor";
                C1ThemeProxy proxy = new C1ThemeProxy(newTheme);

                if (proxy.HasValue(key))
                {
                    // BackColor and the remembered themed color are set together, so a later reset
                    // can tell a themed color from a color the user set.
                    BackColor = _themedBackColor = proxy.GetColor(key);
                }
                else
                {
                    ResetThemedBackColor();
                }
            }
            else
            {
                ResetThemedBackColor();
            }

            // The model receives the theme, even when it is null, after the back color has been
            // handled.
            _model.ApplyTheme(newTheme);
        }

        private void ResetThemedBackColor()
        {
            // Only a BackColor that still equals the last themed color is reset. A color the user
            // set afterwards is kept. When no themed color was ever applied, the stored value is
            // Color.Empty.
            if (object.Equals(BackColor, _themedBackColor))
            {
                _themedBackColor = Color.Empty;
                ResetBackColor();
            }
        }

        #endregion ** end of ThemeProvider implementation

        #region IGaugeHost implementation

        void IGaugeHost.Invalidate()
        {
            // Gauge elements ask the host to invalidate, which is passed to Control.Invalidate and
            // leads to OnPaint.
            Invalidate();
        }

        #endregion IGaugeHost implementation

        /// <summary>
        /// Used as the designer defaults for Minimum, Maximum and Target. For example, a Target of
        /// 75 on the 0 to 100 scale sits three quarters of the way along.
        /// </summary>
        private const double c_min = 0.0;
        private const double c_max = 100.0;
        private const double c_targetValue = 75;
        private BulletGraphModel _model;
        private GaugeContainer _container;
    }
}
