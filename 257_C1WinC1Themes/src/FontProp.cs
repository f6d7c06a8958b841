/*
 * Composite font property built from six child properties: name, size, and the bold, italic,
 * strikeout and underline flags. Reading Value assembles a ThemeFont from the children and throws
 * if any child lacks a value. Setting Value splits a ThemeFont back into the children, one flag
 * per FontStyle bit. When every child is constant, the whole font is written as one value and
 * child serialization is turned off; otherwise the container base handles the children.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using C1.Win.C1Themes;
using System.ComponentModel;

namespace C1.Win.C1Themes
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class FontProp : ThemeContainerProp
	{
		#region ** Serialization

		/// <summary>
		/// When IsValueConst is true, SerializeWrite already writes the font as a single value, so
		/// returning false keeps the children from being serialized as well.
		/// </summary>
		protected override bool SerializeChildren()
		{
			if (IsValueConst)
				return false;

			return base.SerializeChildren();
		}


		protected override void SerializeReadProp(C1.Win.C1Themes.Serialization.Serializer serializer, string propName, Type type, string objectName)
		{
			if (propName == c_propValue)
				Value = serializer.ReadFont();
			else
				base.SerializeReadProp(serializer, propName, type, objectName);
		}

		protected override void SerializeWrite(C1.Win.C1Themes.Serialization.Serializer serializer)
		{
			if (IsValueConst)
				serializer.WriteFontProp(c_propValue, Value);

			base.SerializeWrite(serializer);
		}

		#endregion

		#region ** Children

		protected override void InitChildren()
		{
			// The Name strings here must match the keys used by the FontName, Size, Bold, Italic,
			// Strikeout and Underline accessors below.
			Children.AddInt(new FontNameProp   () { Name = "Name"	});
			Children.AddInt(new FontSizeProp   () { Name = "Size"	});
			Children.AddInt(new BoolProp() { Name = "Bold"	});
			Children.AddInt(new BoolProp() { Name = "Italic"	});
			Children.AddInt(new BoolProp() { Name = "Strikeout"	});
			Children.AddInt(new BoolProp() { Name = "Underline"	});
		}
		#endregion

		#region ** Value

		protected override object GetValue()
		{
			string name;
			// Each child is checked in turn. The first one without a value throws, and the
			// exception reports this font property, not the child.
			if (!FontName.TryGetValue(out name))
				throw new ThemePropValueNotSpecifiedException(this);

			double size;
			if (!Size.TryGetValue(out size))
				throw new ThemePropValueNotSpecifiedException(this);

			bool bold;
			if (!Bold.TryGetValue(out bold))
				throw new ThemePropValueNotSpecifiedException(this);

			bool italic;
			if (!Italic.TryGetValue(out italic))
				throw new ThemePropValueNotSpecifiedException(this);

			bool underline;
			if (!Underline.TryGetValue(out underline))
				throw new ThemePropValueNotSpecifiedException(this);

			bool strikeout;
			if (!Strikeout.TryGetValue(out strikeout))
				throw new ThemePropValueNotSpecifiedException(this);

			return new ThemeFont(name, (float)size, bold, italic, underline, strikeout );
		}

		protected override void SetValue(object value)
		{
			if (value == null)
				throw new ArgumentException();

			ThemeFont font = (ThemeFont)value;
			FontName.Value = font.Name;
			Size.Value = font.Size;
			// Each flag is its own FontStyle bit. For example, Bold|Underline sets Bold and
			// Underline true and Italic and Strikeout false.
			Bold.Value = (font.Style & FontStyle.Bold) != 0;
			Italic.Value = (font.Style & FontStyle.Italic) != 0;
			Strikeout.Value = (font.Style & FontStyle.Strikeout) != 0;
			Underline.Value = (font.Style & FontStyle.Underline) != 0;
		}
		#endregion

		#region ** Attrs

		public override ValueConverter Converter { get { return ValueConverter.Font; } }

		#endregion

		#region ** Properties

		public new ThemeFont Value { get { return (ThemeFont)base.Value; } set { base.Value = value; } }

		public StringProp FontName							{ get { return (StringProp)Children["Name"]; } }

		public FontSizeProp Size							{ get { return (FontSizeProp)Children["Size"]; } }

		public BoolProp Bold								{ get { return (BoolProp)Children["Bold"]; } }

		public BoolProp Italic								{ get { return (BoolProp)Children["Italic"]; } }

		public BoolProp Strikeout							{ get { return (BoolProp)Children["Strikeout"]; } }

		public BoolProp Underline							{ get { return (BoolProp)Children["Underline"]; } }

		#endregion
	}
}
