// The chart's drawing elements on iOS: their UWP form (the shape the iOS plotters and canvas call), over _Point,
// _Size and _Rect.
using System;
using CoreGraphics;
using System.Collections.Specialized;

namespace C1.iOS.Chart
{
    /// <summary>
    /// Single point marker. It draws a circle or a box centred on x, y, with symbolSize as the full
    /// width.
    /// </summary>
    internal class SymbolToDraw : PlotElementToDraw
    {
        internal double x;
        internal double y;
        internal double symbolSize;
        internal ChartMarkerType marker;
        internal bool isSelected;
        private double startX;
        private double endX;
        private double startY;
        private double endY;
        private double startSymbolSize;
        private double endSymbolSize;

        public SymbolToDraw(double x, double y, _Style style) : base(style)
        {
            this.x = x;
            this.y = y;
        }

        internal override void Draw(IChartSeries series, int pointIndex, ChartRenderEngine engine, AnimationMode animationMode = AnimationMode.None, bool isRotated = false, bool isStacked = false)
        {
            if (animationValue == 0) return;
            if (animationValue == 1)
            {
                DrawElementBase(series, pointIndex, engine, isRotated, new object[] { x, y, symbolSize });
                return;
            }

            // The entry animation grows the marker from size 0 to its full size at the fixed final
            // position.
            double animationSymbolSize = symbolSize * animationValue;
            DrawElementBase(series, pointIndex, engine, isRotated, new object[] { x, y, animationSymbolSize });
        }

        internal void DrawSymbol(IChartSeries series,int pointIndex, ChartRenderEngine engine, bool isRotated, double x, double y)
        {
            DrawElementBase(series, pointIndex, engine, isRotated, new object[] { x, y, symbolSize });
        }

        protected override void DrawElement(IChartSeries series, int pointIndex, ChartRenderEngine engine, bool isRotated, object[] parameters)
        {
            engine.Style = style;
            double x = (double)parameters[0];
            double y = (double)parameters[1];
            double symbolSize = (double)parameters[2];
            // A NaN coordinate means a missing point, so no marker is drawn.
            if (!double.IsNaN(x) && !double.IsNaN(y))
            {
                if (marker == ChartMarkerType.Dot)
                {
                    engine.DrawEllipse(x, y, 0.5 * symbolSize, 0.5 * symbolSize);
                }
                else if (marker == ChartMarkerType.Box)
                {
                    engine.DrawRect(x - 0.5 * symbolSize, y - 0.5 * symbolSize, symbolSize, symbolSize);
                }
            }
        }

        protected override RenderSymbolEventArgs CreateRenderSymbolEventArgs(IChartSeries series, int pointIndex, ChartRenderEngine engine, bool isRotated, object[] parameters)
        {
            double x = (double)parameters[0];
            double y = (double)parameters[1];
            double symbolSize = (double)parameters[2];
            _Point center = new _Point(x, y);
            _Size size = new _Size(symbolSize, symbolSize);
            RenderSymbolEventArgs args = new RenderSymbolEventArgs(engine, (ChartSeries)series, pointIndex, new CGPoint(center.X, center.Y), new CGSize(size.Width, size.Height));
            return args;
        }

        /// <summary>
        /// Interpolates position and size between the values set by
        /// PrepareUpdateAnimationStartAndEndStatus, which must run first.
        /// </summary>
        internal override void DrawUpdate(IChartSeries series, int pointIndex, ChartRenderEngine engine, NotifyCollectionChangedEventArgs eventArgs, bool isRotated = false, bool isStacked = false)
        {
            double animationX = startX + (endX - startX) * animationValue;
            double animationY = startY + (endY - startY) * animationValue;
            double animationPointSize = startSymbolSize + (endSymbolSize - startSymbolSize) * animationValue;
            DrawElementBase(series, pointIndex, engine, isRotated, new object[] {animationX, animationY, animationPointSize });
        }

        internal override void BackupData()
        {
            // do nothing
        }

        internal override void PrepareUpdateAnimationStartAndEndStatus(NotifyCollectionChangedEventArgs eventArgs, AnimationProcessType processType, bool isProcessSeries, bool isRotated, PlotElementToDraw oldElementToDraw = null)
        {
            // No matching old element means the point is new, so it grows in place from size 0.
            if (oldElementToDraw == null)
            {
                // add:
                startSymbolSize = 0;
                endSymbolSize = symbolSize;
                startX = endX = x;  // any value
                startY = endY = y;
            }
            else
            {
                // When the whole series is removed, the marker shrinks to nothing at its old
                // position. In other cases it moves and resizes from its old state to its new one.
                if (eventArgs.Action == NotifyCollectionChangedAction.Remove && isProcessSeries)
                {
                    startSymbolSize = ((SymbolToDraw)oldElementToDraw).symbolSize;
                    endSymbolSize = 0;
                    startX = endX = ((SymbolToDraw)oldElementToDraw).x;  // any value
                    startY = endY = ((SymbolToDraw)oldElementToDraw).y;
                }
                else
                {
                    startSymbolSize = ((SymbolToDraw)oldElementToDraw).symbolSize;
                    endSymbolSize = symbolSize;
                    startX = ((SymbolToDraw)oldElementToDraw).x;
                    startY = ((SymbolToDraw)oldElementToDraw).y;
                    endX = x;
                    endY = y;
                }                
            }
        }
    }
}
