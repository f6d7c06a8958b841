/*
 * Turns a StyleContext into one line of text and back, as the Data property that Blob serializes.
 * Each style is written as name{attribute:value;...}, with each value taken from its type's
 * TypeConverter in the invariant culture. Brushes are written as their colors, and borders as
 * kind,color,margins. Reading splits the text at braces, then at colons and semicolons. It
 * rebuilds each attribute with the type chosen by its AttributeFlags, so both directions must
 * agree on those separators.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.ComponentModel;
using System.Globalization;
using C1.Win.C1List.Styles;
using C1.Win.C1List.Styles.Borders;

namespace C1.Win.C1List.Design
{
	internal class ContextWrapper
	{
		internal StyleContext m_ctx = new StyleContext();

		internal ContextWrapper()
		{
		}

		internal ContextWrapper(StyleContext ctx)
		{
			m_ctx = ctx;
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public string Data
		{
			get
			{
				return buildString();
			}
			set
			{
				fromString(value);
			}
		}

		internal string buildBorder(object val)
		{
			BorderBase border = val as BorderBase;
			string str = string.Empty;
			if (border != null)
			{
				str = toString(border.Kind);
				str = str + "," + toString(border.GetColor());
				str = str + "," + toString(border.GetMargins());
			}

			return str;
		}

		/// <summary>
		/// Each attribute becomes key:value; with the key converted through the enum's converter. A
		/// SolidBrush is replaced by its color, because populateStyle rebuilds BackColor, ForeColor
		/// and BackColor2 as new SolidBrush objects from a color.
		/// </summary>
		internal string buildString(Style2 style)
		{
			string str = "";

			foreach (System.Collections.DictionaryEntry de in style.AttributeValues)
			{
				string key = toString(de.Key);
				object val;

				AttributeFlags af = (AttributeFlags)de.Key;

				val = de.Value;

				if (af == AttributeFlags.Border)
				{
					val = buildBorder(val);
				}
				else if (val.GetType().Equals(typeof(SolidBrush)))
				{
					SolidBrush sb = (SolidBrush)val;
					val = sb.Color;
				}

				string v = toString(val);

				str = str + key + ":" + v + ";";
			}

			return str;
		}

		/// <summary>
		/// Splits the text after the border kind into color and margins, and returns the margins
		/// part. A color in square brackets is the text inside them, and the bracket and following
		/// comma are skipped. Otherwise the scan runs from the end and stops on the fourth comma,
		/// so the last four fields are the margins while the color text may keep commas of its own.
		/// Example: Red,1,2,3,4 stops at index 3, giving color Red and margins 1,2,3,4.
		/// </summary>
		private string createBorderColor(string val, out Color color)
		{
			color = Color.Empty;
			string colorStr = string.Empty;
			if (val[0] == '[')
			{
				int pos = val.IndexOf(']');
				colorStr = val.Substring(1, pos - 1);
				val = val.Substring(pos + 2);
			}
			else
			{
				// A one-character text skips the scan and leaves the color empty, which keeps
				// Color.Empty.
				if (val.Length - 1 > 0)
				{
					int valCount = 0;
					int ind = val.Length - 1;
					bool flag = false;
					while ((ind >= 0) && !flag)
					{
						if (val[ind] == ',')
						{
							valCount++;
							if (valCount == 4)
							{
								flag = true;
								continue;
							}
						}
						ind--;
					}
					colorStr = val.Substring(0, ind);
					val = val.Substring(ind + 1);
				}
			}
			if (colorStr.Length > 0)
				color = (Color)fromString(colorStr, typeof(Color));
			return val;
		}

		internal object createBorder(string str)
		{
			int indx = str.IndexOf(',');
			string bt = str.Substring(0, indx);
			BorderTypeEnum borderType = (BorderTypeEnum)fromString(bt, typeof(BorderTypeEnum));
			bt = str.Substring(indx + 1);

            Color color = Color.Empty;
			bt = createBorderColor(str.Substring(indx + 1), out color);

			Margins m = (Margins)fromString(bt, typeof(Margins));
			BorderBase border = null;
			// Color and margins reach only the Flat, RaisedBevel and InsetBevel borders; the other
			// kinds are built with their defaults. A kind with no case returns null, which
			// populateStyle then drops.
			switch (borderType)
			{
				case BorderTypeEnum.None:
					border = new BorderBase();
					break;
				case BorderTypeEnum.Flat:
					border = new FlatBorder(color, m.Left, m.Right, m.Top, m.Bottom);
					break;
				case BorderTypeEnum.Raised:
					border = new RaisedBorder();
					break;
				case BorderTypeEnum.Inset:
					border = new InsetBorder();
					break;
				case BorderTypeEnum.Groove:
					border = new GrooveBorder();
					break;
				case BorderTypeEnum.Fillet:
					border = new FilletBorder();
					break;
				case BorderTypeEnum.RaisedBevel:
					border = new RaisedBevelBorder(color, m.Left, m.Right, m.Top, m.Bottom);
					break;
				case BorderTypeEnum.InsetBevel:
					border = new InsetBevelBorder(color, m.Left, m.Right, m.Top, m.Bottom);
					break;
			}
			return border;
		}

		internal void populateStyle(string name, string body)
		{
			Style2 style = m_ctx.GetOrCreateStyle(name);
			// Consumes one key:value; pair per pass, so every pair needs a trailing semicolon, and
			// a value can hold no semicolon because the first one ends it.
			while (body.Length > 0)
			{
				int indx = body.IndexOf(':');
				string prop = body.Substring(0, indx);

				int indx2 = body.IndexOf(';');
				string val = body.Substring(indx + 1, indx2 - indx - 1);

				body = body.Substring(indx2 + 1);

				AttributeFlags af = (AttributeFlags)fromString(prop, typeof(AttributeFlags));
				object v = null;

				switch (af)
				{
					case AttributeFlags.BackColor:
						// Colors are wrapped back into SolidBrush, matching buildString writing
						// brushes as their color.
						v = new SolidBrush((Color)fromString(val, typeof(Color)));
						break;
					case AttributeFlags.ForeColor:
						v = new SolidBrush((Color)fromString(val, typeof(Color)));
						break;
					case AttributeFlags.Opaque:
						v = fromString(val, typeof(bool));
						break;
					case AttributeFlags.Font:
						v = fromString(val, typeof(Font));
						break;
					case AttributeFlags.Trimming:
						v = fromString(val, typeof(StringTrimming));
						break;
					case AttributeFlags.Wrap:
						v = fromString(val, typeof(bool));
						break;
					case AttributeFlags.Margins:
						v = fromString(val,typeof(Margins));
						break;
					case AttributeFlags.Padding:
						v = fromString(val, typeof(Margins));
						break;
					case AttributeFlags.Border:
						v = createBorder(val);
						break;
					case AttributeFlags.AlignHorz:
						v = fromString(val, typeof(AlignHorzEnum));
						break;
					case AttributeFlags.AlignVert:
						v = fromString(val, typeof(AlignVertEnum));
						break;
					case AttributeFlags.AlignImage:
						v = fromString(val, typeof(AlignImageEnum));
						break;
					case AttributeFlags.Spacing:
						v = fromString(val, typeof(int));
						break;
					case AttributeFlags.ForegroundImagePos:
						v = fromString(val, typeof(ForeGroundPicturePositionEnum));
						break;
					case AttributeFlags.Locked:
						v = fromString(val, typeof(bool));
						break;
					case AttributeFlags.BackColor2:
						v = new SolidBrush((Color)fromString(val, typeof(Color)));
						break;
					case AttributeFlags.GammaCorrection:
						v = fromString(val, typeof(bool));
						break;
					case AttributeFlags.GradientMode:
						v = fromString(val, typeof(GradientModeEnum));
						break;
					case AttributeFlags.Alpha:
						v = fromString(val, typeof(int));
						break;
				}
				// Attributes without a case leave v null and are not set on the style.
				if (v != null)
				{
					style.SetAttribute(af, v);
				}
			}
		}

		internal string buildString()
		{
			string str = "";
			foreach (System.Collections.DictionaryEntry de in m_ctx.styles)
			{
				string key = de.Key.ToString();
				Style2 style = (de.Value as  Style2);
				string val = string.Empty;
				// A value that is not a Style2 is written with an empty body, name{}, which reads
				// back as a style with no attributes.
				if (style != null)
				{
					val = buildString(style);
				}
				str = str + key + "{" + val + "}";
			   
			}
			return str;
		}

		internal void fromString(string s)
		{
			// No further opening brace ends the loop, and an unmatched one stops reading. Styles
			// parsed before that point are kept.
			while (true)
			{
				int indx = s.IndexOf('{');
				int indx2 = s.IndexOf('}');
				if (indx < 0)
					break;
				if (indx2 < 0)
					return;
				string name = s.Substring(0, indx).Trim();
				string body = s.Substring(indx + 1, indx2 - indx - 1).Trim();
				m_ctx.AddNewStyle(name);
				populateStyle(name, body);
				s = s.Substring(indx2 + 1);
			}
		}

		//Convert to String
		internal string toString(object o)
		{
			// The invariant culture makes the text independent of the machine's locale. An object
			// without a string converter falls back to ToString.
			TypeConverter conv = TypeDescriptor.GetConverter(o);
			if (conv != null && conv.CanConvertTo(null, typeof(string)))
			{
				return (string)conv.ConvertToString(null, CultureInfo.InvariantCulture, o);
			}
			return o.ToString();
		}

		internal object fromString(string s, Type type)
		{
			// Returns null when the type has no converter from string.
			TypeConverter conv = TypeDescriptor.GetConverter(type);
			if (conv != null && conv.CanConvertFrom(null, typeof(string)))
			{
				return conv.ConvertFromString(null, CultureInfo.InvariantCulture, s);
			}
			return null;
		}
	}
}
