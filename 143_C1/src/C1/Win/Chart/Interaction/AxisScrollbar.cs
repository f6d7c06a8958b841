/*
 * Ties a range slider to one FlexChart axis so the selected window sets that axis's Min and Max.
 * The constructor sizes the slider from the axis's current span and docks itself along the plot
 * area inside the chart. It then hooks two events. Slider changes flow through
 * rangeSlider_ValueChanged into the axis. Every chart render runs ParentChart_Rendered, which
 * reloads the slider bounds from the data extent when that extent changes and realigns the bar to
 * the plot rectangle. The buttons shift the window by SmallChange, and Remove unhooks the render
 * handler and detaches the control.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.GaldaZo;
using Orientation = System.Windows.Forms.Orientation;

namespace C1.Win.Chart.Interaction
{
    [Description("A FlexChart axis scroll bar control supporting additional visual styles.")]
    [DefaultEvent("ValueChanged")]
    public partial class AxisScrollbar : UserControl
    {
        /// <summary>
        /// Mirrors the visibility of both buttons; the setter's early return relies on it staying
        /// in step with them.
        /// </summary>
        private bool _scrollButtonsVisible = true;
        private Axis _parentAxis;
        private FlexChart _parentChart;
        /// <summary>
        /// Starts at Horizontal, the enum's zero value, so assigning Horizontal later returns early
        /// and keeps the left/right docking from the designer.
        /// </summary>
        private Orientation _orientation;
        /// <summary>
        /// Plot rectangle size at the last layout; Empty makes the first size check fail so the
        /// first layout always runs.
        /// </summary>
        private SizeF _oldSize = SizeF.Empty;

        /// <summary>
        /// Initializes a new instance of the <see cref="AxisScrollbar"/> class.
        /// </summary>
        /// <param name="axis">Attaching axis.</param>
        public AxisScrollbar(Axis axis)
        {
            if (axis == null)
            {
                throw new ArgumentNullException();
            }
            // The cast below needs a FlexChart, so any other chart type is rejected with the same
            // exception type.
            if (!(axis.Chart is FlexChart))
            {
                throw new ArgumentNullException();
            }

            // Must run before the property sets below, because they forward to rangeSlider and the
            // buttons created here.
            InitializeComponent();

            this._parentAxis = axis;
            this._parentChart = (FlexChart)axis.Chart;

            axis.Scrollbar = this;
            this.Size = new Size(30, 30);

            // Min-max vals.
            if (_parentAxis.ActualMin < _parentAxis.ActualMax)
            {
                // Each chained assignment sets the bound first (Maximum, then UpperValue). When
                // the axis has no positive span, the designer's 0..100 range is kept.
                this.UpperValue = Maximum = _parentAxis.ActualMax;
                this.LowerValue = Minimum = _parentAxis.ActualMin;
            }

            SetControlEnabled();

            this._parentChart.Rendered += new EventHandler<RenderEventArgs>(ParentChart_Rendered);
            // Hooked only after the initial values are set, so the setup above does not write axis
            // Min/Max.
            rangeSlider.ValueChanged += new EventHandler(rangeSlider_ValueChanged);

            // Axis types other than X and Y keep the default horizontal layout.
            if (axis.AxisType == DorviRo.AxisType.X)
            {
                this.Orientation = Orientation.Horizontal;
            }
            else if (axis.AxisType == DorviRo.AxisType.Y)
            {
                this.Orientation = Orientation.Vertical;
            }

            // Runs after Orientation is set so the correct sizing branch is used.
            this.SetRangeSelectorSize();
            this.rangeSlider.SmallChange = 5;
            // As a child of the chart, Left and Top are chart-client coordinates, which is what
            // PlotRect uses.
            this._parentChart.Controls.Add(this);
        }

        /// <summary>
        /// Gets or sets the value that represents the lowest point of the selected range of values in the scrollbar.
        /// </summary>
        [RefreshProperties(RefreshProperties.Repaint), MergableProperty(true), DefaultValue(0)]
        public double LowerValue
        {
            get
            {
                return this.rangeSlider.LowerValue;
            }

            set
            {
                this.rangeSlider.LowerValue = value;
            }
        }

        /// <summary>
        /// Gets or sets the value that represents the highest point of the selected range of values in the scrollbar.
        /// </summary>
        [RefreshProperties(RefreshProperties.Repaint), MergableProperty(true), DefaultValue(100)]
        public double UpperValue
        {
            get
            {
                return rangeSlider.UpperValue;
            }

            set
            {
                this.rangeSlider.UpperValue = value;
            }
        }

        /// <summary>
        /// Gets or sets a minimum value for the scrollbar.
        /// </summary>
        [RefreshProperties(RefreshProperties.Repaint), MergableProperty(true), DefaultValue(0)]
        public double Minimum
        {
            get
            {
                return this.rangeSlider.Minimum;
            }

            set
            {
                this.rangeSlider.Minimum = value;
            }
        }

        /// <summary>
        /// Gets or sets a maximum value for the scrollbar.
        /// </summary>
        [RefreshProperties(RefreshProperties.Repaint), MergableProperty(true), DefaultValue(100)]
        public double Maximum
        {
            get
            {
                return this.rangeSlider.Maximum;
            }

            set
            {
                this.rangeSlider.Maximum = value;
            }
        }

        /// <summary>
        /// Gets or sets the small change of the control.
        /// </summary>
        [DefaultValue(10)]
        public double SmallChange
        {
            get
            {
                return rangeSlider.SmallChange;
            }

            set
            {
                rangeSlider.SmallChange = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the button is visible in the scrollbar.
        /// </summary>
        [DefaultValue(true)]
        public bool ScrollButtonsVisible
        {
            get
            {
                return this._scrollButtonsVisible;
            }

            set
            {
                if (this._scrollButtonsVisible == value)
                {
                    return;
                }

                this.btnScrollLeft.Visible = value;
                this.btnScrollRight.Visible = value;

                this._scrollButtonsVisible = value;
            }
        }

        /// <summary>
        /// Occurs when the value of the control has changed.
        /// </summary>
        public event EventHandler ValueChanged;

        /// <summary>
        /// Raises the <see cref="ValueChanged"/> event.
        /// </summary>
        protected virtual void OnValueChanged(EventArgs e)
        {
            if (ValueChanged != null)
            {
                ValueChanged(this, e);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the scrollbar is horizontal or vertical.
        /// </summary>
        [DefaultValue(Orientation.Horizontal)]
        public Orientation Orientation
        {
            get
            {
                return this._orientation;
            }

            set
            {
                // Returning early means OrientationChanged is raised only on a real change.
                if (this._orientation == value)
                {
                    return;
                }

                if (value == Orientation.Horizontal)
                {
                    this.btnScrollLeft.Dock = DockStyle.Left;
                    this.btnScrollRight.Dock = DockStyle.Right;

                    this.btnScrollLeft.Text = "<";
                    this.btnScrollRight.Text = ">";
                }
                else
                {
                    // Vertically, the "left" button moves to the bottom and the "right" button to
                    // the top, so each still points toward the values it scrolls to.
                    this.btnScrollLeft.Dock = DockStyle.Bottom;
                    this.btnScrollRight.Dock = DockStyle.Top;

                    this.btnScrollLeft.Text = "v";
                    this.btnScrollRight.Text = "^";
                }

                this.rangeSlider.Orientation = value;
                this._orientation = value;
                OnOrientationChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Occurs when the orientation of the control has changed.
        /// </summary>
        public event EventHandler OrientationChanged;

        /// <summary>
        /// Makes notifying about the user's changing the orientation value.
        /// </summary>
        protected virtual void OnOrientationChanged(EventArgs e)
        {
            if (this.OrientationChanged != null)
            {
                this.OrientationChanged(this, e);
            }
        }

        /// <summary>
        /// Removes scrollbar.
        /// </summary>
        public virtual void Remove()
        {
            // Clears the limits the slider pushed onto the axis. The rangeSlider ValueChanged
            // handler stays attached.
            this._parentAxis.Min = this._parentAxis.Max = double.NaN;
            this._parentChart.Rendered -= new System.EventHandler<RenderEventArgs>(ParentChart_Rendered);
            if (this.Parent != null)
            {
                this.Parent.Controls.Remove(this);
            }
        }

        /// <summary>
        /// Occurs when the Visible property value changes.
        /// </summary>
        /// <param name="e">A System.EventArgs that contains the event data.</param>
        protected override void OnVisibleChanged(System.EventArgs e)
        {
            base.OnVisibleChanged(e);

            // The chart is invalidated so it repaints with the bar shown or hidden.
            if (this._parentChart != null)
            {
                this._parentChart.Invalidate();
            }
        }

        private void rangeSlider_ValueChanged(object sender, System.EventArgs e)
        {
            // Subscribers see the new values before the axis is updated.
            OnValueChanged(e);

            // A page step equals the window width; for example, lower 20 and upper 50 give
            // LargeChange 30, and the axis then shows 20..50.
            this.rangeSlider.LargeChange = UpperValue - LowerValue;

            if (_parentAxis != null)
            {
                _parentAxis.Min = LowerValue;
                _parentAxis.Max = UpperValue;
            }
        }

        private void ParentChart_Rendered(object sender, System.EventArgs e)
        {
            // Set max and min vals.
            double y = _parentAxis.DataMax;
            // Despite the names, y holds the data maximum and x the data minimum.
            double x = _parentAxis.DataMin;

            // The bounds are reset only when the data extent differs from them. A user's window
            // survives renders while the data stays the same, but a change in the data resets it
            // to the full extent.
            if (Minimum != x || Maximum != y)
            {
                // If either end fails DataUtils.IsValid, the bar is disabled and the old bounds
                // stay.
                if (DorviRo.DataUtils.IsValid(x) && DorviRo.DataUtils.IsValid(y))
                {
                    bool enabled = true;

                    // Single-valued data is widened to give the slider a span; for example, 7..7
                    // becomes 6.5..7.5 and is disabled. Because 6.5 no longer equals 7, this
                    // branch runs again on every render.
                    if (y == x)
                    {
                        y += 0.5;
                        x -= 0.5;
                        enabled = false;
                    }

                    this.UpperValue = Maximum = y;
                    this.LowerValue = Minimum = x;
                    this.rangeSlider.Enabled = enabled;
                    this.btnScrollLeft.Enabled = enabled;
                    this.btnScrollRight.Enabled = enabled;
                }
                else
                {
                    this.rangeSlider.Enabled = false;
                    this.btnScrollLeft.Enabled = false;
                    this.btnScrollRight.Enabled = false;
                }
            }

            if (Orientation == Orientation.Horizontal)
            {
                // Skips relayout when the bar already spans the truncated plot width and the plot
                // height matches the last layout. The vertical case below mirrors this.
                if (this.Width == (int)this._parentChart.PlotRect.Width)
                {
                    if (_oldSize.Height == _parentChart.PlotRect.Height)
                    {
                        return;
                    }
                }
            }

            if (Orientation == Orientation.Vertical)
            {
                if (this.Height == (int)this._parentChart.PlotRect.Height)
                {
                    if (_oldSize.Width == _parentChart.PlotRect.Width)
                    {
                        return;
                    }
                }
            }

            // After a relayout, SetControlEnabled may turn the controls back on once the axis
            // regains a span.
            this.SetRangeSelectorSize();
            this.SetControlEnabled();
        }

        private void SetControlEnabled()
        {
            // Disable controls on no data axis.
            if (_parentAxis.ActualMin < _parentAxis.ActualMax)
            {
                // The full axis range is restored only when all three controls are disabled, that
                // is, when recovering from an empty axis. Otherwise the user's window is kept.
                if (rangeSlider.Enabled == false && btnScrollLeft.Enabled == false && btnScrollRight.Enabled == false)
                {
                    // Max and min vals.
                    this.UpperValue = Maximum = _parentAxis.ActualMax;
                    this.LowerValue = Minimum = _parentAxis.ActualMin;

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

        private void SetRangeSelectorSize()
        {
            if (this.Orientation == Orientation.Horizontal)
            {
                // Returns only when the length along the bar matches and the whole plot size is
                // unchanged since the last layout.
                if (this.Width == this._parentChart.PlotRect.Width && _oldSize == this._parentChart.PlotRect.Size)
                {
                    return;
                }

                this.Left = (int)this._parentChart.PlotRect.Left;
                // The bar sits at the chart's top edge for a top-positioned axis and at the bottom
                // edge otherwise, keeping its current height.
                this.Top = this._parentAxis.Position == DorviRo.Position.Top ? 0 : this._parentChart.Height - this.Height;
                this.Width = (int)this._parentChart.PlotRect.Width;
            }
            else
            {
                if (this.Height == this._parentChart.PlotRect.Height && _oldSize == this._parentChart.PlotRect.Size)
                {
                    return;
                }

                // A left-positioned axis puts the bar at the chart's left edge; otherwise it goes
                // to the right edge.
                this.Left = this._parentAxis.Position == DorviRo.Position.Left ? 0 : this._parentChart.Width - this.Width;
                this.Top = (int)this._parentChart.PlotRect.Top;
                this.Height = (int)this._parentChart.PlotRect.Height;
            }

            // Recorded so later renders can skip relayout while the plot size is unchanged.
            _oldSize = this._parentChart.PlotRect.Size;
        }

        private void btnScrollLeft_Click(object sender, EventArgs e)
        {
            // The upper value moves by however far LowerValue actually moved, so the window width
            // is kept. For example, 20..50 with SmallChange 5 becomes 15..45.
            double oldPosition = this.LowerValue;
            this.LowerValue -= rangeSlider.SmallChange;
            this.UpperValue -= oldPosition - this.LowerValue;
        }

        private void btnScrollRight_Click(object sender, EventArgs e)
        {
            // This mirrors the left button: UpperValue moves first and LowerValue follows by the
            // actual change. For example, 20..50 becomes 25..55.
            double oldPosition = this.UpperValue;
            this.UpperValue += rangeSlider.SmallChange;
            this.LowerValue += this.UpperValue - oldPosition;
        }
    }
}
