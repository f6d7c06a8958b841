/*
 * Holds the replaceable dialogs and message box used by a control, in one of two modes fixed at
 * construction. With createOnRequest set, each dialog getter builds its built-in form on first
 * read and keeps it, every setter throws InvalidOperationException, and Dispose disposes whatever
 * forms were created. Without it, getters return whatever the application assigned, possibly null,
 * nothing is created, and Dispose leaves the assigned dialogs alone, so their owner must dispose
 * them. The MessageBox field is neither created nor disposed in either mode.
 */
using C1.Win.NormeRel.Internal;

namespace C1.Win.NormeRel.UICustomization
{
    /// <summary>
    /// Collection of <see cref="NormeRelControl"/> custom dialog instances.
    /// </summary>
    public sealed class CustomDialogs : System.IDisposable
    {
        /// <summary>
        /// Readonly, so the mode cannot change after a dialog has been created or assigned, which
        /// keeps the ownership rule in Dispose consistent.
        /// </summary>
        private readonly bool _createOnRequest;
        /// <summary>
        /// Set by the first Dispose call so that later calls return at once.
        /// </summary>
        private bool _disposed;

        /// <summary>
        /// Ten dialog slots, each exposed by a property that follows the same get and set rules.
        /// </summary>
        private IBookmarkItemDialog _bookmarkDialog;
        private IHyperlinkItemDialog _hyperlinkDialog;
        private IImageItemDialog _imageDialog;
        private IFlashMovieItemDialog _flashDialog;
        private IRowItemDialog _rowDialog;
        private ITableItemDialog _tableDialog;
        private ICellItemDialog _cellDialog;
        private IColumnItemDialog _columnDialog;
        private IFindReplaceDialog _findReplaceDialog;
        private IFormattingDialog _formattingDialog;

        /// <summary>
        /// Message box. Should respond to Show(owner, caption, text, messageBoxButtons, messageBoxIcon) and 
        /// Show(owner, caption, text, content, messageBoxButtons, messageBoxIcon) methods.
        /// </summary>
        public IMessageBox MessageBox;

        /// <summary>
        /// Internal, so only this assembly creates instances; the default false gives the
        /// caller-assigned mode.
        /// </summary>
        internal CustomDialogs(bool createOnRequest = false)
        {
            _createOnRequest = createOnRequest;
        }

        /// <summary>
        /// Bookmark dialog.
        /// </summary>
        public IBookmarkItemDialog BookmarkDialog
        {
            get
            {
                // The null check keeps one instance per slot: the form is built on the first read,
                // and the same object is returned on every read after that.
                if (_createOnRequest && _bookmarkDialog == null)
                {
                    _bookmarkDialog = new BookmarkEditorForm();
                }
                return _bookmarkDialog;
            }
            set
            {
                // Rejecting assignment in this mode keeps each slot pointing at a form this class
                // created and will later dispose.
                if (_createOnRequest)
                    throw new System.InvalidOperationException("Dialog cannot be set in createOnRequest mode");
                _bookmarkDialog = value;
            }
        }
        /// <summary>
        /// Hyperlink dialog.
        /// </summary>
        public IHyperlinkItemDialog HyperlinkDialog
        {
            get
            {
                if (_createOnRequest && _hyperlinkDialog == null)
                {
                    _hyperlinkDialog = new HyperlinkEditorForm();
                }
                return _hyperlinkDialog;
            }
            set
            {
                if (_createOnRequest)
                    throw new System.InvalidOperationException("Dialog cannot be set in createOnRequest mode");
                // In caller-assigned mode null is accepted and simply empties the slot, after
                // which the getter returns null.
                _hyperlinkDialog = value;
            }
        }
        /// <summary>
        /// Image dialog.
        /// </summary>
        public IImageItemDialog ImageDialog
        {
            get
            {
                if (_createOnRequest && _imageDialog == null)
                {
                    _imageDialog = new ImageEditorForm();
                }
                return _imageDialog;
            }
            set
            {
                if (_createOnRequest)
                    throw new System.InvalidOperationException("Dialog cannot be set in createOnRequest mode");
                _imageDialog = value;
            }
        }
        /// <summary>
        /// FlashMovie dialog.
        /// </summary>
        public IFlashMovieItemDialog FlashMovieDialog
        {
            get
            {
                if (_createOnRequest && _flashDialog == null)
                {
                    _flashDialog = new ObjectEditorForm();
                }
                return _flashDialog;
            }
            set
            {
                if (_createOnRequest)
                    throw new System.InvalidOperationException("Dialog cannot be set in createOnRequest mode");
                _flashDialog = value;
            }
        }
        /// <summary>
        /// Table row dialog.
        /// </summary>
        public IRowItemDialog TableRowDialog
        {
            get
            {
                if (_createOnRequest && _rowDialog == null)
                {
                    _rowDialog = new RowEditorForm();
                }
                return _rowDialog;
            }
            set
            {
                if (_createOnRequest)
                    throw new System.InvalidOperationException("Dialog cannot be set in createOnRequest mode");
                _rowDialog = value;
            }
        }
        /// <summary>
        /// TableDialog.
        /// </summary>
        public ITableItemDialog TableDialog
        {
            get
            {
                if (_createOnRequest && _tableDialog == null)
                {
                    _tableDialog = new TableEditorForm();
                }
                return _tableDialog;
            }
            set
            {
                if (_createOnRequest)
                    throw new System.InvalidOperationException("Dialog cannot be set in createOnRequest mode");
                _tableDialog = value;
            }
        }
        /// <summary>
        /// Table cell dialog.
        /// </summary>
        public ICellItemDialog TableCellDialog
        {
            get
            {
                if (_createOnRequest && _cellDialog == null)
                {
                    _cellDialog = new CellEditorForm();
                }
                return _cellDialog;
            }
            set
            {
                if (_createOnRequest)
                    throw new System.InvalidOperationException("Dialog cannot be set in createOnRequest mode");
                _cellDialog = value;
            }
        }
        /// <summary>
        /// Table column dialog.
        /// </summary>
        public IColumnItemDialog TableColumnDialog
        {
            get
            {
                if (_createOnRequest && _columnDialog == null)
                {
                    _columnDialog = new ColumnEditorForm();
                }
                return _columnDialog;
            }
            set
            {
                if (_createOnRequest)
                    throw new System.InvalidOperationException("Dialog cannot be set in createOnRequest mode");
                _columnDialog = value;
            }
        }
        /// <summary>
        /// Find and replace dialog.
        /// </summary>
        public IFindReplaceDialog FindReplaceDialog
        {
            get
            {
                if (_createOnRequest && _findReplaceDialog == null)
                {
                    _findReplaceDialog = new FindReplaceForm();
                }
                return _findReplaceDialog;
            }
            set
            {
                if (_createOnRequest)
                    throw new System.InvalidOperationException("Dialog cannot be set in createOnRequest mode");
                _findReplaceDialog = value;
            }
        }
        /// <summary>
        /// Formatting dialog.
        /// </summary>
        public IFormattingDialog FormattingDialog
        {
            get
            {
                if (_createOnRequest && _formattingDialog == null)
                {
                    // Constructed in formatting mode, the style editor form serves as the
                    // formatting dialog.
                    _formattingDialog = new StyleEditorForm(StyleEditorMode.Formatting);
                }
                return _formattingDialog;
            }
            set
            {
                if (_createOnRequest)
                    throw new System.InvalidOperationException("Dialog cannot be set in createOnRequest mode");
                _formattingDialog = value;
            }
        }

        /// <summary>
        /// Dispose collection.
        /// </summary>
        public void Dispose()
        {
            if (_disposed)
                return;

            // Only forms created by the getters are disposed. A slot that was never read is still
            // null and is skipped by the ?. call, and a dialog that does not implement IDisposable
            // is skipped by the as cast.
            if (_createOnRequest)
            {
                (_bookmarkDialog as System.IDisposable)?.Dispose();
                (_findReplaceDialog as System.IDisposable)?.Dispose();
                (_flashDialog as System.IDisposable)?.Dispose();
                (_formattingDialog as System.IDisposable)?.Dispose();
                (_hyperlinkDialog as System.IDisposable)?.Dispose();
                (_imageDialog as System.IDisposable)?.Dispose();
                (_cellDialog as System.IDisposable)?.Dispose();
                (_columnDialog as System.IDisposable)?.Dispose();
                (_tableDialog as System.IDisposable)?.Dispose();
                (_rowDialog as System.IDisposable)?.Dispose();
            }
            // The instance is marked disposed in both modes, even when nothing was released
            // because the dialogs belong to the caller.
            _disposed = true;
        }
    }
}
