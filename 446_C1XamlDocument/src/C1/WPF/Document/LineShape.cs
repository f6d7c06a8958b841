using C1.Xaml.Document.Serialization;
using System.ComponentModel;
using C1.Xaml.Document.Util;
using Windows.UI;
using Windows.Foundation;

#if WPF
namespace C1.WPF.Document
#else
namespace C1.Xaml.Document
#endif
{
    public abstract class LineShapeBase : ShapeBase
    {
        protected LineShapeBase()
        { }
    }

    public class LineShape : LineShapeBase
    {
        #region PropsTable
        const string
            c_LineSlant = "LineSlant";
        private class PropsTable : ShapeBase.PropsTable<LineShape>
        {
            public PropsTable()
            {
                RegisterProp(
                    c_LineSlant,
                    (w, o) => w.WriteEnum<LineSlantEnum>(c_LineSlant, o._lineSlant, c_DefLineSlant),
                    (r, o) => o._lineSlant = r.ReadEnum<LineSlantEnum>()
                    );
            }
        }
        #endregion PropsTable

        internal const LineSlantEnum c_DefLineSlant = LineSlantEnum.NoSlant;

        private static readonly PropsTable s_PropsTable = new PropsTable();

        private LineSlantEnum _lineSlant = c_DefLineSlant;

        public LineShape()
        { }
        public LineShape(LineSlantEnum lineSlant)
        {
            _lineSlant = lineSlant;
        }

        internal override IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }

        internal override ShapeBase CreateSame()
        {
            return new LineShape();
        }

        internal override void Draw(C1Graphics g, Windows.Foundation.Rect bounds, Color lineColor, double lineWidthPx, DashStyle lineStyle, C1Brush background)
        {
            if (lineStyle == DashStyle.None)
                return;

            switch (_lineSlant)
            {
                case LineSlantEnum.NoSlant:
                    if (bounds.Width > bounds.Height)
                        g.DrawLine(bounds.Left, bounds.Top, bounds.Right, bounds.Top, lineColor, lineWidthPx, lineStyle);
                    else
                        g.DrawLine(bounds.Left, bounds.Top, bounds.Left, bounds.Bottom, lineColor, lineWidthPx, lineStyle);
                    break;
                case LineSlantEnum.Down:
                    g.DrawLine(bounds.Left, bounds.Top, bounds.Right, bounds.Bottom, lineColor, lineWidthPx, lineStyle);
                    break;
                case LineSlantEnum.Up:
                    g.DrawLine(bounds.Left, bounds.Bottom, bounds.Right, bounds.Top, lineColor, lineWidthPx, lineStyle);
                    break;
            }
        }

        public override void AssignFrom(ShapeBase source)
        {
            base.AssignFrom(source);
            LineShape lineShape = source as LineShape;
            if (lineShape != null)
                _lineSlant = lineShape._lineSlant;
        }
        public override ShapeType ShapeType
        {
            get { return C1.Xaml.Document.ShapeType.Line; }
        }
        [DefaultValue(LineSlantEnum.NoSlant)]
        public LineSlantEnum LineSlant
        {
            get { return _lineSlant; }
            set
            {
                if (_lineSlant == value)
                    return;
                _lineSlant = value;
                OnPropertyChanged("LineSlant");
            }
        }
    }
}
