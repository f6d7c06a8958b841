using Windows.UI.Xaml;

namespace C1.UWP.Chart
{
	/// <summary>
	/// Represents a data label that used to show the data text on a <see cref="ChartSeries"/>.
	/// </summary>
	public class ChartDataLabel : DataLabelBase, IChartDataLabel, IStyleProvider
	{
		/// <summary>
		/// Identifies the Position dependency property.
		/// </summary>
		public static readonly DependencyProperty PositionProperty =
			DependencyPropertyEx.Register<ChartDataLabel, ChartLabelPosition>(p => p.Position, ChartLabelPosition.None, null, (s, o, n) =>
				{
					// The change handler works on the changed instance, so each label closes its
					// own chart's tooltip.
					s.OnPositionPropertyChanged(o, n);
				});


		/// <summary>
		/// Gets or sets the position to show the label.
		/// </summary>
		public ChartLabelPosition Position
		{
			get { return (ChartLabelPosition)GetValue(PositionProperty); }
			set { SetValue(PositionProperty, value); }
		}

		/// <summary>
		/// This member Allow user to handle the position value custom.
		/// </summary>
		/// <param name="oldValue"></param>
		/// <param name="newValue"></param>
		protected void OnPositionPropertyChanged(ChartLabelPosition oldValue, ChartLabelPosition newValue)
		{
			// A changed position closes any open tooltip first, since it may point at the old
			// label placement, and then redraws.
			if (newValue != oldValue)
			{
				if (Chart != null && Chart.ToolTip != null)
				{
					Chart.ToolTip.IsOpen = false;
				}
				Invalidate();
			}	
		}
	}

	
}
