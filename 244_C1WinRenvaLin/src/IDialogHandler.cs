using System;
using System.Windows.Forms;

namespace C1.Win.RenvaLin
{
	#region ShowDialogEventArgs class
	/// <summary>
	/// Provides data for 
	/// the <see cref="RenvaLin.ShowTaskDialog"/> event, 
	/// a <see cref="RenvaLin.ShowResourceDialog"/> event or 
	/// a <see cref="RenvaLin.ShowLinkDialog"/> event.
	/// </summary>
	public class ShowDialogEventArgs : EventArgs
	{
		#region Fields (ShowDialogEventArgs)

		/// <summary>
		/// Replaceable by the event handler through Dialog, so the host can supply its own form.
		/// </summary>
		private Form _dialog;
		/// <summary>
		/// Set only by the constructor; handlers can read the type but never change it.
		/// </summary>
		private DialogType _dialogType;

		#endregion Fields (ShowDialogEventArgs)

		#region Properties (ShowDialogEventArgs)

		/// <summary>
		/// Gets or sets the dialog to handle.
		/// </summary>
		/// <value>
		/// The dialog to handle.
		/// </value>
		/// <remarks>
		/// Assign a value to this property to avoid default
		/// processing of a dialog cancelled event argument.
		/// </remarks>
		public Form Dialog
		{
			// May hold the form assigned by a handler rather than the one passed to the
			// constructor.
			get { return _dialog; }
			// Any form, or null, is stored as given; no check is made here.
			set { _dialog = value; }
		}

		/// <summary>
		/// Gets the dialog type.
		/// </summary>
		/// <value>
		/// The dialog type.
		/// </value>
		/// <remarks>
		/// This property specifies what dialog should be shown:
		/// a task dialog, a resource dialog or a link dialog
		/// </remarks>
		public DialogType DialogType
		{
			get { return _dialogType; }
		}
		#endregion Properties (ShowDialogEventArgs)

		#region Constructors (ShowDialogEventArgs)

		/// <summary>
		/// Initialises a new instance of the <see cref="ShowDialogEventArgs"/> class.
		/// </summary>
		/// <param name="dialogType">Dialog type.</param>
		/// <param name="dialog">Dialog to display.</param>
		/// <seealso cref="DialogType"/>
		public ShowDialogEventArgs(DialogType dialogType, Form dialog)
		{
			// Stored once; DialogType has no setter.
			_dialogType = dialogType;
			_dialog = dialog;
		}
		#endregion Constructors (ShowDialogEventArgs)
	}
	#endregion ShowDialogEventArgs class

	#region ShowLinkDialogEventArgs class
	/// <summary>
	/// Provides data for 
	/// the <see cref="RenvaLin.ShowLinkDialog"/> event.
	/// </summary>
	public class ShowLinkDialogEventArgs : ShowDialogEventArgs
	{
		#region Properties (ShowLinkDialogEventArgs)

		/// <summary>
		/// Gets the predecessor.
		/// </summary>
		/// <value>
		/// The predecessor.
		/// </value>
		/// <remarks>
		/// This property specifies what link should be shown.
		/// </remarks>
		public Predecessor Predecessor { get; private set; }

		#endregion Properties (ShowLinkDialogEventArgs)

		#region Constructors (ShowLinkDialogEventArgs)

		/// <summary>
		/// Initialises a new instance of the <see cref="ShowLinkDialogEventArgs"/> class.
		/// </summary>
		/// <param name="dialogType">Dialog type.</param>
		/// <param name="dialog">Dialog to display.</param>
		/// <param name="predecessor">Predecessor object.</param>
		public ShowLinkDialogEventArgs(DialogType dialogType, Form dialog, Predecessor predecessor)
			: base(dialogType, dialog)
		{
			// The private setter keeps the link fixed after construction, so every handler for one
			// event sees the same predecessor.
			this.Predecessor = predecessor;
		}

		#endregion Constructors (ShowLinkDialogEventArgs)
	}
	#endregion ShowLinkDialogEventArgs class
}
