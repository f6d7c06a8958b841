using System;

namespace C1.Win.GaldaZo
{
    #region NavigatorBeforeActionEventArgs

    /// <summary>
    /// Provides data for the BeforeAction event.
    /// </summary>
    public class NavigatorBeforeActionEventArgs : EventArgs
    {
        private NavigatorButtonEnum _button;
        private int _index;
        private bool _cancel;

        /// <summary>
        /// The constructor is internal, so only this library creates these arguments. Cancel starts
        /// false, and the button cannot be changed after construction.
        /// </summary>
        internal NavigatorBeforeActionEventArgs(NavigatorButtonEnum button, int index)
        {
            _button = button;
            _index = index;
        }

        /// <summary>
        /// Gets the button that was clicked.
        /// </summary>
        public NavigatorButtonEnum Button
        {
            get
            {
                return _button;
            }
        }

        /// <summary>
        /// Gets or sets the record number.
        /// </summary>
        public int Index
        {
            // Index has a setter, so a handler may change the record number before the action
            // runs. This differs from the Deleting and Editing arguments, where Index is
            // read-only.
            set
            {
                _index = value;
            }
            get
            {
                return _index;
            }
        }

        /// <summary>
        /// Gets or sets whether to cancel the action.
        /// </summary>
        public bool Cancel
        {
            // Cancel is false unless a handler sets it, so the action goes ahead by default.
            set
            {
                _cancel = value;
            }
            get
            {
                return _cancel;
            }
        }
    }
    #endregion NavigatorBeforeActionEventArgs

    #region NavigatorAddingEventArgs

    /// <summary>
    /// Provides data for the Adding event.
    /// </summary>
    public class NavigatorAddingEventArgs : EventArgs
    {
        private bool _cancel;

        /// <summary>
        /// There is no index because adding creates a new record rather than acting on an existing
        /// one. Cancel starts false.
        /// </summary>
        internal NavigatorAddingEventArgs()
        {
        }

        /// <summary>
        /// Gets or sets whether to cancel the Add method.
        /// </summary>
        public bool Cancel
        {
            set
            {
                _cancel = value;
            }
            get
            {
                return _cancel;
            }
        }
    }
    #endregion NavigatorAddingEventArgs

    #region NavigatorDeletingEventArgs

    /// <summary>
    /// Provides data for the Deleting event.
    /// </summary>
    public class NavigatorDeletingEventArgs : EventArgs
    {
        private int _index;
        private bool _cancel;

        /// <summary>
        /// The record number is fixed when the event is raised. A handler can only cancel the
        /// delete, not point it at another record.
        /// </summary>
        internal NavigatorDeletingEventArgs(int index)
        {
            _index = index;
        }

        /// <summary>
        /// Gets the record number.
        /// </summary>
        public int Index
        {
            get
            {
                return _index;
            }
        }

        /// <summary>
        /// Gets or sets whether to cancel the Delete method.
        /// </summary>
        public bool Cancel
        {
            set
            {
                _cancel = value;
            }
            get
            {
                return _cancel;
            }
        }

    }
    #endregion NavigatorDeletingEventArgs

    #region NavigatorEditingEventArgs

    /// <summary>
    /// Provides data for the Editing event.
    /// </summary>
    public class NavigatorEditingEventArgs : EventArgs
    {
        private int _index;

        /// <summary>
        /// Editing has no Cancel, so a handler can observe the edit but cannot stop it through
        /// these arguments.
        /// </summary>
        internal NavigatorEditingEventArgs(int index)
        {
            _index = index;
        }

        /// <summary>
        /// Gets the record number.
        /// </summary>
        public int Index
        {
            get
            {
                return _index;
            }
        }

    }
    #endregion NavigatorEditingEventArgs

    #region NavigatorButtonClickEventArgs

    /// <summary>
    /// Provides data for the ButtonClick event.
    /// </summary>
    public class NavigatorButtonClickEventArgs : EventArgs
    {
        private NavigatorButtonEnum _button;

        /// <summary>
        /// Only the button is reported here. There is no record number and no way to cancel.
        /// </summary>
        internal NavigatorButtonClickEventArgs(NavigatorButtonEnum button)
        {
            _button = button;
        }

        /// <summary>
        /// Gets which button was clicked.
        /// </summary>
        public NavigatorButtonEnum Button
        {
            get
            {
                return _button;
            }
        }

    }
    #endregion NavigatorButtonClickEventArgs

    #region NavigatorErrorEventArgs

    /// <summary>
    /// Provides data for the Error event.
    /// </summary>
    public class NavigatorErrorEventArgs : EventArgs
    {
        private NavigatorButtonEnum _button;
        private Exception _exception;
        private string _errorMessage;
        /// <summary>
        /// This defaults to true, so the message box is shown unless a handler sets
        /// ShowErrorMessage to false.
        /// </summary>
        private bool _showErrorMessage = true;
        /// <summary>
        /// The caption starts as an empty string rather than null, so the message box always
        /// receives a string even when no handler sets one.
        /// </summary>
        private string _errorMessageCaption = "";

        internal NavigatorErrorEventArgs(NavigatorButtonEnum button, Exception exception)
        {
            _button = button;
            _exception = exception;
            // The exception must not be null, since its Message is read here. The text is copied
            // once, so a handler can replace ErrorMessage without changing the exception itself.
            _errorMessage = exception.Message;
        }

        /// <summary>
        /// Gets the action that was trying to be performed.
        /// </summary>
        public NavigatorButtonEnum Button
        {
            get
            {
                return _button;
            }
        }

        /// <summary>
        /// Gets the exception that occurred.
        /// </summary>
        public Exception Exception
        {
            get
            {
                return _exception;
            }
        }

        /// <summary>
        /// Gets or sets whether to show the ErrorMessage in a message box.
        /// </summary>
        public bool ShowErrorMessage
        {
            set
            {
                _showErrorMessage = value;
            }
            get
            {
                return _showErrorMessage;
            }
        }

        /// <summary>
        /// Gets or sets the message for the error.
        /// </summary>
        public string ErrorMessage
        {
            set
            {
                _errorMessage = value;
            }
            get
            {
                return _errorMessage;
            }
        }

        /// <summary>
        /// Gets or sets the caption for the error message box.
        /// </summary>
        public string ErrorMessageCaption
        {
            set
            {
                _errorMessageCaption = value;
            }
            get
            {
                return _errorMessageCaption;
            }
        }
    }
    #endregion NavigatorErrorEventArgs

    #region NavigatorButtonConverter
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true), SmartAssembly.Attributes.DoNotObfuscateType]
    internal class NavigatorButtonConverter : FlagsConverter
    {
        /// <summary>
        /// This edits NavigatorButtonFlags rather than NavigatorButtonEnum, because more than one
        /// button can be shown at once while each event reports a single button. The string list
        /// from GaldaZoStrings gives the names the designer shows for each flag.
        /// </summary>
        public NavigatorButtonConverter()
            : base(typeof(NavigatorButtonFlags), GaldaZoStrings.flagsNavigatorButtons)
        {
        }
    }
    #endregion NavigatorButtonConverter

}
