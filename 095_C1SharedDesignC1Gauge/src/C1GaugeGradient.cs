/*
 * Describes a gradient for a filling and builds a linear or path gradient brush from two colors
 * the caller supplies. Settings load from and save to XML attributes, and the setters check their
 * input and ask the owner to redraw. A non-empty CommonGradientName makes CreateBrush look up a
 * shared gradient, first in the gauge and then in the container. For the length of that call every
 * getter returns the shared gradient's values. The target rectangle is shifted and scaled, and
 * then Direction picks either a path brush or a linear brush.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Xml;

namespace C1.Shared.Design.C1Gauge
{
	internal class C1GaugeGradient
	{
		private IGaugeBrushOwner _owner;
		private double _centerPointX = 0.5;
		private double _centerPointY = 0.5;
		private double _focus = 0.5;
		private double _focusScaleX = 0.0;
		private double _focusScaleY = 0.0;
		private double _translateX = 0.0;
		private double _translateY = 0.0;
		private double _scaleX = 1.0;
		private double _scaleY = 1.0;
		private string _commonGradientName = string.Empty;
		private C1GaugeGradientDirection _direction = C1GaugeGradientDirection.ForwardDiagonal;
		private C1GaugeGradientFalloff _falloff = C1GaugeGradientFalloff.Plain;
		/// <summary>
		/// Set only during CreateBrush and cleared in its finally block, so outside that call the
		/// getters return the local fields.
		/// </summary>
		private CommonGradient _cg = null;

		[EditorBrowsable(EditorBrowsableState.Never)]
		public C1GaugeGradient()
		{
		}

		internal C1GaugeGradient(IGaugeBrushOwner owner)
		{
			_owner = owner;
		}

		/// <summary>
		/// A missing or empty attribute resets its setting to the same default Save leaves out.
		/// Values pass through the setters, so one that fails a setter's check leaves the previous
		/// value in place.
		/// </summary>
		internal void Load(XmlNode node)
		{
			CommonGradientName = XmlUtil.Read(node, "commonGradientName", string.Empty);

			string v = XmlUtil.Read(node, "direction", string.Empty);
			if (v.Length > 0)
				Direction = (C1GaugeGradientDirection)Enum.Parse(typeof(C1GaugeGradientDirection), v);
			else
				Direction = C1GaugeGradientDirection.ForwardDiagonal;

			v = XmlUtil.Read(node, "falloff", string.Empty);
			if (v.Length > 0)
				Falloff = (C1GaugeGradientFalloff)Enum.Parse(typeof(C1GaugeGradientFalloff), v);
			else
				Falloff = C1GaugeGradientFalloff.Plain;

			CenterPointX = XmlUtil.Read(node, "centerPointX", 0.5);
			CenterPointY = XmlUtil.Read(node, "centerPointY", 0.5);
			Focus = XmlUtil.Read(node, "focus", 0.5);
			FocusScaleX = XmlUtil.Read(node, "focusScaleX", 0.0);
			FocusScaleY = XmlUtil.Read(node, "focusScaleY", 0.0);
			TranslateX = XmlUtil.Read(node, "translateX", 0.0);
			TranslateY = XmlUtil.Read(node, "translateY", 0.0);
			ScaleX = XmlUtil.Read(node, "scaleX", 1.0);
			ScaleY = XmlUtil.Read(node, "scaleY", 1.0);
		}

		internal void Save(XmlWriter writer, string elementName)
		{
			writer.WriteStartElement(elementName);

			XmlUtil.Write(
				writer,
				"commonGradientName",
				CommonGradientName,
				string.Empty);

			if (Direction != C1GaugeGradientDirection.ForwardDiagonal)
				writer.WriteAttributeString("direction", Direction.ToString());

			if (Falloff != C1GaugeGradientFalloff.Plain)
				writer.WriteAttributeString("falloff", Falloff.ToString());

			XmlUtil.Write(writer, "centerPointX", CenterPointX, 0.5);
			XmlUtil.Write(writer, "centerPointY", CenterPointY, 0.5);
			XmlUtil.Write(writer, "focus", Focus, 0.5);
			XmlUtil.Write(writer, "focusScaleX", FocusScaleX, 0.0);
			XmlUtil.Write(writer, "focusScaleY", FocusScaleY, 0.0);
			XmlUtil.Write(writer, "translateX", TranslateX, 0.0);
			XmlUtil.Write(writer, "translateY", TranslateY, 0.0);
			XmlUtil.Write(writer, "scaleX", ScaleX, 1.0);
			XmlUtil.Write(writer, "scaleY", ScaleY, 1.0);

			writer.WriteEndElement();
		}

		/// <summary>
		/// Copies the fields directly, so no validation runs and no Redraw is requested.
		/// </summary>
		internal void CopySettingsFrom(C1GaugeGradient gradient)
		{
			_commonGradientName = gradient._commonGradientName;
			_direction = gradient._direction;
			_falloff = gradient._falloff;
			_centerPointX = gradient._centerPointX;
			_centerPointY = gradient._centerPointY;
			_focus = gradient._focus;
			_focusScaleX = gradient._focusScaleX;
			_focusScaleY = gradient._focusScaleY;
			_translateX = gradient._translateX;
			_translateY = gradient._translateY;
			_scaleX = gradient._scaleX;
			_scaleY = gradient._scaleY;
		}

		[Browsable(false)]
		[DefaultValue("")]
		public string CommonGradientName
		{
			get
			{
				return _commonGradientName;
			}
			set
			{
				if (value == null)
				{
					value = string.Empty;
				}
				if (_commonGradientName != value)
				{
					_commonGradientName = value;
					Redraw();
				}
			}
		}

		[DefaultValue(C1GaugeGradientDirection.ForwardDiagonal)]
		public C1GaugeGradientDirection Direction
		{
			get
			{
				if (_cg != null)
					return _cg.Direction;
				else
					return _direction;
			}
			set
			{
				if (_direction != value)
				{
					_direction = value;
					Redraw();
				}
			}
		}

		[DefaultValue(C1GaugeGradientFalloff.Plain)]
		public C1GaugeGradientFalloff Falloff
		{
			get
			{
				if (_cg != null)
					return _cg.Falloff;
				else
					return _falloff;
			}
			set
			{
				if (_falloff != value)
				{
					_falloff = value;
					Redraw();
				}
			}
		}

		[DefaultValue(0.5)]
		public double CenterPointX
		{
			get
			{
				if (_cg != null)
					return _cg.CenterPointX;
				else
					return _centerPointX;
			}
			set
			{
				// Only NaN is refused. Negative values and values above 1 are accepted, so the
				// center may lie outside the rectangle.
				if (_centerPointX != value && !double.IsNaN(value))
				{
					_centerPointX = value;
					Redraw();
				}
			}
		}

		[DefaultValue(0.5)]
		public double CenterPointY
		{
			get
			{
				if (_cg != null)
					return _cg.CenterPointY;
				else
					return _centerPointY;
			}
			set
			{
				if (_centerPointY != value && !double.IsNaN(value))
				{
					_centerPointY = value;
					Redraw();
				}
			}
		}

		[DefaultValue(0.5)]
		public double Focus
		{
			get
			{
				if (_cg != null)
					return _cg.Focus;
				else
					return _focus;
			}
			set
			{
				// Focus is the position of the blend's peak. It is kept within 0..1, the range the
				// GDI+ blend-shape calls accept, and other values are ignored.
				if (_focus != value && value >= 0.0 && value <= 1.0)
				{
					_focus = value;
					Redraw();
				}
			}
		}

		[DefaultValue(0.0)]
		public double FocusScaleX
		{
			get
			{
				if (_cg != null)
					return _cg.FocusScaleX;
				else
					return _focusScaleX;
			}
			set
			{
				// Kept within 0..1; values outside that range leave the setting unchanged.
				if (_focusScaleX != value && value >= 0.0 && value <= 1.0)
				{
					_focusScaleX = value;
					Redraw();
				}
			}
		}

		[DefaultValue(0.0)]
		public double FocusScaleY
		{
			get
			{
				if (_cg != null)
					return _cg.FocusScaleY;
				else
					return _focusScaleY;
			}
			set
			{
				if (_focusScaleY != value && value >= 0.0 && value <= 1.0)
				{
					_focusScaleY = value;
					Redraw();
				}
			}
		}

		[DefaultValue(0.0)]
		public double TranslateX
		{
			get
			{
				if (_cg != null)
					return _cg.TranslateX;
				else
					return _translateX;
			}
			set
			{
				if (_translateX != value && !double.IsNaN(value))
				{
					_translateX = value;
					Redraw();
				}
			}
		}

		[DefaultValue(0.0)]
		public double TranslateY
		{
			get
			{
				if (_cg != null)
					return _cg.TranslateY;
				else
					return _translateY;
			}
			set
			{
				if (_translateY != value && !double.IsNaN(value))
				{
					_translateY = value;
					Redraw();
				}
			}
		}

		[DefaultValue(1.0)]
		public double ScaleX
		{
			get
			{
				if (_cg != null)
					return _cg.ScaleX;
				else
					return _scaleX;
			}
			set
			{
				// Only positive scales are accepted, so the brush rectangle never collapses to
				// zero or flips.
				if (_scaleX != value && value > 0.0)
				{
					_scaleX = value;
					Redraw();
				}
			}
		}

		[DefaultValue(1.0)]
		public double ScaleY
		{
			get
			{
				if (_cg != null)
					return _cg.ScaleY;
				else
					return _scaleY;
			}
			set
			{
				if (_scaleY != value && value > 0.0)
				{
					_scaleY = value;
					Redraw();
				}
			}
		}

		internal IGaugeElementOwner OwnerInner
		{
			get
			{
				return _owner;
			}
		}

		private void Redraw()
		{
			if (_owner != null)
				_owner.Redraw(true);
		}

		/// <summary>
		/// Builds a new brush that the caller owns, running from c at the start or center to c2 at
		/// the end or edge. The getters are read after _cg is set, so a named common gradient
		/// supplies all the geometry.
		/// </summary>
		internal Brush CreateBrush(RectangleD rect, Color c, Color c2)
		{
			Brush result = null;

			// get common gradient
			_cg = GetCommonGradient();

			// create gradient brush
			try
			{
				RectangleF rc = rect.Inflate(1);
				// The translation is a fraction of the inflated size, and scaling keeps the
				// top-left corner fixed. For example, a 100-wide rectangle at X 0 with TranslateX
				// 0.1 and ScaleX 2 ends up at X 10 with width 200.
				rc.X += (float)TranslateX * rc.Width;
				rc.Y += (float)TranslateY * rc.Height;
				rc.Width *= (float)ScaleX;
				rc.Height *= (float)ScaleY;

				// RadialInner, RadialOuter and CornerRay use a path brush; every other direction
				// uses a linear brush.
				C1GaugeGradientDirection d = Direction;
				if (d == C1GaugeGradientDirection.RadialInner ||
					d == C1GaugeGradientDirection.RadialOuter ||
					d == C1GaugeGradientDirection.CornerRay)
				{
					result = CreatePathGradientBrush(rc, c, c2, d);
				}
				else
				{
					result = CreateLinearGradientBrush(rc, c, c2, d);
				}
			}
			finally
			{
				_cg = null;
			}

			return result;
		}

		private Brush CreatePathGradientBrush(RectangleF rc, Color c, Color c2, C1GaugeGradientDirection direction)
		{
			GraphicsPath path = new GraphicsPath();
			// The center is computed from the translated and scaled rectangle, before any
			// RadialOuter enlargement, so CenterPoint 0.5,0.5 is the middle of that rectangle.
			float xc = (float)CenterPointX * rc.Width + rc.X;
			float yc = (float)CenterPointY * rc.Height + rc.Y;

			if (direction == C1GaugeGradientDirection.RadialOuter)
			{
				// RadialOuter grows the rectangle by a factor of the square root of 2 around its
				// middle, so the ellipse passes through the corners of the unenlarged rectangle.
				// For example, a width of 100 becomes about 141.4 and X moves left by about 20.7.
				float r = (float)(Math.Sqrt(2.0));
				float nw = rc.Width * r;
				rc.X += (rc.Width - nw) * 0.5f;
				rc.Width = nw;
				nw = rc.Height * r;
				rc.Y += (rc.Height - nw) * 0.5f;
				rc.Height = nw;
			}
			if (direction == C1GaugeGradientDirection.CornerRay)
				path.AddRectangle(rc);
			else
				path.AddEllipse(rc);

			PathGradientBrush brush = new PathGradientBrush(path);
			// The path is only needed to construct the brush, so it is disposed straight
			// afterwards.
			path.Dispose();

			brush.CenterColor = c;
			brush.CenterPoint = new PointF(xc, yc);
			// A single surround color puts c2 all the way around the edge of the path.
			brush.SurroundColors = new Color[] { c2 };

			C1GaugeGradientFalloff f = Falloff;
			// Plain falloff keeps the brush's default blend. Triangular and SigmaBell reshape the
			// blend with Focus as the peak position.
			if (f == C1GaugeGradientFalloff.Triangular)
				brush.SetBlendTriangularShape((float)Focus);
			else if (f == C1GaugeGradientFalloff.SigmaBell)
				brush.SetSigmaBellShape((float)Focus);

			// The default FocusScales of 0,0 shrinks the center-color region to a point. A value
			// of 0.5,0.5 instead keeps c solid over a region half the path's size around the
			// center.
			brush.FocusScales = new PointF((float)FocusScaleX, (float)FocusScaleY);

			return brush;
		}

		private Brush CreateLinearGradientBrush(RectangleF rc, Color c, Color c2, C1GaugeGradientDirection direction)
		{
			// Any direction the switch doesn't list keeps BackwardDiagonal.
			LinearGradientMode mode = LinearGradientMode.BackwardDiagonal;
			switch (direction)
			{
				case C1GaugeGradientDirection.ForwardDiagonal:
					mode = LinearGradientMode.ForwardDiagonal;
					break;
				case C1GaugeGradientDirection.Horizontal:
					mode = LinearGradientMode.Horizontal;
					break;
				case C1GaugeGradientDirection.Vertical:
					mode = LinearGradientMode.Vertical;
					break;
			}
			LinearGradientBrush result = new LinearGradientBrush(rc, c, c2, mode);

			// Falloff is applied the same way as for path brushes, using Focus.
			switch (Falloff)
			{
				case C1GaugeGradientFalloff.Triangular:
					result.SetBlendTriangularShape((float)Focus);
					break;
				case C1GaugeGradientFalloff.SigmaBell:
					result.SetSigmaBellShape((float)Focus);
					break;
			}

			return result;
		}

		/// <summary>
		/// The lookup order matches GetCommonFilling: the gauge's collection first, then the
		/// container's. An empty name gives null.
		/// </summary>
		private CommonGradient GetCommonGradient()
		{
			CommonGradient cg = null;
			string cfName = CommonGradientName;
			if (cfName.Length > 0)
			{
				C1GaugeBase gauge = _owner.Gauge;
				if (gauge != null)
					cg = gauge.CommonGradients[cfName];
				if (cg == null)
					cg = _owner.GaugeContainer.CommonGradients[cfName];
			}
			return cg;
		}
	}
}
