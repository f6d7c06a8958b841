// The core's icon views (C1Icon and its kinds), the symbols of the icon templates and the number reader of the path
// data parser, written from their callers (C1IconTemplate, C1IconEx, SVGParser and the Xamarin.Forms renderers of
// 196): they stand in no part in their Android form. An icon draws its shape into its bounds less its padding.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Views;

namespace C1.Android.Core
{
    /// <summary>The symbols that name a static template of <see cref="C1IconTemplate"/>.</summary>
    public enum C1Symbol
    {
        Edit, Asterisk, ArrowUp, ArrowDown,
        ChevronUp, ChevronDown, ChevronRight, ChevronLeft,
        TriangleNorth, TriangleSouth, TriangleEast, TriangleWest, TriangleSouthEast, TriangleNorthEast
    }

    /// <summary>The base of the icons: a colour (the theme's foreground when null), a padding and a render size.</summary>
    public abstract class C1Icon : View, IDependencyObject
    {
        public static readonly DependencyProperty ColorProperty = DependencyPropertyEx.Register<C1Icon, Color?>(x => x.Color, null, onPropertyChanged: (s, o, n) => s.Invalidate());
        public static readonly DependencyProperty PaddingProperty = DependencyPropertyEx.Register<C1Icon, C1Thickness>(x => x.Padding, default(C1Thickness), onPropertyChanged: (s, o, n) => s.Invalidate());

        private double _renderWidth = double.NaN, _renderHeight = double.NaN;

        protected C1Icon(Context context) : base(context)
        {
        }

        public Color? Color
        {
            get { return (Color?)ColorProperty.GetValue(this); }
            set { ColorProperty.SetValue(this, value); }
        }

        public C1Thickness Padding
        {
            get { return (C1Thickness)PaddingProperty.GetValue(this); }
            set { PaddingProperty.SetValue(this, value); }
        }

        /// <summary>Fixes the size the icon asks for (in pixels); NaN lets the layout decide.</summary>
        public void SetRenderSize(double width, double height)
        {
            _renderWidth = width;
            _renderHeight = height;
            RequestLayout();
        }

        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            if (double.IsNaN(_renderWidth) || double.IsNaN(_renderHeight))
                base.OnMeasure(widthMeasureSpec, heightMeasureSpec);
            else
                SetMeasuredDimension((int)_renderWidth, (int)_renderHeight);
        }

        protected override void OnDraw(Canvas canvas)
        {
            base.OnDraw(canvas);
            DrawIcon(canvas, new C1Rect(0, 0, Width, Height), null);
        }

        /// <summary>Draws the icon into the rectangle less its padding; a null colour takes the fallback, then the theme's.</summary>
        internal void DrawIcon(Canvas canvas, C1Rect bounds, Color? fallback)
        {
            var p = Padding;
            var rect = new C1Rect(bounds.X + p.Left, bounds.Y + p.Top, bounds.Width - p.Left - p.Right, bounds.Height - p.Top - p.Bottom);
            if (rect.Width > 0 && rect.Height > 0)
                Draw(canvas, rect, Color ?? fallback ?? ThemeEx.ForegroundColor);
        }

        protected abstract void Draw(Canvas canvas, C1Rect rect, Color foreground);
    }

    /// <summary>An icon made of a path, filled with the colour and stroked with the stroke colour, its view box stretched
    /// uniformly into the bounds and centred (the path's own extent when no view box is set).</summary>
    public abstract class C1VectorIcon : C1Icon
    {
        protected C1VectorIcon(Context context) : base(context)
        {
        }

        public Color? StrokeColor { get; set; }

        public double StrokeThickness { get; set; } = 1;

        public C1Rect ViewBox { get; set; }

        protected abstract Path CreatePath();

        protected override void Draw(Canvas canvas, C1Rect rect, Color foreground)
        {
            var path = CreatePath();
            if (path == null)
                return;
            var box = ViewBox;
            if (box.Width <= 0 || box.Height <= 0)
            {
                var b = new RectF();
                path.ComputeBounds(b, true);
                box = new C1Rect(b.Left, b.Top, b.Width(), b.Height());
            }
            if (box.Width <= 0 || box.Height <= 0)
                return;
            var scale = Math.Min(rect.Width / box.Width, rect.Height / box.Height);
            canvas.Save();
            canvas.Translate((float)(rect.X + (rect.Width - box.Width * scale) / 2), (float)(rect.Y + (rect.Height - box.Height * scale) / 2));
            canvas.Scale((float)scale, (float)scale);
            canvas.Translate((float)-box.X, (float)-box.Y);
            var paint = new Paint(PaintFlags.AntiAlias) { Color = foreground };
            paint.SetStyle(Paint.Style.Fill);
            canvas.DrawPath(path, paint);
            if (StrokeColor.HasValue && StrokeThickness > 0)
            {
                var stroke = new Paint(PaintFlags.AntiAlias) { Color = StrokeColor.Value, StrokeWidth = (float)(StrokeThickness / scale) };
                stroke.SetStyle(Paint.Style.Stroke);
                canvas.DrawPath(path, stroke);
            }
            canvas.Restore();
        }
    }

    /// <summary>An icon whose shape is SVG path data.</summary>
    public class C1PathIcon : C1VectorIcon
    {
        public C1PathIcon(Context context) : base(context)
        {
        }

        public string Data { get; set; }

        protected override Path CreatePath() => string.IsNullOrEmpty(Data) ? null : SVGParser.parsePath(Data);
    }

    /// <summary>An icon whose shape is a line through its points, closed when IsClosed.</summary>
    public class C1PolygonIcon : C1VectorIcon
    {
        public C1PolygonIcon(Context context) : base(context)
        {
        }

        public C1Point[] Points { get; set; }

        public bool IsClosed { get; set; }

        protected override Path CreatePath()
        {
            if (Points == null || Points.Length == 0)
                return null;
            var path = new Path();
            path.MoveTo((float)Points[0].X, (float)Points[0].Y);
            for (int i = 1; i < Points.Length; i++)
                path.LineTo((float)Points[i].X, (float)Points[i].Y);
            if (IsClosed)
                path.Close();
            return path;
        }
    }

    /// <summary>An icon that is a text (a glyph of a font), centred in its bounds.</summary>
    public class C1FontIcon : C1Icon
    {
        public C1FontIcon(Context context) : base(context)
        {
        }

        public string Text { get; set; }

        public string FontFamily { get; set; }

        public double FontSize { get; set; } = 16;

        protected override void Draw(Canvas canvas, C1Rect rect, Color foreground)
        {
            if (string.IsNullOrEmpty(Text))
                return;
            var paint = new Paint(PaintFlags.AntiAlias) { Color = foreground, TextSize = Context.ConvertDipsToPixels((float)FontSize), TextAlign = Paint.Align.Center };
            if (FontFamily != null)
                paint.SetTypeface(Typeface.Create(FontFamily, TypefaceStyle.Normal));
            var metrics = paint.GetFontMetrics();
            canvas.DrawText(Text, (float)(rect.X + rect.Width / 2), (float)(rect.Y + rect.Height / 2 - (metrics.Ascent + metrics.Descent) / 2), paint);
        }
    }

    /// <summary>An icon that is a bitmap stretched into its bounds, tinted with the colour when ShowAsMonochrome.</summary>
    public class C1BitmapIcon : C1Icon
    {
        public C1BitmapIcon(Context context) : base(context)
        {
        }

        public Bitmap Source { get; set; }

        public bool ShowAsMonochrome { get; set; }

        protected override void Draw(Canvas canvas, C1Rect rect, Color foreground)
        {
            if (Source == null)
                return;
            var paint = new Paint(PaintFlags.AntiAlias);
            if (ShowAsMonochrome)
                paint.SetColorFilter(new PorterDuffColorFilter(foreground, PorterDuff.Mode.SrcIn));
            canvas.DrawBitmap(Source, null, new RectF((float)rect.Left, (float)rect.Top, (float)rect.Right, (float)rect.Bottom), paint);
        }
    }

    /// <summary>Icons drawn one over the other in the same bounds; a child without a colour takes this icon's.</summary>
    public class C1CompositeIcon : C1Icon
    {
        public C1CompositeIcon(Context context) : base(context)
        {
        }

        public IList<C1Icon> Icons { get; } = new List<C1Icon>();

        protected override void Draw(Canvas canvas, C1Rect rect, Color foreground)
        {
            foreach (var icon in Icons)
                icon.DrawIcon(canvas, rect, foreground);
        }
    }

    /// <summary>Reads the numbers and flags of SVG path data, skipping the spaces and commas between them.</summary>
    internal class ParserHelper
    {
        private readonly string _s;
        public int pos;

        public ParserHelper(string s, int pos)
        {
            _s = s;
            this.pos = pos;
        }

        public void skipWhitespace()
        {
            while (pos < _s.Length && (char.IsWhiteSpace(_s[pos]) || _s[pos] == ','))
                pos++;
        }

        public void advance() => pos++;

        /// <summary>A number (sign, digits, point, exponent), then the separators after it; 0 where none stands.</summary>
        public float nextFloat()
        {
            skipWhitespace();
            int start = pos;
            if (pos < _s.Length && (_s[pos] == '+' || _s[pos] == '-'))
                pos++;
            bool point = false;
            while (pos < _s.Length && (char.IsDigit(_s[pos]) || (_s[pos] == '.' && !point)))
            {
                point |= _s[pos] == '.';
                pos++;
            }
            if (pos < _s.Length && (_s[pos] == 'e' || _s[pos] == 'E') && pos > start)
            {
                pos++;
                if (pos < _s.Length && (_s[pos] == '+' || _s[pos] == '-'))
                    pos++;
                while (pos < _s.Length && char.IsDigit(_s[pos]))
                    pos++;
            }
            float value;
            float.TryParse(_s.Substring(start, pos - start), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out value);
            skipWhitespace();
            return value;
        }

        /// <summary>An arc flag: one character, 0 or 1.</summary>
        public int nextFlag()
        {
            skipWhitespace();
            int flag = pos < _s.Length && _s[pos] == '1' ? 1 : 0;
            pos++;
            skipWhitespace();
            return flag;
        }
    }
}
