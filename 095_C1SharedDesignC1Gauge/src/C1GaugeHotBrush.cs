/*
 * Holds two colors, a hatch style and an opacity for its GaugeContainer, with defaults taken from
 * GaugeConst, and reads and writes them as XML attributes. Each setter compares against the
 * current value. On a real change it repaints the container's host control, but only if the
 * container currently has a HotItem.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace C1.Shared.Design.C1Gauge
{
	internal class C1GaugeHotBrush
	{
		/// <summary>
		/// Must not be null, since Invalidate reads HotItem from it on every change.
		/// </summary>
		private GaugeContainer _owner;
		private Color _color1 = GaugeConst.DefaultHotColor1;
		private Color _color2 = GaugeConst.DefaultHotColor2;
		private C1GaugeHatchStyle _hatchStyle = C1GaugeHatchStyle.Percent50;
		private double _opacity = 0.6;

		internal C1GaugeHotBrush(GaugeContainer owner)
		{
			_owner = owner;
		}

		/// <summary>
		/// Missing attributes restore the defaults that Save leaves out, so loading always resets
		/// all four settings.
		/// </summary>
		internal void Load(XmlNode node)
		{
			string v = XmlUtil.Read(node, "color1", string.Empty);
			if (v.Length > 0)
				Color1 = GaugeUtil.ParseColor(v);
			else
				Color1 = GaugeConst.DefaultHotColor1;

			v = XmlUtil.Read(node, "color2", string.Empty);
			if (v.Length > 0)
				Color2 = GaugeUtil.ParseColor(v);
			else
				Color2 = GaugeConst.DefaultHotColor2;

			v = XmlUtil.Read(node, "hatchStyle", string.Empty);
			if (v.Length > 0)
				HatchStyle = (C1GaugeHatchStyle)Enum.Parse(typeof(C1GaugeHatchStyle), v);
			else
				HatchStyle = C1GaugeHatchStyle.Percent50;

			Opacity = XmlUtil.Read(node, "opacity", 0.6);
		}

		internal void Save(XmlWriter writer, string elementName)
		{
			writer.WriteStartElement(elementName);

			if (Color1 != GaugeConst.DefaultHotColor1)
				writer.WriteAttributeString("color1", GaugeUtil.FormatColor(Color1));
			if (Color2 != GaugeConst.DefaultHotColor2)
				writer.WriteAttributeString("color2", GaugeUtil.FormatColor(Color2));
			if (HatchStyle != C1GaugeHatchStyle.Percent50)
				writer.WriteAttributeString("hatchStyle", HatchStyle.ToString());
			XmlUtil.Write(writer, "opacity", Opacity, 0.6);

			writer.WriteEndElement();
		}

		public Color Color1
		{
			get
			{
				return _color1;
			}
			set
			{
				// Empty is mapped to the default, so Color1 is never Empty and Save never writes
				// an empty color.
				if (value.IsEmpty)
				{
					value = GaugeConst.DefaultHotColor1;
				}
				if (_color1 != value)
				{
					_color1 = value;
					Invalidate();
				}
			}
		}

		protected bool ShouldSerializeColor1()
		{
			return (Color1 != GaugeConst.DefaultHotColor1);
		}

		protected void ResetColor1()
		{
			Color1 = GaugeConst.DefaultHotColor1;
		}

		public Color Color2
		{
			get
			{
				return _color2;
			}
			set
			{
				if (value.IsEmpty)
				{
					value = GaugeConst.DefaultHotColor2;
				}
				if (_color2 != value)
				{
					_color2 = value;
					Invalidate();
				}
			}
		}

		protected bool ShouldSerializeColor2()
		{
			return (Color2 != GaugeConst.DefaultHotColor2);
		}

		protected void ResetColor2()
		{
			Color2 = GaugeConst.DefaultHotColor2;
		}

		[DefaultValue(C1GaugeHatchStyle.Percent50)]
		public C1GaugeHatchStyle HatchStyle
		{
			get
			{
				return _hatchStyle;
			}
			set
			{
				if (_hatchStyle != value)
				{
					_hatchStyle = value;
					Invalidate();
				}
			}
		}

		[TypeConverter(typeof(OpacityConverter))]
		[DefaultValue(0.6)]
		public double Opacity
		{
			get
			{
				return _opacity;
			}
			set
			{
				// Opacity outside 0..1 is ignored and the old value is kept.
				if (_opacity != value && value >= 0.0 && value <= 1.0)
				{
					_opacity = value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Repaints only when a HotItem exists and the host is a Control. Otherwise the change is
		/// just stored.
		/// </summary>
		private void Invalidate()
		{
			if (_owner.HotItem != null)
			{
				Control control = _owner.Host as Control;
				if (control != null)
					control.Invalidate();
			}
		}
	}
}
