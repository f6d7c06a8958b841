using System;
using System.ComponentModel;
using System.Globalization;
using System.Drawing.Design;
using System.Drawing;

namespace C1.Win.LandeRo
{
	/// <summary>
	/// Base for converters that round-trip a type through a string. Subclasses only supply the two
	/// mapping methods, and other types are left to the base converter.
	/// </summary>
	public abstract class BaseTypeConverter : ExpandableObjectConverter
	{
		protected abstract string StringFromObj(object o);
		protected abstract object ObjFromString(string str);

		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
		}

		public override bool CanConvertTo(ITypeDescriptorContext context, Type type)
		{
			return type == typeof(string) || base.CanConvertTo(context, type);
		}

		/// <summary>
		/// Only strings go to ObjFromString. Other source types are handled by the base converter.
		/// </summary>
		public override object ConvertFrom(ITypeDescriptorContext context,CultureInfo culture,System.Object value)
		{
			if (value is string)
			{
				return ObjFromString((string)value);
			}
			return base.ConvertFrom (context, culture, value);
		}

		public override object ConvertTo(ITypeDescriptorContext context,CultureInfo culture,object value,System.Type type)
		{
			if (type == typeof(string))
				return StringFromObj(value);
			return base.ConvertTo (context, culture, value, type);
		}
	}

	/// <summary>
	/// Appearance settings for the spelling dialog. The nested converter turns them into a
	/// Title=,Font=,Location= string and back.
	/// </summary>
	[TypeConverter(typeof(DialogProperty.TypeConverter))]
	[Serializable()]
	public class DialogProperty
	{
		private string title = "Spelling Check";
		/// <summary>
		/// Each instance creates its own Font object at construction.
		/// </summary>
		private Font font = new Font(FontFamily.GenericSansSerif, 8.25f);
		private Point location = new Point(0,0);

		public string Title
		{
			set{title = value;}
			get{return title;}
		}
		public Font Font
		{
			set{font = value;}
			get{return font;}
		}
		public Point Location
		{
			set{location = value;}
			get{return location;}
		}

		/// <summary>
		/// Converter for SpellCheck dlg
		/// </summary>
		public class TypeConverter : BaseTypeConverter
		{
			protected override string StringFromObj(object o)
			{
				DialogProperty cA = (DialogProperty)o;
				FontConverter fC = (FontConverter)TypeDescriptor.GetConverter(typeof(Font));
				PointConverter pC = (PointConverter)TypeDescriptor.GetConverter(typeof(Point));

				// The invariant culture keeps the text the same on any machine locale.
				string fS = fC.ConvertToString(null, CultureInfo.InvariantCulture, cA.Font);
				string pS = pC.ConvertToString(null, CultureInfo.InvariantCulture, cA.Location);
				// Produces a string of the form "Title=<title>,Font=<font>,Location=<point>".
				return "Title=" + cA.Title + ",Font=" + fS + ",Location=" + pS;
			}

			private static string[] SplitPairs(string str)
			{
				string[] parts = str.Split(new char[]{','});
				System.Collections.ArrayList pairs = new System.Collections.ArrayList();
				foreach (string p in parts)
				{
					if (pairs.Count == 0 || p.StartsWith("Title=") || p.StartsWith("Font=") || p.StartsWith("Location="))
						pairs.Add(p);
					else
						pairs[pairs.Count - 1] = (string)pairs[pairs.Count - 1] + "," + p;
				}
				return (string[])pairs.ToArray(typeof(string));
			}

			protected override object ObjFromString(string str)
			{
				DialogProperty ctrl = new DialogProperty();
				// Comma-separated pieces are grouped by their name= prefix and read as name=value pairs.
				string[] nvPairs = SplitPairs(str);
				if (nvPairs != null)
				{
					foreach (string nv in nvPairs)
					{
						string[] ns = nv.Split(new char[]{'='}, 2);
						// A piece that does not split into exactly two parts is skipped. Names are
						// matched with exact case, and an unknown name is ignored.
						if (ns != null && ns.Length == 2)
						{
				switch (ns[0])
				{
					case "Title":
						// Only the title is trimmed. Font and location text go to their converters
						// unchanged.
						ctrl.title = ns[1].Trim();
						break;
					case "Font":
						FontConverter fC = (FontConverter)TypeDescriptor.GetConverter(typeof(Font));
						ctrl.font = (Font)fC.ConvertFromString(null,CultureInfo.InvariantCulture,ns[1]);
						break;
					case "Location":
						PointConverter pC = (PointConverter)TypeDescriptor.GetConverter(typeof(Point));
						ctrl.location = (Point)pC.ConvertFromString(null,CultureInfo.InvariantCulture,ns[1]);
						break;
				}
						}
					}
				}
				// Fields missing from the string keep their constructor defaults.
				return ctrl;
			}
		}
		}
	}
