/*
 * Turns a report into plain text. Each field's text goes into a PageBuffer, which joins pieces
 * into LineBuffer rows by vertical center and into character columns by horizontal position, then
 * writes rows top to bottom on Flush. NewPage flushes and writes a form feed; EndReport flushes,
 * closes the export stream and clears the writer so later calls do nothing. StartReport must run
 * first, since Init sets the writer and buffer.
 */
using System;
using System.Collections;
using System.IO;
using System.Drawing;
using C1.FenleVel;


namespace C1.TalleRen
{
	public class TextFilterClassic : ExportFilter
	{
		// --- initialization
		public TextFilterClassic(string fileName)
		{
			_exportStream = new ExportStream(fileName);
		}
		public TextFilterClassic(Stream stream)
		{
			_exportStream = new ExportStream(stream);
		}

		// --- overrides
		/// <summary>
		/// Gets or sets a value that indicates whether to divide the report into pages.
		/// </summary>
		public bool Paged
		{
			get { return _paged; }
			// StartReport sets _disposed, so the value changes only before the report starts.
			set
			{
				if (!_disposed)
					_paged = value;
			}
		}
		public override void StartReport(TalleRen report)
		{
			_disposed = true;
			_ownerReport = report;
			Init();
		}
		public override bool IsPaged()
		{
			return _paged;
		}
		public override bool UsesImages()
		{
			return false;
		}
		public override void RenderField(Field field, Rectangle rc, string text, Image img)
		{
			if (_sw == null) return;
			if (text == null || text.Length == 0)
				return;
			if (field.RTF)
				text = RtfUtil.RtfToPlainText(text);
			// Checkbox fields holding a bool are written as True or False.
			if (field.CheckBox != CheckBoxEnum.NoCheckBox && field.Value is bool)
				text = field.Value.ToString();
			_pageBuffer.Add(field, rc.X, rc.Y, text);
		}
		public override void NewPage()
		{
			_pageBuffer.Flush();
			_sw.WriteLine("\f");
			_pageCount++;
		}
		public override void StartOverlays()
		{
			// Overlays are not rendered; starting them finishes the output.
			EndReport();
		}
		public override void EndReport()
		{
			if (_sw == null) return;
			_pageBuffer.Flush();
			// flush remaining lines
			_sw.Flush();
			Layout layout = _ownerReport.GetLayout();
			_exportStream.Close(layout._overlayReplacements);
			_sw = null;
		}
		public override void Dispose()
		{
			EndReport();
		}
		// ------------------------------------------------------------------------
		#region ** implementation

		TalleRen _ownerReport;
		ExportStream _exportStream;
		StreamWriter _sw;

		string _currentLine;
		int _pageCount;
		bool _paged = true;

		private class PageBuffer
		{
			private TextFilterClassic _owner;
			private System.Collections.ArrayList _lines;
			private Field _field;
			internal PageBuffer(TextFilterClassic owner)
			{
				_owner = owner;
				_lines = new System.Collections.ArrayList();
			}
			// adds text in arbitrary position (x,y in twips)
			internal void Add(Field field, double x, double y, string text)
			{
				_field = field;
				// Each paragraph starts below the previous one by the height AddParagraph returns.
				foreach (string l in text.Split('\n'))
					y += AddParagraph(field, x, y, l);
			}
			// same as above, but handles word wrapping
			internal int AddParagraph(Field field, double x, double y, string text)
			{
				// Row height in twips is the font size times 20 (10 pt gives 200); the return
				// value is that times the rows produced.
				int hei = (int)(field.Font.Size * 20);
				using (GraphicsHolder gh = GraphicsHolder.FromBitmap())
				{
					int w = (int)(field.Width / 1440 * gh.DpiX) + 2;
					SizeF sz = gh.Graphics.MeasureString(text, field.Font.Font);
					if (sz.Width <= w)
					{
						AddSingleLine(field, x, y, text);
						return hei;
					}
					int wrapPos = -1;
					string wrapChars = " ,.:;()\t";
					// Tracks the last break character whose preceding text fits; at the first that
					// doesn't, emits up to that break, skips the break character and recurses one
					// row lower. If no break overflows, the text stays on one row even when wider.
					for (int i = 0; i < text.Length; i++)
					{
						if (wrapChars.IndexOf(text[i]) >= 0)
						{
							sz = gh.Graphics.MeasureString(text.Substring(0, i), field.Font.Font);
							if (sz.Width <= w)
							{
								wrapPos = i;
							}
							else
							{
								if (wrapPos < 0)
									wrapPos = i; // no wrap position found, too single word - return as is
								AddSingleLine(field, x, y, text.Substring(0, wrapPos));
								return hei + AddParagraph(field, x, y + hei, text.Substring(wrapPos + 1));
							}
						}
					}
					AddSingleLine(field, x, y, text);
					return hei;
				}
			}
			// adds text in arbitrary position (x,y in twips)
			internal void AddSingleLine(Field field, double x, double y, string text)
			{
				int hei = (int)(field.Font.Size * 20);
				LineBuffer lb = FindClosestLine(y, hei);
				lb.Add(field, x, y, text);
			}
			private LineBuffer FindClosestLine(double y, double hei)
			{
				// find a line with close enough top and height 
				LineBuffer result = null;
				// A row matches when its center lies under half a line height from this text's
				// center, and the closest wins: hei 200 at y 1000 (center 1100) joins a row with
				// top 950 and height 200 (center 1050, distance 50).
				int y1 = (int)(y + hei / 2);
				int d1 = 0;
				foreach (LineBuffer lb in _lines)
				{
					int d = Math.Abs((lb._top + lb._height / 2) - y1);
					if (d >= (hei / 2))
						continue; // too far
					if ((result == null) || (d < d1))
					{
						result = lb;
						d1 = d;
					}
				}
				if (result == null)
				{
					result = new LineBuffer(_owner, (int)y, (int)hei);
					_lines.Add(result);
				}
				return result;
			}
			static LineBufferComparer _lbComparer = new LineBufferComparer();
			internal void Flush()
			{
				if (_lines.Count == 0)
					return;
				// Rows go out in top order; a gap over 40 twips and over three line heights adds
				// gap/(2*lineHei) blank lines, e.g. lineHei 200 and gap 1000 give 2. The line
				// height comes from the last field added.
				_lines.Sort(_lbComparer);
				double lineHei = _field.Font.Size * 20;
				double y = 0;
				foreach (LineBuffer lb in _lines)
				{
					if (lb._top > y + 40 && lb._top > y + 3 * lineHei)
					{
						int n = (int)((lb._top - y) / (2 * lineHei));
						for ( ;n >= 1; n--)
							_owner._sw.WriteLine("");
					}
					_owner._sw.WriteLine(lb._text);
					y = lb._top;
				}
				_lines.Clear();
			}
		}
		private class LineBuffer
		{
			private TextFilterClassic _owner;
			internal string _text;
			internal int _top;
			internal int _height;
			internal LineBuffer(TextFilterClassic owner, int y, int height)
			{
				_owner = owner;
				_text = string.Empty;
				_top = y;
				_height = height;
			}
			internal void Add(Field field, double x, double y, string text)
			{
				// A column is taken as half the font height: 10 pt gives 100 twips, so x 1250
				// after the margin maps to column 13.
				double cx = field.Font.Size * 20 / 2;
				x -= (int)_owner._ownerReport.Layout.MarginLeft;
				int col = (int)(x / cx + 0.5);
				// if some text is already here in the same place, replace it
				// (this will happen when overlayed with BorderedText)
				if (col + text.Length < _text.Length)
				{
					if (_text.Substring(col, text.Length).Trim().Length == 0)
					{
						string head = _text.Substring(0, col);
						string tail = _text.Substring(text.Length + col);
						_text = head + text + tail;
					}
				}
				else
				{
					if (_text.Length < col)
						_text += new string(' ', col - _text.Length);
					if (col > 0 && !_text.EndsWith(" "))
						_text += " ";
					_text += text;
				}
			}
		}
		class LineBufferComparer : IComparer
		{
			int IComparer.Compare(object x, object y)
			{
				// Orders rows by ascending top.
				return ((LineBuffer)x)._top - ((LineBuffer)y)._top;
			}
		}

		PageBuffer _pageBuffer;

		#endregion

		#region ** overrides

		/// <summary>
		/// Resets page state and takes the writer from the export stream.
		/// </summary>
		private void Init()
		{
			_sw = _exportStream.StreamWriter;
			_currentLine = string.Empty;
			_pageCount = 1;
			_pageBuffer = new PageBuffer(this);
		}

		#endregion
	}
}
