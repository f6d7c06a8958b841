/*
 * Keeps one shared list of docking managers and relays docking events to the subset tied to a
 * container or control. Callers first build a subset with For, which filters the shared Instance
 * by ParentContainer; the subset then passes each event to its managers in list order. Cancellable
 * events stop at the first manager that sets Cancel and return false, while notification events
 * reach every manager. Anchor queries are intersected across managers, so any one manager can
 * disable an anchor.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Linq;

namespace C1.Win.CalviNix
{
    /// <summary>
    /// Managers are added to and removed from the shared Instance through the inherited List
    /// methods; the instances built by For are separate lists filtered from it.
    /// </summary>
    internal sealed class DockingManagers : List<C1DockingManager>
    {
        #region singleton implementation

        private static readonly Object SyncRoot = new Object();
        private static volatile DockingManagers _instance;

        private DockingManagers()
        {
        }

        public static DockingManagers Instance
        {
            get
            {
                // The null check sits inside the lock, so two threads reading Instance at once
                // cannot both create a list.
                lock (SyncRoot)
                {
                    if (_instance == null)
                    {
                        _instance = new DockingManagers();
                    }
                }

                return _instance;
            }
        }

        #endregion

        internal static DockingManagers For(ContainerControl parentContainer)
        {
            // A new list that is never stored in Instance, holding every manager whose
            // ParentContainer is this exact container by reference.
            DockingManagers result = new DockingManagers();

            foreach (C1DockingManager dockingManager in DockingManagers.Instance)
            {
                if (dockingManager.ParentContainer == parentContainer)
                {
                    result.Add(dockingManager);
                }
            }

            return result;
        }

        internal static DockingManagers For(Control control)
        {
            DockingManagers result = new DockingManagers();

            if (control != null)
            {
                // FindForm can return null for a control not on a form, and then no managers are
                // added by form.
                Form form = control.FindForm();
                if (form != null)
                {
                    result.AddRange(DockingManagers.For(form));
                }

                // When the form is a tab dragger window, the managers of its MasterContainer are
                // added too, so events raised from the dragger reach the managers of the container
                // it came from. A null form gives a null dragger here.
                DockingTabDragger dragger = form as DockingTabDragger;
                if (dragger != null)
                {
                    ContainerControl parentContainer = dragger.MasterContainer;
                    if (parentContainer != null)
                    {
                        result.AddRange(DockingManagers.For(parentContainer));
                    }
                }
            }

            return result;
        }

        internal void OnFloatingWindowCreated(FloatingWindowCreatedEventArgs e)
        {
            foreach (C1DockingManager dockingManager in this)
            {
                dockingManager.OnFloatingWindowCreated(e);
            }
        }

        internal bool OnFloating(FloatingEventArgs e)
        {
            // if any of the dockingManagers do not allow floating, return with e.Cancel = true
            foreach (C1DockingManager dockingManager in this)
            {
                // This check runs over every manager before any OnFloating handler is called, so
                // one manager with AllowFloat off cancels floating without raising the event at
                // all.
                if (!dockingManager.AllowFloat)
                {
                    e.Cancel = true;
                    return false;
                }
            }


            // raise OnFloating event for each of the dockingManagers. A dockingManager can cancel the floating event.
            foreach (C1DockingManager dockingManager in this)
            {
                // These two values are reset from each manager's own options before its handler
                // runs, so a change made by one handler is overwritten for the next manager, and
                // the values left in e come from the last manager reached.
                e.FormBorderStyle = dockingManager.FloatingWindowOptions.FormBorderStyle;
                e.MaximizeBox = dockingManager.FloatingWindowOptions.MaximizeBox;
                dockingManager.OnFloating(e);
                if (e.Cancel)
                {
                    return false;
                }
            }

            return true;
        }


        internal void OnTabPageClosed(TabPageEventArgs e)
        {
            foreach (C1DockingManager dockingManager in this)
            {
                dockingManager.OnTabPageClosed(e);
            }
        }

        internal bool OnTabPageClosing(TabPageCancelEventArgs e)
        {
            // raise SystemTabPageClosing event for each of the dockingManagers. A dockingManager can cancel the TabPageClosing event.
            foreach (C1DockingManager dockingManager in this)
            {
                // Stops at the first manager that cancels, so managers later in the list never see
                // a cancelled close.
                dockingManager.OnTabPageClosing(e);
                if (e.Cancel)
                {
                    return false;
                }
            }

            return true;
        }

        internal void OnTabPageMoved(TabPageMovedEventArgs e)
        {
            foreach (C1DockingManager dockingManager in this)
            {
                dockingManager.OnTabPageMoved(e);
            }
        }

        internal bool OnResizing(ResizingEventArgs e)
        {
            foreach (C1DockingManager dockingManager in this)
            {
                dockingManager.OnResizing(e);
                if (e.Cancel)
                {
                    return false;
                }
            }
            return true;
        }

        internal bool OnResize(ResizeEventArgs e)
        {
            foreach (C1DockingManager dockingManager in this)
            {
                dockingManager.OnResize(e);
                if (e.Cancel)
                {
                    return false;
                }
            }
            return true;
        }

        internal bool CanDrop(CalviNixDock targetDock, C1DockingTab targetDockingTab, Rectangle targetBounds, DockStyle targetDockStyle, C1DockingTab sourceTab, C1DockingTabPage sourceTabPage)
        {
            // One args object is shared by all managers, so a Cancel set by any of them vetoes the
            // drop; an empty list allows it.
            AllowDropEventArgs args = new AllowDropEventArgs(targetDock, targetDockingTab, targetBounds, targetDockStyle, sourceTab, sourceTabPage);

            foreach (C1DockingManager dockingManager in this)
            {
                dockingManager.OnQueryAllowDrop(args);
                if (args.Cancel)
                {
                    return false;
                }
            }

            return true;
        }

        internal Anchors QueryEnabledAnchors(C1DockingTab sourceTab, C1DockingTabPage sourceTabPage, Point screenPoint, CalviNixDock commandDockUnderCursor, C1DockingTab dockingTabUnderCursor, Anchors enabledAnchors)
        {
            DockingAnchorsEventArgs args = new DockingAnchorsEventArgs(sourceTab, sourceTabPage, screenPoint, commandDockUnderCursor, dockingTabUnderCursor, enabledAnchors);

            Anchors result = enabledAnchors;

            foreach (C1DockingManager dockingManager in this)
            {
                dockingManager.OnQueryEnabledAnchors(args);
                // Each manager's answer is ANDed into result. If three anchors are enabled on
                // input, one manager leaves two of them and another leaves just one of those two,
                // only that one remains.
                result &= args.Anchors;
            }

            // The final AND keeps the result within the anchors passed in; with no managers it
            // equals enabledAnchors.
            return (enabledAnchors & result);
        }

        internal bool CanDrag(C1DockingTab sourceTab, C1DockingTabPage sourceTabPage)
        {
            // Dragging reuses the floating arguments type, and any manager setting Cancel in
            // OnDragging blocks the drag.
            FloatingEventArgs args = new FloatingEventArgs(sourceTab, sourceTabPage);

            foreach (C1DockingManager dockingManager in this)
            {
                dockingManager.OnDragging(args);
                if (args.Cancel)
                {
                    return false;
                }
            }

            return true;
        }

        internal bool CloseSingleTab
        {
            get
            {
                // True as soon as one manager's options ask for it; false for an empty list.
                return this.Any(x => x.FloatingWindowOptions.CloseSingleTab);
            }
        }
    }
}
