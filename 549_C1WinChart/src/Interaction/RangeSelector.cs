/*
 * A range slider laid over a FlexChart's plot area, covering the plot height and 10 pixels wider
 * on each side. Its limits and values start from the X axis's explicit Min and Max, or the actual
 * ones when those are NaN. After each chart render it is re-fitted to the plot rectangle. In
 * DirectX render mode it hides itself, draws into the chart's render engine, and is driven by
 * chart mouse events translated into its own coordinates. Remove resets the axis limits to NaN and
 * detaches from the chart.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using C1.Win.Chart.Interaction;
using C1.Win.Chart.Localization;
using System.Collections.Generic;

namespace C1.Win.Chart.Interaction
{
    [
    C1Description("Interaction.RangeSlider", "The RangeSelector control displays a range selector that allows the user to choose the range of data on the specified FlexChart."),
    DefaultEvent("ValueChanged"),
    EditorBrowsable(EditorBrowsableState.Always)]
    public class RangeSelector : C1RangeSlider
    {
        private FlexChart _parentChart;
		private System.ComponentModel.IContainer components;

        public RangeSelector(FlexChart chart)
        {
            // Set before the null checks, which throw ArgumentNullException for a missing chart or
            // X axis.
            _isRangeSelector = true;
            if (chart == null)
            {
                throw new ArgumentNullException();
            }
            if (chart.AxisX == null)
            {
                throw new ArgumentNullException();
            }

            // Runs before _parentChart is assigned; IsDx is null-conditional, so it evaluates
            // false at this point.
            SetRangeSelectorDefaultStyles();
            SetThumbShapes();

            _parentChart = chart;
            Axis axis = chart.AxisX;
            // A NaN explicit limit falls back to the axis's computed actual limit. Value and range
            // limits start out equal, so the full axis is selected.
            UpperValue = Maximum = double.IsNaN(axis.Max) ? axis.ActualMax : axis.Max;
            LowerValue = Minimum = double.IsNaN(axis.Min) ? axis.ActualMin : axis.Min;

            AddHandlers();
            SetRangeSelectorSize();
            _parentChart.Controls.Add(this);
        }

        protected override bool IsDx
        {
            get
            {
                return _parentChart?.RenderMode == RenderMode.DirectX;
            }
        }

        private void SetRangeSelectorDefaultStyles()
        {
            BackColor = Color.Transparent;
            IsRangeBarVisible = false;
            Styles.BarStyle.SelectedAreaColor = Color.FromArgb(50, Color.DimGray);
            Styles.ThumbStyle.HotBackColor = Color.LightGray;
            Styles.ThumbStyle.HotBorderColor = Color.Gray;
            Styles.ThumbStyle.BackColor = Color.LightGray;
            Styles.ThumbStyle.BorderColor = Color.Gray;
            Styles.ThumbStyle.PressedBackColor = Color.FromArgb(75, 0, 50, 200);
            Styles.ThumbStyle.PressedBorderColor = Color.Gray;
            Styles.ThumbStyle.CornerRadius = 3;
            Padding = new Padding(0);

            // Paging moves by the width of the current selection; OnValueChanged keeps this value
            // in step.
            LargeChange = UpperValue - LowerValue;
            ScrollBehavior = RangeSliderScrollBehavior.Range;
        }

        private void ParentChart_Rendered(object sender, RenderEventArgs e)
        {
            // Compares against exactly what SetRangeSelectorSize would set and re-fits only on a
            // difference. Example: plot left 60.7 and width 300.4 give Left 50 and Width 320.
            if (Left != (int)_parentChart.PlotRect.Left - 10 || Top != (int)_parentChart.PlotRect.Top ||
                Width != (int)(_parentChart.PlotRect.Width + 20 + 0.5) || Height != (int)_parentChart.PlotRect.Height)
            {
                SetRangeSelectorSize();
            }

            // In DirectX mode the control is hidden and its slider is drawn into the chart's
            // render engine instead.
            if (IsDx)
            {
                Visible = false;
                this.DrawSlider(e.Engine);
            }
            else
            {
                Visible = true;
            }
        }

        private void SetThumbShapes()
        {
            // A 20x20 circle with two vertical strokes at x 9 and 11. The same path instance is
            // used for both thumbs.
            LowerThumbPath = new GraphicsPath();
            LowerThumbPath.AddArc(0, 0, 20, 20, 0, 360);
            LowerThumbPath.AddLine(9, 5, 9, 15);
            LowerThumbPath.CloseAllFigures();
            LowerThumbPath.AddLine(11, 5, 11, 15);
            LowerThumbPath.CloseAllFigures();
            UpperThumbPath = LowerThumbPath;
        }

        private void SetRangeSelectorSize()
        {
            Left = (int)_parentChart.PlotRect.Left - 10;
            Top = (int)_parentChart.PlotRect.Top;
            Width = (int)(_parentChart.PlotRect.Width + 20 + 0.5);
            Height = (int)_parentChart.PlotRect.Height;
        }

        protected override void OnValueChanged(EventArgs e)
        {
            // Equal values neither notify nor change LargeChange, so LargeChange never becomes
            // zero here.
            if (LowerValue != UpperValue)
            {
                base.OnValueChanged(e);
                LargeChange = UpperValue - LowerValue;
            }
            if (IsDx)
            {
                // In DirectX mode the slider is only visible through chart rendering, so the chart
                // is redrawn.
                _parentChart.Refresh();
            }
        }

        private void AddHandlers()
        {
            _parentChart.Rendered += ParentChart_Rendered;
            _parentChart.MouseEnter += ParentChart_MouseEnter;
            _parentChart.MouseLeave += ParentChart_MouseLeave;
            _parentChart.MouseMove += ParentChart_MouseMove;
            _parentChart.MouseDown += ParentChart_MouseDown;
            _parentChart.MouseUp += ParentChart_MouseUp;
        }

        private void ParentChart_MouseEnter(object sender, EventArgs e)
        {
            if (IsDx)
            {
                OnMouseEnter(e);
            }
        }

        private void ParentChart_MouseLeave(object sender, EventArgs e)
        {
            if (IsDx)
            {
                OnMouseLeave(e);
            }
        }

        private void ParentChart_MouseMove(object sender, MouseEventArgs e)
        {
            if (IsDx)
            {
                // Chart client coordinates become slider coordinates by subtracting the slider's
                // location.
                OnMouseMove(new Point(e.X - Location.X, e.Y - Location.Y), e.Button);
            }
        }

        private void ParentChart_MouseDown(object sender, MouseEventArgs e)
        {
            if (IsDx && e.Button == MouseButtons.Left)
            {
                OnLeftMouseDown(new Point(e.X - Location.X, e.Y - Location.Y));
            }
        }

        private void ParentChart_MouseUp(object sender, MouseEventArgs e)
        {
            if (IsDx)
            {
                OnMouseUp(e);
            }
        }

        private void RemoveHandlers()
        {
            _parentChart.Rendered -= ParentChart_Rendered;
            _parentChart.MouseEnter -= ParentChart_MouseEnter;
            _parentChart.MouseLeave -= ParentChart_MouseLeave;
            _parentChart.MouseMove -= ParentChart_MouseMove;
            _parentChart.MouseDown -= ParentChart_MouseDown;
            _parentChart.MouseUp -= ParentChart_MouseUp;
        }

        public virtual void Remove()
        {
            // Clears any axis range the selector applied, then detaches the handlers and removes
            // the control from its parent.
            _parentChart.AxisX.Min = _parentChart.AxisX.Max = double.NaN;
            RemoveHandlers();
            if (Parent != null)
            {
                Parent.Controls.Remove(this);
            }
        }

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		} 

		private void InitializeComponent()
		{
			this.SuspendLayout();
		}
	}
}
