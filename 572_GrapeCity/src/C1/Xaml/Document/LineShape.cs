/*
 * LineShape draws a single straight line inside a bounding rectangle, and its LineSlant setting
 * picks which diagonal or edge the line follows. The slant defaults to NoSlant, is copied by
 * AssignFrom, and is written and read by a shared props table.
 */
using System.ComponentModel;
using C1.Xaml.Document.Serialization;
using _Color = Windows.UI.Color;

namespace C1.Xaml.Document
{
    public abstract class LineShapeBase : ShapeBase
    {
    }

    public class LineShape : LineShapeBase
    {
        internal const LineSlantEnum c_DefLineSlant = LineSlantEnum.NoSlant;

        LineSlantEnum _lineSlant = c_DefLineSlant;

        public LineShape()
        {
        }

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
            // Returns a LineShape with the default slant; AssignFrom copies values across
            // afterwards.
            return new LineShape();
        }

        internal override void Draw(C1.Xaml.Document.Util.C1Graphics g, Windows.Foundation.Rect bounds, _Color lineColor, double lineWidthPx, DashStyle lineStyle, C1Brush background)
        {
            // DashStyle.None draws nothing at all.
            if (lineStyle == DashStyle.None)
                return;

            switch (_lineSlant)
            {
                case LineSlantEnum.Up:
                    // Up runs from bottom-left to top-right; Down runs from top-left to
                    // bottom-right.
                    g.DrawLine(bounds.Left, bounds.Bottom, bounds.Right, bounds.Top, lineColor, lineWidthPx, lineStyle);
                    break;

                case LineSlantEnum.Down:
                    g.DrawLine(bounds.Left, bounds.Top, bounds.Right, bounds.Bottom, lineColor, lineWidthPx, lineStyle);
                    break;

                case LineSlantEnum.NoSlant:
                    // A square bounds, for example 10 by 10, is not wider than tall, so it gets a
                    // vertical line along the left edge.
                    if (bounds.Width > bounds.Height) // horizontal line
                        g.DrawLine(bounds.Left, bounds.Top, bounds.Right, bounds.Top, lineColor, lineWidthPx, lineStyle);
                    else // vertical line
                        g.DrawLine(bounds.Left, bounds.Top, bounds.Left, bounds.Bottom, lineColor, lineWidthPx, lineStyle);
                    break;
            }
        }

        public override void AssignFrom(ShapeBase source)
        {
            base.AssignFrom(source);
            // The slant is copied only when the source is also a LineShape.
            if (source is LineShape src)
            {
                _lineSlant = src._lineSlant;
            }
        }

        public override ShapeType ShapeType
        {
            get { return ShapeType.Line; }
        }

        [DefaultValue(c_DefLineSlant)]
        public LineSlantEnum LineSlant
        {
            get { return _lineSlant; }
            set
            {
                // Setting the same value raises no change notification.
                if (_lineSlant == value)
                    return;
                _lineSlant = value;
                OnPropertyChanged("LineSlant");
            }
        }
        #region Props
        private class PropsTable : PropsTable<LineShape>
        {
            const string c_LineSlant = "LineSlant";

            public PropsTable()
            {
                RegisterProp(c_LineSlant,
                    (C1WriterBase w, LineShape o) =>
                    {
                        // Passes NoSlant as the default value for the writer.
                        w.WriteEnum(c_LineSlant, o._lineSlant, LineSlantEnum.NoSlant);
                    },
                    (C1ReaderBase r, LineShape o) =>
                    {
                        // Reading assigns the field directly, so no change notification is raised.
                        o._lineSlant = r.ReadEnum<LineSlantEnum>();
                    });
            }
        }

        /// <summary>
        /// One table is shared by every LineShape and returned by GetPropsTable.
        /// </summary>
        static readonly PropsTable s_PropsTable = new PropsTable();

        #endregion Props
    }
}
