using System;

namespace C1.ZenraFen
{
	/// <summary>
	/// Represents a comment.
	/// </summary>
    public class XLComment : ICloneable
    {
        #region Fields
        bool _isShow;
        string _author;
        XLCommentShape _textBox;
        internal int _row;
        internal int _col;
        int _objectId;

        #endregion

        #region Ctor

        /// <summary>
        /// Initializes a new instance of comment.
        /// </summary>
        /// <param name="row">A row index of the cell containing a new comment.</param>
        /// <param name="col">A column index of the cell containing a new comment.</param>
        /// <param name="author">An author name of the new comment.</param>
        /// <param name="text">A text of the new comment.</param>
        public XLComment(int row, int col, string author, string text)
            : this(null, row, col, author, text)
        {
        }
        internal XLComment(XLSheet sheet, int row, int col, string author, string text)
        {
            // The text box is created first because the Sheet setter stores its value in the text
            // box.
            _textBox = new XLCommentShape(sheet, text);
            Sheet = sheet;
            Author = author;
            RowIndex = row;
            ColumnIndex = col;
        }
        #endregion

        /// <summary>
        /// Reads a comment record. The text box stays null, so IsEmpty is true until a text box is
        /// attached.
        /// </summary>
        internal XLComment(BiffReader br)
        {
            RowIndex = br.ReadUInt16();
            ColumnIndex = br.ReadUInt16();
            var o = br.ReadUInt16();
            IsShow = ((o & 1) != 0);
            ObjectId = br.ReadUInt16();
            Author = br.ReadString();
        }

        #region ICloneable implementation

        object ICloneable.Clone()
        {
            return Clone();
        }
        /// <summary>
        /// Clones the comment without binding to the sheet.
        /// </summary>
        /// <returns>A reference to the cloned comment object.</returns>
        public XLComment Clone()
        {
            return Clone(null);
        }
        internal XLComment Clone(XLSheet sheet)
        {
            // The shallow copy would share the text box, so the text box is cloned separately to
            // keep edits apart.
            var clone = (XLComment)MemberwiseClone();
            clone._textBox = (XLCommentShape)_textBox.Clone(sheet);
            clone.Sheet = sheet;
            return clone;
        }
        #endregion

        internal bool IsEmpty
        {
            get
            {
                return
                    _textBox == null ||
                    RowIndex == -1 ||
                    ColumnIndex == -1;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the comment is visible.
        /// </summary>
        public bool IsShow
        {
            get { return _isShow; }
            set
            {
                // Keeps the text box visibility in step with the flag. The flag is still stored
                // when there is no text box.
                if (_textBox != null)
                    _textBox.Visible = value;
                _isShow = value;
            }
        }

        /// <summary>
        /// Gets or sets the row index of the cell containing this comment.
        /// </summary>
        public int RowIndex
        {
            get { return _row; }
            set { _row = value; }
        }

        /// <summary>
        /// Gets or sets the column index of the cell containing this comment.
        /// </summary>
        public int ColumnIndex
        {
            get { return _col; }
            set { _col = value; }
        }

        /// <summary>
        /// Gets the name of the author of this comment.
        /// </summary>
        public string Author
        {
            get { return _author; }
            internal set { _author = value;  }
        }

        /// <summary>
        /// Gets or sets the <see cref="XLSheet"/> instance containing this comment.
        /// </summary>
        public XLSheet Sheet
        {
            // The sheet is held only by the text box, so these throw when the text box is null, as
            // it is after reading a record.
            get { return _textBox.Sheet; }
            internal set { _textBox._sheet = value; }
        }

        /// <summary>
        /// Gets the <see cref="XLCell"/> instance containing this comment.
        /// </summary>
        public XLCell Cell
        {
            get { return Sheet.GetCell(RowIndex, ColumnIndex); }
        }

        /// <summary>
        /// Gets the <see cref="XLCommentShape"/> instance - the text box of this comment.
        /// </summary>
        public XLCommentShape TextBox
        {
            get { return _textBox; }
            internal set { _textBox = value; }
        }

        internal int ObjectId
        {
            get { return _objectId; }
            set { _objectId = value; }
        }

        internal void Save(BiffWriter bw)
        {
            // Bit 0 of the flags marks the comment as shown, the bit the reader restores.
            int flags = IsShow ? 0x0001 : 0;

            bw.Open(BiffCode.NOTE);

            // The casts to ushort mean indexes above 65535 wrap around, and a value of -1 is
            // written as 65535.
            bw.Write((ushort)RowIndex);
            bw.Write((ushort)ColumnIndex);
            bw.Write((ushort)flags);
            bw.Write((ushort)ObjectId);
            bw.Write(Author);
            // The trailing zero byte pads the record after the author string.
            bw.Write((byte)0);
            bw.Close();
        }
    }
}
