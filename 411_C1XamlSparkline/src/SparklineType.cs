using Windows.UI.Xaml;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Markup;
using C1.Xaml.Sparkline.Util;

namespace C1.Xaml.Sparkline
{
	/// <summary>
	/// Specifys the shape of sparkline.
	/// </summary>
	public enum SparklineType
	{
		/// <summary>
		/// Represents line shaped sparkline.
		/// </summary>
		Line,
		/// <summary>
		/// Represents column shaped sparkline.
		/// </summary>
		Column,
		/// <summary>
		/// Represents win/loss shaped sparkline.
		/// </summary>
		Winloss
	}
}
