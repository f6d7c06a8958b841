// Written for 148_C1: the reader of a theme's values that C1Map.ThemeChanged and its AppliedStyles use. It
// stood in no part; written from its callers. The theme object comes from the theme library, whose type the
// map does not know: its getters (HasValue, GetColor, GetInt, ...) are called by name, as the shared
// framework's SettingsStore does.
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace C1.Win.Map
{
    internal class C1ThemeProxy
    {
        private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        private readonly object _theme;

        public C1ThemeProxy(object theme)
        {
            _theme = theme;
        }

        private object Call(string method, string key)
        {
            if (_theme == null)
                return null;
            MethodInfo mi = _theme.GetType().GetMethod(method, Flags, null, new Type[] { typeof(string) }, null);
            return mi == null ? null : mi.Invoke(_theme, new object[] { key });
        }

        private bool HasValue(string key)
        {
            object v = Call("HasValue", key);
            return v is bool && (bool)v;
        }

        public Color GetColor(string key, Color defaultValue)
        {
            object v = HasValue(key) ? Call("GetColor", key) : null;
            return v is Color ? (Color)v : defaultValue;
        }

        public int GetInt(string key, int defaultValue)
        {
            return HasValue(key) ? Convert.ToInt32(Call("GetInt", key)) : defaultValue;
        }

        public double GetDouble(string key, double defaultValue)
        {
            return HasValue(key) ? Convert.ToDouble(Call("GetDouble", key)) : defaultValue;
        }

        public Font GetFont(string key, Font defaultValue)
        {
            return (HasValue(key) ? Call("GetFont", key) as Font : null) ?? defaultValue;
        }

        public T GetEnum<T>(string key, T defaultValue) where T : struct
        {
            if (!HasValue(key))
                return defaultValue;
            object v = Call("GetEnumStr", key) ?? Call("GetString", key);
            T result;
            return v != null && Enum.TryParse(v.ToString(), true, out result) ? result : defaultValue;
        }

        public T? GetEnum<T>(string key, T? defaultValue) where T : struct
        {
            return HasValue(key) ? GetEnum(key, defaultValue.GetValueOrDefault()) : defaultValue;
        }

        public Padding GetThickness(string key, Padding defaultValue)
        {
            object v = HasValue(key) ? Call("GetThickness", key) : null;
            if (v is Padding)
                return (Padding)v;
            if (v is C1.Framework.Thickness)
            {
                C1.Framework.Thickness t = (C1.Framework.Thickness)v;
                return new Padding(t.Left, t.Top, t.Right, t.Bottom);
            }
            return defaultValue;
        }
    }
}
