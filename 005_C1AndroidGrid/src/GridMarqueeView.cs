/*
 * View that draws only a stroked rectangle around its canvas edges, using BorderColor and
 * BorderWidth. It allocates a new Paint on every draw.
 */
using Android.Content;
using Android.Graphics;

namespace C1.Android.Grid
{
	class GridMarqueeView : global::Android.Views.View
	{
		public GridMarqueeView(Context context) : base(context)
		{
		}

		public int BorderWidth { get; set; }

		public Color BorderColor { get; set; }

		public override void Draw(Canvas canvas)
		{
			Paint paint = new Paint();
			paint.SetStyle(Paint.Style.Stroke);
			paint.Color = BorderColor;
			paint.StrokeWidth = BorderWidth;
			canvas.DrawRect(0f, 0f, canvas.Width, canvas.Height, paint);
		}
	}
}
