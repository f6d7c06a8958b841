using System;
using System.Windows.Forms;
using System.Drawing;
using C1.Framework;
using C1.Win.Ribbon;
using System.Windows.Forms.VisualStyles;

/// <summary>
/// CheckButtonElement inside XRibbonToggleButton.
/// </summary>
class ToggleButtonElement : CheckButtonElement
{
    #region ** public method.

    public override Image GetCheckboxImage(CheckBoxState state)
    {
        // Returns null so no checkbox glyph is drawn.
        return null;
    }

    #endregion

    /// <summary>
    /// RibbonButton specific handling (without putting some property to base Class)
    /// OnClick event for the button.
    /// </summary>
    protected override void OnClick()
    {
        ((XRibbonToggleButton)Parent).DoClick();
    }

    /// <summary>
    /// RibbonButton specific handling (without putting some property to base Class)
    /// OnCheckedChanged event for the button.
    /// </summary>
    protected override void OnCheckedChanged()
    {
        ((XRibbonToggleButton)Parent).OnCheckedChanged();
    }

    protected override Image GetCheckboxImage()
    {
        return null;
    }

    #region ** MouseHover variables.

    /// <summary>
    /// Set only by an enabled, hot left press. Cleared by left release or lost capture. While set,
    /// mouse moves track the press and release may click.
    /// </summary>
    private bool _bCheckClicked;
    #endregion MouseHover variables.

    #region ** Event handling
    /// <summary>
    /// Called by Element when the mouse leaves the Element boundaries and hover
    /// detection in enabled.
    /// </summary>
    /// <param name="e">An EventArgs that contains event data.</param>
    public override void OnMouseLeaveHover(EventArgs e)
    {
        IsPressed = false;
        IsHot = false;
    }

    public override void OnMouseMove(MouseEventArgs e)
    {
        base.OnMouseMove(e);

        if (_bCheckClicked)
        {
            bool p = RibbonUtil.IsMouseOver(this);
            // During a press, dragging off clears both pressed and hot, and dragging back restores
            // them.
            IsHot = IsPressed = p;
        }
    }

    #region ** OnStateChanged.
    /// <summary>
    /// Occurs when the ElementFlags state of the Element changes.
    /// </summary>
    /// <param name="OldState">The ElementFlags enumeration that represents the previous
    /// state of the Element.</param>
    protected override void OnStateChanged(ElementFlags OldState)
    {
        base.OnStateChanged(OldState);

        XRibbonToggleButton Parent = (XRibbonToggleButton)(this.Parent);

        // Compare with the old flags so the owner is told only on a real change, not on every
        // state update.
        if (IsPressed != ((OldState & ElementFlags.Pressed) == ElementFlags.Pressed))
        {
            ((Element)Parent).IsPressed = IsPressed;
            Parent.OnPressedChanged();
        }

        if (IsHot != ((OldState & ElementFlags.Hot) == ElementFlags.Hot))
        {
            ((Element)Parent).IsHot = IsHot;
            Parent.OnState();

            //clear other buttons Hots
            if (IsHot)
            {
                Element parent = ((Element)Parent).Parent;
                // Inside a ToggleButtonContainer, step up one level so buttons beside the
                // container also lose hot.
                if (parent is ToggleButtonContainer)
                {
                    parent = parent.Parent;
                }

                foreach (Element child in parent.Children)
                {
                    if (child is XRibbonButton)
                    {
                        if (child != Parent)
                        {
                            ((Element)((XRibbonButton)child).mButtonElement).IsHot = false;
                        }
                    }
                    else if (child is XRibbonDropDownBase)
                    {
                        ((Element)((XRibbonDropDownBase)child).mButtonElement).IsHot = false;
                        if (child is XRibbonSplitButton)
                        {
                            ((Element)((XRibbonSplitButton)child).mDropDownButtonElement).IsHot = false;
                        }
                    }
                    else if (child is ToggleButtonContainer)
                    {
                        // Every child of a ToggleButtonContainer is cast to XRibbonToggleButton,
                        // so any other child type throws here.
                        foreach (XRibbonToggleButton otherChild in ((Element)child).Children)
                        {
                            if (otherChild != Parent)
                            {
                                ((Element)otherChild.mButtonElement).IsHot = false;
                            }
                        }
                    }
                }
            }
        }
    }
    #endregion OnStateChanged.

    /// <summary>
    /// Called by Element when the mouse button is pressed.
    /// </summary>
    /// <param name="e">A MouseEventArgs that contains event data.</param>
    public override void OnMouseDown(MouseEventArgs e)
    {
        XRibbonToggleButton p = (XRibbonToggleButton)this.Parent;

        if (IsEnabled && IsHot)
        {
            if (e.Button == MouseButtons.Left)
            {
                p.Focus();
                _bCheckClicked = true;
            }

            base.OnMouseDown(e);
        }

        // Right presses always go to the owner, even when disabled or not hot.
        if (e.Button == MouseButtons.Right)
        {
            p.OnMouseDown(e);
        }
    }

    public override void OnMouseUp(MouseEventArgs e)
    {
        // When disabled, hot passes to the nearest enabled ancestor, if there is one.
        if (!IsEnabled)
        {
            Element root = RibbonUtil.GetEnabledAncestor(this);
            if (root != null)
            {
                root.IsHot = true;
            }
        }
        else
        {
            // A click needs a left press that started on this element while it was enabled and
            // hot. It fires only if the pointer is still over the element on release. Either way
            // the pressed look is dropped.
            if (IsHot && e.Button == MouseButtons.Left && _bCheckClicked)
            {
                if (RibbonUtil.IsMouseOver(this))
                {
                    OnClick();
                }
                IsPressed = false;
            }
        }

        if (e.Button == MouseButtons.Left)
        {
            _bCheckClicked = false;
        }
        else if (e.Button == MouseButtons.Right)
        {
            ((XRibbonElement)Parent).OnMouseUp(e);
        }
    }

    /// <summary>
    /// Losing capture cancels the press without a click.
    /// </summary>
    public override void OnMouseLostCapture(MouseEventArgs e)
    {
        if (_bCheckClicked)
        {
            IsPressed = false;
            _bCheckClicked = false;
        }
    }

    #endregion
}
