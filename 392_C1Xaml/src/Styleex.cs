/*
 * Supplies helpers for XAML controls: regex templates with a word-match check for text search, a
 * test for whether a Style sets a given property, and theme brushes. ThemeEx caches only the
 * dark-theme flag. Every brush property builds or looks up its brush again on each read. Theme
 * brushes come from the application resource dictionary. Selection and cursor brushes are derived
 * from the accent and page background.
 */
using System.Linq;
using Windows.Storage;
using Windows.Storage.Streams;
using Windows.ApplicationModel;
using Windows.System;


using Windows.UI;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Media;
using Windows.UI.Text;
using System.Text.RegularExpressions;
using System;




namespace C1.Xaml
{
	internal static class RegexEx
	{
		/// <summary>
		/// Each template holds a {0} slot for the query text, filled with string.Format. This one
		/// requires the inserted text to begin and end at a boundary between whitespace and
		/// non-whitespace, or at a string edge.
		/// </summary>
		public const string REGEX_CONTAINS_PATTERN = @"(?:(?<=^|\s)(?=\S)|(?<=\S|^)(?=\s)){0}(?:(?<=\S)(?=\s|$)|(?<=\s)(?=\S|$))";
		public const string REGEX_STARTSWITH_PATTERN = @"^(\b{0}\b)";
		public const string REGEX_ENDSWITH_PATTERN = @"(\b{0}(\b|.))$";

		/// <summary>
		/// Compares each match's Value with the query using ordinal, case-sensitive equality and
		/// stops at the first hit. An empty collection gives false.
		/// </summary>
		public static bool IsMatchWord(MatchCollection matches, string query)
		{
			foreach (Match match in matches)
			{
				if (match.Value.Equals(query))
				{
					return true;
				}
			}

			return false;
		}

	}


	internal static class StyleEx
	{
		/// <summary>
		/// Only Setter entries are examined, found through OfType, and properties are compared by
		/// reference. Setters inherited through BasedOn styles are not checked.
		/// </summary>
		internal static bool Contains(this Style style, DependencyProperty dependencyProperty)
		{
			foreach (var s in style.Setters.OfType<Setter>())
			{
				if (s.Property == dependencyProperty)
				{
					return true;
				}
			}
			return false;
		}
	}

	public static class ThemeEx
	{
		/// <summary>
		/// The theme is read once, on first access to IsDark, so later changes to RequestedTheme
		/// are not seen. Application.Current must exist by then.
		/// </summary>
		private static Lazy<bool> _isDark = new Lazy<bool>(GetIsDark);

		public static bool IsDark
		{
			get
			{
				return _isDark.Value;
			}
		}

		public static Brush BackgroundColor
		{
			get
			{
				return GetBackgroundColor();
			}
		}

		public static Brush ForegroundColor
		{
			get
			{
				return GetForegroundColor();
			}
		}

		public static Brush AccentBackground
		{
			get
			{
				return GetAccentBackgroundColor();
			}
		}

		public static Brush AccentForeground
		{
			get
			{
				return GetAccentForegroundColor();
			}
		}

		public static Brush SelectionBackgroundColor
		{
			get
			{
				return GetSelectionBackgroundColor();
			}
		}

		/// <summary>
		/// Reuses the page foreground, so selected text keeps the normal text colour over the
		/// blended selection background.
		/// </summary>
		public static Brush SelectionForegroundColor
		{
			get
			{
				return ForegroundColor;
			}
		}

		public static Brush CursorBackgroundColor
		{
			get
			{
				return GetCursorBackgroundColor();
			}
		}

		public static Brush CursorForegroundColor
		{
			get
			{
				return ForegroundColor;
			}
		}

		public static Brush EditorBackgroundColor
		{
			get
			{
				return GetEditorBackgroundColor();
			}
		}

		public static Brush EditorForegroundColor
		{
			get
			{
				return GetEditorForegroundColor();
			}
		}

		public static Brush HeaderBackgroundColor
		{
			get
			{
				return GetHeaderBackgroundColor();
			}
		}

		public static Brush HeaderForegroundColor
		{
			get
			{
				return GetHeaderForegroundColor();
			}
		}

		public static Brush BorderColor
		{
			get
			{
				return GetBorderColor();
			}
		}

		#region private **********************************************************

		private static bool GetIsDark()
		{
			return Application.Current.RequestedTheme == ApplicationTheme.Dark;
		}

		private static Brush GetBackgroundColor()
		{
			// The as cast yields null when the stored value is not a Brush.
			return GetResource("ApplicationPageBackgroundThemeBrush") as Brush;
		}

		private static Brush GetForegroundColor()
		{
			return GetResource("ApplicationForegroundThemeBrush") as Brush;
		}

		private static Brush GetAccentBackgroundColor()
		{
			// Unboxing to Color throws if the key's value is null or not a Color.
			return new SolidColorBrush((Color)GetResource("SystemAccentColor"));
		}

		private static Brush GetAccentForegroundColor()
		{
			return new SolidColorBrush(Colors.White);
		}

		private static Brush GetSelectionBackgroundColor()
		{
			// Passes the accent brush, the page background and a weight of 0.4 to ColorEx.Blend.
			// The cursor uses the same inputs with 0.6.
			return ColorEx.Blend(AccentBackground, BackgroundColor, 0.4);
		}

		private static Brush GetCursorBackgroundColor()
		{
			return ColorEx.Blend(AccentBackground, BackgroundColor, 0.6);
		}

		private static Brush GetEditorBackgroundColor()
		{
			return new SolidColorBrush(Colors.White);
		}

		private static Brush GetEditorForegroundColor()
		{
			return new SolidColorBrush(Colors.Black);
		}

		private static Brush GetHeaderBackgroundColor()
		{
			// A near-black grey for dark themes and a light grey for light themes, each fully
			// opaque.
			return IsDark
				? ColorEx.FromARGB(255, 21, 21, 22)
				: ColorEx.FromARGB(255, 239, 239, 243);
		}

		private static Brush GetHeaderForegroundColor()
		{
			return GetForegroundColor();
		}

		private static Brush GetBorderColor()
		{
			return IsDark
				? ColorEx.FromARGB(255, 38, 38, 38)
				: ColorEx.FromARGB(255, 199, 199, 204);
		}

		/// <summary>
		/// Looks only in the application-level dictionary, not in resources on individual elements.
		/// </summary>
		private static object GetResource(string resourceKey)
		{
			return Application.Current.Resources[resourceKey];
		}

		#endregion private *******************************************************

	}

}
