/*
 * Lets a control property take its value from the nearest ancestor with a property of the same
 * name until the property is set directly, and adds helpers for cached resource images, date and
 * time format patterns and character settings. While the value is unset, AmbientProperty<T> reads
 * the ancestors by reflection on each GetValue. SetValue and reparenting walk the control tree and
 * call OnAmbientChanged<name> on each control whose ShouldSerialize<name> returns false. Both
 * GetImage overloads share one static cache keyed by name.
 */
namespace C1.Win.MisaVia
{
    using System;
    using System.Reflection;
    using System.Windows.Forms;

	internal class AmbientProperty<T>
	{
		private string name;
		private T val;
		private T defaultValue;
		private Control owner;
		/// <summary>
		/// Set by SetValue and cleared by ResetValue; while false, GetValue ignores val and
		/// searches the ancestors on every call.
		/// </summary>
		private bool setval = false;
		private const BindingFlags anyInstance = (BindingFlags.Public | BindingFlags.Instance | BindingFlags.NonPublic);

		public AmbientProperty(Control owner, string propertyName, T defaultValue)
		{
			this.name = propertyName;
			this.defaultValue = this.val = defaultValue;
			this.owner = owner;
			// Reparenting can change the inherited value, so the owner is watched; the handler
			// detaches itself once the owner is disposing.
			this.owner.ParentChanged += new EventHandler(this.OnParentChanged);
		}

		private static void OnChildColorChanged(Control parent, string propName)
		{
			foreach (Control control in parent.Controls)
			{
				OnColorChanged(control, propName);
			}
		}

		/// <summary>
		/// Controls without the property are not notified, but their children still are. A control
		/// is notified only if it has a bool-returning ShouldSerialize&lt;name&gt; that returns
		/// false, that is, while its value is still inherited.
		/// </summary>
		private static void OnColorChanged(Control current, string propName)
		{
			Type subject = current.GetType();
			PropertyInfo info = subject.GetProperty(propName);
			if(info==null)
			{
				OnChildColorChanged(current, propName);
				return;
			}
			MethodInfo info2 = subject.GetMethod("ShouldSerialize" + propName, anyInstance);
			if ((info2 != null) && (info2.ReturnType == typeof(bool)))
			{
				bool flag = (bool) info2.Invoke(current, null);
				if (!flag)
				{
					info2 = subject.GetMethod("OnAmbientChanged" + propName, anyInstance);
					if (info2 != null)
					{
						info2.Invoke(current, null);
					}
				}
			}
			OnChildColorChanged(current, propName);
		}

		/// <summary>
		/// Starts at the parent, not the owner. Ancestors whose value SetIfCan rejects are skipped,
		/// and defaultValue is returned when no ancestor qualifies.
		/// </summary>
		private static T GetParentValue(Control owner, string propName, T defaultValue)
		{
			for (Control current = owner.Parent; current != null; current = current.Parent)
			{
				PropertyInfo info = current.GetType().GetProperty(propName);
				T val;
				if (!(info == null) && SetIfCan(info.GetValue(current, null), defaultValue, out val))
				{
					return val;
				}
			}
			return defaultValue;
		}

		public T GetValue()
		{
			return (this.setval ? this.val : GetParentValue(this.owner, this.name, this.defaultValue));
		}

		private void OnParentChanged(object sender, EventArgs e)
		{
			if (this.owner.Disposing|| this.owner.IsDisposed)
			{
				this.owner.ParentChanged -= new EventHandler(this.OnParentChanged);
				return;
			}
			// Unlike SetValue, this also notifies the owner itself, because its new parent may
			// supply a different value.
			OnColorChanged(this.owner, this.name);
		}

		public void ResetValue()
		{
			this.setval = false;
			this.val = GetParentValue(this.owner, this.name, this.defaultValue);
		}

		public void SetValue(T value)
		{
			this.setval = true;
			this.val = value;
			OnChildColorChanged(this.owner, this.name);
		}

		public bool ShouldSerializeValue()
		{
			return this.setval;
		}

		/// <summary>
		/// Enum values convert by member name: a parent value Left becomes T.Left, or fails if T
		/// has no Left member, and no cast is tried. Other values are cast directly, so a boxed int
		/// fails for a T of long, and null fails for a value-type T but gives null for a reference
		/// type.
		/// </summary>
		internal static bool SetIfCan(object value, T check, out T ret)
		{
			ret = check;
			if (value != null && value.GetType().IsEnum && typeof(T).IsEnum)
			{
				string parentValueName = value.ToString();
				foreach (string name in Enum.GetNames(typeof(T)))
				{
					if (parentValueName == name)
					{
						ret = (T)Enum.Parse(typeof(T), parentValueName);
						return true;
					}
				}
				return false;
			}
			try
			{
				ret = (T)value;
				return true;
			}
			catch
			{
				return false;
			}
		}

	}

	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal static class Utils
	{
		#region ** fields

		private static System.Collections.Generic.Dictionary<string, System.Drawing.Image>  _imageCollection;

		#endregion ** fields

		#region ** ctor

		static Utils()
		{
			_imageCollection  =  new System.Collections.Generic.Dictionary<string,System.Drawing.Image>();
		}

		#endregion ** ctor
		
		#region ** methods

		/// <summary>
		/// Only successful loads are cached, so a missing image is looked up again on each call.
		/// </summary>
		internal static System.Drawing.Image GetImage(string name)
		{
			if(_imageCollection.ContainsKey(name))
				return _imageCollection[name];
			else
			{
				System.Drawing.Image image = C1.Framework.ResourceLoader.GetImage(typeof(Utils).Assembly, name);
				if(image != null)
				{
					_imageCollection.Add(name, image);
					return image;
				}
				return null;
			}				
		}

		/// <summary>
		/// The cache is keyed by name alone, so a cached name is returned whichever assembly is
		/// passed.
		/// </summary>
		internal static System.Drawing.Image GetImage(System.Reflection.Assembly asm, string name)
		{
			if(_imageCollection.ContainsKey(name))
				return _imageCollection[name];
			else
			{
				System.Drawing.Image image = C1.Framework.ResourceLoader.GetImage(asm, name);				
				if(image != null)
				{
					_imageCollection.Add(name, image);
					return image;
				}
				return null;
			}
		}

		/// <summary>
		/// Only the empty string and the listed single letters are mapped; other letters and all
		/// longer strings, such as dd/MM/yyyy, come back unchanged.
		/// </summary>
		internal static string ParseDateFormatIntoDatePattern(string sDateFormat, System.Globalization.CultureInfo culture)
		{
			System.Globalization.DateTimeFormatInfo dateFormat  =  culture.DateTimeFormat;
			// from help: sDateFormat
			// Type: System.String

			// A StandardFormatString or custom format pattern. If format is a null reference,
			// or an empty string, the default format in the form of the short date pattern is
			// applied.
			if(sDateFormat.Length <= 1)
				switch(sDateFormat)
				{
					case "":
					case "d":
					case "g":
					case "G":
						sDateFormat = dateFormat.ShortDatePattern; 
						break;
					case "D":
					case "f":
					case "F":
					case "U":
						sDateFormat = dateFormat.LongDatePattern;  
						break;
				}
			return sDateFormat;
		}

		internal static string ParseDateFormatIntoDatePattern(string sDateFormat)
		{
			return ParseDateFormatIntoDatePattern(sDateFormat, C1.MisaVia.CalendarInfo.Culture);
		}

		internal static string ParseTimeFormatIntoTimePattern(string sTimeFormat, System.Globalization.CultureInfo culture)
		{
			System.Globalization.DateTimeFormatInfo dateFormat  =  culture.DateTimeFormat;
			if(sTimeFormat.Length <= 1)
				switch(sTimeFormat)
				{
					case "":
					case "t":
						sTimeFormat = dateFormat.ShortTimePattern; 
						break;
					case "T":
						sTimeFormat = dateFormat.LongTimePattern;  
						break;
				}
			return sTimeFormat;
		}

		internal static string ParseTimeFormatIntoTimePattern(string sTimeFormat)
		{
			return ParseTimeFormatIntoTimePattern(sTimeFormat, C1.MisaVia.CalendarInfo.Culture);
		}

		/// <summary>
		/// A string of two or more characters that parses as an integer is read as a Unicode code
		/// point, so 65 gives A. If ConvertFromUtf32 rejects the number, as it does for -1, the
		/// first character is used instead. A one-character string such as 5 gives that character,
		/// and an empty string gives null.
		/// </summary>
		internal static char? GetCharFromString(string source)
		{
			if(source.Length > 0)
			{
				int charCode;
				if(source.Length > 1 && int.TryParse(source, out charCode))
				{
					try
					{
						return char.ConvertFromUtf32(charCode)[0];
					}
					catch {}
				}
				return source[0];
			}
			return null;
		}
		#endregion ** methods
	}
}
