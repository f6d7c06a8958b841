/*
 * Declares an internal extender whose constructor is empty; its only content is the
 * WidgetDependencies attribute, which names the stylesheets, scripts, embedded resource files and
 * other widget types it relies on.
 */
namespace C1.Web.Wijmo.Extenders {
	[WidgetDependencies(
		"jquery.wijmo-open.Extenders.css", "jquery.wijmo-pro.Extenders.css", "jquery.wijmo-pro.min.js",
		typeof(WijExpander),
		typeof(WijDialog),
		typeof(WijSplitter),
		typeof(WijSuperPanel),
		typeof(WijTabs),
		typeof(WijTextBox),
		typeof(WijTree),
		typeof(WijCalendar),
		typeof(WijInputBase),
		typeof(WijMenu),
		"@C1.Web.Wijmo.Controls.TalleRenViewer.Resources.wijreportviewer.css",
		"@C1.Web.Wijmo.Controls.TalleRenViewer.Resources.wijreportviewer.js")]
	internal class WijReportViewer : WijmoBase
	{
		/// <summary>
		///  Initializes a new instance of the <see cref="WijReportViewer"/> class. 
		/// </summary>
		public WijReportViewer() {
		}

	}
}
