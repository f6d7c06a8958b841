/*
 * Describes a gradient fill and builds the matching GDI+ brush from a target rectangle and two
 * colors supplied by the caller. Settings live in local fields, are persisted as XML attributes
 * with defaults left out, and can be copied field by field. When CommonGradientName names a shared
 * gradient, CreateBrush looks it up once, and until its finally block clears it every other
 * property getter reads from that shared gradient. CreateBrush shifts and scales the rectangle,
 * then passes it to CreateRadialBrush for the radial and corner-ray directions or to
 * CreateLinearBrush for the rest.
 */
using System;
using System.Xml;
using System.ComponentModel;
using Drawing = System.Drawing;
using Drawing2D = System.Drawing.Drawing2D;
using C1.Win.C1Gauge.Localization;

namespace C1.Win.C1Gauge
{
	/// <summary>
	/// Declaratively describes a gradient brush.
	/// </summary>
	public class C1GaugeGradient
	{
		/// <summary>
		/// The center coordinates are fractions of the brush rectangle, so 0.5, 0.5 is its middle.
		/// </summary>
		double centerPointX = 0.5;
		double centerPointY = 0.5;
		/// <summary>
		/// The blend peak position passed to the triangular or sigma-bell falloff; it is ignored
		/// for Plain.
		/// </summary>
		double focus = 0.5;
		/// <summary>
		/// Both focus scales default to 0, so a radial brush's start color is concentrated at one
		/// point.
		/// </summary>
		double focusScaleX;
		double focusScaleY;
		/// <summary>
		/// Translations are fractions of the rectangle's size. The scales below multiply that size
		/// and default to 1.
		/// </summary>
		double translateX;
		double translateY;
		double scaleX = 1.0;
		double scaleY = 1.0;
		string commonGradientName = String.Empty;
		C1GaugeGradientDirection direction = C1GaugeGradientDirection.ForwardDiagonal;
		C1GaugeGradientFalloff falloff = C1GaugeGradientFalloff.Plain;
		/// <summary>
		/// Non-null only inside CreateBrush. While it is set, every property getter except
		/// CommonGradientName returns the shared gradient's value.
		/// </summary>
		CommonGradient commonGradient;
		IFillProvider owner;

		/// <summary>
		/// Constructor.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public C1GaugeGradient()
		{
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="owner">Owner item.</param>
		internal C1GaugeGradient(IFillProvider owner)
		{
			// Stored so that changes can notify the owner and lookups can reach its gauge and
			// host.
			this.owner = owner;
		}

		/// <summary>
		/// Every property is assigned, so a missing attribute restores the default instead of
		/// keeping the current value. Enum.Parse throws on an unknown direction or falloff name.
		/// Values pass through the setters, so a rejected value, such as a focus above 1 or a
		/// non-positive scale, leaves the previous value in place and does not raise Changed.
		/// </summary>
		internal void LoadFromXml(XmlNode root)
		{
			// See SaveToXml method.
			this.CommonGradientName = GaugeXmlHelper.ReadStringAttribute(root, "commonGradientName", string.Empty);

			string dir = GaugeXmlHelper.ReadStringAttribute(root, "direction", string.Empty);
			if (dir.Length > 0)
			{
				this.Direction = (C1GaugeGradientDirection)Enum.Parse(typeof(C1GaugeGradientDirection), dir);
			}
			else
			{
				this.Direction = C1GaugeGradientDirection.ForwardDiagonal;
			}

			string fall = GaugeXmlHelper.ReadStringAttribute(root, "falloff", string.Empty);
			if (fall.Length > 0)
			{
				this.Falloff = (C1GaugeGradientFalloff)Enum.Parse(typeof(C1GaugeGradientFalloff), fall);
			}
			else
			{
				this.Falloff = C1GaugeGradientFalloff.Plain;
			} 

			this.CenterPointX = GaugeXmlHelper.ReadDoubleAttribute(root, "centerPointX", 0.5);
			this.CenterPointY = GaugeXmlHelper.ReadDoubleAttribute(root, "centerPointY", 0.5);
			
			this.Focus = GaugeXmlHelper.ReadDoubleAttribute(root, "focus", 0.5);
			this.FocusScaleX = GaugeXmlHelper.ReadDoubleAttribute(root, "focusScaleX", 0.0);
			this.FocusScaleY = GaugeXmlHelper.ReadDoubleAttribute(root, "focusScaleY", 0.0);

			this.TranslateX = GaugeXmlHelper.ReadDoubleAttribute(root, "translateX", 0.0);
			this.TranslateY = GaugeXmlHelper.ReadDoubleAttribute(root, "translateY", 0.0);
			this.ScaleX = GaugeXmlHelper.ReadDoubleAttribute(root, "scaleX", 1.0);
			this.ScaleY = GaugeXmlHelper.ReadDoubleAttribute(root, "scaleY", 1.0);
		}

		/// <summary>
		/// Omits every value equal to its default; LoadFromXml restores those defaults when an
		/// attribute is absent. Values are read through the getters, which outside CreateBrush
		/// return the local fields.
		/// </summary>
		internal void SaveToXml(XmlWriter writer, string tagName)
		{
			writer.WriteStartElement(tagName);
			GaugeXmlHelper.WriteStringAttribute(writer, "commonGradientName", this.CommonGradientName, string.Empty);

			if (this.Direction != C1GaugeGradientDirection.ForwardDiagonal)
			{
				writer.WriteAttributeString("direction", this.Direction.ToString());
			}
			if (this.Falloff != C1GaugeGradientFalloff.Plain)
			{
				writer.WriteAttributeString("falloff", this.Falloff.ToString());
			} 
			GaugeXmlHelper.WriteDoubleAttribute(writer, "centerPointX", this.CenterPointX, 0.5);
			GaugeXmlHelper.WriteDoubleAttribute(writer, "centerPointY", this.CenterPointY, 0.5);
			
			GaugeXmlHelper.WriteDoubleAttribute(writer, "focus", this.Focus, 0.5);
			GaugeXmlHelper.WriteDoubleAttribute(writer, "focusScaleX", this.FocusScaleX, 0.0);
			GaugeXmlHelper.WriteDoubleAttribute(writer, "focusScaleY", this.FocusScaleY, 0.0);

			GaugeXmlHelper.WriteDoubleAttribute(writer, "translateX", this.TranslateX, 0.0);
			GaugeXmlHelper.WriteDoubleAttribute(writer, "translateY", this.TranslateY, 0.0);
			GaugeXmlHelper.WriteDoubleAttribute(writer, "scaleX", this.ScaleX, 1.0);
			GaugeXmlHelper.WriteDoubleAttribute(writer, "scaleY", this.ScaleY, 1.0);

			writer.WriteEndElement();
		}

		/// <summary>
		/// A direct field copy: no Changed call is made, and this instance keeps its own owner and
		/// shared-gradient cache.
		/// </summary>
		internal void CopyFrom(C1GaugeGradient other)
		{
			this.commonGradientName = other.commonGradientName;
			this.direction = other.direction;
			this.falloff = other.falloff;

			this.centerPointX = other.centerPointX;
			this.centerPointY = other.centerPointY;
			this.focus = other.focus;

			this.focusScaleX = other.focusScaleX;
			this.focusScaleY = other.focusScaleY;

			this.translateX = other.translateX;
			this.translateY = other.translateY;
			this.scaleX = other.scaleX;
			this.scaleY = other.scaleY;
		}

		/// <summary>
		/// Indicates the name of a gradient from C1GaugeGradientCollection.
		/// </summary>
		[Browsable(false), DefaultValue("")]
		public string CommonGradientName
		{
			get
			{
				return this.commonGradientName;
			}
			set
			{
				// Null is stored as empty, which means no shared gradient.
				if (value == null)
				{
					value = string.Empty;
				}
				if (this.commonGradientName != value)
				{
					this.commonGradientName = value;
					this.Changed();
				}
			}
		}

		/// <summary>
		/// Specifies the direction of a gradient brush.
		/// </summary>
		[C1Description("C1GaugeGradient.Direction", "Specifies the direction of a gradient brush.")]
		[DefaultValue(C1GaugeGradientDirection.ForwardDiagonal)]
		public C1GaugeGradientDirection Direction
		{
			get
			{
				// Outside CreateBrush this is always null, so the local field is returned; every
				// following getter follows the same pattern.
				if (this.commonGradient == null)
				{
					return this.direction;
				}
				return this.commonGradient.Direction;
			}
			set
			{
				// The setter always writes the local field, even when a shared gradient is named;
				// the shared one still takes precedence while a brush is built.
				if (this.direction != value)
				{
					this.direction = value;
					this.Changed();
				}
			}
		}

		/// <summary>
		/// Specifies the type of a gradient falloff.
		/// </summary>
		[C1Description("C1GaugeGradient.Falloff", "Specifies the type of a gradient falloff.")]
		[DefaultValue(C1GaugeGradientFalloff.Plain)]
		public C1GaugeGradientFalloff Falloff
		{
			get
			{
				if (this.commonGradient == null)
				{
					return this.falloff;
				}
				return this.commonGradient.Falloff;
			}
			set
			{
				if (this.falloff != value)
				{
					this.falloff = value;
					this.Changed();
				}
			}
		}

		/// <summary>
		/// Fraction-based X coordinate of the radial gradient center.
		/// </summary>
		[C1Description("C1GaugeGradient.CenterPointX", "Fraction-based X coordinate of the radial gradient center.")]
		[DefaultValue(0.5)]
		public double CenterPointX
		{
			get
			{
				if (this.commonGradient == null)
				{
					return this.centerPointX;
				}
				return this.commonGradient.CenterPointX;
			}
			set
			{
				// Only NaN is rejected. Values outside 0–1 are accepted and place the center
				// outside the rectangle.
				if (this.centerPointX != value && !double.IsNaN(value))
				{
					this.centerPointX = value;
					this.Changed();
				}
			}
		}

		/// <summary>
		/// Fraction-based Y coordinate of the radial gradient center.
		/// </summary>
		[C1Description("C1GaugeGradient.CenterPointY", "Fraction-based Y coordinate of the radial gradient center.")]
		[DefaultValue(0.5)]
		public double CenterPointY
		{
			get
			{
				if (this.commonGradient == null)
				{
					return this.centerPointY;
				}
				return this.commonGradient.CenterPointY;
			}
			set
			{
				// Same NaN-only check as CenterPointX.
				if (this.centerPointY != value && !double.IsNaN(value))
				{
					this.centerPointY = value;
					this.Changed();
				}
			}
		}

		/// <summary>
		/// A value from 0 through 1 that specifies the point where the gradient is composed of only the ending color.
		/// </summary>
		[C1Description("C1GaugeGradient.Focus", "A value from 0 through 1 that specifies the point where the gradient is composed of only the ending color.")]
		[DefaultValue(0.5)]
		public double Focus
		{
			get
			{
				if (this.commonGradient == null)
				{
					return this.focus;
				}
				return this.commonGradient.Focus;
			}
			set
			{
				// Values outside 0.0 through 1.0, and NaN, are ignored without error.
				if (this.focus != value && value >= 0.0 && value <= 1.0)
				{
					this.focus = value;
					this.Changed();
				}
			}
		}

		/// <summary>
		/// Specifies the focus point X coordinate (between 0 and 1) for the radial gradient falloff.
		/// </summary>
		[C1Description("C1GaugeGradient.FocusScaleX", "Specifies the focus point X coordinate (between 0 and 1) for the radial gradient falloff.")]
		[DefaultValue(0.0)]
		public double FocusScaleX
		{
			get
			{
				if (this.commonGradient == null)
				{
					return this.focusScaleX;
				}
				return this.commonGradient.FocusScaleX;
			}
			set
			{
				// Same 0–1 range check as Focus.
				if (this.focusScaleX != value && value >= 0.0 && value <= 1.0)
				{
					this.focusScaleX = value;
					this.Changed();
				}
			}
		}

		/// <summary>
		/// Specifies the focus point Y coordinate (between 0 and 1) for the radial gradient falloff.
		/// </summary>
		[C1Description("C1GaugeGradient.FocusScaleY", "Specifies the focus point Y coordinate (between 0 and 1) for the radial gradient falloff.")]
		[DefaultValue(0.0)]
		public double FocusScaleY
		{
			get
			{
				if (this.commonGradient == null)
				{
					return this.focusScaleY;
				}
				return this.commonGradient.FocusScaleY;
			}
			set
			{
				// Same 0–1 range check as Focus.
				if (this.focusScaleY != value && value >= 0.0 && value <= 1.0)
				{
					this.focusScaleY = value;
					this.Changed();
				}
			}
		}

		/// <summary>
		/// Moves the gradient area by the specified relative amount along the X-axis (before scaling).
		/// </summary>
		[C1Description("C1GaugeGradient.TranslateX", "Moves the gradient area by the specified relative amount along the X-axis (before scaling).")]
		[DefaultValue(0.0)]
		public double TranslateX
		{
			get
			{
				if (this.commonGradient == null)
				{
					return this.translateX;
				}
				return this.commonGradient.TranslateX;
			}
			set
			{
				// Any value except NaN is accepted, including negative values and infinities.
				if (this.translateX != value && !double.IsNaN(value))
				{
					this.translateX = value;
					this.Changed();
				}
			}
		}

		/// <summary>
		/// Moves the gradient area by the specified relative amount along the Y-axis (before scaling).
		/// </summary>
		[C1Description("C1GaugeGradient.TranslateY", "Moves the gradient area by the specified relative amount along the Y-axis (before scaling).")]
		[DefaultValue(0.0)]
		public double TranslateY
		{
			get
			{
				if (this.commonGradient == null)
				{
					return this.translateY;
				}
				return this.commonGradient.TranslateY;
			}
			set
			{
				// Same NaN-only check as TranslateX.
				if (this.translateY != value && !double.IsNaN(value))
				{
					this.translateY = value;
					this.Changed();
				}
			}
		}

		/// <summary>
		/// Scales the width of the gradient area by the specified amount (after translation).
		/// </summary>
		[C1Description("C1GaugeGradient.ScaleX", "Scales the width of the gradient area by the specified amount (after translation).")]
		[DefaultValue(1.0)]
		public double ScaleX
		{
			get
			{
				if (this.commonGradient == null)
				{
					return this.scaleX;
				}
				return this.commonGradient.ScaleX;
			}
			set
			{
				// Zero and negative values are ignored, and so is NaN because NaN > 0 is false.
				// This keeps scaling from collapsing or flipping the brush rectangle.
				if (this.scaleX != value && value > 0)
				{
					this.scaleX = value;
					this.Changed();
				}
			}
		}

		/// <summary>
		/// Scales the height of the gradient area by the specified amount (after translation).
		/// </summary>
		[C1Description("C1GaugeGradient.ScaleY", "Scales the height of the gradient area by the specified amount (after translation).")]
		[DefaultValue(1.0)]
		public double ScaleY
		{
			get
			{
				if (this.commonGradient == null)
				{
					return this.scaleY;
				}
				return this.commonGradient.ScaleY;
			}
			set
			{
				// Same positive-only check as ScaleX.
				if (this.scaleY != value && value > 0)
				{
					this.scaleY = value;
					this.Changed();
				}
			}
		}

		internal IGaugeNode OwnerInner
		{
			get
			{
				return this.owner;
			}
		}

		/// <summary>
		/// Called only when a setter actually changes a stored value; does nothing when there is no
		/// owner.
		/// </summary>
		void Changed()
		{
			if (this.owner != null)
			{
				this.owner.SetVisible(true);
			}
		}

		/// <summary>
		/// The coordinates are used without a null check, so callers must pass a rectangle;
		/// C1GaugeFilling calls this only when both sides exceed 1. The shared gradient, if any, is
		/// resolved first so that all reads below use it. Each call returns a new brush, and this
		/// object keeps no reference to it.
		/// </summary>
		internal Drawing.Brush CreateBrush(GaugeRect coordinates, Drawing.Color startColor, Drawing.Color endColor)
		{
			Drawing.Brush brush = null;

			this.commonGradient = this.GetCommonGradient();
			try
			{
				// Create brush rectangle
				Drawing.RectangleF bounds = coordinates.InflateToRectangleF(1);
				// Translation uses the unscaled size. Example: with width 100, TranslateX 0.1 and
				// ScaleX 2, X moves right by 10 and the width then becomes 200. X is not adjusted
				// by the scale, so the rectangle grows to the right and downward.
				bounds.X += (float)this.TranslateX * bounds.Width;
				bounds.Y += (float)this.TranslateY * bounds.Height;
				bounds.Width *= (float)this.ScaleX;
				bounds.Height *= (float)this.ScaleY;

				// Create the brush
				C1GaugeGradientDirection gmode = this.Direction;
				// These three directions are built as path-gradient brushes; every other direction
				// goes to CreateLinearBrush.
				if (gmode == C1GaugeGradientDirection.RadialInner ||
					gmode == C1GaugeGradientDirection.RadialOuter ||
					gmode == C1GaugeGradientDirection.CornerRay)
				{
					brush = this.CreateRadialBrush(bounds, startColor, endColor, gmode);
				}
				else
				{
					brush = this.CreateLinearBrush(bounds, startColor, endColor, gmode);
				}
			} 
			finally
			{
				// Cleared even if brush creation throws, so the getters fall back to local values
				// afterwards.
				this.commonGradient = null;
			}
			return brush;
		}

		private Drawing.Brush CreateRadialBrush(Drawing.RectangleF bounds,
			Drawing.Color startColor, Drawing.Color endColor, C1GaugeGradientDirection dir)
		{
			// Create a gradient shape
			Drawing2D.GraphicsPath gp = new Drawing2D.GraphicsPath();
			// The center is computed from the translated and scaled rectangle before the
			// RadialOuter enlargement below, so both radial directions share the same center.
			float cx = ((float)this.CenterPointX * bounds.Width) + bounds.X;
			float cy = ((float)this.CenterPointY * bounds.Height) + bounds.Y;

			if (dir == C1GaugeGradientDirection.RadialOuter)
			{
				// Grows each side by a factor of √2 around the rectangle's center, so the ellipse
				// passes through the original rectangle's corners and the end color reaches them.
				// Example: a width of 100 becomes about 141.42, and X moves left by about 20.71.
				float sqrt2 = (float)Math.Sqrt(2);
				float len = bounds.Width * sqrt2;
				bounds.X += (bounds.Width - len) / 2;
				bounds.Width = len;
				len = bounds.Height * sqrt2;
				bounds.Y += (bounds.Height - len) / 2;
				bounds.Height = len;
			}
			if (dir == C1GaugeGradientDirection.CornerRay)
			{
				// CornerRay uses the rectangle itself as the path, so the end color lies along its
				// edges and corners.
				gp.AddRectangle(bounds);
			}
			else
			{
				gp.AddEllipse(bounds);
			}

			// Create the brush
			Drawing2D.PathGradientBrush brush = new Drawing2D.PathGradientBrush(gp);
			// The path is disposed right after the brush is built from it.
			gp.Dispose();

			brush.CenterColor = startColor;
			brush.CenterPoint = new Drawing.PointF(cx, cy);
			// A single surround color is used for every point of the path.
			brush.SurroundColors = new Drawing.Color[] { endColor };

			C1GaugeGradientFalloff fallOff = this.Falloff;
			// Plain leaves the brush's default blend; the other two falloffs reshape the blend,
			// using Focus as the peak position.
			if (fallOff == C1GaugeGradientFalloff.Triangular)
			{
				brush.SetBlendTriangularShape((float)this.Focus);
			}
			else if (fallOff == C1GaugeGradientFalloff.SigmaBell)
			{
				brush.SetSigmaBellShape((float)this.Focus);
			}

			// Sets the size of the area filled with the start color, as fractions of the path;
			// with 0, 0 the start color sits only at the center point.
			brush.FocusScales = new Drawing.PointF((float)this.FocusScaleX, (float)this.FocusScaleY);

			return brush;
		}

		private Drawing.Brush CreateLinearBrush(Drawing.RectangleF bounds,
			Drawing.Color startColor, Drawing.Color endColor, C1GaugeGradientDirection dir)
		{
			// Any direction not matched in the switch keeps BackwardDiagonal.
			Drawing2D.LinearGradientMode mode = Drawing2D.LinearGradientMode.BackwardDiagonal;
			switch (dir)
			{
				case C1GaugeGradientDirection.ForwardDiagonal:
					mode = Drawing2D.LinearGradientMode.ForwardDiagonal;
					break;

				case C1GaugeGradientDirection.Horizontal:
					mode = Drawing2D.LinearGradientMode.Horizontal;
					break;

				case C1GaugeGradientDirection.Vertical:
					mode = Drawing2D.LinearGradientMode.Vertical;
					break;
			}
			// GDI+ rejects an empty rectangle here; because scales are kept positive, they cannot
			// shrink the rectangle to zero.
			Drawing2D.LinearGradientBrush lgb = new Drawing2D.LinearGradientBrush(bounds, startColor, endColor, mode);

			C1GaugeGradientFalloff fallOff = this.Falloff;
			// Same falloff handling as the radial brush: Plain keeps the default blend.
			if (fallOff == C1GaugeGradientFalloff.Triangular)
			{
				lgb.SetBlendTriangularShape((float)this.Focus);
			}
			else if (fallOff == C1GaugeGradientFalloff.SigmaBell)
			{
				lgb.SetSigmaBellShape((float)this.Focus);
			}

			return lgb;
		}

		/// <summary>
		/// Returns null for an empty name. The gauge from NotifyOwner is searched first and the
		/// host's collection second, so the gauge's entry wins when both define the name.
		/// </summary>
		private CommonGradient GetCommonGradient()
		{
			CommonGradient cg = null;
			string name = this.CommonGradientName;

			if (name.Length > 0)
			{
				// Try to get gradient by name from C1GaugeBase object
				C1GaugeBase gBase = this.owner.NotifyOwner();
				if (gBase != null)
				{
					cg = gBase.CommonGradients[name];
				}

				// Try to get gradient by name from the host container
				if (cg == null)
				{
					// Reached when there is no gauge or the gauge lookup yields null.
					cg = this.owner.GetHost().CommonGradients()[name];
				}
			}
			return cg;
		}
	}
}
