using System;

namespace C1.Win.GaldaZo
{
	#region NavigatorBeforeActionEventArgs
	/// <summary>
	/// Encapsulates the data for the C1Navigator.BeforeAction event.
	/// </summary>
	public class NavigatorBeforeActionEventArgs : EventArgs
	{
		#region Private instance variables
		
		private NavigatorButtonEnum _button;
        private int _index;
		/// <summary>
		/// Cancel defaults to false, so navigation proceeds unless a handler sets it.
		/// </summary>
		private bool _cancel;
		
		#endregion
		
		/// <summary>
		/// index is the record position that navigation would reach for this button; handlers may
		/// change it or set Cancel.
		/// </summary>
		internal NavigatorBeforeActionEventArgs(NavigatorButtonEnum button, int index)
		{
			_button = button;
			_index = index;
		}
		
		#region Properties
		
		/// <summary>
		/// Gets the value of the navigator's button that has been pressed.
		/// </summary>
		public NavigatorButtonEnum Button
		{
			get { return _button; }
		}
        
		/// <summary>
		/// Gets or sets a value of the record index (also Position) which would be shown after navigation.
		/// </summary>
		public int Index
		{
			get { return _index; }
            // A BeforeAction handler may redirect navigation by changing this value, so the
            // navigator has to read it back after the event returns rather than keep the index it
            // passed in.
            set { _index = value; }
		}
		
		/// <summary>
		/// Gets or sets value indicating whether the operation should be 
		/// cancelled.
		/// </summary>
		public bool Cancel
		{
			get { return _cancel; }
			set { _cancel = value; }
		}
		
		#endregion
	}
	#endregion
	
	#region NavigatorAddingEventArgs
	/// <summary>
	/// Encapsulates the data for the C1Navigator.Adding event.
	/// </summary>
	public class NavigatorAddingEventArgs : EventArgs
	{
		#region Private instances variables
		
		private bool _cancel;
		#endregion
		
		/// <summary>
		/// Adding has no index; a handler can only cancel the add.
		/// </summary>
		internal NavigatorAddingEventArgs()
		{
		}
		
		#region Properties
		
		/// <summary>
		/// Gets or sets value indicating whether the operation should be 
		/// cancelled.
		/// </summary>
		public bool Cancel
		{
			get { return _cancel; }
			set { _cancel = value; }
		}
		#endregion
	}
	#endregion

	#region NavigatorDeletingEventArgs
	/// <summary>
	/// Encapsulates the data for the C1Navigator.Deleting event.
	/// </summary>
	public class NavigatorDeletingEventArgs : EventArgs
	{
		#region Private instances variables
		private int _index;
		private bool _cancel;
		#endregion
		
		/// <summary>
		/// index is fixed at construction; a handler can only cancel the delete, not retarget it.
		/// </summary>
		internal NavigatorDeletingEventArgs(int index)
		{
			_index = index;
		}
		
		#region Properties
		
		/// <summary>
		/// Gets a value of the record index in the bound data source being deleted.
		/// </summary>
		public int Index
		{
			get { return _index; }
		}
		
		/// <summary>
		/// Gets or sets value indicating whether the operation should be 
		/// cancelled.
		/// </summary>
		public bool Cancel
		{
			get { return _cancel; }
			set { _cancel = value; }
		}
		#endregion
	}
	#endregion
	
	#region NavigatorEditingEventArgs
	/// <summary>
	/// Encapsulates the data for the C1Navigator.Editing event.
	/// </summary>
	public class NavigatorEditingEventArgs : EventArgs
	{
		#region Private instances variables
		
		private int _index;
		#endregion
		
		/// <summary>
		/// Editing carries no Cancel, so handlers are notified but cannot veto the edit.
		/// </summary>
		internal NavigatorEditingEventArgs(int index)
		{
			_index = index;
		}
		
		#region Properties
		
		/// <summary>
		/// Gets a value of the record index in the bound data source being edited.
		/// </summary>
		public int Index
		{
			get { return _index; }
		}
		#endregion
	}
	#endregion
	
	#region NavigatorButtonClickEventArgs
	/// <summary>
	/// Encapsulates the data for the C1Navigator.ButtonClick event.
	/// </summary>
	public class NavigatorButtonClickEventArgs : EventArgs
	{
		#region Private instances variables
		
		private NavigatorButtonEnum _button;
		#endregion
		
		internal NavigatorButtonClickEventArgs(NavigatorButtonEnum button)
		{
			_button = button;
		}
		
		#region Properties

		/// <summary>
		/// Gets the value of the navigator's button that has been pressed.
		/// </summary>
		public NavigatorButtonEnum Button
		{
			get { return _button; }
		}
		#endregion
	}
	#endregion
	
	#region NavigatorErrorEventArgs
	/// <summary>
	/// Encapsulates the data for the C1Navigator.Error events.
	/// </summary>
	public class NavigatorErrorEventArgs : EventArgs
	{
		#region Private instances variables
		
		private NavigatorButtonEnum _button;
		private System.Exception _exception;
		/// <summary>
		/// The standard message is shown unless a handler sets this to false.
		/// </summary>
		private bool _showErrorMessage = true;
		private string _errorMessage;
		/// <summary>
		/// The caption starts empty rather than null, so a handler that changes only the message
		/// still passes a non-null caption.
		/// </summary>
		private string _errorMessageCaption = "";
		#endregion
		
		internal NavigatorErrorEventArgs(NavigatorButtonEnum button, Exception exception)
		{
			_button = button;
			_exception = exception;
			// exception must not be null, since its Message is read here; ErrorMessage starts as
			// that text and handlers may replace it.
			_errorMessage = exception.Message;
		}
		
		#region Properties
		
		/// <summary>
		/// Gets the value of the navigator's button that has been pressed.
		/// </summary>
		public NavigatorButtonEnum Button
		{
			get { return _button; }
		}
		
		/// <summary>
		/// Gets the exception that raised this error.
		/// </summary>
		public System.Exception Exception
		{
			get { return _exception; }
		}
		
		/// <summary>
		/// Gets or sets value indicating whether to show standard error message.
		/// </summary>
		public bool ShowErrorMessage
		{
			get { return _showErrorMessage; }
			set { _showErrorMessage = value; }
		}

		/// <summary>
		/// Gets or sets value of the error message to show.
		/// </summary>
		public string ErrorMessage
		{
			get { return _errorMessage; }
			set { _errorMessage = value; }
		}

		/// <summary>
		/// Gets or sets value of the error message box title (caption).
		/// </summary>
		public string ErrorMessageCaption
		{
			get { return _errorMessageCaption; }
			set { _errorMessageCaption = value; }
		}
		#endregion
	}
	#endregion
	
	/// <summary>
	/// Designer converter for choosing which buttons are shown; it maps NavigatorButtonFlags values
	/// to the display names in GaldaZoStrings.NavigatorButtonFlagTable, so that table must stay in
	/// step with the flags.
	/// </summary>
	internal class NavigatorButtonConverter : FlagsConverter
	{
		public NavigatorButtonConverter() : base(typeof(NavigatorButtonFlags), GaldaZoStrings.NavigatorButtonFlagTable)
		{
		}
	}
}
