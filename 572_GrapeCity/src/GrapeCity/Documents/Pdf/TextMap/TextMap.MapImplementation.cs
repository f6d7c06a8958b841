/*
 * Builds and queries a per-page map of text lines taken from PDF content. TextMapBuilder runs the
 * page's content stream through a processor and turns each show-text operation into a line, which
 * TextMap.AddTextLine may merge with the previous one. BuildMap then splits lines, reorders
 * right-to-left text and removes duplicate lines drawn over each other. TextMap answers hit tests,
 * word lookups, searches and range selections, returning text with lines joined by CRLF and
 * fragments indexed by line and character.
 */
using GrapeCity.Documents.Common;
using GrapeCity.Documents.Pdf.Graphics;
using GrapeCity.Documents.Pdf.Parser;
using GrapeCity.Documents.Pdf.Spec;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Numerics;
using System.Text;

namespace GrapeCity.Documents.Pdf.TextMap
{
	/// <summary>
	/// Result of TextMap.HitTest. IsInside is true only when the point fell inside a line.
	/// Otherwise Pos refers to the nearest line found, or has LineIndex and CharIndex of -1 when
	/// there is none.
	/// </summary>
	struct HitTestInfo
	{
		public MapPos Pos;
		public Quadrilateral Bounds;
		public bool IsInside;
	}

	class TextMap : List<ITextLineInt>, ITextMap
	{
		public const string c_UnknownChar = "?";
		/// <summary>
		/// The last line passed to AddTextLine, kept as the merge target. It is replaced by the new
		/// line when that line absorbs it.
		/// </summary>
		ITextLineInt _lastTextBlock;

		/// <summary>
		/// True when every character is a letter or digit; an empty string also counts as true.
		/// </summary>
		static bool IsLetterOrDigit(string s)
		{
			for (int i = 0; i < s.Length; i++)
			{
				if (!char.IsLetterOrDigit(s, i))
					return false;
			}
			return true;
		}

		/// <summary>
		/// Nearest-line candidates that the lines' own HitTest calls fill in during
		/// TextMap.HitTest. An index of -1 means there is no candidate on that side.
		/// </summary>
		internal struct FindNearestTextLineInfo
		{
			public int RightBI;
			public double RightDist;
			public int LeftBI;
			public double LeftDist;
			public int TopBI;
			public double TopVDist;
			public double TopHDist;
			public int BottomBI;
			public double BottomVDist;
			public double BottomHDist;

			public static FindNearestTextLineInfo Empty = new FindNearestTextLineInfo()
			{
				RightBI = -1,
				LeftBI = -1,
				TopBI = -1,
				BottomBI = -1
			};
		}

		/// <summary>
		/// Appends one fragment and its text, followed by a CRLF separator that GetSelection strips
		/// from the end.
		/// </summary>
		void AddBlock(int bi, int ci, int length, TextMapFragment range, StringBuilder sb)
		{
			range.Add(new TextLineFragment() { LineIndex = bi, StartIndex = ci, Length = length });
			sb.Append(this[bi].GetText(ci, length));
			sb.Append("\r\n");
		}

		void AddBlock(int bi, TextMapFragment range, StringBuilder sb)
		{
			var tb = this[bi];
			range.Add(new TextLineFragment() { LineIndex = bi, StartIndex = 0, Length = tb.Count });
			sb.Append(tb.Text);
			sb.Append("\r\n");
		}

		void GetSelection(int sbi, int sci, int ebi, int eci, out TextMapFragment range, out string text)
		{
			StringBuilder sb = new StringBuilder();
			range = new TextMapFragment();
			if (sbi == ebi)
			{
				AddBlock(sbi, sci, eci - sci, range, sb);
			}
			else
			{
				if (sci < this[sbi].Count)
					AddBlock(sbi, sci, this[sbi].Count - sci, range, sb);

				for (int i = sbi + 1; i < ebi; i++)
				{
					AddBlock(i, range, sb);
				}
				if (eci > 0)
					AddBlock(ebi, 0, eci, range, sb);
			}
			// Drops the CRLF added by the last AddBlock so the text ends with line content.
			if (sb.Length > 0)
				sb.Remove(sb.Length - 2, 2);
			text = sb.ToString();
		}

		/// <summary>
		/// Only lines of the same runtime type are merged. The previous line first tries to absorb
		/// the new one. If that fails, the new line may absorb the previous one and replaces it as
		/// the list's last entry.
		/// </summary>
		public void AddTextLine(ITextLineInt tl)
		{
			if (_lastTextBlock != null && (_lastTextBlock.GetType() == tl.GetType()))
			{
				if (_lastTextBlock.Combine(tl))
					return;
				if (tl.Combine(_lastTextBlock))
				{
					_lastTextBlock = tl;
					this[Count - 1] = tl;
					return;
				}
			}
			_lastTextBlock = tl;
			Add(tl);
		}

		public Quadrilateral GetCoords(TextLineFragment br)
		{
			return this[br.LineIndex].GetCoords(br.StartIndex, br.Length);
		}

		public string GetText(TextLineFragment br)
		{
			return this[br.LineIndex].GetText(br.StartIndex, br.Length);
		}

		/// <summary>
		/// Returns the first line that contains the point. Lines that miss record themselves as
		/// nearest candidates in findInfo.
		/// </summary>
		public HitTestInfo HitTest(float x, float y)
		{
			PointF pt = new PointF(x, y);
			HitTestInfo res = new HitTestInfo();
			FindNearestTextLineInfo findInfo = FindNearestTextLineInfo.Empty;
			for (int i = 0; i < Count; i++)
			{
				var tl = this[i];
				if (tl.HitTest(i, pt, ref findInfo))
				{
					res.Pos.LineIndex = i;
					res.IsInside = true;
					tl.GetCharAt(pt, out res.Pos.CharIndex, out res.Pos.IsTrailing, out res.Bounds);
					return res;
				}
			}
			// Fallback order is the closer of the left and right candidates (a tie picks right),
			// then the top candidate, then the bottom one.
			int index;
			if (findInfo.RightBI >= 0 && findInfo.LeftBI >= 0)
			{
				index = (findInfo.LeftDist < findInfo.RightDist) ? findInfo.LeftBI : findInfo.RightBI;
			}
			else if (findInfo.RightBI >= 0)
			{
				index = findInfo.RightBI;
			}
			else
			{
				index = findInfo.LeftBI;
			}
			if (index < 0)
			{
				index = findInfo.TopBI;
			}
			if (index < 0)
			{
				index = findInfo.BottomBI;
			}
			if (index >= 0)
			{
				res.Pos.LineIndex = index;
				res.IsInside = false;
				this[index].GetCharAt(pt, out res.Pos.CharIndex, out res.Pos.IsTrailing, out res.Bounds);
			}
			else
			{
				res.Pos.LineIndex = -1;
				res.Pos.CharIndex = -1;
			}
			return res;
		}


		/// <summary>
		/// Grows the range both ways from pos while neighbouring characters share the
		/// letter-or-digit class of the character at pos. In "ab, cd", a position on ',' gives
		/// start 2, length 2, covering ", ". A position on 'b' gives start 0, length 2.
		/// </summary>
		public void GetWord(MapPos pos, out int start, out int length, out Quadrilateral bounds)
		{
			ITextLineInt r = this[pos.LineIndex];
			bool isLetterOrDigit = IsLetterOrDigit(r.GetText(pos.CharIndex, 1));
			start = pos.CharIndex - 1;
			while (start >= 0 && IsLetterOrDigit(r.GetText(start, 1)) == isLetterOrDigit)
			{
				start--;
			}
			start = start + 1;
			int end = pos.CharIndex + 1;
			while (end < r.Count && IsLetterOrDigit(r.GetText(end, 1)) == isLetterOrDigit)
			{
				end++;
			}
			bounds = r.GetCoords(start, end - start);
			length = end - start;
		}

		public void FindText(FindTextParams tp, FindTextCallback callback)
		{
			for (int i = 0; i < Count; i++)
			{
				var tl = this[i];
				tl.FindText(i, tp, callback);
			}
		}

		public bool IsEmpty()
		{
			return Count == 0;
		}

		public void GetFragment(MapPos startPos, MapPos endPos, out TextMapFragment range, out string text)
		{
			//choose the valid selecting area
			if (startPos.LineIndex > endPos.LineIndex ||
				(startPos.LineIndex == endPos.LineIndex && startPos.PosInBlock > endPos.PosInBlock))
			{
				Util.Swap(ref startPos, ref endPos);
			}
			// After the swap the start never follows the end, which GetSelection needs to build a
			// forward range.
			GetSelection(startPos.LineIndex, startPos.PosInBlock, endPos.LineIndex, endPos.PosInBlock, out range, out text);
		}

		/// <summary>
		/// Selects from the very beginning of the map up to pos.
		/// </summary>
		public void GetFragmentToPos(MapPos pos, out TextMapFragment range, out string text)
		{
			GetSelection(0, 0, pos.LineIndex, pos.PosInBlock, out range, out text);
		}

		/// <summary>
		/// Selects from pos to the end of the last line; on an empty map, this[Count - 1] throws.
		/// </summary>
		public void GetFragmentFromPos(MapPos pos, out TextMapFragment range, out string text)
		{
			GetSelection(pos.LineIndex, pos.PosInBlock, Count - 1, this[Count - 1].Count, out range, out text);
		}

		public void GetFragment(out TextMapFragment range, out string text)
		{
			// An empty map gives empty text and a null range rather than an empty fragment.
			if (Count <= 0)
			{
				text = string.Empty;
				range = null;
			}
			else
				GetSelection(0, 0, Count - 1, this[Count - 1].Count, out range, out text);
		}

		/// <summary>
		/// Exposes the stored lines through the public ITextLine interfaces.
		/// </summary>
		IEnumerator<ITextLine> IEnumerable<ITextLine>.GetEnumerator()
		{
			return this.GetEnumerator();
		}

		ITextLine IReadOnlyList<ITextLine>.this[int index] => this[index];
	}

	class TextMapBuilder : ContentStreamProcessor
	{
		public readonly TextMap TextMap;

		TextMapBuilder(IContentStreamEnumerator enumerator, Matrix3x2 userToDeviceMatrix, ResourceDictionary resourceDictionary, TextMap textMap)
			: base(enumerator, userToDeviceMatrix, resourceDictionary)
		{
			TextMap = textMap;
		}

		/// <summary>
		/// Wraps the single string in an array so it takes the same BuildTextLine path as the
		/// positioned-glyph array form. Null or empty lines are dropped.
		/// </summary>
		protected override void ShowText(PdfString str)
		{
			PdfArray ary = new PdfArray(Doc);
			ary.Add(str);
			var tb = m_CurrentGraphicsState.Font.BuildTextLine(this, ary);
			if (tb != null && tb.Count > 0)
			{
				TextMap.AddTextLine(tb);
			}
		}

		protected override void OpShowTextGlyphPositioning(IPdfArrayHolder str)
		{
			var tb = m_CurrentGraphicsState.Font.BuildTextLine(this, str.Value);
			if (tb != null && tb.Count > 0)
			{
				TextMap.AddTextLine(tb);
			}
		}

		/// <summary>
		/// Returns null when the page has no content stream.
		/// </summary>
		internal static TextMap BuildMap(Page page, float dpiX, float dpiY)
		{
			using (var stream = page.GetStream())
			{
				if (stream == null)
					return null;
				var csr = new ContentStreamReader(page.Doc, stream, false, page.ResourceDictionary);

				var matrix = page.GetUserToDeviceMatrix(dpiX, dpiY, false);

				var textMap = new TextMap();

				var processor = new TextMapBuilder(csr, matrix, page.ResourceDictionary, textMap);
				processor.Do();

				// The index advances by each line's Break result, so Break must return at least 1
				// or the loop never ends.
				for (int i = 0; i < textMap.Count; i += textMap[i].Break(textMap, i)) ;

				// Right-to-left reordering runs after breaking, once for each resulting line.
				foreach (var tl in textMap)
				{
					tl.ReorderRTL();
				}

				// Removes adjacent lines drawn on top of each other. After a removal the loop
				// continues without advancing, so the next line is compared with the surviving
				// one.
				if (textMap.Count > 1)
				{
					var tlPrev = textMap[0];
					int index = 1;
					while (index < textMap.Count)
					{
						var tlCur = textMap[index];
						// If the text is the same and all four corners are within 2 units, the
						// later copy is removed.
						if (tlPrev.Text == tlCur.Text)
						{
							var q1 = tlPrev.GetCoords();
							var q2 = tlCur.GetCoords();
							if (AreQuadrilateralOverlaps(ref q2, ref q1))
							{
								textMap.RemoveAt(index);
								continue;
							}
						}
						else
						{
							// If the current text occurs inside the previous one, such as "world"
							// in "Hello world", its bounds are compared with that span of the
							// previous line. On a match the current line is removed.
							int i = tlPrev.Text.IndexOf(tlCur.Text);
							if (i >= 0)
							{
								int start = tlPrev.GetCharIndexByTextIndex(i);
								int end = tlPrev.GetCharIndexByTextIndex(i + tlCur.Text.Length - 1);
								var q1 = tlPrev.GetCoords(start, end - start + 1);
								var q2 = tlCur.GetCoords();
								if (AreQuadrilateralOverlaps(ref q2, ref q1))
								{
									textMap.RemoveAt(index);
									continue;
								}
							}
							else
							{
								// In the reverse case the previous text occurs inside the current
								// one. The longer current line survives and becomes tlPrev, the
								// previous entry is removed, and index then points at the line
								// after it.
								i = tlCur.Text.IndexOf(tlPrev.Text);
								if (i >= 0)
								{
									var q1 = tlPrev.GetCoords();
									int start = tlCur.GetCharIndexByTextIndex(i);
									int end = tlCur.GetCharIndexByTextIndex(i + tlPrev.Text.Length - 1);
									var q2 = tlCur.GetCoords(start, end - start + 1);
									if (AreQuadrilateralOverlaps(ref q2, ref q1))
									{
										tlPrev = tlCur;
										textMap.RemoveAt(index - 1);
										continue;
									}
								}
							}
						}
						tlPrev = tlCur;
						index++;
					}
				}
				return textMap;
			}
		}

		/// <summary>
		/// Both coordinates must differ by less than 2.
		/// </summary>
		static bool ArePointsNear(PointF p1, PointF p2)
		{
			return Math.Abs(p1.X - p2.X) < 2 && Math.Abs(p1.Y - p2.Y) < 2;
		}

		/// <summary>
		/// Corners are paired by name, A with A and so on, so the same area listed with its corners
		/// in a different order does not match.
		/// </summary>
		static bool AreQuadrilateralOverlaps(ref Quadrilateral q1, ref Quadrilateral q2)
		{
			return ArePointsNear(q1.A, q2.A) && ArePointsNear(q1.B, q2.B) && ArePointsNear(q1.C, q2.C) && ArePointsNear(q1.D, q2.D);
		}
	}
}
