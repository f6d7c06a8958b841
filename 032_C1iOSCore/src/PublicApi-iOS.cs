using System;
using System.Linq;
using CoreGraphics;
using CoreText;
using Foundation;
using UIKit;
namespace C1.iOS.Core
{
	#region Interface declarations
	/// <summary>
	/// Defines an interface to the rendering engine a control can be rendered by.
	/// </summary>
	public interface IRenderEngine
	{
		/// <summary>
		/// Sets the stroke used to draw lines.
		/// </summary>
		/// <param name="brush">
		/// Value set as a stroke.
		/// </param>
		void SetStroke(object brush);

		/// <summary>
		/// Sets the stroke thickness for lines being drawn.
		/// </summary>
		/// <param name="thickness">
		/// Stroke thickness.
		/// </param>
		void SetStrokeThickness(double thickness);

		/// <summary>
		/// Sets the stroke pattern for lines being drawn.
		/// </summary>
		/// <param name="pattern">
		/// Stroke dashes pattern.
		/// </param>
		void SetStrokePattern(double[] pattern);

		/// <summary>
		/// Sets the fill brush for lines being drawn.
		/// </summary>
		/// <param name="brush">
		/// Fill brush.
		/// </param>
		void SetFill(object brush);

		/// <summary>
		/// Sets the opacity to the brush specified.
		/// </summary>
		/// <param name="brush">
		/// Brush to which opacity is applied.
		/// </param>
		object SetOpacity(object brush, double opacity);

		/// <summary>
		/// Sets the font to the string drawn.
		/// </summary>
		/// <param name="font">
		/// The new value of the font.
		/// </param>
		void SetFont(C1Font font);

		/// <summary>
		/// Draws a line using the current stroke, stroke thickness and pattern parameters.
		/// </summary>
		/// <param name="x1">
		/// X-coordinate of the beginning of the line.
		/// </param>
		/// <param name="y1">
		/// Y-coordinate of the beginning of the line.
		/// </param>
		/// <param name="x2">
		/// X-coordinate of the end of the line.
		/// </param>
		/// <param name="y2">
		/// Y-coordinate of the end of the line.
		/// </param>
		void DrawLine(double x1, double y1, double x2, double y2);

		/// <summary>
		/// Draws a series of lines using the current stroke, stroke thickness and pattern parameters.
		/// </summary>
		/// <param name="xs">
		/// X-coordinates of the line points.
		/// </param>
		/// <param name="ys">
		/// Y-coordinates of the line points.
		/// </param>
		void DrawLines(double[] xs, double[] ys);

		/// <summary>
		/// Draws a rectangle using the current fill.
		/// </summary>
		/// <param name="x">
		/// X-coordinates of the rectangle. 
		/// </param>
		/// <param name="y">
		/// Y-coordinates of the rectangle.
		/// </param>
		/// <param name="w">
		/// Width of the rectangle.
		/// </param>
		/// <param name="h">
		/// Height of the rectangle.
		/// </param>
		void DrawRect(double x, double y, double w, double h);

		/// <summary>
		/// Draws a polygon using the current fill.
		/// </summary>
		/// <param name="xs">
		/// X-coordinates of the polygon points.
		/// </param>
		/// <param name="ys">
		/// Y-coordinates of the polygon points.
		/// </param>
		void DrawPolygon(double[] xs, double[] ys);

		/// <summary>
		/// Draws an ellipse using the current fill.
		/// </summary>
		/// <param name="cx">
		/// X-coordinate of the ellipse center.
		/// </param>
		/// <param name="cy">
		/// Y-coordinate of the ellipse center.
		/// </param>
		/// <param name="rx">
		/// Horizontal radius of the ellipse.
		/// </param>
		/// <param name="ry">
		/// Vertical radius of the ellipse.
		/// </param>
		void DrawEllipse(double cx, double cy, double rx, double ry);

		/// <summary>
		/// Draws an image.
		/// </summary>
		/// <param name="x">
		/// X-coordinate of the image drawn.
		/// </param>
		/// <param name="y">
		/// Y-coordinate of the image drawn.
		/// </param>
		/// <param name="source">
		/// Source object representing an image.
		/// </param>
		/// <param name="w">
		/// Width of the image.
		/// </param>
		/// <param name="h">
		/// Height of the image.
		/// </param>
		void DrawImage(object source, double x, double y, double w, double h);

		/// <summary>
		/// Returns a size of a string.
		/// </summary>
		/// <param name="s">
		/// String to be measured.
		/// </param>
		/// <returns>
		/// String size.
		/// </returns>
		CGSize MeasureString(string s);

		/// <summary>
		/// Draws a string.
		/// </summary>
		/// <param name="s">
		/// String to be draw.
		/// </param>
		/// <param name="pos">
		/// Position from which to draw a string.
		/// </param>
		void DrawString(string s, CGPoint pos);

		/// <summary>
		/// Draws a string in a rotated way.
		/// </summary>
		/// <param name="s">
		/// String to be drawn.
		/// </param>
		/// <param name="pos">
		/// Position from which to draw a string.
		/// </param>
		/// <param name="center">
		/// Center of the string. Rotation is based on this value.
		/// </param>
		/// <param name="angle">
		/// Angle of rotation. In degrees.
		/// </param>
		void DrawStringRotated(string s, CGPoint pos, CGPoint center, double angle);

		/// <summary>
		/// Sets the clipping to the object specified.
		/// </summary>
		/// <param name="rect">
		/// Rectangle specifying the area available for drawing. Null means no clipping.
		/// </param>
		void SetClipRect(CGRect? rect);

		/// <summary>
		/// Draws a circle and then cut a fan shaped part from it and fill with the current fill.
		/// </summary>
		/// <param name="cx">
		/// X-coordinate of the circle.
		/// </param>
		/// <param name="cy">
		/// Y-coordinate of the circle.
		/// </param>
		/// <param name="radius">
		/// Radius of the circle.
		/// </param>
		/// <param name="angle">
		/// The starting position.
		/// </param>
		/// <param name="sweep">
		/// The size of the fan.
		/// </param>
		void DrawPieSegment(double cx, double cy, double radius, double angle, double sweep);

		/// <summary>
		/// Draws a ring with cut a fan part from it and fill with the current fill.
		/// </summary>
		/// <param name="cx">
		/// Horizontal center position for stroke.
		/// </param>
		/// <param name="cy">
		/// Vertical center position for stroke.
		/// </param>
		/// <param name="radius">
		/// Pie radius.
		/// </param>
		/// <param name="innerRadius">
		/// Inner pie radius.
		/// </param>
		/// <param name="angle">
		/// The fan start angle.
		/// </param>
		/// <param name="sweep">
		/// The size of the fan.
		/// </param>
		void DrawDonutSegment(double cx, double cy, double radius, double innerRadius, double angle, double sweep);
	}
	#endregion Interface declarations

	#region Interface definitions

	/// <summary>
	/// Provides a way to apply custom logic when transferring data to or from a <see cref="C1BindingExpression"/>.
	/// </summary>
	public interface IValueConverter
	{
		/// <summary>
		/// Modifies the source data before it is passed to the target for display in the UI.
		/// </summary>
		/// <param name="value">
		/// The value to be passed to the target
		/// </param>
		/// <param name="targetType">
		/// The type of the binding target property.
		/// </param>
		/// <param name="parameter">The converter parameter to use.</param>
		/// <param name="language">The language to use.</param>
		/// <returns>A converted value.</returns>
		object Convert(object value, Type targetType, object parameter,
									string language);

		/// <summary>
		/// Modifies the target data before it is passed back to the source object.
		/// </summary>
		/// <param name="value">The target data being passed to the source.</param>
		/// <param name="targetType">The <see cref="System.Type"/> of data expected by the source object.</param>
		/// <param name="parameter">The converter parameter to use.</param>
		/// <param name="language">The language of the conversion.</param>
		/// <returns>
		/// The value to set on the property.
		/// </returns>
		object ConvertBack(object value, Type targetType, object parameter,
									string language);
	}

	#endregion Interface definitions
}
