using System.ComponentModel;    // TypeConverter, DefaultValue attrs
using C1.Util.Localization;     // Localized attribute

namespace C1.Win.DorviRo
{
	/// <summary>
	/// The expandable converter lets these options show as a nested node in the property grid.
	/// </summary>
	[System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
	public class RegressionOptions
	{
		/// <summary>
		/// All three properties read and write through this trend line and keep no state of their
		/// own.
		/// </summary>
		private TrendLine trendline = null;

		/// <summary>
		/// Only this assembly can create the options, always bound to one trend line.
		/// </summary>
		internal RegressionOptions(TrendLine trendline)
		{
			this.trendline = trendline;
		}

		/// <summary>
		/// Number of terms in the regression equation.
		/// </summary>
		[DefaultValue(2), Localized("Gets or sets the number of terms in regression equation. Only for polynomial and fourier trend lines.")]
		public int NumTerms
		{
			get
			{
				return trendline.NumTerms;
			}
			set
			{
				trendline.NumTerms = value;
			}
		}

		/// <summary>
		/// Whether trend line use <see cref="YIntercept"/>.
		/// </summary>
        [DefaultValue(false), Localized("Gets or sets whether the trend line uses YIntercept property. Only for polynomial trend line.")]
		public bool UseYIntercept
		{
			get
			{
				return trendline.UseYIntercept;
			}
			set
			{
				trendline.UseYIntercept = value;
			}
		}

		/// <summary>
		/// y value at which trend line intercepts the x=0 line.
		/// </summary>
        [DefaultValue(0.0), Localized("Gets or sets the y value at which trend line intercepts x=0 line. Only for polynomial trend line.")]
		public double YIntercept
		{
			get
			{
				return trendline.YIntercept;
			}
			set
			{
				trendline.YIntercept = value;
			}
		}
	}
}
