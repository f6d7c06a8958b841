using System;
using System.Linq;
using System.Drawing;

namespace C1.Win.Map
{
	/// <summary>
	/// Represents base class for custom shapes which can be used for
	/// drawing markers.
	/// You derive from this class to create a shape with your own logic.
	/// To use your custom shape, create a new instance of <see cref="Marker"/> class
	/// and assign the instance of your derived class to <see cref="Marker.Shape"/>
	/// property.
	/// </summary>
	public abstract class CustomShape : NotifyObject
	{
		/// <summary>
		/// Draws the shape.
		/// </summary>
		/// <param name="g">The Graphics.</param>
		/// <param name="bounds">The bounding rectangle of the marker.</param>
		/// <param name="style">The <see cref="Style"/>
		/// of the <see cref="VectorItem"/>.</param>
		public abstract void Draw(Graphics g, RectangleF bounds, Style style);

		/// <summary>
		/// Calculates the actual drawing bounds for the marker.
		/// For example, if "bounds" that inputted to this method is (10, 10, 20, 20)
		/// then typically you return simlike "return bounds;" but in some custom shapes,
		/// the actual drawing bounds are different to the bounds that inputted.
		/// For example, this occurs when the drawing point is at the center of the
		/// shape instead of y set to 1 in the custom shape.
		/// </summary>
		/// <param name="g">The Graphics.</param>
		/// <param name="bounds">The bounding rectangle.</param>
		/// <param name="style">The <see cref="Style"/>
		/// of the <see cref="VectorItem"/>.</param>
		/// <returns>This method returns the bounds that inputted.</returns>
		public virtual RectangleF GetDrawingBounds(Graphics g, RectangleF bounds, Style style)
		{
			// Default shapes draw exactly where they are placed, so the input rectangle is
			// returned unchanged. Override only when the drawn area is offset from the placement,
			// and keep it matched to what Draw paints, since hit testing uses these bounds.
			return bounds;
		}

		/// <summary>
		/// Determines whether a shape is visible at the specified point.
		/// </summary>
		/// <param name="g">The Graphics.</param>
		/// <param name="bounds">The bounding rectangle of the shape.</param>
		/// <param name="point">The Point to check.</param>
		/// <param name="style">The <see cref="Style"/>
		/// of the <see cref="VectorItem"/>.</param>
		/// <returns>
		/// This method returns true if the specified point is contained within the bounds, 
		/// otherwise false is returned.
		/// </returns>
		/// <remarks>This method will not be used when
		/// <see cref="VectorItem.SensitivityType"/>
		/// is <see cref="VectorItem.SensitivityType.Automatic"/>.
		/// Please use <see cref="VectorItem.SensitivityType.UserDefined"/>
		/// for using this method.</remarks>
		public virtual bool IsVisible(Graphics g, RectangleF bounds, PointF point, Style style)
		{
			// A plain rectangle test, so transparent corners of a shape still count as hits.
			// Override when the shape is not rectangular and clicks outside its outline should be
			// ignored.
			return bounds.Contains(point);
		}
	}
}
