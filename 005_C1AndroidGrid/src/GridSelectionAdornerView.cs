/*
 * Draws a filled circle with a ring border, centred in the view, as a selection adorner.
 */
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;

namespace C1.Android.Grid
{
	internal class GridSelectionAdornerView : View
	{
		public GridSelectionAdornerView(global::Android.Content.Context context) : base(context)
		{
		}

		public int CircleWidth { get; set; }

		public int BorderWidth { get; set; }

		public global::Android.Graphics.Color FillColor { get; set; }

		public global::Android.Graphics.Color BorderColor { get; set; }	

		public override void Draw(global::Android.Graphics.Canvas canvas)
		{
			var paint = new global::Android.Graphics.Paint();
			paint.SetStyle(global::Android.Graphics.Paint.Style.Fill);

			paint.AntiAlias = true;
			paint.Color = BorderColor;
			// Outer disc in the border colour; integer division, so CircleWidth 15 gives radius 7.
			canvas.DrawCircle(canvas.Width / 2, canvas.Height / 2, CircleWidth / 2, paint);

			paint.Color = FillColor;
			// Inner disc covers all but the ring: CircleWidth 20 and BorderWidth 2 give radii 10
			// and 8.
			canvas.DrawCircle(canvas.Width / 2, canvas.Height / 2, CircleWidth / 2 - BorderWidth, paint);			
		}
	}
}
