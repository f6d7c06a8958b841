using System;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Security.Permissions;

namespace C1.Win.GaldaZo
{
	#region NavigatorBeforeActionArgs
	/// <summary>
	/// Provides data for the <see cref="C1NavigatorTextBox.BeforeAction"/> event.
	/// </summary>
	public class NavigatorBeforeActionEventArgs : EventArgs
	{
		private NavigatorButtonEnum	_button;
		private int					_index;
		/// <summary>
		/// Starts false; the action goes ahead unless a handler sets it.
		/// </summary>
		private bool				_cancel;
		internal NavigatorBeforeActionEventArgs(NavigatorButtonEnum button, int index)
		{
			_button = button;
			_index = index;
		}

		/// <summary>
		/// Returns the button that is being clicked.
		/// </summary>
		public NavigatorButtonEnum Button
		{
			get {return _button;}
		}
		
		/// <summary>
		/// Gets or sets the index of the record pointer.
		/// </summary>
		public int Index
		{
			get {return _index;}
			// Writable so a handler can redirect the record pointer to another index before the
			// action runs, unlike Button, which is fixed at construction.
			set 
			{
				_index = value;
			}
		}
		/// <summary>
		/// Determines if the action should be canceled or not.
		/// </summary>
		public bool Cancel
		{
			get { return _cancel; }
			set { _cancel = value; }
		}
	}
	#endregion
	#region NavigatorAddingEventArgs
	/// <summary>
	/// Provides data for the <see cref="C1NavigatorTextBox.Adding"/> event.
	/// </summary>
	public class NavigatorAddingEventArgs : EventArgs
	{
		/// <summary>
		/// Starts false, so the record is added unless a handler sets Cancel.
		/// </summary>
		private bool _cancel;
		internal NavigatorAddingEventArgs() 
		{
		}

		/// <summary>
		/// Determines if the new record should be added or not.
		/// </summary>
		public bool Cancel
		{
			get {return _cancel;}
			set 
			{
				_cancel = value;
			}
		}
	}
	#endregion
	#region NavigatorDeletingEventArgs
	/// <summary>
	/// Provides data for the <see cref="C1NavigatorTextBox.Deleting"/> event.
	/// </summary>
	public class NavigatorDeletingEventArgs : EventArgs
	{
		private int		_index;
		/// <summary>
		/// Starts false; only Cancel is writable here, so a handler can stop the delete but cannot
		/// change which record is deleted.
		/// </summary>
		private bool	_cancel;
		internal NavigatorDeletingEventArgs(int index) 
		{
			_index = index;
		}

		/// <summary>
		/// Index of the record to be deleted
		/// </summary>
		public int Index
		{
			get {return _index;}
		}

		/// <summary>
		/// Determines if the record should be deleted.
		/// </summary>
		public bool Cancel
		{
			get {return _cancel;}
			set 
			{
				_cancel = value;
			}
		}
	}
	#endregion
	#region NavigatorEditingEventArgs
	/// <summary>
	/// Provides data for the <see cref="C1NavigatorTextBox.Editing"/> event
	/// </summary>
	public class NavigatorEditingEventArgs : EventArgs
	{
		/// <summary>
		/// Read-only, so handlers of Editing can observe the index but, having no Cancel, cannot
		/// veto the edit through these arguments.
		/// </summary>
		private int _index;
		internal NavigatorEditingEventArgs(int index) 
		{
			_index = index;
		}

		/// <summary>
		/// Index of the record to be edited
		/// </summary>
		public int Index
		{
			get {return _index;}
		}
	}
	#endregion

	#region NavigatorButtonClickEventArgs
	/// <summary>
	/// Provides data for the <see cref="C1NavigatorTextBox.ButtonClick"/> event.
	/// </summary>
	public class NavigatorButtonClickEventArgs : EventArgs
	{
		private NavigatorButtonEnum	_button;
		internal NavigatorButtonClickEventArgs(NavigatorButtonEnum button)
		{
			_button = button;
		}

		/// <summary>
		/// Button that is being clicked.
		/// </summary>
		public NavigatorButtonEnum Button
		{
			get {return _button;}
		}
	}
	#endregion

	#region NavigatorErrorEventArgs
	/// <summary>
    /// Provides data for the <see cref="C1NavigatorTextBox.Error"/> event.
	/// </summary>
	public class NavigatorErrorEventArgs : EventArgs
	{
		private NavigatorButtonEnum _button;
		/// <summary>
		/// Defaults to true, so the message box appears unless a handler of the Error event turns
		/// it off.
		/// </summary>
		private bool				_showErrorMessage = true;
		private Exception			_exception;


		private string				_errorMessage;
		/// <summary>
		/// Starts empty rather than null, so a handler that leaves the caption alone still yields a
		/// usable caption string.
		/// </summary>
		private string				_errorMessageCaption = "";
		
		internal NavigatorErrorEventArgs(NavigatorButtonEnum button, Exception exception)
		{
			_button = button;
			_exception = exception;

			// The exception is dereferenced here, so the constructor requires a non-null
			// exception; the message starts as its Message and a handler may replace it.
			_errorMessage = exception.Message;
		}

		/// <summary>
		/// Returns the button that was being clicked when exception occured.
		/// </summary>
		public NavigatorButtonEnum Button
		{
			get {return _button;}
		}

		/// <summary>
		/// Provides access to the exception.
		/// </summary>
		public Exception Exception
		{
			get {return _exception;}
		}

		/// <summary>
		/// Determines if a message box is to appear after handling <see cref="C1NavigatorTextBox.Error"/> event.
		/// </summary>
		public bool ShowErrorMessage
		{
			get {return _showErrorMessage;}
			set {_showErrorMessage = value;}
		}

		/// <summary>
		/// The actual error message the control will displayed e.g. when data cannot be saved.
		/// </summary>
		public string ErrorMessage
		{
			get { return _errorMessage; }
			set { _errorMessage = value; }
		}

		/// <summary>
		/// Message box's caption.
		/// </summary>
		public string ErrorMessageCaption
		{
			get {return _errorMessageCaption;}
			set {_errorMessageCaption = value;}
		}
	}
	#endregion

	#region NavigatorButtonConverter
	/// <summary>
	/// Provides a type converter to convert <see cref="NavigatorButtonFlags"/> values to and from other representations.
	/// </summary>
	internal class NavigatorButtonConverter: FlagsConverter
	{
		/// <summary>
		/// The flag names come from a resource string, so the text shown for each
		/// NavigatorButtonFlags value follows that string rather than the enum member names.
		/// </summary>
		public NavigatorButtonConverter(): base(typeof(NavigatorButtonFlags), GaldaZoStrings.flagsNavigatorButtons)
		{
		}
	}
	#endregion

}
