// Written from their callers (UI/RibbonUI.cs and the NormeRel control): the editor's modes, ribbon groups,
// button command names and icons. Members as the callers name them, in the order they first use them.
namespace C1.Web.UI.Controls.NormeRel
{
	/// <summary>
	/// The ribbon groups the editor's header holds (each is built as a div with the group's id).
	/// </summary>
	public enum EditorRibbonGroup
	{
		Action,
		Font,
		Paragraph,
		Review,
		Tables,
		Breaks,
		Forms,
		Special
	}

	/// <summary>
	/// The editor's views: the design (WYSIWYG) view, the code view, or both split.
	/// </summary>
	public enum EditorMode
	{
		WYSIWYG,
		Code,
		Split
	}

	/// <summary>
	/// The buttons of the editor's mode switch (their names are the buttons' commands).
	/// </summary>
	public enum EditorModeButton
	{
		DesignView,
		SourceView,
		SplitView,
		WordWrap
	}

	/// <summary>
	/// The buttons that insert form elements (their names are the buttons' commands).
	/// </summary>
	public enum HtmlElementsButton
	{
		InsertForm,
		InsertTextArea,
		InsertTextBox,
		InsertPasswordField,
		InsertHiddenField,
		InsertImageButton,
		InsertButton,
		InsertListBox,
		InsertDropDownList,
		InsertRadioButton,
		InsertCheckBox,
		InsertMedia
	}

	/// <summary>
	/// The paragraph formatting buttons (their names are the buttons' commands).
	/// </summary>
	public enum FormattingButton
	{
		BackgroundColor,
		FontColor,
		JustifyLeft,
		JustifyCenter,
		JustifyRight,
		JustifyFull,
		NumberedList,
		BulletedList,
		Outdent,
		Indent,
		InsertBreak,
		InsertParagraph,
		InsertPrintPageBreak,
		InsertHorizontalLine
	}

	/// <summary>
	/// The editor's common buttons (their names are the buttons' commands).
	/// </summary>
	public enum CommonButton
	{
		None,
		FullScreen,
		Save,
		Undo,
		Redo,
		Preview,
		CleanUp,
		Cut,
		Copy,
		Paste,
		SelectAll,
		ShowTableBorders,
		SpellCheck,
		TagInspector,
		FindAndReplace,
		ImageBrowser,
		InsertSpecialCharacter,
		InsertDateAndTime
	}

	/// <summary>
	/// The table editing buttons (their names are the buttons' commands).
	/// </summary>
	public enum TableEditingButton
	{
		InsertTable,
		EditTable,
		InsertColumn,
		InsertRow,
		InsertCell,
		SplitCell,
		MergeCell,
		DeleteRow,
		DeleteColumn,
		DeleteCell
	}

	/// <summary>
	/// The text style buttons and drop-downs (their names are the buttons' commands).
	/// </summary>
	public enum StyleButton
	{
		DropDownFont,
		DropDownSize,
		Bold,
		Italic,
		Underline,
		Strikethrough,
		Subscript,
		Superscript,
		DropDownFormat,
		RemoveFormat
	}

	/// <summary>
	/// The icon each ribbon button shows beside its image.
	/// </summary>
	public enum IconType
	{
		None,
		WysiwygMode,
		SourceMode,
		SplitMode,
		Wrap,
		Fullscreen,
		Save32,
		Undo,
		Redo,
		Preview,
		Print,
		Cut,
		Copy,
		Paste,
		Selectall,
		BackColor,
		ForeColor,
		Bold,
		Italic,
		Underline,
		TextStrike,
		TextSubscript,
		TextSuperscript,
		Template,
		Removeformat,
		Justifyleft,
		Justifycenter,
		Justifyright,
		Justifyfull,
		Borders,
		ListOrdered,
		ListUnordered,
		Outdent,
		Indent,
		Spellcheck32,
		Taginspector,
		Findandreplace,
		Inserttable,
		Edittable,
		Table32,
		Insertcolumn,
		Insertrow,
		Insertcell,
		Splitcell,
		Mergecell,
		Deleterow,
		Deletecolumn,
		Deletecell,
		Br,
		Paragraph,
		Printpagebreak,
		Hr,
		Form,
		Textarea,
		Textbox,
		Passwordfield,
		Hiddenfield,
		Imagebutton,
		Button,
		Listbox,
		Dropdown,
		Radiobox,
		Checkbox,
		Link32,
		Imagebrowser,
		Media,
		Specialcharacters,
		Timestamp
	}

}
