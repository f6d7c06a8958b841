namespace C1.Xaml.Document
{
    /// <summary>
    /// An input for FindAllText method.
    /// </summary>
    public class C1FindTextParams
	{
        private string _text;
        private bool _wholeWord;
        private bool _matchCase;

        /// <summary>
        /// Initializes a new instance of the C1FindTextParams class.
        /// </summary>
        /// <param name="text">The specified string to search for in the <see cref="BeldaTorSource"/> object.</param>
        /// <param name="wholeWord">If <see langword="true"/>, the result strings must not be part of a larger string of characters.</param>
        /// <param name="matchCase">If the value is <see langword="true"/>, the search function should be case sensitive.</param>
        public C1FindTextParams(string text, bool wholeWord, bool matchCase)
		{
			_text = text;
			_wholeWord = wholeWord;
			_matchCase = matchCase;
		}

		/// <summary>
		/// Gets the specified string to search for in the <see cref="BeldaTorSource"/> object.
		/// </summary>
		public string Text
		{
			get
			{
				return _text;
			}
		}

		/// <summary>
		/// Gets a value that determines that the result strings must not be part of a larger string of characters.
		/// </summary>
		public bool WholeWord
		{
			get { return _wholeWord; }
		}

		/// <summary>
		/// Gets a value that determines if the search function should be case sensitive.
		/// </summary>
		public bool MatchCase
		{
			get { return _matchCase; }
		}

	}

    internal class FindActionCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
    {
        private C1FindTextAction _action;
        private C1FoundPosition _position;

        /// <summary>
        /// The base receives null user state; error and cancelled come from the finished find
        /// action.
        /// </summary>
        public FindActionCompletedEventArgs(C1FindTextAction action, C1FoundPosition position, System.Exception error, bool cancelled) :
            base(error, cancelled, null) 
        {
            _action = action;
            _position = position;
        }

        /// <summary>
        /// Gets the action.
        /// </summary>
        public C1FindTextAction Action { get { return _action; } }

        /// <summary>
        /// Gets the last found position.
        /// </summary>
        public C1FoundPosition Position
        {
            get
            {
                // Throws the stored error if the action failed, or an exception if it was
                // cancelled, before the position is returned.
                RaiseExceptionIfNecessary();
                return _position;
            }
        }
    }
}
