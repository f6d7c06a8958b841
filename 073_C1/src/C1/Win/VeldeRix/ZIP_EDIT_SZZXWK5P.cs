/*
 * Stores a named style for XML serialization as a name, a parent name and a text of "key=value;"
 * pairs. When a live Style is attached, the getters derive all three values from it, with
 * StyleData built by SerializeStyle. Otherwise they return the strings set during deserialization.
 * ApplyTo parses StyleData back into typed values and sets them on a target Style. A border has
 * its own comma format, and its corner radii travel in a separate Rounding entry that is applied
 * after the loop. All text conversion goes through type converters with the invariant culture.
 */
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Drawing.Printing;
using System.Drawing;
using System.Globalization;
using System.Text;
using System.Xml.Serialization;
using C1.Util.Styles;
using C1.Util.Styles.Borders;

namespace C1.Win.VeldeRix
{
	/// <summary>
	/// Wrapper class for {de,}serialization of nmaed styles.
	/// </summary>
	internal class NamedStyle
	{
		#region data

		/// <summary>
		/// These strings are read only while edStyle is null, which is the case after
		/// deserialization through the parameterless constructor.
		/// </summary>
		string edName = string.Empty;
		string edStyleData = string.Empty;
		string edParentName = string.Empty;
		Style edStyle;

		/// <summary>
		/// Reset the data in this wrapper class to initial conditions.
		/// </summary>
		public NamedStyle() { }
		/// <summary>
		/// Reset the data in this wrapper class, but use the given data instead of initial conditions.
		/// </summary>
		/// <param name="nm">name.</param>
		/// <param name="s">style.</param>
		public NamedStyle(string nm, Style s)
		{
			edName = nm;
			edStyle = s;
		}

		#endregion

		#region public propeties to be serialized

		/// <summary>
		/// Name.
		/// </summary>
		[XmlAttribute]
		public string Name
		{
			// An attached style takes precedence, so the setter's value is ignored while edStyle
			// is set.
			get { return edStyle == null ? edName : edStyle.GetName(); }
			set { edName = value; }
		}
		/// <summary>
		/// Parent's name.
		/// </summary>
		[XmlAttribute]
		public string ParentName
		{
			get
			{
				if (edStyle != null)
				{
					Style parent = edStyle.GetParent();
					if (parent != null)
						return parent.GetName();
				}
				// Also reached when the attached style has no parent. The result is then the
				// stored string, empty by default.
				return edParentName;
			}
			set { edParentName = value; }
		}
		/// <summary>
		/// Formated representation of attributes in the style.
		/// </summary>
		[XmlAttribute]
		[DefaultValue("")]
		public string StyleData
		{
			get
			{
				// With a style attached, the text is rebuilt on every read.
				return edStyle == null ? edStyleData : SerializeStyle(edStyle);
			}
			set { edStyleData = value; }
		}
		#endregion

		#region exported methods

		internal string SerializeBorder(Object value)
		{
			// A non-Border value throws InvalidCastException. A null value yields "", and
			// SerializeStyle then drops that entry.
			Border aBorder = (Border)value;
			StringBuilder buf = new StringBuilder();
			if (aBorder != null)
			{
				buf.Append(ConvertToText(aBorder.BorderStyle));
				buf.Append(',');
				buf.Append(ConvertToText(aBorder.Color));
				buf.Append(',');
				buf.Append(aBorder.Thickness);
			}
			return buf.ToString();
		}

		#endregion

		#region internal methods
		/// <summary>
		/// Utility.
		/// </summary>
		/// <param name="s">The style to inspect.</param>
		/// <returns>Formated string representation of the style.</returns>
		internal string SerializeStyle(Style s)
		{
			string ret = "";
			string rounding = string.Empty;

			// Each key, converted to text, must name a StyleAttributesEnum member, or Enum.Parse
			// throws.
			System.Collections.IDictionaryEnumerator Enumerator = s.d.GetEnumerator();
			while (Enumerator.MoveNext())
			{
				string key = ConvertToText(Enumerator.Key);
				object valueObj = Enumerator.Value;
				StyleAttributesEnum sa = (StyleAttributesEnum)Enum.Parse(typeof(StyleAttributesEnum), key);

				if (sa == StyleAttributesEnum.Border) // has special serialization
				{
					if (valueObj is Border)
					{
						Border border = (Border)valueObj;
						// Radii are held back and written once after the loop as "Rounding=r0 r1
						// r2 r3;". ApplyTo can then apply them to the border it rebuilds.
						if (border.IsRounded)
							rounding = string.Format("{0} {1} {2} {3}", 
								border.Rad0, border.Rad1, border.Rad2, border.Rad3);
					}
					valueObj = SerializeBorder(valueObj);
					// Skipping the empty text avoids writing a "Border=;" entry.
					if (((string)valueObj).Length == 0)
						continue;
				}
				else if (valueObj.GetType().Equals(typeof(SolidBrush)))
				{
					// we need to serialize brush as its value
					// this can be done in a generic way (via TypeDescriptor.GetConverter())
					// but we are low on time so.
					SolidBrush brush = (SolidBrush)valueObj;
					// The brush is written as its color, and ApplyTo rebuilds a SolidBrush for
					// BackColor and ForeColor.
					valueObj = brush.Color;
				}

				string valueStr = ConvertToText(valueObj);
				// This gives entries such as "Opaque=True;". ApplyTo splits on the first '=' and
				// ';', so a value text that contains ';' would not read back intact.
				ret += key + "=" + valueStr + ";";
			}
			if (rounding.Length > 0)
				ret += "Rounding=" + rounding + ";";

			return ret;
		}

		/// <summary>
		/// creates a Border from string.
		/// </summary>
		/// <param name="value">strring representation of a border</param>
		/// <returns>a border object.</returns>
		internal object ParseBorder(string value)
		{
			const char SEPERATOR_CHAR = ',';

			// The color text may itself contain commas, so only the first token is the style and
			// the last is the thickness. With color "255, 0, 0" there are five tokens, and tokens
			// 1-3 are rejoined into "255, 0, 0".
			string[] tokens = value.Split(SEPERATOR_CHAR);
			BorderStyleEnum style = (BorderStyleEnum)ConvertFromText(tokens[0], typeof(BorderStyleEnum));
			string colorStr = tokens[1];
			if (tokens.Length > 3) // color string is splitted into more tokens
			{
				for (int i = 2; i < tokens.Length - 1; i++)
				{
					colorStr += ",";
					colorStr += tokens[i];
				}
			}
			Color color = (Color)ConvertFromText(colorStr, typeof(Color));
			int thickness = (int)ConvertFromText(tokens[tokens.Length - 1], typeof(int));
			// construct the border object.

			Border border = AnyBorder.Create(
				(C1.Util.Styles.Borders.BorderStyleEnum)style, color, thickness);
			return border;
		}

		internal void ParseRounding(Border border, string strVal)
		{
			// Split(null) splits on whitespace. Only exactly four parts are applied, parsed with
			// the current culture. Any other count leaves the radii unchanged.
			string[] radii = strVal.Split(null);
			if (radii.Length == 4)
			{
				border.Rad0 = Int32.Parse(radii[0]);
				border.Rad1 = Int32.Parse(radii[1]);
				border.Rad2 = Int32.Parse(radii[2]);
				border.Rad3 = Int32.Parse(radii[3]);
			}
		}

		/// <summary>
		/// Utility.
		/// </summary>
		/// <param name="s">The style object to store attributes to.</param>
		internal void ApplyTo(Style s)
		{
			// With a style attached, this reparses that style's own serialized text.
			string ns = StyleData;
			Border roundedBorder = null;
			string rounding = string.Empty;
			while (ns.Length > 0)
			{
				// Each pass consumes one "key=value;" pair from the front. A missing '=' or ';'
				// makes Substring throw.
				int idx1 = ns.IndexOf('=');
				string strTok = ns.Substring(0, idx1);
				int idx2 = ns.IndexOf(';');
				string strVal = ns.Substring(idx1 + 1, idx2 - idx1 - 1);
				ns = ns.Substring(idx2 + 1);
				// Rounding attribute of border?
				if (strTok == "Rounding")
				{
					// The rounding is kept until the loop ends, because it needs the Border entry,
					// which may come before or after it.
					rounding = strVal;
					continue;
				}
				// put it in the STYLE obejct
				StyleAttributesEnum sa = (StyleAttributesEnum)ConvertFromText(strTok, typeof(StyleAttributesEnum));
				object attr = null;
				switch (sa)
				{
					case StyleAttributesEnum.BackColor:
						// Wrapping the color in a brush mirrors SerializeStyle's brush-to-color
						// step. BackColor2 stays a plain Color.
						attr = new SolidBrush((Color)ConvertFromText(strVal, typeof(Color)));
						break;
					case StyleAttributesEnum.ForeColor:
						attr = new SolidBrush((Color)ConvertFromText(strVal, typeof(Color)));
						break;
					case StyleAttributesEnum.Opaque:
						attr = ConvertFromText(strVal, typeof(bool));
						break;
					case StyleAttributesEnum.Font:
						attr = ConvertFromText(strVal, typeof(Font));
						break;
					case StyleAttributesEnum.Trimming:
						attr = ConvertFromText(strVal, typeof(StringTrimming));
						break;
					case StyleAttributesEnum.Wrap:
						attr = ConvertFromText(strVal, typeof(bool));
						break;
					case StyleAttributesEnum.Margins:
						attr = ConvertFromText(strVal, typeof(Margins));
						break;
					case StyleAttributesEnum.Padding:
						attr = ConvertFromText(strVal, typeof(Margins));
						break;
					case StyleAttributesEnum.Border:
						roundedBorder = (Border)ParseBorder(strVal);
						attr = roundedBorder;
						break;
					case StyleAttributesEnum.AlignHorz:
						attr = ConvertFromText(strVal, typeof(AlignHorzEnum));
						break;
					case StyleAttributesEnum.AlignVert:
						attr = ConvertFromText(strVal, typeof(AlignVertEnum));
						break;
					case StyleAttributesEnum.AlignImage:
						attr = ConvertFromText(strVal, typeof(AlignImageEnum));
						break;
					case StyleAttributesEnum.Spacing:
						attr = ConvertFromText(strVal, typeof(int));
						break;
					case StyleAttributesEnum.BackColor2:
						attr = ConvertFromText(strVal, typeof(Color));
						break;
					case StyleAttributesEnum.GradientStyle:
						attr = ConvertFromText(strVal, typeof(GradientStyleEnum));
						break;
					case StyleAttributesEnum.HatchStyle:
						attr = ConvertFromText(strVal, typeof(HatchStyleEnum));
						break;
					case StyleAttributesEnum.Rotation:
						attr = ConvertFromText(strVal, typeof(RotationEnum));
						break;
				}
				// Attributes without a case here, or whose converter gives null, are left off the
				// style.
				if (attr != null)
					s.SetAttribute(sa, attr);
			}
			// Radii are applied only if a Border entry was parsed. With several Border entries,
			// only the last one gets them.
			if (roundedBorder != null && rounding.Length > 0)
				ParseRounding(roundedBorder, rounding);
		}
		internal string ConvertToText(object value)
		{
			TypeConverter tc = TypeDescriptor.GetConverter(value);
			// The invariant culture keeps the text independent of the machine's locale. Without a
			// string converter, ToString is used.
			if (tc != null && tc.CanConvertTo(null, typeof(string)))
				return (string)tc.ConvertTo(null, CultureInfo.InvariantCulture, value, typeof(string));
			else
				return value.ToString();
		}
		internal object ConvertFromText(string data, Type typ)
		{
			TypeConverter tc = TypeDescriptor.GetConverter(typ);
			// Returns null when the type has no converter from string. ApplyTo then sets nothing
			// for reference-typed results, while the casts to value types on the null throw.
			if (tc != null &&
				tc.CanConvertFrom(null, typeof(string)))
				return tc.ConvertFrom(null, CultureInfo.InvariantCulture, data);
			else
				return null;
		}
		#endregion
	}
}
