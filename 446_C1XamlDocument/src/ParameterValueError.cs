using System.Collections.Generic;
using System.ComponentModel;

namespace C1.Xaml.Document
{
    /// <summary>
    /// Represents parameter value error.
    /// </summary>
    public class ParameterValueError
    {
        private Parameter _parameter;
        private object _value;
        private string _errorMessage;

        /// <summary>
        /// Initializes a new instance of the <see cref="ParameterValueError"/> class.
        /// </summary>
        /// <param name="parameter">The parameter which value is wrong.</param>
        /// <param name="value">The new parameter value which was wrong.</param>
        /// <param name="errorMessage">Message describing value error.</param>
        public ParameterValueError(Parameter parameter, object value, string errorMessage)
        {
            _parameter = parameter;
            _value = value;
            _errorMessage = errorMessage;
        }

        /// <summary>
        /// Gets the parameter which value is wrong.
        /// </summary>
        public Parameter Parameter
        {
            get { return _parameter; }
        }

        /// <summary>
        /// Gets the new parameter value which was wrong.
        /// </summary>
        public object Value
        {
            get { return _value; }
        }

        /// <summary>
        /// Gets the a message describing value error.
        /// </summary>
        public string ErrorMessage
        {
            get { return _errorMessage; }
        }
    }

    /// <summary>
    /// Provides data for the ApplyParameterValuesCompleted event.
    /// </summary>
    public class ApplyParameterValuesCompletedEventArgs : AsyncCompletedEventArgs
    {
        private List<ParameterValueError> _errors;

        /// <summary>
        /// Initializes the object.
        /// </summary>
        /// <param name="errors">The array of parameters with invalid values, or null if all values were correct.</param>
        /// <param name="error">An error where one occurred when processing an apply parameter values request.</param>
        /// <param name="cancelled">Indicates whether an apply parameter values request was canceled.</param>
        public ApplyParameterValuesCompletedEventArgs(List<ParameterValueError> errors, System.Exception error, bool cancelled)
            : base(error, cancelled, null)
        {
            _errors = errors;
        }

        /// <summary>
        /// Gets the array of parameter errors.
        /// </summary>
        public List<ParameterValueError> Errors
        {
            get { return _errors; }
        }
    }

    /// <summary>
    /// Provides data for the CheckParameterValuesCompleted event.
    /// </summary>
    public class CheckParameterValuesCompletedEventArgs : AsyncCompletedEventArgs
    {
        private List<ParameterValueError> _parameterErrors;

        /// <summary>
        /// Initializes the object.
        /// </summary>
        /// <param name="parameterErrors">The array of parameter errors.</param>
        /// <param name="error">An error where one occurred when processing a check parameter values request.</param>
        /// <param name="cancelled">Indicates whether a check parameter values request was canceled.</param>
        public CheckParameterValuesCompletedEventArgs(List<ParameterValueError> parameterErrors, System.Exception error, bool cancelled)
            : base(error, cancelled, null)
        {
            _parameterErrors = parameterErrors;
        }

        /// <summary>
        /// Gets the array of parameters with invalid values, or null if all values were correct.
        /// </summary>
        public List<ParameterValueError> ParameterErrors
        {
            // RaiseExceptionIfNecessary throws when the request was cancelled or failed, so check
            // Cancelled and Error before reading the result.
            get { RaiseExceptionIfNecessary(); return _parameterErrors; }
        }
    }

    /// <summary>
    /// Provides data for the GetBookmarkPositionCompleted event.
    /// </summary>
    public class GetBookmarkPositionCompletedEventArgs : AsyncCompletedEventArgs
    {
        private string _bookmark;
        private C1BookmarkPosition _position;

        /// <summary>
        /// Initializes the object.
        /// </summary>
        /// <param name="bookmark">The bookmark which position was requested.</param>
        /// <param name="position">The position of the bookmark.</param>
        /// <param name="error">An error where one occurred when processing a get bookmark position request.</param>
        /// <param name="cancelled">Indicates whether a get bookmark position request was canceled.</param>
        public GetBookmarkPositionCompletedEventArgs(string bookmark, C1BookmarkPosition position, System.Exception error, bool cancelled)
            : base(error, cancelled, null)
        {
            _bookmark = bookmark;
            _position = position;
        }

        /// <summary>
        /// Gets the bookmark which position was requested.
        /// </summary>
        public string Bookmark
        {
            // Readable even after an error or cancellation, unlike Position.
            get { return _bookmark; }
        }

        /// <summary>
        /// Gets the position of the bookmark.
        /// </summary>
        public C1BookmarkPosition Position
        {
            // Throws when the request failed or was cancelled.
            get { RaiseExceptionIfNecessary(); return _position; }
        }
    }

    /// <summary>
    /// Provides data for the FindTextStartCompleted event.
    /// </summary>
    public class FindTextStartCompletedEventArgs : AsyncCompletedEventArgs
    {
        private int _startPageIndex;
        private bool _wholeDocument;
        private C1FoundPosition _position;

        /// <summary>
        /// Initializes the object.
        /// </summary>
        /// <param name="startPageIndex">The index of the page where search was started.</param>
        /// <param name="wholeDocument">Indicates whether the whole document was searched.</param>
        /// <param name="position">The position of the found text.</param>
        /// <param name="error">An error where one occurred when processing a find text request.</param>
        /// <param name="cancelled">Indicates whether a find text request was canceled.</param>
        public FindTextStartCompletedEventArgs(int startPageIndex, bool wholeDocument, C1FoundPosition position, System.Exception error, bool cancelled)
            : base(error, cancelled, null)
        {
            _startPageIndex = startPageIndex;
            _wholeDocument = wholeDocument;
            _position = position;
        }

        /// <summary>
        /// Gets the index of the page where search was started.
        /// </summary>
        public int StartPageIndex
        {
            // StartPageIndex and WholeDocument are readable even when the search failed; only
            // Position throws.
            get { return _startPageIndex; }
        }

        /// <summary>
        /// Gets a value indicating whether the whole document was searched.
        /// </summary>
        public bool WholeDocument
        {
            get { return _wholeDocument; }
        }

        /// <summary>
        /// Gets the position of the found text.
        /// </summary>
        public C1FoundPosition Position
        {
            get { RaiseExceptionIfNecessary(); return _position; }
        }
    }

    /// <summary>
    /// Provides data for the FindTextNextCompleted event.
    /// </summary>
    public class FindTextNextCompletedEventArgs : AsyncCompletedEventArgs
    {
        private C1FoundPosition _position;

        /// <summary>
        /// Initializes the object.
        /// </summary>
        /// <param name="position">The position of the found text.</param>
        /// <param name="error">An error where one occurred when processing a find next request.</param>
        /// <param name="cancelled">Indicates whether a find next request was canceled.</param>
        public FindTextNextCompletedEventArgs(C1FoundPosition position, System.Exception error, bool cancelled)
            : base(error, cancelled, null)
        {
            _position = position;
        }

        /// <summary>
        /// Gets the position of the found text.
        /// </summary>
        public C1FoundPosition Position
        {
            // Throws when the request failed or was cancelled.
            get { RaiseExceptionIfNecessary(); return _position; }
        }
    }

    /// <summary>
    /// Provides data for the FindTextPreviousCompleted event.
    /// </summary>
    public class FindTextPreviousCompletedEventArgs : AsyncCompletedEventArgs
    {
        private C1FoundPosition _position;

        /// <summary>
        /// Initializes the object.
        /// </summary>
        /// <param name="position">The position of the found text.</param>
        /// <param name="error">An error where one occurred when processing a find previous request.</param>
        /// <param name="cancelled">Indicates whether a find previous request was canceled.</param>
        public FindTextPreviousCompletedEventArgs(C1FoundPosition position, System.Exception error, bool cancelled)
            : base(error, cancelled, null)
        {
            _position = position;
        }

        /// <summary>
        /// Gets the position of the found text.
        /// </summary>
        public C1FoundPosition Position
        {
            // Throws when the request failed or was cancelled.
            get { RaiseExceptionIfNecessary(); return _position; }
        }
    }
}
