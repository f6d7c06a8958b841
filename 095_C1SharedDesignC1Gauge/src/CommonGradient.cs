using System.Drawing;
using System.Drawing.Design;
using System.Xml;
using System.Windows.Forms;
using System.ComponentModel;
using System;

namespace C1.Shared.Design.C1Gauge
{
#if MEAS_UI
	#region ** CommonGradient
    /// <summary>
    /// Represents a C1Gauge CommonGradient.
    /// </summary>
	internal class CommonGradient : CommonItem
    {
		#region ** Fields

		private double _centerPointX = 0.5F;
		private double _centerPointY = 0.5F;
		private double _focus = 0.5F;
		private double _focusScaleX;
		private double _focusScaleY;
		private double _translateX;
		private double _translateY;
		private double _scaleX = 1;
		private double _scaleY = 1;
		private C1GaugeGradientDirection _direction = C1GaugeGradientDirection.ForwardDiagonal;
		private C1GaugeGradientFalloff _falloff = C1GaugeGradientFalloff.Plain;

		#endregion

		#region ** Serialization

		internal override void Load(XmlNode node)
		{
			Name = XmlUtil.Read(node, "name", string.Empty);

			string s = XmlUtil.Read(node, "direction", string.Empty);
			if (s.Length > 0) Direction = (C1GaugeGradientDirection)Enum.Parse(typeof(C1GaugeGradientDirection), s);
			else Direction = C1GaugeGradientDirection.ForwardDiagonal;

			s = XmlUtil.Read(node, "falloff", string.Empty);
			if (s.Length > 0) Falloff = (C1GaugeGradientFalloff)Enum.Parse(typeof(C1GaugeGradientFalloff), s);
			else Falloff = C1GaugeGradientFalloff.Plain;

			CenterPointX = XmlUtil.Read(node, "centerPointX", 0.5);
			CenterPointY = XmlUtil.Read(node, "centerPointY", 0.5);
			Focus = XmlUtil.Read(node, "focus", 0.5);
			FocusScaleX = XmlUtil.Read(node, "focusScaleX", (double)0);
			FocusScaleY = XmlUtil.Read(node, "focusScaleY", (double)0);
			TranslateX = XmlUtil.Read(node, "translateX", (double)0);
			TranslateY = XmlUtil.Read(node, "translateY", (double)0);
			ScaleX = XmlUtil.Read(node, "scaleX", (double)1);
			ScaleY = XmlUtil.Read(node, "scaleY", (double)1);

		}

		internal override void Save(XmlWriter writer)
		{
			writer.WriteStartElement("commonGradient");
			XmlUtil.Write(writer, "name", Name, string.Empty);

			if (Direction != C1GaugeGradientDirection.ForwardDiagonal)
				writer.WriteAttributeString("direction", Direction.ToString());

			if (Falloff != C1GaugeGradientFalloff.Plain)
				writer.WriteAttributeString("falloff", Falloff.ToString());

			XmlUtil.Write(writer, "centerPointX",	CenterPointX,	0.5);
			XmlUtil.Write(writer, "centerPointY",	CenterPointY,	0.5);
			XmlUtil.Write(writer, "focus",			Focus,			0.5);
			XmlUtil.Write(writer, "focusScaleX",	FocusScaleX,	(double)0);
			XmlUtil.Write(writer, "focusScaleY",	FocusScaleY,	(double)0);
			XmlUtil.Write(writer, "translateX",		TranslateX,		(double)0);
			XmlUtil.Write(writer, "translateY",		TranslateY,		(double)0);
			XmlUtil.Write(writer, "scaleX",			ScaleX,			(double)1);
			XmlUtil.Write(writer, "scaleY",			ScaleY,			(double)1);
			writer.WriteEndElement();
		}

		#endregion

		#region ** ICloneable

		internal override CommonItem CreateInstance()
		{
			return new CommonGradient();
		}

		internal override void CopySettingsFrom(CommonItem cbi)
		{
			CommonGradient cg = (CommonGradient)cbi;
			_direction = cg._direction;
			_falloff = cg._falloff;
			_centerPointX = cg._centerPointX;
			_centerPointY = cg._centerPointY;
			_focus = cg._focus;
			_focusScaleX = cg._focusScaleX;
			_focusScaleY = cg._focusScaleY;
			_translateX = cg._translateX;
			_translateY = cg._translateY;
			_scaleX = cg._scaleX;
			_scaleY = cg._scaleY;
		}
		#endregion

		#region ** Properties

		/// <summary>
		/// Gets or sets the gradient direction.
		/// </summary>
		[DefaultValue(C1GaugeGradientDirection.ForwardDiagonal)]
		public C1GaugeGradientDirection Direction
		{
			get { return _direction; }
			set
			{
				if (_direction != value)
				{
					_direction = value;
					Redraw();
				}
			}
		}

		/// <summary>
		/// Gets or sets the gradient falloff.
		/// </summary>
		[DefaultValue(C1GaugeGradientFalloff.Plain)]
		public C1GaugeGradientFalloff Falloff
		{
			get { return _falloff; }
			set
			{
				if (_falloff != value)
				{
					_falloff = value;
					Redraw();
				}
			}
		}

		/// <summary>
		/// Gets or sets the horizontal center point of the gradient brush drawn inside the geometric shape.
		/// </summary>
		[DefaultValue(0.5)]
		public double CenterPointX
		{
			get { return _centerPointX; }
			set
			{
				if (_centerPointX != value && !double.IsNaN(value))
				{
					_centerPointX = value;
					Redraw();
				}
			}
		}

		/// <summary>
		/// Gets or sets the vertical center point of the gradient brush drawn inside the geometric shape.
		/// </summary>
		[DefaultValue(0.5)]
		public double CenterPointY
		{
			get { return _centerPointY; }
			set
			{
				if (_centerPointY != value && !double.IsNaN(value))
				{
					_centerPointY = value;
					Redraw();
				}
			}
		}

		/// <summary>
		/// Gets or sets the relative position (from 0 to 1) at which the Color becomes the Color2.
		/// </summary>
		[DefaultValue(0.5)]
		public double Focus
		{
			get { return _focus; }
			set
			{
				if (_focus != value && value >= 0 && value <= 1)
				{
					_focus = value;
					Redraw();
				}
			}
		}

		/// <summary>
		/// Gets or sets the horizontal focus scale.
		/// </summary>
		[DefaultValue(0d)]
		public double FocusScaleX
		{
			get { return _focusScaleX; }
			set
			{
				if (_focusScaleX != value && value >= 0 && value <= 1)
				{
					_focusScaleX = value;
					Redraw();
				}
			}
		}

		/// <summary>
		/// Gets or sets the vertical focus scale.
		/// </summary>
		[DefaultValue(0d)]
		public double FocusScaleY
		{
			get { return _focusScaleY; }
			set
			{
				if (_focusScaleY != value && value >= 0 && value <= 1)
				{
					_focusScaleY = value;
					Redraw();
				}
			}
		}

		/// <summary>
		/// Gets or sets the translation value of the brush in horizontal direction.
		/// </summary>
		[DefaultValue(0d)]
		public double TranslateX
		{
			get { return _translateX; }
			set
			{
				if (_translateX != value && !double.IsNaN(value))
				{
					_translateX = value;
					Redraw();
				}
			}
		}

		/// <summary>
		/// Gets or sets the translation value of the brush in vertical direction.
		/// </summary>
		[DefaultValue(0d)]
		public double TranslateY
		{
			get { return _translateY; }
			set
			{
				if (_translateY != value && !double.IsNaN(value))
				{
					_translateY = value;
					Redraw();
				}
			}
		}

		/// <summary>
		/// Gets or sets the scale value of the brush in horizontal direction.
		/// </summary>
		[DefaultValue(1d)]
		public double ScaleX
		{
			get { return _scaleX; }
			set
			{
				if (_scaleX != value && value > 0)
				{
					_scaleX = value;
					Redraw();
				}
			}
		}

		/// <summary>
		/// Gets or sets the scale value of the brush in vertical direction.
		/// </summary>
		[DefaultValue(1d)]
		public double ScaleY
		{
			get { return _scaleY; }
			set
			{
				if (_scaleY != value && value > 0)
				{
					_scaleY = value;
					Redraw();
				}
			}
		}
		#endregion

	}
	#endregion
#endif
}
