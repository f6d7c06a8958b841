// The core's check box, written from its caller (196's check box renderer): it stands in no part in its Android
// form. A tap toggles it (the platform's compound button); it draws its box, and its mark when checked, in its colour.
using Android.Content;
using Android.Graphics;
using Android.Widget;

namespace C1.Android.Core
{
    public class C1CheckBox : CheckBox, IDependencyObject
    {
        public static readonly DependencyProperty ColorProperty = DependencyPropertyEx.Register<C1CheckBox, Color?>(x => x.Color, null, onPropertyChanged: (s, o, n) => s.Invalidate());

        public C1CheckBox(Context context) : base(context)
        {
            CheckedChange += (s, e) => Invalidate();
        }

        /// <summary>The colour of the box and its mark; the theme's accent when null.</summary>
        public Color? Color
        {
            get { return (Color?)ColorProperty.GetValue(this); }
            set { ColorProperty.SetValue(this, value); }
        }

        protected override void OnDraw(Canvas canvas)
        {
            base.OnDraw(canvas);
            float size = System.Math.Min(Width, Height), stroke = Context.ConvertDipsToPixels(2);
            if (size <= stroke * 2)
                return;
            float left = (Width - size) / 2 + stroke / 2, top = (Height - size) / 2 + stroke / 2, side = size - stroke;
            var paint = new Paint(PaintFlags.AntiAlias) { Color = Color ?? ThemeEx.AccentBackground, StrokeWidth = stroke };
            paint.SetStyle(Checked ? Paint.Style.FillAndStroke : Paint.Style.Stroke);
            canvas.DrawRect(left, top, left + side, top + side, paint);
            if (Checked)
            {
                var mark = new Path();
                mark.MoveTo(left + side * 0.2f, top + side * 0.5f);
                mark.LineTo(left + side * 0.42f, top + side * 0.72f);
                mark.LineTo(left + side * 0.8f, top + side * 0.3f);
                var markPaint = new Paint(PaintFlags.AntiAlias) { Color = ThemeEx.AccentForeground, StrokeWidth = stroke };
                markPaint.SetStyle(Paint.Style.Stroke);
                canvas.DrawPath(mark, markPaint);
            }
        }
    }
}
