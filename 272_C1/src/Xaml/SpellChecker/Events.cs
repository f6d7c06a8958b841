using System;
using System.ComponentModel;
using Windows.UI.Xaml.Controls;
using Windows.UI.Popups;

namespace C1.Xaml.SpellChecker
{
    /// <summary>
    /// Event arguments that denote a spelling mistake.
    /// </summary>
    public class BadWordEventArgs : EventArgs
    {
        /// <summary>
        /// Dialog and Control are the ones given by the raiser and may be null if it supplied none.
        /// </summary>
        Control _dialog;
        Control _control;
        CharRange _error;
        CharRangeList _errors;
        bool _cancel;

        /// <summary>
        /// Creates a new instance of the <see cref="BadWordEventArgs"/> class.
        /// </summary>
        /// <param name="dialog"></param>
        /// <param name="control"></param>
        /// <param name="error"></param>
        /// <param name="errors"></param>
        public BadWordEventArgs(Control dialog, Control control, CharRange error, CharRangeList errors)
        {
            _dialog = dialog;
            _control = control;
            _error = error;
            _errors = errors;
        }

        /// <summary>
        /// Gets a reference to the <see cref="SpellDialog"/> that is performing the spell-check.
        /// </summary>
        public Control Dialog
        {
            get { return _dialog; }
        }

        /// <summary>
        /// Gets a reference to the control where the spelling mistake was found.
        /// </summary>
        public Control Control
        {
            get { return _control; }
        }

        /// <summary>
        /// Gets a reference to the misspelled word.
        /// </summary>
        public CharRange BadWord
        {
            get { return _error; }
        }

        /// <summary>
        /// Gets a reference to the complete list of errors found so far.
        /// </summary>
        public CharRangeList BadWordList
        {
            get { return _errors; }
        }

        /// <summary>
        /// Gets or sets a value that determines whether the spell-check should be cancelled.
        /// </summary>
        public bool Cancel
        {
            // A handler sets this to ask the raiser to stop the check; the args object only holds
            // the flag.
            get { return _cancel; }
            set { _cancel = value; }
        }
    }

    /// <summary>
    /// Event arguments that denote the opening of a context menu.
    /// </summary>
    public class ContextMenuEventArgs : EventArgs
    {
        PopupMenu _menu;
        /// <summary>
        /// Creates a new instance of the <see cref="ContextMenuEventArgs"/> class.
        /// </summary>
        /// <param name="menu"></param>
        public ContextMenuEventArgs(PopupMenu menu)
        {
            _menu = menu;
        }
        /// <summary>
        /// Specified context menu.
        /// </summary>
        public PopupMenu Menu
        {
            get { return _menu; }
        }
    }
    /// <summary>
    /// Event arguments that denote the completion of an asynchronous call.
    /// </summary>
    public class CheckControlCompletedEventArgs : AsyncCompletedEventArgs
    {
        ISpellCheckableEditor _editor;
        ISpellDialog _dialog;

        /// <summary>
        /// Creates a new instance of the <see cref="CheckControlCompletedEventArgs"/> class.
        /// </summary>
        /// <param name="dialog"></param>
        /// <param name="editor"></param>
        /// <param name="cancelled"></param>
        public CheckControlCompletedEventArgs(ISpellDialog dialog, ISpellCheckableEditor editor, bool cancelled)
            : base(null, cancelled, null)
        {
            _dialog = dialog;
            _editor = editor;
        }

        /// <summary>
        /// Gets the number of errors found.
        /// </summary>
        public int ErrorCount
        {
            // Reads the count live from the dialog, so it returns zero when no dialog was given.
            get { return _dialog != null ? _dialog.ErrorCount : 0; }
        }
        /// <summary>
        /// Gets a reference to the <see cref="ISpellCheckableEditor"/> parameter
        /// given when the asynchronous operation was started.
        /// </summary>
        public ISpellCheckableEditor Editor
        {
            get { return _editor; }
        }

        /// <summary>
        /// Gets a reference to the <see cref="SpellDialog"/> parameter
        /// given when the asynchronous operation was started.
        /// </summary>
        public ISpellDialog Dialog
        {
            get { return _dialog; }
        }
    }
}
