/*
 * A WinForms control that lets the user scroll and narrow the visible range of one FlexChart axis,
 * using a range slider placed between two arrow buttons. The constructor seeds the slider from the
 * axis's actual range, docks the buttons by orientation, places the bar over the chart and
 * subscribes to the chart's Rendered event. Slider value changes are written into the axis Min and
 * Max through rangeSlider_ValueChanged. After each render, OnRendered pulls the axis's effective
 * range back into the slider bounds, enables or disables the controls, and moves the bar when the
 * plot rectangle has changed. SetRange moves the thumbs without that write-back.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using DorviRo;
using C1.Win.C1Themes.Shared;
using C1.Win.Chart.Localization;

namespace C1.Win.Chart.Interaction
{
    /// <summary>
    /// Represents an axis scrollbar for FlexChart control with additional visual styles.
    /// </summary>
    [C1Description("Interaction.AxisScrollbar", "Represents an axis scrollbar for FlexChart control with additional visual styles.")]
    [DefaultEvent("ValueChanged")]
    [ToolboxItem(false)]
    public class AxisScrollbar : UserControl, IC1ThemeControl
    {
        /// <summary>
        /// Specifies the position of the C1AxisScrollbar control.
        /// </summary>
        public enum ScrollbarPosition
        {
            /// <summary>
            /// The control is positioned outside the chart element.
            /// </summary>
            Outside,
            /// <summary>
            /// The control is positioned inside the chart element.
            /// </summary>
            Inside
        }

        /// <summary>
        /// The axis this bar controls; the constructor stores the bar on it through _axisControl,
        /// and Remove resets its Min and Max.
        /// </summary>
        Axis _axis;

        /// <summary>
        /// The axis's chart, cast to FlexChart; the bar is added to its Controls and listens to its
        /// Rendered event.
        /// </summary>
        FlexChart _chart;

        /// <summary>
        /// Set from the axis type before InitializeComponent runs, because InitializeButtons reads
        /// it to choose docking and arrow direction.
        /// </summary>
        private Orientation _orientation = Orientation.Horizontal;

        /// <summary>
        /// False while the constructor runs and after ResetInitialized; true once construction
        /// ends, so that only later changes to Minimum or Maximum mark a bound as held.
        /// </summary>
        private bool _ignoreValueChanged;

        /// <summary>
        /// When set, OnRendered keeps the current Minimum or Maximum instead of taking the axis's
        /// EffectiveMin or EffectiveMax.
        /// </summary>
        private bool _ignoreMinimumChanged, _ignoreMaximumChanged;

        private IContainer components;
        /// <summary>
        /// Decreasing button: shifts the range toward lower values; docked left when horizontal and
        /// at the bottom when vertical.
        /// </summary>
        private Button btnScrollLeft;
        /// <summary>
        /// Increasing button: docked right when horizontal and at the top when vertical.
        /// </summary>
        private Button btnScrollRight;
        /// <summary>
        /// Fills the space between the two buttons; it holds the values behind LowerValue,
        /// UpperValue, Minimum, Maximum and SmallChange.
        /// </summary>
        private C1RangeSlider rangeSlider;
        /// <summary>
        /// Gets or sets the current lower magnitude of the range control.
        /// </summary>
        [RefreshProperties(RefreshProperties.Repaint)]
        [MergableProperty(true)]
        [DefaultValue(0)]
        [C1Description("Interaction.AxisScrollbar.LowerValue", "Gets or sets the current lower magnitude of the range control.")]
        public double LowerValue
        {
            // Pass-through to the slider; the axis itself is updated only through the slider's
            // ValueChanged handler, not here.
            get { return rangeSlider.LowerValue; }
            set { rangeSlider.LowerValue = value; }
        }

        /// <summary>
        /// Gets or sets the current upper magnitude of the range control.
        /// </summary>
        [RefreshProperties(RefreshProperties.Repaint)]
        [MergableProperty(true)]
        [DefaultValue(100)]
        [C1Description("Interaction.AxisScrollbar.UpperValue", "Gets or sets the current upper magnitude of the range control.")]
        public double UpperValue
        {
            get { return rangeSlider.UpperValue; }
            set { rangeSlider.UpperValue = value; }
        }

        /// <summary>
        /// Gets or sets the minimum possible value of the range element.
        /// </summary>
        [RefreshProperties(RefreshProperties.Repaint)]
        [MergableProperty(true)]
        [DefaultValue(0)]
        [C1Description("Interaction.AxisScrollbar.Minimum", "Gets or sets the minimum possible value of the range element.")]
        public double Minimum
        {
            get { return rangeSlider.Minimum; }
            set
            {
                // Marks the lower bound as held only when the value really changes after
                // construction; OnRendered then stops overwriting it from the axis. Assigning the
                // same value leaves the flag untouched.
                if (rangeSlider.Minimum != value && _ignoreValueChanged)
                    _ignoreMinimumChanged = true;
                rangeSlider.Minimum = value;
            }
        }

        /// <summary>
        /// Gets or sets the maximum possible value of the range element.
        /// </summary>
        [RefreshProperties(RefreshProperties.Repaint)]
        [MergableProperty(true)]
        [DefaultValue(100)]
        [C1Description("Interaction.AxisScrollbar.Maximum", "Gets or sets the maximum possible value of the range element.")]
        public double Maximum
        {
            get { return rangeSlider.Maximum; }
            set
            {
                // Same rule as Minimum, for the upper bound.
                if (rangeSlider.Maximum != value && _ignoreValueChanged)
                    _ignoreMaximumChanged = true;
                rangeSlider.Maximum = value;
            }
        }

        /// <summary>
        /// Gets or sets the value to be added to or subtracted from the LowerValue or UpperValue properties when the lower value thumb or upper value thumb is moved a small distance.
        /// </summary>
        [DefaultValue(10)]
        [C1Description("Interaction.AxisScrollbar.SmallChange", "Gets or sets the value to be added to or subtracted from the LowerValue or UpperValue properties when the lower value thumb or upper value thumb is moved a small distance.")]
        public double SmallChange
        {
            get { return rangeSlider.SmallChange; }
            set { rangeSlider.SmallChange = value; }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether scroll buttons should be displayed.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("Interaction.AxisScrollbar.ScrollButtonsVisible", "Gets or sets a value that indicates whether scroll buttons should be displayed.")]
        [DefaultValue(true)]
        public bool ScrollButtonsVisible
        {
            get
            {
                return _arrowKeysVisible;
            }
            set
            {
                // Both buttons share this single visibility flag.
                if (_arrowKeysVisible == value)
                    return;

                btnScrollLeft.Visible = value;
                btnScrollRight.Visible = value;
                _arrowKeysVisible = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating the horizontal or vertical orientation of the C1RangeSlider.
        /// </summary>
        [DefaultValue(Orientation.Horizontal)]
        [C1Description("Interaction.AxisScrollbar.Orientation", "Gets or sets a value indicating the horizontal or vertical orientation of the C1RangeSlider.")]
        public Orientation Orientation
        {
            // Changing this after construction does not re-dock the buttons or turn the slider;
            // only UpdatePosition reads it again, to decide whether width or height follows the
            // axis rectangle.
            get { return _orientation; }
            set { _orientation = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating the horizontal or vertical orientation of the C1RangeSlider.
        /// </summary>
        [DefaultValue(ScrollbarPosition.Outside)]
        [C1Description("Interaction.AxisScrollbar.Orientation", "Gets or sets a value indicating the horizontal or vertical orientation of the C1RangeSlider.")]
        public ScrollbarPosition Position { get; set; }

        /// <summary>
        /// Fires when any of the properties: <see cref="LowerValue" /> or <see cref="UpperValue" /> changes.
        /// </summary>
        [C1Description("Interaction.AxisScrollbar.ValueChanged", "Fires when any of the properties: LowerValue or UpperValue changes.")]
        public event EventHandler ValueChanged;

        /// <summary>
        /// Raises the <see cref="ValueChanged" /> event.
        /// </summary>
        /// <param name="e">A <see cref="EventArgs" /> that contains the event data.</param>
        protected virtual void OnValueChanged(EventArgs e)
        {
            if (ValueChanged != null)
                ValueChanged(this, e);
        }

        /// <summary>
        /// Fires when the <see cref="Orientation" /> property changes.
        /// </summary>
        [C1Description("Interaction.AxisScrollbar.OrientationChanged", "Fires when the property changes.")]
        public event EventHandler OrientationChanged;

        /// <summary>
        /// Raises the <see cref="OrientationChanged" /> event.
        /// </summary>
        /// <param name="e">A <see cref="EventArgs" /> that contains the event data.</param>
        protected virtual void OnOrientationChanged(EventArgs e)
        {
            if (OrientationChanged != null)
                OrientationChanged(this, e);
        }

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.Control.VisibleChanged" /> event.
        /// </summary>
        /// <param name="e">A <see cref="T:System.EventArgs" /> that contains the event data.</param>
        protected override void OnVisibleChanged(EventArgs e)
        {
            // The chart is repainted so its layout reflects the bar being shown or hidden.
            base.OnVisibleChanged(e);
            if (_chart != null)
                _chart.Invalidate();
        }

        /// <summary>
        /// Fills a triangle on a grid of thirds of the control size, so the arrow scales with the
        /// button. For a 30 by 30 button the Left case gives points (10,15), (20,10), (20,20),
        /// pointing left. Right mirrors it, Top puts the apex on the upper third pointing up, and
        /// any other position points down.
        /// </summary>
        private void DrawUpArrow(Control sender, Graphics gr, DorviRo.Position position)
        {
            gr.SmoothingMode = SmoothingMode.AntiAlias;
            float h1 = sender.Width / 3f, h2 = sender.Width / 2f, v1 = sender.Height / 3f, v2 = sender.Height / 2f;

            switch (position)
            {
                case DorviRo.Position.Left:
                    PointF[] up = { new PointF(h1, v2), new PointF(h1 * 2, v1), new PointF(h1 * 2, v1 * 2) };
                    gr.FillPolygon(SystemBrushes.ControlText, up);
                    break;
                case DorviRo.Position.Right:
                    PointF[] upside = { new PointF(h1 * 2, v2), new PointF(h1, v1), new PointF(h1, v1 * 2) };
                    gr.FillPolygon(SystemBrushes.ControlText, upside);
                    break;
                case DorviRo.Position.Top:
                    PointF[] bottom = { new PointF(h2, v1), new PointF(h1, v1 * 2), new PointF(h1 * 2, v1 * 2) };
                    gr.FillPolygon(SystemBrushes.ControlText, bottom);
                    break;
                default:
                    PointF[] left = { new PointF(h2, v1 * 2), new PointF(h1, v1), new PointF(h1 * 2, v1) };
                    gr.FillPolygon(SystemBrushes.ControlText, left);
                    break;
            }
        }
        /// <summary>
        /// Four Paint handlers, one per arrow direction: 0 left and 1 right for the horizontal
        /// layout, 2 up and 3 down for the vertical one; InitializeButtons attaches them.
        /// </summary>
        private void rotateButton_Paint0(object sender, PaintEventArgs e)
        {
            Control c = sender as Control;
            Graphics g = e.Graphics;
            DrawUpArrow(c, g, DorviRo.Position.Left);
        }
        private void rotateButton_Paint1(object sender, PaintEventArgs e)
        {
            Control c = sender as Control;
            Graphics g = e.Graphics;
            DrawUpArrow(c, g, DorviRo.Position.Right);
        }

        private void rotateButton_Paint2(object sender, PaintEventArgs e)
        {
            Control c = sender as Control;
            Graphics g = e.Graphics;
            DrawUpArrow(c, g, DorviRo.Position.Top);
        }

        private void rotateButton_Paint3(object sender, PaintEventArgs e)
        {
            Control c = sender as Control;
            Graphics g = e.Graphics;
            DrawUpArrow(c, g, DorviRo.Position.Bottom);
        }

        private bool _arrowKeysVisible = true;
        private RectangleF rect = RectangleF.Empty;
        /// <summary>
        /// Initializes a new instance of the <see cref="AxisScrollbar" /> class.
        /// </summary>
        /// <param name="axis">The axis to show the axis scrollbar for.</param>
        public AxisScrollbar(Axis axis)
        {
            // Both checks throw ArgumentNullException: one for a null axis, the other for an axis
            // whose chart is not a FlexChart.
            if (axis == null)
                throw new ArgumentNullException();
            if (!(axis.Chart is FlexChart))
                throw new ArgumentNullException();
            // Orientation must be known before InitializeButtons runs; an X axis gives horizontal,
            // a Y axis vertical, and any other axis type keeps the default horizontal.
            if (axis.AxisType == AxisType.X)
                Orientation = Orientation.Horizontal;
            else if (axis.AxisType == AxisType.Y)
                Orientation = Orientation.Vertical;
            InitializeComponent();
            InitializeButtons();
            this.Margin = new Padding(4);
            _axis = axis;
            _chart = axis.Chart as FlexChart;
            axis._axisControl = this;
            Size = new Size(30, 30);

            // Slider bounds are seeded only from a non-empty axis range. Maximum is assigned
            // before UpperValue and Minimum before LowerValue, so each thumb gets its bound first.
            // With an empty or reversed range the designer defaults of 0 to 100 remain, and
            // UpdateEnability disables the controls.
            if (_axis.ActualMin < _axis.ActualMax)
            {
                UpperValue = Maximum = _axis.ActualMax;
                LowerValue = Minimum = _axis.ActualMin;
            }
            UpdateEnability();
            _chart.Rendered += OnRendered;
            // The handler is attached only after the initial values are set, so seeding does not
            // write back into the axis Min and Max.
            rangeSlider.ValueChanged += new EventHandler(rangeSlider_ValueChanged);
            if (axis.AxisType == AxisType.X)
                Orientation = Orientation.Horizontal;
            else if (axis.AxisType == AxisType.Y)
                Orientation = Orientation.Vertical;
            UpdatePosition();
            // Each button click moves the range by this many axis units.
            rangeSlider.SmallChange = 5;
            _chart.Controls.Add(this);
            // Set last so the Minimum and Maximum assignments above do not mark any bound as held.
            _ignoreValueChanged = true;
        }

        /// <summary>
        /// Raises ValueChanged first, then keeps LargeChange equal to the width of the selected
        /// range (20 to 50 gives 30), then writes both thumbs into the axis Min and Max.
        /// </summary>
        private void rangeSlider_ValueChanged(object sender, EventArgs e)
        {
            OnValueChanged(e);
            rangeSlider.LargeChange = UpperValue - LowerValue;
            if (_axis != null)
            {
                _axis.Min = LowerValue;
                _axis.Max = UpperValue;
            }
        }

        private void OnRendered(object sender, RenderEventArgs e)
        {
            // Renders made for printing are skipped, so printing does not change the bar's state.
            if (e.Engine is ChartRenderEngine engine && engine.IsPrinting)
                return;

            // A held bound keeps the slider's own value; otherwise the axis's effective range is
            // taken.
            var max = _ignoreMaximumChanged ? Maximum : _axis.EffectiveMax;
            var min = _ignoreMinimumChanged ? Minimum : _axis.EffectiveMin;

            // When both bounds already match, the values are left alone and the three controls are
            // simply enabled.
            if (Minimum != min || Maximum != max)
            {
                // If either bound fails DataUtils.IsValid, all three controls are disabled and the
                // values are left as they are.
                if (DataUtils.IsValid(min) && DataUtils.IsValid(max))
                {
                    bool changed = true;
                    // A zero-width range is widened by half a unit each way, so min = max = 3
                    // becomes 2.5 to 3.5. The controls are then disabled because there is nothing
                    // to scroll.
                    if (Math.Abs(max - min) < double.Epsilon)
                    {
                        max += 0.5;
                        min -= 0.5;
                        changed = false;
                    }

                    bool maxChanged = Maximum != max;
                    // The Maximum setter raises _ignoreMaximumChanged again when the value changes
                    // after construction, so the next lines clear it: a bound taken from the axis
                    // must not count as held. A held bound that is not widened has max equal to
                    // Maximum, so its flag stays set.
                    UpperValue = Maximum = max;
                    if (maxChanged)
                        _ignoreMaximumChanged = false;

                    bool minChanged = Minimum != min;
                    LowerValue = Minimum = min;
                    if (minChanged)
                        _ignoreMinimumChanged = false;

                    // The controls are enabled only when the range has a non-zero width.
                    rangeSlider.Enabled = changed;
                    btnScrollLeft.Enabled = changed;
                    btnScrollRight.Enabled = changed;
                }
                else
                {
                    rangeSlider.Enabled = false;
                    btnScrollLeft.Enabled = false;
                    btnScrollRight.Enabled = false;
                }
            }
            else
                rangeSlider.Enabled = btnScrollLeft.Enabled = btnScrollRight.Enabled = true;


            // rect holds the plot rectangle from the last UpdatePosition, so the bar is moved only
            // when the layout has changed.
            if (_chart.PlotRect != rect)
            {
                UpdatePosition();
                UpdateEnability();
            }
        }

        /// <summary>
        /// Re-seeds the values and re-enables the controls only when the axis range is non-empty
        /// and all three controls are disabled, so recovery starts from the axis's actual range. An
        /// empty or reversed range disables them.
        /// </summary>
        private void UpdateEnability()
        {
            if (_axis.ActualMin < _axis.ActualMax)
            {
                if (!rangeSlider.Enabled && !btnScrollLeft.Enabled && !btnScrollRight.Enabled)
                {
                    UpperValue = Maximum = _axis.ActualMax;
                    LowerValue = Minimum = _axis.ActualMin;
                    rangeSlider.Enabled = true;
                    btnScrollLeft.Enabled = true;
                    btnScrollRight.Enabled = true;
                }
            }
            else
            {
                rangeSlider.Enabled = false;
                btnScrollLeft.Enabled = false;
                btnScrollRight.Enabled = false;
            }
        }

        /// <summary>
        /// Resolves where the axis is drawn. Auto becomes Bottom for X and Left for Y; a side that
        /// does not fit the axis type becomes None, which hides the bar; any other value passes
        /// through.
        /// </summary>
        private DorviRo.Position GetPosition()
        {
            Axis axis = _axis;
            DorviRo.Position position = axis.Position;
            if (axis.AxisType == AxisType.X)
            {
                if (position == DorviRo.Position.Auto)
                    position = DorviRo.Position.Bottom;
                else if (position == DorviRo.Position.Left || position == DorviRo.Position.Right)
                    position = DorviRo.Position.None;
            }
            else
            {
                if (position == DorviRo.Position.Auto)
                    position = DorviRo.Position.Left;
                else if (position == DorviRo.Position.Bottom || position == DorviRo.Position.Top)
                    position = DorviRo.Position.None;
            }
            return position;
        }

        private void UpdatePosition()
        {
            var axisRect = _axis._axisEngine.AxisRect;
            DorviRo.Position position = GetPosition();
            DorviRo._Size _titleSize = _axis._axisEngine.TitleSize;
            int margin = Margin.All;
            if (position == DorviRo.Position.None)
            {
                this.Visible = false;
                return;
            }
            this.Visible = true;
            // The long side follows the axis rectangle; the short side keeps the size set earlier,
            // 30 pixels after construction.
            if (Orientation == Orientation.Horizontal)
            {
                this.Width = (int)axisRect.Width;
                this.Left = (int)axisRect.Left;
            }
            else
            {
                this.Height = (int)axisRect.Height;
                this.Top = (int)axisRect.Top;
            }
            // Inside places the bar on the plot-side edge of the axis rectangle. A bottom axis
            // puts it at the rectangle's top, a top axis at its bottom minus the bar height, a
            // left axis at its right minus the bar width, and any other position at its left.
            if (Position == ScrollbarPosition.Inside)
            {
                switch (position)
                {
                    case DorviRo.Position.Bottom:
                        this.Top = (int)axisRect.Top;
                        break;
                    case DorviRo.Position.Top:
                        this.Top = (int)axisRect.Bottom - this.Height;
                        break;
                    case DorviRo.Position.Left:
                        this.Left = (int)axisRect.Right - this.Width;
                        break;
                    default:
                        this.Left = (int)axisRect.Left;
                        break;
                }
            }
            else
            {
                // Outside places the bar beyond the axis title plus the margin. For a bottom axis
                // with axisRect.Bottom 400, bar height 30, title height 16 and margin 4: Top = 400
                // - 30 - 16 - 4 = 350. The title's Height is also used in the left and right
                // cases.
                switch (position)
                {
                    case DorviRo.Position.Bottom:
                        this.Top = (int)(axisRect.Bottom - this.Height - _titleSize.Height - margin);
                        break;
                    case DorviRo.Position.Top:
                        this.Top = (int)(axisRect.Top + _titleSize.Height + margin);
                        break;
                    case DorviRo.Position.Left:
                        this.Left = (int)(axisRect.Left + _titleSize.Height + margin);
                        break;
                    default:
                        this.Left = (int)(axisRect.Right - this.Width - _titleSize.Height - margin);
                        break;
                }
            }
            // Stored for the layout-change check in OnRendered.
            rect = _chart.PlotRect;
        }

        /// <summary>
        /// Removes this <see cref="AxisScrollbar"/> from the associated <see cref="FlexChart"/>.
        /// </summary>
        public virtual void Remove()
        {
            // The bar's own axis is reset to NaN, which returns it to automatic scaling.
            _axis.Min = _axis.Max = double.NaN;
            // Unsubscribing stops later renders from updating the removed bar.
            _chart.Rendered -= OnRendered;

            if(Parent != null)
                Parent.Controls.Remove(this);
        }


        internal void SetRange(double minimum, double maximum)
        {
            // Detaches the handler while the thumbs are set, so the new range is not written back
            // into the axis Min and Max and this handler does not raise ValueChanged.
            rangeSlider.ValueChanged -= new EventHandler(rangeSlider_ValueChanged);
            LowerValue = minimum;
            UpperValue = maximum;
            rangeSlider.ValueChanged += new EventHandler(rangeSlider_ValueChanged);
        }

        /// <summary>
        /// Shifts the range down while keeping its width. The upper value moves by the change
        /// LowerValue actually took, not by SmallChange. With a step of 5, a range of 20 to 40
        /// becomes 15 to 35.
        /// </summary>
        private void buttonLeft_Click(object sender, EventArgs e)
        {
            double oldMin = LowerValue;
            LowerValue -= rangeSlider.SmallChange;
            UpperValue -= (oldMin - LowerValue);
        }

        /// <summary>
        /// Mirror of the left click: shifts the range up, and the lower value follows the actual
        /// change of UpperValue.
        /// </summary>
        private void buttonRight_Click(object sender, EventArgs e)
        {
            double oldMax = UpperValue;
            UpperValue += rangeSlider.SmallChange;
            LowerValue += (UpperValue - oldMax);
        }

        /// <summary>
        /// In the vertical layout, the decreasing button goes to the bottom with a down arrow, the
        /// increasing one goes to the top with an up arrow, and the slider is turned vertical. The
        /// horizontal layout keeps left and right docking and the slider's designer orientation.
        /// </summary>
        private void InitializeButtons()
        {
            if (Orientation == Orientation.Vertical)
            {
                btnScrollLeft.Dock = DockStyle.Bottom;
                btnScrollRight.Dock = DockStyle.Top;

                btnScrollLeft.Paint += new PaintEventHandler(this.rotateButton_Paint3);
                btnScrollRight.Paint += new PaintEventHandler(this.rotateButton_Paint2);

                rangeSlider.Orientation = Orientation;
                OnOrientationChanged(EventArgs.Empty);
            }
            else
            {
                btnScrollLeft.Dock = DockStyle.Left;
                btnScrollRight.Dock = DockStyle.Right;

                btnScrollLeft.Paint += new PaintEventHandler(this.rotateButton_Paint0);
                btnScrollRight.Paint += new PaintEventHandler(this.rotateButton_Paint1);
            }
        }

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.Control.SizeChanged" /> event.
        /// </summary>
        /// <param name="e">A <see cref="T:System.EventArgs" /> that contains the event data.</param>
        protected override void OnSizeChanged(EventArgs e)
        {
            // The arrows are drawn from the button size, so they are repainted on resize.
            btnScrollLeft.Invalidate();
            btnScrollRight.Invalidate();
            base.OnSizeChanged(e);
        }

        internal void ResetInitialized()
        {
            // Clearing the flag lets later Minimum and Maximum assignments pass without marking
            // bounds as held.
            _ignoreValueChanged = false;
        }

        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="T:System.Windows.Forms.UserControl" /> and its child controls and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Designer
        /// <summary>
        /// The slider is added to Controls before the buttons, so the docked buttons take the edges
        /// and the Fill-docked slider gets the space left between them. LargeChange is computed
        /// after LowerValue and UpperValue are set, giving 100.
        /// </summary>
        void InitializeComponent()
        {
            btnScrollLeft = new Button();
            btnScrollRight = new Button();
            rangeSlider = new C1RangeSlider();
            SuspendLayout();
            // 
            // btnScrollLeft
            // 
            btnScrollLeft.FlatStyle = FlatStyle.Flat;
            btnScrollLeft.FlatAppearance.BorderColor = Color.Gray;
            btnScrollLeft.BackColor = Color.Transparent;
            btnScrollLeft.Dock = DockStyle.Left;
            btnScrollLeft.Location = new Point(0, 0);
            btnScrollLeft.Margin = new Padding(0);
            btnScrollLeft.Padding = new Padding(0);
            btnScrollLeft.Name = "btnScrollLeft";
            btnScrollLeft.Size = new Size(20, 20);
            btnScrollLeft.TabIndex = 0;
            btnScrollLeft.Font = new Font("Webdings", 12);
            btnScrollLeft.TextAlign = ContentAlignment.MiddleCenter;
            btnScrollLeft.UseVisualStyleBackColor = false;
            btnScrollLeft.UseCompatibleTextRendering = true;
            btnScrollLeft.Click += new EventHandler(buttonLeft_Click);
            // 
            // btnScrollRight
            // 
            btnScrollRight.FlatStyle = FlatStyle.Flat;
            btnScrollRight.FlatAppearance.BorderColor = Color.Gray;
            btnScrollRight.BackColor = Color.Transparent;
            btnScrollRight.Dock = DockStyle.Right;
            btnScrollRight.Location = new Point(504, 0);
            btnScrollRight.Margin = new Padding(0);
            btnScrollRight.Padding = new Padding(0);
            btnScrollRight.Name = "btnScrollRight";
            btnScrollRight.Size = new Size(20, 20);
            btnScrollRight.TabIndex = 1;
            btnScrollRight.Font = new Font("Webdings", 12);
            btnScrollRight.TextAlign = ContentAlignment.MiddleCenter;
            btnScrollRight.UseVisualStyleBackColor = false;
            btnScrollRight.UseCompatibleTextRendering = true;
            btnScrollRight.Click += new EventHandler(buttonRight_Click);
            // 
            // rangeSlider
            // 
            rangeSlider.Dock = DockStyle.Fill;
            rangeSlider.Location = new Point(20, 0);
            rangeSlider.LowerValue = 0D;
            rangeSlider.Margin = new Padding(2, 2, 2, 2);
            rangeSlider.Maximum = 100D;
            rangeSlider.Minimum = 0D;
            rangeSlider.Name = "rangeSlider";
            rangeSlider.Size = new Size(484, 73);
            rangeSlider.Styles.BarStyle.SelectedAreaColor = SystemColors.ControlDark;
            rangeSlider.Styles.ThumbStyle.BorderColor = Color.Gray;
            rangeSlider.Styles.ThumbStyle.BackColor = Color.LightGray;
            rangeSlider.Styles.ThumbStyle.HotBorderColor = Color.Gray;
            rangeSlider.Styles.ThumbStyle.HotBackColor = Color.LightGray;
            rangeSlider.Styles.ThumbStyle.PressedBorderColor = Color.Gray;
            rangeSlider.Styles.ThumbStyle.PressedBackColor = Color.LightGray;
            rangeSlider.TabIndex = 2;
            rangeSlider.Text = "c1RangeSlider1";
            rangeSlider.UpperValue = 100D;
            rangeSlider.IsRangeBarVisible = false;
            rangeSlider.Padding = new Padding(0);
            rangeSlider.ScrollBehavior = RangeSliderScrollBehavior.Range;
            rangeSlider.LargeChange = UpperValue - LowerValue;
            rangeSlider.IsDirectionReversed = false;
            // 
            // AxisScrollbar
            // 
            BackColor = SystemColors.Control;
            Controls.Add(rangeSlider);
            Controls.Add(btnScrollRight);
            Controls.Add(btnScrollLeft);
            this.Name = "AxisScrollbar";
            this.Size = new System.Drawing.Size(524, 73);
            ResumeLayout(false);
        }

        /// <summary>
        /// Applies the specified theme to the scroll buttons and the range slider.
        /// </summary>
        /// <param name="theme">The theme to apply, or null to restore the default appearance.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void ThemeChanged(object theme)
        {
            // A non-null theme is applied to both buttons through ThemeApplier; null restores the
            // button defaults through ThemeChangedHelper. The slider receives the theme, or null,
            // in both cases.
            if (theme != null)
            {
                var themeWrapper = new ThemeApplier(theme);
                themeWrapper.ApplyThemeToObject(this.btnScrollLeft);
                themeWrapper.ApplyThemeToObject(this.btnScrollRight);
            }
            else
            {
                ThemeChangedHelper(this.btnScrollLeft);
                ThemeChangedHelper(this.btnScrollRight);
            }

            rangeSlider.ThemeChanged(theme);
        }

        /// <summary>
        /// Resets colors, background image and flat-appearance settings to their defaults. This
        /// also replaces the designer's gray border color with Color.Empty.
        /// </summary>
        void ThemeChangedHelper(ButtonBase btn)
        {
            btn.ResetForeColor();
            btn.ResetBackColor();
            btn.BackgroundImage = null;
            btn.BackgroundImageLayout = ImageLayout.Tile;
            btn.FlatAppearance.BorderColor = Color.Empty;
            btn.FlatAppearance.BorderSize = 1;
            btn.FlatAppearance.CheckedBackColor = Color.Empty;
            btn.FlatAppearance.MouseDownBackColor = Color.Empty;
            btn.FlatAppearance.MouseOverBackColor = Color.Empty;
        }
        #endregion Designer
    }
}
