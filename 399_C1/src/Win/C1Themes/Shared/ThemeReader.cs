/*
 * Wraps a theme object whose type is known only at run time and calls its accessors through
 * reflection. Each method is looked up once in the constructor by name and exact parameter types.
 * Most getters come in pairs: the one-argument form invokes the bound method directly, and the
 * form with a default first asks HasValue and falls back to the supplied value when the key is
 * absent. FormatVersion is read from a static property on the theme type, so callers such as style
 * loaders can choose between key layouts. A method the theme type lacks stays null; the apply
 * methods and GetBackgroundBrush check for that, while the plain getters would throw
 * NullReferenceException when invoked.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Reflection;
using System.Windows.Forms;
using System;

namespace C1.Win.C1Themes.Shared
{
    internal class ThemeReader
	{
		#region Members

		/// <summary>
		/// Shared parameter signature for every lookup that takes a single string key.
		/// </summary>
		private static Type[] stringArgument = new Type[] { typeof(string) };

		/// <summary>
		/// Every call in this class is made on this instance.
		/// </summary>
		private object themeObject;
		private Version formatVersion;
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

		#endregion

		#region Methods

		public ThemeReader(object theme)
		{
			themeObject = theme;
			var t = themeObject.GetType();

			// NonPublic is included so internal or private members of the theme type are found
			// too. The explicit parameter types select the exact overload.
			hasValueMethod = t.GetMethod("HasValue", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, stringArgument, null);
			getBoolMethod = t.GetMethod("GetBool", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, stringArgument, null);
			getIntMethod = t.GetMethod("GetInt", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, stringArgument, null);
			getDoubleMethod = t.GetMethod("GetDouble", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, stringArgument, null);
			getColorMethod = t.GetMethod("GetColor", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, stringArgument, null);
			getFontMethod = t.GetMethod("GetFont", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, stringArgument, null);
			// Selects the two-argument GetFont overload, which is distinct from the single-string
			// one bound just above.
			getFontWithDefaultMethod = t.GetMethod("GetFont", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new Type[2] { typeof(string), typeof(Font) }, null);
			getImageMethod = t.GetMethod("GetImage", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, stringArgument, null);
			getEnumStrMethod = t.GetMethod("GetEnumStr", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, stringArgument, null);
			getBlendMethod = t.GetMethod("GetBlend", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, stringArgument, null);
			getStringMethod = t.GetMethod("GetString", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, stringArgument, null);
			getPointMethod = t.GetMethod("GetPoint", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, stringArgument, null);
			getColorBlendMethod = t.GetMethod("GetColorBlend", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, stringArgument, null);

			// GetBackgroundBrushStr
			getBackgroundBrushStrMethod = t.GetMethod("GetBackgroundBrushStr", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, stringArgument, null);

			// ApplyThemeToObject
			applyThemeToObjectMethod = t.GetMethod("ApplyThemeToObject", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new Type[1] { typeof(object) }, null);

			// ApplyThemeToControlTree
			applyThemeToControlTreeMethod = t.GetMethod("ApplyThemeToControlTree", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { typeof(Control), typeof(Predicate<Control>) }, null);

			// IsEmpty part
			isEmptyMethod = t.GetMethod("IsEmpty", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, stringArgument, null);

			// IsTreeEmpty part
			isTreeEmptyMethod = t.GetMethod("IsTreeEmpty", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, stringArgument, null);

			// GetThickness part
			getThicknessMethod = t.GetMethod("GetThickness", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, stringArgument, null);

            // IsHidden part
            isHiddenMethod = t.GetMethod("IsHidden", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, stringArgument, null);

            // FormatVersion
            var fp = t.GetProperty("FormatVersion", BindingFlags.Public | BindingFlags.Static);
            // Themes whose type has no static FormatVersion property are treated as the oldest
            // layout, Version10Object.
            if (fp != null)
            {
                formatVersion = (Version)fp.GetValue(null, null);
            }
            else
            {
                formatVersion = ThemeVersions.Version10Object;
            }
        }

        public bool IsEmpty(string key)
        {
            // The result is unboxed to bool, so the bound method must return bool or the cast
            // throws InvalidCastException.
            return (bool)isEmptyMethod.Invoke(themeObject, new object[1] { key });
        }

        public bool IsTreeEmpty(string key)
        {
            return (bool)isTreeEmptyMethod.Invoke(themeObject, new object[1] { key });
        }

        public bool HasValue(string key)
		{
			return (bool)hasValueMethod.Invoke(themeObject, new object[1] { key });
		}

		public Padding GetPadding(string key)
		{
			// The object returned by the theme's GetThickness is unboxed directly to Padding, so
			// it must be exactly that type.
			return (Padding)getThicknessMethod.Invoke(themeObject, new object[1] { key });
		}

		public Padding GetPadding(string key, Padding defaultValue)
		{
			if (HasValue(key))
			{
				return GetPadding(key);
			}
			return defaultValue;
		}

		public bool GetBool(string key)
		{
			return (bool)getBoolMethod.Invoke(themeObject, new object[1] { key });
		}

		/// <summary>
		/// Each defaulted getter makes two reflective calls when the key exists: one to HasValue
		/// and one to the getter.
		/// </summary>
		public bool GetBool(string key, bool defaultValue)
		{
			if (HasValue(key))
			{
				return GetBool(key);
			}
			return defaultValue;
		}

		public int GetInt(string key)
		{
			return (int)getIntMethod.Invoke(themeObject, new object[1] { key });
		}

		public int GetInt(string key, int defaultValue)
		{
			if (HasValue(key))
			{
				return GetInt(key);
			}
			return defaultValue;
		}

		public double GetDouble(string key)
		{
			return (double)getDoubleMethod.Invoke(themeObject, new object[1] { key });
		}

		public double GetDouble(string key, double defaultValue)
		{
			if (HasValue(key))
			{
				return GetDouble(key);
			}
			return defaultValue;
		}

		public Color GetColor(string key)
		{
			return (Color)getColorMethod.Invoke(themeObject, new object[1] { key });
		}

		public Color GetColor(string key, Color defaultValue)
		{
			if (HasValue(key))
			{
				return GetColor(key);
			}
			return defaultValue;
		}

		/// <summary>
		/// Treats a stored Transparent or Empty color as absent. For example, if the key holds
		/// Color.Transparent and the default is Black, the result is Black.
		/// </summary>
		public Color GetVisibleColor(string key, Color defaultValue)
		{
			if (HasValue(key))
			{
				Color color = GetColor(key);
				if (color == Color.Transparent || color == Color.Empty)
				{
					return defaultValue;
				}
				return color;
			}
			return defaultValue;
		}

		public string GetEnumText(string key)
		{
			return (string)getEnumStrMethod.Invoke(themeObject, new object[1] { key });
		}

		public string GetEnumText(string key, string defaultValue)
		{
			if (HasValue(key))
			{
				return GetEnumText(key);
			}
			return defaultValue;
		}

		/// <summary>
		/// Enum.Parse is case-sensitive, so "Near" maps to Alignment.Near but "near" does not. Any
		/// failure, including an unknown name, a null string or an exception from the reflective
		/// call, returns the default.
		/// </summary>
		public T GetEnum<T>(string key, T defaultValue)
		{
			if (!HasValue(key))
			{
				return defaultValue;
			}
			try
			{
				var str = (string)getEnumStrMethod.Invoke(themeObject, new object[1] { key });
				return (T)Enum.Parse(typeof(T), str);
			}
			catch
			{
				return defaultValue;
			}
		}

		public Font GetFont(string key)
		{
			return (Font)getFontMethod.Invoke(themeObject, new object[1] { key });
		}

		public Font GetFont(string key, Font defaultValue)
		{
			// Unlike the other defaulted getters, this one makes no HasValue check and leaves the
			// fallback entirely to the theme's own two-argument GetFont.
			return (Font)getFontWithDefaultMethod.Invoke(themeObject, new object[2] { key, defaultValue });
		}

		public Image GetImage(string key)
		{
			return (Image)getImageMethod.Invoke(themeObject, new object[1] { key });
		}

		public Image GetImage(string key, Image defaultValue)
		{
			if (HasValue(key))
			{
				return GetImage(key);
			}
			return defaultValue;
		}

		public Blend GetBlend(string key)
		{
			return (Blend)getBlendMethod.Invoke(themeObject, new object[1] { key });
		}

		public Blend GetBlend(string key, Blend defaultValue)
		{
			if (HasValue(key))
			{
				return (Blend)getBlendMethod.Invoke(themeObject, new object[1] { key });
			}
			return (Blend)null;
		}

		public ColorBlend GetColorBlend(string key)
		{
			return (ColorBlend)getColorBlendMethod.Invoke(themeObject, new object[1] { key });
		}

		public ColorBlend GetColorBlend(string key, ColorBlend defaultValue)
		{
			if (HasValue(key))
			{
				return (ColorBlend)getColorBlendMethod.Invoke(themeObject, new object[1] { key });
			}
			return (ColorBlend)null;
		}

		public string GetString(string key)
		{
			return (string)getStringMethod.Invoke(themeObject, new object[1] { key });
		}

		public string GetString(string key, string defaultValue)
		{
			if (HasValue(key))
			{
				return GetString(key);
			}
			return defaultValue;
		}

		public Point GetPoint(string key)
		{
			return (Point)getPointMethod.Invoke(themeObject, new object[1] { key });
		}

		public Point GetPoint(string key, Point defaultValue)
		{
			if (HasValue(key))
			{
				return GetPoint(key);
			}
			return defaultValue;
		}

		#endregion

		#region Public

		/// <summary>
		/// Returns the default when the theme type has no GetBackgroundBrushStr method, when the
		/// stored string is null or empty, or when ThemeBrush.TryDeserialize rejects it.
		/// </summary>
		public ThemeBrush GetBackgroundBrush(string key, ThemeBrush defaultValue)
		{
			if (getBackgroundBrushStrMethod != null)
			{
				var str = (string)getBackgroundBrushStrMethod.Invoke(themeObject, new object[1] { key });
				if (!string.IsNullOrEmpty(str))
				{
					ThemeBrush brush;
					if (ThemeBrush.TryDeserialize(str, out brush))
					{
						return brush;
					}
				}
			}
			return defaultValue;
		}

		public bool IsHidden(string key)
		{
			return (bool)isHiddenMethod.Invoke(themeObject, new object[1] { key });
		}

		public bool ApplyThemeToObject(object target)
		{
			// Returns false rather than throwing when the theme type has no ApplyThemeToObject
			// method; otherwise the theme's own bool result is passed through.
			if (applyThemeToObjectMethod == null)
			{
				return false;
			}
			return (bool)applyThemeToObjectMethod.Invoke(themeObject, new object[1] { target });
		}

		public void ApplyThemeToControlTree(Control control)
		{
			// Passes a null filter to the theme's ApplyThemeToControlTree.
			ApplyThemeToControlTree(control, (Predicate<Control>)null);
		}

		public void ApplyThemeToControlTree(Control control, Predicate<Control> filter)
		{
			// Does nothing silently if the theme type lacks the method.
			if (applyThemeToControlTreeMethod == null)
			{
				return;
			}
			applyThemeToControlTreeMethod.Invoke(themeObject, new object[2] { control, filter });
		}

		#endregion

		#region Properties

		public Version FormatVersion
		{
			get { return formatVersion; }
		}

		#endregion
	}
}
