using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.CalviNix;
using TooltipPlacementMode = C1.Win.CalviNix.RadialMenu.TooltipPlacementMode;
using Element = C1.Framework.Element;

internal partial class RadialMenuControl
{
    #region Public Properties

    /// <summary>
    /// Gets/sets the radius of the expanded menu.
    /// </summary>
    public int Radius
    {
        // Radius of the expanded ring; it must stay at least ButtonRadius.
        get => _childRadius;
        set
        {
            if (value < _buttonRadius)
            {
                throw new Exception("Radius must be greater than ButtonRadius.");
            }
            _childRadius = value;

            // The window is only resized while open, because the collapsed window is sized to
            // ButtonRadius instead.
            if (_subPopupOpened)
            {
                SetVisualRect(value);
            }
        }
    }

    /// <summary>
    /// Gets the center point in screen coordinate.
    /// </summary>
    public Point Center
    {
        // With an anchor control the stored center is in that control's client coordinates and is
        // converted here; otherwise it is already in screen coordinates.
        get => _placementSource == null ? _centerPoint : _placementSource.PointToScreen(_centerPoint);
        set
        {
            // Moving the window shifts the stored center through OnMoved, so the custom point is
            // refreshed only after the move.
            MoveBy(value.X - Center.X, value.Y - Center.Y);
            UpdateCustomPoint();
        }
    }

    /// <summary>
    /// Gets/sets the button radius.
    /// </summary>
    public int ButtonRadius
    {
        get => _buttonRadius;
        set
        {
            if (value > Radius)
            {
                throw new Exception("Radius must be greater than ButtonRadius.");
            }
            _buttonRadius = value;
            // The hit-test hole radius is the mean of both radii, e.g. ButtonRadius 40 and
            // InnerRadius 20 give 30.
            _margin = (_buttonRadius + _childButtonRadius) / 2;

            // The collapsed window is sized to the button, so it is resized only while closed.
            if (!_subPopupOpened)
            {
                SetVisualRect(value);
            }
        }
    }

    /// <summary>
    /// Gets/sets the width of the item ring.
    /// </summary>
    public int ItemWidth
    {
        get => _itemWidth;
        set => _itemWidth = value;
    }

    /// <summary>
    /// Gets/sets the inner radius.
    /// </summary>
    public int InnerRadius
    {
        get => _childButtonRadius;
        set
        {
            _childButtonRadius = value;
            // Keeps the hit-test hole radius in step with ButtonRadius, e.g. 40 and 20 give 30.
            _margin = (_buttonRadius + _childButtonRadius) / 2;
        }
    }

    /// <summary>
    /// Gets/sets the tool tip position.
    /// </summary>
    public TooltipPosition TooltipLocation
    {
        get => _tooltipPosition;
        set => _tooltipPosition = value;
    }

    /// <summary>
    /// Gets/sets whether the menu is open.
    /// </summary>
    public bool IsOpen
    {
        get => _subPopupOpened;
        set
        {
            // Assigning the current state raises no events and starts no animation.
            if (value == _subPopupOpened) return;
            var eventArgs = new CancelEventArgs(false);
            ExpandedStateChanging?.Invoke(this, eventArgs);
            // A handler of ExpandedStateChanging can veto the change, and then no state changes.
            if (eventArgs.Cancel) return;

            _subPopupOpened = value;
            if (_subPopupOpened)
            {
                // The window grows before the expand animation so that every frame fits; shrinking
                // happens only when the collapse ends.
                SetVisualRect(Radius);
            }
            AnimationStart(false);
            ExpandedStateChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// Gets/sets the placement of the popup.
    /// </summary>
    public PlacementType Placement
    {
        get => _placementTarget;
        set
        {
            if (value == _placementTarget) return;

            _placementTarget = value;
            UpdateCustomPoint();
        }
    }

    /// <summary>
    /// Gets/sets the control the menu is anchored to.
    /// </summary>
    public Control AnchorControl
    {
        get => _placementSource;
        set
        {
            if (value == _placementSource) return;

            _placementSource = value;
            UpdateCustomPoint();
        }
    }

    /// <summary>
    /// Gets/sets whether to display with animation.
    /// </summary>
    public bool AnimateTransitions
    {
        get => _animationEnabled;
        set => _animationEnabled = value;
    }

    /// <summary>
    /// Gets/sets whether to reflect opening by click.
    /// </summary>
    public bool ClickToOpen
    {
        get => _expandOnClick;
        set => _expandOnClick = value;
    }

    /// <summary>
    /// Cursor displayed when hovering the mouse.
    /// </summary>
    public Cursor HoverCursor
    {
        get => _cursor;
        set => _cursor = value;
    }

    /// <summary>
    /// Positional setting mode for tool tips.
    /// </summary>
    public TooltipPlacementMode TooltipPlacement
    {
        get => _placementMode;
        set => _placementMode = value;
    }

    /// <summary>
    /// Place as a tool tip element.
    /// </summary>
    public Element TooltipElement
    {
        get => _customElement;
        set => _customElement = value;
    }

    /// <summary>
    /// Sets the amount of separation from x-axis movement relative to the item.
    /// </summary>
    public int TooltipOffsetX
    {
        get => _tooltipPlacementMarginX;
        set => _tooltipPlacementMarginX = value;
    }

    /// <summary>
    /// Sets the amount of separation from y-axis movement relative to the item.
    /// </summary>
    public int TooltipOffsetY
    {
        get => _tooltipPlacementMarginY;
        set => _tooltipPlacementMarginY = value;
    }

    #endregion //Public Properties

    #region Private Mothods

    /// <summary>
    /// Returns the number of sectors of the current menu.
    /// </summary>
    private int GetTotalSectorCount()
    {
        // A SectorCount of -1 means the count is the sum of the item spans, e.g. spans 1, 2 and 1
        // give 4 sectors.
        if (_popup.SectorCount == -1)
        {
            int total = 0;
            for (int i = 0; i < _popup.SectorIndex; i++)
            {
                total += _popup.GetItemAt(i).SectorSpan;
            }
            return total;
        }
        return _popup.SectorCount;
    }

    /// <summary>
    /// Temporarily store the center position of a pop-up.
    /// </summary>
    private void UpdateCustomPoint()
    {
        if (_placementTarget == PlacementType.UseScreenCenter)
        {
            var bounds = Screen.PrimaryScreen.Bounds;
            // The point sits 10 pixels above the middle of the primary screen.
            _customPoint = new Point(bounds.Width / 2, bounds.Height / 2 - 10);
        }
        else
        {
            _customPoint = Center;
        }
    }

    private Rectangle GetButtonRect()
    {
        // While open or animating the window is sized to the full radius, so the button is offset
        // to the middle of that larger square.
        if (_subPopupOpened || _animating)
        {
            return new Rectangle(_childRadius - _buttonRadius + _iconRect.Left,
                _childRadius - _buttonRadius + _iconRect.Top,
                _buttonRadius * 2,
                _buttonRadius * 2);
        }
        else
        {
            return new Rectangle(_iconRect.Left, _iconRect.Top,
                _buttonRadius * 2,
                _buttonRadius * 2);
        }
    }

    private Rectangle GetPopupRect()
    {
        return new Rectangle(_iconRect.Left, _iconRect.Top,
                _childRadius * 2,
                _childRadius * 2);
    }

    private void SetVisualRect(int radius)
    {
        // The extra pixel keeps the right and bottom edges of a circle with diameter radius*2
        // inside the window.
        WindowBounds = new Rectangle(
            _customPoint.X - radius - _iconRect.Left,
            _customPoint.Y - radius - _iconRect.Top,
            radius * 2 + 1 + _iconRect.Left + _iconRect.Right,
            radius * 2 + 1 + _iconRect.Top + _iconRect.Bottom);
    }

    private void AnimationStart(bool isExpand = false)
    {
        // Without animation the window shrinks at once when closing and the final state is drawn a
        // single time.
        if (!AnimateTransitions)
        {
            if (!_subPopupOpened)
            {
                SetVisualRect(ButtonRadius);
            }
            Redraw(null);
            return;
        }

        _animating = true;
        // The ring grows from ButtonRadius to Radius while the start angle turns 80 degrees back
        // onto the wheel angle.
        Func<float, AnimationFrame> expandAnimation = complete => new AnimationFrame
        {
            Radius = (int)System.Math.Round(ButtonRadius +
            (Radius - ButtonRadius) * complete),
            StartAngle = _wheelAngle - 80f + (80f * complete),
            Width = _itemWidth
        };
        Func<float, AnimationFrame> collapseAnimation = complete => new AnimationFrame
        {
            Radius = (int)System.Math.Round(Radius -
            (Radius - ButtonRadius) * complete),
            StartAngle = _wheelAngle - (80f * complete),
            Width = _itemWidth
        };

        // Used when switching between menu levels: the radius stays fixed and the ring width
        // swells toward the middle of the run, e.g. width 30 at complete 0 or 1 gives 45, and at
        // 0.5 gives 30.
        Func<float, AnimationFrame> bendAnimation = complete => new AnimationFrame
        {
            Radius = Radius,
            StartAngle = _wheelAngle,
            Width = (int)(_itemWidth +
                _itemWidth * 2 * System.Math.Pow((complete - 0.5), 2))
        };
        float progress = 0;
        // Level changes take 18 ticks and open or close takes 20, so each increment is 1/18 or
        // 1/20.
        float pdelta = 1.0f / (isExpand ? 18 : 20);
        var animation = _subPopupOpened ? (isExpand ? bendAnimation : expandAnimation) : collapseAnimation;
        var t = new Timer();
        // Ticks run as fast as the WinForms timer allows, so the length of the animation depends
        // on the system timer resolution.
        t.Interval = 1;
        t.Tick += (ss, ee) =>
        {
            var value = animation(progress);
            // Min clamps the float sum so that the equality test below is reached exactly.
            progress = System.Math.Min(1.0f, progress + pdelta);
            // The last frame is not drawn; UpdateHoveredState(true) repaints the final state from
            // OnPaint.
            if (progress == 1.0f)
            {
                t.Stop();
                _animating = false;
                if (!_subPopupOpened)
                {
                    SetVisualRect(ButtonRadius);
                }
                UpdateHoveredState(true);
            }
            else
            {
                Redraw(value);
            }
        };
        t.Start();
    }

    #endregion //Priate Mothods
}
