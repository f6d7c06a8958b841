using System.ComponentModel;
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Animation;

namespace C1.UWP.Chart
{
	/// <summary>
	/// The PieSlice class represents a single item in the data source of a pie chart.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public sealed class PieSlice
	{
		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="PieSlice"/> class.
		/// </summary>
		public PieSlice()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PieSlice"/> class.
		/// </summary>
		/// <param name="value">The value for a <see cref="C1.UWP.Chart.PieSlice"/>.</param>
		/// <param name="name">The name for a <see cref="C1.UWP.Chart.PieSlice"/>.</param>
		public PieSlice(double value, string name)
		{
			// The value is stored as given; no range check is made, so negative or NaN values
			// reach the chart unchanged.
			_name = name;
			_value = value;
		}

		#endregion Constructor

		private string _name;
		/// <summary>
		/// Determines the text associated with a <see cref="C1.UWP.Chart.PieSlice"/>.
		/// </summary>
		public string Name
		{
			get { return _name; }
			set {_name = value; }
		}
		   
		private double _value;
		/// <summary>
		/// Determines the value of a <see cref="C1.UWP.Chart.PieSlice"/>.
		/// </summary>
		public double Value
		{
			get { return _value; }
			set { _value = value; }
		}

	}
}
