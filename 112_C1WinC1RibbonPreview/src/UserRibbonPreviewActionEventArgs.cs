using System.ComponentModel;

namespace C1.Win.C1RibbonPreview
{
    /// <summary>
    /// Provides data for <see cref="C1RibbonPreview.UserRibbonPreviewAction"/> event.
    /// </summary>
    public class UserRibbonPreviewActionEventArgs : CancelEventArgs
    {
        private RibbonPreviewAction _action;

        /// <summary>
        /// Initialize a new instance of the <see cref="UserRibbonPreviewActionEventArgs"/> class.
        /// </summary>
        /// <param name="action">one of the <see cref="RibbonPreviewAction"/> values.</param>
        public UserRibbonPreviewActionEventArgs(RibbonPreviewAction action)
        {
            // The action is fixed at construction; handlers can only cancel it through Cancel, not
            // change it.
            _action = action;
        }

        /// <summary>
        /// Gets an action that is going to perform.
        /// </summary>
        public RibbonPreviewAction Action
        {
            get { return _action; }
        }
    }
}
