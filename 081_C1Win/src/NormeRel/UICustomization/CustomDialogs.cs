using System;
using SmartAssembly.Attributes;

namespace C1.Win.NormeRel.UICustomization
{
    /// <summary>
    /// Manages custom dialogs.
    /// </summary>
    public sealed class CustomDialogs : IDisposable
    {
        #region Fields

        /// <summary>
        /// When true, each dialog getter creates its built-in form on first read and the setters
        /// throw, so every field is owned by this instance.
        /// </summary>
        private readonly bool _createOnRequest;
        private bool _disposed;
        private IBookmarkItemDialog _bookmarkDialog;
        private IHyperlinkItemDialog _hyperlinkDialog;
        private IImageItemDialog _imageDialog;
        private IFlashMovieItemDialog _flashMovieDialog;
        private IRowItemDialog _tableRowDialog;
        private ITableItemDialog _tableDialog;
        private ICellItemDialog _tableCellDialog;
        private IColumnItemDialog _tableColumnDialog;
        private IFindReplaceDialog _findReplaceDialog;
        private IFormattingDialog _formattingDialog;

        /// <summary>
        /// Gets or sets a message box.
        /// </summary>
        public IMessageBox MessageBox;
        #endregion

        #region Constructor

        /// <summary>
        /// Instances are created only inside the library; the default leaves every dialog null
        /// until the host assigns one.
        /// </summary>
        internal CustomDialogs(bool createOnRequest = false)
        {
            _createOnRequest = createOnRequest;
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets a bookmark item dialog. 
        /// </summary>
        /// <remarks>Returns null if dialog is not assigned.</remarks>
        public IBookmarkItemDialog BookmarkDialog
        {
            get
            {
                // Creation happens at most once per dialog, so later reads return the same form
                // instance until Dispose.
                if (_createOnRequest && _bookmarkDialog == null)
                {
                    _bookmarkDialog = new Internal.BookmarkEditorForm();
                }
                return _bookmarkDialog;
            }
            set
            {
                // In createOnRequest mode the dialogs are owned here and disposed here, so a
                // replacement from outside could never be disposed.
                if (_createOnRequest)
                {
                    throw new InvalidOperationException("Dialog cannot be set in createOnRequest mode");
                }
                _bookmarkDialog = value;
            }
        }

        /// <summary>
        /// Gets or sets a hyperlink item dialog. 
        /// </summary>
        /// <remarks>Returns null if dialog is not assigned.</remarks>   
        public IHyperlinkItemDialog HyperlinkDialog
        {
            get
            {
                if (_createOnRequest && _hyperlinkDialog == null)
                {
                    _hyperlinkDialog = new Internal.HyperlinkEditorForm();
                }
                return _hyperlinkDialog;
            }
            set
            {
                if (_createOnRequest)
                {
                    throw new InvalidOperationException("Dialog cannot be set in createOnRequest mode");
                }
                _hyperlinkDialog = value;
            }
        }

        /// <summary>
        /// Gets or sets an image item dialog. 
        /// </summary>
        /// <remarks>Returns null if dialog is not assigned.</remarks>
        public IImageItemDialog ImageDialog
        {
            get
            {
                if (_createOnRequest && _imageDialog == null)
                {
                    _imageDialog = new Internal.ImageEditorForm();
                }
                return _imageDialog;
            }
            set
            {
                if (_createOnRequest)
                {
                    throw new InvalidOperationException("Dialog cannot be set in createOnRequest mode");
                }
                _imageDialog = value;
            }
        }

        /// <summary>
        /// Gets or sets a flash item dialog. 
        /// </summary>
        /// <remarks>Returns null if dialog is not assigned.</remarks>
        public IFlashMovieItemDialog FlashMovieDialog
        {
            get
            {
                if (_createOnRequest && _flashMovieDialog == null)
                {
                    _flashMovieDialog = new Internal.ObjectEditorForm();
                }
                return _flashMovieDialog;
            }
            set
            {
                if (_createOnRequest)
                {
                    throw new InvalidOperationException("Dialog cannot be set in createOnRequest mode");
                }
                _flashMovieDialog = value;
            }
        }

        /// <summary>
        /// Gets or sets a table row dialog.
        /// </summary>
        /// <remarks>Returns null if dialog is not assigned.</remarks>
        public IRowItemDialog TableRowDialog
        {
            get
            {
                if (_createOnRequest && _tableRowDialog == null)
                {
                    _tableRowDialog = new Internal.RowEditorForm();
                }
                return _tableRowDialog;
            }
            set
            {
                if (_createOnRequest)
                {
                    throw new InvalidOperationException("Dialog cannot be set in createOnRequest mode");
                }
                _tableRowDialog = value;
            }
        }

        /// <summary>
        /// Gets or sets a table item dialog.
        /// </summary>
        /// <remarks>Returns null if dialog is not assigned.</remarks>
        public ITableItemDialog TableDialog
        {
            get
            {
                if (_createOnRequest && _tableDialog == null)
                {
                    _tableDialog = new Internal.TableEditorForm();
                }
                return _tableDialog;
            }
            set
            {
                if (_createOnRequest)
                {
                    throw new InvalidOperationException("Dialog cannot be set in createOnRequest mode");
                }
                _tableDialog = value;
            }
        }

        /// <summary>
        /// Gets or sets a table cell dialog.
        /// </summary>
        /// <remarks>Returns null if dialog is not assigned.</remarks>       
        public ICellItemDialog TableCellDialog
        {
            get
            {
                if (_createOnRequest && _tableCellDialog == null)
                {
                    _tableCellDialog = new Internal.CellEditorForm();
                }
                return _tableCellDialog;
            }
            set
            {
                if (_createOnRequest)
                {
                    throw new InvalidOperationException("Dialog cannot be set in createOnRequest mode");
                }
                _tableCellDialog = value;
            }
        }

        /// <summary>
        /// Gets or sets a table column dialog.
        /// </summary>
        /// <remarks>Returns null if dialog is not assigned.</remarks>
        public IColumnItemDialog TableColumnDialog
        {
            get
            {
                if (_createOnRequest && _tableColumnDialog == null)
                {
                    _tableColumnDialog = new Internal.ColumnEditorForm();
                }
                return _tableColumnDialog;
            }
            set
            {
                if (_createOnRequest)
                {
                    throw new InvalidOperationException("Dialog cannot be set in createOnRequest mode");
                }
                _tableColumnDialog = value;
            }
        }

        /// <summary>
        /// Gets or sets a findreplace dialog. 
        /// </summary>
        /// <remarks>Returns null if dialog is not assigned.</remarks>       
        public IFindReplaceDialog FindReplaceDialog
        {
            get
            {
                if (_createOnRequest && _findReplaceDialog == null)
                {
                    _findReplaceDialog = new Internal.FindReplaceForm();
                }
                return _findReplaceDialog;
            }
            set
            {
                if (_createOnRequest)
                {
                    throw new InvalidOperationException("Dialog cannot be set in createOnRequest mode");
                }
                _findReplaceDialog = value;
            }
        }

        /// <summary>
        /// Gets or sets a formatting dialog. 
        /// </summary>
        /// <remarks>Returns null if dialog is not assigned.</remarks>    
        public IFormattingDialog FormattingDialog
        {
            get
            {
                if (_createOnRequest && _formattingDialog == null)
                {
                    // The formatting dialog reuses the style editor form in its Formatting mode
                    // rather than having a form of its own.
                    _formattingDialog = new Internal.StyleEditorForm(Internal.StyleEditorMode.Formatting);
                }
                return _formattingDialog;
            }
            set
            {
                if (_createOnRequest)
                {
                    throw new InvalidOperationException("Dialog cannot be set in createOnRequest mode");
                }
                _formattingDialog = value;
            }
        }
        #endregion

        #region IDisposable

        /// <summary>
        /// Release all managed and unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            // A second call returns at once, so the dialogs are disposed only once.
            if (_disposed)
            {
                return;
            }

            // Only dialogs this instance created are disposed; dialogs assigned by the host stay
            // the host's to dispose. Fields still null are skipped by the null-conditional call.
            if (_createOnRequest)
            {
                (_bookmarkDialog as IDisposable)?.Dispose();
                (_findReplaceDialog as IDisposable)?.Dispose();
                (_flashMovieDialog as IDisposable)?.Dispose();
                (_formattingDialog as IDisposable)?.Dispose();
                (_hyperlinkDialog as IDisposable)?.Dispose();
                (_imageDialog as IDisposable)?.Dispose();
                (_tableCellDialog as IDisposable)?.Dispose(); 
                (_tableColumnDialog as IDisposable)?.Dispose();
                (_tableDialog as IDisposable)?.Dispose();
                (_tableRowDialog as IDisposable)?.Dispose(); 
            }

            _disposed = true;
        }

        #endregion
    }
}
