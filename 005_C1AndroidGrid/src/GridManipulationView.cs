/*
 * Paints the whole view as an overlay: a solid fill in the cover color, then an outline in the
 * border color and width.
 */
using Android.Content;
using Android.Graphics;
using Android.Views;

namespace C1.Android.Grid
{
    internal class GridManipulationView : View
    {
        Color _coverColor;

        public GridManipulationView(Context context) : base(context)
        {
        }

        public int BorderWidth { get; set; }

        public Color BorderColor { get; set; }

        public Color CoverColor
        {
            get { return _coverColor; }

            set
            {
                _coverColor = value;
                // Only this setter redraws; BorderColor and BorderWidth changes appear at the next
                // invalidation.
                Invalidate();
            }
        }

        public override void Draw(Canvas canvas)
        {
            Paint paint = new Paint();
            paint.SetStyle(Paint.Style.Fill);
            paint.Color = CoverColor;
            // Fill comes first so the outline stays on top.
            canvas.DrawRect(0f, 0f, canvas.Width, canvas.Height, paint);

            Paint paint1 = new Paint();
            paint1.SetStyle(Paint.Style.Stroke);
            paint1.Color = BorderColor;
            paint1.StrokeWidth = BorderWidth;
            // The stroke straddles the canvas edge, so about half of BorderWidth is clipped.
            canvas.DrawRect(0f, 0f, canvas.Width, canvas.Height, paint1);
        }
    }
}
