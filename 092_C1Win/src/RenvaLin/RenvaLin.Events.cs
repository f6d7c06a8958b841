using System;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Globalization;
using System.Linq.Expressions;
using C1.Win.RenvaLin.Localization;
using C1.Win.MisaVia;
using C1.Win.RenvaLin.Design;
using C1.Win.C1SuperTooltip;
using System.Windows.Forms.Design;
using C1.Win.BrateTra.Util;
using C1.Win.C1Themes.Shared;
using C1.Util;

namespace C1.Win.RenvaLin
{
    /// <summary>
    /// Represents the Gantt Chart control.
    /// </summary>
    public partial class RenvaLin : UserControl, ISupportInitialize, ISite, IC1ThemeControl
    {
        #region Events

        /// <summary>
        /// Occurs when the value of the <see cref="CultureInfo"/> property changes.
        /// </summary>
        [C1Category("Schedule")]
        [C1Description("RenvaLin.CultureInfoChanged", "Occurs when the value of the CultureInfo property changes.")]
        public event EventHandler CultureInfoChanged
        {
            // Subscriptions are kept in a private delegate field rather than the default event
            // storage, and the On method invokes that field.
            add { cultureInfoChangedHandler += value; }
            remove { cultureInfoChangedHandler -= value; }
        }
        /// <summary>
        /// Raises the <see cref="RenvaLin.CultureInfoChanged"/> event for wrapper famework controls.
        /// </summary>
        /// <param name="e">Event parameters.</param>
        protected virtual void OnCultureInfoChanged(EventArgs e)
        {
            // The backing delegate is null while nothing is subscribed, so this check is required
            // before invoking. The method is virtual so that wrapper controls can observe or
            // replace the notification.
            if (cultureInfoChangedHandler != null)
                cultureInfoChangedHandler(this, e);
        }

        /// <summary>
        /// Internal entry point for the culture change. It always passes EventArgs.Empty, so
        /// handlers must read the new culture from the control rather than from the arguments.
        /// </summary>
        internal void RaiseCultureInfoChanged()
        {
            this.OnCultureInfoChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Occurs when the selected task index changes.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("RenvaLin.SelectedIndexChanged", "Occurs when the selected task index changes.")]
        public event EventHandler SelectedIndexChanged
        {
            add { selectedIndexChangedHandler += value; }
            remove { selectedIndexChangedHandler -= value; }
        }
        /// <summary>
        /// Raises the <see cref="RenvaLin.SelectedIndexChanged"/> event for wrapper famework controls.
        /// </summary>
        /// <param name="e">Event parameters.</param>
        protected virtual void OnSelectedIndexChanged(EventArgs e)
        {
            if (this.selectedIndexChangedHandler != null)
                this.selectedIndexChangedHandler(this, e);
        }


        /// <summary>
        /// Scrolls the selected row into view before notifying. Handlers that read the visible rows
        /// or the scroll position then see the new selection already on screen.
        /// </summary>
        private void RaiseSelectedIndexChanged()
        {
            // This must stay ahead of OnSelectedIndexChanged. Swapping the order would let
            // handlers run against the old scroll position.
            EnsureVisibleRow();
            OnSelectedIndexChanged(EventArgs.Empty);
        }



        /// <summary>
        /// Occurs when the ZoomFactor property is changed.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("RenvaLin.ZoomFactorChanged", "Occurs when the ZoomFactor property is changed.")]
        public event EventHandler ZoomFactorChanged
        {
            add { zoomFactorChangedHandler += value; }
            remove { zoomFactorChangedHandler -= value; }
        }
        /// <summary>
        /// Raises the <see cref="RenvaLin.ZoomFactorChanged"/> event for wrapper famework controls.
        /// </summary>
        /// <param name="e">Event parameters.</param>
        protected virtual void OnZoomFactorChanged(EventArgs e)
        {
            if (this.zoomFactorChangedHandler != null)
                this.zoomFactorChangedHandler(this, e);
        }

        /// <summary>
        /// Pairs with RaiseBeforeZoomFactorChange. Handlers on the after event can read the new
        /// ZoomFactor from the control.
        /// </summary>
        private void RaiseZoomFactorChanged()
        {
            OnZoomFactorChanged(EventArgs.Empty);
        }


        /// <summary>
        /// Occurs before the ZoomFactor property changes.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("RenvaLin.BeforeZoomFactorChange", "Occurs before the ZoomFactor property changes.")]
        public event EventHandler BeforeZoomFactorChange
        {
            add { beforeZoomFactorChangeHandler += value; }
            remove { beforeZoomFactorChangeHandler -= value; }
        }
        /// <summary>
        /// Raises the <see cref="RenvaLin.BeforeZoomFactorChange"/> event for wrapper famework controls.
        /// </summary>
        /// <param name="e">Event parameters.</param>
        protected virtual void OnBeforeZoomFactorChange(EventArgs e)
        {
            if (this.beforeZoomFactorChangeHandler != null)
                this.beforeZoomFactorChangeHandler(this, e);
        }

        /// <summary>
        /// Raised with plain EventArgs, so unlike the printing and filtering events, a handler
        /// cannot veto a zoom change here.
        /// </summary>
        private void RaiseBeforeZoomFactorChange()
        {
            OnBeforeZoomFactorChange(EventArgs.Empty);
        }

        /// <summary>
        /// Fired before print.
        /// </summary>
        [C1Category("Printing")]
        [C1Description("RenvaLin.BeforePrint", "Fired before print.")]
        public event System.ComponentModel.CancelEventHandler BeforePrint
        {
            add { beforePrintHandler += value; }
            remove { beforePrintHandler -= value; }
        }
        /// <summary>
        /// Raises the <see cref="RenvaLin.BeforePrint"/> event for wrapper famework controls.
        /// </summary>
        /// <param name="e">Event parameters.</param>
        protected virtual void OnBeforePrint(System.ComponentModel.CancelEventArgs e)
        {
            // A handler can set e.Cancel. The caller must check e.Cancel after this returns and
            // stop printing when it is set.
            if (this.beforePrintHandler != null)
                this.beforePrintHandler(this, e);
        }

        /// <summary>
        /// Fired before showing print preview.
        /// </summary>
        [C1Category("Printing")]
        [C1Description("RenvaLin.BeforePrintPreview", "Fired before showing print preview.")]
        public event System.ComponentModel.CancelEventHandler BeforePrintPreview
        {
            add { beforePrintPreviewHandler += value; }
            remove { beforePrintPreviewHandler -= value; }
        }
        /// <summary>
        /// Raises the <see cref="RenvaLin.BeforePrintPreview"/> event for wrapper famework controls.
        /// </summary>
        /// <param name="e">Event parameters.</param>
        protected virtual void OnBeforePrintPreview(System.ComponentModel.CancelEventArgs e)
        {
            // The cancel rule is the same as BeforePrint. The caller has to read e.Cancel after
            // this call and skip showing the preview when it is set.
            if (this.beforePrintPreviewHandler != null)
                this.beforePrintPreviewHandler(this, e);
        }

        /// <summary>
        /// Fires before filter.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("RenvaLin.BeforeFilter", "Fires before filter.")]
        public event System.ComponentModel.CancelEventHandler BeforeFilter
        {
            add { beforeFilterHandler += value; }
            remove { beforeFilterHandler -= value; }
        }
        /// <summary>
        /// Raises the <see cref="RenvaLin.BeforeFilter"/> event for wrapper famework controls.
        /// </summary>
        /// <param name="e">Event parameters.</param>
        protected virtual void OnBeforeFilter(System.ComponentModel.CancelEventArgs e)
        {
            // A handler that sets e.Cancel asks the caller to leave the current filter untouched,
            // and AfterFilter is then not expected.
            if (this.beforeFilterHandler != null)
                this.beforeFilterHandler(this, e);
        }

        /// <summary>
        /// Fires after filtered.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("RenvaLin.AfterFilter", "Fires after filtered.")]
        public event EventHandler AfterFilter
        {
            add { afterFilterHandler += value; }
            remove { afterFilterHandler -= value; }
        }
        /// <summary>
        /// Raises the <see cref="RenvaLin.AfterFilter"/> event for wrapper famework controls.
        /// </summary>
        /// <param name="e">The event parameters.</param>
        protected virtual void OnAfterFilter(EventArgs e)
        {
            if (this.afterFilterHandler != null)
                this.afterFilterHandler(this, e);
        }
        /// <summary>
        /// Uses plain EventArgs. Filtering can only be vetoed earlier, through BeforeFilter.
        /// </summary>
        private void RaiseAfterFilter()
        {
            OnAfterFilter(EventArgs.Empty);
        }

        /// <summary>
        /// Fires before a new task is added by the user.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("RenvaLin.BeforeAddTask", "Fires before a new task is added by the user.")]
        public event CancelTaskEventHandler BeforeAddTask
        {
            add { beforeAddTaskHandler += value; }
            remove { beforeAddTaskHandler -= value; }
        }
        /// <summary>
        /// Raises the <see cref="RenvaLin.BeforeAddTask"/> event for wrapper famework controls.
        /// </summary>
        /// <param name="e">The event parameters.</param>
        protected virtual void OnBeforeAddTask(CancelTaskArgs e)
        {
            if (this.beforeAddTaskHandler != null)
                this.beforeAddTaskHandler(this, e);
        }

        /// <summary>
        /// Builds a fresh CancelTaskArgs for each call, so a veto from an earlier add attempt never
        /// carries over. Cancel starts false, so with no subscribers this returns true and the add
        /// goes ahead.
        /// </summary>
        internal bool ConfirmAddTask(BaseTask task)
        {
            CancelTaskArgs args = new CancelTaskArgs(task);
            // Every subscriber in the chain receives the same args object, so a later handler sees
            // and can overwrite the Cancel value set by an earlier one. The value left after the
            // last handler decides the result.
            OnBeforeAddTask(args);
            // The result is inverted, so true means "go ahead". Callers must skip the add when
            // this returns false.
            return !args.Cancel;
        }

        /// <summary>
        /// Fires before a task is removed by the user.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("RenvaLin.BeforeRemoveTask", "Fires before a task is removed by the user.")]
        public event CancelTaskEventHandler BeforeRemoveTask
        {
            add { beforeRemoveTaskHandler += value; }
            remove { beforeRemoveTaskHandler -= value; }
        }
        /// <summary>
        /// Raises the <see cref="RenvaLin.BeforeRemoveTask"/> event for wrapper famework controls.
        /// </summary>
        /// <param name="e">The event parameters.</param>
        protected virtual void OnBeforeRemoveTask(CancelTaskArgs e)
        {
            if (this.beforeRemoveTaskHandler != null)
                this.beforeRemoveTaskHandler(this, e);
        }

        /// <summary>
        /// Follows the same rule as ConfirmAddTask. It returns true unless the handlers leave
        /// Cancel set, and the caller must keep the task when it returns false.
        /// </summary>
        internal bool ConfirmRemoveTask(BaseTask task)
        {
            CancelTaskArgs args = new CancelTaskArgs(task);
            OnBeforeRemoveTask(args);
            return !args.Cancel;
        }

        /// <summary>
        /// Fires before the user finished editing a task.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("RenvaLin.BeforeEditTask", "Fires before the user finished editing a task.")]
        public event CancelTaskEventHandler BeforeEditTask
        {
            add { beforeEditTaskHandler += value; }
            remove { beforeEditTaskHandler -= value; }
        }
        /// <summary>
        /// Raises the <see cref="RenvaLin.BeforeEditTask"/> event for wrapper famework controls.
        /// </summary>
        /// <param name="e">The event parameters.</param>
        protected virtual void OnBeforeEditTask(CancelTaskArgs e)
        {
            if (this.beforeEditTaskHandler != null)
                this.beforeEditTaskHandler(this, e);
        }

        /// <summary>
        /// Runs before the user's edit is committed. Returning false asks the caller to drop the
        /// edit, which leaves the task's state as the handler last saw it.
        /// </summary>
        internal bool ConfirmEditTask(BaseTask task)
        {
            CancelTaskArgs args = new CancelTaskArgs(task);
            OnBeforeEditTask(args);
            return !args.Cancel;
        }

        /// <summary>
        /// Fires after the user finished editing a task.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("RenvaLin.AfterEditTask", "Fires after the user finished editing a task.")]
        public event CancelTaskEventHandler AfterEditTask
        {
            add { afterEditTaskHandler += value; }
            remove { afterEditTaskHandler -= value; }
        }
        /// <summary>
        /// Raises the <see cref="RenvaLin.AfterEditTask"/> event for wrapper famework controls.
        /// </summary>
        /// <param name="e">The event parameters.</param>
        protected virtual void OnAfterEditTask(CancelTaskArgs e)
        {
            if (this.afterEditTaskHandler != null)
                this.afterEditTaskHandler(this, e);
        }

        /// <summary>
        /// Although the edit has already finished, handlers are still given a CancelTaskArgs. The
        /// returned flag lets the caller act on a cancel raised after the edit.
        /// </summary>
        internal bool ConfirmAfterEditTask(BaseTask task)
        {
            CancelTaskArgs args = new CancelTaskArgs(task);
            // Passes through the overridable OnAfterEditTask, so a derived wrapper that suppresses
            // the base call also suppresses the veto, and this method then returns true.
            OnAfterEditTask(args);
            return !args.Cancel;
        }

        /// <summary>
        ///  Fires before the dialog shows.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("RenvaLin.ShowDialog", "Fires before the dialog shows.")]
        public event ShowDialogEventHandler ShowDialog
        {
            add { showDialogHandler += value; }
            remove { showDialogHandler -= value; }
        }
        /// <summary>
        /// Raises the <see cref="RenvaLin.ShowDialog"/> event for wrapper famework controls.
        /// </summary>
        /// <param name="e">The event parameters.</param>
        protected virtual void OnShowDialog(ShowDialogEventArgs e)
        {
            // A handler may change the ShowDialogEventArgs. Any decision about the dialog is read
            // from e after this returns.
            if (this.showDialogHandler != null)
                this.showDialogHandler(this, e);
        }
        #region new superclass native events
        /// <summary>
        /// The new keyword hides the inherited event. Code that subscribes through a reference
        /// typed as RenvaLin adds to this class's field, not to the base UserControl event. A
        /// reference typed as the base class still reaches the inherited event.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new event System.EventHandler AutoValidateChanged
        {
            add { autoValidateChangedHandler += value; }
            remove { autoValidateChangedHandler -= value; }
        }
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new event System.EventHandler AutoSizeChanged
        {
            add { autoSizeChangedHandler += value; }
            remove { autoSizeChangedHandler -= value; }
        }
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new event System.EventHandler ContextMenuStripChanged
        {
            add { contextMenuStripChangedHandler += value; }
            remove { contextMenuStripChangedHandler -= value; }
        }
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new event System.EventHandler BackgroundImageChanged
        {
            add { backgroundImageChangedHandler += value; }
            remove { backgroundImageChangedHandler -= value; }
        }
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new event System.EventHandler BackgroundImageLayoutChanged
        {
            add { backgroundImageLayoutChangedHandler += value; }
            remove { backgroundImageLayoutChangedHandler -= value; }
        }
        /// <summary>
        /// Hides Control.Click. Subscribers through RenvaLin are stored in clickHandler and
        /// reach the base event's raising only if this class invokes that field itself.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new event System.EventHandler Click
        {
            add { clickHandler += value; }
            remove { clickHandler -= value; }
        }
        /// <summary>
        /// Hides Control.DoubleClick in the same way, so those handlers are stored in
        /// doubleClickHandler and not in the inherited event.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new event System.EventHandler DoubleClick
        {
            add { doubleClickHandler += value; }
            remove { doubleClickHandler -= value; }
        }
        /// <summary>
        /// Keeps the ControlEventHandler signature of the inherited ControlAdded event, so existing
        /// handler methods still bind. They are stored in controlAddedHandler.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new event System.Windows.Forms.ControlEventHandler ControlAdded
        {
            add { controlAddedHandler += value; }
            remove { controlAddedHandler -= value; }
        }
        #endregion
        #endregion
    }
}
