/*
 * Keeps each page's text by page number, so the pages can be read as one concatenated string and
 * offsets in it mapped back to pages.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace C1.Xaml.PdfViewer
{
	internal class PageTexts
	{
		public Dictionary<int, PageText> Texts { get; set; }

		public PageTexts()
		{
			Texts = new Dictionary<int, PageText>();
		}

		public void Add(int pageNumber, PageText text)
		{
			Texts[pageNumber] = text;
		}

		public override string ToString()
		{
			StringBuilder builder = new StringBuilder();

			foreach (var item in this.Texts)
			{
				builder.Append(item.Value);
			}

			return builder.ToString();
		}

		/// <summary>
		/// Offsets in the text joined in dictionary order, as ToString builds it: with pages of 10
		/// and 5 characters, offset 12 gives the second page's key; offsets past the end return 0.
		/// </summary>
		public int GetPageNumberByIndex(int index)
		{
			int length = 0;
			foreach (var item in this.Texts)
			{
				length += item.Value.Text.Length;
				if (index < length)
				{
					return item.Key;
				}
			}

			return 0;
		}
	}
}
