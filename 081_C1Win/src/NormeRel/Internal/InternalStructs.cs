/*
 * Event argument classes that carry drag, drop and change notifications from the HTML editing
 * layer to handlers. The drop arguments wrap the native drop parameters unchanged and let a
 * handler rewrite the effect or mark the drop canceled. The change arguments have three
 * constructors: a caret or range edit, an element property change, and a bare pair of markup
 * pointers. Each sets the fields it does not use to null, false or the Generic change type. The
 * drag arguments turn native drag parameters into a Windows Forms DragEventArgs, except in the
 * Leave state, where no arguments object is built.
 */
namespace C1.Win.NormeRel.Internal
{
    using System; 
    using System.Windows.Forms;
    using C1.Win.NormeRel.Internal.HTML;
    using IDropTarget = C1.Win.NormeRel.Internal.HTML.IDropTarget;

    internal class NotifyDropEventArgs : EventArgs
    {
        DataObject _dataObject;
        IDropTarget _dropTarget;
        /// <summary>
        /// Key and mouse-button state flags exactly as received from the native drop call.
        /// </summary>
        uint _grfKeyState;
        /// <summary>
        /// Drop effect flags; the only drop value besides Canceled that can change after
        /// construction, through the PdwEffect setter.
        /// </summary>
        uint _pdwEffect;
        tagPOINT _point;
        /// <summary>
        /// Starts false on every construction and changes only through the Canceled setter.
        /// </summary>
        bool _canceled;

        public NotifyDropEventArgs(DataObject dataObject, IDropTarget dropTarget, uint grfKeyState, tagPOINT point, uint pdwEffect)
        {
            _dataObject = dataObject;
            _dropTarget = dropTarget;
            _grfKeyState = grfKeyState;
            _pdwEffect = pdwEffect;
            _point = point;
            _canceled = false;
        }
        public DataObject DataObject
        {
            get
            {
                return _dataObject;
            }
        }
        public IDropTarget DropTarget
        {
            get
            {
                return _dropTarget;
            }
        }
        public uint GrfKeyState
        {
            get
            {
                return _grfKeyState;
            }
        }
        public tagPOINT Point
        {
            get
            {
                return _point;
            }
        }
        /// <summary>
        /// Writable, so the value read back after handlers run may differ from the effect passed to
        /// the constructor.
        /// </summary>
        public uint PdwEffect
        {
            get
            {
                return _pdwEffect;
            }
            set
            {
                _pdwEffect = value;
            }
        }

        public bool Canceled
        {
            get
            {
                return _canceled;
            }
            set
            {
                _canceled = value;
            }
        }
    }

    internal class NotifyChangeEventArgs : EventArgs
    {
        CaretInfo _caretInfo;
        IMarkupPointer _pointer1;
        IMarkupPointer _pointer2;
        IHTMLElement _htmlElement;
        string _propertyName;
        bool _canChangeHTMLDocument;
        string _sourceChangeActionDescription;
        bool _copyExternalMedia;
        bool _paste;
        ChangeNotifyType _type;

        /// <summary>
        /// Caret or range edit form: HTMLElement and PropertyName stay null, and every other value
        /// comes from the caller.
        /// </summary>
        public NotifyChangeEventArgs(
                            CaretInfo caretInfo,
                            IMarkupPointer pointer1,
                            IMarkupPointer pointer2,
                            bool canChangeHTMLDocument,
                            string sourceChangeActionDescription,
                            bool copyExternalMedia,
                            bool paste,
                            ChangeNotifyType type
                            )
        {
            _caretInfo = caretInfo;
            _pointer1 = pointer1;
            _pointer2 = pointer2;
            _htmlElement = null;
            _propertyName = null;
            _canChangeHTMLDocument = canChangeHTMLDocument;
            _sourceChangeActionDescription = sourceChangeActionDescription;
            _copyExternalMedia = copyExternalMedia;
            _paste = paste;
            _type = type;
        }

        /// <summary>
        /// Property change form: caret and both pointers are null, the flags are false, the
        /// description is null and Type is Generic.
        /// </summary>
        public NotifyChangeEventArgs(IHTMLElement htmlElement, string propertyName)
        {
            _caretInfo = null;
            _pointer1 = null;
            _pointer2 = null;
            _htmlElement = htmlElement;
            _propertyName = propertyName;
            _canChangeHTMLDocument = false;
            _sourceChangeActionDescription = null;
            _copyExternalMedia = false;
            _paste = false;
            _type = ChangeNotifyType.Generic;
        }

        /// <summary>
        /// Pointer range form: only the two markup pointers are set; caret, element and property
        /// name are null, the flags are false and Type is Generic.
        /// </summary>
        public NotifyChangeEventArgs(IMarkupPointer pointer1, IMarkupPointer pointer2)
        {
            _caretInfo = null;
            _pointer1 = pointer1;
            _pointer2 = pointer2;
            _htmlElement = null;
            _propertyName = null;
            _canChangeHTMLDocument = false;
            _sourceChangeActionDescription = null;
            _copyExternalMedia = false;
            _paste = false;
            _type = ChangeNotifyType.Generic;
        }

        public CaretInfo Caret
        {
            get
            {
                return _caretInfo;
            }
        }

        public IMarkupPointer Pointer1
        {
            get
            {
                return _pointer1;
            }
        }

        public IMarkupPointer Pointer2
        {
            get
            {
                return _pointer2;
            }
        }

        public IHTMLElement HTMLElement
        {
            get
            {
                return _htmlElement;
            }
        }

        public string PropertyName
        {
            get
            {
                return _propertyName;
            }
        }

        public bool CanChangeHTMLDocument
        {
            get
            {
                return _canChangeHTMLDocument;
            }
        }

        public string SourceChangeActionDescription
        {
            get
            {
                return _sourceChangeActionDescription;
            }
        }

        public bool CopyExternalMedia
        {
            get
            {
                return _copyExternalMedia;
            }
        }

        public bool Paste
        {
            get
            {
                return _paste;
            }
        }

        public ChangeNotifyType Type
        {
            get
            {
                return _type;
            }
        }
    }

    internal class NotifyDragEventArgs : EventArgs
    {
        DragEventArgs _args;
        /// <summary>
        /// Defaults to Leave, so an instance built with the parameterless constructor reports Leave
        /// with a null Args.
        /// </summary>
        DragStates _state = DragStates.Leave;
        public NotifyDragEventArgs()
        {
            _state = DragStates.Leave;
        }

        /// <summary>
        /// Wraps an already built DragEventArgs with no conversion.
        /// </summary>
        public NotifyDragEventArgs(DragStates state, DragEventArgs args)
        {
            _state = state;
            _args = args;
        }

        /// <summary>
        /// In the Leave state no DragEventArgs is built and Args stays null. Otherwise pdwEffect is
        /// cast directly to DragDropEffects, so its bits must use the same values; for example 1
        /// becomes DragDropEffects.Copy.
        /// </summary>
        public NotifyDragEventArgs(DragStates state, DataObject dataObject, uint grfKeyState, tagPOINT point, uint pdwEffect)
        {
            _state = state;

            if (_state != DragStates.Leave)
            {
                DragDropEffects effect = (DragDropEffects)pdwEffect;
                // The same effect value fills both the allowed and the current effect. The point
                // coordinates are used as given, without any screen or client conversion.
                _args = new DragEventArgs(dataObject, (int)grfKeyState, point.X, point.Y, effect, effect);
            }
        }

        public DragStates State
        {
            get
            {
                return _state;
            }
        }

        public DragEventArgs Args
        {
            get
            {
                return _args;
            }
        }
    }
}
