/*
 * Carries a text change as an old and a new text plus the changed span, the same set of values
 * TextChangedTracker exposes as OldText, NewText, ChangedPosition, ChangedOffset, ChangedOldText
 * and ChangedNewText. Every property is a plain settable field with no checks, so keeping the span
 * consistent with the two texts is up to whoever fills it.
 */
namespace C1.Win.GaldaZo.GrapeCity.Views
{
    using System;

    internal class TextSourceChangedEventArgs : EventArgs
    {
        string _oldTextSource;
        string _newTextSource;
        int _changedPosition;
        int _changedOffset;
        string _changedOldText;
        string _changedNewText;
        
        public String OldTextSource
        {
            get
            {
                return _oldTextSource;
            }
            set
            {
                _oldTextSource = value;
            }
        }

        public String NewTextSource
        {
            get
            {
                return _newTextSource;
            }
            set
            {
                _newTextSource = value;
            }
        }

        /// <summary>
        /// Values never set stay 0 for numbers and null for strings.
        /// </summary>
        public int ChangedPosition
        {
            get
            {
                return _changedPosition;
            }
            set
            {
                _changedPosition = value;
            }
        }

        public int ChangedOffset
        {
            get
            {
                return _changedOffset;
            }
            set
            {
                _changedOffset = value;
            }
        }

        public string ChangedOldText
        {
            get
            {
                return _changedOldText;
            }
            set
            {
                _changedOldText = value;
            }
        }

        public string ChangedNewText
        {
            get
            {
                return _changedNewText;
            }
            set
            {
                _changedNewText = value;
            }
        }
    }
}
