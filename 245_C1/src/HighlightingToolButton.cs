/*
 * A tool strip button with FocusEntered and FocusLeft events, which are raised only through
 * RaiseGotFocus and RaiseLostFocus. Its UI Automation provider is a HighlightingItemProvider built
 * from the button's parent tool bar and item index on first access, subscribed at that point, and
 * unsubscribed on dispose. No standard accessible object is created.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Windows.Automation.Provider;
using System.ComponentModel;
using C1.Win.GaldaZo;

internal class HighlightingToolButton : ToolStripButton
{
    /// <summary>
    /// Backing delegates for FocusEntered and FocusLeft; because they are private, outside code
    /// reaches them only through those events.
    /// </summary>
    private event EventHandler GotFocus;

    private event EventHandler LostFocus;

    private HighlightingItemProvider highlighter;
    /// <summary>
    /// Passed to the highlighter unchanged.
    /// </summary>
    private int itemIndex;

    public HighlightingToolButton(int itemIndex)
    {
        this.itemIndex = itemIndex;
    }

    /// <summary>
    /// Unsubscribes the highlighter, then calls base.Dispose.
    /// </summary>
    protected override void Dispose(bool disposing)
    { 
        if (this.highlighter != null) this.highlighter.Unsubscribe();
        base.Dispose(disposing);
    }

    /// <summary>
    /// Add and remove retry a compare-exchange until no other thread has replaced the delegate
    /// between the read and the swap, so concurrent subscriptions are not lost.
    /// </summary>
    internal event EventHandler FocusEntered
    {
        add
        {
            EventHandler current = this.GotFocus;
            EventHandler previous;
            do
            {
                previous = current;
                EventHandler combined = (EventHandler)Delegate.Combine(previous, value);
                current = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.GotFocus, combined, previous);
            }
            while (current != previous);
        }
        remove
        {
            EventHandler current = this.GotFocus;
            EventHandler previous;
            do
            {
                previous = current;
                EventHandler combined = (EventHandler)Delegate.Remove(previous, value);
                current = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.GotFocus, combined, previous);
            }
            while (current != previous);
        }
    }

    internal event EventHandler FocusLeft
    {
        add
        {
            EventHandler current = this.LostFocus;
            EventHandler previous;
            do
            {
                previous = current;
                EventHandler combined = (EventHandler)Delegate.Combine(previous, value);
                current = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.LostFocus, combined, previous);
            }
            while (current != previous);
        }
        remove
        {
            EventHandler current = this.LostFocus;
            EventHandler previous;
            do
            {
                previous = current;
                EventHandler combined = (EventHandler)Delegate.Remove(previous, value);
                current = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.LostFocus, combined, previous);
            }
            while (current != previous);
        }
    }

    /// <summary>
    /// Raised with this button as sender; nothing happens without subscribers.
    /// </summary>
    internal void RaiseLostFocus()
    {
        if (this.LostFocus == null)
            return;
        this.LostFocus((object)this, EventArgs.Empty);
    }

    internal void RaiseGotFocus()
    {
        if (this.GotFocus == null)
            return;
        this.GotFocus((object)this, EventArgs.Empty);
    }

    /// <summary>
    /// Created once and cached; a non-null parent that is not a HighlightingToolBar makes the cast
    /// throw. Subscribe is called only at creation.
    /// </summary>
    internal HighlightingItemProvider Highlighter
    {
        get
        {
            if (this.highlighter == null)
            {
                this.highlighter = new HighlightingItemProvider(this, (HighlightingToolBar)this.Parent, this.itemIndex);
                this.highlighter.Subscribe();
            }
            return this.highlighter;
        }
    }

    /// <summary>
    /// Hidden from the designer and the editor; reading it creates the highlighter.
    /// </summary>
    [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public IRawElementProviderSimple AutomationProvider
    {
        get
        {
            return this.Highlighter;
        }
    }

    protected override AccessibleObject CreateAccessibilityInstance()
    {
        return null;
    }
}
