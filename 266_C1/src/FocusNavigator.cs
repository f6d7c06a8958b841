/*
 * Computes the keyboard focus order over an IView's element tree. Visible focusable elements are
 * cached in depth-first order and stepped through sorted by TabIndex. The cache is rebuilt only
 * when stale, either on demand or on each paint of the host control. The constructor subscribes to
 * Paint and Dispose unsubscribes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using C1.Framework;

class FocusNavigator : IDisposable
{
    readonly IView _view;
    readonly System.Windows.Forms.Control _viewControl;
    readonly List<Element> focusableElements = new List<Element>();
    bool needRefresh = true;

    public FocusNavigator(IView view)
    {
        _view = view;
        _viewControl = view as System.Windows.Forms.Control;
        _viewControl.Paint += OnOwnerPaint;
    }

    public void Dispose()
    {
        _viewControl.Paint -= OnOwnerPaint;
    }

    public Element GetNextFocusable(Element current, bool forward, bool tabStopOnly, bool cycle)
    {
        if (needRefresh)
            RefreshElements();

        // Disabled elements are dropped, and so are elements without a TabStop flag when
        // tabStopOnly is set. OrderBy is stable, so equal TabIndex values keep tree order.
        var list = focusableElements.Where(element => (!tabStopOnly || element.GetFlags(Element.ElementFlags.TabStop)) && element.IsEnabled).OrderBy(element => element.TabIndex).ToList();
        int idx = list.IndexOf(current);
        if (idx < 0)
        {
            // Only the root element starts the walk at the first or last entry; any other element
            // not in the list leaves idx at -1 and yields null.
            if (current == _view.Element)
            {
                idx = forward ? 0 : list.Count - 1;
            }
        }
        else
        {
            // For example, with three entries, stepping forward from the last gives 0 when cycling
            // and 3 otherwise, and 3 falls outside the list so null is returned.
            idx = forward ? idx + 1 : idx - 1;

            if (idx >= list.Count & cycle)
                idx = 0;
            if (idx < 0 & cycle)
                idx = list.Count - 1;
        }

        if (idx < list.Count && idx >= 0)
        {
            return list[idx];
        }
        return null;
    }

    public void MarkDirty()
    {
        // Once stale, the flag stays set until a refresh; otherwise it follows the root element's
        // dirty state.
        if (!needRefresh)
            needRefresh = _view.Element.IsDirty;
    }

    private void OnOwnerPaint(object sender, PaintEventArgs args)
    {
        RefreshElements();
    }

    private void RefreshElements()
    {
        // These checks return without touching the cache. When Element is null or the control is
        // disposed, the cache is cleared but needRefresh stays true.
        if (!_view.HandleElementFocus)
            return;
        if (!needRefresh)
            return;
        focusableElements.Clear();
        if (_view.Element == null)
            return;
        if (_viewControl.IsDisposed)
            return;
        SaveFocusableElements(_view.Element);
        needRefresh = false;
    }

    private void SaveFocusableElements(Element e)
    {
        if (e == null)
            return;

        // An invisible element excludes its whole subtree.
        if (!e.Visible)
            return;

        if (e.Focusable)
            focusableElements.Add(e);

        if (!e.HasChildren)
            return;

        foreach (var child in e.Children.OfType<Element>())
        {
            SaveFocusableElements(child);
        }
    }
}
