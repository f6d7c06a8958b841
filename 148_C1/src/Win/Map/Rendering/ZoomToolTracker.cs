/*
 * Turns mouse input over the zoom tool into zoom changes. A left press inside the tool picks a
 * track type from the part under the cursor. The increase and decrease buttons step the zoom once
 * per click and every 100 ms while held, and the track bar or thumb sets a target zoom that
 * follows the drag and is applied when tracking ends. When zooming is disabled, presses on those
 * parts become Avoid, which captures the press without zooming. The bounds and zoom properties are
 * never set in this class, so its results depend on values assigned from outside.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.Map.Rendering
{
  internal class ZoomToolTracker : MapItemTracker
  {
    /// <summary>
    /// None means no part was hit; Avoid marks a part hit while zooming is disabled.
    /// </summary>
    internal enum TrackTypeEnum
    {
      None,
      Avoid,
      Increase,
      Decrease,
      Thumb
    }

    private Timer _timer;
    private ZoomToolTracker.TrackTypeEnum _trackType;
    /// <summary>
    /// Set once the repeat timer has stepped the zoom, so the click that ends the press adds no
    /// extra step.
    /// </summary>
    private bool _timerWorked;
    private const float ZoomTolerance = 0.01f;
    private readonly C1Map _map;
    private readonly MapZoomTool _zoomTool;

    public ZoomToolTracker(C1Map map, MapZoomTool zoomTool)
    {
      _map = map;
      _zoomTool = zoomTool;
    }

    public ZoomToolTracker.TrackTypeEnum TrackType
    {
      get
      {
        return this._trackType;
      }
    }

    public RectangleF IncreaseButtonBounds { get; set; }

    public RectangleF DecreaseButtonBounds { get; set; }

    public RectangleF TrackBarBounds { get; set; }

    public RectangleF ThumbBounds { get; set; }

    public float MaxZoom { get; set; }

    public float MinZoom { get; set; }

    public float TargetZoom { get; set; }

    public float Zoom { get; set; }

    /// <summary>
    /// An opaque or bordered tool takes hits anywhere the base test accepts. A transparent tool
    /// without a border takes them only over its buttons, bar or thumb, so clicks in its gaps reach
    /// the items beneath.
    /// </summary>
    public override bool TryHitTest(Point pt)
    {
      if (!RenderingUtils.IsBackgroundTransparent(this._zoomTool.Style) || RenderingUtils.HasBorder(this._zoomTool.Style))
        return base.TryHitTest(pt);
      return this.GetTrackType(pt) != ZoomToolTracker.TrackTypeEnum.None;
    }

    public override void DoMouseDown(MapMouseEventArgs eArgs)
    {
      if (eArgs.Handled)
        return;
      if (this.TryTrack(eArgs.EventArgs))
      {
        eArgs.Handled = true;
        this.EnterTracking(eArgs.EventArgs.Location);
        eArgs.ShouldRepaint = true;
        // Thumb tracking sets the target from the press point, and button tracking starts the
        // repeat timer. Avoid only captures the press.
        if (this._trackType == ZoomToolTracker.TrackTypeEnum.Thumb)
          this.TargetZoom = this.GetTargetZoom(this.TrackPoint);
        else if (this._trackType == ZoomToolTracker.TrackTypeEnum.Increase || this._trackType == ZoomToolTracker.TrackTypeEnum.Decrease)
          this.StartTimer();
      }
    }

    public override void DoMouseMove(MapMouseEventArgs eArgs)
    {
      if (eArgs.Handled)
        return;
      if (this.IsTracking)
      {
        eArgs.Handled = true;
        if (this.TrackType != ZoomToolTracker.TrackTypeEnum.Thumb)
          return;
        // Only thumb drags change state, and moves under about 0.01 zoom are ignored to avoid
        // needless repaints.
        float targetZoom = this.GetTargetZoom(eArgs.EventArgs.Location);
        if ((double) Math.Abs(targetZoom - this.TargetZoom) < 0.00999999977648258)
          return;
        this.TargetZoom = targetZoom;
        eArgs.ShouldRepaint = true;
      }
      else
        base.DoMouseMove(eArgs);
    }

    public override void DoMouseUp(MapMouseEventArgs eArgs)
    {
      if (eArgs.Handled)
        return;
      if (this.IsTracking)
      {
        eArgs.Handled = true;
        eArgs.ShouldRepaint = true;
        // The release point gives the final target before LeaveTracking applies it.
        if (this.TrackType == ZoomToolTracker.TrackTypeEnum.Thumb)
        {
          float targetZoom = this.GetTargetZoom(eArgs.EventArgs.Location);
          if ((double) Math.Abs(targetZoom - this.TargetZoom) > 0.00999999977648258)
            this.TargetZoom = targetZoom;
        }
        this.LeaveTracking();
      }
      else
        base.DoMouseUp(eArgs);
    }

    public override void DoMouseClick(MapEventArgs eArgs)
    {
      if (eArgs.Handled)
        return;
      base.DoMouseClick(eArgs);
      // A single step happens only if the click arrives while tracking is still active, because
      // LeaveTracking on mouse up resets the track type to None. It also needs the timer not to
      // have stepped yet.
      if (!this.IsTracking || this.TrackType != ZoomToolTracker.TrackTypeEnum.Increase && this.TrackType != ZoomToolTracker.TrackTypeEnum.Decrease || this._timerWorked)
        return;
      this.DoChangeZoom();
    }

    /// <summary>
    /// Losing focus ends tracking the way a release would, so a thumb drag still commits its
    /// target.
    /// </summary>
    public override void DoLostFocus(MapEventArgs eArgs)
    {
      if (eArgs.Handled)
        return;
      if (this.IsTracking && this.TrackType != ZoomToolTracker.TrackTypeEnum.None)
      {
        eArgs.Handled = true;
        eArgs.ShouldRepaint = true;
        this.LeaveTracking();
      }
      else
        base.DoLostFocus(eArgs);
    }

    /// <summary>
    /// Commits a thumb target that differs from Zoom by more than about 0.01, or stops the repeat
    /// timer for buttons. In every case it then clears the track type.
    /// </summary>
    internal override void LeaveTracking()
    {
      base.LeaveTracking();
      if (this.TrackType == ZoomToolTracker.TrackTypeEnum.Thumb)
      {
        if ((double) Math.Abs(this.TargetZoom - this.Zoom) > 0.00999999977648258)
          this._zoomTool.OnZoomChanged(this.TargetZoom);
      }
      else if (this.TrackType == ZoomToolTracker.TrackTypeEnum.Increase || this.TrackType == ZoomToolTracker.TrackTypeEnum.Decrease)
      {
        if (this._timer != null)
          this._timer.Stop();
      }
      this._trackType = ZoomToolTracker.TrackTypeEnum.None;
    }

    /// <summary>
    /// Buttons are tested before the bar and thumb, so a button overlapping the bar wins. An empty
    /// rectangle never matches.
    /// </summary>
    private ZoomToolTracker.TrackTypeEnum GetTrackType(Point pt)
    {
      if (!this.IncreaseButtonBounds.IsEmpty && this.IncreaseButtonBounds.Contains((PointF) pt))
        return this._map.AllowZooming ? ZoomToolTracker.TrackTypeEnum.Increase : ZoomToolTracker.TrackTypeEnum.Avoid;
      if (!this.DecreaseButtonBounds.IsEmpty && this.DecreaseButtonBounds.Contains((PointF) pt))
        return this._map.AllowZooming ? ZoomToolTracker.TrackTypeEnum.Decrease : ZoomToolTracker.TrackTypeEnum.Avoid;
      return !this.TrackBarBounds.IsEmpty && this.TrackBarBounds.Contains((PointF) pt) || !this.ThumbBounds.IsEmpty && this.ThumbBounds.Contains((PointF) pt) ? (this._map.AllowZooming ? ZoomToolTracker.TrackTypeEnum.Thumb : ZoomToolTracker.TrackTypeEnum.Avoid) : ZoomToolTracker.TrackTypeEnum.None;
    }

    /// <summary>
    /// Only a left press inside BorderBounds can track. A press in the tool that misses every part
    /// is still captured, with track type None, when the tool is opaque or bordered.
    /// </summary>
    private bool TryTrack(MouseEventArgs eArgs)
    {
      if (!eArgs.Button.HasFlag((Enum) MouseButtons.Left))
        return false;
      RectangleF borderBounds = this.BorderBounds;
      Point location = eArgs.Location;
      if (borderBounds.IsEmpty || !borderBounds.Contains((PointF) location))
      {
        this._trackType = ZoomToolTracker.TrackTypeEnum.None;
        return false;
      }
      this._trackType = this.GetTrackType(location);
      return !RenderingUtils.IsBackgroundTransparent(this._zoomTool.Style) || RenderingUtils.HasBorder(this._zoomTool.Style) || this._trackType != ZoomToolTracker.TrackTypeEnum.None;
    }

    private void StartTimer()
    {
      if (this._timer == null)
      {
        // Created on first use and reused afterwards. This WinForms Timer ticks on the UI thread,
        // so DoChangeZoom runs there.
        this._timer = new Timer() { Interval = 100 };
        this._timer.Tick += new EventHandler(this.Timer_Tick);
      }
      this._timerWorked = false;
      this._timer.Start();
    }

    private void Timer_Tick(object sender, EventArgs e)
    {
      // A tick after tracking has ended stops the timer instead of stepping.
      if (this.TrackType != ZoomToolTracker.TrackTypeEnum.Increase && this.TrackType != ZoomToolTracker.TrackTypeEnum.Decrease)
      {
        if (this._timer == null)
          return;
        this._timer.Stop();
      }
      else
      {
        this._timerWorked = true;
        this.DoChangeZoom();
      }
    }

    /// <summary>
    /// Steps by a twentieth of the zoom range, reversed for a horizontal tool in right-to-left
    /// layout, and clamps the result to MinZoom and MaxZoom. Example: a range of 2 to 20 gives a
    /// step of 0.9, so Zoom 19.5 increases to 20. A step that changes nothing, as at a limit, stops
    /// the timer.
    /// </summary>
    private void DoChangeZoom()
    {
      float step;
      if (this.TrackType == ZoomToolTracker.TrackTypeEnum.Increase)
        step = (this.MaxZoom - this.MinZoom) / 20f;
      else if (this.TrackType == ZoomToolTracker.TrackTypeEnum.Decrease)
        step = -(this.MaxZoom - this.MinZoom) / 20f;
      else
        return;
      bool horizontal = this._zoomTool.Orientation == Orientation.Horizontal;
      if (horizontal & this._map.RightToLeft == RightToLeft.Yes)
        step = -step;
      float zoom = this.Zoom + step;
      if ((double) zoom < (double) this.MinZoom)
        zoom = this.MinZoom;
      if ((double) zoom > (double) this.MaxZoom)
        zoom = this.MaxZoom;
      if ((double) Math.Abs(this.Zoom - zoom) < 0.00999999977648258)
      {
        if (this._timer == null)
          return;
        this._timer.Stop();
      }
      else
        this._zoomTool.OnZoomChanged(zoom);
    }

    /// <summary>
    /// Maps a point on the track bar to a zoom, with 6 pixels of inset at each end. A vertical bar
    /// puts MaxZoom at the top, and right-to-left mirrors a horizontal bar. Example: Top 100,
    /// Bottom 212, a range of 2 to 20 and Y 131 give fraction 0.25, inverted to 0.75, so the zoom
    /// is 15.5.
    /// </summary>
    private float GetTargetZoom(Point pt)
    {
      int vertical = this._zoomTool.Orientation == Orientation.Vertical ? 1 : 0;
      float start = this.TrackBarBounds.Top + 6f;
      float end = this.TrackBarBounds.Bottom - 6f;
      float position;
      if (vertical != 0)
      {
        position = (float) pt.Y;
      }
      else
      {
        start = this.TrackBarBounds.Left + 6f;
        end = this.TrackBarBounds.Right - 6f;
        position = this._map.RightToLeft == RightToLeft.Yes ? end - (float) pt.X + start : (float) pt.X;
      }
      // A bar under one pixel long returns the current Zoom rather than dividing by a near-zero
      // length.
      if ((double) Math.Abs(end - start) < 1.0)
        return this.Zoom;
      float fraction = (position - start) / (end - start);
      if (vertical != 0)
        fraction = 1f - fraction;
      // Points past either end clamp to the range limits.
      if ((double) fraction < 0.0)
        fraction = 0.0f;
      if ((double) fraction > 1.0)
        fraction = 1f;
      return (float) ((double) (this.MaxZoom - this.MinZoom) * (double) fraction + (double) this.MinZoom);
    }
  }
}
