using System;
using System.Drawing;
using System.Drawing.Printing;
using C1.FenleVel;

namespace C1.TalleRen
{
	internal class PrintDoc : PreviewPrintDocument
	{
		TalleRen _owner;

		public PrintDoc(TalleRen owner)
		{
			_owner = owner;
		}

		/// <summary>
		/// Layout margins are in twips and printer margins in hundredths of an inch, and 1440/100 =
		/// 14.4. For example, 1440 twips becomes 100.
		/// </summary>
		Margins GetDocumentMargins()
		{
			return new Margins(
				(int)Utils.Round(Layout._marginLeft / 14.4),
				(int)Utils.Round(Layout._marginRight / 14.4),
				(int)Utils.Round(Layout._marginTop / 14.4),
				(int)Utils.Round(Layout._marginBottom / 14.4));
		}

		protected override C1.FenleVel.C1PrintDocument Document
		{
			get { return Owner._layout._doc; }
		}

		protected override bool IsRebuildRequired()
		{
			return Owner.IsReportOrAnySubReportDirty();
		}

		protected override void RebuildPages()
		{
			Owner.Render();
		}

		// called when the C1Documnet is modified
		// (Preview becomes dirty at all too).
		public override bool IsOutdated()
		{
			// Starts from the layout's own dirty flag. A true result means the layout changed and
			// the document must be regenerated.
			bool dirty = Layout._layoutDirty;
			if (Owner.ReportName != DocumentName)
			{
				dirty = true;
				Owner.ReportName = DocumentName;
			}
			Margins margins = DefaultPageSettings.Margins;
			// The comparison is made on the rounded values, so layout margins that differ only
			// below the rounding do not count as a change.
			if (!margins.Equals(GetDocumentMargins()))
			{
				dirty = true;
				Layout._marginLeft = margins.Left * 14.4; 
				Layout._marginRight = margins.Right * 14.4; 
				Layout._marginTop = margins.Top * 14.4; 
				Layout._marginBottom = margins.Bottom * 14.4;
			}
			// page orientation
			if (Layout.Orientation != OrientationEnum.Auto)
			{
				OrientationEnum o = DefaultPageSettings.Landscape
					? OrientationEnum.Landscape
					: OrientationEnum.Portrait;
				if (Layout.Orientation != o)
				{
					dirty = true;
					Layout.Orientation = o;
				}
			}
			// page size
			if (PrinterSettings.PaperSizes.Count > 0) // prevent exception
			{
				PaperKind kind = DefaultPageSettings.PaperSize.Kind;
				PaperKind defKind = PrinterSettings.DefaultPageSettings.PaperSize.Kind;
				// if PaperSize is Default and the selected paper is the printer's default paper,
				// then we don't need to change PaperSize in the layout.
				if (!(Layout.PaperSize == PaperKind.Custom && Layout.CustomHeight == 0.0 && Layout.CustomWidth == 0.0) || kind != defKind)
				{
					if (Layout.PaperSize != kind)
					{
						dirty = true;
						Layout.PaperSize = kind;
					}
				}
			}
			return dirty;
		}

		public override void Refresh()
		{
			DocumentName = Owner.ReportName;
			// A standard size is looked up by kind among the printer's sizes. If there is no
			// match, the current paper is kept.
			if (Layout.PaperSize != PaperKind.Custom)
			{
				foreach (System.Drawing.Printing.PaperSize ps
					in PrinterSettings.PaperSizes)
				{
					if (ps.Kind == Layout.PaperSize)
					{
						DefaultPageSettings.PaperSize = ps;
						break;
					}
				}
			}
			else if (Layout.CustomHeight > 0.0 && Layout.CustomWidth > 0.0)
			{
				// convert from twips to 100ths of an inch
				double toPrinterW = Layout.CustomWidth / 1440 * 100;
				double toPrinterH = Layout.CustomHeight / 1440 * 100;
				// The cast truncates, so a width of 12240 twips gives 850.
				DefaultPageSettings.PaperSize = new System.Drawing.Printing.PaperSize(
					"Custom", (int)toPrinterW, (int)toPrinterH);
			} 
			else if (PrinterSettings.IsValid)
			{
				// A Custom layout without a size falls back to the printer's default paper, but
				// only if the printer is valid.
				DefaultPageSettings.PaperSize = 
					PrinterSettings.DefaultPageSettings.PaperSize;
			}
			switch (Layout.Orientation)
			{
				case OrientationEnum.Portrait:
					DefaultPageSettings.Landscape = false;
					break;
				case OrientationEnum.Landscape:
					DefaultPageSettings.Landscape = true;
					break;
				case OrientationEnum.Auto:
					// The only special case, in which we need TalleRen.PageSize property,
					// to determine if the TalleRen is landscape or portrait. By the way,
					// BeldaTor always has Landscape flag correctly set, so doesn't
					// need orientation info when doing BeldaTor -> LayoutDocument conversion.
					System.Drawing.SizeF size = 
						Layout.PageSize;
					// Equal width and height gives portrait.
					DefaultPageSettings.Landscape = size.Width > size.Height;
					break;
			}
			// Margins are set last, converted from twips back to hundredths of an inch.
			DefaultPageSettings.Margins = GetDocumentMargins();
		}

		public TalleRen Owner
		{
			get { return _owner; }
		}

		public Layout Layout
		{
			get {return _owner._layout; }
		}
	}
}
