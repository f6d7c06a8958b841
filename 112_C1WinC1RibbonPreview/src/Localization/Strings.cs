// Written from its callers: the ribbon preview's run-time strings (the side bar, text search panel and zoom dialog
// captions and the value range messages), which its string holders read and no part declares. Each string is
// looked up by its getter's name through the framework's StringsManager, with the text its name gives as the
// fallback; the members are those the preview's files call.
using System.Reflection;
using C1.Win.Localization;

namespace C1.Win.C1RibbonPreview.Localization
{
	/// <summary>The ribbon preview's run-time strings.</summary>
	public static class Strings
	{
		public static class MiscStrings
		{
			public static string MustBeGreaterOrEqual
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "The value {0} of {1} must be greater than or equal to {2}."); }
			}

			public static string MustBeLessOrEqual
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "The value {0} of {1} must be less than or equal to {2}."); }
			}
		}

		public static class SideBar
		{
			public static string OutlineButtonToolTip
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Outline"); }
			}

			public static string OutlinePanelCaption
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Outline"); }
			}

			public static string TextSearchButtonToolTip
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Text Search"); }
			}

			public static string TextSearchPanelCaption
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Text Search"); }
			}

			public static string ThumbnailButtonToolTip
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Thumbnails"); }
			}

			public static string ThumbnailPageFormat
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Page {0}"); }
			}

			public static string ThumbnailPanelCaption
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Thumbnails"); }
			}
		}

		public static class TextSearch
		{
			public static string FindWhat
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Find what:"); }
			}

			public static string MatchCase
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Match case"); }
			}

			public static string MatchWord
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Match whole word"); }
			}

			public static string PageCaption
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Page"); }
			}

			public static string SearchButton
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Search"); }
			}

			public static string SearchUp
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Search up"); }
			}

			public static string TextCaption
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Text"); }
			}
		}

		public static class ZoomDialog
		{
			public static string ActualSizeOption
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Actual size"); }
			}

			public static string AutoZoomGroupBox
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Auto zoom"); }
			}

			public static string CloseButton
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Close"); }
			}

			public static string ContinuousCheck
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Continuous"); }
			}

			public static string DialogCaption
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Zoom"); }
			}

			public static string FacingPagesCheck
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Facing pages"); }
			}

			public static string FitTextWidthOption
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Fit text width"); }
			}

			public static string FitWidthOption
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Fit width"); }
			}

			public static string FitWindowOption
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Fit window"); }
			}

			public static string PageColumnsLabel
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Page columns:"); }
			}

			public static string PageRowsLabel
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Page rows:"); }
			}

			public static string ZoomLabel
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Zoom:"); }
			}
		}
	}
}
