using C1.Win.Map;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

/// <summary>
/// Represents the control's renderer.
/// </summary>
internal class MapRenderContext
{
    private readonly MapDeviceBase _control;
    /// <summary>
    /// Order is drawing order; the last entry is topmost.
    /// </summary>
    private readonly IList<VisualEntry> _items = new List<VisualEntry>();
    private RectangleF _bounds;

    /// <summary>
    /// Initializes an instance of the <see cref="MapRenderContext"/> class.
    /// </summary>
    /// <param name="control">The map device.</param>
    public MapRenderContext(MapDeviceBase control)
    {
        _control = control;
    }

    /// <summary>
    /// Gets or sets a <see cref="Graphics"/>.
    /// </summary>
    public Graphics Graphics
    {
        get { return _control.Canvas; }
        set { _control.Canvas = value; }
    }

    public MapDeviceBase Host
    {
        get { return _control; }
    }

    public RectangleF Bounds
    {
        get => _bounds;
        set => _bounds = value;
    }

    public bool RightToLeft
    {
        get { return _control.RightToLeft; }
        set { _control.RightToLeft = value; }
    }

    /// <summary>
    /// Clears an instance of the <see cref="MapRenderContext"/> class.
    /// </summary>
    public void Clear()
    {
        _items.Clear();
    }

    /// <summary>
    /// Adds item-renderer pair.
    /// </summary>
    /// <param name="item">The item to draw.</param>
    /// <param name="renderer">The renderer used to draw item.</param>
    public void Add(MapVisualItem item, MapItemHandler renderer)
    {
        // Later additions sit above earlier ones for hit testing and input.
        _items.Add(new VisualEntry(item, renderer));
    }

    /// <summary>
    /// Gets <see cref="MapVisualItem"/> visible in the specified point.
    /// </summary>
    /// <param name="location">The point of a visible item.</param>
    /// <returns>The instance of <see cref="VisualEntry"/>.</returns>
    public VisualEntry HitTest(Point location)
    {
        // Walks topmost first so the visible item under the point wins; null when nothing is hit.
        foreach (var item in _items.Reverse())
        {
            if (item.Handler.Hit(location))
            {
                return item;
            }
        }

        return null;
    }

    public void DispatchMouseDown(MouseInputEvent e)
    {
        // Topmost handler gets the event first; the first one to set Handled stops the rest.
        foreach (var item in _items.Reverse())
        {
            item.Handler.MouseDown(e);

            if (e.Handled)
            {
                return;
            }
        }
    }

    public void DispatchMouseMove(MouseInputEvent e)
    {
        foreach (var item in _items.Reverse())
        {
            item.Handler.MouseMove(e);

            if (e.Handled)
            {
                return;
            }
        }
    }

    public void DispatchMouseUp(MouseInputEvent e)
    {
        foreach (var item in _items.Reverse())
        {
            item.Handler.MouseUp(e);

            if (e.Handled)
            {
                return;
            }
        }
    }

    public void DispatchKeyDown(InputEventBase e)
    {
        // Key events follow the same topmost-first order and stop at the first handler that sets
        // Handled.
        foreach (var item in _items.Reverse())
        {
            item.Handler.ProcessKeyDown(e);
            if (e.Handled)
            {
                return;
            }
        }
    }

    public void DispatchKeyUp(InputEventBase e)
    {
        foreach (var item in _items.Reverse())
        {
            item.Handler.ProcessKeyUp(e);
            if (e.Handled)
            {
                return;
            }
        }
    }

    /// <summary>
    /// Represents a pair of item-renderer.
    /// </summary>
    internal class VisualEntry
    {
        public VisualEntry(MapVisualItem item, MapItemHandler renderer)
        {
            Item = item;
            Handler = renderer;
        }

        public MapVisualItem Item { get; private set; }

        public MapItemHandler Handler { get; private set; }
    }
}
