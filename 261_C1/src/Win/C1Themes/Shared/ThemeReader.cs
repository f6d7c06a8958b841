/*
 * Gives typed access to a theme object whose type is not referenced at compile time, by calling
 * its members through reflection. The constructor looks up each method once by name and exact
 * parameter types, public or not, and keeps the MethodInfo for the lifetime of the reader; a
 * method the theme type lacks leaves its field null. Each getter invokes the cached method on the
 * wrapped object with the setting name and casts the boxed result. The WithDefault variants first
 * ask HasValue, so a missing setting returns the caller's value instead. The format version is
 * read once from a static property, with a fallback when the type has none.
 */
using System;
using System.Reflection;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace C1.Win.C1Themes.Shared
{
	internal class ThemeReader
	{
		/// <summary>
		/// The wrapped theme instance; every cached MethodInfo is invoked against it, so it must be
		/// of the type the methods were looked up on.
		/// </summary>
		private object theme;
		private Version formatVersion;

		/// <summary>
		/// Shared parameter list for the lookups that take a single setting name; lookups with
		/// other signatures build their own array.
		/// </summary>
		private static Type[] stringArgTypes = new Type[] {typeof(string)};

		/// <summary>
		/// Cached lookups, one per theme member; each stays null if the theme type has no method of
		/// that name and signature.
		/// </summary>
		private MethodInfo hasValueMethod;
		private MethodInfo getBoolMethod;
		private MethodInfo getIntMethod;
		private MethodInfo getDoubleMethod;
		private MethodInfo getColorMethod;
		private MethodInfo getFontMethod;
		private MethodInfo getFontWithDefaultMethod;
		private MethodInfo getImageMethod;
		private MethodInfo getEnumStrMethod;
		private MethodInfo getBlendMethod;
		private MethodInfo getColorBlendMethod;
		private MethodInfo getStringMethod;
		private MethodInfo getPointMethod;
		private MethodInfo getThicknessMethod;

		private MethodInfo getBackgroundBrushStrMethod;
		private MethodInfo applyThemeToObjectMethod;
		private MethodInfo applyThemeToControlTreeMethod;
		private MethodInfo isEmptyMethod;
		private MethodInfo isTreeEmptyMethod;
		private MethodInfo isHiddenMethod;

		/// <summary>
		/// Reflection lookup cost is paid once here, and later calls reuse the MethodInfo objects.
		/// A null themeObject makes GetType throw.
		/// </summary>
		public ThemeReader(object themeObject)
		{
			theme = themeObject;
			Type t1 =  theme.GetType();

			// GetMethod with an explicit type array matches only an overload with exactly these
			// parameters, so a theme whose method takes other types yields null here rather than a
			// near match.
			hasValueMethod = t1.GetMethod("HasValue", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public, null, stringArgTypes, null);
			getBoolMethod = t1.GetMethod("GetBool", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public, null, stringArgTypes, null);
			getIntMethod = t1.GetMethod("GetInt", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public, null, stringArgTypes, null);
			getDoubleMethod = t1.GetMethod("GetDouble", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public, null, stringArgTypes, null);
			getColorMethod = t1.GetMethod("GetColor", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public, null, stringArgTypes, null);
			getFontMethod = t1.GetMethod("GetFont", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public, null, stringArgTypes, null);
			// Second overload of the same name, told apart only by the extra Font parameter; the
			// one-argument lookup above would not find it.
			getFontWithDefaultMethod = t1.GetMethod("GetFont", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public, null, new Type[] {typeof(string), typeof(Font) }, null);
			getImageMethod = t1.GetMethod("GetImage", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public, null, stringArgTypes, null);
			getEnumStrMethod = t1.GetMethod("GetEnumStr", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public, null, stringArgTypes, null);
			getBlendMethod = t1.GetMethod("GetBlend", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public, null, stringArgTypes, null);
			getStringMethod = t1.GetMethod("GetString", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public, null, stringArgTypes, null);
			getPointMethod = t1.GetMethod("GetPoint", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public, null, stringArgTypes, null);
			getColorBlendMethod = t1.GetMethod("GetColorBlend", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public, null, stringArgTypes, null);
			// Only GetBackgroundBrush, ApplyThemeToObject and ApplyThemeToControlTreeWithFilter
			// test their MethodInfo for null before use, so only those members tolerate a theme
			// type that lacks the method.
			getBackgroundBrushStrMethod = t1.GetMethod("GetBackgroundBrushStr", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public, null, stringArgTypes, null);
			applyThemeToObjectMethod = t1.GetMethod("ApplyThemeToObject", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public, null, new Type[] {typeof(object)}, null);
			applyThemeToControlTreeMethod = t1.GetMethod("ApplyThemeToControlTree", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public, null, new Type[] {typeof(Control), typeof(Predicate<Control>)}, null);
			isEmptyMethod = t1.GetMethod("IsEmpty", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public, null, stringArgTypes, null);
			isTreeEmptyMethod = t1.GetMethod("IsTreeEmpty", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public, null, stringArgTypes, null);
			getThicknessMethod = t1.GetMethod("GetThickness", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public, null, stringArgTypes, null);
			isHiddenMethod = t1.GetMethod("IsHidden", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public, null, stringArgTypes, null);
			// FormatVersion is looked up as a public static property, so GetValue is called with a
			// null target; when the theme type has none, the reader reports the built-in default
			// instead.
			PropertyInfo propFormatVersion = t1.GetProperty("FormatVersion", BindingFlags.Static | BindingFlags.Public);
			if (propFormatVersion != null)
			{
				formatVersion = (Version)propFormatVersion.GetValue(null, null);
			}
			else
			{
				formatVersion = ThemeDefaults.e;
			}
		}

		/// <summary>
		/// Invoke returns the result boxed and the cast unboxes it; an exception thrown inside the
		/// theme method arrives wrapped in TargetInvocationException.
		/// </summary>
		public bool IsEmpty(string name)
		{
			return (bool)isEmptyMethod.Invoke(theme, new object[] {name});
		}

		public bool IsTreeEmpty(string name)
		{
			return (bool)isTreeEmptyMethod.Invoke(theme, new object[] {name});
		}

		public bool HasValue(string name)
		{
			return (bool)hasValueMethod.Invoke(theme, new object[]{name});
		}
		public Padding GetThickness(string name)
		{
			return (Padding)getThicknessMethod.Invoke(theme, new object[] {name});
		}

		/// <summary>
		/// Defaulting pattern shared by the WithDefault getters: HasValue is asked first, and the
		/// typed getter runs only when it says yes, so the theme method is never asked for an
		/// absent name.
		/// </summary>
		public Padding GetThicknessWithDefault(string name, Padding defaultValue)
		{
			if (HasValue(name))
			{
				return (Padding)getThicknessMethod.Invoke(theme, new object[] { name });
			}
			else
			{
				return defaultValue;
			}
		}

		public bool GetBool(string name)
		{
			return (bool)getBoolMethod.Invoke( theme, new object[] { name } );
		}

		public bool GetBoolWithDefault(string name, bool defaultValue)
		{
			if ( HasValue( name))
			{
				return GetBool( name);
			}
			return defaultValue;
		}

		public int GetInt(string name)
		{
			return (int)getIntMethod.Invoke( theme, new object[] {name} );
		}

		public int GetIntWithDefault(string name, int defaultValue)
		{
			if (HasValue(name))
			{
				return GetInt( name);
			}
			return defaultValue;
		}

		public double GetDouble(string name)
		{
			return (double)getDoubleMethod.Invoke( theme, new object[] {name});
		}

		public double GetDoubleWithDefault(string name, double defaultValue)
		{
			if ( HasValue( name))
			{
				return GetDouble( name);
			}
			return defaultValue;
		}

		public Color GetColor(string name)
		{
			return (Color)getColorMethod.Invoke( theme, new object[] { name } );
		}

		public Color GetColorWithDefault(string name, Color defaultValue)
		{
			if ( HasValue( name))
			{
				return GetColor( name);
			}
			return defaultValue;
		}

		/// <summary>
		/// Treats a setting of Color.Transparent or Color.Empty as if it were absent. Color
		/// equality also compares how the value was created, so a color built from ARGB values with
		/// zero alpha is not equal to Color.Transparent and is returned as is.
		/// </summary>
		public Color GetOpaqueColor(string name, Color defaultValue)
		{
			if (!HasValue(name))
			{
				return defaultValue;
			}
			Color color1 = GetColor(name);
			if ((color1 == Color.Transparent) || (color1 == Color.Empty))
			{
				return defaultValue;
			}
			return color1;
		}

		public string GetEnumString(string name)
		{
			return (string)getEnumStrMethod.Invoke( theme, new object[] { name } );
		}

		public string GetEnumStringWithDefault(string name, string defaultValue)
		{
			if (HasValue(name))
			{
				return GetEnumString(name);
			}
			return defaultValue;
		}

		/// <summary>
		/// Reads the setting as text from the theme and parses it into T with Enum.Parse, which is
		/// case sensitive and accepts comma-joined names for flags enums, such as "Bold, Italic".
		/// Any failure, whether a name not in T, a null string or an error inside the theme method,
		/// is caught and the default returned.
		/// </summary>
		public T GetEnum<T>(string name, T defaultValue)
		{
			if (!HasValue(name))
			{
				return defaultValue;
			}
			try 
			{                                           
				string val = (string) getEnumStrMethod.Invoke( theme, new object[] { name } );
				return (T) Enum.Parse( typeof( T ), val ) ;
			}
			catch 
			{
				return defaultValue;
			}
		}

		public Font GetFont(string name)
		{
			return (Font)getFontMethod.Invoke( theme, new object[] { name });
		}

		/// <summary>
		/// Unlike the other WithDefault getters this one does no HasValue check; the default is
		/// passed through to the theme's two-argument GetFont, which decides when to use it.
		/// </summary>
		public Font GetFontWithDefault(string name, Font defaultValue)
		{
			return (Font)getFontWithDefaultMethod.Invoke( theme, new object[] { name, defaultValue });
		}

		public Image GetImage(string name)
		{
			return (Image)getImageMethod.Invoke( theme, new object[] { name });
		}

		public Image GetImageWithDefault(string name, Image defaultValue)
		{
			if (HasValue(name))
			{
				return GetImage(name);
			}
			return defaultValue;
		}

		public Blend GetBlend(string name)
		{
			return (Blend)getBlendMethod.Invoke( theme, new object[] { name });
		}

		/// <summary>
		/// Gives null rather than a default when the theme has no value for the name.
		/// </summary>
		public Blend GetBlendOrNull(string name, Blend defaultValue)
		{
			if ( HasValue( name))
			{
				return (Blend)getBlendMethod.Invoke( theme, new object[] {name});
			}
			return null;
		}

		public ColorBlend GetColorBlend(string name)
		{
			return (ColorBlend)getColorBlendMethod.Invoke( theme, new object[] { name } );
		}

		public ColorBlend GetColorBlendOrNull(string name, ColorBlend defaultValue)
		{
			if ( HasValue( name))
			{
				return (ColorBlend)getColorBlendMethod.Invoke( theme, new object[] {name} );
			}
			return null;
		}

		public string GetString(string name)
		{
			return (string)getStringMethod.Invoke( theme, new object[] { name } );
		}

		public string GetStringWithDefault(string name, string defaultValue)
		{
			if ( HasValue( name))
			{
				return GetString( name);
			}
			return defaultValue;
		}

		public Point GetPoint(string name)
		{
			return (Point)getPointMethod.Invoke( theme, new object[] { name } );
		}

		public Point GetPointWithDefault(string name, Point defaultValue)
		{
			if ( HasValue( name))
			{
				return GetPoint( name);
			}
			return defaultValue;
		}

		/// <summary>
		/// Falls back to the default in three cases: the theme type has no GetBackgroundBrushStr
		/// method, that method returns a null or empty string, or BackgroundBrushSource.TryParse
		/// rejects the text.
		/// </summary>
		public BackgroundBrushSource GetBackgroundBrush(string name, BackgroundBrushSource defaultValue)
		{
			if (getBackgroundBrushStrMethod == null)
			{
				return defaultValue;
			}
			string str = (string)getBackgroundBrushStrMethod.Invoke(theme, new object[] {name});
			if (string.IsNullOrEmpty(str))
			{
				return defaultValue;
			}
			BackgroundBrushSource source;
			if (!BackgroundBrushSource.TryParse(str, out source))
			{
				return defaultValue;
			}
			return source;
		}

		public bool IsHidden(string name)
		{
			return (bool)isHiddenMethod.Invoke(theme, new object[] { name });
		}

		/// <summary>
		/// Returns false without doing anything when the theme type offers no
		/// ApplyThemeToObject(object); otherwise returns what the theme method reports.
		/// </summary>
		public bool ApplyThemeToObject(object target)
		{
			if (applyThemeToObjectMethod == null)
			{
				return false;
			}
			return (bool)applyThemeToObjectMethod.Invoke(theme, new object[] { target });
		}

		/// <summary>
		/// Passes a null filter; how null is treated is up to the theme's ApplyThemeToControlTree.
		/// </summary>
		public void ApplyThemeToControlTree(Control root)
		{
			ApplyThemeToControlTreeWithFilter(root, null);
		}

		/// <summary>
		/// Does nothing if the theme type has no ApplyThemeToControlTree(Control,
		/// Predicate&lt;Control&gt;) overload.
		/// </summary>
		public void ApplyThemeToControlTreeWithFilter(Control root, Predicate<Control> filter)
		{
			if (applyThemeToControlTreeMethod == null)
			{
				return;
			}
			applyThemeToControlTreeMethod.Invoke(theme, new object[] { root, filter });
		}

		/// <summary>
		/// Fixed at construction and never re-read from the theme afterwards.
		/// </summary>
		public Version FormatVersion
		{
			get { return formatVersion; }
		}
	}
}
