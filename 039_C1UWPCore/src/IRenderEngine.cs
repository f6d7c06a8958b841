using Windows.Foundation;
using Windows.UI.Xaml;

namespace C1.UWP.Core
{
    /// <summary>
    /// Represents a render engine that can be used by <see cref="C1ResourceLink"/> to draw a printer element.
    /// </summary>
    public interface IRenderEngine
    {
        /// <summary>
        /// Sets the stroke brush.
        /// </summary>
        /// <param name="brush">The stroke brush.</param>
        void SetStroke(object brush);

        /// <summary>
        /// Sets the stroke thikness.
        /// </summary>
        /// <param name="thickness">The thickness value.</param>
        void SetStrokeThickness(double thickness);

        /// <summary>
        /// Sets the stroke pattern.
        /// </summary>
        /// <param name="pattern">The pattern value.</param>
        void SetStrokePattern(double[] pattern);

        /// <summary>
        /// Sets the fill brush.
        /// </summary>
        /// <param name="brush">The fill brush.</param>
        void SetFill(object brush);

        /// <summary>
        /// Sets the opacity.
        /// </summary>
        /// <param name="brush">The brush.</param>
        /// <param name="opacity">The opacity.</param>
        object SetOpacity(object brush, double opacity);

        /// <summary>
        /// Sets the font.
        /// </summary>
        /// <param name="font">The font.</param>
        void SetFont(C1Font font);

        /// <summary>
        /// Draws a line.
        /// </summary>
        /// <param name="x1">The X position of the start point of the line.</param>
        /// <param name="y1">The Y position of the start point of the line.</param>
        /// <param name="x2">The X position of the end point of the line.</param>
        /// <param name="y2">The Y position of the end point of the line.</param>
        void DrawLine(double x1, double y1, double x2, double y2);

        /// <summary>
        /// Draws a group of linked lines.
        /// </summary>
        /// <param name="xs">The X positions of the points.</param>
        /// <param name="ys">The Y position of the points.</param>
        void DrawLines(double[] xs, double[] ys);

        /// <summary>
        /// Draws a rectangle.
        /// </summary>
        /// <param name="x">The X position of the top-left corner of the rectangle.</param>
        /// <param name="y">The Y position of the top-left corner of the rectangle.</param>
        /// <param name="w">The width of the rectangle.</param>
        /// <param name="h">The height of the rectangle.</param>
        void DrawRect(double x, double y, double w, double h);

        /// <summary>
        /// Draws a polygon.
        /// </summary>
        /// <param name="xs">The X positions of the points in the polygon.</param>
        /// <param name="ys">The Y positions of the points in the polygon.</param>
        void DrawPolygon(double[] xs, double[] ys);

        /// <summary>
        /// Draws an ellipse.
        /// </summary>
        /// <param name="cx">The X position of the center of the ellipse.</param>
        /// <param name="cy">The Y position of the center of the ellipse.</param>
        /// <param name="rx">The X radius of the ellipse.</param>
        /// <param name="ry">The Y radius of the ellipse.</param>
        void DrawEllipse(double cx, double cy, double rx, double ry);

        /// <summary>
        /// Draws an image.
        /// </summary>
        /// <param name="source">The image source.</param>
        /// <param name="x">The X position of the tol-left corner of the image.</param>
        /// <param name="y">The Y positgion of the top-left corner of the image.</param>
        /// <param name="w">The width of the image.</param>
        /// <param name="h">The height of the image.</param>
        void DrawImage(object source, double x, double y, double w, double h);

        /// <summary>
        /// Measures a string.
        /// </summary>
        /// <param name="s">The string to measure.</param>
        /// <returns>The measurement of the string.</returns>
        Size MeasureString(string s);

        /// <summary>
        /// Draws a string.
        /// </summary>
        /// <param name="s">The string to draw.</param>
        /// <param name="pos">The point that is used to position the string.</param>
        void DrawString(string s, Point pos);

        /// <summary>
        /// Draws a rotated string.
        /// </summary>
        /// <param name="s">The string to draw.</param>
        /// <param name="pos">The point that is used to position the string.</param>
        /// <param name="center">
        /// The point that indicates where the center of the string should be place
        /// and also where the rotation should be centered around.
        /// </param>
        /// <param name="angle">The angle of the rotation.</param>
        void DrawStringRotated(string s, Point pos, Point center, double angle);

        /// <summary>
        /// Sets a clipping rectangle.
        /// </summary>
        /// <param name="rect">The rectangle.</param>
        void SetClipRect(Rect? rect);

        /// <summary>
        /// Draws a pie segment.
        /// </summary>
        /// <param name="cx">The X position of the center of the pie.</param>
        /// <param name="cy">The Y position of the ceneter of the pie.</param>
        /// <param name="radius">The radius of the pie.</param>
        /// <param name="angle">The start angle of the segment.</param>
        /// <param name="sweep">The sweep angle of the segment.</param>
        void DrawPieSegment(double cx, double cy, double radius, double angle, double sweep);

        /// <summary>
        /// Draws a donut segment (similar to pie segment, but with a hole).
        /// </summary>
        /// <param name="cx">The X position of the center of the donut.</param>
        /// <param name="cy">The Y position of the ceneter of the donut.</param>
        /// <param name="radius">The radius of the donut.</param>
        /// <param name="angle">The start angle of the segment.</param>
        /// <param name="sweep">The sweep angle of the segment.</param>
        void DrawDonutSegment(double cx, double cy, double radius, double innerRadius, double angle, double sweep);
    }
}
