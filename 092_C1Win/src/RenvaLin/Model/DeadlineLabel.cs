// The small label the chart shows above a bar while it is dragged (its dates, duration or progress) or above a
// deadline marker while it is moved, written from its callers (TaskMarquee.BeginDrag/UpdateBarLabel,
// GanttChartGrid's deadline drag); no part declares it. It is placed centred above the screen point it is given.
using System;
using System.Drawing;
using System.Globalization;
using System.Text;
using System.Windows.Forms;
using C1.Win.RenvaLin.Localization;

namespace C1.Win.RenvaLin
{
	internal class DeadlineLabel : Label
	{
		readonly GanttChartGrid _chart;
		readonly string _title;
		readonly BarType _barType;
		readonly Point _anchor;

		public DeadlineLabel(GanttChartGrid chart, string title, BarType barType, Point screenPoint)
		{
			_chart = chart;
			_title = title;
			_barType = barType;
			_anchor = screenPoint;
			AutoSize = true;
			BorderStyle = BorderStyle.FixedSingle;
			BackColor = SystemColors.Info;
			ForeColor = SystemColors.InfoText;
			Font = chart.Font;
			Text = title;
		}

		/// <summary>Shows the deadline being moved to.</summary>
		internal void SetCurrentDeadline(DateTime deadline)
		{
			SetLines(Strings.TaskProperty.Deadline + ": " + FormatDate(deadline));
		}

		/// <summary>Shows the progress being dragged to and the date it reaches.</summary>
		internal void SetProgress(double percentComplete, DateTime date)
		{
			SetLines(
				Strings.TaskProperty.PercentComplete + ": " + percentComplete.ToString("P0", Culture),
				Strings.TaskProperty.Finish + ": " + FormatDate(date));
		}

		/// <summary>Shows the start, finish and duration the bar is dragged to.</summary>
		internal void SetSpan(DateTime? start, DateTime? finish, double duration, DurationUnits units)
		{
			SetLines(
				Strings.TaskProperty.Start + ": " + (start.HasValue ? FormatDate(start.Value) : string.Empty),
				Strings.TaskProperty.Finish + ": " + (finish.HasValue ? FormatDate(finish.Value) : string.Empty),
				Strings.TaskProperty.Duration + ": " + (double.IsNaN(duration) ? string.Empty : duration.ToString("0.##", Culture) + " " + units.ToString().ToLower(CultureInfo.InvariantCulture)));
		}

		CultureInfo Culture
		{
			get { return _chart.OwnerView().CultureInfo; }
		}

		string FormatDate(DateTime date)
		{
			return date.ToString(_chart.OwnerView().Schedule.ShortDateFormat, Culture);
		}

		void SetLines(params string[] lines)
		{
			StringBuilder sb = new StringBuilder(_title);
			foreach (string line in lines)
				sb.Append(Environment.NewLine).Append(line);
			Text = sb.ToString();
			Place();
		}

		// centred above the anchor point, in the coordinates of the parent it is shown in
		void Place()
		{
			Size size = PreferredSize;
			Point p = Parent != null ? Parent.PointToClient(_anchor) : _anchor;
			Location = new Point(p.X - size.Width / 2, p.Y - size.Height);
		}

		protected override void OnParentChanged(EventArgs e)
		{
			base.OnParentChanged(e);
			Place();
		}
	}
}
