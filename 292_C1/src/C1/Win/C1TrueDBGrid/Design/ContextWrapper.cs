/*
 * Converts a StyleCollection to and from one text string so a designer property grid can show and
 * persist it. Reading Data walks every entry of the collection's StyleTable and writes
 * "name{key:value;key:value;}" blocks. Borders are written as "type,color,margins" and solid
 * brushes as their color. Writing Data reverses this: each brace block adds a style by name, and
 * ApplyStyle parses its entries back into typed values, rebuilding brushes and borders. Every
 * value passes through type converters using the invariant culture, so the text reads the same on
 * any machine locale.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using App.Grid.Styles;
using C1.Win.C1TrueDBGrid;
using C1.Win.C1TrueDBGrid.Styles;
using C1.Win.C1TrueDBGrid.Design;
using App.Grid.Styles2;

namespace C1.Win.C1TrueDBGrid.Design
{
	internal class ContextWrapper
	{
		#region	fiels

		/// <summary>
		/// The constructor that takes a collection replaces this; the parameterless constructor
		/// keeps this fresh empty collection.
		/// </summary>
		internal StyleCollection Styles = new StyleCollection();

		#endregion
		#region	constructors

		internal ContextWrapper()
		{
		}

		/// <summary>
		/// Create a ContextWrapper with a given Context
		/// </summary>
		/// <param name="styles">The Context to wrap</param>
		internal ContextWrapper(StyleCollection styles)
		{
			Styles = styles;
		}

		#endregion
		#region	public members

		/// <summary>
		/// gets/sets the data from the Context into a string for serialization to the property
		/// grid.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public string Data
		{
			// The getter rebuilds the text from Styles on each read; the setter parses into Styles
			// without clearing it first.
			get { return SerializeStyles(); }
			set { DeserializeStyles(value); }
		}

		#endregion
		#region	private methods

		/// <summary>
		/// converts a border to a comma separated string of its values
		/// </summary>
		internal string SerializeBorder(object border)
		{
			BorderBase i = (border as BorderBase);
			string l = string.Empty;

			// A value that is not a BorderBase yields an empty string.
			if (i != null)
			{
				// Type, then color, then margins, in the order ParseBorder reads them back: the
				// type before the first comma, the color via SplitColor, and the margins from what
				// remains.
				l = ConvertToText(i.GetBorderType());
				l += "," + ConvertToText(i.GetColor());
				l += "," + ConvertToText(i.GetMargins());
			}

			return l;
		}

		/// <summary>
		/// gets all attributes of a style and their values into a string
		/// </summary>
		internal string SerializeAttributes(SellaRex style)
		{
			string j = "";
			IDictionaryEnumerator l = style.Values.GetEnumerator();

			while (l.MoveNext())
			{
				string h = ConvertToText(l.Key);
				object x = l.Value;

				// Border values are flattened to their own comma text, which ApplyStyle turns back
				// into a border through ParseBorder.
				if ((AttributeFlags)l.Key == AttributeFlags.Border)
				{
					x = SerializeBorder(x);
				}
				else if (x.GetType().Equals(typeof(SolidBrush)))
				{
					// A brush is stored as its color, because ApplyStyle builds a new SolidBrush
					// from the color for BackColor, ForeColor and BackColor2.
					x = ((SolidBrush)x).Color;
				}

				string v = ConvertToText(x);

				// Every entry ends with ';', which ApplyStyle uses to split entries, so a style
				// with no values serializes as an empty string.
				j = j + h + ":" + v + ";";
			}

			return j;
		}

		/// <summary>
		/// splits the color off a border string and returns the rest
		/// </summary>
		private string SplitColor(string text, out Color color)
		{
			color = Color.Empty;

			string header = String.Empty;

			// A bracketed color runs up to the first ']'; skipping two characters drops the ']'
			// and the comma that follows it.
			if (text[0] == '[')
			{
				int i = text.IndexOf(']');
				header = text.Substring(1, i - 1);
				text = text.Substring(i+2);
			}
			else
			{
				// Otherwise the color is everything before the fourth comma counted from the end,
				// and the rest is the margins text. For example, "A,B,C,D,E" gives the header "A"
				// and returns "B,C,D,E".
				int i = text.Length - 1;
				if (i > 0)
				{
					int j = 0;
					bool done = false;
					while (i >= 0 && !done)
					{
						if (text[i] == ',')
						{
							j++;
							if (j == 4)
							{
								done = true;
								// continue skips the decrement, so i stays on the fourth comma
								// itself and Substring excludes it from both parts.
								continue;
							}
						}
						--i;
					}
					header = text.Substring(0, i);
					text = text.Substring(i + 1);
				}
			}
			// An empty color part leaves color as Color.Empty.
			if (header.Length > 0)
			{
				color = (Color)ConvertFromText(header, typeof(Color));
			}
			return text;
		}

		/// <summary>
		/// converts a string to its respective border
		/// </summary>
		internal object ParseBorder(string text)
		{
			int i = text.IndexOf(',');
			string j = text.Substring(0, i);

			BorderTypeEnum l = (BorderTypeEnum)ConvertFromText(j, typeof(BorderTypeEnum));
			j = text.Substring(i+1);

			Color c = Color.Empty;
			j = SplitColor(text.Substring(i+1), out c);

			Margins m = (Margins)ConvertFromText(j, typeof(Margins));

			BorderBase o = null;
			// Only Flat, RaisedBevel and InsetBevel use the parsed color and margins; the other
			// listed types are built with their defaults. A type not listed returns null, and
			// ApplyStyle then skips it.
			switch (l)
			{
				case BorderTypeEnum.None:
					o = new BorderBase();
					break;
				case BorderTypeEnum.Flat:
					o = new FlatBorder(c, m.Left, m.Right, m.Top, m.Bottom);
					break;
				case BorderTypeEnum.Raised:
					o = new RaisedBorder();
					break;
				case BorderTypeEnum.Inset:
					o = new InsetBorder();
					break;
				case BorderTypeEnum.Groove:
					o = new GrooveBorder();
					break;
				case BorderTypeEnum.Fillet:
					o = new FilletBorder();
					break;
				case BorderTypeEnum.RaisedBevel:
					o = new RaisedBevelBorder(c, m.Left, m.Right, m.Top, m.Bottom);
					break;
				case BorderTypeEnum.InsetBevel:
					o = new InsetBevelBorder(c, m.Left, m.Right, m.Top, m.Bottom);
					break;
			}
			return o;
		}

		/// <summary>
		/// parses a string to build a Style
		/// </summary>
		/// <param name="name">name of the style</param>
		/// <param name="attributes">attributes of the style</param>
		internal void ApplyStyle(string name, string attributes)
		{
			// Entries are applied to the style already registered under this name, which is why
			// DeserializeStyles calls AddStyle first.
			SellaRex p = Styles.GetStyle(name);

			while (attributes.Length > 0)
			{
				// Each entry is "key:value;": the key runs to the first ':', and the value runs to
				// the first ';', so values must not contain ';'.
				int i = attributes.IndexOf(':');
				string a = attributes.Substring(0, i);
				int j = attributes.IndexOf(';');
				string q = attributes.Substring(i + 1, j - i - 1);
				attributes = attributes.Substring(j+1);
				AttributeFlags l = (AttributeFlags)ConvertFromText(a, typeof(AttributeFlags));
				object o = null;
				switch (l)
				{
					case AttributeFlags.BackColor:
						o = new SolidBrush((Color)ConvertFromText(q, typeof(Color)));
						break;
					case AttributeFlags.ForeColor:
						o = new SolidBrush((Color)ConvertFromText(q, typeof(Color)));
						break;
					case AttributeFlags.Opaque:
						o = ConvertFromText(q, typeof(bool));
						break;
					case AttributeFlags.Font:
						o = ConvertFromText(q, typeof(Font));
						break;
					case AttributeFlags.Trimming:
						o = ConvertFromText(q, typeof(StringTrimming));
						break;
					case AttributeFlags.Wrap:
						o = ConvertFromText(q, typeof(Boolean));
						// An older Wrap entry holding a bool is stored under WrapText instead:
						// true becomes WrapWithOverflow and false becomes NoWrap.
						l = AttributeFlags.WrapText;
						if ((Boolean)o)
						{
							o = TextWrapping.WrapWithOverflow;
						}
						else
						{
							o = TextWrapping.NoWrap;
						}
						break;
					case AttributeFlags.WrapText:
						o = ConvertFromText(q, typeof(TextWrapping));
						break;
					case AttributeFlags.Margins:
						o = ConvertFromText(q, typeof(Margins));
						break;
					case AttributeFlags.Padding:
						o = ConvertFromText(q, typeof(Margins));
						break;
					case AttributeFlags.Border:
						o = ParseBorder(q);
						break;
					case AttributeFlags.AlignHorz:
						o = ConvertFromText(q, typeof(AlignHorzEnum));
						break;
					case AttributeFlags.AlignVert:
						o = ConvertFromText(q, typeof(AlignVertEnum));
						break;
					case AttributeFlags.AlignImage:
						o = ConvertFromText(q, typeof(AlignImageEnum));
						break;
					case AttributeFlags.Spacing:
						o = ConvertFromText(q, typeof(int));
						break;
					case AttributeFlags.ForegroundImagePos:
						o = ConvertFromText(q, typeof(ForeGroundPicturePositionEnum));
						break;
					case AttributeFlags.Locked:
						o = ConvertFromText(q, typeof(bool));
						break;
					case AttributeFlags.BackColor2:
						o = new SolidBrush((Color)ConvertFromText(q, typeof(Color)));
						break;
					case AttributeFlags.GammaCorrection:
						o = ConvertFromText(q, typeof(bool));
						break;
					case AttributeFlags.GradientMode:
						o = ConvertFromText(q, typeof(GradientModeEnum));
						break;
					case AttributeFlags.Alpha:
						o = ConvertFromText(q, typeof(int));
						break;
					// Keys not listed here leave o null, so they are dropped without touching the
					// style.
					default:
						break;
				}

				if (o != null)
				{
					p.SetAttribute(l, o);
				}
			}
		}

		/// <summary>
		/// Gets the data from Context to a string which can be serialized to the property browser.
		/// </summary>
		internal string SerializeStyles()
		{
			string t = "";
			// Styles come out in the order the StyleTable enumerator yields them.
			IDictionaryEnumerator n = Styles.StyleTable.GetEnumerator();

			while (n.MoveNext())
			{
				string bb = n.Key.ToString();
				SellaRex aa = (n.Value as SellaRex);
				string r = String.Empty;

				// An entry whose value is not a SellaRex still gets written, but with empty
				// braces.
				if (aa != null)
				{
					r = SerializeAttributes(aa);
				}

				t = t + bb + "{" + r + "}";
			}
			return t;
		}

		/// <summary>
		/// This function takes a string and inserts the data into a context.
		/// </summary>
		/// <param name="text">string containing the values</param>
		internal void DeserializeStyles(string text)
		{
			// Each pass consumes one "name{...}" block, taking the trimmed text before '{' as the
			// name. The loop stops once no '{' or '}' remains, so any trailing text is ignored.
			// For example, "Normal{}Caption{}" takes two passes, adding Normal and then Caption
			// with no attributes.
			while (true)
			{
				int i = text.IndexOf('{');
				int j = text.IndexOf('}');
				if (i >= 0 && j >= 0)
				{
					string a = text.Substring(0, i).Trim();
					string b = text.Substring(i + 1, j - i - 1).Trim();

					Styles.AddStyle(a);

					ApplyStyle(a, b);

					text = text.Substring(j + 1);
				}
				else
				{
					break;
				}
			}


		}

		#endregion
		#region	class helpers

		/// <summary>
		/// helper to convert an object to a string
		/// </summary>
		internal string ConvertToText(object value)
		{
			// The invariant culture keeps number and color text independent of the machine locale;
			// a value with no string-capable converter falls back to ToString.
			TypeConverter l = TypeDescriptor.GetConverter(value);
			if (l != null && l.CanConvertTo(null, typeof(string)))
			{
				return l.ConvertToString(null, System.Globalization.CultureInfo.InvariantCulture, value);
			}
			return value.ToString();
		}

		/// <summary>
		/// helper to convert a string to an object
		/// </summary>
		internal object ConvertFromText(string text, Type type)
		{
			// Returns null when no converter for the type accepts strings.
			TypeConverter i = TypeDescriptor.GetConverter(type);
			if (i != null && i.CanConvertFrom(null, typeof(string)))
			{
				return i.ConvertFromString(null, System.Globalization.CultureInfo.InvariantCulture, text);
			}
			return null;
		}

		#endregion
	}
}
