using System;
using System.Linq;
using System.Drawing;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;

namespace C1.Win.Map
{
	/// <summary>
	/// Represents a shape that consists of an image.
	/// If <see cref="Marker.Shape"/> is not assigned
	/// then a <see cref="Marker"/> draws this shape by default.
	/// </summary>
	[DesignerSerializer("C1.Win.Map.Design.MarkerImageShapeCodeDomSerializer, C1.Win.Map.4.Design", typeof(CodeDomSerializer))]
	public class MarkerImageShape : CustomShape
	{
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
				if (_image == value)
					return;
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

		// Recommend (0.5f, 0.5f) not (0, 0) since (0.5f, 0.5f) can accept
		// reasonable pinpoints from human.
		private PointF _pinPoint = DefPinPoint;
		private static readonly PointF DefPinPoint = new PointF(0.5f, 0.5f);
		/// <summary>
		/// Gets or sets a point indicating the pin point of the image.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("MarkerImageShape.PinPoint", "Gets or sets a point indicating the pin point of the image.")]
		[NotifyParentProperty(true)]
		[TypeConverter("C1.Win.Map.Design.PointFConverter, C1.Win.Map.4.Design")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public PointF PinPoint
		{
			get { return _pinPoint; }
			set
			{
				// Returning early on an equal value avoids raising a change notification and a
				// redraw when nothing changed.
				if (_pinPoint == value)
					return;
				// Pin points are fractions of the image size, and each axis must lie in 0 to 1
				// inclusive. Values outside that would put the anchor off the image, so they throw
				// and leave the stored value unchanged.
				if (value.X < 0f || value.X > 1.0f ||
					value.Y < 0f || value.Y > 1.0f)
					throw new ArgumentOutOfRangeException("value",
						Strings.MarkerImageShape.ValidPinPointRange);
				_pinPoint = value;
				NotifyChanges();
			}
		}
		private bool ShouldSerializePinPoint()
		{
			return _pinPoint != DefPinPoint;
		}
		private void ResetPinPoint()
		{
			PinPoint = DefPinPoint;
		}

		/// <exclude/>
		public override RectangleF GetDrawingBounds(Graphics g, RectangleF bounds, Style style)
		{
			// Moves the image so that its pin point lands on the centre of the given bounds. With
			// bounds 20 wide and PinPoint.X of 1, cx is 20 * (0.5 - 1) = -10, so the right edge
			// sits on the centre. The default of (0.5, 0.5) gives no offset.
			var cx = bounds.Width * (0.5f - _pinPoint.X);
			var cy = bounds.Height * (0.5f - _pinPoint.Y);
			bounds.Offset(cx, cy);
			return bounds;
		}

		/// <exclude/>
		public override void Draw(Graphics g, RectangleF bounds, Style style)
		{
			if (Image == null)
				return;
			// The bounds are rounded to whole pixels before drawing, so the image can be shifted
			// by up to half a pixel from the bounds that were calculated.
			g.DrawImage(Image, Rectangle.Round(bounds));
		}

		internal bool ShouldSerialize()
		{
			// The designer emits this shape only when the image is set or the pin point differs
			// from (0.5, 0.5).
			return ShouldSerializeImage() || ShouldSerializePinPoint();
		}

		internal void Reset()
		{
			ResetImage();
			ResetPinPoint();
		}
	}
}
