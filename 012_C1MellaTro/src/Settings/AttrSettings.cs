/*
 * Settings types with their own equality and string round-tripping. HtmlSettings adds a
 * script-block settings object to the base settings and includes it in equality. EncodedStringList
 * compares element by element. Its nested converter turns the list into one length-prefixed string
 * and back, so items may contain commas without being split.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Reflection;
using System.Globalization;

namespace C1.MellaTro.Settings
{
	[Obfuscation(Exclude = true)]
	internal class HtmlSettings : BaseSettingsAttr
	{
		private ScriptBlockCodeSettings _scriptSettings;

		public HtmlSettings(FileCategory category, bool enabled, string[] extensions, string[] attributes, ScriptBlockCodeSettings scriptSettings)
			: base(category, enabled, extensions, attributes)
		{
			_scriptSettings = scriptSettings;
		}

		[DescriptionResx("HtmlSettings_ScriptSettingsDescr")]
		[DisplayNameResx("HtmlSettings_ScriptSettingsDN")]
		public ScriptBlockCodeSettings ScriptSettings
		{
			get { return _scriptSettings; }
		}

		public override bool Equals(object obj)
		{
			bool res = base.Equals(obj);

			// The script settings are compared only when the base comparison succeeds and obj is
			// an HtmlSettings. Any other type keeps the base result.
			if (res)
			{
				HtmlSettings other = obj as HtmlSettings;

				if (other != null)
					res = ScriptSettings.Equals(other.ScriptSettings);
			}
			return res;
		}
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}


	[TypeConverter(typeof(_Conveter))]
	internal class EncodedStringList : List<string>
	{
		public EncodedStringList()
		{
		}

		public EncodedStringList(IEnumerable<string> collection)
			: base(collection)
		{ }

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public override bool Equals(object obj)
		{
			EncodedStringList other = obj as EncodedStringList;

			// Equality is ordinal and order-sensitive: the counts must match and each index must
			// hold the same string. The loop stops at the first mismatch.
			if (other != null && this.Count == other.Count)
			{
				bool res = true;
				for (int i = 0; i < this.Count && res; i++)
					res = this[i] == other[i];

				return res;
			}
			return false;
		}

		class _Conveter : TypeConverter
		{
			public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
			{
				return destinationType == typeof(string) || base.CanConvertTo(context, destinationType);
			}

			public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
			{
				return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
			}
			public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
			{
				if (destinationType == typeof(string))
				{
					EncodedStringList list = (EncodedStringList)value;
					StringBuilder strVal = new StringBuilder();

					// Each item is written as its length, a comma and its text, with no separator
					// between items. So ["ab", "c,d"] becomes "2,ab3,c,d", and an empty list
					// becomes an empty string.
					for (int i = 0; i < list.Count; i++)
					{
						string str = list[i];
						// encode
						strVal.Append(str.Length);
						strVal.Append(',');
						strVal.Append(str);
					}

					return strVal.ToString();
				}

				return base.ConvertTo(context, culture, value, destinationType);
			}

			public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
			{
				string strVal = value as string;

				if (strVal != null)
				{
					// decode
					EncodedStringList list = new EncodedStringList();

					// Each step reads the digits before the first comma as a length and takes
					// exactly that many characters, so "2,ab3,c,d" yields "ab" and then "c,d".
					// Text with no comma, a non-numeric prefix or too few characters makes Parse
					// or Substring throw.
					while (!String.IsNullOrEmpty(strVal))
					{
						int comaPos = strVal.IndexOf(',');
						int len = int.Parse(strVal.Substring(0, comaPos));

						list.Add(strVal.Substring(comaPos + 1, len));
						strVal = strVal.Substring(comaPos + 1 + len);
					}

					return list;
				}

				return base.ConvertFrom(context, culture, value);
			}
		}
	}
}
