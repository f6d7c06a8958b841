/*
 * Holds a named border setting (line style, thickness and color) that is read from and written to
 * XML attributes and can be copied into a fresh instance when cloned. Each property setter asks
 * the owner to redraw only when the stored value actually changes. Load falls back to Solid, 0.1
 * and an empty color when an attribute is missing. Save skips lineStyle when it is Solid and color
 * when it is empty.
 */
using System;
using System.Drawing;
using System.Xml;

namespace C1.Shared.Design.C1Gauge
{
	internal class CommonBorder : CommonItem
	{
		#region Constructors

		public CommonBorder()
		{
		}

		#endregion

		#region Methods

		internal override void Load(XmlNode node)
		{
			Name = XmlUtil.Read(node, "name", string.Empty);
			string s = XmlUtil.Read(node, "lineStyle", string.Empty);
			if (s.Length > 0)
				LineStyle = (C1GaugeBorderStyle)Enum.Parse(typeof(C1GaugeBorderStyle), s);
			else
				LineStyle = C1GaugeBorderStyle.Solid;
			// Because the Thickness setter ignores zero, a thickness of 0 in the XML leaves the
			// previous value in place.
			Thickness = XmlUtil.Read(node, "thickness", 0.1d);
			s = XmlUtil.Read(node, "color", string.Empty);
			if (s.Length > 0)
				Color = GaugeUtil.ParseColor(s);
			else
				ResetColor();
		}

		internal override void Save(XmlWriter writer)
		{
			writer.WriteStartElement("commonBorder");
			XmlUtil.Write(writer, "name", Name, string.Empty);
			if (LineStyle != C1GaugeBorderStyle.Solid) writer.WriteAttributeString("lineStyle", LineStyle.ToString());
			XmlUtil.Write(writer, "thickness", Thickness, 0.1d);
			if (ShouldSerializeColor()) writer.WriteAttributeString("color", GaugeUtil.FormatColor(Color));
			writer.WriteEndElement();
		}

		internal override CommonItem CreateInstance()
		{
			return new CommonBorder();
		}

		internal override void CopySettingsFrom(CommonItem cbi)
		{
			CommonBorder sbabs = (CommonBorder)cbi;
			// Fields are copied directly, so no Redraw fires and the zero check is skipped; Name
			// is not copied, and a non-CommonBorder argument fails the cast.
			this._lineStyle = sbabs._lineStyle;
			this._thickness = sbabs._thickness;
			this._color = sbabs._color;
		}

		#endregion

		#region Properties

		private double _thickness = 0.1d;
		private C1GaugeBorderStyle _lineStyle = C1GaugeBorderStyle.Solid;
		private Color _color = Color.Empty;

		[System.ComponentModel.DefaultValue(C1GaugeBorderStyle.Solid)]
		public C1GaugeBorderStyle LineStyle
		{
			get
			{
				return _lineStyle;
			}
			set
			{
				if (_lineStyle != value)
				{
					_lineStyle = value;
					Redraw();
				}
			}
		}

		[System.ComponentModel.DefaultValue(0.1d)]
		public double Thickness
		{
			get
			{
				return _thickness;
			}
			set
			{
				// Zero is rejected, so setting 0 after 0.1 leaves 0.1; negative values are still
				// accepted.
				if (_thickness != value && value != 0)
				{
					_thickness = value;
					Redraw();
				}
			}
		}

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

		protected bool ShouldSerializeColor()
		{
			// An empty color counts as unset: Save leaves the attribute out, and ResetColor
			// restores this state.
			return Color != Color.Empty;
		}

		protected void ResetColor()
		{
			Color = Color.Empty;
		}

		#endregion
	}
}
