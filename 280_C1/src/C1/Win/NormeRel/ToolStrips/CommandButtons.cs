namespace C1.Win.NormeRel.ToolStrips
{
	/// <summary>
	/// List of available command buttons. Used in <see cref="Toolbar"/>.
	/// and <see cref="ContextMenu"/>
	/// </summary>
	public enum CommandButton
	{
		/// <summary>
		/// None
		/// </summary>
		None,
		/// <summary>
		/// Bold
		/// </summary>
		Bold,
		/// <summary>
		/// Italic
		/// </summary>
		Italic,
		/// <summary>
		/// Underline
		/// </summary>
		Underline,
		/// <summary>
		/// Strikethrough
		/// </summary>
		Strikethrough,
		/// <summary>
		/// Subscript
		/// </summary>
		Subscript,
		/// <summary>
		/// Superscript
		/// </summary>
		Superscript,
		/// <summary>
		/// ClearFormatting
		/// </summary>
		ClearFormatting,
		/// <summary>
		/// Left
		/// </summary>
		Left,
		/// <summary>
		/// Center
		/// </summary>
		Center,
		/// <summary>
		/// Right
		/// </summary>
		Right,
		/// <summary>
		/// Justify
		/// </summary>
		Justify,
		/// <summary>		
		/// Enlarge font.
		/// </summary>
		BigFont,
		/// <summary>
		/// Decrease font.
		/// </summary>
		SmallFont,
		/// <summary>
		/// New
		/// </summary>
		New,
		/// <summary>
		/// Open
		/// </summary>
		Open,
		/// <summary>
		/// Save
		/// </summary>
		Save,
		/// <summary>
		/// Print
		/// </summary>
		Print,
		/// <summary>
		/// Cut.
		/// </summary>
		Cut,
		/// <summary>
		/// Copy
		/// </summary>
		Copy,
		/// <summary>
		/// Paste
		/// </summary>
		Paste,
		/// <summary>
		/// Undo
		/// </summary>
		Undo,
		/// <summary>
		/// Redo
		/// </summary>
		Redo,
		/// <summary>
		/// Select all
		/// </summary>
		SelectAll,
		/// <summary>
		/// Show find dialog
		/// </summary>
		Find,
		/// <summary>
		/// Show replace dialog
		/// </summary>
		Replace,
		/// <summary>
		/// Switch to design mode.
		/// </summary>
		Design,
		/// <summary>
		/// Switch to source editing mode.
		/// </summary>
		Source,
		/// <summary>
		/// Preview
		/// </summary>
		Preview,
		/// <summary>
		/// Insert table
		/// </summary>
		Table,
		/// <summary>
		/// Insert row above
		/// </summary>
		InsertRowAbove,
		/// <summary>
		/// Insert row below
		/// </summary>
		InsertRowBelow,
		/// <summary>
		/// Insert column before
		/// </summary>
		InsertColumnBefore,
		/// <summary>
		/// Insert column after
		/// </summary>
		InsertColumnAfter,
		/// <summary>
		/// Edit table attributes.
		/// </summary>
		TableProperties,
		/// <summary>
		/// Edit row attributes.
		/// </summary>
		RowProperties,
		/// <summary>
		/// Edit column attributes.
		/// </summary>
		ColumnProperties,
		/// <summary>
		/// Edit cell attributes.
		/// </summary>
		CellProperties,
		/// <summary>
		/// Delete table.
		/// </summary>
		DeleteTable,
		/// <summary>
		/// Delete row.
		/// </summary>
		DeleteRow,
		/// <summary>
		/// Delete column.
		/// </summary>
		DeleteColumn,
		/// <summary>
		/// Picture
		/// </summary>
		Picture,
		/// <summary>
		/// Hyperlink
		/// </summary>
		Hyperlink,
		/// <summary>
		/// Bookmark.
		/// </summary>
		Bookmark,
		/// <summary>
		/// Insert flash movie.
		/// </summary>
		FlashMovie,
		/// <summary>
		/// Numbered list
		/// </summary>
		NumberedList,
		/// <summary>
		/// Bulleted list.
		/// </summary>
		BulletedList,
		/// <summary>
		/// Increase indent.
		/// </summary>
		IncreaseIndent,
		/// <summary>
		/// Decrease indent.
		/// </summary>
		DecreaseIndent,
		/// <summary>
		/// Add comment.
		/// </summary>
		AddComment,
		/// <summary>
		/// Reply to comment
		/// </summary>
		ReplyComment,
		/// <summary>
		/// Delete comment.
		/// </summary>
		DeleteComment,
		/// <summary>
		/// Delete all comments.
		/// </summary>
		DeleteAllComments,
		/// <summary>
		/// Move to previous comment.
		/// </summary>
		MovePreviousComment,
		/// <summary>
		/// Move to next comment.
		/// </summary>
		MoveNextComment,
		/// <summary>
		/// Toggle show comments mode.
		/// </summary>
		ShowComments,
	}

	/// <summary>
	/// List of available <see cref="ColorPicker"/>.
	/// </summary>
	public enum CommandColorPicker
	{
		/// <summary>
		/// None.
		/// </summary>
		None,
		/// <summary>
		/// Character foreground color picker.
		/// </summary>
		ForeColor,
		/// <summary>
		/// Character background color picker.
		/// </summary>
		BackColor,
		/// <summary>
		/// Paragraph background color picker.
		/// </summary>
		ParagraphBackColor,
	}

	/// <summary>
	/// List of available <see cref="DropDownList"/>.
	/// </summary>
	public enum CommandComboBox
	{
		/// <summary>
		/// None.
		/// </summary>
		None,
		/// <summary>
		/// Style drop down.
		/// </summary>
		Style,
		/// <summary>
		/// FontFamily drop down.
		/// </summary>
		FontFamily,
		/// <summary>
		/// FontSize drop down.
		/// </summary>
		FontSize,
	}

	/// <summary>
	/// List of available <see cref="DropDownButton"/>.
	/// </summary>
	public enum CommandSplitButton
	{
		/// <summary>
		/// None.
		/// </summary>
		None,
		/// <summary>
		/// Border local style drop down button.
		/// </summary>
		Border
	}
}
