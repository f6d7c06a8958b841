/*
 * Report exporter contract: Start/End pairs bracket the report and each section, fields render
 * within twip rectangles, and paging, images, overlays and outline entries are separate hooks.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;

namespace C1.Win.TalleRen
{
	internal interface IExportFilter : IDisposable
	{
		bool StartReport(TalleRen report);
		bool StartSection(Section section, double x, double y);
		bool RenderField(Field field, Rectangle rcTwips, String text);
		bool EndSection(Section section);
		bool EndReport();
		bool IsPaged();
		bool NewPage();
		bool UsesImages();
		void StartOverlays();
		void AddOutlineEntry(String text, int level, double x, double y);
	}
}
