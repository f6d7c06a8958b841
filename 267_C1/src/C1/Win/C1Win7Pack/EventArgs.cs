using System;
using System.Collections;
using System.ComponentModel;

namespace C1.Win.C1Win7Pack
{
    /// <summary>
    /// Provides information about a thumb bar button(toolbar) that was clicked.
    /// </summary>
    public sealed class ThumbButtonEventArgs : EventArgs
    {
        #region constructor
        /// <summary> 
        /// Initializes a new instance of the <see cref="ThumbButtonEventArgs"/> class.
        /// </summary>
        internal ThumbButtonEventArgs(int index)
        {
            // Set only here and by library code, since the constructor is internal; no range
            // check, so the index is stored exactly as passed.
            Index = index;
        }
        #endregion

        /// <summary>
        /// Gets the index of the thumb bar button that was clicked.
        /// </summary>
        public int Index { get; private set; }
    }

    /// <summary>
    /// Provides information about a jump items that were removed.
    /// </summary>
    public sealed class JumpItemsRemovedEventArgs : EventArgs
    {
        #region constructor
        /// <summary> 
        /// Initializes a new instance of the <see cref="JumpItemsRemovedEventArgs"/> class.
        /// </summary>
        internal JumpItemsRemovedEventArgs(IEnumerable removedItems)
        {
            // Stores the reference as passed, with no null check and no copy, so later changes to
            // that collection show through RemovedItems.
            RemovedItems = removedItems;
        }
        #endregion

        /// <summary>
        /// Gets a collection of jump item configuration objects that contain the
        /// removed item and category information.
        /// </summary>
        public IEnumerable RemovedItems { get; private set; }
    }

    /// <summary>
    /// Provides information about one or more rejected jump list items.
    /// </summary>
    public sealed class JumpItemsRejectedEventArgs : EventArgs
    {
        #region constructor
        /// <summary> 
        /// Initializes a new instance of the <see cref="JumpItemsRejectedEventArgs"/> class.
        /// </summary>
        internal JumpItemsRejectedEventArgs(IEnumerable rejectedItems)
        {
            // As with RemovedItems, the reference is kept as given, and the non-generic
            // IEnumerable leaves handlers to cast each element.
            RejectedItems = rejectedItems;
        }
        #endregion

        /// <summary>
        /// Gets a collection of jump item configuration objects that contain the
        /// rejected item and category information.
        /// </summary>
        public IEnumerable RejectedItems { get; private set; }
    }

    /// <summary> 
    /// Provides information about a hyperlink in a task dialog that was clicked by the user.
    /// </summary>
    public sealed class TaskDialogHyperlinkClickEventArgs : EventArgs
    {
        #region constructor
        /// <summary> 
        /// Initializes a new instance of the <see cref="TaskDialogHyperlinkClickEventArgs"/> class.
        /// </summary>
        internal TaskDialogHyperlinkClickEventArgs(string hyperlink)
        {
            // Null or empty text is stored as given; the private setter keeps it fixed for every
            // handler.
            Hyperlink = hyperlink;
        }
        #endregion

        /// <summary>
        /// Gets the hyperlink associated with the <see cref="TaskDialogHyperlinkClickEventHandler"/> event.
        /// </summary>
        public string Hyperlink { get; private set; }
    }

    /// <summary> 
    /// Provides information about a timer that has ticked.
    /// </summary>
    public sealed class TaskDialogTimerTickEventArgs : EventArgs
    {
        #region constructor
        /// <summary> 
        /// Initializes a new instance of the <see cref="TaskDialogTimerTickEventArgs"/> class.
        /// </summary>
        internal TaskDialogTimerTickEventArgs(int millisecondsSinceLastTick)
        {
            // Stored as passed, with no check for zero or negative values.
            MillisecondsSinceLastTick = millisecondsSinceLastTick;
        }
        #endregion

        /// <summary>
        /// Gets the amount of time, in milliseconds, that have passed since
        /// the previous <see cref="TaskDialogTimerTickEventHandler"/> event was triggered.
        /// </summary>
        public int MillisecondsSinceLastTick { get; private set; }
    }

    /// <summary> 
    /// Provides information about a button click event of Task Dialog.
    /// </summary>
    public sealed class TaskDialogButtonClickEventArgs : CancelEventArgs
    {
        #region constructor
        /// <summary> 
        /// Initializes a new instance of the <see cref="TaskDialogButtonClickEventArgs"/> class.
        /// </summary>
        internal TaskDialogButtonClickEventArgs(string text)
        {
            // Inherits Cancel from CancelEventArgs, so a handler can set it; Text stays read-only.
            Text = text;
        }
        #endregion

        /// <summary>
        /// Gets the text of the button that was clicked by the user.
        /// </summary>
        public string Text { get; private set; }
    }
}
