using System;

namespace C1.Win.NormeRel
{
    /// <summary>
    /// Event arguments to notify about document change.
    /// </summary>
    internal class DocumentChangedEventArgs : EventArgs
    {
        #region ** fields

        private bool _isChanged;
        #endregion

        // ** Constructor & initialize

        /// <summary>
        /// Initializes a new instance of the DocumentChangedEventArgs class
        /// </summary>
        public DocumentChangedEventArgs(bool headIsChanged)
        {
            _isChanged = headIsChanged;
        }

        #region ** object model

        /// <summary>
        /// True when the document header changed, not only the body. Settable so a handler can
        /// change it after the event is raised.
        /// </summary>
        public bool HeadIsChanged
        {
            get { return _isChanged; }
            set { _isChanged = value; }
        }
        #endregion
    }
}
