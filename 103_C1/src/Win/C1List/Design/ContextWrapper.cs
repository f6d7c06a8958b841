/*
 * Converts a style context to and from a single text string so a designer can read and set it
 * through the Data property. The format is a sequence of Name{tag:value;tag:value;} blocks. Each
 * value is converted with type converters under the invariant culture, so the text reads back the
 * same way on any locale. Brushes are written as their color and rebuilt as SolidBrush on read.
 * Borders use a nested comma format handled by buildBorder, createBorder and createBorderColor.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using C1.Win.C1List.Styles;
using C1.Win.C1List.Styles.Borders;

namespace C1.Win.C1List.Design
{
	using System.Globalization;

	/// <summary>
	/// Wraps a style context into a editor friendly class.
	/// </summary>
	internal class ContextWrapper 
	{
		/// <summary>
		/// Starts as an empty context unless the second constructor supplies one; fromString adds
		/// styles to whichever context is held.
		/// </summary>
		internal StyleContext m_ctx = new StyleContext();

		internal ContextWrapper() {}

		internal ContextWrapper(StyleContext ctx) {m_ctx = ctx;}
		
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public string Data
		{
			// Each get rebuilds the text from m_ctx, and each set parses the text into m_ctx.
			get { return buildString(); }
			set {fromString(value);}
		}

		/// <summary>
		/// The border is encoded as:
		/// BorderType,
		/// Color,
		/// Insets(x,x,x,x)
		/// Example:
		/// Raised,[Control Dark],1,1,1,1
		/// </summary>
		/// <param name="val">The border.</param>
		internal string buildBorder(Object val)
		{
			Border bor = val as Border;
			string ret = string.Empty;
			if (bor != null)
			{
				ret = toString(bor.BorderType);
				ret += "," + toString(bor.GetColor());
				ret += "," + toString(bor.GetInsets());
			}
			return ret;
		}

		internal string buildString(BaseStyle style)
		{
			string s = "";
			// Produces one "tag:value;" pair per attribute, e.g. "Wrap:True;". populateStyle reads
			// these pairs back by splitting on the first ':' and ';'.
			IDictionaryEnumerator iter = style._atts.GetEnumerator();

			while (iter.MoveNext())
			{
				string elm = toString(iter.Key);
				Object val = iter.Value;

				AttributeFlags flag = (AttributeFlags)iter.Key;
				switch (flag)
				{
					case AttributeFlags.Border:
						val = buildBorder(val);
						break;
					default:
						// SolidBrush values are written as their Color; populateStyle wraps the
						// color tags back into a SolidBrush.
						if (val.GetType().Equals(typeof(SolidBrush)))
						{
							// gets the color from the SolidBrush.
							SolidBrush brush = (SolidBrush)val;
							val = brush.Color;
						}
						break;
				}//switch
				string valStr = toString(val);

				s +=elm+ ":"+valStr+";";
			}
			return s;
		}

		/// <summary>
		/// Splits the color off the front of "color,l,r,t,b" and returns the remaining edge text.
		/// For "[Control Dark],1,1,1,1", the name is "Control Dark" and "1,1,1,1" is returned.
		/// </summary>
		private string createBorderColor(string val, out Color color)
		{
			color = Color.Empty;

			string name = string.Empty;
			// read the color, formated as "[color],"
			if (val[0] == '[')
			{
				int colorIndex = val.IndexOf(']');
				name = val.Substring(1, colorIndex - 1);
				val = val.Substring(colorIndex + 2);
			}
			else
			{
				// look for a reversed color value
				// replace last four commas '[,]' with ':'
				int i = val.Length - 1;
				if (i > 0)
				{
					int found = 0;
					bool isFound = false;
					while (i >= 0 && !isFound)
					{
						if (val[i] == ',')
						{
							found ++;
							if (found == 4)
							{
								isFound = true;
								// Skips the decrement so that i stays on the separating comma.
								continue;
							}
						}
						i--;
					}
					name = val.Substring(0, i);
					val = val.Substring(i + 1);
				}
			}

			// An empty name leaves the color as Color.Empty.
			if (name.Length > 0)
			{
				color = (Color)fromString(name, typeof(Color));
			}

			return val;
		}

		internal Object createBorder(string str)
		{
			// the border edge has the format: "type,color,posX,posY",
			// i.e.: "Raised,[Control Dark],1,1,1,1"
			
			// read the border type
			int typeIndex = str.IndexOf(',');
			string val = str.Substring(0, typeIndex);
			BorderTypeEnum bte = (BorderTypeEnum)fromString(val, typeof(BorderTypeEnum));

			// cut the border type from the string.
			val = str.Substring(typeIndex + 1);
			// read the border color
			Color col = Color.Empty;
			val = createBorderColor(str.Substring(typeIndex + 1), out col);

			// read the border edges, after the color.
			// the edges string has the format: "x, x, x, x"
			Margins edges = (Margins)fromString(val, typeof(Margins));

			Border bor = null;
		
			// Only Flat, RaisedBevel and InsetBevel use the parsed color and edges; the other
			// types ignore them. An unlisted type returns null, so populateStyle sets no border.
			switch (bte)
			{
				case BorderTypeEnum.None: bor = new Border(); break;
				case BorderTypeEnum.Flat: bor = new BorderFlat(col, edges.Left, edges.Right, edges.Top, edges.Bottom); break;
				case BorderTypeEnum.Raised: bor = new BorderRaised();break;
				case BorderTypeEnum.Inset: bor = new BorderInset();break;
				case BorderTypeEnum.Groove: bor = new BorderGroove();break;
				case BorderTypeEnum.Fillet: bor = new BorderFillet();break;
				case BorderTypeEnum.RaisedBevel: bor = new BorderRaisedBevel(col, edges.Left, edges.Right, edges.Top, edges.Bottom); break;
				case BorderTypeEnum.InsetBevel: bor = new BorderInsetBevel(col, edges.Left, edges.Right, edges.Top, edges.Bottom); break;
			}
			return bor;
		}
		
		internal void populateStyle(string name, string body)
		{
			BaseStyle style = m_ctx.GetStyle(name);
			// Consumes the body one "tag:value;" pair at a time until it is empty, so every pair
			// must end with ';'.
			while (body.Length > 0)
			{
				int nameColPos = body.IndexOf(':');
				string elm = body.Substring(0, nameColPos); // read the tag name
				int valColPos = body.IndexOf(';');
				string val = body.Substring(nameColPos + 1, valColPos - nameColPos - 1);// read the value
				body = body.Substring(valColPos + 1); // get the next pair

				object val2 = null;
				AttributeFlags eElm = (AttributeFlags)fromString(elm, typeof(AttributeFlags));
				switch (eElm)
				{
					// Tags with no case here leave val2 null, and the attribute is skipped.
					case AttributeFlags.BackColor: val2 = new SolidBrush((Color)fromString(val, typeof(Color))); break;
					case AttributeFlags.ForeColor: val2 = new SolidBrush((Color)fromString(val, typeof(Color))); break;
					case AttributeFlags.Opaque: val2 = fromString(val, typeof(bool));break;
					case AttributeFlags.Font: val2 = fromString(val, typeof(Font)); break;
					case AttributeFlags.Trimming: val2 = fromString(val, typeof(StringTrimming)); break;
					case AttributeFlags.Wrap: val2 = fromString(val, typeof(bool));break;
					case AttributeFlags.Margins: val2 = fromString(val, typeof(Margins));break;
					case AttributeFlags.Padding: val2 = fromString(val, typeof(Margins));break;
					case AttributeFlags.Border: val2 = createBorder(val); break; 
					case AttributeFlags.AlignHorz: val2 =fromString(val, typeof(AlignHorzEnum));break;
					case AttributeFlags.AlignVert: val2 = fromString(val, typeof(AlignVertEnum)); break;
					case AttributeFlags.AlignImage: val2 =fromString(val, typeof(AlignImageEnum));break;
					case AttributeFlags.Spacing: val2 = fromString(val, typeof(Int32));break;
					case AttributeFlags.ForegroundImagePos: val2 = fromString(val, typeof(ForeGroundPicturePositionEnum));break;
					case AttributeFlags.Locked: val2 = fromString(val, typeof(bool));break;
					case AttributeFlags.BackColor2: val2 = new SolidBrush((Color) fromString(val, typeof(Color)));break;
					case AttributeFlags.GammaCorrection: val2 = fromString(val, typeof(bool));break;
					case AttributeFlags.GradientMode: val2 =fromString(val, typeof(GradientModeEnum)); break;
					case AttributeFlags.Alpha: val2 = fromString(val, typeof(int)); break;
				}
				if (val2 != null)
				{
					style.SetAttribute(eElm, val2);
				}
			}
		}

		internal string buildString()
		{
			string s="";

			IDictionaryEnumerator iter = m_ctx._styles.GetEnumerator();

			while (iter.MoveNext())
			{

				string name = iter.Key.ToString();
				string val = "";
				BaseStyle style = iter.Value as BaseStyle;
				if (style != null)
				{
					val = buildString(style);
				}
				s +=name+ "{"+val+"}";
			}
			return s;
		}

		internal void fromString(string s)
		{
			// Each block is cut at the first '}', so a style body cannot contain '}'. The style is
			// added to the context before populateStyle looks it up by name.
			while (s.IndexOf('{') >= 0)
			{
				int startPos = s.IndexOf('{');
				int endPos = s.IndexOf('}');

				if (startPos < 0) break;
				if (endPos < 0) return; // should signal an error

				string name = s.Substring(0, startPos).Trim();
				string body = s.Substring(startPos + 1, endPos - startPos - 1).Trim();

				m_ctx.AddStyle(name);

				populateStyle(name, body);

				s = s.Substring(endPos + 1);
			}
		}//fromstring



		/// <summary>
		/// Uses the invariant culture so that numbers and colors do not take the current locale's
		/// separators.
		/// </summary>
		internal string toString(Object o)
		{
			TypeConverter conv = TypeDescriptor.GetConverter(o);
			if (conv != null && conv.CanConvertTo(null, typeof(string)))
				return conv.ConvertToString(null, CultureInfo.InvariantCulture, o);
			else
				return o.ToString();
		}

		/// <summary>
		/// Returns null when no converter can read a string; populateStyle then skips the
		/// attribute.
		/// </summary>
		internal Object fromString(string s, Type type)
		{
			TypeConverter conv = TypeDescriptor.GetConverter(type);
			if ( conv != null && conv.CanConvertFrom(null, typeof(string)) )
			{
				return conv.ConvertFromString(null,  CultureInfo.InvariantCulture, s);
			}
			else
			{
				return null;
			}
		}
	}//contextwrapper
}//namespace
