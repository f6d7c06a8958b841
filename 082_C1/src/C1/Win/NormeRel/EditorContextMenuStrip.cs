/*
 * Context menu for the NormeRel editor that decides which items to show and enable when it opens,
 * and turns clicks into editor calls. The constructor creates every item once, in display order,
 * through the AddItem overloads, naming each with an EditorConstants.ToolCommands constant. Table
 * insert and delete commands sit in two drop-downs with their own Click handlers. OnOpening reads
 * the owner's Mode, ReadOnly flag and current Selection to set each item's state, and cancels the
 * menu in Preview mode. OnItemClicked closes the menu and routes a top-level click to the matching
 * owner, selection list or comment call, with _owner shared by all of these until Dispose clears
 * it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.NormeRel
{
	internal class EditorContextMenuStrip : ContextMenuStrip
	{
        /// <summary>
        /// Editor that supplies the mode, read-only state, selection and clipboard checks read in
        /// OnOpening, and receives every command from the click handlers; Dispose sets it to null.
        /// </summary>
        NormeRel _owner;

        /// <summary>
        /// Cut, copy and paste are the only items shown in Source mode, and they are never hidden.
        /// Their Enabled state is recalculated on every opening by direct assignment rather than
        /// through SetVisibilityAndEnabledState.
        /// </summary>
        ToolStripMenuItem _btnCut;
        ToolStripMenuItem _btnCopy;
        ToolStripMenuItem _btnPaste;

        /// <summary>
        /// Object, table and property items are shown or hidden only in Design mode, each according
        /// to flags read from the selection.
        /// </summary>
        ToolStripMenuItem _btnHyperlink;
        ToolStripMenuItem _btnBookmarkProperties;
        ToolStripMenuItem _btnImageProperties;
        ToolStripMenuItem _btnFlashMovieProperties;
		ToolStripMenuItem _btnTableProperties;
		ToolStripMenuItem _btnColumnProperties;
		ToolStripMenuItem _btnRowProperties;
		ToolStripMenuItem _btnCellProperties;

		ToolStripMenuItem _btnDelete;
		ToolStripMenuItem _btnDeleteTable;
		ToolStripMenuItem _btnDeleteColumn;
		ToolStripMenuItem _btnDeleteRow;

		/// <summary>
		/// Parent items for the insert and delete drop-downs; their children are handled by
		/// _btnInsertItem_Click and _btnDeleteItem_Click rather than OnItemClicked.
		/// </summary>
		ToolStripMenuItem _btnInsert;
		ToolStripMenuItem _btnInsertRowBefore;
		ToolStripMenuItem _btnInsertRowAfter;
		ToolStripMenuItem _btnInsertColumnBefore;
		ToolStripMenuItem _btnInsertColumnAfter;
		ToolStripMenuItem _btnMergeCells;
		ToolStripMenuItem _btnSplitCells;
		ToolStripMenuItem _btnFormatting;
		ToolStripMenuItem _btnClearFormatting;

        ToolStripMenuItem _btnAddComment;
        ToolStripMenuItem _btnEditComment;
        ToolStripMenuItem _btnReplyComment;
        ToolStripMenuItem _btnRemoveComment;
        ToolStripMenuItem _btnRemoveAllComments;

		/// <summary>
		/// Separators carry no command of their own; OnOpening derives each one's visibility from
		/// the flags of the items around it, and OnItemClicked ignores clicks on them.
		/// </summary>
		ToolStripSeparator _sepInsert;
        ToolStripSeparator _sepMerge;
        ToolStripSeparator _sepObjects;
        ToolStripSeparator _sepProperties;
		ToolStripSeparator _sepFormatting;
        ToolStripSeparator _sepComments;
        ToolStripSeparator _sepAddComment;

        /// <summary>
        /// Shown only when the selection's List reports that the matching action can execute.
        /// </summary>
        ToolStripMenuItem _btnRestartNumbering;
        ToolStripMenuItem _btnContinueNumbering;
        ToolStripMenuItem[] _suggestionButtons;

        ToolStripMenuItem _btnSpellingIgnoreAll;
        ToolStripMenuItem _btnSpellingIgnore;
        ToolStripMenuItem _btnSpellingAddToDictionary;

        ToolStripSeparator _sepSuggestions1;
        ToolStripSeparator _sepSuggestions2;
        ToolStripSeparator _sepSpelling1;
        ToolStripSeparator _sepSpelling2;
        ToolStripSeparator _sepLists;

        ToolStripLabel _lblSuggestions;
        ToolStripLabel _lblSpelling;
        ToolStripLabel _lblNoSuggestions;

        const int _suggestionMaxCount = 7;

        /// <summary>
        /// Creates all items in the order they appear in the menu. Visibility stays at the defaults
        /// until OnOpening runs.
        /// </summary>
        public EditorContextMenuStrip(NormeRel editor)
		{
            _owner = editor;
            // The casts rely on Items.Add in a context menu creating ToolStripMenuItem entries;
            // for separators the overload returns the ToolStripSeparator passed in.
            _btnCut = (ToolStripMenuItem)AddItem(LocalizedStrings.CutMenuItem, Resources.Resources.Cut, Keys.Control | Keys.X, EditorConstants.ToolCommands.CutCommand);
            _btnCopy = (ToolStripMenuItem)AddItem(LocalizedStrings.CopyMenuItem, Resources.Resources.copy, Keys.Control | Keys.C, EditorConstants.ToolCommands.CopyCommand);
            _btnPaste = (ToolStripMenuItem)AddItem(LocalizedStrings.PasteMenuItem, Resources.Resources.paste_16x16, Keys.Control | Keys.V, EditorConstants.ToolCommands.PasteCommand);

            _sepComments = (ToolStripSeparator)AddItem(new ToolStripSeparator(), EditorConstants.ToolCommands.ObjectSeparator);

            _btnEditComment = (ToolStripMenuItem)AddItem(LocalizedStrings.EditCommentCommand, Resources.Resources.comment_edit_16x16, EditorConstants.ToolCommands.EditComment);
            _btnReplyComment = (ToolStripMenuItem)AddItem(LocalizedStrings.ReplyCommentCommand, Resources.Resources.comment_reply_16x16, EditorConstants.ToolCommands.ReplyComment);
            _btnRemoveComment = (ToolStripMenuItem)AddItem(LocalizedStrings.RemoveCommentCommand, Resources.Resources.comment_delete_16x16, EditorConstants.ToolCommands.RemoveComment);

            _sepLists = (ToolStripSeparator)AddItem(new ToolStripSeparator(), EditorConstants.ToolCommands.ListSeparator);
            _btnRestartNumbering = (ToolStripMenuItem)AddItem(LocalizedStrings.RestartNumberingMenuItem, Resources.Resources.restart_numbering_16x16, EditorConstants.ToolCommands.RestartNumberingCommand);
            _btnContinueNumbering = (ToolStripMenuItem)AddItem(LocalizedStrings.ContinueNumberingMenuItem, Resources.Resources.continue_numbering_16x16, EditorConstants.ToolCommands.ContinueNumberingCommand);

            _sepFormatting = (ToolStripSeparator)AddItem(new ToolStripSeparator(), EditorConstants.ToolCommands.FormattingSeparator);
            _btnFormatting = (ToolStripMenuItem)AddItem(LocalizedStrings.FormattingMenuItem, Resources.Resources.formatting_16x16, EditorConstants.ToolCommands.FormattingCommand);
			_btnClearFormatting = (ToolStripMenuItem)AddItem(LocalizedStrings.ClearFormattingMenuItem, Resources.Resources.ClearFormatting_small, EditorConstants.ToolCommands.ClearFormattingCommand);

			_sepObjects = (ToolStripSeparator)AddItem(new ToolStripSeparator(), EditorConstants.ToolCommands.ObjectSeparator);
            _btnHyperlink = (ToolStripMenuItem)AddItem(LocalizedStrings.HyperlinkMenuItem, Resources.Resources.hyperlink_16x16, EditorConstants.ToolCommands.HyperlinkCommand);
			_btnBookmarkProperties = (ToolStripMenuItem)AddItem(LocalizedStrings.BookmarkPropertiesMenuItem, Resources.Resources.bookmark_16x16, EditorConstants.ToolCommands.BookmarkPropertiesCommand);
			_btnImageProperties = (ToolStripMenuItem)AddItem(LocalizedStrings.PicturePropertiesMenuItem, Resources.Resources.Picture16, EditorConstants.ToolCommands.PicturePropertiesCommand);
			_btnFlashMovieProperties = (ToolStripMenuItem)AddItem(LocalizedStrings.FlashMoviePropertiesMenuItem, Resources.Resources.flashmove_16x16, EditorConstants.ToolCommands.FlashMoviePropertiesCommand);

            _sepInsert = (ToolStripSeparator)AddItem(new ToolStripSeparator(), EditorConstants.ToolCommands.InsertSeparator);

			// _btnInsert has no image. Its four children go into its DropDownItems, so they appear
			// in a submenu in the order ColumnAfter, ColumnBefore, RowAfter, RowBefore.
			_btnInsert = (ToolStripMenuItem)AddItem(LocalizedStrings.InsertMenuItem, EditorConstants.ToolCommands.InsertCommand);
			_btnInsertColumnAfter = (ToolStripMenuItem)AddItem(_btnInsert.DropDownItems, LocalizedStrings.InsertColumnAfterMenuItem, Resources.Resources.InsertColumnAfter, EditorConstants.ToolCommands.InsertColumnAfterCommand);
			_btnInsertColumnBefore = (ToolStripMenuItem)AddItem(_btnInsert.DropDownItems, LocalizedStrings.InsertColumnBeforeMenuItem, Resources.Resources.InsertColumnBefore, EditorConstants.ToolCommands.InsertColumnBeforeCommand);
			_btnInsertRowAfter = (ToolStripMenuItem)AddItem(_btnInsert.DropDownItems, LocalizedStrings.InsertRowBelowMenuItem, Resources.Resources.InsertRowAfter, EditorConstants.ToolCommands.InsertRowBelowCommand);
			_btnInsertRowBefore = (ToolStripMenuItem)AddItem(_btnInsert.DropDownItems, LocalizedStrings.InsertRowAboveMenuItem, Resources.Resources.InsertRowBefore, EditorConstants.ToolCommands.InsertRowAboveCommand);

			// Clicks on drop-down children are raised by the drop-down, not by this strip, so
			// OnItemClicked does not see them; each child gets a Click handler instead.
			_btnInsertColumnAfter.Click += _btnInsertItem_Click;
			_btnInsertColumnBefore.Click += _btnInsertItem_Click;
			_btnInsertRowAfter.Click += _btnInsertItem_Click;
			_btnInsertRowBefore.Click += _btnInsertItem_Click;

			// Same pattern as Insert: a submenu listing rows, columns, then table, with every
			// child sharing one Click handler.
			_btnDelete = (ToolStripMenuItem)AddItem(LocalizedStrings.DeleteMenuItem, EditorConstants.ToolCommands.DeleteCommand);
			_btnDeleteRow = (ToolStripMenuItem)AddItem(_btnDelete.DropDownItems, LocalizedStrings.DeleteRowsMenuItem, Resources.Resources.deleterow_16x16, EditorConstants.ToolCommands.DeleteRowsCommand);
			_btnDeleteColumn = (ToolStripMenuItem)AddItem(_btnDelete.DropDownItems, LocalizedStrings.DeleteColumnsMenuItem, Resources.Resources.deletecolumn_16x16, EditorConstants.ToolCommands.DeleteColumnsCommand);
			_btnDeleteTable = (ToolStripMenuItem)AddItem(_btnDelete.DropDownItems, LocalizedStrings.DeleteTableMenuItem, Resources.Resources.deletetable_16x16, EditorConstants.ToolCommands.DeleteTableCommand);

			_btnDeleteRow.Click += _btnDeleteItem_Click;
			_btnDeleteColumn.Click += _btnDeleteItem_Click;
			_btnDeleteTable.Click += _btnDeleteItem_Click;

			_sepMerge = (ToolStripSeparator)AddItem(new ToolStripSeparator(), EditorConstants.ToolCommands.MergeSeparator);
			_btnMergeCells = (ToolStripMenuItem)AddItem(LocalizedStrings.MergeCellsMenuItem, Resources.Resources.mergecells_16x16, EditorConstants.ToolCommands.MergeCellsCommand);
			_btnSplitCells = (ToolStripMenuItem)AddItem(LocalizedStrings.SplitCellsMenuItem, Resources.Resources.splitcells_16x16, EditorConstants.ToolCommands.SplitCellsCommand);

            _sepProperties = (ToolStripSeparator)AddItem(new ToolStripSeparator(), EditorConstants.ToolCommands.PropertiesSeparator);
			_btnCellProperties = (ToolStripMenuItem)AddItem(LocalizedStrings.CellPropertiesMenuItem, Resources.Resources.cellproperties_16x16, EditorConstants.ToolCommands.CellPropertiesCommand);
			_btnColumnProperties = (ToolStripMenuItem)AddItem(LocalizedStrings.ColumnPropertiesMenuItem, Resources.Resources.columnproperties_16x16, EditorConstants.ToolCommands.ColumnPropertiesCommand);
			_btnRowProperties = (ToolStripMenuItem)AddItem(LocalizedStrings.RowPropertiesMenuItem, Resources.Resources.rowproperties_16x16, EditorConstants.ToolCommands.RowPropertiesCommand);
			_btnTableProperties = (ToolStripMenuItem)AddItem(LocalizedStrings.TablePropertiesMenuItem, Resources.Resources.tableproperties_16x16, EditorConstants.ToolCommands.TablePropertiesCommand);

            _sepAddComment = (ToolStripSeparator)AddItem(new ToolStripSeparator(), EditorConstants.ToolCommands.ObjectSeparator);

            _btnAddComment = (ToolStripMenuItem)AddItem(LocalizedStrings.AddCommentCommand, Resources.Resources.comment_add_16x16, EditorConstants.ToolCommands.AddComment);
        }

        /// <summary>
        /// Drops the editor reference only when called with disposing true, then lets the base
        /// class release the strip.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _owner = null;
            }
            base.Dispose(disposing);
        }

        protected override void OnOpening(System.ComponentModel.CancelEventArgs e)
		{
            // Read-only state never changes visibility here. It is either passed as the enabled
            // argument or folded into the cut and paste checks, so a read-only editor shows the
            // same items greyed out.
            bool readOnly = _owner.ReadOnly;

            // Preview mode cancels the menu and returns before base.OnOpening, so nothing is
            // shown.
            if (_owner.Mode == EditorMode.Preview)
			{
				e.Cancel = true;
				return;
			}

			// Source mode shows only the three clipboard items: the loop hides every other
			// top-level item and enables all of them, and the next lines then replace the
			// clipboard items' Enabled state. Example: ReadOnly true, CanCopy true, CanPaste true
			// gives copy enabled and cut and paste disabled.
			if (_owner.Mode == EditorMode.Source)
			{
				// Only top-level Items are touched; the insert and delete children keep their last
				// state, unreachable while their parents are hidden.
				foreach (ToolStripItem i in Items)
				{
					SetVisibilityAndEnabledState(i, i == _btnCopy || i == _btnPaste || i == _btnCut, true);
				}

				_btnCopy.Enabled = _owner.CanCopy;
                _btnCut.Enabled = !readOnly && _owner.CanCut;
                // Paste is enabled if either CanPaste or CanPasteAsText holds.
                _btnPaste.Enabled = !readOnly && (_owner.CanPaste || _owner.CanPasteAsText);

				base.OnOpening(e);
				return;
			}

			// All flags are read up front. Every top-level item other than cut, copy and paste
			// gets its visibility recalculated in this branch.
			if (_owner.Mode == EditorMode.Design)
			{
				Selection selection = _owner.Selection;

				bool isTableSelectable = selection.IsTableSelectable;
				bool canEditTable = selection.CanEditTable;
				bool canSelectRow = selection.CanSelectRow;
				bool canSelectColumn = selection.CanSelectColumn;
				bool isCellSelectable = selection.IsCellSelectable;
				bool canSplitCells = selection.CanSplitCells;
				bool isInsideBlockElement = selection.IsInsideBlockElement;
				bool isInNamedAnchor = selection.IsInNamedAnchor;
				bool isInTagOne = selection.IsInTagOne;
				bool isInTagTwo = selection.IsInTagTwo;
				bool isCommentsEnabled = _owner.ElementMonitorInstance.IsCommentsEnabled;
				bool canIndent = selection.CanIndent;
				bool canOutdent = selection.CanOutdent;
				// isDesignMode compares SourceKind with Toggle.Value1 and gates only the
				// formatting group.
				bool isDesignMode = _owner.SourceKind == Toggle.Value1;
				bool canRestartNumbering = selection.List.CanExecute(List.Action.RestartNumbering);
				bool canContinueNumbering = selection.List.CanExecute(List.Action.ContinueNumbering);

                // Copy and cut are also enabled when the selection IsInTagOne, even if the owner's
                // CanCopy or CanCut is false.
                _btnCopy.Enabled = isInTagOne || _owner.CanCopy;
                _btnCut.Enabled = !readOnly && (isInTagOne || _owner.CanCut);
                _btnPaste.Enabled = !readOnly && (_owner.CanPaste || _owner.CanPasteAsText);

                SetVisibilityAndEnabledState(_sepLists, canRestartNumbering || canContinueNumbering, !readOnly);
                SetVisibilityAndEnabledState(_btnRestartNumbering, canRestartNumbering, !readOnly);
                SetVisibilityAndEnabledState(_btnContinueNumbering, canContinueNumbering, !readOnly);

                SetVisibilityAndEnabledState(_sepFormatting, isDesignMode, !readOnly);
                SetVisibilityAndEnabledState(_btnFormatting, isDesignMode, !readOnly);
				SetVisibilityAndEnabledState(_btnClearFormatting, isDesignMode, !readOnly);

				// Each call passes !readOnly as the enabled flag, so visibility follows the
				// selection and enabling follows only the read-only state.
				SetVisibilityAndEnabledState(_btnInsertColumnBefore, canEditTable, !readOnly);
				SetVisibilityAndEnabledState(_btnInsertColumnAfter, canEditTable, !readOnly);
				SetVisibilityAndEnabledState(_btnInsertRowBefore, canEditTable, !readOnly);
				SetVisibilityAndEnabledState(_btnInsertRowAfter, canEditTable, !readOnly);
				SetVisibilityAndEnabledState(_btnInsert, canEditTable, !readOnly);

				SetVisibilityAndEnabledState(_btnDeleteColumn, canEditTable, !readOnly);
				SetVisibilityAndEnabledState(_btnDeleteRow, canEditTable, !readOnly);
				// Delete table and the Delete parent depend on IsTableSelectable, while the row
				// and column children depend on CanEditTable; the parent's visibility decides
				// whether any child can be reached.
				SetVisibilityAndEnabledState(_btnDeleteTable, isTableSelectable, !readOnly);
				SetVisibilityAndEnabledState(_btnDelete, isTableSelectable, !readOnly);
				SetVisibilityAndEnabledState(_sepInsert, isTableSelectable, !readOnly);

				SetVisibilityAndEnabledState(_btnSplitCells, canSplitCells, !readOnly);
				// Merge is offered when the table is editable but a single cell is not selectable.
				// Example: CanEditTable true, IsCellSelectable false and CanSplitCells false show
				// merge and its separator, and hide split.
				SetVisibilityAndEnabledState(_btnMergeCells, canEditTable && !isCellSelectable, !readOnly);
				SetVisibilityAndEnabledState(_sepMerge, canSplitCells || (canEditTable && !isCellSelectable), !readOnly);

				SetVisibilityAndEnabledState(_btnTableProperties, isTableSelectable, !readOnly);
				SetVisibilityAndEnabledState(_btnCellProperties, isCellSelectable, !readOnly);
				SetVisibilityAndEnabledState(_btnColumnProperties, canSelectColumn, !readOnly);
				SetVisibilityAndEnabledState(_btnRowProperties, canSelectRow, !readOnly);
				SetVisibilityAndEnabledState(_sepProperties, isTableSelectable || isCellSelectable || canSelectRow || canSelectColumn, !readOnly);

				// Each object item follows one selection flag; the flash movie item follows
				// IsInTagOne and the image item follows IsInTagTwo.
				SetVisibilityAndEnabledState(_btnHyperlink, isInsideBlockElement, !readOnly);
				SetVisibilityAndEnabledState(_btnBookmarkProperties, isInNamedAnchor, !readOnly);
				SetVisibilityAndEnabledState(_btnFlashMovieProperties, isInTagOne, !readOnly);
				SetVisibilityAndEnabledState(_btnImageProperties, isInTagTwo, !readOnly);
                SetVisibilityAndEnabledState(_sepObjects, isInsideBlockElement || isInNamedAnchor || isInTagOne || isInTagTwo, !readOnly);

                // Comment items need IsCommentsEnabled on the owner's ElementMonitorInstance. Edit
                // needs CanOutdent without CanIndent, reply and remove need either flag, and add
                // needs CanIndent false. Example: comments enabled, CanOutdent true, CanIndent
                // false shows edit, reply, remove and add, with both separators.
                SetVisibilityAndEnabledState(_sepComments, isCommentsEnabled && (canOutdent || canIndent), !readOnly);
                SetVisibilityAndEnabledState(_btnEditComment, isCommentsEnabled && canOutdent && !canIndent, !readOnly);
                SetVisibilityAndEnabledState(_btnReplyComment, isCommentsEnabled && (canOutdent || canIndent), !readOnly);
                SetVisibilityAndEnabledState(_btnRemoveComment, isCommentsEnabled && (canOutdent || canIndent), !readOnly);

                SetVisibilityAndEnabledState(_sepAddComment, isCommentsEnabled && !canIndent, !readOnly);
                SetVisibilityAndEnabledState(_btnAddComment, isCommentsEnabled && !canIndent, !readOnly);

                // This is the strip's own Tag, not an item's, compared case-sensitively with a
                // fixed string. On a match the states above are still applied, but the menu is
                // cancelled.
                string tag = (string)Tag;
                if (tag != null && string.Compare(tag, "LandeRoChecker", false) == 0)
                {
                    e.Cancel = true;
                }

                // Reached with e possibly already cancelled, so Opening subscribers see that
                // decision.
                base.OnOpening(e);
			}
		}

		/// <summary>
		/// Dispatches by reference comparison against the stored items. An item that matches none,
		/// such as the Insert or Delete parents, only closes the menu.
		/// </summary>
		protected override void OnItemClicked(ToolStripItemClickedEventArgs e)
		{
			// Separator clicks return before Close and before base.OnItemClicked, so the menu
			// stays open and no ItemClicked event is raised.
			if (e.ClickedItem is ToolStripSeparator)
			{
				return;
			}

			// Closing first means commands such as ShowFormattingDialog run with the menu already
			// gone.
			Close();

			if (e.ClickedItem == _btnCopy)
			{
				_owner.Copy();
			}
			else if (e.ClickedItem == _btnCut)
			{
				_owner.Cut();
			}
			else if (e.ClickedItem == _btnPaste)
			{
				_owner.Paste();
			}
            else if (e.ClickedItem == _btnHyperlink)
            {
                // Object items call InsertElement with their element group, while the table
                // property items call ApplyElementCommand.
                _owner.InsertElement(ElementGroup.Hyperlink);
            }
            else if (e.ClickedItem == _btnBookmarkProperties)
            {
                _owner.InsertElement(ElementGroup.Bookmark);
            }
            else if (e.ClickedItem == _btnImageProperties)
            {
                _owner.InsertElement(ElementGroup.Image);
            }
            else if (e.ClickedItem == _btnFlashMovieProperties)
            {
                _owner.InsertElement(ElementGroup.FlashMovie);
            }
            else if (e.ClickedItem == _btnTableProperties)
            {
                _owner.ApplyElementCommand(ElementGroup.Table);
            }
            else if (e.ClickedItem == _btnColumnProperties)
            {
                _owner.ApplyElementCommand(ElementGroup.Column);
            }
            else if (e.ClickedItem == _btnRowProperties)
            {
                _owner.ApplyElementCommand(ElementGroup.Row);
            }
            else if (e.ClickedItem == _btnCellProperties)
            {
                _owner.ApplyElementCommand(ElementGroup.Cell);
            }
            else if (e.ClickedItem == _btnMergeCells)
            {
                _owner.ApplyBlockFormat(TableCommand.MergeCells);
            }
            else if (e.ClickedItem == _btnSplitCells)
            {
                _owner.ApplyBlockFormat(TableCommand.SplitCells);
            }
            else if (e.ClickedItem == _btnFormatting)
            {
                _owner.ShowFormattingDialog();
            }
            else if (e.ClickedItem == _btnRestartNumbering)
            {
                // Unlike OnOpening, this handler checks Selection for null before the List call.
                Selection selection = _owner.Selection;
                if (selection != null)
				{
                    selection.List.Execute(List.Action.RestartNumbering);
				}
            }
            else if (e.ClickedItem == _btnContinueNumbering)
            {
                Selection selection = _owner.Selection;
                if (selection != null)
                {
                    selection.List.Execute(List.Action.ContinueNumbering);
                }
            }
            else if (e.ClickedItem == _btnClearFormatting)
            {
                if (_owner.Selection != null)
                {
                    _owner.Selection.ClearFormatting();
                }
            }
            else if (e.ClickedItem == _btnAddComment || 
                     e.ClickedItem == _btnEditComment || 
                     e.ClickedItem == _btnReplyComment || 
                     e.ClickedItem == _btnRemoveComment)
            {
                // One null check on Selection serves all four comment actions, each passed to
                // Comments.Execute.
                Selection selection = _owner.Selection;
                if (selection != null)
                {
                    if (e.ClickedItem == _btnAddComment)
                    {
                        selection.Comments.Execute(Comments.Action.Add);
                    }
                    else if (e.ClickedItem == _btnEditComment)
                    {
                        selection.Comments.Execute(Comments.Action.Edit);
                    }
                    else if (e.ClickedItem == _btnReplyComment)
                    {
                        selection.Comments.Execute(Comments.Action.Reply);
                    }
                    else if (e.ClickedItem == _btnRemoveComment)
                    {
                        selection.Comments.Execute(Comments.Action.Delete);
                    }
                }
            }

            // base raises ItemClicked after the editor command has run.
            base.OnItemClicked(e);
		}

		/// <summary>
		/// Adds a prebuilt item, here a separator, to the top-level Items and always sets its Name,
		/// even when empty.
		/// </summary>
		private ToolStripItem AddItem(ToolStripItem item, string name)
		{
			item.Name = name;
			Items.Add(item);
			return item;
		}

		/// <summary>
		/// The shorter overloads all forward to the five-argument version, supplying Keys.None or a
		/// null collection for what they omit.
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
		/// A null collection means this strip's top-level Items. Name is set only when non-empty,
		/// and shortcut keys only on menu items and only when not Keys.None.
		/// </summary>
		private ToolStripItem AddItem(ToolStripItemCollection items, string text, Image image, Keys shortcutKeys, string name)
		{
			ToolStripItem item;

			if (items != null)
			{
				item = items.Add(text, image);
			}
			else
			{
				item = Items.Add(text, image);
			}

			if (!string.IsNullOrEmpty(name))
			{
				item.Name = name;
			}

			if (item is ToolStripMenuItem && shortcutKeys != Keys.None)
			{
				(item as ToolStripMenuItem).ShortcutKeys = shortcutKeys;
			}

			return item;
		}

		/// <summary>
		/// Besides Visible and Enabled, stores the visibility as a boxed bool in the item's Tag.
		/// </summary>
		private void SetVisibilityAndEnabledState(ToolStripItem item, bool visible, bool enabled)
		{
			item.Visible = visible;
			item.Enabled = enabled;
			item.Tag = visible;
		}

		/// <summary>
		/// Maps the sender to a TableCommand and applies it through ApplyBlockFormat; a sender
		/// matching none of the four does nothing.
		/// </summary>
		private void _btnInsertItem_Click(object sender, EventArgs e)
		{
			if (sender == _btnInsertRowBefore)
			{
				_owner.ApplyBlockFormat(TableCommand.InsertRowBefore);
			}
			else if (sender == _btnInsertRowAfter)
			{
				_owner.ApplyBlockFormat(TableCommand.InsertRowAfter);
			}
			else if (sender == _btnInsertColumnBefore)
			{
				_owner.ApplyBlockFormat(TableCommand.InsertColumnBefore);
			}
			else if (sender == _btnInsertColumnAfter)
			{
				_owner.ApplyBlockFormat(TableCommand.InsertColumnAfter);
			}
		}

		/// <summary>
		/// Same mapping for the delete children: table, row or column, each sent to
		/// ApplyBlockFormat.
		/// </summary>
		private void _btnDeleteItem_Click(object sender, EventArgs e)
		{
			if (sender == _btnDeleteTable)
			{
				_owner.ApplyBlockFormat(TableCommand.DeleteTable);
			}
			else if (sender == _btnDeleteRow)
			{
				_owner.ApplyBlockFormat(TableCommand.DeleteRow);
			}
			else if (sender == _btnDeleteColumn)
			{
				_owner.ApplyBlockFormat(TableCommand.DeleteColumn);
			}
		}
	}
}
