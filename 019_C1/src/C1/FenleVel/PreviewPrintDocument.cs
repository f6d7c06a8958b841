/*
 * Prints the prebuilt pages of a C1PrintDocument, one image per sheet, and keeps calculated
 * property values with per-key data-dependency flags. OnBeginPrint rebuilds pages when needed and
 * turns the printer settings into a zero-based page range. OnPrintPage then draws the page at
 * _fromIndex and advances it, and OnEndPrint resets the range. The hashtable serializes its values
 * plus a page-joiners manager that holds the dependency flags and a tolerance.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using C1.FenleVel;

internal abstract class PreviewPrintDocument : System.Drawing.Printing.PrintDocument
{
	protected abstract C1PrintDocument Document { get; }

	protected abstract bool IsRebuildRequired();

	protected abstract void RebuildPages();

	public abstract bool IsOutdated();

	public abstract void Refresh();

	/// <summary>
	/// Zero-based index of the next page to print, advanced once per OnPrintPage call.
	/// </summary>
	private int _fromIndex;

	/// <summary>
	/// Zero-based index of the last page to print, inclusive.
	/// </summary>
	private int _toIndex;

	private Rectangle GetPageRectangle(PrintPageEventArgs e)
	{
		double left, top;
		PrintingUtil.GetPhysOffset(e.Graphics, out left, out top);

		// Shifts PageBounds back by the printer's physical offset so the page image lines up with
		// the sheet edge.
		Rectangle rect = e.PageBounds;
		rect.Offset(Utils.Round(-left), Utils.Round(-top));
		return rect;
	}

	protected override void OnBeginPrint(PrintEventArgs e)
	{
		if (IsOutdated() || Document.Pages.Count <= 0 || IsRebuildRequired())
			RebuildPages();

		_fromIndex = 0;
		_toIndex = Document.Pages.Count - 1;

		PrintRange printRange = PrinterSettings.PrintRange;
		switch (printRange)
		{
			case PrintRange.Selection:
				// Selection prints one page; FromPage 3 gives index 2 for both bounds.
				_fromIndex = _toIndex = Math.Max(_fromIndex, PrinterSettings.FromPage - 1);
				break;
			case PrintRange.SomePages:
				// With 5 pages, FromPage 2 and ToPage 9 give indices 1 through 4.
				_fromIndex = Math.Max(_fromIndex, PrinterSettings.FromPage - 1);
				_toIndex = Math.Min(_toIndex, PrinterSettings.ToPage - 1);
				break;
			default: break;
		}

		// Cancels the job if no pages exist even after the rebuild.
		e.Cancel = Document.Pages.Count <= 0;
		base.OnBeginPrint(e);
	}

	protected override void OnEndPrint(PrintEventArgs e)
	{
		base.OnEndPrint(e);
		// Makes the next print default to all pages.
		PrinterSettings.PrintRange = PrintRange.AllPages;
	}

	protected override void OnPrintPage(PrintPageEventArgs e)
	{
		Rectangle pageRect = GetPageRectangle(e);

		// An index past the last page, possible with Selection, prints only a margin rectangle.
		if (_fromIndex < Document.Pages.Count)
		{
			using (Image image = Document.Pages[_fromIndex].AsMetafile(Document.CreationGraphics, Document.EmfType, true, true))
				e.Graphics.DrawImage(image, pageRect);
		}
		else
		{
			e.Graphics.DrawRectangle(Pens.Black, e.MarginBounds);
		}

		// Computed before the increment; with indices 1 through 4, printing index 4 reports no
		// more pages.
		e.HasMorePages = _fromIndex < _toIndex;
		_fromIndex++;

		base.OnPrintPage(e);

		// A handler that sets Cancel in the base call also stops later pages.
		if (e.Cancel)
			e.HasMorePages = false;
	}
}

namespace C1.FenleVel
{
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class CalculatedValuesHashtable : PropsHashtable<object>
	{
		private PageJoinersManager _pageJoinersManager;

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal const int DependencyFlagsKey = 1001;
		private const int PK_PageJoinersManager2 = 1001;
		private const int PK_Values = 1002;

		internal override bool ShouldSerializeProps()
		{
			return base.ShouldSerializeProps() || _pageJoinersManager.ShouldSerialize();
		}
		internal override void NS_Serialize(NativeWriter context)
		{
			base.NS_Serialize(context);

			context.WriteObjectArrayField(PK_Values, Values, false, true);
			if (_pageJoinersManager.ShouldSerialize())
				context.WriteSerializableField(PK_PageJoinersManager2, _pageJoinersManager);
		}

		internal override void NS_DeserializeProp(NativeReader context)
		{
			switch (context.FormatVersion)
			{
				case DependencyFlagsKey:
					context.ReadSerializableInPlace(ref _pageJoinersManager);
					break;
				case PK_Values:
					Values = context.ReadObjectArray<object>();
					break;
				default:
					base.NS_DeserializeProp(context);
					break;
			}
		}

		public void ClearDataIndependentValues()
		{
			// Walks backwards because each deletion shifts the later keys down.
			for (int i = Count - 1; i >= 0; i--)
			{
				if (!IsDataDependent(Keys[i]))
					DeletePropValue(Keys[i]);
			}
		}

		public override void DeletePropValue(int propKey)
		{
			base.DeletePropValue(propKey);
			// Drops the dependency flag so a removed key is not reported as data dependent.
			_pageJoinersManager.SetDataDependent(propKey, false);
		}

		public void SetPropValue(int propKey, object value, bool dataDependent)
		{
			// The flag is stored before the value.
			_pageJoinersManager.SetDataDependent(propKey, dataDependent);
			SetPropValue(propKey, value);
		}

		public bool IsDataDependent(int propKey)
		{
			return _pageJoinersManager.IsDataDependent(propKey);
		}

		internal decimal GetTolerance()
		{
			return _pageJoinersManager.GetTolerance();
		}

		internal void SetTolerance(decimal tolerance)
		{
			_pageJoinersManager.SetTolerance(tolerance);
		}
	}
}
