using System;
using System.Drawing;
using System.Drawing.Design;
using System.Xml;
using System.ComponentModel;


namespace C1.Shared.Design.C1Gauge
{
#if MEAS_UI
	#region ** CommonFont
	/// <summary>
	/// Represents a C1Gauge CommonFont.
	/// </summary>
	internal class CommonFont : CommonItem
	{
		#region ** Fields

		// Fonts
		private double _fontSize = double.NaN;
		private Color _color = Color.Empty;
		private Font _font;

		#endregion

		#region ** Serialization

		internal override void Load(XmlNode node)
		{
			Name = XmlUtil.Read(node, "name", string.Empty);
			
			string s = XmlUtil.Read(node, "color", string.Empty);
			if (s.Length > 0) Color = GaugeUtil.ParseColor(s);
			else ResetColor();

			s = XmlUtil.Read(node, "font", string.Empty);
			if (s.Length > 0)
			{
				TypeConverter converter = TypeDescriptor.GetConverter(typeof(Font));
				Font = (Font)converter.ConvertFromString(null, System.Globalization.CultureInfo.InvariantCulture, s);
			}
			else Font = null;

			FontSize = XmlUtil.Read(node, "fontSize", double.NaN);
		}


		internal override void Save(XmlWriter writer)
		{
			writer.WriteStartElement("commonFont");
			XmlUtil.Write(writer, "name", Name, string.Empty);

			if (ShouldSerializeColor()) writer.WriteAttributeString("color", GaugeUtil.FormatColor(Color));

			if (Font != null)
			{
				TypeConverter converter = TypeDescriptor.GetConverter(typeof(Font));
				string s = converter.ConvertToString(null, System.Globalization.CultureInfo.InvariantCulture, Font);
				writer.WriteAttributeString("font", s);
			}
			XmlUtil.Write(writer, "fontSize", FontSize, double.NaN);
			writer.WriteEndElement();
		}

		#endregion

		#region ** ICloneable

		internal override CommonItem CreateInstance()
		{
			return new CommonFont();
		}

		internal override void CopySettingsFrom(CommonItem cbi)
		{
			CommonFont cf = (CommonFont)cbi;
			_color = cf._color;
			_font = cf._font;
			_fontSize = cf._fontSize;
		}

		#endregion

		#region ** Properties

		/// <summary>
		/// Gets or sets the color of the font.
		/// </summary>
		public Color Color
		{
			get { return _color; }
			set
			{
				if (_color != value)
				{
					_color = value;
					Redraw();
				}
			}
		}

		/// <summary>
		/// Determines whether the Color value should be serialized.
		/// </summary>
		/// <returns>True if value should be serialized.</returns>
		protected bool ShouldSerializeColor()
		{
			return (Color != Color.Empty);
		}

		/// <summary>
		/// Removes user-assigned value from the Color property.
		/// </summary>
		protected void ResetColor()
		{
			Color = Color.Empty;
		}

		/// <summary>
		/// Gets or sets the used font inside the gauge object. 
		/// </summary>
		[DefaultValue(null)]
        [Localizable(true)]
		public Font Font
		{
			get { return _font; }
			set
			{
				if (_font != value)
				{
					_font = value;
					Redraw();
				}
			}
		}

		/// <summary>
		/// Gets or sets the relative font size inside the gauge object. This value is ignored when Font is not null.
		/// </summary>
		[DefaultValue(double.NaN)]
		public double FontSize
		{
			get { return _fontSize; }
			set
			{
				if (_fontSize != value && (double.IsNaN(value) || value > 0))
				{
					_fontSize = value;
					Redraw();
				}
			}
		}

		#endregion
	}
	#endregion
#endif
}
