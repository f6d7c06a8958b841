/*
 * Ties a range slider and two step buttons to one chart axis, so that the selected window becomes
 * that axis's Min and Max. The constructor binds to the axis and seeds the range from
 * ActualMin/ActualMax. It then hooks the chart's Rendered event and the slider's ValueChanged
 * event, and adds itself to the chart's controls. Slider changes are written into the axis limits.
 * Each render compares the slider bounds with DataMin/DataMax, resets the range and enabled state
 * when they differ, and moves the control over the axis when the plot rectangle has moved. Remove
 * detaches from Rendered and sets both axis limits to NaN.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DorviRo;
using C1.Win.Chart.Localization;

namespace C1.Win.Chart.Interaction
{
    /// <summary>
    /// Represents an axis scrollbar control for <see cref="FlexChart"/> control.
    /// </summary>
    [ToolboxItem(false)]
    [DefaultEvent("ValueChanged")]
    [C1Description("Interaction.AxisScrollbar", "Represents an axis scrollbar for FlexChart control with additional visual styles.")]
    public class AxisScrollbar : UserControl, C1Themes.Shared.IC1ThemeControl
    {
        /// <summary>
        /// Axis whose Min and Max this control drives. It is set once in the constructor and read
        /// by every handler.
        /// </summary>
        private Axis _parentAxis;
        private FlexChart _parentChart;
        private bool _scrollButtonsVisible = true;
        private Orientation _orientation;
        /// <summary>
        /// Plot rectangle at the last positioning. ParentChart_Rendered compares against it so that
        /// the control is only repositioned after the plot area has moved.
        /// </summary>
        private RectangleF _oldRect = RectangleF.Empty;
        /// <summary>
        /// OnSizeChanged switches between these two fonts by control height. Keeping them as fields
        /// reuses the same instances on every resize.
        /// </summary>
        private Font btnFont8 = new Font("Webdings", 8);
        private Font btnFont12 = new Font("Webdings", 12);

        /// <summary>
        /// Gets or sets the current lower magnitude of the range control.
        /// </summary>
        [DefaultValue(0)]
        [MergableProperty(true)]
        [RefreshProperties(RefreshProperties.Repaint)]
        [C1Description("Interaction.AxisScrollbar.LowerValue", "Gets or sets the current lower magnitude of the range control.")]
        public double LowerValue
        {
            get
            {
                // Holds no value of its own. This property and the ones below all forward to
                // rangeSlider, so any rules on their ranges are the slider's.
                return rangeSlider.LowerValue;
            }
            set
            {
                rangeSlider.LowerValue = value;
            }
        }

        /// <summary>
        /// Gets or sets the current upper magnitude of the range control. 
        /// </summary>
        [DefaultValue(100)]
        [MergableProperty(true)]
        [RefreshProperties(RefreshProperties.Repaint)]
        [C1Description("Interaction.AxisScrollbar.UpperValue", "Gets or sets the current upper magnitude of the range control.")]
        public double UpperValue
        {
            get
            {
                return rangeSlider.UpperValue;
            }
            set
            {
                rangeSlider.UpperValue = value;
            }
        }

        /// <summary>
        /// Gets or sets the minimum possible value of the range element.
        /// </summary>
        [DefaultValue(0)]
        [MergableProperty(true)]
        [RefreshProperties(RefreshProperties.Repaint)]
        [C1Description("Interaction.AxisScrollbar.Minimum", "Gets or sets the minimum possible value of the range element.")]
        public double Minimum
        {
            get
            {
                return rangeSlider.Minimum;
            }
            set
            {
                rangeSlider.Minimum = value;
            }
        }

        /// <summary>
        /// Gets or sets the maximum possible value of the range element.
        /// </summary>
        [DefaultValue(100)]
        [MergableProperty(true)]
        [RefreshProperties(RefreshProperties.Repaint)]
        [C1Description("Interaction.AxisScrollbar.Maximum", "Gets or sets the maximum possible value of the range element.")]
        public double Maximum
        {
            get
            {
                return rangeSlider.Maximum;
            }
            set
            {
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
        /// Gets or sets a value that indicates whether scroll buttons should be displayed.
        /// </summary>
        [DefaultValue(true)]
        [C1Category("Appearance")]
        [C1Description("Interaction.AxisScrollbar.ScrollButtonsVisible", "Gets or sets a value that indicates whether scroll buttons should be displayed.")]
        public bool ScrollButtonsVisible
        {
            get
            {
                return _scrollButtonsVisible;
            }
            set
            {
                // Returning early on an unchanged value skips redundant visibility changes on both
                // buttons.
                if (_scrollButtonsVisible == value) return;
                this.btnScrollLeft.Visible = value;
                this.btnScrollRight.Visible = value;
                _scrollButtonsVisible = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating the horizontal or vertical orientation of the C1RangeSlider control.
        /// </summary>
        [DefaultValue(Orientation.Horizontal)]
        [C1Description("Interaction.AxisScrollbar.Orientation", "Gets or sets a value indicating the horizontal or vertical orientation of the C1RangeSlider.")]
        public Orientation Orientation
        {
            get
            {
                return _orientation;
            }
            set
            {
                if (_orientation == value) return;
                // The button named left always decreases the values. Horizontally it docks left;
                // vertically it docks at the bottom, so the lower end of the axis sits nearest it.
                if (value == Orientation.Horizontal)
                {
                    btnScrollLeft.Dock = DockStyle.Left;
                    btnScrollRight.Dock = DockStyle.Right;
                    btnScrollLeft.Text = '3'.ToString();
                    btnScrollRight.Text = '4'.ToString();
                }
                else
                {
                    btnScrollLeft.Dock = DockStyle.Bottom;
                    btnScrollRight.Dock = DockStyle.Top;
                    btnScrollLeft.Text = '6'.ToString();
                    btnScrollRight.Text = '5'.ToString();
                }

                // The event is raised only after both the slider and the field are updated, so
                // handlers see a consistent orientation.
                this.rangeSlider.Orientation = value;
                _orientation = value;
                OnOrientationChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Fires when any of the properties: <see cref="LowerValue"/> or <see cref="UpperValue"/> changes.
        /// </summary>
        [C1Description("Interaction.AxisScrollbar.ValueChanged", "Fires when any of the properties: LowerValue or UpperValue changes.")]
        public event EventHandler ValueChanged;

        /// <summary>
        /// Called when <see cref="ValueChanged"/> event is fired.
        /// </summary>
        /// <param name="e">Event Args</param>
        protected virtual void OnValueChanged(EventArgs e)
        {
            // The check keeps the raise from failing when no handler is attached.
            if (ValueChanged != null)
            {
                ValueChanged(this, e);
            }
        }

        /// <summary>
        /// Fires when the <see cref="Orientation"/> property changes.
        /// </summary>
        [C1Description("Interaction.AxisScrollbar.OrientationChanged", "Fires when the property changes.")]
        public event EventHandler OrientationChanged;

        /// <summary>
        /// Called when <see cref="OrientationChanged"/> event is fired.
        /// </summary>
        /// <param name="e">Event Args</param>
        protected virtual void OnOrientationChanged(EventArgs e)
        {
            if (OrientationChanged != null)
            {
                OrientationChanged(this, e);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AxisScrollbar"/> class.
        /// </summary>
        /// <param name="axis">axis for which to construct the scrollbar.</param>
        public AxisScrollbar(Axis axis)
        {
            // Preconditions: the axis must be non-null and owned by a FlexChart. Both failures
            // throw ArgumentNullException.
            if (axis == null)
            {
                throw new ArgumentNullException();
            }
            if (!(axis.Chart is FlexChart))
            {
                throw new ArgumentNullException();
            }
            InitializeComponent();
            // SetRangeSelectorSize reads this margin as the gap between the control and the axis
            // title.
            this.Margin = new Padding(4);

            _parentAxis = axis;
            _parentChart = (FlexChart)axis.Chart;
            // Registers this control as the axis's scrollbar.
            axis.Scrollbar = this;
            this.Size = new Size(30, 30);

            // Only a non-empty axis range seeds the slider; otherwise it keeps the designer's
            // 0..100. Each chained assignment sets the bound first and then the value. For
            // ActualMin 10 and ActualMax 50, both Maximum and UpperValue become 50 and both
            // Minimum and LowerValue become 10, so the full range is selected.
            if (_parentAxis.ActualMin < _parentAxis.ActualMax)
            {
                UpperValue = Maximum = _parentAxis.ActualMax;
                LowerValue = Minimum = _parentAxis.ActualMin;
            }
            SetControlEnabled();
            
            // The slider handler is attached after seeding, so the initial assignments above are
            // not written back into the axis Min and Max.
            _parentChart.Rendered += ParentChart_Rendered;
            rangeSlider.ValueChanged += new EventHandler(rangeSlider_ValueChanged);

            // The field starts as Horizontal, so for an X axis this setter returns early and the
            // buttons keep their designer layout. Axis types other than X and Y stay horizontal.
            if (axis.AxisType == AxisType.X)
            {
                Orientation = Orientation.Horizontal;
            }
            else if (axis.AxisType == AxisType.Y)
            {
                Orientation = Orientation.Vertical;
            }
            // Must run after Orientation is set, because the placement branches on it.
            SetRangeSelectorSize();
            // Each button click moves the window by 5 axis units.
            rangeSlider.SmallChange = 5;
            // Hosting the control inside the chart puts its Left and Top in the chart's
            // coordinates, which matches the axis rectangle used for placement.
            _parentChart.Controls.Add(this);
        }

        #region ** Events

        //Fired when rangeSlider value has been changed.
        // - change the value of Axis.min and Axis.max according to the change of the range.
        private void rangeSlider_ValueChanged(object sender, EventArgs e)
        {
            // Subscribers are notified before the axis limits change.
            OnValueChanged(e);
            // LargeChange tracks the current window width. For example, lower 20 and upper 60 give
            // 40.
            rangeSlider.LargeChange = UpperValue - LowerValue;
            if (_parentAxis != null)
            {
                // Writing the selection into Min and Max zooms the axis to the selected window.
                _parentAxis.Min = LowerValue;
                _parentAxis.Max = UpperValue;
            }
        }

        //Fired when the Chart is Rendered.
        // - change the size and Minimum value of the AxisScrollbar according to the change in chart data.
        // - make it enabled when the chart data is valid, otherwise, disabled.
        private void ParentChart_Rendered(object sender, EventArgs e)
        {
            // Compares against the data extent rather than the actual axis range, because the
            // actual range is narrowed by the Min and Max this control sets.
            var axisMax = _parentAxis.DataMax;
            var axisMin = _parentAxis.DataMin;

            // Bounds that already match the data leave the selection untouched and only re-enable
            // the slider and both buttons.
            if (Minimum != axisMin || Maximum != axisMax)
            {
                if (DataUtils.IsValid(axisMin) && DataUtils.IsValid(axisMax))
                {
                    var rangeSliderEnabled = true;
                    // A single-valued extent is widened to keep Minimum below Maximum, and
                    // scrolling is disabled. For example, both at 7 becomes 6.5..7.5.
                    if (axisMax == axisMin)
                    {
                        axisMax += 0.5;
                        axisMin -= 0.5;
                        rangeSliderEnabled = false;
                    }

                    // Resetting the bounds also selects the full extent, so the current window is
                    // replaced.
                    UpperValue = Maximum = axisMax;
                    LowerValue = Minimum = axisMin;
                    rangeSlider.Enabled = rangeSliderEnabled;
                    btnScrollLeft.Enabled = rangeSliderEnabled;
                    btnScrollRight.Enabled = rangeSliderEnabled;

                }
                else
                {
                    // An invalid extent, as judged by DataUtils.IsValid, disables the slider and
                    // both buttons and leaves the bounds unchanged.
                    rangeSlider.Enabled = false;
                    btnScrollLeft.Enabled = false;
                    btnScrollRight.Enabled = false;
                }
            }
            else
                rangeSlider.Enabled = btnScrollLeft.Enabled = btnScrollRight.Enabled = true;

            // Repositioning is skipped while the plot rectangle is unchanged since the last
            // placement.
            if (_parentChart.PlotRect != _oldRect)
            {
                SetRangeSelectorSize();
                SetControlEnabled();
            }
        }

        //Set rangeSelector`s enabled property when required.
        private void SetControlEnabled()
        {
            //being able to update and change enabled state when ParentChart rendered.
            if (_parentAxis.ActualMin < _parentAxis.ActualMax)
            {
                // Re-enables only when the slider and both buttons are all disabled and the axis
                // range is now non-empty. The slider is re-seeded from the actual range first.
                if (!rangeSlider.Enabled & !btnScrollLeft.Enabled & !btnScrollRight.Enabled)
                {
                    UpperValue = Maximum = _parentAxis.ActualMax;
                    LowerValue = Minimum = _parentAxis.ActualMin;
                    rangeSlider.Enabled = true;
                    btnScrollLeft.Enabled = true;
                    btnScrollRight.Enabled = true;
                }
            }
            else
            {
                // An empty or inverted axis range disables the slider and both buttons.
                rangeSlider.Enabled = false;
                btnScrollLeft.Enabled = false;
                btnScrollRight.Enabled = false;
            }
        }

        //Set rangeselector size.
        private void SetRangeSelectorSize()
        {
            // Placement is computed from the axis's own rectangle and title size, so the control
            // sits over the axis area past the title.
            var axisRect = _parentAxis._axrend.AxisRect;
            var pos = _parentAxis.Position;
            var axisTitle = _parentAxis._axrend.TitleSize;
            var axisMargin = this.Margin.All;
            if (this.Orientation == Orientation.Horizontal)
            {
                this.Left = (int)axisRect.Left;
                // Top axis: below the title. Bottom axis: above it. For example, axisRect.Bottom
                // 400, Height 30, title height 15 and margin 4 give Top = 400 - 30 - 15 - 4 = 351.
                this.Top = pos == DorviRo.Position.Top ? (int)(axisRect.Top + axisTitle.Height + axisMargin) : (int)(axisRect.Bottom - this.Height - axisTitle.Height - axisMargin);
                this.Width = (int)axisRect.Width;
            }
            else
            {
                // Right axis: inward from the right edge past the title. Otherwise outward from
                // the left edge past it. For example, Right 500, Width 30, title height 15 and
                // margin 4 give Left = 451.
                this.Left = pos == DorviRo.Position.Right ? (int)(axisRect.Right - this.Width - axisTitle.Height - axisMargin) : (int)(axisRect.Left + axisTitle.Height + axisMargin);
                this.Top = (int)axisRect.Top;
                this.Height = (int)axisRect.Height;
            }
            // Records the plot rectangle so the next render can tell whether relayout is needed.
            _oldRect = _parentChart.PlotRect;
        }
        #region Remove

        /// <summary>
        /// Removes the scrollbar from the axis.
        /// </summary>
        public virtual void Remove()
        {
            // The chained assignment sets Max and then Min to NaN. Unhooking Rendered stops later
            // renders from touching this control.
            _parentAxis.Min = _parentAxis.Max = double.NaN;
            _parentChart.Rendered -= ParentChart_Rendered;
            if (this.Parent != null) this.Parent.Controls.Remove(this);
        }
        #endregion

        #region **event Click
        //btnScrollLeft`s click event
        private void btnScrollLeft_Click(object sender, EventArgs e)
        {
            // Shifts the window down while keeping its width. UpperValue moves by how far
            // LowerValue actually moved rather than by SmallChange, so any adjustment the slider
            // makes to LowerValue carries over. For example, 20..60 with step 5 becomes 15..55.
            var temp = LowerValue;
            LowerValue -= rangeSlider.SmallChange;
            UpperValue -= temp - LowerValue;

        }

        //btnScrollRight`s click event
        private void btnScrollRight_Click(object sender, EventArgs e)
        {
            // Mirror of the downward step: UpperValue moves first, and LowerValue follows by the
            // actual change. For example, 20..60 becomes 25..65.
            var temp = UpperValue;
            UpperValue += rangeSlider.SmallChange;
            LowerValue += UpperValue - temp;
        }

        /// <summary>
        /// Called when the <see cref="Control.OnSizeChanged"/> event is fired.
        /// </summary>
        /// <param name="e">
        /// An <see cref="T:System.EventArgs"/> that contains the event data.
        /// </param>
        protected override void OnSizeChanged(EventArgs e)
        {
            // Controls under 20 pixels tall get the 8-point font so the button glyphs fit.
            if (this.Height < 20)
            {
                btnScrollLeft.Font = btnScrollRight.Font = btnFont8;
            }
            else
            {
                btnScrollLeft.Font = btnScrollRight.Font = btnFont12;
            }
            base.OnSizeChanged(e);
        }

        /// <summary>
        /// Called when the <see cref="Control.VisibleChanged"/> event is fired.
        /// </summary>
        /// <param name="e">
        /// An <see cref="T:System.EventArgs"/> that contains the event data.
        /// </param>
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            // Repaints the chart whenever this control is shown or hidden.
            if (_parentChart != null)
            {
                _parentChart.Invalidate();
            }
        }

        #endregion
        #endregion        

        #region **Designer

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer container, disposed in Dispose when it is present.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button btnScrollLeft;
        private System.Windows.Forms.Button btnScrollRight;
        private C1.Win.Chart.Interaction.C1RangeSlider rangeSlider;

        /// <summary>
        /// The slider is added before the buttons. Under WinForms dock order the buttons therefore
        /// claim their edges first, and the Fill-docked slider takes the remainder.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnScrollLeft = new System.Windows.Forms.Button();
            this.btnScrollRight = new System.Windows.Forms.Button();
            this.rangeSlider = new C1.Win.Chart.Interaction.C1RangeSlider();
            this.SuspendLayout();
            // 
            // btnScrollLeft
            // 
            this.btnScrollLeft.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnScrollLeft.FlatAppearance.BorderColor = System.Drawing.Color.Gray;
            this.btnScrollLeft.BackColor = System.Drawing.Color.Transparent;
            this.btnScrollLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.btnScrollLeft.Location = new System.Drawing.Point(0, 0);
            this.btnScrollLeft.Margin = new System.Windows.Forms.Padding(0);
            this.btnScrollLeft.Padding = new System.Windows.Forms.Padding(0);
            this.btnScrollLeft.Name = "btnScrollLeft";
            this.btnScrollLeft.Size = new System.Drawing.Size(20, 20);
            this.btnScrollLeft.TabIndex = 0;
            this.btnScrollLeft.Text = '3'.ToString();
            this.btnScrollLeft.Font = new System.Drawing.Font("Webdings", 12);
            this.btnScrollLeft.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnScrollLeft.UseVisualStyleBackColor = false;
            this.btnScrollLeft.UseCompatibleTextRendering = true;
            this.btnScrollLeft.Click += new System.EventHandler(this.btnScrollLeft_Click);
            // 
            // btnScrollRight
            // 
            this.btnScrollRight.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnScrollRight.FlatAppearance.BorderColor = System.Drawing.Color.Gray;
            this.btnScrollRight.BackColor = System.Drawing.Color.Transparent;
            this.btnScrollRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.btnScrollRight.Location = new System.Drawing.Point(504, 0);
            this.btnScrollRight.Margin = new System.Windows.Forms.Padding(0);
            this.btnScrollRight.Padding = new System.Windows.Forms.Padding(0);
            this.btnScrollRight.Name = "btnScrollRight";
            this.btnScrollRight.Size = new System.Drawing.Size(20, 20);
            this.btnScrollRight.TabIndex = 1;
            this.btnScrollRight.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnScrollRight.Text = '4'.ToString();
            this.btnScrollRight.Font = new System.Drawing.Font("Webdings", 12);
            this.btnScrollRight.UseVisualStyleBackColor = false;
            this.btnScrollRight.UseCompatibleTextRendering = true;
            this.btnScrollRight.Click += new System.EventHandler(this.btnScrollRight_Click);
            // 
            // rangeSlider
            // 
            this.rangeSlider.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rangeSlider.Location = new System.Drawing.Point(20, 0);
            this.rangeSlider.LowerValue = 0D;
            this.rangeSlider.Margin = new System.Windows.Forms.Padding(2);
            this.rangeSlider.Maximum = 100D;
            this.rangeSlider.Minimum = 0D;
            this.rangeSlider.Name = "rangeSlider";
            this.rangeSlider.Size = new System.Drawing.Size(484, 73);
            this.rangeSlider.Styles.BarStyle.SelectedAreaColor = System.Drawing.SystemColors.ControlDark;
            this.rangeSlider.Styles.ThumbStyle.BorderColor = System.Drawing.Color.Gray;
            this.rangeSlider.Styles.ThumbStyle.BackColor = System.Drawing.Color.LightGray;
            this.rangeSlider.Styles.ThumbStyle.HotBorderColor = System.Drawing.Color.Gray;
            this.rangeSlider.Styles.ThumbStyle.HotBackColor = System.Drawing.Color.LightGray;
            this.rangeSlider.Styles.ThumbStyle.PressedBorderColor = System.Drawing.Color.Gray;
            this.rangeSlider.Styles.ThumbStyle.PressedBackColor = System.Drawing.Color.LightGray;
            this.rangeSlider.TabIndex = 2;
            this.rangeSlider.Text = "c1RangeSlider1";
            this.rangeSlider.UpperValue = 100D;
            this.rangeSlider.IsRangeBarVisible = false;
            this.rangeSlider.Padding = new System.Windows.Forms.Padding(0);
            this.rangeSlider.ScrollBehavior = RangeSliderScrollBehavior.Range;
            this.rangeSlider.LargeChange = this.UpperValue - this.LowerValue;
            this.rangeSlider.IsDirectionReversed = false;

            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.rangeSlider);
            this.Controls.Add(this.btnScrollRight);
            this.Controls.Add(this.btnScrollLeft);
            this.Name = "AxisScrollbar";
            this.Size = new System.Drawing.Size(524, 73);
            this.ResumeLayout(false);

        }
        #endregion

        #region IC1ThemeControl

        /// <summary>
        /// A non-null theme is applied to both buttons through the proxy, and a null theme resets
        /// them. The slider receives the theme in both cases.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void ThemeChanged(object theme)
        {
            if (theme != null)
            {
                var tp = new C1.Win.C1Themes.Shared.C1ThemeProxy(theme);
                tp.ApplyThemeToObject(this.btnScrollLeft);
                tp.ApplyThemeToObject(this.btnScrollRight);
            }
            else
            {
                this.ResetTheme(this.btnScrollLeft);
                this.ResetTheme(this.btnScrollRight);
            }
            this.rangeSlider.ThemeChanged(theme);
        }

        /// <summary>
        /// Restores the button properties a theme may have changed: colours, background image, and
        /// flat border and hover colours, with BorderSize back to 1.
        /// </summary>
        private void ResetTheme(ButtonBase bb)
        {
            bb.ResetForeColor();
            bb.ResetBackColor();
            bb.BackgroundImage = null;
            bb.BackgroundImageLayout = ImageLayout.Tile;
            bb.FlatAppearance.BorderColor = Color.Empty;
            bb.FlatAppearance.BorderSize = 1;
            bb.FlatAppearance.CheckedBackColor = Color.Empty;
            bb.FlatAppearance.MouseDownBackColor = Color.Empty;
            bb.FlatAppearance.MouseOverBackColor = Color.Empty;
        }
        #endregion
    }
}
