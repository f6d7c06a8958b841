/*
 * Holds one word's chars in order, together with the index of its first char, as grouped by
 * PdfTextline. CalculateBoundingRect, which PdfTextline.CalculateBoundingRect calls for each
 * stored word, sets BoundingRect to the union of the chars' rects; ToString joins their text.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using C1.Util.Licensing;

namespace C1.TorveRex.Reader
{
	internal class PdfWord
	{
		private List<CharObject> chars;
		public PdfWord(int firstIndex)
		{
			chars = new List<CharObject>();
			this.FirstIndex = firstIndex;
		}
		internal void Add(CharObject charObject)
		{
			chars.Add(charObject);
		}
		public CharObject LastChar { get { return this.chars.LastOrDefault(); } }
		public List<CharObject> Chars
		{
			get
			{
				return chars;
			}
		}

		public int Length { get { return this.chars.Count; } }
		internal void CalculateBoundingRect()
		{
			C1.Win.Interop.Rect rect;
			var left = double.MaxValue;
			var top = double.MaxValue;
			var right = double.MinValue;
			var bottom = double.MinValue;
			var maxHeight = double.MinValue;

			for (int i = 0; i < this.chars.Count; i++)
			{
				rect = this.chars[i].BoundingRect;
				left = Math.Min(rect.Left, left);
				top = Math.Min(rect.Top, top);
				right = Math.Max(rect.Right, right);
				bottom = Math.Max(rect.Bottom, bottom);
				maxHeight = Math.Max(rect.Height, maxHeight);
			}
			// Spans from the smallest Left/Top to the largest Right/Bottom among the chars.
			this.BoundingRect = new C1.Win.Interop.Rect(new C1.Win.Interop.Point(left, top), new C1.Win.Interop.Point(right, bottom));
		}

		private C1.Win.Interop.Rect _boundingRect;
		public C1.Win.Interop.Rect BoundingRect { get { return _boundingRect; } set { _boundingRect = value; } }
		public override string ToString()
		{

			StringBuilder sb = new StringBuilder();
			var lastChar = this.chars.LastOrDefault();
			foreach (var charObj in this.chars)
			{
				// Plain concatenation of each char's string, with no separators.
				sb.Append(charObj.ToString());
			}
			return sb.ToString();
		}

		public int FirstIndex;
	}
}
