using System;
using System.Drawing;
using System.Drawing.Design;
using System.Xml;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Drawing2D;

namespace C1.Shared.Design.C1Gauge
{
#if MEAS_UI
	#region ** CommonShadow
	/// <summary>
	/// Represents a C1Gauge CommonShadow.
	/// </summary>
	internal class CommonShadow : CommonItem
	{
		#region ** Fields

		private double _opacity = double.NaN;
		private double _offsetX = double.NaN;
		private double _offsetY = double.NaN;
		private Color _color = Color.Empty;
		private bool _visible;
		#endregion

		#region ** Serialization

		internal override void Load(XmlNode node)
		{
			Name = XmlUtil.Read(node, "name", string.Empty);
			
			Opacity = XmlUtil.Read(node, "opacity", double.NaN);

			string s = XmlUtil.Read(node, "color", string.Empty);
			if (s.Length > 0) Color = GaugeUtil.ParseColor(s);
			else ResetColor();

			OffsetX = XmlUtil.Read(node, "offsetX", double.NaN);
			OffsetY = XmlUtil.Read(node, "offsetY", double.NaN);

			Visible = XmlUtil.Read(node, "visible", false);
		}

		internal override void Save(XmlWriter writer)
		{
			writer.WriteStartElement("commonShadow");
			XmlUtil.Write(writer, "name", Name, string.Empty);

			XmlUtil.Write(writer, "opacity", Opacity, double.NaN);

			if (ShouldSerializeColor()) writer.WriteAttributeString("color", GaugeUtil.FormatColor(Color));

			XmlUtil.Write(writer, "offsetX", OffsetX, double.NaN);
			XmlUtil.Write(writer, "offsetY", OffsetY, double.NaN);

			XmlUtil.Write(writer, "visible", Visible, false);

			writer.WriteEndElement();
		}

		#endregion

		#region ** ICloneable

		internal override CommonItem CreateInstance()
		{
			return new CommonShadow();
		}

		internal override void CopySettingsFrom(CommonItem cbi)
		{
			CommonShadow cd = (CommonShadow)cbi;
			_opacity = cd._opacity;
			_color = cd._color;
			_offsetX = cd._offsetX;
			_offsetY = cd._offsetY;
			_visible = cd._visible;
		}
		#endregion

		#region ** Properties

		/// <summary>
		/// Gets or sets the opacity of the Shadow.
		/// </summary>
		[TypeConverter(typeof(OpacityWithNaNConverter))]
		[DefaultValue(double.NaN)]
		public double Opacity
		{
			get { return _opacity; }
			set
			{
				if (!_opacity.Equals(value))
				{
					if ((value >= 0 && value <= 1) || double.IsNaN(value))
					{
						_opacity = value;
						Redraw();
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the color of the Shadow.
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
			return (_color != Color.Empty);
		}

		/// <summary>
		/// Removes user-assigned value from the Color property.
		/// </summary>
		protected void ResetColor()
		{
			Color = Color.Empty;
		}

		/// <summary>
		/// Gets or sets the offset on X direction.
		/// </summary>
		[DefaultValue(double.NaN)]
		public double OffsetX
		{
			get { return _offsetX; }
			set
			{
				if (!_offsetX.Equals(value))
				{
					_offsetX = value;
					Redraw();
				}
			}
		}

		/// <summary>
		/// Gets or sets the offset on Y direction.
		/// </summary>
		[DefaultValue(double.NaN)]
		public double OffsetY
		{
			get { return _offsetY; }
			set
			{
				if (!_offsetY.Equals(value))
				{
					_offsetY = value;
					Redraw();
				}
			}
		}

		/// <summary>
		/// Gets or sets the Shadow visibility.
		/// </summary>
		[DefaultValue(false)]
		public bool Visible
		{
			get { return _visible; }
			set
			{
				if (_visible != value)
				{
					_visible = value;
					Redraw();
				}
			}
		}

		#endregion

	}
	#endregion
#endif
}
