/*
 * Builds a page's text from character objects fed in batches. Each char gets a running index, is
 * stored by that index and by its truncated "x_y" position, and is grouped into PdfTextline lines,
 * which split it into words. Call Add for each batch and then Finish, which closes the open line,
 * fills Text and turns later Add calls into no-ops. The finished lines then answer hit tests that
 * map a point to a character index or to the word under it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using C1.Util.Licensing;

namespace C1.TorveRex.Reader
{
	internal class PdfTextPage
	{
		private CharObject lastCharObject;
		private Dictionary<int,CharObject> _charObjects = new Dictionary<int, CharObject>();
		/// <summary>
		/// Keys are "X_Y" of the char's bounding rect truncated to int; a later char with the same
		/// key overwrites the earlier index.
		/// </summary>
		private Dictionary<string, int> _charIndexesByPosition = new Dictionary<string, int>();
		private int charIndex;
		private List<PdfTextline> _lines;
		private PdfTextline textline;

		public bool IsFinished;
		private string _text;

		public PdfTextPage()
		{
			this._lines = new List<PdfTextline>();
			this.textline = new PdfTextline(charIndex);
		}

		public Dictionary<int, CharObject> CharObjects
		{
			get { return _charObjects; }
			set { _charObjects = value; }
		}

		public Dictionary<string, int> CharIndexesByPosition { get { return _charIndexesByPosition; } }

		public List<PdfTextline> Lines
		{
			get { return _lines; }
		}

		public int PageStartIndex = -1;
		/// <summary>
		/// Only the first char of each call can start a new line; the rest of the batch stays on
		/// its line. lastCharObject carries over between calls, so a batch can open with a break.
		/// </summary>
		public void Add(IEnumerable<CharObject> charObjects)
		{
			if (IsFinished)
			{
				return;
			}
			bool isFirstTextLine = true;
			foreach (var charObject in charObjects)
			{
				if (isFirstTextLine && IsNewLine(charObject))
				{
					// One index is skipped per line break, and GetText puts one space between line
					// texts. Example: a line whose last char got index 9 leaves charIndex at 10;
					// the break moves it to 11, which becomes the new line's FirstIndex.
					charIndex++;
					textline.FinishLine();
					this._lines.Add(textline);
					textline = new PdfTextline(charIndex);
					// Cleared so that the first char of the new line is not checked for a gap
					// against the previous line's last char.
					lastCharObject = null;
				}
				isFirstTextLine = false;
				if (charObject.IsFarawayFromlastChar(lastCharObject) && !lastCharObject.IsSpaceChar && !charObject.IsSpaceChar)
				{
					// A gap between two non-space chars gets a synthetic space spanning from the
					// last char's right/top to this char's left/bottom; it takes its own index,
					// which moves the following char's index up by one.
					var spaceCharObj=new CharObject();
					spaceCharObj.UnicodeString=" ";
					var charObjectpoint = new Win.Interop.Point(lastCharObject.BoundingRect.Right, lastCharObject.BoundingRect.Top);
					var charObjectpoint1 = new Win.Interop.Point(charObject.BoundingRect.Left, charObject.BoundingRect.Bottom);
					spaceCharObj.BoundingRect =new Win.Interop.Rect(charObjectpoint,charObjectpoint1);
					textline.Add(spaceCharObj, charIndex);
					CharObjects.Add(charIndex,spaceCharObj);
                    CharIndexesByPosition[string.Format("{0}_{1}", (int)spaceCharObj.BoundingRect.X,(int)spaceCharObj.BoundingRect.Y)] = charIndex;
					charIndex++;
				}
				lastCharObject = charObject;
				textline.Add(charObject, charIndex);
				CharObjects.Add(charIndex, charObject);
                CharIndexesByPosition[string.Format("{0}_{1}", (int)charObject.BoundingRect.X,(int)charObject.BoundingRect.Y)] = charIndex;
                // A multi-character object advances the index by its Length, unless its text holds
                // a tab or carriage return; then it counts as one.
                if (charObject.Length > 1 && !charObject.ToString().Contains("\t") && !charObject.ToString().Contains("\r"))
				{
					charIndex += charObject.Length;
				}
				else
				{
					charIndex++;
				}
			}

		}

		private bool IsNewLine(CharObject charObject)
		{
			var last = this.lastCharObject;
			if (last == null || last.BoundingRect == Win.Interop.Rect.Empty)
			{
				return false;
			}
			var lastTop = last.BoundingRect.Top;
			var lastBottom = last.BoundingRect.Bottom;
			var currentTop = charObject.BoundingRect.Top;
			var currentBottom = charObject.BoundingRect.Bottom;
			// Same line when either char's vertical span contains the other's. Example: last Top
			// 10, Bottom 20; a current 12–18 lies inside, so same line; a current 15–25 only
			// overlaps, so new line.
			if (lastTop >= currentTop && lastBottom <= currentBottom || lastTop <= currentTop && lastBottom >= currentBottom)
			{
				return false;
			}
			return true;
		}

		public int GetIndexFromPage(C1.Win.Interop.Point position)
		{
			// Prefers an index inside a line containing the point, then the nearest line's nearest
			// char, else 0.
			var inlineIndex = GetIndexInlineFromPosition(position);
			if (inlineIndex != null)
			{
				return inlineIndex.Value;
			}

			var nearestIndex = GetNearestIndexFromPosition(position);
			if (nearestIndex != null)
			{
				return nearestIndex.Value;
			}
			return 0;
		}

		public PdfWord GetWordFromPosition(C1.Win.Interop.Point position)
		{
			var line = this.GetLineFromPosition(position);
			if (line != null)
			{
				return line.GetWordFromPosition(position);
			}
			return null;
		}

		private PdfTextline GetLineFromPosition(C1.Win.Interop.Point position)
		{
			var minDistance = double.MaxValue;
			PdfTextline nearestTextline = null;
			foreach (var line in this._lines)
			{
				if (line.IsEmpty)
				{
					continue;
				}
				// Only lines whose rect contains the point are candidates; among overlapping ones,
				// the smallest Util.Distance wins.
				if (line.BoundingRect.Contains(position))
				{
					var distance = Util.Distance(position, line.BoundingRect);
					if (distance < minDistance)
					{
						minDistance = distance;
						nearestTextline = line;
					}
				}
			}
			return nearestTextline;
		}

		public int? GetIndexInlineFromPosition(C1.Win.Interop.Point position)
		{
			var line = this.GetLineFromPosition(position);
			if (line != null)
			{
				return line.GetIndexFromPosition(position);
			}
			return null;
		}

		internal int? GetIndexFrontOrBehindLineFromPosition(C1.Win.Interop.Point position)
		{
			PdfTextline nearestTextline = null;
			foreach(var line in this._lines)
			{
				if (line.IsEmpty)
				{
					continue;
				}
				// Matches on vertical span only; when several lines match, the last in list order
				// is kept.
				if (line.BoundingRect.Top <= position.Y && line.BoundingRect.Bottom >= position.Y)
				{
					nearestTextline = line;
				}
			}

			if (nearestTextline != null)
			{
				// Gives the index just before or after the line; a point horizontally within the
				// line gives null.
				if (position.X < nearestTextline.BoundingRect.Left)
				{
					return nearestTextline.FirstIndex - 1;
				}
				else if (position.X > nearestTextline.BoundingRect.Right)
				{
					return nearestTextline.LastIndex + 1;
				}
			}
			return null;
		}

		public int? GetNearestIndexFromPosition(C1.Win.Interop.Point position)
		{
			var minDistance = double.MaxValue;
			PdfTextline nearestTextline = null;
			foreach (var line in this._lines)
			{
				if (line.IsEmpty)
				{
					continue;
				}
				// Every non-empty line is a candidate here, so a point outside all lines still
				// resolves to one.
				var distance = Util.Distance(position, line.BoundingRect);
				if (distance < minDistance)
				{
					minDistance = distance;
					nearestTextline = line;
				}
			}
			if (nearestTextline != null)
			{
				return nearestTextline.GetNearestIndexFromPosition(position);
			}
			return null;
		}

		public void Finish()
		{
			if (IsFinished)
			{
				return;
			}
			// textline is nulled so the final line is appended once; IsFinished blocks a second
			// call.
			if (textline != null)
			{
				textline.FinishLine();
				this._lines.Add(textline);
				textline = null;
			}
			this.GetText();
			this.IsFinished = true;
		}

		public string Text { get { return _text; } set { _text = value; } }


		public void GetText()
		{
			StringBuilder sb = new StringBuilder();
			var lastLine = this._lines.LastOrDefault();
			foreach (var line in this._lines)
			{
				sb.Append(line.ToString());
				if (lastLine != line)
				{
					sb.Append(" ");
				}
			}
			Text = sb.ToString();
		}

		internal void Clear()
		{
			this.lastCharObject = null;
			this.textline = null;
			this.Text = null;
			this.charIndex = 0;
			this._charObjects.Clear();
			this._lines.Clear();
		}
	}
}
