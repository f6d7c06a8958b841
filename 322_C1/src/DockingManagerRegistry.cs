/*
 * Keeps one process-wide list of every C1DockingManager, which each manager joins when it
 * initializes and leaves when disposed, and builds temporary lists of the managers that apply to a
 * container or a control. Docking code calls the Notify and Raise methods on such a temporary
 * list. Notify methods call every manager in order. Raise methods stop at the first manager that
 * sets Cancel and return false, so a request goes ahead only when all managers agree, while anchor
 * queries are intersected across the managers.
 */
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.CalviNix;

sealed class DockingManagerRegistry : List<C1DockingManager>
{
    private static readonly object _syncRoot = new object();
    private static volatile DockingManagerRegistry _instance;

    private DockingManagerRegistry()
    {
    }

    public static DockingManagerRegistry Instance
    {
        get
        {
            // The lock ensures that a race on first access still creates only one shared list.
            lock (DockingManagerRegistry._syncRoot)
            {
                if (_instance == null)
                    _instance = new DockingManagerRegistry();
            }
            return _instance;
        }
    }

    internal static DockingManagerRegistry GetManagersForContainer(ContainerControl container)
    {
        // Builds a new, separate list and leaves the shared one unchanged; managers match by
        // reference equality of ParentContainer, so passing null collects those with no container
        // set.
        DockingManagerRegistry formDockingManagerList = new DockingManagerRegistry();
        foreach (var manager in Instance)
        {
            if (manager.ParentContainer == container)
            {
                formDockingManagerList.Add(manager);
            }
        }

        return formDockingManagerList;
    }

    internal static DockingManagerRegistry GetManagersForControl(Control control)
    {
        DockingManagerRegistry result = new DockingManagerRegistry();

        if (control != null)
        {
            Form form = control.FindForm();
            if (form != null)
            {
                // Managers bound to the control's own form come first in the result.
                result.AddRange(GetManagersForContainer(form));
            }
            FloatingDockForm dockingTabFloatingForm = form as FloatingDockForm;
            if (dockingTabFloatingForm != null)
            {
                ContainerControl container = dockingTabFloatingForm.OwnerContainer;
                // Walks the owner chain of nested floating forms and stops after the first owner
                // that is not a FloatingDockForm, so the cast in the step only runs on floating
                // forms; e.g. a page in floating F2, owned by floating F1, owned by main form M
                // gathers the managers of F2, F1, then M.
                for (; container != null; container = (container as FloatingDockForm).OwnerContainer)
                {
                    result.AddRange(GetManagersForContainer(container));
                    if (!(container is FloatingDockForm))
                        break;
                }
            }
        }

        return result;
    }

    internal void NotifyFloatingWindowCreated(FloatingWindowCreatedEventArgs e)
    {
        foreach (var manager in this)
        {
            manager.OnFloatingWindowCreated(e);
        }
    }

    internal bool RaiseFloating(FloatingEventArgs e)
    {
        // A single manager with AllowFloat false cancels floating before any Floating handler
        // runs.
        foreach (var manager in this)
        {
            if (!manager.AllowFloat)
            {
                e.Cancel = true;
                return false;
            }
        }

        foreach (var manager in this)
        {
            // Each manager's options are written into the shared args just before its handler
            // runs, so the last manager reached decides the values left in e.
            e.FormBorderStyle = manager.FloatingWindowOptions.FormBorderStyle;
            e.MaximizeBox = manager.FloatingWindowOptions.MaximizeBox;
            manager.OnFloating(e);
            if (e.Cancel)
                return false;
        }

        return true;
    }

    internal void NotifyTabPageClosed(TabPageEventArgs e)
    {
        foreach (var manager in this)
        {
            manager.OnTabPageClosed(e);
        }
    }

    internal bool RaiseTabPageClosing(TabPageCancelEventArgs e)
    {
        foreach(var manager in this)
        {
            manager.OnTabPageClosing(e);
            if (e.Cancel)
                return false;
        }

        return true;
    }

    internal void NotifyTabPageMoved(TabPageMovedEventArgs e) {
        foreach (var m in this) {
            m.OnTabPageMoved(e);
        }
    }

    internal bool RaiseResizing(ResizingEventArgs e)
    {
        foreach (var manager in this)
        {
            manager.OnResizing(e);
            if (e.Cancel)
                return false;
        }

        return true;
    }

    internal bool RaiseResize(ResizeEventArgs e)
    {
        foreach (var manager in this)
        {
            manager.OnResize(e);
            if (e.Cancel)
                return false;
        }

        return true;
    }

    internal bool RaiseQueryAllowDrop(CalviNixDock dockTarget, C1DockingTab tabSource, Rectangle rectFloating, DockStyle dockStyle, C1DockingTab tabTarget, C1DockingTabPage pageTarget)
    {
        var e = new AllowDropEventArgs(dockTarget, tabSource, rectFloating, dockStyle, tabTarget, pageTarget);
        foreach (var manager in this)
        {
            manager.OnQueryAllowDrop(e);
            if (e.Cancel)
                return false;
        }

        return true;
    }

    internal Anchors RaiseQueryEnabledAnchors(C1DockingTab tabTarget, C1DockingTabPage pageTarget, Point point, CalviNixDock dockTarget, C1DockingTab tabSource, Anchors enabledAnchors)
    {
        var e = new DockingAnchorsEventArgs(tabTarget, pageTarget, point, dockTarget, tabSource, enabledAnchors);
        // Starts from the offered anchors and ANDs in each manager's answer; e.g. offered 0111,
        // one manager answers 0011 and another 1010, giving 0010.
        Anchors result = enabledAnchors;

        foreach (var manager in this)
        {
            manager.OnQueryEnabledAnchors(e);
            result &= e.Anchors;
        }

        // The final AND keeps any anchor that was not offered from being enabled.
        return (enabledAnchors & result);
    }

    internal bool RaiseDragging(C1DockingTab tabSource, C1DockingTabPage pageContainedMouse)
    {
        // One args object is shared, so later handlers see changes made by earlier ones.
        var e = new FloatingEventArgs(tabSource, pageContainedMouse);
        foreach (var manager in this)
        {
            manager.OnDragging(e);
            if (e.Cancel) return false;
        }
        return true;
    }

    internal void NotifyDragged(C1DockingTab tabSource, CalviNixDock dockSource)
    {
        var e = new DraggedEventArgs(tabSource, dockSource);
        foreach (var manager in this)
        {
            // Each manager may also resize its form after raising Dragged, through OnDragged.
            manager.OnDragged(e);
        }
    }


    /// <summary>
    /// Get whether pressing of Escape key, releasing the mouse and closing drag source page 
    /// should leave only the last page in parent window if there are more than one page and 
    /// there is no children windows.
    /// </summary>
    internal bool AnyCloseSingleTab
    {
        get
        {
            // True if at least one manager enables CloseSingleTab; false for an empty list.
            return this.Any(x => x.FloatingWindowOptions.CloseSingleTab);
        }
    }


    /// <summary>
    /// Max floating restrictions from all of the managers in collection.
    /// </summary>
    internal AllowedAnchors MaxAllowedAnchors
    {
        get
        {
            // Without managers the most restrictive setting, CenterCenterOnly, is used; otherwise
            // the largest enum value wins.
            if (this.Count == 0)
                return AllowedAnchors.CenterCenterOnly;

            return this.Max(x => x.FloatingWindowOptions.AllowedAnchors);
        }
    }
}
