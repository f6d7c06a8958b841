/*
 * Extension methods for UILabel text, wrapping, alignment, font and margins, plus search
 * highlighting. Highlight gets the match positions from GetMatches and splits the label's text
 * into plain and styled runs. It then replaces the label's content with the attributed string it
 * builds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CoreGraphics;
using Foundation;
using UIKit;

namespace C1.iOS.Core {
	internal static class LabelEx
    {
		public static string GetText(this UILabel label)
		{
			return label.Text;
		}

		public static void SetText(this UILabel label, string text)
		{
			label.Text = text;
		}

		public static void SetLineBreakMode(this UILabel label, UILineBreakMode lineBreakMode)
		{
			// Clip means a single line. Every other mode sets Lines to 0, which lets UILabel use
			// as many lines as it needs.
			label.Lines = lineBreakMode == UILineBreakMode.Clip ? 1 : 0;
			label.LineBreakMode = lineBreakMode;
		}

		public static void SetForegroundColor(this UILabel label, UIColor color)
		{
			label.TextColor = color;
		}

		public static void SetTextAlignment(this UILabel label, UITextAlignment alignement)
        {
			label.TextAlignment = alignement;
        }

		public static void SetAlignments(this UILabel label, UIControlContentHorizontalAlignment horizontalAlignment, UIControlContentVerticalAlignment verticalAlignment)
		{
			// Alignments past Fill, such as Leading and Trailing, are ignored and keep the current
			// TextAlignment.
			if (horizontalAlignment > UIControlContentHorizontalAlignment.Fill)
			{
				return;
			}

			switch (horizontalAlignment)
			{
				case UIControlContentHorizontalAlignment.Center:
					label.TextAlignment = UITextAlignment.Center;
					break;
				case UIControlContentHorizontalAlignment.Left:
					label.TextAlignment = UITextAlignment.Left;
					break;
				case UIControlContentHorizontalAlignment.Right:
					label.TextAlignment = UITextAlignment.Right;
					break;
				case UIControlContentHorizontalAlignment.Fill:
					label.TextAlignment = UITextAlignment.Justified;
					break;
			}
		}

		public static void SetMargin(this UILabel label, UIEdgeInsets thickness)
		{
			label.LayoutMargins = thickness;
		}

		public static void SetFormattedText(this UILabel label, NSMutableAttributedString formattedText)
		{
			label.AttributedText = formattedText;
		}

		public static void SetFont(this UILabel label, C1Font font)
		{
			UIFont native = font.GetUIFont();
			// A font with no native UIFont leaves the label's current font unchanged.
			if (native != null)
			{
				label.Font = native;
			}
		}

		public static void Highlight(this UILabel label, string[] highlightingStrings, UIColor highlightingColor, C1Font highlighingtFont)
		{
			string text = label.GetText();
			Tuple<string, int>[] spans = GetMatches(text, highlightingStrings).ToArray();

			// With no match the label keeps its plain text untouched.
			if (spans.Length != 0)
			{
				NSMutableAttributedString formattedText = new NSMutableAttributedString();
				int pos = 0;
				// For example, text Hello World and query o give matches at 4 and 7, producing the
				// runs Hell, o, space-W, o, rld.
				foreach (Tuple<string, int> span in spans)
				{
					// Any text between the previous match and this one is added unstyled.
					if (span.Item2 > pos)
					{
						formattedText.AddSpan(text.Substring(pos, span.Item2 - pos));
					}

					// The slice is taken from the label text, so its own casing is kept even
					// though matching ignores case.
					formattedText.AddSpan(text.Substring(span.Item2, span.Item1.Length), highlightingColor, highlighingtFont);
					pos = span.Item2 + span.Item1.Length;
				}
				if (pos < text.Length)
				{
					formattedText.AddSpan(text.Substring(pos));
				}
				label.SetFormattedText(formattedText);
			}

		}

		/// <summary>
		/// Repeatedly finds the earliest occurrence of any query part at or after searchIndex,
		/// case-insensitively in the current culture, then resumes after it, so matches never
		/// overlap and come in text order.
		/// </summary>
		private static IEnumerable<Tuple<string, int>> GetMatches(string originalText, string[] queryParts)
		{
			var searchIndex = 0;
			var done = false;
			while (!done)
			{
				int firstIndex = -1;
				string firstQueryPart = "";
				foreach (var queryPart in queryParts)
				{
					// Blank parts are skipped because an empty string would match at searchIndex
					// with length 0 and never advance.
					if (string.IsNullOrWhiteSpace(queryPart))
					{
						continue;
					}

					var index = originalText.IndexOf(queryPart, searchIndex, StringComparison.CurrentCultureIgnoreCase);
					if (index < 0)
					{
						continue;
					}

					// On a tie at the same index the earlier part in the array wins, since only a
					// strictly smaller index replaces it.
					if (firstIndex == -1 || index < firstIndex)
					{
						firstIndex = index;
						firstQueryPart = queryPart;
					}

				}

				if (firstIndex < 0)
				{
					done = true;
					break;
				}
				yield return new Tuple<string, int>(firstQueryPart, firstIndex);
				// For example, a match of ab at 3 resumes the search at 5.
				searchIndex = firstIndex + firstQueryPart.Length;
			}
		}
	}
}
