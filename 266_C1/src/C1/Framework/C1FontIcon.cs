/*
 * Defines two icon types: C1FontIcon draws Text in a given Font, and C1PathIcon holds a path Data
 * string together with vector settings from C1VectorIcon. Both follow the same pattern. Setters
 * raise OnPropertyChanged only on a real change. WriteXml writes a named element with hex ARGB
 * colours and XmlUtil values. ReadXml reads them back, keeping the current value wherever a string
 * attribute is missing. Clone copies every property, and Equals compares them one by one.
 */
using System;
using System.Xml;
using System.Drawing;
using System.ComponentModel;
using System.Globalization;


namespace C1.Framework
{
	public class C1FontIcon : C1Icon
	{
		private string _text;
    private Font _font;

    public C1FontIcon()
			: base()
		{ }

    public C1FontIcon(string key, Size size, Color color, string text, Font font)
      : base(key, size, color)
    {
      Text = text;
      Font = font;
    }

    /// <summary>
    /// This overload also sets a background colour through the base constructor.
    /// </summary>
    public C1FontIcon(string key, Size size, Color color, string text, Font font, Color backColor)
			: base(key, size, color, backColor)
    {
      Text = text;
      Font = font;
    }

    [DefaultValue("")]
    public string Text
    {
      get
      {
        return _text;
      }
      set
      {
        if (_text != value)
        {
          _text = value;
          OnPropertyChanged("Text");
        }
      }
    }

    [DefaultValue(null)]
    public Font Font
    {
      get
      {
        return _font;
      }
      set
      {
        // Font instances are compared by reference here, so assigning an equal but separate Font
        // still raises "Font".
        if (_font != value)
        {
          _font = value;
          OnPropertyChanged("Font");
        }
      }
    }

    public override void WriteXml(System.Xml.XmlWriter writer)
    {
      writer.WriteStartElement("fontIcon");

      if (!IsEmptyColor)
        writer.WriteAttributeString("color0x", Color.ToArgb().ToString("X8"));
      if (!IsEmptyBackColor)
        writer.WriteAttributeString("backColor0x", BackColor.ToArgb().ToString("X8"));
      if (Font != null)
      {
        // The Font converter uses the invariant culture, so the stored text does not depend on the
        // machine's culture. ReadXml parses it back with the same culture.
        string fontString = TypeDescriptor.GetConverter(typeof(Font)).ConvertToString(null, CultureInfo.InvariantCulture, Font);
        writer.WriteAttributeString("font", fontString);
      }

      XmlUtil.Write(writer, "key", Key, string.Empty);
      XmlUtil.Write(writer, "size", Size, Size.Empty);
      XmlUtil.Write(writer, "padding", Padding, C1.Framework.Thickness.Empty);
      XmlUtil.Write(writer, "text", Text, string.Empty);

      writer.WriteEndElement();
    }

    public override void ReadXml(XmlNode node)
    {
      string str;
      str = XmlUtil.Read(node, "key", string.Empty);
      if (str.Length > 0)
      {
        Key = str;
      }

      str = XmlUtil.Read(node, "color0x", string.Empty);
      if (str.Length > 0)
      {
        Color = Color.FromArgb(Int32.Parse(str, System.Globalization.NumberStyles.AllowHexSpecifier));
      }

      str = XmlUtil.Read(node, "backColor0x", string.Empty);
      if (str.Length > 0)
      {
        BackColor = Color.FromArgb(Int32.Parse(str, System.Globalization.NumberStyles.AllowHexSpecifier));
      }

      str = XmlUtil.Read(node, "font", string.Empty);
      if (str.Length > 0)
      {
        // use converter to get the font.
        TypeConverter typeConverter = TypeDescriptor.GetConverter(typeof(Font));
        Font = (Font)typeConverter.ConvertFromString(null, CultureInfo.InvariantCulture, str);
      }

      Size = XmlUtil.Read(node, "size", Size.Empty);
      Padding = XmlUtil.Read(node, "padding", Framework.Thickness.Empty);
      // An empty or missing text attribute leaves Text unchanged, so an empty Text is not written
      // out and not restored either.
      str = XmlUtil.Read(node, "text", string.Empty);
      if (str.Length > 0)
      {
        Text = str;
      }
    }

    public override object Clone()
    {
      // Font is cloned so that the copy owns a separate Font instance, and the copy is null when
      // there is no Font.
      C1FontIcon clone = new C1FontIcon() { Color = Color, BackColor = BackColor, Key = Key, Padding = Padding, Size = Size, Font = (Font)Font?.Clone(), Text = Text };
      return clone;
    }

    public override bool Equals(object obj)
    {
      C1FontIcon icon = obj as C1FontIcon;
      if (icon != null)
      {
        if (Color.Equals(icon.Color) && (((Key == null) && (icon.Key == null)) || (Key != null && Key.Equals(icon.Key))))
        {
          // object.Equals handles a null Font on either side before using Font.Equals.
          // string.Equals does the same for Text.
          if (Padding.Equals(icon.Padding) && BackColor.Equals(icon.BackColor) && Size.Equals(icon.Size) && object.Equals(Font, icon.Font) && string.Equals(Text, icon.Text))
          {
            return true;
          }
        }
      }
      return false;
    }

    public override int GetHashCode()
    {
      return base.GetHashCode();
    }
  }


	public class C1PathIcon : C1VectorIcon
	{
		/// <summary>
		/// The path description string. This class only stores it, writes it and compares it,
		/// without parsing it.
		/// </summary>
		private string _data;

		#region constructors
		public C1PathIcon()
			: base()
		{ }

		public C1PathIcon(string key)
			: base(key)
		{
		}

		public C1PathIcon(string key, Size size, Color color, string data)
			: base(key, size, color)
		{
			Data = data;
		}

		public C1PathIcon(string key, Size size, Color color, string data, Color backColor)
			: base(key, size, color, backColor)
		{
			Data = data;
		}

        #endregion

        #region properties
        [DefaultValue("")]
        public string Data
        {
            get
            {
                return _data;
            }
            set
            {
                if (_data != value)
                {
                    _data = value;
                    OnPropertyChanged("Data");
                }
            }
        }

        #endregion

        public override void WriteXml(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement("pathIcon");
            // AllowSmoothing is written with true as its default, and ReadXml reads it with the
            // same default.
            XmlUtil.Write(writer, "allowSmoothing", AllowSmoothing, true);
            if (!IsEmptyColor)
                writer.WriteAttributeString("color0x", Color.ToArgb().ToString("X8"));
            if (!IsEmptyBackColor)
                writer.WriteAttributeString("backColor0x", BackColor.ToArgb().ToString("X8"));
            // A stroke that is Empty or Transparent is not written. When reading, a missing
            // stroke0x attribute leaves Stroke as it was.
            if (Stroke != Color.Empty && Stroke != Color.Transparent)
                writer.WriteAttributeString("stroke0x", Stroke.ToArgb().ToString("X8"));
            XmlUtil.Write(writer, "data", Data, string.Empty);
            XmlUtil.Write(writer, "key", Key, string.Empty);

            XmlUtil.Write(writer, "size", Size, Size.Empty);
            XmlUtil.Write(writer, "padding", Padding, C1.Framework.Thickness.Empty);
            XmlUtil.Write(writer, "viewBox", ViewBox, Rectangle.Empty);
            XmlUtil.Write(writer, "strokeThickness", StrokeThickness, 0f);

            writer.WriteEndElement();
        }

        public override void ReadXml(XmlNode node)
        {
            string str;
            str = XmlUtil.Read(node, "key", string.Empty);
            if (str.Length > 0)
            {
                Key = str;
            }

            str = XmlUtil.Read(node, "color0x", string.Empty);
            if (str.Length > 0)
            {
                Color = Color.FromArgb(Int32.Parse(str, System.Globalization.NumberStyles.AllowHexSpecifier));
            }

            str = XmlUtil.Read(node, "backColor0x", string.Empty);
            if (str.Length > 0)
            {
                BackColor = Color.FromArgb(Int32.Parse(str, System.Globalization.NumberStyles.AllowHexSpecifier));
            }

            // The stroke colour uses the same eight-digit hex ARGB format as color0x and
            // backColor0x.
            str = XmlUtil.Read(node, "stroke0x", string.Empty);
            if (str.Length > 0)
            {
                Stroke = Color.FromArgb(Int32.Parse(str, System.Globalization.NumberStyles.AllowHexSpecifier));
            }

            Size = XmlUtil.Read(node, "size", Size.Empty);
            Padding = XmlUtil.Read(node, "padding", Framework.Thickness.Empty);
            ViewBox = XmlUtil.Read(node, "viewBox", Rectangle.Empty);
            AllowSmoothing = XmlUtil.Read(node, "allowSmoothing", true);
            str = XmlUtil.Read(node, "data", string.Empty);
            if (str.Length > 0)
            {
                Data = str;
            }

            // StrokeThickness is written with 0f as its default and read back with 0.
            StrokeThickness = XmlUtil.Read(node, "strokeThickness", 0);
        }

        public override object Clone()
        {
            // Every property is an immutable value or a string, so this copy fully separates the
            // clone from the original.
            C1PathIcon clone = new C1PathIcon() { Color = Color, BackColor = BackColor, Key = Key, Padding = Padding, Size = Size, ViewBox = ViewBox, AllowSmoothing = AllowSmoothing, Stroke = Stroke, StrokeThickness = StrokeThickness, Data = Data };
            return clone;
        }

        public override bool Equals(object obj)
        {
            C1PathIcon icon = obj as C1PathIcon;
            if (icon != null)
            {
                if (Color.Equals(icon.Color) && (((Key == null) && (icon.Key == null)) || (Key != null && Key.Equals(icon.Key))))
                {
                    // This comparison covers Padding, Size, ViewBox, AllowSmoothing, Stroke,
                    // StrokeThickness and Data, in addition to Color and Key.
                    if (Padding.Equals(icon.Padding) && Size.Equals(icon.Size) && ViewBox.Equals(icon.ViewBox)
                        && AllowSmoothing.Equals(icon.AllowSmoothing) && Stroke.Equals(icon.Stroke) && StrokeThickness.Equals(icon.StrokeThickness) && string.Equals(Data, icon.Data))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
