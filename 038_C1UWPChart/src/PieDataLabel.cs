using Windows.UI.Xaml;

namespace C1.UWP.Chart
{
	/// <summary>
	/// Represents a data label that used to show the data text on a <see cref="PieSeries"/>.
	/// </summary>
	public class PieDataLabel : DataLabelBase, IPieDataLabel, IStyleProvider
	{
		/// <summary>
		/// Identifies the Position dependency property.
		/// </summary>
		public static readonly DependencyProperty PositionProperty =
			DependencyPropertyEx.Register<PieDataLabel, PieLabelPosition>(p => p.Position, PieLabelPosition.None, null, (s, o, n) =>
				{
					// Unlike the chart data label, a pie label position change only redraws and
					// leaves any open tooltip as it is.
					s.Invalidate();
				});


		/// <summary>
		/// Gets or sets the position to show the label.
		/// </summary>
		public PieLabelPosition Position
		{
			get { return (PieLabelPosition)GetValue(PositionProperty); }
			set { SetValue(PositionProperty, value); }
		}
	}
}
