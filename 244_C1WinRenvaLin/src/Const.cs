using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace C1.Win.RenvaLin
{
	#region Const header
	/// <summary>
	/// Shared sizing, scheduling and text drawing defaults for the Gantt view; all values are fixed
	/// at compile time, so changing one affects every control instance.
	/// </summary>
	static class Const
	{
		#region Constants

		internal const int BarCount = 10;            // number of supported bars
		internal const int BarHeight = 11;           // default bar height
		internal const int MinBarHeight = 6;         // minimum bar height
		internal const int MaxBarHeight = 50;        // maximum bar height
		internal const int CurrentVersion = 1;       // current version
		/// <summary>
		/// Twenty working days per month matches five eight-hour days per week, consistent with the
		/// hours-per-day and hours-per-week defaults below.
		/// </summary>
		internal const int DefaultDaysPerMonth = 20; // default number of days per month
		internal const int DefaultGridWidth = 300;   // default width of a task grid
		internal const int DefaultMinScaleWidth = 18;// minimum width of a time scale (in pixels)
		internal const int DefaultPointShape = 4;    // default shape '4'
		internal const int DefaultRowHeight = 19;    // default tree row height in pixels
		internal const int FilledShapeCount = 26;    // number of filled shapes
		internal const int MinGridWidth = 80;        // minimum width of a task grid
		internal const int PercentMarqueeHeight = 4; // height of 25%, 50%, 75% and 100% marquee in pixels
		internal const int ShapeCount = 26;          // number of shapes
		internal const int ViewFinishMargin = 18;    // margin after a view finish date in pixels
		internal const int ViewStartMargin = 6;      // margin before a view start date in pixels

		internal const double DefaultHoursPerDay = 8.0;  // default number of hours per day
		/// <summary>
		/// Kept equal to five times DefaultHoursPerDay (5 x 8.0 = 40.0); changing one without the
		/// other breaks that ratio.
		/// </summary>
		internal const double DefaultHoursPerWeek = 40.0;// default number of hours per week
		/// <summary>
		/// Tolerance for double comparisons, since computed durations rarely match exactly.
		/// </summary>
		internal const double Delta = 0.0006;            // epsilon for comparison of doubles

		internal static readonly TextFormatFlags DrawTextFlags = TextFormatFlags.NoPrefix | TextFormatFlags.TextBoxControl |
			TextFormatFlags.VerticalCenter | TextFormatFlags.PreserveGraphicsClipping;

		/// <summary>
		/// Same as DrawTextFlags plus PreserveGraphicsTranslateTransform, so text drawn during
		/// printing follows the page's translated origin.
		/// </summary>
		internal static readonly TextFormatFlags PrintTextFlags
			= TextFormatFlags.NoPrefix | TextFormatFlags.TextBoxControl | TextFormatFlags.VerticalCenter |
			  TextFormatFlags.PreserveGraphicsClipping | TextFormatFlags.PreserveGraphicsTranslateTransform;

		#endregion Constants
	}
	#endregion Const class
}
