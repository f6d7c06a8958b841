using System;

#if WINDOWS_UWP
namespace C1.Xaml.Excel
#else
namespace C1.ZenraFen
#endif
{
    /// <summary>
    /// Represents a comment appearing on an <see cref="C1.ZenraFen.XLSheet"/>.
    /// </summary>
    public class XLComment : ICloneable
    {
        bool _show;
        string _author;
        XLCommentShape _textBox;
        internal int _row;
        internal int _col;
        /// <summary>
        /// Creates a new instance of the <see cref="C1.ZenraFen.XLComment"/>
        /// class with the specified values.
        /// </summary>
        /// <param name="row">The row index of the comment this <see cref="C1.ZenraFen.XLComment"/> represents.</param>
        /// <param name="col">The column index of the comment this <see cref="C1.ZenraFen.XLComment"/> represents.</param>
        /// <param name="author">The name of the comment's author.</param>
        /// <param name="text">The text in the comment.</param>
        public XLComment(int row, int col, string author, string text)
            : this(null, row, col, author, text)
        {
        }
        /// <summary>
        /// Creates a new instance of the <see cref="C1.ZenraFen.XLComment"/>
        /// class with the specified values.
        /// </summary>
        /// <param name="sheet">The <see cref="C1.ZenraFen.XLSheet"/> to which the new comment belongs.</param>
        /// <param name="row">The row index of the comment this <see cref="C1.ZenraFen.XLComment"/> represents.</param>
        /// <param name="col">The column index of the comment this <see cref="C1.ZenraFen.XLComment"/> represents.</param>
        /// <param name="author">The name of the comment's author.</param>
        /// <param name="text">The text in the comment.</param>
        internal XLComment(XLSheet sheet, int row, int col, string author, string text)
        {
            // The text box holds the sheet reference, so it must exist before Sheet is assigned.
            _textBox = new XLCommentShape(sheet, text);
            Sheet = sheet;
            Author = author;
            RowIndex = row;
            ColumnIndex = col;
        }
        internal XLComment(BiffReader br)
        {
            // The NOTE record stores row, column, flags and object id as 16-bit fields, in the
            // same order Save writes them.
            RowIndex = br.ReadUInt16();
            ColumnIndex = br.ReadUInt16();
            int f = br.ReadUInt16();
            // Only bit 0 of the flags is read; it marks the comment as shown.
            IsShow = (f & 0x0001) != 0;
            ObjectId = br.ReadUInt16();
            Author = br.ReadString();
        }
        #region Clone
        object ICloneable.Clone()
        {
            return this.Clone();
        }
        /// <summary>
        /// Creates a copy of this instance.
        /// </summary>
        /// <returns>A clone of this instance.</returns>
        public XLComment Clone()
        {
            return Clone(null);
        }
        internal XLComment Clone(XLSheet sheet)
        {
            XLComment ret = (XLComment)this.MemberwiseClone();
            // MemberwiseClone would share the text box, so it is cloned separately to keep the
            // copies apart.
            ret._textBox = (XLCommentShape)_textBox.Clone(sheet);
            ret.Sheet = sheet;
            return ret;
        }
        #endregion
        internal bool IsEmpty
        {
            // A row or column of -1 marks an unplaced comment.
            get { return _textBox == null || RowIndex == -1 || ColumnIndex == -1; }
        }
        /// <summary>
        /// Gets or sets a value that determines whether <A href="Activate_topic:ZenraFen.XLComment">comment</A> is shown on an <see cref="XLSheet"/>.
        /// </summary>
        /// <value>
        /// If <b>true</b>, the comment's <see cref="C1.ZenraFen.XLCommentShape.Visible"/> property is also set to <b>true</b> and is visible.
        /// If <b>false</b> (the default), the <see cref="C1.ZenraFen.XLCommentShape.Visible"/> property is  set to <b>false</b> and is not visible.
        /// </value>
        public bool IsShow
        {
            get { return _show; }
            set
            {
                // Keeps the text box's visibility in step with the flag.
                if (_textBox != null) _textBox.Visible = value;
                _show = value;
            }
        }
        /// <summary>
        /// Gets or sets the row index (zero-based)  of the cell on the <see cref="C1.ZenraFen.XLSheet"/> where this comment is placed.
        /// </summary>
        /// <value>An integer value that specifies the worksheet row.</value>
        public int RowIndex
        {
            get { return _row; }
            set { _row = value; }
        }
        /// <summary>
        /// Gets or sets the column index (zero-based)  of the cell on the <see cref="C1.ZenraFen.XLSheet"/> where this comment is placed.
        /// </summary>
        /// <value>An integer value that specifies the worksheet column.</value>
        public int ColumnIndex
        {
            get { return _col; }
            set { _col = value; }
        }
        /// <summary>
        /// Gets or sets the author of the comment.
        /// </summary>
        /// <value>A string value that contains the name of the author of the comment.</value>
        public string Author
        {
            get { return _author; }
            internal set { _author = value; }
        }
        /// <summary>
        /// Gets or sets the worksheet to which this comment belongs.
        /// </summary>
        /// <value>An <see cref="C1.ZenraFen.XLSheet" /> value that contains the worksheet to which this comment belongs. </value>
        public XLSheet Sheet
        {
            // The sheet is read from the text box, so this throws when the text box is null, as
            // after the reader constructor.
            get { return _textBox.Sheet; }
            internal set { _textBox._sheet = value; }
        }
        /// <summary>
        /// Gets or sets the instance of <see cref="C1.ZenraFen.XLCell" />to which this comment belongs.
        /// </summary>
        /// <value>
        /// An <see cref="C1.ZenraFen.XLCell" /> value that contains the cell to which this comment belongs
        /// and can be null if this comment doesn't belong to a particular cell. 
        /// </value>
        public XLCell Cell
        {
            get
            {
                // Returns null when no cell exists at this position.
                return Sheet.GetCell(RowIndex, ColumnIndex);
            }
        }
        /// <summary>
        /// Returns the comment's <A href="Activate_topic:ZenraFen.XLCommentShape">text box</A>.
        /// </summary>
        /// <value>
        ///  An <see cref="C1.ZenraFen.XLCommentShape"/> that specifies the comment's text box.
        /// </value>
        public XLCommentShape TextBox
        {
            get { return _textBox; }
            internal set { _textBox = value; }
        }
        internal int ObjectId
        {
            get;
            set;
        }
        internal void Save(BiffWriter bw)
        {
            // Bit 0 of the flags marks the comment as shown.
            int flag = IsShow ? 0x0001 : 0;
            bw.Open(BiffCode.NOTE);
            // Casting to UInt16 wraps indexes above 65535.
            bw.Write((UInt16)RowIndex);
            bw.Write((UInt16)ColumnIndex);
            bw.Write((UInt16)flag);
            bw.Write((UInt16)ObjectId);
            bw.Write(Author);
            // A zero byte follows the author string at the end of the record.
            bw.Write((byte)0);
            bw.Close();
        }
    }
}
