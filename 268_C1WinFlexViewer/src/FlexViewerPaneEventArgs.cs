/*
 * Event argument types the viewer pane hands to its handlers: context-menu position, operation
 * errors, hyperlink clicks and hovers, outline clicks and user actions. The click and action types
 * inherit Cancel from CancelEventArgs, and OperationErrorEventArgs exposes writable StatusText,
 * ThrowException and Handled so a handler can pass decisions back to the code that raised it.
 */
using System;
using System.ComponentModel;

namespace C1.Win.FlexViewer
{
    public class ContextMenuPopupEventArgs : EventArgs
    {
        int _x, _y;
        bool _fromKeyboard;

        /// <summary>
        /// The parameterless form stands for a keyboard-invoked menu, so X and Y stay 0 because
        /// there is no pointer position.
        /// </summary>
        public ContextMenuPopupEventArgs()
        {
            _fromKeyboard = true;
        }

        /// <summary>
        /// A pointer-invoked menu; FromKeyboard stays false.
        /// </summary>
        public ContextMenuPopupEventArgs(int x, int y)
        {
            _x = x;
            _y = y;
        }

        public bool FromKeyboard
        {
            get
            {
                return _fromKeyboard;
            }
        }

        public int X
        {
            get
            {
                return _x;
            }
        }

        public int Y
        {
            get
            {
                return _y;
            }
        }
    }

    public class OperationErrorEventArgs : EventArgs
    {
        Exception _ex;
        FlexViewerErrorOperation _operation;
        string _statusText;
        bool _throwException;
        bool _handled;

        /// <summary>
        /// The status text prefers the inner exception's message, because a wrapping exception's
        /// own message is less specific, and is then placed into the ErrorFmt pattern; e.g. a
        /// wrapper whose inner message is "Disk full" yields ErrorFmt with "Disk full" in slot 0.
        /// Both ex and fvp are dereferenced here, so neither may be null.
        /// </summary>
        public OperationErrorEventArgs( C1FlexViewerPane fvp, Exception ex, FlexViewerErrorOperation operation)
        {
            _ex = ex;
            _operation = operation;

            if (ex.InnerException != null)
            {
                _statusText = ex.InnerException.Message;
            }
            else
            {
                _statusText = ex.Message;
            }
            _statusText = string.Format(fvp.MiscStrings.ErrorFmt, _statusText);
        }

        public Exception Exception
        {
            get
            {
                return _ex;
            }
        }

        public FlexViewerErrorOperation Operation
        {
            get
            {
                return _operation;
            }
        }

        /// <summary>
        /// Starts as the formatted message built in the constructor; a handler may replace it.
        /// </summary>
        public string StatusText
        {
            get
            {
                return _statusText;
            }
            set
            {
                _statusText = value;
            }
        }

        /// <summary>
        /// Both flags start false.
        /// </summary>
        public bool ThrowException
        {
            get
            {
                return _throwException;
            }
            set
            {
                _throwException = value;
            }
        }

        public bool Handled
        {
            get
            {
                return _handled;
            }
            set
            {
                _handled = value;
            }
        }
    }

    public class HyperlinkClickedEventArgs : CancelEventArgs
    {
        C1.Win.BeldaTor.C1Hyperlink _hyperlink;

        public HyperlinkClickedEventArgs(C1.Win.BeldaTor.C1Hyperlink hyperlink)
        {
            _hyperlink = hyperlink;
        }

        public C1.Win.BeldaTor.C1Hyperlink Hyperlink
        {
            get
            {
                return _hyperlink;
            }
        }
    }

    public class HyperlinkHoveredEventArgs : EventArgs
    {
        C1.Win.BeldaTor.C1Hyperlink _hyperlink;

        public HyperlinkHoveredEventArgs(C1.Win.BeldaTor.C1Hyperlink hyperlink)
        {
            _hyperlink = hyperlink;
        }

        public C1.Win.BeldaTor.C1Hyperlink Hyperlink
        {
            get
            {
                return _hyperlink;
            }
        }
    }

    public class OutlineClickedEventArgs : CancelEventArgs
    {
        C1.Win.BeldaTor.C1LinkTargetBase _linkTarget;

        public OutlineClickedEventArgs(C1.Win.BeldaTor.C1LinkTargetBase linkTarget)
        {
            _linkTarget = linkTarget;
        }

        /// <summary>
        /// Unlike the hyperlink arguments, the target has a setter, so a handler may replace it.
        /// </summary>
        public C1.Win.BeldaTor.C1LinkTargetBase LinkTarget
        {
            get
            {
                return _linkTarget;
            }
            set
            {
                _linkTarget = value;
            }
        }
    }

    public class UserFlexViewerActionEventArgs : CancelEventArgs
    {
        FlexViewerAction _action;

        public UserFlexViewerActionEventArgs(FlexViewerAction action)
        {
            _action = action;
        }

        public FlexViewerAction Action
        {
            get
            {
                return _action;
            }
        }
    }
}
