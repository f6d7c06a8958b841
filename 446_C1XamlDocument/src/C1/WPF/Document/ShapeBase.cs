using System;
using C1.Xaml.Document.Serialization;
using System.ComponentModel;
using C1.Xaml.Document.Util;
using Windows.UI;
using C1.Xaml;

#if WPF
namespace C1.WPF.Document
#else
namespace C1.Xaml.Document
#endif
{
    public abstract class ShapeBase : IC1Serializable, INotifyPropertyChanged, ICloneableObject
    {
        #region PropsTable
        internal class PropsTable<T> : C1PropsTable<T> where T : ShapeBase
        {
            public PropsTable()
            { }
        }
        private static readonly PropsTable<ShapeBase> s_PropsTable = new PropsTable<ShapeBase>();
        #endregion
#pragma warning disable 109
        new public event PropertyChangedEventHandler PropertyChanged;
#pragma warning restore 109

        internal virtual IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }

        internal abstract ShapeBase CreateSame();

        internal static void Assign(ref ShapeBase dst, ShapeBase src, PropertyChangedEventHandler pceh)
        {
            if (dst == null)
            {
                if (src != null)
                {
                    dst = src.Clone();
                    dst.PropertyChanged += pceh;
                }
            }
            else
            {
                if (src == null)
                {
                    dst.PropertyChanged -= pceh;
                    dst = null;
                }
                else if (dst.ShapeType == src.ShapeType)
                    dst.AssignFrom(src);
                else
                {
                    dst.PropertyChanged -= pceh;
                    dst = src.Clone();
                    dst.PropertyChanged += pceh;
                }
            }
        }

        internal static bool IsBackgroundTransparent(C1Brush background)
        {
            C1SolidBrush solidBrush = background as C1SolidBrush;
            if (solidBrush != null)
                return C1Colors.IsTransparent(solidBrush.Color);

            C1GradientBrush gradientBrush = background as C1GradientBrush;

            if (gradientBrush != null)
            {
                foreach (GradientStop stop in gradientBrush.GradientStops)
                {
                    if (!C1Colors.IsTransparent(stop.Color))
                        return false;
                }
            }
            return true;
        }

        internal abstract void Draw(C1Graphics g, Windows.Foundation.Rect bounds, Color lineColor, double lineWidthPx, DashStyle lineStyle, C1Brush background);
        internal static void PolygonDraw(C1Graphics g, Windows.Foundation.Rect bounds, Color lineColor, double lineWidthPx, DashStyle lineStyle, C1Brush background, Windows.Foundation.Point[] points, bool closed)
        {
            if (points.Length <= 1)
                return;

            using (var path = g.CreatePath())
            {
                bool transparent = IsBackgroundTransparent(background);

                using (var ps = path.Open())
                {
                    ps.BeginFigure(points[0], transparent ? FigureBegin.Hollow : FigureBegin.Filled);
                    for (int i = 1; i < points.Length; i++)
                        ps.AddLine(points[i]);
                    ps.EndFigure(closed ? FigureEnd.Closed : FigureEnd.Open);
                    ps.Close();
                }

                if (lineStyle != DashStyle.None)
                    g.DrawPath(path, lineColor, lineWidthPx, lineStyle);
                if (!transparent)
                {
                    using (g.SetClip(g.CreateClipRegion(path)))
                    {
                        g.FillRectangle(background, bounds);
                    }
                }
            }
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        public static ShapeBase CreateShape(ShapeType shapeType)
        {
            switch (shapeType)
            {
                case ShapeType.None: return null;
                case ShapeType.Line: return new LineShape();
                case ShapeType.IsoscelesTriangle: return new IsoscelesTriangleShape();
                case ShapeType.RightTriangle: return new RightTriangleShape();
                case ShapeType.Rectangle: return new RectangleShape();
                case ShapeType.Ellipse: return new EllipseShape();
                case ShapeType.Arc: return new ArcShape();
                case ShapeType.Pie: return new PieShape();
                default:
                    throw new ArgumentException();
            }
        }

        public abstract ShapeType ShapeType { get; }

        public virtual void AssignFrom(ShapeBase source)
        {
        }

        public ShapeBase Clone()
        {
            var s = CreateSame();
            s.AssignFrom(this);
            return s;
        }

        void IC1Serializable.Serialize(C1WriterBase writer)
        {
            GetPropsTable().Serialize(writer, this);
        }
        void IC1Serializable.Deserialize(C1ReaderBase reader)
        {
            GetPropsTable().Deserialize(reader, this);
        }
        void IC1Serializable.ReadProp(C1ReaderBase reader)
        {
        }

        object ICloneableObject.CreateSame()
        {
            return CreateSame();
        }
        void ICloneableObject.AssignFrom(object source)
        {
            AssignFrom((ShapeBase)source);
        }
    }
}
