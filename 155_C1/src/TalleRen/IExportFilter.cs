/*
 * Disposable export target: the report, section and field callbacks (StartReport, StartSection,
 * RenderField, EndSection, EndReport) each return a bool, alongside page, image, overlay and
 * outline members.
 */
using System;
using System.Drawing;

namespace C1.TalleRen
{
	// INTERNAL
	internal interface IExportFilter: IDisposable
	{
		bool StartReport(TalleRen report);
		bool StartSection(Section section, double x, double y);
		bool RenderField(Field field, Rectangle rcTwips, string text);
		bool EndSection(Section section);
		bool EndReport();

		bool IsPaged();
		bool NewPage();
		bool UsesImages();
		void StartOverlays();
		void AddOutlineEntry(string text, int level, double x, double y);
	}
}
