using System;

using C1.Win.NormeRel;
using C1.Win.NormeRel.Internal;
using C1.Win.NormeRel.Internal.HTML;

namespace C1.Win.NormeRel.UICustomization
{
    /// <summary>
    /// Provides a standard collection of dialogs used in NormeRel control.
	/// </summary>
	public sealed class CustomDialogs:IDisposable
    {
		/// <summary>
		/// Indicates whether this instance has been disposed of
		/// </summary>
        private bool disposed;
		/// <summary>
		/// Determines whether dialogs are created when requested.
		/// </summary>
        private readonly bool createOnRequest;
		/// <summary>
		/// The reference to the active bookmark item dialog instance
		/// </summary>
        private IBookmarkItemDialog bookmarkDialog;
		/// <summary>
		/// The reference to the active hyperlink item dialog instance
		/// </summary>
        private IHyperlinkItemDialog hyperlinkDialog;
		/// <summary>
		/// The reference to the active image item dialog instance
		/// </summary>
        private IImageItemDialog imageDialog;
		/// <summary>
		/// The reference to the active flash item dialog instance
		/// </summary>
        private IFlashMovieItemDialog flashMovieDialog;
		/// <summary>
		/// The reference to the active table row item dialog instance
		/// </summary>
        private IRowItemDialog tableRowDialog;
		/// <summary>
		/// The reference to the active table item dialog instance
		/// </summary>
        private ITableItemDialog tableDialog;
		/// <summary>
		/// The reference to the active table cell item dialog instance
		/// </summary>
        private ICellItemDialog tableCellDialog;
		/// <summary>
		/// The reference to the active table column item dialog instance
		/// </summary>
        private IColumnItemDialog tableColumnDialog;
		/// <summary>
		/// The reference to the active find replace dialog instance
		/// </summary>
        private IFindReplaceDialog findReplaceDialog;
		/// <summary>
		/// The reference to the active formatting dialog instance
		/// </summary>
        private IFormattingDialog formattingDialog;

		/// <summary>
		/// The reference to the active message box dialog instance
		/// </summary>
        public IMessageBox MessageBox;
		
		/// <summary>
		/// Initializes a new instance of the CustomDialogs type;
		/// </summary>
		/// <param name="createOnRequest"></param>
        internal CustomDialogs(bool createOnRequest = false)
        {
            // In create-on-request mode every dialog getter builds its default form lazily and
            // every setter throws, so the instance owns the forms it creates. Otherwise the host
            // supplies each dialog and getters may return null.
            this.createOnRequest = createOnRequest;
        }
		/// <summary>
		/// Gets or sets the reference to a bookmark item dialog to use in the NormeRel control.
		/// </summary>
		public IBookmarkItemDialog BookmarkDialog
		{
            get
            {
                // A default form is created only on the first read. Later reads return the same
                // instance until Dispose.
                if (createOnRequest && bookmarkDialog == null)
                {
                    bookmarkDialog = new BookmarkEditorForm();
                }

                return bookmarkDialog;
            }
            set
            {
                // Setting a dialog, even to null, is rejected in create-on-request mode. This
                // keeps a host-supplied dialog from replacing one this instance created and must
                // dispose.
                if (createOnRequest)
                {
                    throw new InvalidOperationException("Dialog cannot be set in createOnRequest mode");
                }

                bookmarkDialog = value;
            }
		}
		/// <summary>
		/// Gets or sets the reference to a hyperlink item dialog box to use in the NormeRel control.
		/// </summary>
		public IHyperlinkItemDialog HyperlinkDialog 
		{
            get
            {
                if (createOnRequest && hyperlinkDialog == null)
                {
                    hyperlinkDialog = new HyperlinkEditorForm();
                }

                return hyperlinkDialog;
            }
            set 
            {
                if (createOnRequest)
                {
                    throw new InvalidOperationException("Dialog cannot be set in createOnRequest mode");
                }

                hyperlinkDialog = value;
            }
		}
		/// <summary>
		/// Gets or sets the reference to an image item dialog to use in the NormeRel control.
		/// </summary>
		public IImageItemDialog ImageDialog 
		{
            get
            {
                if (createOnRequest && imageDialog == null)
                {
                    imageDialog = new ImageEditorForm();
                }

                return imageDialog;
            }
            set 
            {
                if (createOnRequest)
                {
                    throw new InvalidOperationException("Dialog cannot be set in createOnRequest mode");
                }

                imageDialog = value; 
            }
		}
		/// <summary>
		/// Gets or sets the reference to a flash movie item dialog to use in the NormeRel control.
		/// </summary>
		public IFlashMovieItemDialog FlashMovieDialog 
		{
            get
            {
                if (createOnRequest && flashMovieDialog == null)
                {
                    flashMovieDialog = new ObjectEditorForm();
                }

                return flashMovieDialog;
            }
            set 
            {
                if (createOnRequest)
                {
                    throw new InvalidOperationException("Dialog cannot be set in createOnRequest mode");
                }

                flashMovieDialog = value; 
            }
        }

		/// <summary>
		/// Gets or sets the reference to a table row item dialog to use in the NormeRel control.
		/// </summary>
		public IRowItemDialog TableRowDialog 
		{
            get
            {
                if (createOnRequest && tableRowDialog == null)
                {
                    tableRowDialog = new RowEditorForm();
                }

                return tableRowDialog;
            }
            set 
            {
                if (createOnRequest)
                {
                    throw new InvalidOperationException("Dialog cannot be set in createOnRequest mode");
                }

                tableRowDialog = value;
            }
		}
		/// <summary>
		/// Gets or sets the reference to a table item dialog to use in the NormeRel control.
		/// </summary>
		public ITableItemDialog TableDialog 
		{
            get
            {
                if (createOnRequest && tableDialog == null)
                {
                    tableDialog = new TableEditorForm();
                }

                return tableDialog;
            }
            set 
            {
                if (createOnRequest)
                {
                    throw new InvalidOperationException("Dialog cannot be set in createOnRequest mode");
                }

                tableDialog = value;
            }
		}
		/// <summary>
		/// Gets or sets the reference to a table cell item dialog to use in the NormeRel control.
		/// </summary>
		public ICellItemDialog TableCellDialog 
		{
            get
            {
                if (createOnRequest && tableCellDialog == null)
                {
                    tableCellDialog = new CellEditorForm();
                }

                return tableCellDialog;
            }
            set 
            {
                if (createOnRequest)
                {
                    throw new InvalidOperationException("Dialog cannot be set in createOnRequest mode");
                }

                tableCellDialog = value;
            }
		}
		/// <summary>
		/// Gets or sets the reference to a table column item dialog to use in the NormeRel control.
		/// </summary>
		public IColumnItemDialog TableColumnDialog 
		{
            get
            {
                if (createOnRequest && tableColumnDialog == null)
                {
                    tableColumnDialog = new ColumnEditorForm();
                }

                return tableColumnDialog;
            }
            set 
            {
                if (createOnRequest)
                {
                    throw new InvalidOperationException("Dialog cannot be set in createOnRequest mode");
                }

                tableColumnDialog = value;
            }
		}
		/// <summary>
		/// Gets or sets the reference to a find replace dialog to use in the NormeRel control.
		/// </summary>
		public IFindReplaceDialog FindReplaceDialog 
		{
            get
            {
                if (createOnRequest && findReplaceDialog == null)
                {
                    findReplaceDialog = new FindReplaceForm();
                }

                return findReplaceDialog;
            }
            set 
            {
                if (createOnRequest)
                {
                    throw new InvalidOperationException("Dialog cannot be set in createOnRequest mode");
                }

                findReplaceDialog = value;
            }
		}
		/// <summary>
		/// Gets or sets the reference to a formatting dialog to use in the NormeRel control.
		/// </summary>
		public IFormattingDialog FormattingDialog 
		{
            get
            {
                if (createOnRequest && formattingDialog == null)
                {
                    // The formatting dialog is the only default form built with settings, taken
                    // from DialogSettings.DefaultStyleEditor.
                    formattingDialog = new StyleEditorForm(DialogSettings.DefaultStyleEditor);
                }

                return formattingDialog;
            }
            set 
            {
                if (createOnRequest)
                {
                    throw new InvalidOperationException("Dialog cannot be set in createOnRequest mode");
                }

                formattingDialog = value;
            }
		}
		/// <summary>
		/// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
		/// </summary>
		public void Dispose()
		{
			// A second call returns here, so dialogs are disposed at most once through this
			// instance.
			if (disposed)
			{
				return;
			}

			// Only dialogs this instance created are disposed. Host-supplied dialogs remain the
			// host's to release. Dialogs that were never requested are still null and are skipped
			// by the null-conditional call.
			if (createOnRequest)
			{
				(bookmarkDialog as IDisposable)?.Dispose();
				(findReplaceDialog as IDisposable)?.Dispose();
				(flashMovieDialog as IDisposable)?.Dispose();
				(formattingDialog as IDisposable)?.Dispose();
				(hyperlinkDialog as IDisposable)?.Dispose();
				(imageDialog as IDisposable)?.Dispose();
				(tableCellDialog as IDisposable)?.Dispose();
				(tableColumnDialog as IDisposable)?.Dispose();
				(tableDialog as IDisposable)?.Dispose();
				(tableRowDialog as IDisposable)?.Dispose();
			}

			// The dialog fields are not cleared, so a getter called after Dispose returns the
			// disposed form rather than building a new one.
			disposed = true;
		}
    }
}
