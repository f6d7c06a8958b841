/*
 * Builds the editor's right-click menu and rebuilds its visible state each time it opens. The
 * constructor creates every item once, including the nested Insert and Delete submenus. OnOpening
 * reads the owner's mode, its read-only flag and the current Selection, then sets each item's
 * visibility and enabled state. When an item is chosen, OnItemClicked and the two submenu Click
 * handlers turn it into a call on the owner or on the selection's List and Comments helpers. The
 * owner reference given to the constructor is the shared state that all of these use, and Dispose
 * clears it. After construction, SetVisibilityAndEnabledState is the only code that changes item
 * visibility.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;

namespace C1.Win.NormeRel
{
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType()]
	internal class EditorContextMenuStrip : ContextMenuStrip
	{
		/// <summary>
		/// The editor that both decides which items are shown and receives every command. It is set
		/// in the constructor and cleared in Dispose.
		/// </summary>
		private NormeRel _owner;

		// Basic items.
		private ToolStripMenuItem _btnCut;
		private ToolStripMenuItem _btnCopy;
		private ToolStripMenuItem _btnPaste;

		// Hyperlink.
		private ToolStripMenuItem _btnHyperlink;

		// Properties of the objects.
		private ToolStripMenuItem _btnBookmarkProperties;
		private ToolStripMenuItem _btnImageProperties;
		private ToolStripMenuItem _btnFlashMovieProperties;
		private ToolStripMenuItem _btnTableProperties;
		private ToolStripMenuItem _btnColumnProperties;
		private ToolStripMenuItem _btnRowProperties;
		private ToolStripMenuItem _btnCellProperties;

		// Delete items.
		private ToolStripMenuItem _btnDelete;
		private ToolStripMenuItem _btnDeleteTable;
		private ToolStripMenuItem _btnDeleteColumn;
		private ToolStripMenuItem _btnDeleteRow;

		// Insert items.
		private ToolStripMenuItem _btnInsert;
		private ToolStripMenuItem _btnInsertRowBefore;
		private ToolStripMenuItem _btnInsertRowAfter;
		private ToolStripMenuItem _btnInsertColumnBefore;
		private ToolStripMenuItem _btnInsertColumnAfter;

		// Merge\Split items.
		private ToolStripMenuItem _btnMergeCells;
		private ToolStripMenuItem _btnSplitCells;

		// Other items.
		private ToolStripMenuItem _btnFormatting;
		private ToolStripMenuItem _btnClearFormatting;
		private ToolStripMenuItem _btnAddComment;
		private ToolStripMenuItem _btnEditComment;
		private ToolStripMenuItem _btnReplyComment;
		private ToolStripMenuItem _btnRemoveComment;
		private ToolStripMenuItem _btnRemoveAllComments;

		// Separators.
		private ToolStripSeparator _sepInsert;
		private ToolStripSeparator _sepMerge;
		private ToolStripSeparator _sepObjects;
		private ToolStripSeparator _sepProperties;
		private ToolStripSeparator _sepFormatting;
		private ToolStripSeparator _sepComments;
		private ToolStripSeparator _sepAddComment;

		// List menu options
		private ToolStripMenuItem _btnRestartNumbering;
		private ToolStripMenuItem _btnContinueNumbering;

		// ToolStripMenu items for SpellChecking.
		private ToolStripMenuItem[] _suggestionButtons;
		private ToolStripMenuItem _btnSpellingIgnoreAll;
		private ToolStripMenuItem _btnSpellingIgnore;
		private ToolStripMenuItem _btnSpellingAddToDictionary;
		// Separators.
		private ToolStripSeparator _sepSuggestions1;
		private ToolStripSeparator _sepSuggestions2;
		private ToolStripSeparator _sepSpelling1;
		private ToolStripSeparator _sepSpelling2;
		// Lists separator.
		private ToolStripSeparator _sepLists;
		// Labels
		private ToolStripLabel _lblSuggestions;
		private ToolStripLabel _lblSpelling;
		private ToolStripLabel _lblNoSuggestions;

		// The maximum number of suggestions what will be inserted into context menu.
		private const int _suggestionMaxCount = 7;

		#region Initialize

		/// <summary>
		/// Items are appended in call order, and that is the order they appear on screen. Each
		/// separator sits between two groups, and OnOpening later gives it a visibility condition
		/// tied to the items of its own group.
		/// </summary>
		public EditorContextMenuStrip(NormeRel editor)
			: base()
		{
			_owner = editor;

			#region Initialize Items and Add to ContextMenu

			// Cut
			_btnCut = (ToolStripMenuItem)AddItem(Internal.StringResources.sCut,
				Resources.Resources.Cut, Keys.X | Keys.Control, Internal.Const.ContextMenuNames.Cut);


			// Copy
			_btnCopy = (ToolStripMenuItem)AddItem(Internal.StringResources.sCopy,
				Resources.Resources.copy, Keys.C | Keys.Control, Internal.Const.ContextMenuNames.Copy);

			// Paste
			_btnPaste = (ToolStripMenuItem)AddItem(Internal.StringResources.sPaste,
				Resources.Resources.paste_16x16, Keys.V | Keys.Control, Internal.Const.ContextMenuNames.Paste);

			// Separator Comments
			_sepComments = (ToolStripSeparator)AddItem(new ToolStripSeparator(), Internal.Const.ContextMenuNames.ObjectSeparator);

			// Edit Comment
			_btnEditComment = (ToolStripMenuItem)AddItem(
				Internal.StringResources.sEditComment,
				Resources.Resources.comment_edit_16x16, Internal.Const.ContextMenuNames.EditComment);

			// Reply Comment
			_btnReplyComment = (ToolStripMenuItem)AddItem(
				Internal.StringResources.sReplyComment,
				Resources.Resources.comment_reply_16x16, Internal.Const.ContextMenuNames.ReplyComment);

			// Remove Comment
			_btnRemoveComment = (ToolStripMenuItem)AddItem(
				Internal.StringResources.sRemoveComment,
				Resources.Resources.comment_delete_16x16, Internal.Const.ContextMenuNames.RemoveComment);

			// Separator Lists
			_sepLists = (ToolStripSeparator)AddItem(new ToolStripSeparator(), Internal.Const.ContextMenuNames.ListSeparator);

			// Restart Numbering
			_btnRestartNumbering = (ToolStripMenuItem)AddItem(
				Internal.StringResources.sRestartNumbering,
				Resources.Resources.restart_numbering_16x16, Internal.Const.ContextMenuNames.RestartNumbering);

			// Continue Numbering
			_btnContinueNumbering = (ToolStripMenuItem)AddItem(
				Internal.StringResources.sContinueNumbering,
				Resources.Resources.continue_numbering_16x16, Internal.Const.ContextMenuNames.ContinueNumbering);

			// Separator Formatting
			_sepFormatting = (ToolStripSeparator)AddItem(new ToolStripSeparator(), Internal.Const.ContextMenuNames.FormattingSeparator);

			// Apply Styles
			_btnFormatting = (ToolStripMenuItem)AddItem(
				Internal.StringResources.sFormatting,
				Resources.Resources.formatting_16x16, Internal.Const.ContextMenuNames.Formatting);

			// Remove formatting
			_btnClearFormatting = (ToolStripMenuItem)AddItem(
				Internal.StringResources.sClearFormatting,
				Resources.Resources.ClearFormatting_small, Internal.Const.ContextMenuNames.ClearFormatting);

			// Separator
			_sepObjects = (ToolStripSeparator)AddItem(new ToolStripSeparator(), Internal.Const.ContextMenuNames.ObjectSeparator);

			// Hyperlink
			_btnHyperlink = (ToolStripMenuItem)AddItem(
				Internal.StringResources.sHyperlink,
				Resources.Resources.hyperlink_16x16, Internal.Const.ContextMenuNames.Hyperlink);

			// Bookmark
			_btnBookmarkProperties = (ToolStripMenuItem)AddItem(
				Internal.StringResources.sBookmarkProperties,
				Resources.Resources.bookmark_16x16, Internal.Const.ContextMenuNames.BookmarkProperties);

			// Image
			_btnImageProperties = (ToolStripMenuItem)AddItem(
				Internal.StringResources.sPictureProperties,
				Resources.Resources.Picture16, Internal.Const.ContextMenuNames.PictureProperties);

			// FlashMovie
			_btnFlashMovieProperties = (ToolStripMenuItem)AddItem(
				Internal.StringResources.sFlashMovieProperties,
				Resources.Resources.flashmove_16x16, Internal.Const.ContextMenuNames.FlashMovieProperties);

			// Separator Insert
			_sepInsert = (ToolStripSeparator)AddItem(new ToolStripSeparator(), Internal.Const.ContextMenuNames.InsertSeparator);

			// Insert menu
			_btnInsert = (ToolStripMenuItem)AddItem(Internal.StringResources.sInsert, Internal.Const.ContextMenuNames.Insert);

			// Insert Column After
			_btnInsertColumnAfter = (ToolStripMenuItem)AddItem(_btnInsert.DropDownItems,
				Internal.StringResources.sInsertColumnAfter, Resources.Resources.InsertColumnAfter, Internal.Const.ContextMenuNames.InsertColumnAfter);

			// Insert Column Before
			_btnInsertColumnBefore = (ToolStripMenuItem)AddItem(_btnInsert.DropDownItems,
				Internal.StringResources.sInsertColumnBefore, Resources.Resources.InsertColumnBefore, Internal.Const.ContextMenuNames.InsertColumnBefore);

			// Insert Row Below
			_btnInsertRowAfter = (ToolStripMenuItem)AddItem(_btnInsert.DropDownItems,
				Internal.StringResources.sInsertRowBelow, Resources.Resources.InsertRowAfter, Internal.Const.ContextMenuNames.InsertRowBelow);

			// Insert Row Above
			_btnInsertRowBefore = (ToolStripMenuItem)AddItem(_btnInsert.DropDownItems,
				Internal.StringResources.sInsertRowAbove, Resources.Resources.InsertRowBefore, Internal.Const.ContextMenuNames.InsertRowAbove);

			// These four items live inside the drop-down of _btnInsert, which raises its own
			// ItemClicked event separate from this strip's. OnItemClicked therefore never sees
			// them, so each one is wired to a Click handler instead.
			_btnInsertColumnAfter.Click += new EventHandler(_btnInsertItem_Click);
			_btnInsertColumnBefore.Click += new EventHandler(_btnInsertItem_Click);
			_btnInsertRowAfter.Click += new EventHandler(_btnInsertItem_Click);
			_btnInsertRowBefore.Click += new EventHandler(_btnInsertItem_Click);

			// Delete menu
			_btnDelete = (ToolStripMenuItem)AddItem(Internal.StringResources.sDelete, Internal.Const.ContextMenuNames.Delete);

			_btnDeleteRow = (ToolStripMenuItem)AddItem(_btnDelete.DropDownItems,
				Internal.StringResources.sDeleteRows, Resources.Resources.deleterow_16x16, Internal.Const.ContextMenuNames.DeleteRows);

			_btnDeleteColumn = (ToolStripMenuItem)AddItem(_btnDelete.DropDownItems,
				Internal.StringResources.sDeleteColumns, Resources.Resources.deletecolumn_16x16, Internal.Const.ContextMenuNames.DeleteColumns);

			_btnDeleteTable = (ToolStripMenuItem)AddItem(_btnDelete.DropDownItems,
				Internal.StringResources.sDeleteTable, Resources.Resources.deletetable_16x16, Internal.Const.ContextMenuNames.DeleteTable);

			// The Delete sub-items are wired the same way as the Insert ones, because their clicks
			// are also raised by the submenu rather than by this strip.
			_btnDeleteRow.Click += new EventHandler(_btnDeleteItem_Click);
			_btnDeleteColumn.Click += new EventHandler(_btnDeleteItem_Click);
			_btnDeleteTable.Click += new EventHandler(_btnDeleteItem_Click);

			// Separator Merge
			_sepMerge = (ToolStripSeparator)AddItem(new ToolStripSeparator(), Internal.Const.ContextMenuNames.MergeSeparator);

			// MergeCells
			_btnMergeCells = (ToolStripMenuItem)AddItem(
				Internal.StringResources.sMergeCells,
				Resources.Resources.mergecells_16x16, Internal.Const.ContextMenuNames.MergeCells);

			// SplitCells
			_btnSplitCells = (ToolStripMenuItem)AddItem(
				Internal.StringResources.sSplitCells,
				Resources.Resources.splitcells_16x16, Internal.Const.ContextMenuNames.SplitCells);

			// Separator Properties
			_sepProperties = (ToolStripSeparator)AddItem(new ToolStripSeparator(), Internal.Const.ContextMenuNames.PropertiesSeparator);

			// Cell Properties
			_btnCellProperties = (ToolStripMenuItem)AddItem(
				Internal.StringResources.sCellProperties,
				Resources.Resources.cellproperties_16x16, Internal.Const.ContextMenuNames.CellProperties);

			// Column Properties
			_btnColumnProperties = (ToolStripMenuItem)AddItem(
				Internal.StringResources.sColumnProperties,
				Resources.Resources.columnproperties_16x16, Internal.Const.ContextMenuNames.ColumnProperties);

			// Row Properties
			_btnRowProperties = (ToolStripMenuItem)AddItem(
				Internal.StringResources.sRowProperties,
				Resources.Resources.rowproperties_16x16, Internal.Const.ContextMenuNames.RowProperties);

			// Table Properties
			_btnTableProperties = (ToolStripMenuItem)AddItem(
				Internal.StringResources.sTableProperties,
				Resources.Resources.tableproperties_16x16, Internal.Const.ContextMenuNames.TableProperties);

			// Separator AddComment
			_sepAddComment = (ToolStripSeparator)AddItem(new ToolStripSeparator(), Internal.Const.ContextMenuNames.ObjectSeparator);

			// Add Comment
			_btnAddComment = (ToolStripMenuItem)AddItem(
				Internal.StringResources.sAddComment,
				Resources.Resources.comment_add_16x16, Internal.Const.ContextMenuNames.AddComment);
			#endregion
		}

		/// <summary>
		/// The editor reference is dropped only on an explicit Dispose. The finalizer path, where
		/// disposing is false, leaves it alone.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				_owner = null;
			}
			base.Dispose(disposing);
		}

		#endregion

		#region Events

		/// <summary>
		/// OnOpening - prepare the context menu for showing.
		/// </summary>
		/// <param name="e">The <see cref="T:System.ComponentModel.CancelEventArgs"/> instance containing the event data.</param>
		protected override void OnOpening(System.ComponentModel.CancelEventArgs e)
		{
			// The flag is read once per opening. In read-only mode items are still shown where
			// they apply but are disabled, and Copy keeps following the editor's CanCopy.
			bool readonlyMode = _owner.ReadOnly;
			// In Preview mode the context menu never is displayed.
			if (_owner.Mode == EditorMode.Preview)
			{
				// Cancelling keeps the menu from appearing. Returning early also skips
				// base.OnOpening, so Opening subscribers are not notified in this mode.
				e.Cancel = true;
				return;
			}
			else if (_owner.Mode == EditorMode.Source)
			{
				// In the Source mode the context menu can be used for Cut Copy Paste.
				foreach (ToolStripItem item in Items)
					SetVisibilityAndEnabledState(item, (item == _btnCopy | item == _btnPaste | item == _btnCut), true);

				// The loop above hides every top-level item except Cut, Copy and Paste and enables
				// them all; these lines then narrow enablement. Paste is allowed if either rich or
				// plain-text paste is possible. For example, in read-only mode with text selected,
				// Copy is enabled while Cut and Paste are disabled.
				_btnCopy.Enabled = _owner.CanCopy;
				_btnCut.Enabled = !readonlyMode && _owner.CanCut;
				_btnPaste.Enabled = !readonlyMode && (_owner.CanPaste || _owner.CanPasteAsText);

				// The base call raises Opening only after the items are prepared, so subscribers
				// see the final state.
				base.OnOpening(e);
			}
			else if (_owner.Mode == EditorMode.Design)
			{
				// All selection flags are read once here and then combined in the visibility rules
				// below.
				Selection selection = _owner.Selection;

				bool insideTable = selection.IsInsideTable;
				bool onlyCells = selection.AreOnlyCellsSelected;
				bool singleRow = selection.IsSingleRowSelected;
				bool singleColumn = selection.IsSingleColumnSelected;
				bool singleCell = selection.IsSingleCellSelected;

				// This flag gates both Split and the merge separator.
				bool singleSpanedCell = selection.IsSingleSpanedCellSelected;

				bool anchor = selection.IsAnchorEnabled;
				bool bookmark = selection.IsBookmark;
				bool flashMovie = selection.IsFlashMovie;
				bool image = selection.IsImage;

				bool commentSupport = _owner.CommentSupport.Enabled;
				bool insideComment = selection.IsInsideComment;
				bool betweenCommentMarkers = selection.IsBetweenCommentMarkers;

				// Formatting is available if the current XHTML type is Transitional.
				bool transitional = _owner.XhtmlType == C1.Win.Xhtml.XhtmlType.Transitional;

				// Each CanExecute result decides whether its numbering command is shown at all,
				// not just whether it is enabled. The lists separator appears if either command
				// applies.
				bool restartNumberingEnabled = selection.List.CanExecute(List.Action.RestartNumbering);
				bool continueNumberingEnabled = selection.List.CanExecute(List.Action.ContinueNumbering);

				// A selected flash movie allows Copy and Cut even when the editor's own CanCopy or
				// CanCut is false. Paste keeps the same rule as in Source mode.
				_btnCopy.Enabled = flashMovie || _owner.CanCopy;
				_btnCut.Enabled = !readonlyMode && (flashMovie || _owner.CanCut);
				_btnPaste.Enabled = !readonlyMode && (_owner.CanPaste || _owner.CanPasteAsText);

				// From here on, every top-level item other than Cut, Copy and Paste gets its
				// visibility set. That way, items hidden by an earlier Source-mode opening come
				// back when their condition holds. The enabled argument is always !readonlyMode.
				SetVisibilityAndEnabledState(_sepLists, (restartNumberingEnabled | continueNumberingEnabled), !readonlyMode);
				SetVisibilityAndEnabledState(_btnRestartNumbering, restartNumberingEnabled, !readonlyMode);
				SetVisibilityAndEnabledState(_btnContinueNumbering, continueNumberingEnabled, !readonlyMode);

				SetVisibilityAndEnabledState(_sepFormatting, transitional, !readonlyMode);
				SetVisibilityAndEnabledState(_btnFormatting, transitional, !readonlyMode);
				SetVisibilityAndEnabledState(_btnClearFormatting, transitional, !readonlyMode);

				// The sub-items are set one by one because Items holds only top-level entries. The
				// Insert parent and all four sub-items require a selection made only of cells.
				SetVisibilityAndEnabledState(_btnInsertColumnBefore, onlyCells, !readonlyMode);
				SetVisibilityAndEnabledState(_btnInsertColumnAfter, onlyCells, !readonlyMode);
				SetVisibilityAndEnabledState(_btnInsertRowBefore, onlyCells, !readonlyMode);
				SetVisibilityAndEnabledState(_btnInsertRowAfter, onlyCells, !readonlyMode);
				SetVisibilityAndEnabledState(_btnInsert, onlyCells, !readonlyMode);

				SetVisibilityAndEnabledState(_btnDeleteColumn, onlyCells, !readonlyMode);
				SetVisibilityAndEnabledState(_btnDeleteRow, onlyCells, !readonlyMode);
				// Delete and Delete Table need only insideTable, while the row and column deletes
				// need onlyCells. So inside a table with a selection that is not only cells, the
				// Delete submenu offers just Delete Table.
				SetVisibilityAndEnabledState(_btnDeleteTable, insideTable, !readonlyMode);
				SetVisibilityAndEnabledState(_btnDelete, insideTable, !readonlyMode);

				SetVisibilityAndEnabledState(_sepInsert, insideTable, !readonlyMode);

				SetVisibilityAndEnabledState(_btnSplitCells, singleSpanedCell, !readonlyMode);
				// Example: with two cells selected, onlyCells is true and singleCell is false, so
				// Merge appears. With one cell selected, singleCell is true and Merge stays
				// hidden. The merge separator shows whenever Merge or Split does.
				SetVisibilityAndEnabledState(_btnMergeCells, (onlyCells && !singleCell), !readonlyMode);
				SetVisibilityAndEnabledState(_sepMerge, (singleSpanedCell || (onlyCells && !singleCell)), !readonlyMode);

				SetVisibilityAndEnabledState(_btnTableProperties, insideTable, !readonlyMode);
				SetVisibilityAndEnabledState(_btnCellProperties, singleCell, !readonlyMode);
				SetVisibilityAndEnabledState(_btnColumnProperties, singleColumn, !readonlyMode);
				SetVisibilityAndEnabledState(_btnRowProperties, singleRow, !readonlyMode);

				// The non-short-circuit | and & on these bools give the same results as || and &&,
				// because every operand is a local computed beforehand.
				SetVisibilityAndEnabledState(_sepProperties, (insideTable | singleCell | singleRow | singleColumn), !readonlyMode);

				SetVisibilityAndEnabledState(_btnHyperlink, anchor, !readonlyMode);
				SetVisibilityAndEnabledState(_btnBookmarkProperties, bookmark, !readonlyMode);
				SetVisibilityAndEnabledState(_btnFlashMovieProperties, flashMovie, !readonlyMode);
				SetVisibilityAndEnabledState(_btnImageProperties, image, !readonlyMode);

				SetVisibilityAndEnabledState(_sepObjects, (anchor | bookmark | flashMovie | image), !readonlyMode);

				// All comment items need comment support. Edit also needs the caret between
				// comment markers but not inside a comment. Reply and Remove need either of those
				// two conditions. Add, with its separator, needs only that the caret is not inside
				// a comment.
				SetVisibilityAndEnabledState(_sepComments, (commentSupport && (betweenCommentMarkers | insideComment)), !readonlyMode);
				SetVisibilityAndEnabledState(_btnEditComment, (commentSupport & betweenCommentMarkers & !insideComment), !readonlyMode);
				SetVisibilityAndEnabledState(_btnReplyComment, (commentSupport && (betweenCommentMarkers | insideComment)), !readonlyMode);
				SetVisibilityAndEnabledState(_btnRemoveComment, (commentSupport && (betweenCommentMarkers | insideComment)), !readonlyMode);
				SetVisibilityAndEnabledState(_sepAddComment, (commentSupport && !insideComment), !readonlyMode);
				SetVisibilityAndEnabledState(_btnAddComment, (commentSupport && !insideComment), !readonlyMode);

				// The spell checker marks the context menu through its Tag when it handles the menu itself.
				string tag = (string)this.Tag;
				// A case-sensitive comparison against a fixed marker string. The items have
				// already been configured by the time the opening is cancelled.
				if (tag != null && string.Compare(tag, "LandeRoChecker", false) == 0)
				{
					e.Cancel = true;
				}
				// The base call runs even when e.Cancel was set above, so Opening subscribers
				// still run and can see the cancelled state.
				base.OnOpening(e);
			}
		}

		/// <summary>
		/// Dispatches a clicked top-level item by comparing its reference with the stored fields. A
		/// clicked item that matches no branch, such as the Insert or Delete parent, only closes
		/// the menu.
		/// </summary>
		protected override void OnItemClicked(ToolStripItemClickedEventArgs e)
		{
			// Clicking a separator leaves the menu open and raises no ItemClicked through the base
			// call.
			if (e.ClickedItem is ToolStripSeparator)
				return;

			// The menu is closed before the command runs, so anything the command opens does not
			// appear over an open menu.
			Close();

			if (e.ClickedItem == _btnCopy)
				_owner.Copy();
			else if (e.ClickedItem == _btnCut)
				_owner.Cut();
			else if (e.ClickedItem == _btnPaste)
				_owner.Paste();
			else if (e.ClickedItem == _btnHyperlink)
				_owner.ProcessItem(Internal.XHTMLTagIndexes.Hyperlink);
			else if (e.ClickedItem == _btnBookmarkProperties)
				_owner.ProcessItem(Internal.XHTMLTagIndexes.Bookmark);
			else if (e.ClickedItem == _btnImageProperties)
				_owner.ProcessItem(Internal.XHTMLTagIndexes.Image);
			else if (e.ClickedItem == _btnFlashMovieProperties)
				_owner.ProcessItem(Internal.XHTMLTagIndexes.Object);
			else if (e.ClickedItem == _btnTableProperties)
				_owner.EditItem(Internal.XHTMLTagIndexes.Table);
			else if (e.ClickedItem == _btnColumnProperties)
				_owner.EditItem(Internal.XHTMLTagIndexes.TableColumn);
			else if (e.ClickedItem == _btnRowProperties)
				_owner.EditItem(Internal.XHTMLTagIndexes.TableRow);
			else if (e.ClickedItem == _btnCellProperties)
				_owner.EditItem(Internal.XHTMLTagIndexes.TableCell);
			else if (e.ClickedItem == _btnMergeCells)
				_owner.ProcessTable(Internal.TableAction.Merge);
			else if (e.ClickedItem == _btnSplitCells)
				_owner.ProcessTable(Internal.TableAction.Split);
			else if (e.ClickedItem == _btnFormatting)
				_owner.FormatSelection();
			else if (e.ClickedItem == _btnRestartNumbering)
			{
				// When Selection is null, the numbering click does nothing.
				Selection sel = _owner.Selection;
				if (sel != null)
					sel.List.Execute(List.Action.RestartNumbering);
			}
			else if (e.ClickedItem == _btnContinueNumbering)
			{
				Selection sel = _owner.Selection;
				if (sel != null)
					sel.List.Execute(List.Action.ContinueNumbering);
			}
			else if (e.ClickedItem == _btnClearFormatting)
			{
				if (_owner.Selection != null)
					_owner.Selection.ClearFormatting();
			}
			else if (e.ClickedItem == _btnAddComment || e.ClickedItem == _btnEditComment
				|| e.ClickedItem == _btnReplyComment || e.ClickedItem == _btnRemoveComment)
			{
				// One null check covers all four comment commands, which map in turn to the Add,
				// Edit, Reply and Delete actions.
				Selection sel = _owner.Selection;
				if (sel != null)
				{
					if (e.ClickedItem == _btnAddComment)
						sel.Comments.Execute(Comments.Action.Add);
					else if (e.ClickedItem == _btnEditComment)
						sel.Comments.Execute(Comments.Action.Edit);
					else if (e.ClickedItem == _btnReplyComment)
						sel.Comments.Execute(Comments.Action.Reply);
					else if (e.ClickedItem == _btnRemoveComment)
						sel.Comments.Execute(Comments.Action.Delete);
				}
			}

			// The base class raises ItemClicked only after the command has run.
			base.OnItemClicked(e);
		}

		#endregion

		#region Menu Items

		/// <summary>
		/// Adds an item that is already built; the constructor uses it for the separators. Unlike
		/// the five-argument overload, it sets the name even when the name is null or empty.
		/// </summary>
		private ToolStripItem AddItem(ToolStripItem item, string name)
		{
			item.Name = name;
			Items.Add(item);

			return item;
		}

		/// <summary>
		/// These overloads fill in defaults and forward to the five-argument version. A null
		/// collection means this strip's own Items, a null image means no icon, and Keys.None means
		/// no shortcut.
		/// </summary>
		private ToolStripItem AddItem(ToolStripItemCollection items, string text, Image image, string name)
		{
			return AddItem(items, text, image, Keys.None, name);
		}

		private ToolStripItem AddItem(string text, string name)
		{
			return AddItem(null, text, null, Keys.None, name);
		}

		private ToolStripItem AddItem(string text, Image image, string name)
		{
			return AddItem(null, text, image, Keys.None, name);
		}

		private ToolStripItem AddItem(string text, Image image, Keys shortcutKeys, string name)
		{
			return AddItem(null, text, image, shortcutKeys, name);
		}

		/// <summary>
		/// All text items end up here. Calling Add(text, image) on a drop-down menu's collection
		/// creates a ToolStripMenuItem, which is what lets the constructor cast every returned
		/// item.
		/// </summary>
		private ToolStripItem AddItem(ToolStripItemCollection items, string text, Image image, Keys shortcutKeys, string name)
		{
			ToolStripItem retItem = items != null? items.Add(text, image) : Items.Add(text, image);

			// A null or empty name leaves the item's default Name unchanged.
			if (!string.IsNullOrEmpty(name))
				retItem.Name = name;

			// Only menu items can take shortcut keys, and Keys.None leaves them unset.
			if (retItem is ToolStripMenuItem && shortcutKeys != Keys.None)
				(retItem as ToolStripMenuItem).ShortcutKeys = shortcutKeys;

			return retItem;
		}

		/// <summary>
		/// Every opening sets both flags together, so state left from the previous opening or mode
		/// cannot carry over.
		/// </summary>
		private void SetVisibilityAndEnabledState(ToolStripItem item, bool visible, bool enabled)
		{
			item.Visible = visible;
			item.Enabled = enabled;

			// The requested visibility is kept as a boxed bool in Tag. ToolStripItem.Visible reads
			// false while the menu is closed, so Tag is where the chosen value can still be read.
			item.Tag = visible;
		}

		#endregion

		#region Event Handlers

		/// <summary>
		/// For rows, the fields map After to Below and Before to Above, while columns keep Before
		/// and After. Any other sender is ignored.
		/// </summary>
		private void _btnInsertItem_Click(object sender, EventArgs e)
		{
			if (sender == _btnInsertRowBefore)
				_owner.ProcessTable(Internal.TableAction.InsertAbove);
			else if (sender == _btnInsertRowAfter)
				_owner.ProcessTable(Internal.TableAction.InsertBelow);
			else if (sender == _btnInsertColumnBefore)
				_owner.ProcessTable(Internal.TableAction.InsertBefore);
			else if (sender == _btnInsertColumnAfter)
				_owner.ProcessTable(Internal.TableAction.InsertAfter);
		}

		/// <summary>
		/// Each delete sub-item maps to its own table action; a click from any other sender does
		/// nothing.
		/// </summary>
		private void _btnDeleteItem_Click(object sender, EventArgs e)
		{
			if (sender == _btnDeleteTable)
				_owner.ProcessTable(Internal.TableAction.DeleteTable);
			else if (sender == _btnDeleteRow)
				_owner.ProcessTable(Internal.TableAction.DeleteRows);
			else if (sender == _btnDeleteColumn)
				_owner.ProcessTable(Internal.TableAction.DeleteColumns);
		}

		#endregion
	}
}
