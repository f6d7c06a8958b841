// Written from its callers (no Windows Forms part holds it): the outline of a pointer or a tick mark,
// given by a start and an end cap (width, radius, angle) and an optional swell near each cap, the same
// settings as its template CommonShape. BuildPath turns it into a GraphicsPath lying along the negative
// Y axis from -offset to -(offset + length), which the gauges rotate into place.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Xml;
using C1.Win.C1Gauge.Localization;

namespace C1.Win.C1Gauge
{
	/// <summary>
	/// Represents the custom shape of a pointer or a mark.
	/// </summary>
	[TypeConverter(typeof(CustomShapeExpandableConverter))]
	public class C1GaugeCustomShape
	{
		private IGaugeNode _owner;
		private string _commonShapeName = string.Empty;
		private readonly CommonShape _shape = new CommonShape();

		/// <summary>
		/// Initializes a new instance of the <see cref="C1GaugeCustomShape"/> class.
		/// </summary>
		public C1GaugeCustomShape()
		{
		}

		internal C1GaugeCustomShape(IGaugeNode owner)
		{
			_owner = owner;
		}

		internal IGaugeNode OwnerInner
		{
			get { return _owner; }
			set { _owner = value; }
		}

		private void NotifyOwner()
		{
			IToggleable toggle = _owner as IToggleable;
			if (toggle != null)
			{
				// editing the outline makes it the owner's shape
				toggle.SetActive(true);
			}
			if (_owner != null)
			{
				_owner.NotifyOwner();
			}
		}

		#region settings

		/// <summary>
		/// Gets or sets the name of the CommonShape template whose settings this shape takes.
		/// </summary>
		[DefaultValue("")]
		[C1Category("Shape")]
		public string CommonShapeName
		{
			get { return _commonShapeName; }
			set
			{
				value = value ?? string.Empty;
				if (_commonShapeName != value)
				{
					_commonShapeName = value;
					NotifyOwner();
				}
			}
		}

		[DefaultValue(true), C1Category("Shape")]
		public bool ScaleStartRadius
		{
			get { return _shape.ScaleStartRadius; }
			set { _shape.ScaleStartRadius = value; NotifyOwner(); }
		}

		[DefaultValue(true), C1Category("Shape")]
		public bool ScaleEndRadius
		{
			get { return _shape.ScaleEndRadius; }
			set { _shape.ScaleEndRadius = value; NotifyOwner(); }
		}

		[DefaultValue(0.0), C1Category("Shape")]
		public double StartAngle
		{
			get { return _shape.StartAngle; }
			set { _shape.StartAngle = value; NotifyOwner(); }
		}

		[DefaultValue(0.0), C1Category("Shape")]
		public double StartRadius
		{
			get { return _shape.StartRadius; }
			set { _shape.StartRadius = value; NotifyOwner(); }
		}

		[DefaultValue(5.0), C1Category("Shape")]
		public double StartWidth
		{
			get { return _shape.StartWidth; }
			set { _shape.StartWidth = value; NotifyOwner(); }
		}

		[DefaultValue(0.0), C1Category("Shape")]
		public double EndAngle
		{
			get { return _shape.EndAngle; }
			set { _shape.EndAngle = value; NotifyOwner(); }
		}

		[DefaultValue(0.0), C1Category("Shape")]
		public double EndRadius
		{
			get { return _shape.EndRadius; }
			set { _shape.EndRadius = value; NotifyOwner(); }
		}

		[DefaultValue(5.0), C1Category("Shape")]
		public double EndWidth
		{
			get { return _shape.EndWidth; }
			set { _shape.EndWidth = value; NotifyOwner(); }
		}

		[DefaultValue(0.0), C1Category("Shape")]
		public double StartSwellAngle
		{
			get { return _shape.StartSwellAngle; }
			set { _shape.StartSwellAngle = value; NotifyOwner(); }
		}

		[DefaultValue(0.0), C1Category("Shape")]
		public double StartSwellLength
		{
			get { return _shape.StartSwellLength; }
			set { _shape.StartSwellLength = value; NotifyOwner(); }
		}

		[DefaultValue(0.0), C1Category("Shape")]
		public double StartSwellWidth
		{
			get { return _shape.StartSwellWidth; }
			set { _shape.StartSwellWidth = value; NotifyOwner(); }
		}

		[DefaultValue(0.0), C1Category("Shape")]
		public double EndSwellAngle
		{
			get { return _shape.EndSwellAngle; }
			set { _shape.EndSwellAngle = value; NotifyOwner(); }
		}

		[DefaultValue(0.0), C1Category("Shape")]
		public double EndSwellLength
		{
			get { return _shape.EndSwellLength; }
			set { _shape.EndSwellLength = value; NotifyOwner(); }
		}

		[DefaultValue(0.0), C1Category("Shape")]
		public double EndSwellWidth
		{
			get { return _shape.EndSwellWidth; }
			set { _shape.EndSwellWidth = value; NotifyOwner(); }
		}

		/// <summary>
		/// Gets or sets the larger of the two cap widths; setting it scales both.
		/// </summary>
		internal double MaxWidth
		{
			get { return Math.Max(_shape.StartWidth, _shape.EndWidth); }
			set
			{
				double max = MaxWidth;
				if (max > 0 && value >= 0 && max != value)
				{
					double k = value / max;
					_shape.StartWidth *= k;
					_shape.EndWidth *= k;
					_shape.StartRadius = ScaleRadius(_shape.StartRadius, k);
					_shape.EndRadius = ScaleRadius(_shape.EndRadius, k);
					if (_owner != null)
					{
						_owner.NotifyOwner();
					}
				}
			}
		}

		private static double ScaleRadius(double r, double k)
		{
			return r * k;
		}

		#endregion

		#region predefined shapes

		/// <summary>
		/// Restores the default outline (a 5 wide bar with square caps) without notifying the owner.
		/// </summary>
		internal void ResetToDefaults()
		{
			_shape.CopySettingsFrom(new CommonShape());
			_commonShapeName = string.Empty;
		}

		/// <summary>
		/// Sets the outline of a predefined mark shape, keeping its width, without notifying the owner.
		/// </summary>
		internal void ApplyMarkShape(C1GaugeMarkShape markShape)
		{
			double w = MaxWidth;
			if (w <= 0)
			{
				w = 5.0;
			}
			ResetToDefaults();
			_shape.StartWidth = w;
			_shape.EndWidth = w;
			switch (markShape)
			{
				case C1GaugeMarkShape.Round:
					_shape.StartRadius = w * 0.5;
					_shape.EndRadius = w * 0.5;
					break;
				case C1GaugeMarkShape.Triangle:
					_shape.EndWidth = 0.0;
					break;
			}
		}

		#endregion

		#region geometry

		private CommonShape Settings()
		{
			if (_commonShapeName.Length > 0 && _owner != null)
			{
				C1GaugeBase gauge = _owner.NotifyOwner();
				CommonShape common = null;
				if (gauge != null)
				{
					common = gauge.CommonShapes[_commonShapeName];
				}
				if (common == null)
				{
					GaugeContainer2 host = _owner.GetHost();
					if (host != null)
					{
						common = host.CommonShapes()[_commonShapeName];
					}
				}
				if (common != null)
				{
					return common;
				}
			}
			return _shape;
		}

		/// <summary>
		/// Builds the outline along the negative Y axis, from -offset to -(offset + length), with the
		/// widths and radii multiplied by scale; bounds receives the outline's bounding rectangle.
		/// </summary>
		internal GraphicsPath BuildPath(GaugeRect bounds, double offset, double length, double scale)
		{
			CommonShape s = Settings();
			double y0 = -offset;
			double y1 = -(offset + length);
			double w0 = s.StartWidth * scale * 0.5;
			double w1 = s.EndWidth * scale * 0.5;
			double r0 = s.ScaleStartRadius ? s.StartRadius * scale : s.StartRadius;
			double r1 = s.ScaleEndRadius ? s.EndRadius * scale : s.EndRadius;
			// a cap's angle slants its edge: the right corner moves along the shape by w * tan(angle)
			double t0 = w0 * Math.Tan(s.StartAngle * Math.PI / 180.0);
			double t1 = w1 * Math.Tan(s.EndAngle * Math.PI / 180.0);

			bool flip = false;
			IToggleable toggle = _owner as IToggleable;
			if (toggle != null)
			{
				flip = toggle.GetFlipShape();
			}

			GraphicsPath path = new GraphicsPath();
			// right side, start to end, through the swells
			AddCap(path, -w0, y0 + t0, w0, y0 - t0, r0, 1.0);
			if (s.StartSwellWidth > 0)
			{
				path.AddLine(Pt(w0, y0 - t0), Pt(s.StartSwellWidth * scale * 0.5, y0 - s.StartSwellLength * scale));
			}
			if (s.EndSwellWidth > 0)
			{
				path.AddLine(path.GetLastPoint(), Pt(s.EndSwellWidth * scale * 0.5, y1 + s.EndSwellLength * scale));
			}
			AddCap(path, w1, y1 - t1, -w1, y1 + t1, r1, -1.0);
			if (s.EndSwellWidth > 0)
			{
				path.AddLine(path.GetLastPoint(), Pt(-s.EndSwellWidth * scale * 0.5, y1 + s.EndSwellLength * scale));
			}
			if (s.StartSwellWidth > 0)
			{
				path.AddLine(path.GetLastPoint(), Pt(-s.StartSwellWidth * scale * 0.5, y0 - s.StartSwellLength * scale));
			}
			path.CloseFigure();

			if (flip)
			{
				using (Matrix m = new Matrix(-1, 0, 0, 1, 0, 0))
				{
					path.Transform(m);
				}
			}

			if (bounds != null)
			{
				RectangleF r = path.GetBounds();
				bounds.x = r.X;
				bounds.y = r.Y;
				bounds.width = r.Width;
				bounds.height = r.Height;
			}
			return path;
		}

		// a cap from (xa, ya) to (xb, yb); a radius bulges it away from the shape's body
		private static void AddCap(GraphicsPath path, double xa, double ya, double xb, double yb, double radius, double dir)
		{
			if (radius > 0)
			{
				float bulge = (float)(radius * 4.0 / 3.0);
				PointF a = Pt(xa, ya);
				PointF b = Pt(xb, yb);
				path.AddBezier(a, new PointF(a.X, a.Y + (float)dir * bulge), new PointF(b.X, b.Y + (float)dir * bulge), b);
			}
			else
			{
				path.AddLine(Pt(xa, ya), Pt(xb, yb));
			}
		}

		private static PointF Pt(double x, double y)
		{
			return new PointF((float)x, (float)y);
		}

		#endregion

		#region copy and XML

		internal void CopyFrom(C1GaugeCustomShape source)
		{
			_shape.CopySettingsFrom(source._shape);
			_commonShapeName = source._commonShapeName;
		}

		internal void LoadXml(XmlNode node)
		{
			_shape.Load(node);
			_commonShapeName = GaugeXmlHelper.ReadStringAttribute(node, "commonShapeName", string.Empty);
		}

		internal void SaveXml(XmlWriter writer, string elementName)
		{
			writer.WriteStartElement(elementName);
			GaugeXmlHelper.WriteStringAttribute(writer, "commonShapeName", _commonShapeName, string.Empty);
			GaugeXmlHelper.WriteBoolAttribute(writer, "scaleStartRadius", ScaleStartRadius, true);
			GaugeXmlHelper.WriteBoolAttribute(writer, "scaleEndRadius", ScaleEndRadius, true);
			GaugeXmlHelper.WriteDoubleAttribute(writer, "startAngle", StartAngle, 0d);
			GaugeXmlHelper.WriteDoubleAttribute(writer, "startRadius", StartRadius, 0d);
			GaugeXmlHelper.WriteDoubleAttribute(writer, "startWidth", StartWidth, 5d);
			GaugeXmlHelper.WriteDoubleAttribute(writer, "endAngle", EndAngle, 0d);
			GaugeXmlHelper.WriteDoubleAttribute(writer, "endRadius", EndRadius, 0d);
			GaugeXmlHelper.WriteDoubleAttribute(writer, "endWidth", EndWidth, 5d);
			GaugeXmlHelper.WriteDoubleAttribute(writer, "startSwellAngle", StartSwellAngle, 0d);
			GaugeXmlHelper.WriteDoubleAttribute(writer, "startSwellLength", StartSwellLength, 0d);
			GaugeXmlHelper.WriteDoubleAttribute(writer, "startSwellWidth", StartSwellWidth, 0d);
			GaugeXmlHelper.WriteDoubleAttribute(writer, "endSwellAngle", EndSwellAngle, 0d);
			GaugeXmlHelper.WriteDoubleAttribute(writer, "endSwellLength", EndSwellLength, 0d);
			GaugeXmlHelper.WriteDoubleAttribute(writer, "endSwellWidth", EndSwellWidth, 0d);
			writer.WriteEndElement();
		}

		#endregion
	}
}
