/*
 * Holds the chars of one text line in order and splits them into PdfWord groups as they arrive.
 * Add places each char; FinishLine flushes the last word and computes Text and the bounding rects
 * of the line and its words. Hit tests rely on those rects, so they hold only after FinishLine.
 * Index lookups take the char at list position i to have index FirstIndex + i.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using C1.Util.Licensing;

namespace C1.TorveRex.Reader
{
	internal class PdfTextline
	{
		public int FirstIndex;
		private List<CharObject> chars;
		private List<PdfWord> words;
		internal PdfWord currentWord;
		private Win.Interop.Rect _boundingRect;
		private string _text;

		public PdfTextline(int firstIndex)
		{
			this.FirstIndex = firstIndex;
			this.chars = new List<CharObject>();
			this.words = new List<PdfWord>();
		}

		public List<CharObject> Chars
		{
			get { return this.chars; }
		}

		internal void Add(CharObject charObject, int charObjectIndex)
		{
			if (currentWord == null)
			{
				this.currentWord = new PdfWord(charObjectIndex);
			}
			// Whitespace ends the current word and is kept in chars but in no word; the next word
			// starts at the index after it. Empty words are never stored.
			if (this.IsEmptyChar(charObject))
			{
				if (this.currentWord.Chars.Count > 0)
				{
					this.words.Add(this.currentWord);
				}
				this.currentWord = new PdfWord(++charObjectIndex);
			}
			else if (this.IsPunctuationBegin(charObject) || this.IsFarawayFromlastChar(charObject))
			{
				// A punctuation boundary or a gap closes the current word and opens a new one that
				// starts with this char.
				if (this.currentWord.Chars.Count > 0)
				{
					this.words.Add(this.currentWord);
				}
				this.currentWord = new PdfWord(charObjectIndex);
				this.currentWord.Add(charObject);
			}
			else
			{
				this.currentWord.Add(charObject);
			}
			this.chars.Add(charObject);
		}

		private bool IsEmptyChar(CharObject charObject)
		{
			if (Util.IsNullOrWhiteSpace(charObject.UnicodeString))
			{
				return true;
			}
			return false;
		}

		private bool IsFarawayFromlastChar(CharObject charObject)
		{
			var lastChar = this.chars.LastOrDefault();
			if (lastChar == null)
			{
				return false;
			}
			var distance = charObject.BoundingRect.Left - lastChar.BoundingRect.Right;
            // The gap discounts the last char's Tc. Example: last Right 50, Tc 0, Width 6: next
            // Left 52 gives 2 > 1, a gap; Left 46 gives -4 < -3, an overlap that also breaks the
            // word.
            distance = distance - lastChar.Tc;
            if (distance > 1 || distance < -lastChar.BoundingRect.Width / 2)
			{
				return true;
			}
			return false;
		}

		private bool IsPunctuationBegin(CharObject charObject)
		{
			var lastChar = this.chars.LastOrDefault();
			if (lastChar == null)
			{
				return false;
			}
			var charObjectIsPunctuation = this.IsPunctuation(charObject.UnicodeString);
			var lastCharIsPunctuation = this.IsPunctuation(lastChar.UnicodeString);
			// True only when exactly one of the two is punctuation: "a" then "," breaks, but ","
			// then "," does not, so punctuation runs stay in one word.
			return charObjectIsPunctuation ^ lastCharIsPunctuation;
		}

		private bool IsPunctuation(string str)
		{
			if (string.IsNullOrEmpty(str) || str.Length > 1)
			{
				return false;
			}
			return char.IsPunctuation(str[0]);
		}

		public int LastIndex
		{
			get
			{
				if (this.IsEmpty)
				{
					return this.FirstIndex;
				}
				// Counts list entries, not their Length, so an entry spanning several indexes
				// still adds one.
				return this.FirstIndex + this.chars.Count - 1;
			}
		}

		public PdfWord LastWord { get { return this.words.LastOrDefault(); } }

		public bool IsEmpty { get { return this.chars.Count == 0; } }

		public C1.Win.Interop.Rect BoundingRect { get { return _boundingRect; } set { _boundingRect = value; } }
		public string Text { get { return _text; } set { _text = value; } }

		internal void GetText()
		{
			StringBuilder sb = new StringBuilder();
			foreach (var charObject in chars)
			{
				sb.Append(charObject.ToString());
			}
			Text = sb.ToString();
		}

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
			// The union of the chars' rects, from the smallest Left/Top to the largest
			// Right/Bottom; each word's rect is then recomputed the same way.
			this.BoundingRect = new C1.Win.Interop.Rect(new C1.Win.Interop.Point(left, top), new C1.Win.Interop.Point(right, bottom));
			foreach (var word in this.words)
			{
				word.CalculateBoundingRect();
			}
		}

		internal void FinishLine()
		{
			if (currentWord != null && currentWord.Chars.Count > 0)
			{
				this.words.Add(this.currentWord);
			}
			currentWord = null;
			this.GetText();
			this.CalculateBoundingRect();
		}

		internal int GetIndexFromPosition(C1.Win.Interop.Point position)
		{
			for (int i = 0; i < this.chars.Count; i++)
			{
				var rect = chars[i].BoundingRect;
				// The left half of a char gives its own index, the right half the index after it.
				// Example: FirstIndex 20, third char Left 100, Width 10: X 103 gives 22, X 107
				// gives 23. A point over no char gives FirstIndex.
				if (position.X >= rect.Left && position.X < rect.Left + rect.Width / 2)
				{
					return this.FirstIndex + i;
				}
				else if (position.X >= rect.Left + rect.Width / 2 && position.X <= rect.Right)
				{
					return this.FirstIndex + i + 1;
				}
			}
			return FirstIndex;
		}

		internal int GetNearestIndexFromPosition(C1.Win.Interop.Point position)
		{
			var minDistance = double.MaxValue;
			CharObject nearestChar = null;
			double distance;
			foreach (var charObject in this.chars)
			{
				distance = Util.Distance(position, charObject.BoundingRect);
				if (distance < minDistance)
				{
					minDistance = distance;
					nearestChar = charObject;
				}
			}
			if (nearestChar != null)
			{
				int index = this.chars.IndexOf(nearestChar);
				// The first char maps to the position before it and any other to the position
				// after it: a nearest char at list position 3 gives FirstIndex + 4. On ties the
				// earlier char is kept.
				if (index == 0)
				{
					return this.FirstIndex;
				}
				else
				{
					return this.FirstIndex + index + 1;
				}
			}
			return this.FirstIndex;
		}

		internal PdfWord GetWordFromPosition(C1.Win.Interop.Point position)
		{
			foreach (var word in this.words)
			{
				// Returns the first word in order whose rect holds the point; a point between
				// words gives null.
				if (word.BoundingRect.Contains(position))
				{
					return word;
				}
			}
			return null;
		}

		public override string ToString()
		{
			// Null until GetText has run through FinishLine.
			return Text;
		}
	}
}
