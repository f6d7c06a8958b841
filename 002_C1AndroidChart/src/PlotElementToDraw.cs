/*
 * Abstract base for chart elements that draw and animate themselves. In Draw, the subclasses shown
 * draw nothing at animationValue 0 and their final state at 1. DrawUpdate handles changes, whose
 * endpoints PrepareUpdateAnimationStartAndEndStatus sets first. DrawElementBase draws the element
 * through its DrawElement override and then each decorator in list order, so any element that uses
 * it must override DrawElement.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace C1.Android.Chart
{
  /// <summary>
  /// Class for drawing objects
  /// </summary>
  internal abstract class PlotElementToDraw : ElementToDraw
  {
    internal int PointIndex { get; private set; }
    /// <summary>
    /// Starts at 1, so an element that is not being animated draws in its final state.
    /// </summary>
    internal double animationValue = 1;
    internal _Style style;
    /// <summary>
    /// Coordinate that ColumnToDraw grows from and AreaToDraw closes onto when no baseline points
    /// are given.
    /// </summary>
    internal double baseLine;
    internal bool isAxisXReverted;

    internal readonly List<PlotElementDecorator> Decorators = new List<PlotElementDecorator>();

    internal PlotElementToDraw(_Style style, int pointIndex)
    {
      this.style = style;
      this.PointIndex = pointIndex;
    }

    internal abstract void Draw(IChartSeries series, ChartRenderEngine engine, AnimationMode animationMode = AnimationMode.None, bool isRotated = false, bool isStacked = false);

    internal abstract void DrawUpdate(IChartSeries series, ChartRenderEngine engine, NotifyCollectionChangedEventArgs eventArgs, bool isRotated = false, bool isStacked = false);

    internal abstract void BackupData();

    internal abstract void PrepareUpdateAnimationStartAndEndStatus(
        NotifyCollectionChangedEventArgs eventArgs,
        AnimationProcessType processType,
        bool isAddOrRemoveElement,
        bool isRotated,
        PlotElementToDraw oldElementToDraw = null);

    protected void DrawElementBase(IChartSeries series, ChartRenderEngine engine, bool isRotated, object[] paremeters)
    {
      this.DrawElement(series, engine, isRotated, paremeters);

      for (int i = 0; i < this.Decorators.Count; i++)
      {
        // Each decorator is drawn with its own parameters rather than this element's, and through
        // its own DrawElementBase, so that decorator's own decorators are drawn too.
        this.Decorators[i].Element.DrawElementBase(series, engine, isRotated, this.Decorators[i].Prameters);
      }
    }

    protected virtual void DrawElement(IChartSeries series, ChartRenderEngine engine, bool isRotated, object[] paremeters)
    {
      throw new NotImplementedException("Should be implemented in sub class if you are using DrawElementBase.");
    }

    internal virtual object[] GetOriginalParameters()
    {
      throw new NotImplementedException("Should be implemented in sub class if you are using GetParameters.");
    }
  }
}
