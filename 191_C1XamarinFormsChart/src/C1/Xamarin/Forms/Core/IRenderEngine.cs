/*
 * Declares a platform-neutral drawing surface for rendering charts. Brushes and image sources are
 * passed as object, so each platform supplies its own types. Stroke, thickness, dash pattern, fill
 * and font are set through separate calls rather than passed to each draw method.
 */
namespace C1.Xamarin.Forms.Core
{
    using global::Xamarin.Forms;

    public interface IRenderEngine
    {
        void SetStroke(object brush);

        void SetStrokeThickness(double thickness);

        void SetStrokePattern(double[] pattern);

        void SetFill(object brush);

        /// <summary>
        /// Unlike the other setters, this returns an object, handing back a brush for the given
        /// opacity instead of being void.
        /// </summary>
        object SetOpacity(object brush, double opacity);

        void SetFont(C1Font font);

        void DrawLine(double x1, double y1, double x2, double y2);

        void DrawLines(double[] xs, double[] ys);

        void DrawRect(double x, double y, double w, double h);

        void DrawPolygon(double[] xs, double[] ys);

        void DrawEllipse(double cx, double cy, double rx, double ry);

        void DrawImage(object source, double x, double y, double w, double h);

        global::Xamarin.Forms.Size MeasureString(string s);

        void DrawString(string s, global::Xamarin.Forms.Point pos);

        void DrawStringRotated(string s, global::Xamarin.Forms.Point pos, global::Xamarin.Forms.Point center, double angle);

        void SetClipRect(global::Xamarin.Forms.Rectangle? rect);

        void DrawPieSegment(double cx, double cy, double radius, double angle, double sweep);

        void DrawDonutSegment(double cx, double cy, double radius, double innerRadius, double angle, double sweep, bool reversedAngle);
    }
}
