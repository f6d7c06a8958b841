using System;
using System.Windows.Forms;

namespace Win.LandeRo
{
    /// <summary>
    /// Arguments for the DialogButtonClick event.
    /// </summary>
	public class DialogActionEventArgs: EventArgs
	{
		private DialogActionEnum action;

        /// <summary>
        /// Initializes a new instance of the <see cref="DialogActionEventArgs"/> class.
        /// </summary>
		public DialogActionEventArgs()
		{
			// Defaults to NoAction, so Action reads NoAction until a caller passes one or a
			// handler sets it.
			this.action = DialogActionEnum.NoAction;
		}

        /// <summary>
        /// Initializes a new instance of the <see cref="DialogActionEventArgs"/> class.
        /// </summary>
        /// <param name="action">A <see cref="DialogActionEnum"/> representing the action.</param>
		public DialogActionEventArgs(DialogActionEnum action)
		{
			this.action = action;
		}

        /// <summary>
        /// The action taken in the dialog.
        /// </summary>
		public DialogActionEnum Action
		{
			get
			{
				return(action);
			}
			// Writable, so a handler can replace the reported action.
			set
			{
				action = value;
			}
		}
	}
}
