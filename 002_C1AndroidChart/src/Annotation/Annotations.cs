// The Android chart's annotations (FlexChart.Layers: an AnnotationLayer's Annotations). No Android part holds them:
// written from their callers (the Xamarin.Forms renderer 192 binds each Forms annotation's settings to these
// properties) after the iOS chart's annotations (609), over the interfaces this part declares (Android.Chart.cs).
// The layer (AnnotationLayer.cs) draws them; sizes and absolute locations are in dips, as the chart's other sizes.
using System.Collections.ObjectModel;
using Android.Graphics;
using C1.Android.Core;

namespace C1.Android.Chart.Annotation
{
    /// <summary>An annotation: where it is attached (a data point, data or relative coordinates, pixels) and its style.</summary>
    public abstract class AnnotationBase : IAnnotationBase, IAnnotationBase2, IDependencyObject
    {
        public static readonly DependencyProperty AttachmentProperty = Register<AnnotationAttachment>(p => p.Attachment, AnnotationAttachment.Absolute);
        public static readonly DependencyProperty LocationProperty = Register<C1Point>(p => p.Location);
        public static readonly DependencyProperty PointIndexProperty = Register<int>(p => p.PointIndex);
        public static readonly DependencyProperty PositionProperty = Register<AnnotationPosition>(p => p.Position, AnnotationPosition.Center);
        public static readonly DependencyProperty SeriesIndexProperty = Register<int>(p => p.SeriesIndex);
        public static readonly DependencyProperty AnnotationStyleProperty = Register<ChartStyle>(p => p.AnnotationStyle);
        public static readonly DependencyProperty TooltipTextProperty = Register<string>(p => p.TooltipText, string.Empty);

        /// <summary>A property whose change redraws the chart the annotation is on.</summary>
        internal static DependencyProperty Register<P>(System.Linq.Expressions.Expression<System.Func<AnnotationBase, P>> expr, P defaultValue = default(P))
        {
            return DependencyPropertyEx.Register(expr, defaultValue, null, (s, o, n) => s.OnPropertyChanged());
        }

        public AnnotationAttachment Attachment { get => (AnnotationAttachment)GetValue(AttachmentProperty); set => SetValue(AttachmentProperty, value); }
        public C1Point Location { get => (C1Point)GetValue(LocationProperty); set => SetValue(LocationProperty, value); }
        public int PointIndex { get => (int)GetValue(PointIndexProperty); set => SetValue(PointIndexProperty, value); }
        public AnnotationPosition Position { get => (AnnotationPosition)GetValue(PositionProperty); set => SetValue(PositionProperty, value); }
        public int SeriesIndex { get => (int)GetValue(SeriesIndexProperty); set => SetValue(SeriesIndexProperty, value); }
        public ChartStyle AnnotationStyle { get => (ChartStyle)GetValue(AnnotationStyleProperty); set => SetValue(AnnotationStyleProperty, value); }
        public string TooltipText { get => (string)GetValue(TooltipTextProperty); set => SetValue(TooltipTextProperty, value); }

        private bool _isVisible = true;
        /// <summary>A hidden annotation is not drawn.</summary>
        public bool IsVisible { get => _isVisible; set { _isVisible = value; OnPropertyChanged(); } }
        public bool IsEnabled { get; set; } = true;

        /// <summary>The chart the annotation is drawn on (set by its layer, or by the renderer before binding).</summary>
        public FlexChart Chart { get; set; }
        public AnnotationLayer AnnotationLayer { get; set; }

        protected void SetValue(DependencyProperty dp, object value) => dp.SetValue(this, value, true);
        protected object GetValue(DependencyProperty dp) => dp.GetValue(this);

        /// <summary>The annotation's extent in dips (nothing for a text, measured when drawn).</summary>
        protected internal virtual _Size GetSize() => new _Size();

        protected void OnPropertyChanged()
        {
            AnnotationLayer?.Invalidate();
        }

        _Point IAnnotationBase.Location { get => new _Point(Location.X, Location.Y); set => Location = new C1Point(value.X, value.Y); }
        _Size IAnnotationBase.GetSize() => GetSize();

        /// <summary>The annotation's style over the chart's default one (the theme foreground and font); "Content" is a shape's text.</summary>
        public virtual _Style GetStyle(string name = null)
        {
            var s = AnnotationStyle != null ? AnnotationStyle.ToStyle() : new _Style { StrokeThickness = 1 };
            return Chart == null ? s : ChartStyle.Combine(s, ((IStyleProvider)Chart).GetStyle(null));
        }

        public virtual void SetStyle(_Style style, string name)
        {
            AnnotationStyle = style == null ? null : new ChartStyle(style);
        }
    }

    /// <summary>A shape with a text drawn at its centre in its content style.</summary>
    public abstract class Shape : AnnotationBase, IShape
    {
        public static readonly DependencyProperty ContentProperty = Register<string>(p => ((Shape)p).Content, string.Empty);
        public static readonly DependencyProperty ContentStyleProperty = Register<ChartStyle>(p => ((Shape)p).ContentStyle);

        public string Content { get => (string)GetValue(ContentProperty); set => SetValue(ContentProperty, value); }
        public ChartStyle ContentStyle { get => (ChartStyle)GetValue(ContentStyleProperty); set => SetValue(ContentStyleProperty, value); }

        public override _Style GetStyle(string name = null)
        {
            var s = base.GetStyle(name);
            if (name != "Content")
                return s;
            return ChartStyle.Combine(ContentStyle != null ? ContentStyle.ToStyle() : new _Style(), s);
        }

        public override void SetStyle(_Style style, string name)
        {
            if (name == "Content")
                ContentStyle = style == null ? null : new ChartStyle(style);
            else
                base.SetStyle(style, name);
        }
    }

    public class Circle : Shape, ICircle
    {
        public static readonly DependencyProperty RadiusProperty = Register<double>(p => ((Circle)p).Radius);
        public double Radius { get => (double)GetValue(RadiusProperty); set => SetValue(RadiusProperty, value); }
        protected internal override _Size GetSize() => new _Size(Radius * 2, Radius * 2);
    }

    public class Ellipse : Shape, IEllipse
    {
        public static readonly DependencyProperty WidthProperty = Register<double>(p => ((Ellipse)p).Width);
        public static readonly DependencyProperty HeightProperty = Register<double>(p => ((Ellipse)p).Height);
        public double Width { get => (double)GetValue(WidthProperty); set => SetValue(WidthProperty, value); }
        public double Height { get => (double)GetValue(HeightProperty); set => SetValue(HeightProperty, value); }
        protected internal override _Size GetSize() => new _Size(Width, Height);
    }

    public class Rectangle : Shape, IRectangle
    {
        public static readonly DependencyProperty WidthProperty = Register<double>(p => ((Rectangle)p).Width);
        public static readonly DependencyProperty HeightProperty = Register<double>(p => ((Rectangle)p).Height);
        public double Width { get => (double)GetValue(WidthProperty); set => SetValue(WidthProperty, value); }
        public double Height { get => (double)GetValue(HeightProperty); set => SetValue(HeightProperty, value); }
        protected internal override _Size GetSize() => new _Size(Width, Height);
    }

    public class Square : Shape, ISquare
    {
        public static readonly DependencyProperty LengthProperty = Register<double>(p => ((Square)p).Length);
        public double Length { get => (double)GetValue(LengthProperty); set => SetValue(LengthProperty, value); }
        protected internal override _Size GetSize() => new _Size(Length, Length);
    }

    /// <summary>A line from Start to End (attached as the annotation is; with DataIndex, pixel offsets from the point).</summary>
    public class Line : Shape
    {
        public static readonly DependencyProperty StartProperty = Register<C1Point>(p => ((Line)p).Start);
        public static readonly DependencyProperty EndProperty = Register<C1Point>(p => ((Line)p).End);
        public C1Point Start { get => (C1Point)GetValue(StartProperty); set => SetValue(StartProperty, value); }
        public C1Point End { get => (C1Point)GetValue(EndProperty); set => SetValue(EndProperty, value); }
    }

    /// <summary>A closed polygon through its points (attached as the annotation is).</summary>
    public class Polygon : Shape
    {
        public static readonly DependencyProperty PointsProperty = Register<ObservableCollection<C1Point>>(p => ((Polygon)p).Points);
        public ObservableCollection<C1Point> Points { get => (ObservableCollection<C1Point>)GetValue(PointsProperty); set => SetValue(PointsProperty, value); }
    }

    /// <summary>A text drawn at the annotation's position, in the style's stroke colour and font.</summary>
    public class Text : AnnotationBase, IText
    {
        public static readonly DependencyProperty ContentProperty = Register<string>(p => ((Text)p).Content, string.Empty);
        public string Content { get => (string)GetValue(ContentProperty); set => SetValue(ContentProperty, value); }
    }

    /// <summary>A bitmap drawn at Width x Height centred at the annotation's position.</summary>
    public class Image : AnnotationBase
    {
        public static readonly DependencyProperty SourceProperty = Register<Bitmap>(p => ((Image)p).Source);
        public static readonly DependencyProperty WidthProperty = Register<double>(p => ((Image)p).Width);
        public static readonly DependencyProperty HeightProperty = Register<double>(p => ((Image)p).Height);
        public Bitmap Source { get => (Bitmap)GetValue(SourceProperty); set => SetValue(SourceProperty, value); }
        public double Width { get => (double)GetValue(WidthProperty); set => SetValue(WidthProperty, value); }
        public double Height { get => (double)GetValue(HeightProperty); set => SetValue(HeightProperty, value); }
        protected internal override _Size GetSize() => new _Size(Width, Height);
    }

    /// <summary>A template annotation: the layer draws its content when it is an Android view, at its measured size.</summary>
    public class Template : AnnotationBase
    {
        public static readonly DependencyProperty AnnoTemplateProperty = Register<object>(p => ((Template)p).AnnoTemplate);
        public object AnnoTemplate { get => GetValue(AnnoTemplateProperty); set => SetValue(AnnoTemplateProperty, value); }
    }
}
