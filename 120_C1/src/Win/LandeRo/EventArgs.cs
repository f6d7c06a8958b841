using System;

namespace C1.Win.LandeRo
{
	#region BadWordEventArgs
	/// <summary>
	/// Event data for a word flagged as bad. The parameterless constructor reports NotInDict.
	/// </summary>
	public class BadWordEventArgs : EventArgs
	{
		private BadWordProblemEnum newBadWordProblemEnumValue;

		/// <summary>
		/// Initializes an instance of a BadWordEventArgs class
		/// </summary>
		public BadWordEventArgs ()
		{
			this.newBadWordProblemEnumValue = BadWordProblemEnum.NotInDict;
		}

		/// <summary>
		/// Initializes an instance of a BadWordEventArgs class
		/// </summary>
		public BadWordEventArgs (BadWordProblemEnum problem)
		{
			this.newBadWordProblemEnumValue = problem;
		}

		/// <summary>
		/// Gets and Sets the descriptor for the type of Bad Word Error
		/// </summary>
		public BadWordProblemEnum Problem {
			get{return this.newBadWordProblemEnumValue;}
			set{this.newBadWordProblemEnumValue = value;}
		}
	}
	#endregion
	#region CompleteEventArgs
	/// <summary>
	/// Event data raised when checking ends. Cancelled defaults to false, which means checking ran
	/// to completion.
	/// </summary>
	public class CompleteEventArgs : EventArgs
	{
		private bool newBoolValue;

		/// <summary>
		/// Initializes an instance of a CompleteEventArgs class.
		/// </summary>
		public CompleteEventArgs ()
		{
			this.newBoolValue = false;
		}

		/// <summary>
		/// Initializes an instance of a CompleteEventArgs class.
		/// </summary>
		public CompleteEventArgs (bool status)
		{
			this.newBoolValue = status;
		}

		/// <summary>
		/// Gets and Sets whether spell checking is completed or was cancelled.
		/// </summary>
		public bool Cancelled {
			get{return this.newBoolValue;}
			set{this.newBoolValue = value;}
		}
	}
	#endregion
	#region DialogActionEventArgs
	/// <summary>
	/// Event data for a dialog action. The parameterless constructor uses NoAction.
	/// </summary>
	public class DialogActionEventArgs : EventArgs
	{
		private DialogActionEnum newDlgActionValue;

		/// <summary>
		/// Initializes an instance of a DialogActionEventArgs class
		/// </summary>
		public DialogActionEventArgs ()
		{
			this.newDlgActionValue = DialogActionEnum.NoAction;
		}

		/// <summary>
		/// Initializes an instance of a DialogActionEventArgs class
		/// </summary>
		public DialogActionEventArgs (DialogActionEnum action)
		{
			this.newDlgActionValue = action;
		}

		/// <summary>
		/// Gets and Sets the type of Invalid Action
		/// </summary>
		public DialogActionEnum Action {
			get{return this.newDlgActionValue;}
			set{this.newDlgActionValue = value;}
		}
	}
	#endregion
	#region TypingErrorEventArgs
	/// <summary>
	/// Event data for a misspelling found while typing. The word and its span are read-only after
	/// construction, and only Cancel can be changed by a handler.
	/// </summary>
	public class TypingErrorEventArgs : EventArgs
	{
		private string newErrWordValue;
		private long    newSelStartValue;
		private long    newSelLengthValue;
		private bool	    newCancelValue;

		/// <summary>
		/// Initializes an instance of a TypingErrorEventArgs class
		/// </summary>
		public TypingErrorEventArgs ()
		{
			this.newCancelValue = false;
			// An empty string, not null, so handlers can read ErrWord without a null check when
			// the default constructor is used.
			this.newErrWordValue = "";
			this.newSelLengthValue = 0;
			this.newSelStartValue = 0;
		}

		/// <summary>
		/// Initializes an instance of a TypingErrorEventArgs class
		/// </summary>
		public TypingErrorEventArgs (string word, long selStart, long selLength, bool cancel)
		{
			this.newErrWordValue = word;
			this.newSelStartValue = selStart; 
			this.newSelLengthValue = selLength; 
			this.newCancelValue = cancel;
		}

		/// <summary>
		/// Gets the bad word
		/// </summary>
		public string ErrWord {
			get{return this.newErrWordValue;}
		}

		/// <summary>
		/// Gets the starting index of the word error
		/// </summary>
		public long SelStart
		{
			get{return this.newSelStartValue;}
		}
		
		/// <summary>
		/// Gets the length of the word in error
		/// </summary>
		public long SelLength
		{
			get{return this.newSelLengthValue;}
		}

		/// <summary>
		/// Gets and Sets the cancel status to stop spell checking
		/// </summary>
		public bool Cancel {
			get{return this.newCancelValue;}
			set{this.newCancelValue = value;}
		}
	}
	#endregion
	#region TypingOKEventArgs
	/// <summary>
	/// Event data for a correctly typed span. Unlike the constructor, the setters clamp values to
	/// zero or more.
	/// </summary>
	public class TypingOKEventArgs : EventArgs
	{
		private long newSelStartValue;
		private long newSelLengthValue;

		/// <summary>
		/// Initializes an instance of a TypingOKEventArgs class
		/// </summary>
		public TypingOKEventArgs ()
		{
			this.newSelLengthValue = 0;
			this.newSelStartValue = 0;
		}

		/// <summary>
		/// Initializes an instance of a TypingOKEventArgs class
		/// </summary>
		public TypingOKEventArgs (long selStart, long selLength)
		{
			this.newSelStartValue = selStart; 
			this.newSelLengthValue = selLength; 
		}

		/// <summary>
		/// Gets and Sets the starting index of a valid typed phrase
		/// </summary>
		public long SelStart
		{
			get{return this.newSelStartValue;}
			// A negative start is stored as 0, for example -5 becomes 0.
			set{this.newSelStartValue = (value >= 0) ? value : 0;}
		}
		
		/// <summary>
		/// Gets and Sets the length of the valid phrase
		/// </summary>
		public long SelLength
		{
			get{return this.newSelLengthValue;}
			// A negative length is stored as 0. The constructor does not clamp its arguments.
			set{this.newSelLengthValue = (value >= 0) ? value : 0;}
		}
	}
	#endregion
	#region SpellErrorEventArgs
	/// <summary>
	/// Event data for a checker error. The defaults are NoErrors with an empty description.
	/// </summary>
	public class SpellErrorEventArgs : EventArgs
	{
		private ErrorTypeEnum newErrorTypeValue;
		private string newErrorDescValue;

		/// <summary>
		/// Initializes an instance of a SpellErrorEventArgs class
		/// </summary>
		public SpellErrorEventArgs ()
		{
			this.newErrorDescValue = "";
			this.newErrorTypeValue = ErrorTypeEnum.NoErrors;
		}

		/// <summary>
		/// Initializes an instance of a SpellErrorEventArgs class
		/// </summary>
		public SpellErrorEventArgs (ErrorTypeEnum errorType, string errorDesc)
		{
			this.newErrorTypeValue = errorType; 
			this.newErrorDescValue = errorDesc;
		}

		/// <summary>
		/// Gets and Sets the type of the word error
		/// </summary>
		public ErrorTypeEnum ErrorType {
			get{return this.newErrorTypeValue;}
			set{this.newErrorTypeValue = value;}
		}
		
		/// <summary>
		/// Gets and Sets the description of the error
		/// </summary>
		public string ErrorDesc {
			get{return this.newErrorDescValue;}
			set{this.newErrorDescValue = value;}
		}
	}
	#endregion
	#region CheckingEventArgs
	/// <summary>
	/// Event data raised during checking. A handler sets Cancel to stop; it defaults to false.
	/// </summary>
	public class CheckingEventArgs : EventArgs
	{
		private bool newBoolValue;

		/// <summary>
		/// Initializes an instance of a CheckingEventArgs class
		/// </summary>
		public CheckingEventArgs ()
		{
			this.newBoolValue = false;
		}

		/// <summary>
		/// Initializes an instance of a CheckingEventArgs class
		/// </summary>
		public CheckingEventArgs (bool cancel)
		{
			this.newBoolValue = cancel;
		}

		/// <summary>
		/// Gets and Sets whether or not to cancel spell checking
		/// </summary>
		public bool Cancel {
			get{return this.newBoolValue;}
			set{this.newBoolValue = value;}
		}
	}
	#endregion
	#region CheckStartEventArgs
	/// <summary>
	/// Event data raised before checking starts. Cancel defaults to false.
	/// </summary>
	public class CheckStartEventArgs : EventArgs
	{
		private bool newBoolValue;

		/// <summary>
		/// Initializes an instance of a CheckStartEventArgs class
		/// </summary>
		public CheckStartEventArgs ()
		{
			this.newBoolValue = false;
		}

		/// <summary>
		/// Initializes an instance of a CheckStartEventArgs class
		/// </summary>
		public CheckStartEventArgs (bool cancel)
		{
			this.newBoolValue = cancel;
		}

		/// <summary>
		/// Gets and Sets whether or not to cancel spell checking
		/// </summary>
		public bool Cancel {
			get{return this.newBoolValue;}
			set{this.newBoolValue = value;}
		}
	}
	#endregion
	#region DictionaryItem
	/// <summary>
	/// One custom dictionary entry. Item holds the file path and starts as an empty string. Checked
	/// starts as true.
	/// </summary>
	public class DictionaryItem
	{
		private string path = String.Empty;
    private bool sta = true;

    public string Item
    {
      get { return path; }
      set { path = value; }
    }
    public bool Checked
    {
      get { return sta; }
      set { sta = value; }
    }
  }
	#endregion
	#region SuggestionEventArgs
	/// <summary>
	/// Event data for picking a suggestion.
	/// </summary>
	public class SuggestionEventArgs : EventArgs
	{
		private int newSuggIndexValue;
		private bool newCancelValue;

		/// <summary>
		/// Initializes an instance of a SuggestionEventArgs class
		/// </summary>
		public SuggestionEventArgs ()
		{
			// An index of -1 means no suggestion is chosen yet.
			this.newSuggIndexValue = -1; 
			this.newCancelValue = false;
		}

		/// <summary>
		/// Initializes an instance of a SuggestionEventArgs class
		/// </summary>
		public SuggestionEventArgs (int index, bool cancel)
		{
			this.newSuggIndexValue = index; 
			this.newCancelValue = cancel;
		}

		/// <summary>
		/// Gets and Sets whether or not to cancel a word suggestion
		/// </summary>
		public bool Cancel {
			get{return this.newCancelValue;}
			set{this.newCancelValue = value;}
		}

		/// <summary>
		/// Gets the suggestion index
		/// </summary>
		public int Index {
			get{return this.newSuggIndexValue;}
			set{this.newSuggIndexValue = value;}
		}
	}
	#endregion
	#region StringPair
	/// <summary>
	/// A mutable pair of strings. The constructor assigns both values through the properties.
	/// </summary>
	public class StringPair
	{
		private string string1 = string.Empty;
		private string string2 = string.Empty;

		public StringPair(string str1, string str2)
		{
			String1 = str1;
			String2 = str2;
		}
		public string String1
		{
			get{return string1;}
			set{string1 = value;}
		}
		public string String2
		{
			get{return string2;}
			set{string2 = value;}
		}
	}
	#endregion
}
