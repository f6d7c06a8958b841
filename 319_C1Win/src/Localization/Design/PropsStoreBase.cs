/*
 * Stores settings as named values in a backing store that a subclass supplies, in two scopes:
 * plain values, reached through the NoResolution accessors, and values kept apart per
 * primary-screen resolution, reached through the others. Subclasses implement only the raw object
 * get/set and the existence checks. The typed accessors here convert ints, bools, enums,
 * rectangles and string lists to and from their stored form, and return a caller-supplied default
 * when a value is absent. SaveFormState and RestoreFormState use the per-resolution scope, so a
 * form's bounds are remembered separately for each screen size.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace C1.Win.Localization.Design
{
	internal abstract class PropsStoreBase
	{
        #region Fields
        /// <summary>
        /// Location of this store's settings, fixed at construction; RegistryPropsStore uses it as
        /// a registry subkey name.
        /// </summary>
        private string path;
        #endregion

        #region abstract members
        /// <summary>
        /// Per-resolution scope. Implementations return null when the value is absent, and every
        /// typed getter below then returns its default.
        /// </summary>
        protected abstract object GetValue(string propName);
        protected abstract void SetValue(string propName, object value);
        /// <summary>
        /// Resolution-independent scope, with the same rule that null means absent.
        /// </summary>
        protected abstract object GetValueNoResolution(string propName);
        protected abstract void SetValueNoResolution(string propName, object value);
        public abstract bool HasValue(string propName);
        public abstract bool HasValueNoResolution(string propName);
        #endregion

        #region ctor
		public PropsStoreBase(string path)
		{
			this.path = path;
		}
        #endregion

        #region ** methods
        /// <summary>
        /// Enums are stored by member name (see SetEnumNoResolution) and parsed back with
        /// Enum.Parse, which throws if the stored name is not a member of enumType.
        /// </summary>
        public object GetEnumNoResolution(string propName, object defaultValue, Type enumType)
        {
            string val = GetValueNoResolution(propName) as string;
            if (val != null)
            {
                return Enum.Parse(enumType, val);
            }
            return defaultValue;
        }
        public void SetEnumNoResolution(string propName, object value, Type enumType)
        {
            SetValueNoResolution(propName, Enum.GetName(enumType, value));
        }
        public string GetStringNoResolution(string propName, string defaultValue)
        {
            object val = GetValueNoResolution(propName);
            if (val != null)
            {
                return (string)val;
            }
            return defaultValue;
        }
        public void SetStringNoResolution(string propName, string value)
        {
            SetValueNoResolution(propName, value);
        }
        /// <summary>
        /// Expects the boxed int that SetIntNoResolution writes.
        /// </summary>
        public int GetIntNoResolution(string propName, int defaultValue)
        {
            object val = GetValueNoResolution(propName);
            if (val != null)
            {
                return (int)val;
            }
            return defaultValue;
        }
        public void SetIntNoResolution(string propName, int value)
        {
            SetValueNoResolution(propName, value);
        }

        /// <summary>
        /// Reads a list written by SetStringsNoResolution. The count comes from
        /// "&lt;propName&gt;_Count" and the items from "&lt;propName&gt;_0", "&lt;propName&gt;_1"
        /// and so on; for propName "Recent" with a count of 2 it reads "Recent_0" and "Recent_1".
        /// The list is cleared first, so it ends empty when no count is stored, and indices with no
        /// stored string are skipped.
        /// </summary>
        public void GetStringsNoResolution(string propName, System.Collections.IList strings)
        {
            const string COUNTSTR = "_Count";
            const string FORMATSTR = "{0}_{1}";
            strings.Clear();
            int cnt = GetIntNoResolution(propName + COUNTSTR, 0);
            if (cnt == 0)
            {
                return;
            }
            for (int i = 0; i < cnt; i++)
            {
                string s = GetStringNoResolution(string.Format(FORMATSTR, propName, i), null);
                if (s != null)
                {
                    strings.Add(s);
                }
            }
        }

        /// <summary>
        /// Writes each non-null string under its index in the list, then writes the number of
        /// strings written as the count. Null entries and non-string items are not stored.
        /// </summary>
        public void SetStringsNoResolution(string propName, System.Collections.IList strings)
        {
            const string COUNTSTR = "_Count";
            const string FORMATSTR = "{0}_{1}";
            int cnt = 0;
            for (int i = 0; i < strings.Count; i++)
            {
                string s = strings[i] as string;
                if (s != null)
                {
                    SetStringNoResolution(string.Format(FORMATSTR, propName, i), s);
                    ++cnt;
                }
            }
            SetIntNoResolution(propName + COUNTSTR, cnt);
        }

        public int GetInt(string propName, int defaultValue)
        {
            object val = GetValue(propName);
            if (val != null)
            {
                return (int)val;
            }
            return defaultValue;
        }
        public void SetInt(string propName, int value)
        {
            SetValue(propName, value);
        }
        /// <summary>
        /// Bools are stored as the int 1 or 0. Only a stored 1 reads as true; any other int reads
        /// as false.
        /// </summary>
        public bool GetBool(string propName, bool defaultValue)
        {
            object val = GetValue(propName);
            if (val != null)
            {
                return (int)val == 1;
            }
            return defaultValue;
        }
        public void SetBool(string propName, bool value)
        {
            SetValue(propName, value ? 1 : 0);
        }

        public bool GetBoolNoResolution(string propName, bool defaultValue)
        {
            object val = GetValueNoResolution(propName);
            if (val != null)
            {
                return (int)val == 1;
            }
            return defaultValue;
        }
        public void SetBoolNoResolution(string propName, bool value)
        {
            SetValueNoResolution(propName, value ? 1 : 0);
        }

        public object GetEnum(string propName, object defaultValue, Type enumType)
        {
            string val = GetValue(propName) as string;
            if (val != null)
            {
                return Enum.Parse(enumType, val);
            }
            return defaultValue;
        }
        public void SetEnum(string propName, object value, Type enumType)
        {
            SetValue(propName, Enum.GetName(enumType, value));
        }
        #region Converter
        /// <summary>
        /// Turns rectangles and sizes into comma-separated text with a fixed number format, so the
        /// stored text does not depend on the current culture.
        /// </summary>
        private class Converter
        {
            public static System.Globalization.NumberFormatInfo InvariantFormatInfo;
            static Converter()
            {
                InvariantFormatInfo = new System.Globalization.NumberFormatInfo();
                InvariantFormatInfo.NumberDecimalSeparator = ".";
                InvariantFormatInfo.CurrencyDecimalSeparator = ".";
            }
            public static string RectangleToString(Rectangle r)
            {
                return string.Format(InvariantFormatInfo, "{0},{1},{2},{3}",
                    r.X, r.Y, r.Width, r.Height);
            }
            /// <summary>
            /// Parses "x,y,width,height"; for example "10,20,300,200" gives X=10, Y=20, Width=300
            /// and Height=200. Returns false, with r left as Rectangle.Empty, when there are not
            /// exactly four parts or a part is not an integer. NumberStyles.Any lets each part
            /// carry surrounding white space or a sign.
            /// </summary>
            public static bool RectangleFromString(string s, out Rectangle r)
            {
                r = Rectangle.Empty;
                string[] components = s.Split(new char[] { ',' });
                if (components.Length != 4)
                {
                    return false;
                }
                int x, y, width, height;
                if (  int.TryParse(components[0], System.Globalization.NumberStyles.Any, InvariantFormatInfo, out x) == false
                    || int.TryParse(components[1], System.Globalization.NumberStyles.Any, InvariantFormatInfo, out y) == false
                    || int.TryParse(components[2], System.Globalization.NumberStyles.Any, InvariantFormatInfo, out width) == false
                    || int.TryParse(components[3], System.Globalization.NumberStyles.Any, InvariantFormatInfo, out height) == false
                    )
                {
                    return false;
                }
                r.X = x;
                r.Y = y;
                r.Width = width;
                r.Height = height;
                return true;
            }
            public static string SizeToString(Size sz)
            {
                return string.Format(InvariantFormatInfo, "{0},{1}",
                    sz.Width, sz.Height);
            }
            public static bool SizeFromString(string s, out Size sz)
            {
                sz = Size.Empty;
                string[] components = s.Split(new char[] {','});
                if (components.Length != 2)
                {
                    return false;
                }
                int width, height;
                if (  int.TryParse(components[0], System.Globalization.NumberStyles.Any, InvariantFormatInfo, out width) == false
                   || int.TryParse(components[1], System.Globalization.NumberStyles.Any, InvariantFormatInfo, out height) == false
                   )
                {
                    return false;
                }
                sz.Width = width;
                sz.Height = height;
                return true;
            }
        }
        #endregion Converter
        /// <summary>
        /// Reads the per-resolution text written by SetRectangle. A missing or unparsable value
        /// yields defaultValue instead of an exception.
        /// </summary>
        public Rectangle GetRectangle(string propName, Rectangle defaultValue)
        {
            string val = GetValue(propName) as string;
            if (val == null)
            {
                return defaultValue;
            }
            Rectangle r;
            if (Converter.RectangleFromString(val, out r) == false)
            {
                return defaultValue;
            }
            return r;
        }
        public void SetRectangle(string propName, Rectangle value)
        {
            SetValue(propName, Converter.RectangleToString(value));
        }
        /// <summary>
        /// The window state is always saved, but the bounds only while the form is Normal. The
        /// stored bounds therefore keep the last normal-size position when the form is left
        /// maximized or minimized.
        /// </summary>
        public void SaveFormState(Form form)
        {
            SetEnum("WindowState", form.WindowState, typeof(FormWindowState));
            if (form.WindowState == FormWindowState.Normal)
            {
                SetRectangle("Bounds", form.Bounds);
            }
        }

        /// <summary>
        /// Bounds are applied before the window state. With no stored values, both calls fall back
        /// to the form's current bounds and state, and the form is left as it was.
        /// </summary>
        public void RestoreFormState(Form form)
        {
            form.Bounds = GetRectangle("Bounds", form.Bounds);
            form.WindowState = (FormWindowState)GetEnum("WindowState", form.WindowState, typeof(FormWindowState));
        }
        #endregion ** methods

        #region ** properties
        public string Path { get { return path; } }
        /// <summary>
        /// Size of the primary screen. Its text form CurrentResolutionStr, such as "1920x1080",
        /// names the per-resolution scope in RegistryPropsStore.
        /// </summary>
        public Size CurrentResolution { get { return Screen.PrimaryScreen.Bounds.Size; } }
        public string CurrentResolutionStr { get { return string.Format("{0}x{1}", CurrentResolution.Width, CurrentResolution.Height); } }    	
        #endregion // ** properties
	}
}
