using System;
using System.Drawing;
using C1.FenleVel;

namespace C1.TalleRen
{
	/// <summary>
	/// Calls bracket as StartReport, then StartSection, RenderField and EndSection per section,
	/// then EndReport.
	/// </summary>
	internal interface IExportFilter : IDisposable
	{
		bool StartReport(TalleRen report);
		bool StartSection(Section section, double x, double y);
		bool RenderField(Field field, Rectangle rcTwips, string text);
		bool EndSection(Section section);
		bool EndReport();

		// determine if page by page rendering mode used
		bool IsPaged();
		// request for issue new page (used in page by page rendering mode)
		bool NewPage();

		bool UsesImages();
		void StartOverlays();

		void AddOutlineEntry(string text, int level, double x, double y);
	}
}
