/*
 * Probes once, in the static constructor, whether the OS offers visual themes. When the Stopwatch
 * is high-resolution, it also sets the factor that turns Stopwatch ticks into 100-nanosecond
 * units. IsThemesActive adds live uxtheme checks on top of the startup probe and reports false
 * whenever a probe throws.
 */
using Drawing = System.Drawing;
using Linq = System.Linq;
using Win = System.Windows.Forms;

namespace C1.Win.C1ScrollBar
{
	partial class C1ScrollBar
	{
		#region Static constructor

		static C1ScrollBar()
		{
			try
			{
				s_themesSupported = System.Windows.Forms.OSFeature.Feature.IsPresent(System.Windows.Forms.OSFeature.Themes);
			}

			catch { }

			if (System.Diagnostics.Stopwatch.IsHighResolution)
				TIMESTAMP_TICK_TO_GTC_TICK = (1.0E7 / System.Diagnostics.Stopwatch.Frequency);
		}

		#endregion
		#region Static properties

		private static bool IsThemesActive
		{
			get
			{
				bool active = false;
				try
				{
					active = s_themesSupported && UxTheme.IsAppThemed() && UxTheme.IsThemeActive();
				}
				catch { }
				return active;
			}
		}

		#endregion
	}
}
