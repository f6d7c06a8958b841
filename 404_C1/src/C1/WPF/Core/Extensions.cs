using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using FontStyle = System.Windows.FontStyle;

#nullable enable

namespace C1.WPF.Core
{
	[SmartAssembly.Attributes.DoNotObfuscateType]
    public static class Extensions
	{
		public static Uri GetAbsoluteUri(string uriString)
		{
			if (!uriString.StartsWith("http://", StringComparison.OrdinalIgnoreCase))
			{
				if (uriString.StartsWith("/"))
				{
					uriString = uriString.Substring(1);
				}

				var sourceUri = BrowserInteropHelper.IsBrowserHosted
					? BrowserInteropHelper.Source
					: new Uri(System.Reflection.Assembly.GetEntryAssembly().Location);

				// The fragment is cut off first so that a '/' inside it cannot be taken as the
				// last path separator.
				var pageUri = sourceUri.AbsoluteUri.Split(new[] { '#' })[0];

				// remove test web page
				var ret = pageUri.LastIndexOf('/');
				uriString = pageUri.Substring(0, ret + 1) + uriString;
			}

			return new Uri(uriString, UriKind.Absolute);
		}
	}

	class FontStyleEx
	{
		public static FontStyle Normal
		{
			get { return System.Windows.FontStyles.Normal; }
		}

		public static FontStyle Italic
		{
			get { return System.Windows.FontStyles.Italic; }
		}
	}

	static class HorizontalAlignmentEx
	{
		public static HorizontalAlignment Center = HorizontalAlignment.Center;
		public static HorizontalAlignment Right = HorizontalAlignment.Right;
		public static HorizontalAlignment Left = HorizontalAlignment.Left;
		public static HorizontalAlignment Stretch = HorizontalAlignment.Stretch;

		internal static TextAlignment ToTextAlignment(this HorizontalAlignment alignment)
		{
			switch (alignment)
			{
				case HorizontalAlignment.Center:
					return TextAlignment.Center;
				case HorizontalAlignment.Right:
					return TextAlignment.Right;
				case HorizontalAlignment.Stretch:
					return TextAlignment.Justify;
				default:
					return TextAlignment.Left;
			}
		}
	}

	static class IEnumerableEx
	{
		public static void ForEach<T>(this IEnumerable<T> enumeration, Action<T> action)
		{
			foreach (var item in enumeration)
			{
				action.Invoke(item);
			}
		}

		public static double MaxOrDefault<T>(this IEnumerable<T> enumeration, Func<T, double> selector)
		{
			// For an empty sequence this returns 0 instead of letting Max throw. The sequence is
			// enumerated twice.
			return enumeration.Any() ? enumeration.Max(selector) : 0;
		}

		public static int MaxOrDefault<T>(this IEnumerable<T> enumeration, Func<T, int> selector)
		{
			return enumeration.Any() ? enumeration.Max(selector) : 0;
		}

		public static bool ContainsAny<T>(this ICollection<T> list, params T[] values)
		{
			foreach (var value in values)
			{
				if (list.Contains(value))
				{
					return true;
				}
			}

			return false;
		}
	}

	static class ItemsControlEx
	{
		public static Panel? GetItemsHost(this ItemsControl control, bool useFirstChildContainer = true)
		{
			if (control == null)
			{
				throw new ArgumentNullException("control");
			}

			if (useFirstChildContainer)
			{
				// A container at index 0 exists only after the generator has produced it. Until
				// then, the template is searched for the ItemsPresenter and its first child is
				// taken.
				var firstChild = control.ItemContainerGenerator.ContainerFromIndex(0);

				if (firstChild != null)
				{
					return VisualTreeHelper.GetParent(firstChild) as Panel;
				}
			}

			var templateRoot = control
				.GetChildren(true, true)
				.OfType<FrameworkElement>()
				.FirstOrDefault();

			if (templateRoot != null)
			{
				var itemsHostContainer = templateRoot
					.GetChildren(true, true)
					.OfType<ItemsPresenter>()
					.FirstOrDefault();

				if (itemsHostContainer != null && VisualTreeHelper.GetChildrenCount(itemsHostContainer) > 0)
				{
					return VisualTreeHelper.GetChild(itemsHostContainer, 0) as Panel;
				}
			}

			return null;
		}
	}

	static class KeyboardEx
	{
		public const Key Left = Key.Left;
		public const Key Right = Key.Right;
		public const Key Up = Key.Up;
		public const Key Down = Key.Down;
		public const Key F2 = Key.F2;
		public const Key F5 = Key.F5;
		public const Key Enter = Key.Enter;
		public const Key Delete = Key.Delete;
		public const Key Escape = Key.Escape;
		public const Key Back = Key.Back;
		public const Key A = Key.A;
		public const Key C = Key.C;
		public const Key V = Key.V;
		public const Key X = Key.X;
		public const Key Home = Key.Home;
		public const Key End = Key.End;
		public const Key PageUp = Key.PageUp;
		public const Key PageDown = Key.PageDown;
		public const Key Tab = Key.Tab;
		public const Key Menu = Key.Apps;

		public static Key GetKey(this KeyEventArgs keyEvent)
		{
			return keyEvent.Key;
		}

		public static char GetChar(this KeyEventArgs keyEvent)
		{
			// Only the letter keys and numeric keypad keys produce a character; every other key
			// gives '\0'.
			if ((keyEvent.Key >= Key.A && keyEvent.Key <= Key.Z) ||
				(keyEvent.Key >= Key.NumPad0 && keyEvent.Key <= Key.NumPad9))
			{
				var firstChar = new KeyConverter().ConvertToString(keyEvent.Key).FirstOrDefault();

				// Shift is read from the live keyboard state, not from the event. Without Shift
				// the character is lowercased.
				return IsShiftPressed(keyEvent) ? firstChar : Char.ToLower(firstChar);
			}

			return '\0';
		}

		public static bool IsCtrlPressed(this KeyEventArgs keyEvent)
		{
			return Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl);
		}

		public static bool IsShiftPressed(this KeyEventArgs keyEvent)
		{
			return Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift);
		}

		public static bool IsAltPressed(this KeyEventArgs keyEvent)
		{
			return Keyboard.IsKeyDown(Key.LeftAlt) || Keyboard.IsKeyDown(Key.RightAlt);
		}

		public static bool IsCommandPressed(this KeyEventArgs keyEvent)
		{
			// This always returns false.
			return false;
		}

		public static int GetKeyCode(this KeyEventArgs keyEvent)
		{
			// Returns the Win32 virtual-key code, not the WPF Key value.
			return KeyInterop.VirtualKeyFromKey(keyEvent.Key);
		}

		public static bool IsMouseShiftPressed(this RoutedEventArgs mouseEvent)
		{
			var isPressed = Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift);

			return isPressed;
		}

		public static bool IsMouseCtrlPressed(this RoutedEventArgs mouseEvent)
		{
			var isPressed = Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl);

			return isPressed;
		}
	}

	static class KeyboardTypeEx
	{
		public static InputScope Copy(this InputScope? scope)
		{
			// A null scope gives null, even though the return type is non-nullable.
			if (scope == null)
				return null!;

			var newScope = new InputScope();

			foreach (InputScopeName name in scope.Names)
			{
				// Each name is recreated, so the copy shares no InputScopeName objects with the
				// source.
				newScope.Names.Add(new InputScopeName(name.NameValue));
			}

			return newScope;
		}
	}

	static class LabelEx
	{
		public static string GetText(this TextBlock label)
		{
			return label.Text;
		}

		public static void SetText(this TextBlock label, string text)
		{
			label.Text = text;
		}

		public static void SetLineBreakMode(this TextBlock label, LineBreakModeEx lineBreakMode)
		{
			// Only WordWrap wraps, and only TailTruncation trims at a word with an ellipsis. Every
			// other mode gives a single untrimmed line.
			label.TextWrapping = lineBreakMode == LineBreakModeEx.WordWrap ? TextWrapping.Wrap : TextWrapping.NoWrap;

			label.TextTrimming = lineBreakMode == LineBreakModeEx.TailTruncation
				? TextTrimming.WordEllipsis
				: TextTrimming.None;
		}

		public static void SetForeground(this TextBlock label, Brush? color)
		{
			// Clearing the local value, rather than assigning null, lets the styled or inherited
			// brush apply again.
			if (color == null)
				label.ClearValue(TextBlock.ForegroundProperty);
			else
				label.Foreground = color;
		}

		public static void SetTextAlignment(this TextBlock label, TextAlignment alignement)
		{
			label.TextAlignment = alignement;
		}

		public static void SetAlignments(this TextBlock label, HorizontalAlignment horizontalAlignment,
			VerticalAlignment verticalAlignment)
		{
			label.HorizontalAlignment = horizontalAlignment;
			label.VerticalAlignment = verticalAlignment;
		}

		public static void SetMargin(this TextBlock label, Thickness thickness)
		{
			label.Margin = thickness;
		}

		public static void SetFormattedText(this TextBlock label, FormattedString formattedText)
		{
			label.Inlines.Clear();

			foreach (var span in formattedText)
			{
				label.Inlines.Add(span);
			}
		}

		public static void SetFont(this TextBlock label, C1Font font)
		{
			// A size that is not finite, or a blank family name, removes any local value so the
			// inherited or styled one applies. Weight and style are always assigned.
			if (DoubleEx.IsFinite(font.FontSize))
				label.FontSize = font.FontSize;
			else if (label.ReadLocalValue(TextBlock.FontSizeProperty) != DependencyProperty.UnsetValue)
				label.ClearValue(TextBlock.FontSizeProperty);

			if (!string.IsNullOrWhiteSpace(font.FontFamily))
				label.FontFamily = new FontFamily(font.FontFamily);
			else if (label.ReadLocalValue(TextBlock.FontFamilyProperty) != DependencyProperty.UnsetValue)
				label.ClearValue(TextBlock.FontFamilyProperty);

			label.FontWeight = font.FontWeight;
			label.FontStyle = font.FontStyle;
		}

		public static void Highlight(this TextBlock label, string[] highlightingStrings, Brush highlightingColor, C1Font highlighingtFont, HighLightMode highLightMode = HighLightMode.HighLightAll, bool isMatchCase = false, bool isMatchWholeWord = false)
		{
			string originalText = GetText(label);

			var matches = GetHighLightMatches(originalText, highlightingStrings, highLightMode, isMatchCase, isMatchWholeWord).ToArray();

			// With no matches the label is left untouched.
			if (matches.Length > 0)
			{
				var formattedString = new FormattedString();

				int prevIndex = 0;
				int startFrom;

				foreach (var match in matches)
				{
					startFrom = 0;

					// Matches are consumed in the order they arrive. A match that starts inside
					// text already emitted is trimmed by startFrom. For example, in "abcdef" with
					// ("bcd",1) then ("cde",2), the output is "a", highlighted "bcd", highlighted
					// "e", then "f".
					if (match.Item2 > prevIndex)
						formattedString.AddSpan(originalText.Substring(prevIndex, match.Item2 - prevIndex), null, null);
					else if (match.Item2 < prevIndex)
					{
						startFrom = prevIndex - match.Item2;
					}

					// A match lying wholly inside text already emitted is skipped, and prevIndex
					// is not moved.
					if (match.Item1.Length > startFrom)
					{
						formattedString.AddSpan(originalText.Substring(match.Item2 + startFrom, match.Item1.Length - startFrom), highlightingColor, highlighingtFont);
						prevIndex = match.Item2 + match.Item1.Length;
					}
				}

				if (prevIndex < originalText.Length)
					formattedString.AddSpan(originalText.Substring(prevIndex, originalText.Length - prevIndex), null, null);

				label.SetFormattedText(formattedString);
			}
		}

		private static IEnumerable<Tuple<string, int>> GetHighLightMatches(
			string originalText, 
			string[] queryParts,
			HighLightMode highLightMode,
			bool isMatchCase = false,
			bool isMatchWholeWord = false)
		{
			var foundList = new List<Tuple<string, int>>();

			var comparisonType = isMatchCase ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;

			foreach (var query in queryParts)
			{
				switch (highLightMode)
				{
					case HighLightMode.HighLightAll:
						// Each query is searched on its own, so its hits are appended after those
						// of the previous query.
						foundList.AddRange(GetMatches(originalText, new [] { query }, isMatchCase, isMatchWholeWord));
						break;
					case HighLightMode.HighLightFirst:
					case HighLightMode.HighLightLast:
						// In whole-word mode the anchored pattern only finds the word at the very
						// start or end of the text. Without whole-word, the first or last
						// occurrence anywhere is taken.
						if (isMatchWholeWord)
						{
							var regex = new Regex(GetPatternFromHighLightMode(highLightMode, query), isMatchCase ? RegexOptions.None : RegexOptions.IgnoreCase);

							if (regex.IsMatch(originalText))
							{
								var matches = regex.Matches(originalText);

								foreach (Match match in matches)
								{
									foundList.Add(new Tuple<string, int>(query, match.Index));
								}
							}
						}
						else
						{
							if (highLightMode == HighLightMode.HighLightFirst)
							{
								int index = originalText.IndexOf(query, 0, comparisonType);
								if (index != -1)
									foundList.Add(new Tuple<string, int>(query, index));
							}
							else if (highLightMode == HighLightMode.HighLightLast)
							{
								int index = originalText.LastIndexOf(query, originalText.Length, comparisonType);
								if (index != -1)
									foundList.Add(new Tuple<string, int>(query, index));
							}
						}

						break;
				}
			}

			return foundList;
		}

		private static IEnumerable<Tuple<string, int>> GetMatches(
			string originalText, 
			string[] queryParts,
			bool isMatchCase = false,
			bool isMatchWholeWord = false)
		{
			var previousIndex = 0;
			while (true)
			{
				var firstIndex = -1;
				var firstQueryPart = "";
				foreach (var queryPart in queryParts)
				{
					// Blank or whitespace parts are ignored.
					if (String.IsNullOrWhiteSpace(queryPart))
					{
						continue;
					}

					if (isMatchWholeWord)
					{
						// In whole-word mode every regex hit is yielded at once. firstIndex stays
						// -1, so the loop ends after one pass.
						var regex = new Regex(GetPatternFromHighLightMode(HighLightMode.HighLightAll, queryPart), isMatchCase ? RegexOptions.None : RegexOptions.IgnoreCase);

						if (regex.IsMatch(originalText))
						{
							var matches = regex.Matches(originalText);

							foreach (Match match in matches)
							{
								yield return new Tuple<string, int>(queryPart, match.Index);
							}
						}
					}
					else
					{
						var index = originalText.IndexOf(
							queryPart,
							previousIndex,
							isMatchCase ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase);

						if (index < 0)
						{
							continue;
						}

						// Each round keeps the earliest hit across all parts, then resumes after
						// it. This yields non-overlapping hits in ascending order.
						if (firstIndex == -1 || index < firstIndex)
						{
							firstIndex = index;
							firstQueryPart = queryPart;
						}
					}
				}

				if (firstIndex < 0)
				{
					break;
				}

				yield return new Tuple<string, int>(firstQueryPart, firstIndex);

				previousIndex = firstIndex + firstQueryPart.Length;
			}
		}

		private static string GetPatternFromHighLightMode(HighLightMode mode, string query)
		{
			var pattern = string.Empty;

			switch (mode)
			{
				case HighLightMode.HighLightAll:
					// The query is escaped so it is matched literally.
					pattern = string.Format(@"\b{0}\b", Regex.Escape(query));
					break;
				case HighLightMode.HighLightFirst:
					pattern = string.Format(@"^(\b{0}\b)", Regex.Escape(query));
					break;
				case HighLightMode.HighLightLast:
					// The (\b|.) group lets one character follow the word before the end of the
					// text.
					pattern = string.Format(@"(\b{0}(\b|.))$", Regex.Escape(query));
					break;
			}

			return pattern;
		}
	}
}
