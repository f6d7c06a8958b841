// Written from its caller (TalleRen.RenderToFile: FileFormatEnum.Excel): the Excel export. No part declares it
// under C1.Win.TalleRen. It lays the report's fields out on one sheet of a workbook of the workbook library
// (389_C1ZenraFen's C1XLBook): the fields' distinct tops become rows and their distinct lefts columns, in the
// order they print; a field's value goes in as a number or date where it is one, else its text. The workbook
// keeps its own licence check, which refuses here, so the export starts only where a workbook may be made.
using System;
using System.Collections;
using System.Drawing;

using C1.ZenraFen;

namespace C1.Win.TalleRen
{
	/// <summary>
	/// Renders a report into an Excel workbook.
	/// </summary>
	public class XlsFilter : ExportFilter
	{
		readonly string _fileName;
		C1XLBook _book;
		TalleRen _report;
		double _pageOffset;
		readonly ArrayList _cells = new ArrayList();	// { top, left, value }

		public XlsFilter(string fileName)
		{
			_fileName = fileName;
		}

		public override bool IsPaged()
		{
			return false;
		}

		public override bool UsesImages()
		{
			return false;
		}

		public override void StartReport(TalleRen report)
		{
			_started = true;
			_report = report;
			_book = new C1XLBook();
			_cells.Clear();
			_pageOffset = 0;
		}

		public override void NewPage()
		{
			_pageOffset += _report.Layout.PageSize.Height;
		}

		public override void RenderField(Field field, Rectangle rc, string text, Image img)
		{
			if (_book == null || text == null || text.Length == 0)
				return;
			object value = field.Value;
			if (!(value is IConvertible) || value is string || value is bool || value is char)
				value = text;
			_cells.Add(new object[] { _pageOffset + rc.Y, (double)rc.X, value });
		}

		public override void EndReport()
		{
			if (_book == null)
				return;
			SortedList rows = new SortedList(), cols = new SortedList();
			foreach (object[] c in _cells)
			{
				rows[c[0]] = null;
				cols[c[1]] = null;
			}
			XLSheet sheet = _book.Sheets[0];
			foreach (object[] c in _cells)
				sheet[rows.IndexOfKey(c[0]), cols.IndexOfKey(c[1])].Value = c[2];
			_book.Save(_fileName);
			_book = null;
		}

		public override void Dispose()
		{
			_book = null;
			base.Dispose();
		}
	}
}
