using System;
using System.ComponentModel;
using Object = System.Object;
using CollectionBase = System.Collections.CollectionBase;
using System.Runtime.CompilerServices;
using C1.Win.MisaVia;
using C1.Win.RenvaLin.Localization;
using System.Collections;
using System.Windows.Forms;
using System.ComponentModel.Design.Serialization;
using System.Reflection.Emit;

namespace C1.Win.RenvaLin
{
    #region CancelTaskArgs

    /// <summary>
    /// Provides data for the corresponding events.
    /// </summary>
    public class CancelTaskArgs : CancelEventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CancelTaskArgs"/> class.
        /// </summary>
        public CancelTaskArgs(BaseTask task)
        {
            // Cancel starts false, as in CancelEventArgs. The task is stored without a null check.
            Task = task;
        }

        /// <summary>
        /// Gets the task to which this event relates. 
        /// </summary>
        public BaseTask Task { get; internal set; }
    }
    #endregion // CancelTaskArgs

    #region CancelTasksArgs

    /// <summary>
    /// Provides data for the corresponding events.
    /// </summary>
    public class CancelTasksArgs : CancelEventArgs
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="CancelTasksArgs"/> class.
        /// </summary>
        public CancelTasksArgs(BaseTask[] tasks)
        {
            // The array is stored by reference, so later changes made through the caller's array
            // are visible to handlers.
            Tasks = tasks;
        }

        /// <summary>
        /// Gets the tasks to which this event relates. 
        /// </summary>
        public BaseTask[] Tasks { get; internal set; }
    }
    #endregion // CancelTasksArgs

    #region TaskBarArgs

    /// <summary>
    /// Provides data for the <see cref="RenvaLin.TaskBarClick"/> event.
    /// </summary>
    public class TaskBarClickEventArgs : MouseEventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TaskBarClickEventArgs"/> class.
        /// </summary>
        public TaskBarClickEventArgs(BaseTask task, MouseEventArgs e)
            : base(e.Button, e.Clicks, e.X, e.Y, e.Delta)
        {
            // Button, click count, position and wheel delta are copied from e, so e must not be
            // null.
            this.Task = task;
        }

        /// <summary>
        /// Gets the task the user clicked.
        /// </summary>
        public BaseTask Task { get; private set; }
    }

    /// <summary>
    /// Provides data for <see cref="RenvaLin.TaskBarTooltipNeeded"/> event.
    /// </summary>
    public class TaskBarTooltipEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TaskBarTooltipEventArgs"/> class.
        /// </summary>
        public TaskBarTooltipEventArgs(BaseTask task, string tooltip)
        {
            // The tooltip starts as the text the control would show; a handler may replace it.
            Task = task;
            Tooltip = tooltip;
        }
        /// <summary>
        /// Gets the task whose tooltip is needed.
        /// </summary>
        public BaseTask Task { get; private set; }

        /// <summary>
        /// Gets or sets the tooltip's text.
        /// Setting this property to empty string prevents the tooltip from being appear.
        /// Setting it to null can result in an exception.
        /// </summary>
        public string Tooltip { get; set; }
    }
    #endregion // TaskBarArgs
}
