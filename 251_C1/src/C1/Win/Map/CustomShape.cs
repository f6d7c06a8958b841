using System;
using System.ComponentModel;
using System.Drawing;
using C1.Win.Map.Design;
using C1.Win.Map.Localization;
using System.ComponentModel.Design.Serialization;

namespace C1.Win.Map
{

	/// <summary>
	/// Provides custom shape data for <see cref="MarkerPointFeature"/>.
	/// It can the base for images or vector shapes.
	/// You can also just implement a <see cref="CustomShape"/>
	/// derived class located in a separate assembly and dynamically load a <see cref="CustomShape"/>
	/// instance in runtime.
	/// </summary>
	public abstract class CustomShape : NotifyObject
	{
		/// <summary>
		/// Draws the custom shape.
		/// </summary>
		/// <param name="g">An instance of the <see cref="Graphics"/> class for drawing.</param>
		/// <param name="bounds">The rectangle for drawing the custom shape.</param>
		/// <param name="style">The style used when drawing the custom shape.</param>
		public abstract void Draw(Graphics g, RectangleF bounds, Style style);

		/// <summary>
		/// Gets the drawing bounds from drawing bounds.
		/// </summary>
		/// <param name="g">An instance of the <see cref="Graphics"/> class for calculation.</param>
		/// <param name="bounds">The original bounds.</param>
		/// <param name="style">The style for drawing.</param>
		/// <returns>A <see cref="RectangleF"/> instance indicating the actual drawing bounds.</returns>
		public virtual RectangleF GetDrawingBounds(Graphics g, RectangleF bounds, Style style)
		{
			// The base shape draws exactly where it is placed; overrides may shift or resize the
			// rectangle before Draw and IsVisible receive it.
			return bounds;
		}

		/// <summary>
		/// Checks if this shape includes the point.
		/// </summary>
		/// <param name="g">An instance of the <see cref="Graphics"/> class for calculation.</param>
		/// <param name="bounds">The drawing bounds.</param>
		/// <param name="point">The point for hit test.</param>
		/// <param name="style">The style for drawing.</param>
		/// <returns>Returns true if this CustomShape includes the specified point,
		/// that means the point is in this shape; otherwise false.</returns>
		public virtual bool IsVisible(Graphics g, RectangleF bounds, PointF point, Style style)
		{
			// Default hit test is the whole bounding rectangle, so transparent corners of an image
			// still count as hits unless a subclass overrides this.
			return bounds.Contains(point);
		}
	}

	/// <summary>
	/// Indicates a custom shape type for <see cref="MarkerPointFeature"/>.
	/// </summary>
	[DesignerSerializer(typeof(MarkerImageShapeCodeDomSerializer), typeof(CodeDomSerializer))]
	public class MarkerImageShape : CustomShape
	{
		/// <summary>
		/// The pin point is a fraction of the image size, (0.5, 0.5) being the centre, so the image
		/// is centred on the marker location by default.
		/// </summary>
		private static readonly PointF DefaultPinPoint = new PointF(0.5f, 0.5f);

		private PointF _pinPoint = DefaultPinPoint;
		private Image _image;

		/// <summary>
		/// Gets or sets the image of the shape.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("MarkerImageShape.Image", "Gets or sets the image of the shape.")]
		[NotifyParentProperty(true)]
		public Image Image
		{
			get { return _image; }
			set
			{
				if (_image == value) return;
				_image = value;
				NotifyChanges();
			}
		}

		private bool ShouldSerializeImage()
		{
			return Image != null;
		}

		private void ResetImage()
		{
			Image = null;
		}

		/// <summary>
		/// Gets or sets a point indicating the pin point of the image.	
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("MarkerImageShape.PinPoint", "Gets or sets a point indicating the pin point of the image.")]
		[NotifyParentProperty(true)]
		[TypeConverter(typeof(PointFConverter))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public PointF PinPoint
		{
			get { return _pinPoint; }
			set
			{
				if (_pinPoint == value) return;
				// Both coordinates must lie in [0, 1] so the pin stays inside the image. The
				// equality check comes first, so setting the current value never throws.
				if (value.X < 0 || value.X > 1f || value.Y < 0 || value.Y > 1f)
				{
					throw new ArgumentOutOfRangeException("value", Strings.ValidPinPointRange);
				}
				_pinPoint = value;
				NotifyChanges();
			}
		}

		private bool ShouldSerializePinPoint()
		{
			// Compares against the centre default so a centred pin is left out of designer code.
			return _pinPoint != DefaultPinPoint;
		}

		private void ResetPinPoint()
		{
			PinPoint = DefaultPinPoint;
		}

		/// <summary>
		/// Gets the drawing bounds from drawing bounds.
		/// </summary>
		/// <param name="g">An instance of the <see cref="Graphics"/> class for calculation.</param>
		/// <param name="bounds">The original bounds.</param>
		/// <param name="style">The style for drawing.</param>
		/// <returns>A <see cref="RectangleF"/> instance indicating the actual drawing bounds.</returns>
		public override RectangleF GetDrawingBounds(Graphics g, RectangleF bounds, Style style)
		{
			// offset the bounds
			var dx = bounds.Width * (0.5f - _pinPoint.X);
			// Shifts the rectangle so the pin point lands on the original centre. For a 20x40
			// image with pin (0, 1): dx = 20 * 0.5 = 10, dy = 40 * -0.5 = -20, which puts the
			// bottom-left corner on the location.
			var dy = bounds.Height * (0.5f - _pinPoint.Y);
			bounds.Offset(dx, dy);
			return bounds;
		}

		/// <summary>
		/// Draws the shape to an instance of the <see cref="Graphics"/> class.	
		/// </summary>
		/// <param name="g">An instance of the <see cref="Graphics"/> class for drawing.</param>
		/// <param name="bounds">The rectangle for drawing the custom shape.</param>
		/// <param name="style">The style used when drawing the custom shape.</param>
		public override void Draw(Graphics g, RectangleF bounds, Style style)
		{
			if (Image == null) return;
			// Bounds are rounded to whole pixels before drawing, so fractional positions snap to
			// the nearest pixel.
			g.DrawImage(Image, Rectangle.Round(bounds));
		}

		/// <summary>
		/// Used by the custom designer serializer to decide whether any code needs to be emitted
		/// for this shape at all.
		/// </summary>
		internal bool ShouldSerialize()
		{
			return ShouldSerializeImage() || ShouldSerializePinPoint();
		}

		internal void Reset()
		{
			// Goes through the property setters, so each reset that changes a value raises its own
			// change notification.
			ResetImage();
			ResetPinPoint();
		}
	}

}
