/*
 * Computes where a gauge element's viewport lies inside a container box, and holds the settings
 * that drive that computation. Each property setter stores a value only when it differs from the
 * current one and passes its range check, then calls SetVisible(true) on the owner node. ReadXml
 * and WriteXml round-trip the same thirteen settings with matching defaults, and CopyFrom clones
 * them field by field. ComputeLayout turns the settings and a container box into a layout box and
 * into the integer Bounds, so Bounds reflects the settings only as of the last ComputeLayout call.
 */
using System;
using System.Xml;
using System.Drawing;
using System.ComponentModel;
using C1.Win.C1Gauge.Localization;
using System.ComponentModel.Design;
using C1.Win.C1Gauge.Design;

namespace C1.Win.C1Gauge
{
	public class C1GaugeViewport
	{
        /// <summary>
        /// Exclusive limit for TranslateX and TranslateY: the setters drop any value whose
        /// magnitude reaches 1e5, and NaN too, since every comparison with NaN is false.
        /// </summary>
        private const double maxTranslate = 1e5;
        /// <summary>
        /// Node that gets SetVisible(true) after every accepted property change; CopyFrom does not
        /// copy it, so a copy keeps its own owner.
        /// </summary>
        private IGaugeNode _owner;
		/// <summary>
		/// Result of the last ComputeLayout call, exposed as Bounds; Empty until the first layout,
		/// and copied unchanged by CopyFrom.
		/// </summary>
		private Rectangle _viewportBounds = Rectangle.Empty;

		private int _marginX = 0, _marginY = 0,
			_x = 0, _y = 0, _width = 0, _height = 0;

		private double _translateX = 0, _translateY = 0;
		private double _scaleX = 1, _scaleY = 1;
		/// <summary>
		/// NaN means no fixed ratio, and for the pins no pin of their own, so ComputeLayout either
		/// skips the aspect step or falls back to the caller's default pins.
		/// </summary>
		private double _aspectRatio = Double.NaN;
		private double _aspectPinX = Double.NaN,
			_aspectPinY = Double.NaN;

		internal C1GaugeViewport(IGaugeNode owner)
		{
			_owner = owner;
		}

		internal void ReadXml(XmlNode node)
		{
			// Assigns through the properties rather than the fields, so the setters' range checks
			// apply: an out-of-range attribute leaves the current value in place, and each changed
			// value notifies the owner. The fallback values passed here match the fields' initial
			// values.
			MarginX = GaugeXmlHelper.ReadIntAttribute(node, "marginX", 0);
			MarginY = GaugeXmlHelper.ReadIntAttribute(node, "marginY", 0);
			X = GaugeXmlHelper.ReadIntAttribute(node, "x", 0);
			Y = GaugeXmlHelper.ReadIntAttribute(node, "y", 0);
			Width = GaugeXmlHelper.ReadIntAttribute(node, "width", 0);
			Height = GaugeXmlHelper.ReadIntAttribute(node, "height", 0);
			TranslateX = GaugeXmlHelper.ReadDoubleAttribute(node, "translateX", 0.0);
			TranslateY = GaugeXmlHelper.ReadDoubleAttribute(node, "translateY", 0.0);
			ScaleX = GaugeXmlHelper.ReadDoubleAttribute(node, "scaleX", 1.0);
			ScaleY = GaugeXmlHelper.ReadDoubleAttribute(node, "scaleY", 1.0);
			AspectRatio = GaugeXmlHelper.ReadDoubleAttribute(node, "aspectRatio", Double.NaN);
			AspectPinX = GaugeXmlHelper.ReadDoubleAttribute(node, "aspectPinX", Double.NaN);
			AspectPinY = GaugeXmlHelper.ReadDoubleAttribute(node, "aspectPinY", Double.NaN);
		}

		internal void WriteXml(XmlWriter writer, string nodeName)
		{
			writer.WriteStartElement(nodeName);
			// Each call passes the property's default as the last argument, the same value ReadXml
			// falls back to, so the two methods stay symmetric.
			GaugeXmlHelper.WriteIntAttribute(writer, "marginX", MarginX, 0);
			GaugeXmlHelper.WriteIntAttribute(writer, "marginY", MarginY, 0);
			GaugeXmlHelper.WriteIntAttribute(writer, "x", X, 0);
			GaugeXmlHelper.WriteIntAttribute(writer, "y", Y, 0);
			GaugeXmlHelper.WriteIntAttribute(writer, "width", Width, 0);
			GaugeXmlHelper.WriteIntAttribute(writer, "height", Height, 0);
			GaugeXmlHelper.WriteDoubleAttribute(writer, "translateX", TranslateX, 0.0);
			GaugeXmlHelper.WriteDoubleAttribute(writer, "translateY", TranslateY, 0.0);
			GaugeXmlHelper.WriteDoubleAttribute(writer, "scaleX", ScaleX, 1.0);
			GaugeXmlHelper.WriteDoubleAttribute(writer, "scaleY", ScaleY, 1.0);
			GaugeXmlHelper.WriteDoubleAttribute(writer, "aspectRatio", AspectRatio, Double.NaN);
			GaugeXmlHelper.WriteDoubleAttribute(writer, "aspectPinX", AspectPinX, Double.NaN);
			GaugeXmlHelper.WriteDoubleAttribute(writer, "aspectPinY", AspectPinY, Double.NaN);
			writer.WriteEndElement(); //nodeName
		}

		internal void CopyFrom(C1GaugeViewport src)
		{
			// Copies fields directly and bypasses the setters, so there are no range checks and no
			// owner notification here. The computed bounds come along too, so Bounds matches the
			// source until the next layout.
			_viewportBounds = src._viewportBounds;
			_marginX = src._marginX;
			_marginY = src._marginY;
			_x = src._x;
			_y = src._y;
			_width = src._width;
			_height = src._height;
			_translateX = src._translateX;
			_translateY = src._translateY;
			_scaleX = src._scaleX;
			_scaleY = src._scaleY;
			_aspectRatio = src._aspectRatio;
			_aspectPinX = src._aspectPinX;
			_aspectPinY = src._aspectPinY;
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Rectangle Bounds
		{
			// Rounded, inset result of the last ComputeLayout; changing a property does not update
			// it until layout runs again.
			get { return _viewportBounds; }
		}

		/// <summary>
		/// The left and right margins (in pixels).
		/// Negative value expands the width of viewport.
		/// </summary>
		[C1Description("C1GaugeViewport.MarginX", "The left and right margins (in pixels). Negative value expands the width of viewport.")]
		[DefaultValue(0), NotifyParentProperty(true)]
		public int MarginX
		{
			get { return _marginX; }
			set
			{
				// Any int is accepted, and equal values are ignored so the owner is not notified
				// without a change.
				if (_marginX != value)
				{
					this._marginX = value;
					_owner.SetVisible(true);
				}
			}
		}

		/// <summary>
		/// The top and bottom margins (in pixels).
		/// Negative value expands the height of viewport.
		/// </summary>
		[C1Description("C1GaugeViewport.MarginY", "The top and bottom margins (in pixels). Negative value expands the height of viewport.")]
		[DefaultValue(0), NotifyParentProperty(true)]
		public int MarginY
		{
			get { return _marginY; }
			set
			{
				if (_marginY != value)
				{
					this._marginY = value;
					_owner.SetVisible(true);
				}
			}
		}

		/// <summary>
		/// X-offset of the viewport (in pixels).
		/// Negative offset is count from the right edge of the owner element.
		/// </summary>
		[C1Description("C1GaugeViewport.X", "X-offset of the viewport (in pixels). Negative offset is count from the right edge of the owner element.")]
		[DefaultValue(0), NotifyParentProperty(true)]
		public int X
		{
			get { return _x; }
			set
			{
				if (_x != value)
				{
					this._x = value;
					_owner.SetVisible(true);
				}
			}
		}

		/// <summary>
		/// Y-offset of the viewport (in pixels).
		/// Negative offset is count from the bottom edge of the owner element.
		/// </summary>
		[C1Description("C1GaugeViewport.Y", "Y-offset of the viewport (in pixels). Negative offset is count from the bottom edge of the owner element.")]
		[DefaultValue(0), NotifyParentProperty(true)]
		public int Y
		{
			get { return _y; }
			set
			{
				if (_y != value)
				{
					this._y = value;
					_owner.SetVisible(true);
				}
			}
		}

		/// <summary>
		/// Width of the viewport (in pixels).
		/// Negative width extends the viewport backwards.
		/// </summary>
		[DefaultValue(0), NotifyParentProperty(true)]
		[C1Description("C1GaugeViewport.Width", "Width of the viewport (in pixels). Negative width extends the viewport backwards.")]
		public int Width
		{
			get { return _width; }
			set
			{
				if (_width != value)
				{
					this._width = value;
					_owner.SetVisible(true);
				}
			}
		}

		/// <summary>
		/// Height of the viewport (in pixels).
		/// Negative height extends the viewport backwards.
		/// </summary>
		[DefaultValue(0), NotifyParentProperty(true)]
		[C1Description("C1GaugeViewport.Height", "Height of the viewport (in pixels). Negative height extends the viewport backwards.")]
		public int Height
		{
			get { return _height; }
			set
			{
				if (_height != value)
				{
					this._height = value;
					_owner.SetVisible(true);
				}
			}
		}

		/// <summary>
		/// Moves the viewport by the specified relative amount along the X-axis (before scaling).
		/// </summary>
		[C1Description("C1GaugeViewport.TranslateX", "Moves the viewport by the specified relative amount along the X-axis (before scaling).")]
		[DefaultValue(0.0), NotifyParentProperty(true)]
		public double TranslateX
		{
			get { return _translateX; }
			set
			{
				// A change is stored only strictly inside (-1e5, 1e5); NaN and out-of-range values
				// are dropped without an exception and without notifying the owner.
				if (_translateX != value && -maxTranslate < value && value < maxTranslate)
				{
					this._translateX = value;
					_owner.SetVisible(true);
				}
			}
		}

		/// <summary>
		/// Moves the viewport by the specified relative amount along the Y-axis (before scaling).
		/// </summary>
		[C1Description("C1GaugeViewport.TranslateY", "Moves the viewport by the specified relative amount along the Y-axis (before scaling).")]
		[DefaultValue(0.0), NotifyParentProperty(true)]
		public double TranslateY
		{
			get { return _translateY; }
			set
			{
				// Same open-range check as TranslateX.
				if (_translateY != value && -maxTranslate < value && value < maxTranslate)
				{
					this._translateY = value;
					_owner.SetVisible(true);
				}
			}
		}

		/// <summary>
		/// Scales the width of the viewport by the specified relative amount (after translation).
		/// </summary>
		[C1Description("C1GaugeViewport.ScaleX", "Scales the width of the viewport by the specified relative amount (after translation).")]
		[DefaultValue(1.0), NotifyParentProperty(true)]
		public double ScaleX
		{
			get { return _scaleX; }
			set
			{
				// Zero and positive values pass, while negative values and NaN are dropped. Zero
				// makes the horizontal span empty before margins are applied.
				if (_scaleX != value && value >= 0)
				{
					this._scaleX = value;
					_owner.SetVisible(true);
				}
			}
		}

		/// <summary>
		/// Scales the height of the viewport by the specified relative amount (after translation).
		/// </summary>
		[C1Description("C1GaugeViewport.ScaleY", "Scales the height of the viewport by the specified relative amount (after translation).")]
		[DefaultValue(1.0), NotifyParentProperty(true)]
		public double ScaleY
		{
			get { return _scaleY; }
			set
			{
				if (_scaleY != value && value >= 0)
				{
					this._scaleY = value;
					_owner.SetVisible(true);
				}
			}
		}

		/// <summary>
		/// Specifies the fixed ratio of width to height of the viewport.
		/// </summary>
		[C1Description("C1GaugeViewport.AspectRatio", "Specifies the fixed ratio of width to height of the viewport.")]
		[DefaultValue(Double.NaN), NotifyParentProperty(true)]
		public double AspectRatio
		{
			get { return _aspectRatio; }
			set
			{
				// Equals is used instead of != because NaN != NaN is true, which would make
				// setting NaN over NaN count as a change. Only positive values or NaN are stored;
				// zero and negatives are dropped.
				if (!_aspectRatio.Equals(value) && (value > 0 || Double.IsNaN(value)))
				{
					this._aspectRatio = value;
					_owner.SetVisible(true);
				}
			}
		}

		/// <summary>
		/// Specifies the relative X position that remains fixed when the viewport moves in order to
		/// maintain the aspect ratio.
		/// </summary>
		[C1Description("C1GaugeViewport.AspectPinX", "Specifies the relative X position that remains fixed when the viewport moves in order to maintain the aspect ratio.")]
		[DefaultValue(Double.NaN), NotifyParentProperty(true)]
		public double AspectPinX
		{
			get { return _aspectPinX; }
			set
			{
				// No range check, so any value is stored, and NaN means the caller's default pin
				// applies. ComputeLayout multiplies it by the width removed for the aspect ratio:
				// 0 keeps the left edge fixed, 1 the right edge, 0.5 the centre.
				if (!_aspectPinX.Equals(value))
				{
					this._aspectPinX = value;
					_owner.SetVisible(true);
				}
			}
		}

		/// <summary>
		/// Specifies the relative Y position that remains fixed when the viewport moves in order to
		/// maintain the aspect ratio.
		/// </summary>
		[C1Description("C1GaugeViewport.AspectPinY", "Specifies the relative Y position that remains fixed when the viewport moves in order to maintain the aspect ratio.")]
		[DefaultValue(Double.NaN), NotifyParentProperty(true)]
		public double AspectPinY
		{
			get { return _aspectPinY; }
			set
			{
				// Same rules as AspectPinX, applied to the height removed when the box is too
				// tall.
				if (!_aspectPinY.Equals(value))
				{
					this._aspectPinY = value;
					_owner.SetVisible(true);
				}
			}
		}

		/// <summary>
		/// Fills viewportRect from containerRect in three passes: horizontal span, vertical span,
		/// then optional aspect fitting. It finally stores a rounded copy, inset by one pixel, in
		/// _viewportBounds. defAspectPinX and defAspectPinY are used only when the matching
		/// AspectPin property is NaN.
		/// </summary>
		internal void ComputeLayout( LayoutBox containerRect
			, LayoutBox viewportRect
			, double defAspectPinX
			, double defAspectPinY )
		{
			double v0, v1;

			double containerWidth = containerRect.width;
			// TranslateX and ScaleX are fractions of the container width. Example: container x=10,
			// width=200, TranslateX=0.1, ScaleX=0.5 gives left=30, right=130.
			double left = containerWidth * TranslateX + containerRect.x;
			double right = containerWidth * ScaleX + left;

			// Fallback if the span ends up empty: the box sits at the translated left edge, before
			// margins, with zero width.
			viewportRect.x = left;
			viewportRect.width = 0;

			left += MarginX;
			right -= MarginX;
			// Margins larger than half the span would cross the edges, so both ends collapse to
			// the midpoint and the span is empty rather than inverted. With 30..130 and
			// MarginX=60, 90 > 70, so both ends become 80.
			if( left>right )
			{
				left = (left + right) * 0.5;
				right = left;
			}

			// Non-negative X measures from the left edge, negative X from the right edge. Width 0
			// stretches to the opposite edge, positive Width extends away from that anchor, and
			// negative Width extends back past it. Example with 35..125: X=-10, Width=0 gives
			// v1=115, v0=35, a width of 80.
			if( X >= 0 )
			{
				v0 = left + X;
				if( Width==0 )
				{
					v1 = right;
				}
				else if( Width>0 )
				{
					v1 = v0 + Width;
				}
				else
				{
					v1 = v0;
					v0 += Width;
				}
			}
			else
			{
				v1 = right + X;
				if( Width==0 )
				{
					v0 = left;
				}
				else if( Width>0 )
				{
					v0 = v1 - Width;
				}
				else
				{
					v0 = v1;
					v1 -= Width;
				}
			}

			// Only a non-empty span replaces the fallback; equal or inverted ends keep width 0.
			if( v0 < v1 )
			{
				viewportRect.x = v0;
				viewportRect.width = v1 - v0;
			}

			// containerWidth is reused here to hold the container height, and the vertical pass
			// mirrors the horizontal one using Y, Height, MarginY, TranslateY and ScaleY.
			containerWidth = containerRect.height;
			left = containerWidth * TranslateY + containerRect.y;
			right = containerWidth * ScaleY + left;

			viewportRect.y = left;
			viewportRect.height = 0;

			left += MarginY;
			right -= MarginY;
			if( left>right )
			{
				left = (left + right) * 0.5;
				right = left;
			}

			if( Y >= 0 )
			{
				v0 = left + Y;
				if( Height==0 )
				{
					v1 = right;
				}
				else if( Height>0 )
				{
					v1 = v0 + Height;
				}
				else
				{
					v1 = v0;
					v0 += Height;
				}
			}
			else
			{
				v1 = right + Y;
				if( Height==0 )
				{
					v0 = left;
				}
				else if( Height>0 )
				{
					v0 = v1 - Height;
				}
				else
				{
					v0 = v1;
					v1 -= Height;
				}
			}

			if( v0 < v1 )
			{
				viewportRect.y = v0;
				viewportRect.height = v1 - v0;
			}

			double aspect = AspectRatio;
			// Shrinks one side so that width/height equals AspectRatio. A side at or below 1e-11
			// skips the step, which avoids dividing by zero. containerWidth and right are reused
			// to hold the box width and height.
			if( !Double.IsNaN(aspect) )
			{
				containerWidth = viewportRect.width;
				right = viewportRect.height;
				if( containerWidth>1e-11 && right>1e-11 )
				{
					// Box too narrow, so its height is cut. Example: width 80, height 100, ratio 1
					// gives new height 80, and with pin 0.5 y grows by 10, keeping the box
					// centred.
					if( containerWidth / right < aspect )
					{
						v1 = containerWidth / aspect;
						if( !Double.IsNaN(AspectPinY) )
						{
							defAspectPinY = AspectPinY;
						}
						viewportRect.y += (right - v1) * defAspectPinY;
						viewportRect.height = v1;
					}
					else
					{
						// Box too wide or exact, so its width becomes height * ratio and x moves
						// by the pin's share of the removed width. At an exact ratio nothing is
						// removed and nothing moves.
						left = right * aspect;
						if( !Double.IsNaN(AspectPinX) )
						{
							defAspectPinX = AspectPinX;
						}
						viewportRect.x += (containerWidth - left) * defAspectPinX;
						viewportRect.width = left;
					}
				}
			}

			// Math.Round rounds to the nearest integer, and exact .5 values go to the even
			// neighbour.
			_viewportBounds.X = (int) Math.Round(viewportRect.x);
			_viewportBounds.Y = (int) Math.Round(viewportRect.y);
			_viewportBounds.Width = (int) Math.Round(viewportRect.width);
			_viewportBounds.Height = (int) Math.Round(viewportRect.height);
			// A non-empty side is inset by one pixel at its left or top only. Example: rounded x
			// 35 and width 80 become X 36 and Width 79, so the right edge stays at 115.
			if( _viewportBounds.Width > 0 )
			{
				_viewportBounds.X += 1;
				_viewportBounds.Width -= 1;
			}
			if( _viewportBounds.Height > 0 )
			{
				_viewportBounds.Y += 1;
				_viewportBounds.Height -= 1;
			}
		}
	}
}
