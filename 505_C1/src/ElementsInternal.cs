/*
 * Single-line text boxes that the view uses as editors for its elements: one is built on the C1
 * text box and one on the standard WinForms TextBox, and both follow the same pattern. Each
 * constructor turns off multi-line input, Tab and Return acceptance and tab-stop navigation. When
 * the parent is an XView with HandleElementFocus set, IsInputKey hands Tab, Shift+Tab, Return and
 * Escape to the view, so the view decides whether the box gets them. Key, mouse and focus events
 * are first forwarded to the TextBoxElement stored in Tag, if there is one, and then to the base
 * control.
 */
using C1.Framework;
using C1.Win.DataFilter;
using C1.Win.DataFilter.Styles;
using C1.Win.TreeView;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;


/// <summary>
/// C1-based editor; it also hides the border and focus rectangle so it draws as part of the element
/// rather than as a separate boxed control.
/// </summary>
internal class C1SingleLineTextBox : C1.Win.GaldaZo.C1TextBox
{
    public C1SingleLineTextBox() : base("c1v01VsSuw7fDvcORwrtjVSFSWWhK")
    {
        Multiline = false;
        AcceptsReturn = false;
        AcceptsTab = false;
        // With TabStop false, form tab navigation does not stop on this box on its own; the view's
        // key handling manages focus instead.
        TabStop = false;
        BorderStyle = BorderStyle.None;
        ShowFocusRectangle = false;
    }

    protected override bool IsInputKey(Keys keyData)
    {
        var view = Parent as XView;
        // The view is consulted only when it is the direct parent and HandleElementFocus is set;
        // in every other case the default TextBox key rules apply.
        if (view != null && view.HandleElementFocus)
        {
            switch (keyData)
            {
                case Keys.Tab:
                case Keys.Tab | Keys.Shift:
                    if (!AcceptsTab)
                    {
                        // AcceptsTab is false from the constructor, so Tab and Shift+Tab normally
                        // go to the view, which can then move focus between elements.
                        return view.IsInputKey(this, keyData);
                    }
                    break;
                case Keys.Return:
                    if (!AcceptsReturn)
                    {
                        return view.IsInputKey(this, keyData);
                    }
                    break;
                case Keys.Return | Keys.Control:
                    // Ctrl+Return is claimed as input only for a multi-line box; with the
                    // constructor's Multiline = false it falls through to the base rules.
                    if (Multiline)
                    {
                        return true;
                    }
                    break;
                case Keys.Escape:
                    // Escape goes to the view whatever the Accepts settings are.
                    return view.IsInputKey(this, keyData);
            }
        }
        return base.IsInputKey(keyData);
    }

    protected override void OnKeyDown(KeyEventArgs e)
    {
        // Tag holds the owning element; a null or different Tag skips forwarding. The element sees
        // the key before the suppression below and before base processing, so it can set Handled
        // or SuppressKeyPress itself.
        var tbe = Tag as TextBoxElement;
        tbe?.OnKeyDown(e);

        if (e.KeyData == Keys.Tab)
        {
            if (!AcceptsTab)
            {
                // Suppressing the key press after the element has seen the key stops a tab
                // character or KeyPress event from reaching the text when tabs are not accepted.
                e.SuppressKeyPress = true;
            }
        }
        else if (e.KeyData == (Keys.Tab | Keys.Shift))
        {
            if (!AcceptsTab)
            {
                e.SuppressKeyPress = true;
            }
        }

        base.OnKeyDown(e);
    }

    protected override void OnKeyPress(KeyPressEventArgs e)
    {
        var tbe = Tag as TextBoxElement;
        tbe?.OnKeyPress(e);

        base.OnKeyPress(e);
    }

    protected override void OnKeyUp(KeyEventArgs e)
    {
        var tbe = Tag as TextBoxElement;
        tbe?.OnKeyUp(e);

        base.OnKeyUp(e);
    }

    protected override void OnMouseDown(MouseEventArgs e)
    {
        var tbe = Tag as TextBoxElement;
        tbe?.OnMouseDown(e);

        base.OnMouseDown(e);
    }

    protected override void OnMouseUp(MouseEventArgs e)
    {
        var tbe = Tag as TextBoxElement;
        tbe?.OnMouseUp(e);

        base.OnMouseUp(e);
    }

    protected override void OnMouseEnter(EventArgs e)
    {
        var tbe = Tag as TextBoxElement;
        tbe?.OnMouseEnter(e);

        base.OnMouseEnter(e);
    }

    protected override void OnMouseLeave(EventArgs e)
    {
        var tbe = Tag as TextBoxElement;
        tbe?.OnMouseLeave(e);

        base.OnMouseLeave(e);
    }

    protected override void OnLostFocus(EventArgs e)
    {
        var tbe = Tag as TextBoxElement;
        tbe?.OnLostFocus(e);

        base.OnLostFocus(e);
    }

    protected override void OnGotFocus(EventArgs e)
    {
        var tbe = Tag as TextBoxElement;
        tbe?.OnGotFocus(e);

        base.OnGotFocus(e);
    }

    public override void ThemeChanged(object theme)
    {
    }
}

/// <summary>
/// Standard WinForms counterpart; it keeps the default border and focus drawing but has the same
/// key routing and element forwarding.
/// </summary>
internal class SingleLineTextBox : TextBox
{
    public SingleLineTextBox()
    {
        Multiline = false;
        AcceptsReturn = false;
        AcceptsTab = false;
        TabStop = false;
    }

    protected override bool IsInputKey(Keys keyData)
    {
        var view = Parent as XView;
        // Same rule as the C1 box: key routing goes to the view only when the parent is an XView
        // with HandleElementFocus set.
        if (view != null && view.HandleElementFocus)
        {
            switch (keyData)
            {
                case Keys.Tab:
                case Keys.Tab | Keys.Shift:
                    if (!AcceptsTab)
                    {
                        return view.IsInputKey(this, keyData);
                    }
                    break;
                case Keys.Return:
                    if (!AcceptsReturn)
                    {
                        return view.IsInputKey(this, keyData);
                    }
                    break;
                case Keys.Return | Keys.Control:
                    if (Multiline)
                    {
                        return true;
                    }
                    break;
                case Keys.Escape:
                    return view.IsInputKey(this, keyData);
            }
        }
        return base.IsInputKey(keyData);
    }

    protected override void OnKeyDown(KeyEventArgs e)
    {
        // The element gets the event before Tab suppression and base handling, in the same order
        // as the C1 version.
        var tbe = Tag as TextBoxElement;
        tbe?.OnKeyDown(e);

        if (e.KeyData == Keys.Tab)
        {
            if (!AcceptsTab)
            {
                // Shift+Tab is checked separately below because KeyData includes the modifier, so
                // it does not match plain Tab.
                e.SuppressKeyPress = true;
            }
        }
        else if (e.KeyData == (Keys.Tab | Keys.Shift))
        {
            if (!AcceptsTab)
            {
                e.SuppressKeyPress = true;
            }
        }

        base.OnKeyDown(e);
    }

    protected override void OnKeyPress(KeyPressEventArgs e)
    {
        var tbe = Tag as TextBoxElement;
        tbe?.OnKeyPress(e);

        base.OnKeyPress(e);
    }

    protected override void OnKeyUp(KeyEventArgs e)
    {
        var tbe = Tag as TextBoxElement;
        tbe?.OnKeyUp(e);

        base.OnKeyUp(e);
    }

    protected override void OnMouseDown(MouseEventArgs e)
    {
        var tbe = Tag as TextBoxElement;
        tbe?.OnMouseDown(e);

        base.OnMouseDown(e);
    }

    protected override void OnMouseUp(MouseEventArgs e)
    {
        var tbe = Tag as TextBoxElement;
        tbe?.OnMouseUp(e);

        base.OnMouseUp(e);
    }

    protected override void OnMouseEnter(EventArgs e)
    {
        var tbe = Tag as TextBoxElement;
        tbe?.OnMouseEnter(e);

        base.OnMouseEnter(e);
    }

    protected override void OnMouseLeave(EventArgs e)
    {
        var tbe = Tag as TextBoxElement;
        tbe?.OnMouseLeave(e);

        base.OnMouseLeave(e);
    }

    protected override void OnLostFocus(EventArgs e)
    {
        var tbe = Tag as TextBoxElement;
        tbe?.OnLostFocus(e);

        base.OnLostFocus(e);
    }

    protected override void OnGotFocus(EventArgs e)
    {
        var tbe = Tag as TextBoxElement;
        tbe?.OnGotFocus(e);

        base.OnGotFocus(e);
    }
}
