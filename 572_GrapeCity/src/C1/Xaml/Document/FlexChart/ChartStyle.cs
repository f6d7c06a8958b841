using System;
using System.ComponentModel;
using DorviRo;
using C1.Xaml.Document.Util;
using Windows.UI;

namespace C1.Xaml.Document.FlexChart
{
    /// <summary>Represents the style of the chart element.</summary>
    /// <remarks>This class is under development and may be changed.</remarks>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class ChartStyle
    {
        /// <summary>
        /// Stroke width is stored in the same units as the other sizes here and is converted to
        /// chart units only in ToStyle. This default applies until a width is set or copied in.
        /// </summary>
        private const double c_DefStrokeWidth = 15;

        private Color? _strokeColor;
        private double _strokeWidth = c_DefStrokeWidth;
        private Color? _fillColor;
        private Font _font;

        /// <summary>
        /// Builds the engine style. An unset color becomes a null Fill or Stroke rather than a
        /// color value. The stroke width is always converted, so the result never lacks a
        /// thickness.
        /// </summary>
        internal _Style ToStyle()
        {
            return new _Style
            {
                Font = _font,
                Fill = _fillColor.HasValue ? (object)C1Colors.ToArgb(_fillColor.Value) : null,
                Stroke = _strokeColor.HasValue ? (object)C1Colors.ToArgb(_strokeColor.Value) : null,
                StrokeThickness = ChartBase.ToChartUnits(_strokeWidth)
            };
        }

        /// <summary>Gets or sets the stroke color.</summary>
        public Color? StrokeColor
        {
            get
            {
                return _strokeColor;
            }
            set
            {
                _strokeColor = value;
            }
        }

        /// <summary>Gets or sets the stroke width.</summary>
        public double StrokeWidth
        {
            get
            {
                return _strokeWidth;
            }
            set
            {
                _strokeWidth = value;
            }
        }

        /// <summary>Gets or sets the fill color.</summary>
        public Color? FillColor
        {
            get
            {
                return _fillColor;
            }
            set
            {
                _fillColor = value;
            }
        }

        /// <summary>Gets the font style.</summary>
        public Font Font
        {
            get
            {
                return _font;
            }
            set
            {
                _font = value;
            }
        }

        /// <summary>Copies parameters from another ChartStyle object.</summary>
        /// <param name="source">
        /// Object that is the source of values.
        /// </param>
        public void AssignFrom(ChartStyle source)
        {
            // All four fields are overwritten, including null colors, so values unset in the
            // source become unset here too. A null source throws NullReferenceException.
            _strokeColor = source._strokeColor;
            _strokeWidth = source._strokeWidth;
            _fillColor = source._fillColor;
            _font = source._font;
        }
    }
}
