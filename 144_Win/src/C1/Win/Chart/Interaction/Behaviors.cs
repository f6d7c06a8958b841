using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DorviRo;

namespace C1.Win.Chart.Interaction
{
    /// <summary>
    /// Defines a common set of methods inherited from <see cref="IBehavior"/>.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class BehaviorBase : IBehavior
    {
        /// <summary>
        /// Gets or sets the current <see cref="FlexChart"/> the behavior instance is associated with.
        /// </summary>
        /// <value>
        /// The <see cref="FlexChart"/> the user interaction instance is associated with.
        /// </value>
        public FlexChart Chart { get; set; }
        /// <summary>
        /// The explicit interface calls forward to the virtual Attach and Detach with the current
        /// Chart, so Chart must be set before the behavior is attached.
        /// </summary>
        void IBehavior.OnAttach()
        {
            Attach(Chart);
        }

        void IBehavior.OnDetach()
        {
            Detach(Chart);
        }

        /// <summary>
        /// Called when the behavior class instance is attached to a <see cref="FlexChart"/> instance.
        /// </summary>
        protected virtual void Attach(FlexChart chart)
        {
            chart.Rendered += Chart_Rendered;
        }

        /// <summary>
        /// Called when the behavior class instance is detached from a <see cref="FlexChart"/> instance.
        /// </summary>
        protected virtual void Detach(FlexChart chart)
        {
            chart.Rendered -= Chart_Rendered;
        }

        /// <summary>
        /// The first valid ranges are captured once and kept. They become the fixed limits for all
        /// later zoom and pan, even after the axes change.
        /// </summary>
        void UpdateValues()
        {
            if (isValid)
                return;

            minX = Chart.AxisX.ActualMin;
            maxX = Chart.AxisX.ActualMax;
            minY = Chart.AxisY.ActualMin;
            maxY = Chart.AxisY.ActualMax;

            // Both axes need a non-empty range. Until then, the gesture handlers do nothing.
            isValid = minX < maxX && minY < maxY;
        }

        void Chart_Rendered(object sender, RenderEventArgs e)
        {
            UpdateValues();
        }

        /// <summary>
        /// Updates the AxisScrollbar(if it was set for the <see cref="FlexChart"/>).
        /// </summary>
        protected void UpdateScrollbars()
        {
            Axis x = Chart.AxisX;
            Axis y = Chart.AxisY;
            if (x.Scrollbar != null)
                { x.Scrollbar.LowerValue = x.Min; x.Scrollbar.UpperValue = x.Max; }
            if (y.Scrollbar != null)
                { y.Scrollbar.LowerValue = y.Min; y.Scrollbar.UpperValue = y.Max; }
        }

        protected double minX;
        protected double maxX;
        protected double minY;
        protected double maxY;
        protected bool isValid;
    }


    /// <summary>
    /// Zoom by using mouse wheel.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Always)]
    public class ZoomBehavior : BehaviorBase
    {
        /// <summary>
        /// Called when the behavior class instance is attached to a <see cref="FlexChart" /> instance.
        /// </summary>
        protected override void Attach(FlexChart chart)
        {
            base.Attach(chart);
            chart.MouseWheel += Chart_MouseWheel;
        }
        /// <summary>
        /// Called when the behavior class instance is detached from a <see cref="FlexChart" /> instance.
        /// </summary>
        protected override void Detach(FlexChart chart)
        {
            chart.MouseWheel -= Chart_MouseWheel;
            base.Detach(chart);
        }

        void Chart_MouseWheel(object sender, MouseEventArgs e)
        {
            // The wheel is ignored before valid limits are known.
            if (!isValid || Mode == GestureMode.None)
                return;

            // One wheel notch scales the visible span by 0.95 when the delta is positive (zoom in)
            // or 1.05 when negative (zoom out). Only the sign of the delta is used, not its size.
            double isDelta = 1 - Math.Sign(e.Delta) * 0.05;
            double xDelta = isDelta;
            double yDelta = isDelta;

            Axis axis = Chart.AxisX;
            Axis axisY = Chart.AxisY;

            // The ratio is the original span over the prospective span. With an original width of
            // 100 and a current width of 0.0105, zooming in by 0.95 gives about 10025, which
            // exceeds 10000, so X is left unchanged.
            if ((maxX - minX) / (isDelta * (axis.ActualMax - axis.ActualMin)) > MaxZoom)
            {
                xDelta = 1;
            }
            if ((maxY - minY) / (isDelta * (axisY.ActualMax - axisY.ActualMin)) > MaxZoom)
            {
                yDelta = 1;
            }
            // Mode forces the factor on the excluded axis to 1, which leaves that axis unscaled.
            Zoom(Mode == GestureMode.Y ? (double)1 : xDelta, Mode == GestureMode.X ? (double)1 : yDelta, e.Location);
        }

        /// <summary>
        /// Specifies in which direction the zoom action is performed.
        /// </summary>
        [DefaultValue(GestureMode.XY)]
        public GestureMode Mode { get; set; } = GestureMode.XY;

        /// <summary>
        /// The maximum zoom factor
        /// </summary>
        [DefaultValue(10000)]
        public double MaxZoom { get; set; } = 10000;

        private void Zoom(double xDelta, double yDelta, Point location)
        {
            // Only wheel events over the plot area zoom. Over the axes, legend or title they are
            // ignored.
            if (Chart.HitTest(location).ChartElement != ChartElement.PlotArea)
                return;

            
            Axis axis = Chart.AxisX;
            Axis axisY = Chart.AxisY;

            PointF pt = Chart.PointToData(location);

            double cMinX = axis.ActualMin;
            double cMaxX = axis.ActualMax;
            double cMinY = axisY.ActualMin;
            double cMaxY = axisY.ActualMax;

            // The data point under the cursor stays fixed. For X = 0..100 with the cursor at 50
            // and a factor of 0.95, the new range is 2.5..97.5.
            double maxX_ = pt.X + (cMaxX - pt.X) * xDelta;
            double minX_ = pt.X - (pt.X - cMinX) * xDelta;

            double maxY_ = pt.Y + (cMaxY - pt.Y) * yDelta;
            double minY_ = pt.Y - (pt.Y - cMinY) * yDelta;

            // Batching the four axis assignments between BeginUpdate and EndUpdate avoids
            // redrawing after each one.
            Chart.BeginUpdate();
            // The result is clamped to the original data range, so zooming out never goes past the
            // captured limits.
            axis.Min = Math.Max(minX_, this.minX);
            axis.Max = Math.Min(maxX_, this.maxX);
            axisY.Min = Math.Max(minY_, this.minY);
            axisY.Max = Math.Min(maxY_, this.maxY);
            UpdateScrollbars();
            Chart.EndUpdate();
        }
    }

    /// <summary>
    /// Allows to implement translate mode.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Always)]
    public class TranslateBehavior : BehaviorBase
    {
        /// <summary>
        /// Called when the behavior class instance is attached to a <see cref="FlexChart" /> instance.
        /// </summary>
        protected override void Attach(FlexChart chart)
        {
            base.Attach(chart);
            chart.MouseDown += Chart_MouseDown;
            chart.MouseMove += Chart_MouseMove;
            chart.MouseUp += Chart_MouseUp;
        }
        /// <summary>
        /// Called when the behavior class instance is detached from a <see cref="FlexChart" /> instance.
        /// </summary>
        protected override void Detach(FlexChart chart)
        {
            chart.MouseDown -= Chart_MouseDown;
            chart.MouseMove -= Chart_MouseMove;
            chart.MouseUp -= Chart_MouseUp;
            base.Detach(chart);
        }

        /// <summary>
        /// Point.Empty marks "no drag in progress". A press at exactly (0,0) is therefore treated
        /// as no drag.
        /// </summary>
        private Point _mouseLocation = Point.Empty;

        /// <summary>
        /// Specifies in which direction the translate action is preformed 
        /// </summary>
        [DefaultValue(GestureMode.XY)]
        public GestureMode Mode { get; set; } = GestureMode.XY;

        void Chart_MouseDown(object sender, MouseEventArgs e)
        {
            if (!isValid || Mode == GestureMode.None)
                return;

            _mouseLocation = e.Location;
        }

        void Chart_MouseUp(object sender, MouseEventArgs e)
        {
            if (!isValid)
                return;

            _mouseLocation = Point.Empty;
        }

        void Chart_MouseMove(object sender, MouseEventArgs e)
        {
            if (!isValid)
                return;

            if (!_mouseLocation.IsEmpty)
            {
                // Both points are converted with the current axis ranges, so the offset is in data
                // units. Dragging right gives a negative dx, which moves the window toward lower
                // values.
                PointF start = Chart.PointToData(_mouseLocation);
                PointF end = Chart.PointToData(e.Location);

                double dx = Mode == GestureMode.Y ? 0 : start.X - end.X;
                double dy = Mode == GestureMode.X ? 0 : start.Y - end.Y;

                Axis axis = Chart.AxisX;
                Axis axisY = Chart.AxisY;

                // Each offset is clamped so the shifted window stays inside the original data
                // range. The width is preserved because both ends move by the same dx or dy.
                if (axis.ActualMin + dx < this.minX)
                    dx = this.minX - axis.ActualMin;
                if (axis.ActualMax + dx > this.maxX)
                    dx = this.maxX - axis.ActualMax;
                if (axisY.ActualMin + dy < this.minY)
                    dy = this.minY - axisY.ActualMin;
                if (axisY.ActualMax + dy > this.maxY)
                    dy = this.maxY - axisY.ActualMax;

                double maxX = axis.ActualMax + dx;
                double minX = axis.ActualMin + dx;
                double maxY = axisY.ActualMax + dy;
                double minY = axisY.ActualMin + dy;

                Chart.BeginUpdate();
                axis.Min = minX;
                axis.Max = maxX;
                axisY.Min = minY;
                axisY.Max = maxY;
                UpdateScrollbars();
                Chart.EndUpdate();

                // The anchor moves to the current point, so each move applies only the increment
                // since the last event.
                _mouseLocation = e.Location;
            }
        }
    }
}
