/*
 * Holds per-view state: a BindingContext and a list of bookmarks, each with a get and set method.
 */
using System.Collections.Generic;
using System.Collections;
using System.Windows.Forms;

internal class ViewBindingState
{
    private BindingContext _activeBinding;
    /// <summary>
    /// Null until SetBookmarks is called; the getter returns the stored list itself.
    /// </summary>
    private IList<object> _bookmarks;

    public BindingContext GetActiveBinding()
    {
        return _activeBinding;
    }

    public void SetActiveBinding(BindingContext value)
    {
        _activeBinding = value;
    }

    public IList<object> GetBookmarks()
    {
        return _bookmarks;
    }

    public void SetBookmarks(IList<object> value)
    {
        _bookmarks = value;
    }
}
