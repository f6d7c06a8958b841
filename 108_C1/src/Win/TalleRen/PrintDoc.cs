/*
 * Keeps a report's layout (paper size, orientation, margins) and the printer page settings in
 * step, and then prints the report's rendered page images one per page. OnBeginPrint first copies
 * any dialog changes back into the layout and re-renders when they, the report or a subreport made
 * it stale. It then turns the printer's page range into a zero-based _currPage/_lastPage window.
 * OnPrintPage draws the image at _currPage and advances it until _lastPage is reached. The page
 * list is also exposed as a read-only binding list whose writes throw.
 */
#pragma warning disable 1591

using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Printing;
using System.Runtime.InteropServices;

namespace C1.Win.TalleRen
{
	/// <summary>
	/// PrinterDoc shadows the PrintDocument class to allow for event handling
	/// and for the handling of the printing process.
	/// </summary>
	internal class PrintDoc : PrintDocument, 
		IBindingList, IList, ICollection, IEnumerable
	{
		/// <summary>
		/// _pages starts as the report's PageImages and is replaced in OnBeginPrint by the layout's
		/// m_sectionPagers, which the list interfaces below then enumerate.
		/// </summary>
		internal TalleRen _ownerReport;
		/// <summary>
		/// Zero-based page cursors, set in OnBeginPrint and advanced by OnPrintPage; _lastPage is
		/// -1 when there are no pages.
		/// </summary>
		internal int _currPage;
		internal int _lastPage;
		internal ArrayList _pages;

		/// <summary>
		/// Win32 device query used by GetPhysicalPageBounds to read printer resolution and physical
		/// offsets.
		/// </summary>
		[DllImport("gdi32.dll")]
		public static extern short GetDeviceCaps(IntPtr hdc, short func);

		internal PrintDoc(TalleRen report)
		{
			_ownerReport = report;
			_pages = _ownerReport.PageImages;
		}

		//---------------------------------------------------------
		// update and synchronize settings with the layout properties
		#region synchronization (s0)
		internal void UpdatePrintDocFromLayout()
		{
			// update Documentname, i.e. the Name of the document displayed during printing
			DocumentName = _ownerReport.ReportName;

			Layout l = _ownerReport.LayoutValue;

			// paper size
			if (l.PaperSize != PaperKind.Custom)
			{
				// Takes the first installed paper size of the same kind; if the printer offers
				// none, the current paper size is kept.
				foreach (System.Drawing.Printing.PaperSize ps in PrinterSettings.PaperSizes)
				{
					if (ps.Kind == l.PaperSize)
					{
						DefaultPageSettings.PaperSize = ps;
						break;
					}
				}
			}
			// A custom size with a zero dimension leaves the paper size unchanged.
			if (l.PaperSize == PaperKind.Custom 
				&& l.CustomHeight > 0 && l.CustomWidth > 0)
			{
				// Layout sizes are 1440 units per inch, while PaperSize wants hundredths of an
				// inch, so 12240 becomes 850 and fractions are truncated.
				double w = l.CustomWidth / 1440.0 * 100;
				double h = l.CustomHeight / 1440.0 * 100;
				DefaultPageSettings.PaperSize = 
					new System.Drawing.Printing.PaperSize("Custom", (int)w, (int)h); // Kind is Custom per default
			}

			// portrait / landscape / auto (determine from PageSize)
			switch(l.Orientation)
			{
				case OrientationEnum.Portrait:
					DefaultPageSettings.Landscape = false;
					break;
				case OrientationEnum.Landscape:
					DefaultPageSettings.Landscape = true;
					break;
				// Auto picks landscape only when the page is strictly wider than tall, so a square
				// page prints portrait.
				case OrientationEnum.Auto:
					System.Drawing.SizeF size = l.PageSize;
					DefaultPageSettings.Landscape = size.Width > size.Height;
					break;
			}

			// marginls
			DefaultPageSettings.Margins = GetDocumentMargins();
		}

		/// <summary>
		/// Returns true if the layout properties have changed
		/// and the report has to be redrawn.
		/// </summary>
		internal bool UpdateLayoutFromPrintDoc()
		{
			Layout l = _ownerReport.LayoutValue;

			// Starts from the report's own dirty flag, so the result is true even when no setting
			// below differs.
			bool changed = _ownerReport.IsDirty;

			// update documentname, i.e. name of document being printed/previewed

			if (_ownerReport.ReportName != DocumentName)
			{
				changed = true;
				_ownerReport.ReportName = DocumentName;
			}

			// document margins
			Margins dm = DefaultPageSettings.Margins;
			// Compares against margins recomputed from the layout, so truncation does not count as
			// a change; for example, a layout margin of 1450 gives 100, equal to a printer margin
			// of 100.
			if (! dm.Equals(GetDocumentMargins()))
			{
				changed = true;
				// we need to update the layout
				l.m_marginLeft = dm.Left * 14.4;
				l.m_marginRight = dm.Right * 14.4;
				l.m_marginTop = dm.Top * 14.4;
				l.m_marginBottom = dm.Bottom * 14.4;
			}
			if (l.Orientation != OrientationEnum.Auto)
			{
				// only change if portrait or landscape as we would like the print
				// dialog to decide if we specify auto
				OrientationEnum orient = (DefaultPageSettings.Landscape)
					? OrientationEnum.Landscape : OrientationEnum.Portrait;
				if (l.Orientation != orient)
				{
					changed = true;
					l.Orientation = orient;
				}
			}

			// A custom size with no dimensions set is left alone, and a printer with no paper
			// sizes cannot change the kind.
			bool custom = l.PaperSize == PaperKind.Custom && l.CustomHeight == 0 && l.CustomWidth == 0;

			if (!custom &&
				DefaultPageSettings.PrinterSettings.PaperSizes.Count > 0 &&
				l.PaperSize != DefaultPageSettings.PaperSize.Kind)
			{
				changed = true;
				l.PaperSize = DefaultPageSettings.PaperSize.Kind;
			}

			return changed;
		}

		private Margins GetDocumentMargins()
		{
			Layout l = _ownerReport.LayoutValue;
			return new Margins((int)(l.m_marginLeft / 14.4),
				(int)(l.m_marginRight / 14.4),
				(int)(l.m_marginTop / 14.4),
				(int)(l.m_marginBottom / 14.4));
		}

		/// <summary>
		/// Reports dirty when the report or any subreport reached through its fields is dirty,
		/// looking at most ten levels deep.
		/// </summary>
		bool IsDirty(TalleRen report)
		{
			return IsDirty(report, 0);
		}

		bool IsDirty(TalleRen report, int level)
		{
			if (report.IsDirty)
			{
				return true;
			}
			if (level < 10)
			{
				foreach (Field f in report.Fields)
				{
					if (f.Subreport != null)
					{
						if (IsDirty(f.Subreport, level + 1))
						{
							return true;
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// The layout is synchronised before the render check, so dialog changes force a fresh
		/// render.
		/// </summary>
		protected override void OnBeginPrint(PrintEventArgs e)
		{
			bool modified = UpdateLayoutFromPrintDoc();

			_pages = _ownerReport.LayoutValue.m_sectionPagers;
			if (_pages == null || _pages.Count == 0 || modified ||
				IsDirty(_ownerReport))
			{
				_ownerReport.Render();
				_pages = _ownerReport.LayoutValue.m_sectionPagers;
			}

			// Still no pages after rendering cancels the print job.
			if (_pages == null || _pages.Count == 0)
			{
				e.Cancel = true;
			}

			_currPage = 0;
			_lastPage = (_pages == null) ? -1 : _pages.Count - 1;

			switch(PrinterSettings.PrintRange)
			{
				case PrintRange.Selection:
					// Selection prints a single page, FromPage converted to zero-based and never
					// below 0.
					_currPage = _lastPage = Math.Max(_currPage, PrinterSettings.FromPage - 1);
					break;
				case PrintRange.SomePages:
					// SomePages clamps the range to the rendered pages: FromPage 2, ToPage 5 with
					// 3 pages gives _currPage 1 and _lastPage 2.
					_currPage = Math.Max(_currPage, PrinterSettings.FromPage - 1);
					_lastPage = Math.Min(_lastPage, PrinterSettings.ToPage - 1);
					break;
			}

			base.OnBeginPrint(e);

			// A cancel from an event handler is propagated to the report.
			if (e.Cancel)
			{
				_ownerReport.Cancel = true;
			}
		}

		protected override void OnEndPrint(PrintEventArgs e)
		{
			base.OnEndPrint(e);

			// this is need to work on W9x; 
			// PrintPage.HasMorePage=true will override FromPage-ToPage settings
			// which is needed in Full rendering mode.
			// Have to reset PrintRange to All so that HasMorePage works and 
			// we'll set FromPage-ToPage in OnBeginPrint()
			PrinterSettings.PrintRange = PrintRange.AllPages;
		}

		protected override void OnPrintPage(PrintPageEventArgs e)
		{
			// The image is drawn over the whole physical page, not just the printable area.
			Rectangle r = GetPhysicalPageBounds(e);

			ArrayList pages = _ownerReport.LayoutValue.m_sectionPagers;
			if (pages != null && _currPage < pages.Count)
			{
				e.Graphics.DrawImage((Image)pages[_currPage], r);
			}
			else
			{
				// With no image for this index, only the margin rectangle is drawn.
				e.Graphics.DrawRectangle(Pens.Black, e.MarginBounds);
			}

			// Tested before the increment, so printing stops after the page at _lastPage.
			e.HasMorePages = pages != null && _currPage < _lastPage;
			_currPage++;

			base.OnPrintPage(e);

			// Either side's cancel stops the job and is recorded on the report.
			if (e.Cancel || _ownerReport.Cancel)
			{
				_ownerReport.Cancel = true;
				e.HasMorePages = false;
			}
		}

		/// <summary>
		/// Shifts the page bounds by the printer's physical offset so that the image's origin lands
		/// on the paper's corner.
		/// </summary>
		private Rectangle GetPhysicalPageBounds(PrintPageEventArgs e)
		{
			// printdoc on W9X does not position right of printable area
			// get rid of 'surplus margin'
			Graphics g = e.Graphics;
			IntPtr hdc = g.GetHdc();
			const short LOGPIXELSX = 88;
			const short LOGPIXELSY = 90;
			const short PHYSICALOFFSETX = 112;
			const short PHYSICALOFFSETY = 113;

			// returns resolution as logical inch
			double hres = PrintDoc.GetDeviceCaps(hdc, LOGPIXELSX);
			double vres = PrintDoc.GetDeviceCaps(hdc, LOGPIXELSY);

			// Offsets come in device pixels and are converted to hundredths of an inch; 50 pixels
			// at 600 per inch gives 8.33, so the bounds move by -8.
			double x = PrintDoc.GetDeviceCaps(hdc, PHYSICALOFFSETX) / hres * 100;
			double y = PrintDoc.GetDeviceCaps(hdc, PHYSICALOFFSETY) / vres * 100;
			// The handle is released before the bounds are used, so the Graphics is usable again.
			g.ReleaseHdc(hdc);

			Rectangle r = e.PageBounds;
			r.Offset((int)(-x), (int)(-y));

			return r;
		}
		#endregion

		#region IBindingList Members

		/// <summary>
		/// Editing, adding, removing, sorting and searching are not offered; only change
		/// notification is.
		/// </summary>
		bool IBindingList.AllowEdit
		{
			get {return false;}
		}

		bool IBindingList.AllowNew
		{
			get {return false;}
		}

		bool IBindingList.AllowRemove
		{
			get {return false;}
		}

		bool IBindingList.IsSorted
		{
			get {return false;}
		}

		bool IBindingList.SupportsSorting
		{
			get {return false;}
		}

		PropertyDescriptor IBindingList.SortProperty
		{
			get {return null;}
		}

		ListSortDirection IBindingList.SortDirection
		{
			get {throw new NotSupportedException();}
		}

		bool IBindingList.SupportsChangeNotification
		{
			get {return true;}
		}

		bool IBindingList.SupportsSearching
		{
			get {return false;}
		}

		void IBindingList.AddIndex(PropertyDescriptor prop)
		{
			throw new NotSupportedException();
		}

		int IBindingList.Find(PropertyDescriptor prop, object key)
		{
			throw new NotSupportedException();
		}

		void IBindingList.RemoveIndex(PropertyDescriptor prop)
		{
			throw new NotSupportedException();
		}

		object IBindingList.AddNew()
		{
			throw new NotSupportedException();
		}

		void IBindingList.ApplySort(PropertyDescriptor prop, ListSortDirection dir)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Does nothing, since the list is never sorted.
		/// </summary>
		void IBindingList.RemoveSort()
		{
		}

		public event ListChangedEventHandler ListChanged;
		/// <summary>
		/// Raises ListChanged and discards any exception from a handler, so a failing listener
		/// cannot end printing.
		/// </summary>
		internal virtual void OnListChanged(ListChangedEventArgs e)
		{
			if (ListChanged != null)
			{
				try
				{
					ListChanged(this, e);
				}
				catch
				{
					// prevent GDI exceptions from aborting printing
				}
			}
		}

		#endregion // IBindingList Members

		#region ICollection Members
		/// <summary>
		/// The collection and list members forward to the current _pages list.
		/// </summary>
		int ICollection.Count
		{
			get { return _pages.Count; }
		}

		bool ICollection.IsSynchronized
		{
			get { return _pages.IsSynchronized; }
		}

		object ICollection.SyncRoot
		{
			get {return _pages.SyncRoot;}
		}

		void ICollection.CopyTo(Array arr, int count)
		{
			_pages.CopyTo(arr, count);
		}
		#endregion

		#region IEnumerable Members

		IEnumerator IEnumerable.GetEnumerator()
		{
			return _pages.GetEnumerator();
		}
		#endregion

		#region IList Members

		/// <summary>
		/// Reading by index works; writing throws.
		/// </summary>
		object IList.this[int index]
		{
			get { return _pages[index]; }
			set { throw new NotSupportedException(); } 
		}

		bool IList.IsFixedSize
		{
			get { return false; }
		}

		/// <summary>
		/// Reports read-only; every mutating IList member below throws.
		/// </summary>
		bool IList.IsReadOnly
		{
			get { return true; }
		}

		bool IList.Contains(object value)
		{
			return _pages.Contains(value);
		}

		int IList.IndexOf(object value)
		{
			return _pages.IndexOf(value);
		}

		void IList.Insert(int index, object value)
		{
			throw new NotImplementedException();
		}

		void IList.Remove(object value)
		{
			throw new NotImplementedException();
		}

		void IList.Clear()
		{
			throw new NotImplementedException();
		}

		int IList.Add(object value)
		{
			throw new NotImplementedException();
		}

		void IList.RemoveAt(int index)
		{
			throw new NotImplementedException();
		}
		#endregion
	}
}
