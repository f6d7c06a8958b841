namespace C1.Win.NormeRel.UICustomization
{
    /// <summary>
    /// The collection of all the editor dialogs which could be replaced by the other implementations.
    /// </summary>
    public class CustomDialogs
    {
        /// <summary>
        /// The implementation of the dialog window, which is used on inserting/editing a bookmark.
        /// </summary>
        public IBookmarkItemDialog BookmarkDialog;
        /// <summary>
        /// The implementation of the dialog window, which is used on inserting/editing a hyperlink.
        /// </summary>
        public IHyperlinkItemDialog HyperlinkDialog;
        /// <summary>
        /// The implementation of the dialog window, which is used on inserting/editing an image.
        /// </summary>        
        public IImageItemDialog ImageDialog;
        /// <summary>
        /// The implementation of the dialog window, which is used on inserting/editing a flash movie.
        /// </summary>        
        public IFlashMovieItemDialog FlashMovieDialog;
        /// <summary>
        /// The implementation of the dialog window, which is used on inserting/editing a table row.
        /// </summary>
        public IRowItemDialog TableRowDialog;
        /// <summary>
        /// The implementation of the dialog window, which is used on inserting/editing a table.
        /// </summary>
        public ITableItemDialog TableDialog;
        /// <summary>
        /// The implementation of the dialog window, which is used on inserting/editing a table cell.
        /// </summary>
        public ICellItemDialog TableCellDialog;
        /// <summary>
        /// The implementation of the dialog window, which is used on inserting/editing a table column.
        /// </summary>
        public IColumnItemDialog TableColumnDialog;
        /// <summary>
        /// The implementation of the find-replace dialog window.
        /// </summary>
        public IFindReplaceDialog FindReplaceDialog;
        /// <summary>
        /// The implementation of the format dialog window, which is used on setting text formatting.
        /// </summary>
        public IFormattingDialog FormattingDialog;
        /// <summary>
        /// The implementation of the message box.
        /// </summary>
        public IMessageBox MessageBox;

        /// <summary>
        /// Only this assembly can create instances. Callers replace a dialog by assigning the
        /// matching public field, and this class sets none of them.
        /// </summary>
        internal CustomDialogs()
        {

        }
    }
}
