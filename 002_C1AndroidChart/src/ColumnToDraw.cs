/*
 * Draws one bar or column as a rectangle and animates it. Draw shows the load animation, growing
 * the rectangle from an edge or from baseLine as animationValue rises. For updates,
 * PrepareUpdateAnimationStartAndEndStatus chooses start and end rectangles, using an old element
 * when one is passed in, and DrawUpdate interpolates between them. Every rectangle goes through
 * DrawElementBase with left, top, width and height in that order, so decorators are drawn after
 * it.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using Android.Content;
using Android.Graphics;
using Android.Views;
using C1.Android.Core;

namespace C1.Android.Chart
{
  /// <summary>
  /// Class for drawing objects
  /// </summary>
  internal class ColumnToDraw : PlotElementToDraw
  {
    /// <summary>
    /// The final rectangle as passed to engine.DrawRect; a newer element also reads it from an old
    /// one to start its animation there.
    /// </summary>
    internal _Rect rect;

    /// <summary>
    /// Tween endpoints chosen by PrepareUpdateAnimationStartAndEndStatus, which must run before
    /// DrawUpdate.
    /// </summary>
    private _Rect startRect;
    private _Rect endRect;

    internal ColumnToDraw(_Style style, _Rect rect, int pointIndex)
      : base(style, pointIndex)
    {
      this.rect = rect;
    }

    internal override void Draw(IChartSeries series, ChartRenderEngine engine, AnimationMode animationMode = AnimationMode.None, bool isRotated = false, bool isStacked = false)
    {
      // A null style leaves whatever style the engine already holds.
      if (this.style != null)
      {
        engine.Style = this.style;
      }

      // Progress 1 draws the final rectangle, 0 draws nothing, and any other value draws a partly
      // grown one.
      if (this.animationValue == 1)
      {
        this.DrawElementBase(series, engine, isRotated,
            new object[] { this.rect.Left, this.rect.Top, this.rect.Width, this.rect.Height });
      }
      else if (this.animationValue != 0)
      {
        this.DrawLoadAnimation(series, engine, isRotated, isStacked, this.animationValue);
      }
    }

    private void DrawLoadAnimation(IChartSeries series, ChartRenderEngine engine, bool isRotated, bool isStacked, double animationValue)
    {
      // Rotated bars grow along x and their width scales with progress; stacked segments also
      // slide their left edge from baseLine toward rect.Left, while unstacked ones keep it fixed.
      if (isRotated)
      {
        double left;
        double width = this.rect.Width * animationValue;

        if (isStacked)
        {
          left = this.baseLine + (this.rect.Left - this.baseLine) * animationValue;
        }
        else
        {
          left = this.rect.Left;
        }

        this.DrawElementBase(
            series,
            engine,
            true,
            new object[] { left, this.rect.Top, width, this.rect.Height });
      }
      else
      {
        double top;
        // Upright bars grow along y; unstacked, the lower edge stays at Top + Height, so Top 100,
        // Height 50 and progress 0.4 give top 130 and height 20.
        double height = this.rect.Height * animationValue;

        if (isStacked)
        {
          // Stacked, the top moves out from baseLine: baseLine 200, Bottom 150, Height 50 and
          // progress 0.5 give top 200 - 100 × 0.5 = 150 and height 25.
          top = this.baseLine - (this.baseLine - this.rect.Bottom + this.rect.Height) * animationValue;
        }
        else
        {
          top = this.rect.Top + this.rect.Height * (1 - animationValue);
        }

        this.DrawElementBase(
            series,
            engine,
            false,
            new object[] { this.rect.Left, top, this.rect.Width, height });
      }
    }

    protected override void DrawElement(IChartSeries series, ChartRenderEngine engine, bool isRotated, object[] parameters)
    {
      engine.DrawRect((double)parameters[0], (double)parameters[1], (double)parameters[2], (double)parameters[3]);
    }

    /// <summary>
    /// Builds render event arguments with the rectangle's corner as position and its size as symbol
    /// size; the series must be a ChartSeries or the casts throw.
    /// </summary>
    private SymbolEventArgs CreateRenderSymbolEventArgs(IChartSeries series, ChartRenderEngine engine, bool isRotated, object[] parameters)
    {
      var left = (double)parameters[0];
      var top = (double)parameters[1];
      var width = (double)parameters[2];
      var height = (double)parameters[3];
      C1Point posize;
      C1Size Symbolsize = new C1Size(width, height);
      posize = new C1Point(left, top);

      var elementRenderArgs = new SymbolEventArgs(engine, (ChartSeries)series, this.PointIndex, posize, Symbolsize)
      {
        SymbolSize = ((ChartSeries)series).SymbolSize
      };
      return elementRenderArgs;
    }

    /// <summary>
    /// Returns the values in the same left, top, width, height order that DrawElement reads.
    /// </summary>
    internal override object[] GetOriginalParameters()
    {
      object[] parameters = new object[4];

      parameters[0] = rect.Left;
      parameters[1] = rect.Top;
      parameters[2] = rect.Width;
      parameters[3] = rect.Height;

      return parameters;
    }

    internal override void DrawUpdate(IChartSeries series, ChartRenderEngine engine, NotifyCollectionChangedEventArgs dataIndex, bool isRotated = false, bool isStacked = false)
    {
      if (this.style != null)
      {
        engine.Style = this.style;
      }

      // Each side is interpolated linearly between startRect and endRect.
      _Rect vrect = default(_Rect);
      vrect.Left = this.startRect.Left + (this.endRect.Left - this.startRect.Left) * this.animationValue;
      vrect.Top = this.startRect.Top + (this.endRect.Top - this.startRect.Top) * this.animationValue;
      vrect.Width = this.startRect.Width + (this.endRect.Width - this.startRect.Width) * this.animationValue;
      vrect.Height = this.startRect.Height + (this.endRect.Height - this.startRect.Height) * this.animationValue;

      // A rectangle without area is skipped, as at the start of a grow or the end of a shrink,
      // where one side is 0.
      if (0 < vrect.Width && 0 < vrect.Height)
      {
        this.DrawElementBase(series, engine, isRotated,
            new object[] { vrect.Left, vrect.Top, vrect.Width, vrect.Height });
      }
    }

    /// <summary>
    /// Left empty because the previous state arrives as oldElementToDraw instead of being saved
    /// here.
    /// </summary>
    internal override void BackupData()
    {
    }

    internal override void PrepareUpdateAnimationStartAndEndStatus(NotifyCollectionChangedEventArgs eventArgs, AnimationProcessType processType, bool isAddOrRemoveElement, bool isRotated, PlotElementToDraw oldElementToDraw = null)
    {
      // Empty stands for no old element; any old element passed in must be a ColumnToDraw or the
      // cast throws.
      _Rect oldRect = _Rect.Empty;
      if (oldElementToDraw != null)
      {
        oldRect = ((ColumnToDraw)oldElementToDraw).rect;
      }

      if (isRotated)
      {
        // A new element grows from its own left edge at zero width when isAddOrRemoveElement is
        // set, otherwise from baseLine; either way it ends at rect.
        if (oldRect == _Rect.Empty)
        {
          if (isAddOrRemoveElement)
          {
            this.startRect = new _Rect(this.rect.Left, this.rect.Top, 0, this.rect.Height);
          }
          else
          {
            this.startRect = new _Rect(this.baseLine, this.rect.Top, 0, this.rect.Height);
          }
          this.endRect = this.rect;
        }
        else
        {
          // Here eventArgs must be non-null. On removal the old rectangle shrinks to zero width,
          // at its own left edge when processType is Update_Series or onto baseLine otherwise; any
          // other change moves directly from the old rectangle to the new one.
          if ((eventArgs.Action == NotifyCollectionChangedAction.Remove) && isAddOrRemoveElement)
          {
            this.startRect = oldRect;
            if (processType == AnimationProcessType.Update_Series)
            {
              this.endRect = new _Rect(oldRect.Left, oldRect.Top, 0, oldRect.Height);
            }
            else
            {
              this.endRect = new _Rect(this.baseLine, oldRect.Top, 0, oldRect.Height);
            }
          }
          else
          {
            this.startRect = oldRect;
            this.endRect = this.rect;
          }
        }
      }
      else
      {
        // Upright columns follow the same choices, with height collapsing instead, so they grow
        // from Top + Height or from baseLine.
        if (oldRect == _Rect.Empty)
        {
          if (isAddOrRemoveElement)
          {
            this.startRect = new _Rect(this.rect.Left, this.rect.Top + this.rect.Height, this.rect.Width, 0);
          }
          else
          {
            this.startRect = new _Rect(this.rect.Left, this.baseLine, this.rect.Width, 0);
          }
          this.endRect = this.rect;
        }
        else
        {
          if ((eventArgs.Action == NotifyCollectionChangedAction.Remove) && isAddOrRemoveElement)
          {
            this.startRect = oldRect;
            if (processType == AnimationProcessType.Update_Series)
            {
              this.endRect = new _Rect(oldRect.Left, oldRect.Top + oldRect.Height, oldRect.Width, 0);
            }
            else
            {
              this.endRect = new _Rect(oldRect.Left, this.baseLine, oldRect.Width, 0);
            }
          }
          else
          {
            this.startRect = oldRect;
            this.endRect = this.rect;
          }
        }
      }
    }
  }
}
