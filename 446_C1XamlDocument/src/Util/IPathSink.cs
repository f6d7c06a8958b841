/*
 * Builds path geometry figure by figure. BeginFigure starts at a point, filled or hollow; AddLine
 * and AddArc extend the figure; EndFigure leaves it open or closed; and Close finishes the sink.
 */
using System;
using System.ComponentModel;

using Windows.Foundation;

namespace C1.Xaml.Document.Util
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IPathSink : IDisposable
    {
        void SetFillMode(FillMode fillMode);
        void BeginFigure(Point point, FigureBegin figureBegin);
        void EndFigure(FigureEnd figureEnd);
        void AddArc(ArcSegment arcSegment);
        void AddLine(Point pointTo);
        void Close();
    }
}
