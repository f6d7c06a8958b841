/*
 * Records the target bounds and layout kind for one control in a dock layout, sorts items into
 * placement order, then applies the stored geometry to the control. Items are built from a control
 * plus bounds. They are compared through IComparable, so a sorted list orders them by kind,
 * toolbar origin, top, left and pin state. Finally, each item's Apply moves or resizes its
 * control.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.CalviNix
{
    internal class DockLayoutItem : IComparable
    {
        private Control control;
        /// <summary>
        /// tabType holds the item's DockKind and is what Apply and CompareTo branch on. splitter is
        /// exposed through IsPinned and SetPinned.
        /// </summary>
        private DockKind tabType;
        private bool splitter;

        public System.Drawing.Rectangle Bounds;
        private bool originalToolBar;

        public Control GetControl()
        {
            return control;
        }

        public void SetControl(Control value)
        {
            control = value;
        }

        public DockKind GetKind()
        {
            return tabType;
        }

        public void SetKind(DockKind value)
        {
            tabType = value;
        }

        public bool IsPinned()
        {
            return splitter;
        }

        public void SetPinned(bool value)
        {
            splitter = value;
        }

        /// <summary>
        /// A C1DockingTab gets DockKind.Fly when Locked and DockKind.Normal otherwise. Any other
        /// control keeps tabType at the enum's default value.
        /// </summary>
        public DockLayoutItem(Control control, Rectangle bounds, bool splitter)
        {
            this.control = control;
            this.splitter = splitter;

            if (control is C1DockingTab)
            {
                this.tabType = ((C1DockingTab)control).Locked ? DockKind.Fly : DockKind.Normal;
            }
            else
            {
                // Outside design mode, the control's docking and anchoring are cleared so that the
                // explicit Bounds set here are not overridden. The parent must be a CalviNixDock,
                // or the cast throws.
                if (control.Dock != DockStyle.None && !((CalviNixDock)control.Parent).IsDesignMode)
                    control.Dock = DockStyle.None;

                if (control.Anchor != (AnchorStyles.Left | AnchorStyles.Top) && !((CalviNixDock)control.Parent).IsDesignMode)
                    control.Anchor = (AnchorStyles.Left | AnchorStyles.Top);
            }
            this.Bounds = bounds;

            // True only when the parent is a DockContainer whose GetLayoutControls includes this
            // control; a null control or null parent gives false.
            this.OriginalToolBar = this.IsOriginalToolbar(control);
        }

        public DockLayoutItem(Control control, Rectangle bounds, DockKind tabType, bool splitter)
        {
            this.control = control;
            this.splitter = splitter;
            this.tabType = tabType;

            this.Bounds = bounds;

            this.OriginalToolBar = this.IsOriginalToolbar(control);
        }

        /// <summary>
        /// Takes the toolbar flag from the caller instead of inspecting the control's parent.
        /// </summary>
        public DockLayoutItem(Control control, Rectangle bounds, DockKind tabType, bool splitter, bool isOriginalToolBar)
        {
            this.control = control;
            this.splitter = splitter;
            this.tabType = tabType;

            this.Bounds = bounds;

            this.OriginalToolBar = isOriginalToolBar;
        }

        private bool OriginalToolBar
        {
            get { return originalToolBar; }
            set { originalToolBar = value; }
        }

        private bool IsOriginalToolbar(Control control)
        {
            if (control != null && control.Parent != null && control.Parent is DockContainer && ((DockContainer)control.Parent).GetLayoutControls().Contains(control))
            {
                return true;
            }
            return false;
        }

        #region IComparable Members

        /// <summary>
        /// Items are ordered first by the numeric DockKind value. Next, items flagged
        /// OriginalToolBar sort after the rest, and then items are ordered by top edge and then
        /// left edge. For example, two items of the same kind, neither an original toolbar, with
        /// tops 10 and 30 compare as 10 - 30 = -20, so the first sorts earlier; equal tops fall
        /// through to the left edges. The argument must be a DockLayoutItem or the cast throws.
        /// </summary>
        int IComparable.CompareTo(object value)
        {
            DockLayoutItem info = (DockLayoutItem)value;

            int returnValue = (int)this.tabType - (int)info.GetKind();
            if (returnValue == 0)
            {
                if (this.OriginalToolBar && !info.OriginalToolBar)
                    return 1;
                else if (info.OriginalToolBar && !this.OriginalToolBar)
                    return -1;

                returnValue = this.Bounds.Top - info.Bounds.Top;
                if (returnValue == 0)
                {
                    returnValue = this.Bounds.Left - info.Bounds.Left;
                    if (returnValue == 0)
                    {
                        // At identical positions the pinned item is ordered first; two pinned
                        // items compare as equal.
                        if (splitter && !info.IsPinned())
                            returnValue = -1;
                        else if (info.IsPinned() && !splitter)
                            returnValue = 1;
                    }
                }
            }
            return returnValue;
        }

        #endregion

        /// <summary>
        /// Normal items take the full stored rectangle, so their size changes too. Every other kind
        /// is only moved to Bounds.Location and keeps its current size.
        /// </summary>
        public void Apply()
        {
            if (this.tabType == DockKind.Normal)
            {
                ApplyBoundsLayout();
            }
            else
            {
                ApplyLocationLayout();
            }
        }

        void ApplyLocationLayout()
        {
            if (this.GetControl().Location != Bounds.Location)
            {
                // For a C1ToolBar, the move is bracketed by SuspendLocationTracking and
                // ResumeLocationTracking. Nothing happens when the control is already at the
                // target location.
                if (this.GetControl() is C1ToolBar)
                {
                    ((C1ToolBar)this.GetControl()).SuspendLocationTracking();
                }
                this.GetControl().Location = Bounds.Location;
                if (this.GetControl() is C1ToolBar)
                {
                    ((C1ToolBar)this.GetControl()).ResumeLocationTracking();
                }
            }
        }

        void ApplyBoundsLayout()
        {
            if (this.GetControl().Bounds != Bounds)
            {
                this.GetControl().Bounds = Bounds;
            }
        }
    }
}
