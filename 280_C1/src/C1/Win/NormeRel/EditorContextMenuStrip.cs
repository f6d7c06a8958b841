/*
 * Builds the editor's right-click menu once, then on each opening decides which items are shown
 * and enabled, and on each click calls the matching editor operation. The constructor creates
 * every item in display order through the AddItem overloads and keeps each as a field, so later
 * code can recognise a clicked item by reference. OnOpening reads the owner's Mode, ReadOnly flag
 * and Selection: preview cancels the menu, source keeps only cut, copy and paste, and design
 * derives each group's visibility from selection flags. Top-level clicks go through OnItemClicked,
 * while the Insert and Delete submenu entries use their own Click handlers wired in the
 * constructor.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.ComponentModel;
using C1.Win.NormeRel.Internal;
using Presentation.Win.Xhtml;

namespace C1.Win.NormeRel
{
    /// <summary>
    /// Context menu for NormeRel. It rebuilds item visibility and enabled state on every opening
    /// from the editor's mode, read-only flag and current selection, and routes clicks back to the
    /// owning editor.
    /// </summary>
    [SmartAssembly.Attributes.DoNotObfuscateType]
    [SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses")]
    internal class EditorContextMenuStrip : ContextMenuStrip
    {
        #region Members
        /// <summary>
        /// Editor passed to the constructor; every state query in OnOpening and every command
        /// dispatched on click goes through it, so it has to be non-null before the menu first
        /// opens.
        /// </summary>
        NormeRel _owner;

        /// <summary>
        /// Kept as fields because OnOpening sets each one's state individually, and OnItemClicked
        /// and the submenu handlers identify the clicked item by comparing references against them.
        /// </summary>
        ToolStripMenuItem
            _btnCut,
            _btnCopy,
            _btnPaste,
            _btnHyperlink,
            _btnBookmarkProperties,
            _btnImageProperties, 
            _btnFlashMovieProperties,
            _btnTableProperties,
            _btnColumnProperties,
            _btnRowProperties,
            _btnCellProperties,
            _btnDelete,
            _btnDeleteTable,
            _btnDeleteColumn,
            _btnDeleteRow,
            _btnInsert,
            _btnInsertRowBefore,
            _btnInsertRowAfter,
            _btnInsertColumnBefore,
            _btnInsertColumnAfter,
            _btnMergeCells,
            _btnSplitCells,
            _btnFormatting,
            _btnClearFormatting,
            _btnAddComment,
            _btnEditComment,
            _btnReplyComment,
            _btnRemoveComment,
            _btnRemoveAllComments;

        /// <summary>
        /// Separators between item groups; in design mode OnOpening gives each one its own
        /// visibility condition, mostly the OR of the conditions of the items in its group.
        /// </summary>
        ToolStripSeparator
            _sepInsert,
            _sepMerge,
            _sepObjects,
            _sepProperties,
            _sepFormatting,
            _sepComments,
            _sepAddComment;

        /// <summary>
        /// Shown only when the selection's list reports that the matching numbering action can
        /// execute.
        /// </summary>
        ToolStripMenuItem _btnRestartNumbering, _btnContinueNumbering;

        ToolStripMenuItem[] _suggestionButtons;
        ToolStripMenuItem _btnSpellingIgnoreAll, _btnSpellingIgnore, _btnSpellingAddToDictionary;
        ToolStripSeparator _sepSuggestions1, _sepSuggestions2, _sepSpelling1, _sepSpelling2, _sepLists;

        ToolStripLabel _lblSuggestions, _lblSpelling, _lblNoSuggestions;

        const int _suggestionMaxCount = 7;
        #endregion

        #region Ctor
        /// <summary>
        /// Items appear in the menu in the order these calls add them, so moving a call moves the
        /// item; the Name of each item comes from the command-name constants.
        /// </summary>
        public EditorContextMenuStrip(NormeRel editor)
        {
            _owner = editor;

            // Only cut, copy and paste get shortcut keys; the key combination is shown on the
            // item, and a click on it is still routed through OnItemClicked.
            _btnCut = (ToolStripMenuItem) AddItem(StringResources.cmEditorCut, Resources.Resources.Cut, Keys.Control | Keys.X, 
                EditorConstants.CommandNames.CutCommand); 
            
            _btnCopy = (ToolStripMenuItem) AddItem(StringResources.cmEditorCopy, Resources.Resources.copy, Keys.Control | Keys.C, 
                EditorConstants.CommandNames.CopyCommand);
            
            _btnPaste = (ToolStripMenuItem)AddItem(StringResources.cmEditorPaste, Resources.Resources.paste_16x16, Keys.Control | Keys.V, 
                EditorConstants.CommandNames.PasteCommand);

            //Comments
            _sepComments = (ToolStripSeparator)AddItem(new ToolStripSeparator(), 
                EditorConstants.CommandNames.ObjectSeparator);

            _btnEditComment = (ToolStripMenuItem)AddItem(StringResources.cmCommentsMenuEditCommentText, Resources.Resources.comment_edit_16x16, 
                EditorConstants.CommandNames.EditCommentCommand);

            _btnReplyComment = (ToolStripMenuItem)AddItem(StringResources.cmCommentsMenuReplyToCommentText, Resources.Resources.comment_reply_16x16,
                EditorConstants.CommandNames.ReplyCommentCommand);

            _btnRemoveComment = (ToolStripMenuItem)AddItem(StringResources.cmCommentsMenuRemoveCommentText, Resources.Resources.comment_delete_16x16,
                EditorConstants.CommandNames.RemoveCommentCommand);

            //List Item
            _sepLists = (ToolStripSeparator)AddItem(new ToolStripSeparator(),
                EditorConstants.CommandNames.ListSeparator);

            _btnRestartNumbering = (ToolStripMenuItem)AddItem(StringResources.cmRestartNumbering, Resources.Resources.restart_numbering_16x16,
                EditorConstants.CommandNames.RestartNumberingCommand);
            _btnContinueNumbering = (ToolStripMenuItem)AddItem(StringResources.cmContinueNumbering, Resources.Resources.continue_numbering_16x16,
                EditorConstants.CommandNames.ContinueNumberingCommand);

            //Formatting
            _sepFormatting = (ToolStripSeparator)AddItem(new ToolStripSeparator(),
                EditorConstants.CommandNames.FormattingSeparator);            
            
            _btnFormatting = (ToolStripMenuItem)AddItem(StringResources.cmEditorFormatting, Resources.Resources.formatting_16x16, 
                EditorConstants.CommandNames.FormattingCommand);
            
            _btnClearFormatting = (ToolStripMenuItem)AddItem(StringResources.cmEditorClearFormatting, Resources.Resources.ClearFormatting_small,
                EditorConstants.CommandNames.ClearFormattingCommand);

            // object
            _sepObjects = (ToolStripSeparator)AddItem(new ToolStripSeparator(), 
                EditorConstants.CommandNames.ObjectSeparator);

            _btnHyperlink = (ToolStripMenuItem)AddItem(StringResources.cmEditorHyperlink, Resources.Resources.hyperlink_16x16, 
                EditorConstants.CommandNames.HyperlinkCommand);
            
            _btnBookmarkProperties = (ToolStripMenuItem)AddItem(StringResources.cmEditorBookmark, Resources.Resources.bookmark_16x16,
                EditorConstants.CommandNames.BookmarkPropertiesCommand);
            
            _btnImageProperties = (ToolStripMenuItem)AddItem(StringResources.cmEditorImage, Resources.Resources.Picture16,
                EditorConstants.CommandNames.PicturePropertiesCommand);
            
            _btnFlashMovieProperties = (ToolStripMenuItem)AddItem(StringResources.cmEditorFlashMovie, Resources.Resources.flashmove_16x16,
                EditorConstants.CommandNames.FlashMoviePropertiesCommand);

            // Insert
            _sepInsert = (ToolStripSeparator)AddItem(new ToolStripSeparator(),
                EditorConstants.CommandNames.InsertSeparator);

            // Insert has no image and matches no branch in OnItemClicked; it only hosts the four
            // items added to its DropDownItems below.
            _btnInsert = (ToolStripMenuItem)AddItem(StringResources.cmTableInsert, EditorConstants.CommandNames.InsertCommand); 
            
            _btnInsertColumnAfter = (ToolStripMenuItem)AddItem(_btnInsert.DropDownItems, StringResources.cmInsertColumnAfter,
                Resources.Resources.InsertColumnAfter, EditorConstants.CommandNames.InsertColumnAfterCommand);
            
            _btnInsertColumnBefore = (ToolStripMenuItem)AddItem(_btnInsert.DropDownItems, StringResources.cmInsertColumnBefore, 
                Resources.Resources.InsertColumnBefore, EditorConstants.CommandNames.InsertColumnBeforeCommand);
            
            _btnInsertRowAfter = (ToolStripMenuItem) AddItem(_btnInsert.DropDownItems, StringResources.cmInsertRowAfter, 
                Resources.Resources.InsertRowAfter, EditorConstants.CommandNames.InsertRowBelowCommand);
            
            _btnInsertRowBefore = (ToolStripMenuItem)AddItem(_btnInsert.DropDownItems, StringResources.cmInsertRowBefore, 
                Resources.Resources.InsertRowBefore, EditorConstants.CommandNames.InsertRowAboveCommand);

            // Items inside a submenu raise ItemClicked on their own drop-down rather than on this
            // strip, so they are wired to Click handlers instead of going through OnItemClicked.
            _btnInsertColumnAfter.Click += _btnInsertItem_Click;
            _btnInsertColumnBefore.Click += _btnInsertItem_Click;
            _btnInsertRowAfter.Click += _btnInsertItem_Click;
            _btnInsertRowBefore.Click += _btnInsertItem_Click;

            //Delete
            _btnDelete = (ToolStripMenuItem)AddItem(StringResources.Delete, EditorConstants.CommandNames.DeleteCommand);
            // Same arrangement as Insert: Delete is only a submenu parent, and its three children
            // are handled by _btnDeleteItem_Click.
            _btnDeleteRow = (ToolStripMenuItem)AddItem(_btnDelete.DropDownItems, StringResources.DeleteRow, Resources.Resources.deleterow_16x16,
                EditorConstants.CommandNames.DeleteRowsCommand);
            _btnDeleteColumn = (ToolStripMenuItem)AddItem(_btnDelete.DropDownItems, StringResources.DeleteColumn, Resources.Resources.deletecolumn_16x16,
                EditorConstants.CommandNames.DeleteColumnsCommand);
            _btnDeleteTable = (ToolStripMenuItem)AddItem(_btnDelete.DropDownItems, StringResources.DeleteTable, Resources.Resources.deletetable_16x16,
                EditorConstants.CommandNames.DeleteTableCommand);

            _btnDeleteRow.Click += _btnDeleteItem_Click;
            _btnDeleteColumn.Click += _btnDeleteItem_Click;
            _btnDeleteTable.Click += _btnDeleteItem_Click;

            //Merge Cells
            _sepMerge = (ToolStripSeparator)AddItem(new ToolStripSeparator(),
                EditorConstants.CommandNames.MergeSeparator);
            _btnMergeCells = (ToolStripMenuItem)AddItem(StringResources.MergeCells, Resources.Resources.mergecells_16x16, 
                EditorConstants.CommandNames.MergeCellsCommand);
            _btnSplitCells = (ToolStripMenuItem)AddItem(StringResources.SplitCells, Resources.Resources.splitcells_16x16, 
                EditorConstants.CommandNames.SplitCellsCommand);

            //Properties
            _sepProperties = (ToolStripSeparator)AddItem(new ToolStripSeparator(),
                EditorConstants.CommandNames.PropertiesSeparator);
            _btnCellProperties = (ToolStripMenuItem)AddItem(StringResources.cmTableCellProperties, Resources.Resources.cellproperties_16x16, 
                EditorConstants.CommandNames.CellPropertiesCommand);
            _btnColumnProperties = (ToolStripMenuItem)AddItem(StringResources.cmTableColumnProperties, Resources.Resources.columnproperties_16x16, 
                EditorConstants.CommandNames.ColumnPropertiesCommand);
            _btnRowProperties = (ToolStripMenuItem)AddItem(StringResources.cmTableRowProperties, Resources.Resources.rowproperties_16x16, 
                EditorConstants.CommandNames.RowPropertiesCommand);
            _btnTableProperties = (ToolStripMenuItem)AddItem(StringResources.cmTableProperties, Resources.Resources.tableproperties_16x16, 
                EditorConstants.CommandNames.TablePropertiesCommand);
            
            // AddComment
            _sepAddComment = (ToolStripSeparator)AddItem(new ToolStripSeparator(),
                EditorConstants.CommandNames.ObjectSeparator);

            // Added last, so it sits at the bottom of the menu under its own separator, apart from
            // the edit, reply and remove comment items near the top.
            _btnAddComment = (ToolStripMenuItem)AddItem(StringResources.cmCommentsMenuAddCommentText, Resources.Resources.comment_add_16x16, 
                EditorConstants.CommandNames.AddCommentCommand);
        }
        #endregion

        #region Overrides
        /// <summary>
        /// Recomputes the state of the items on every opening, because the mode, read-only flag and
        /// selection can change between openings.
        /// </summary>
        protected override void OnOpening(CancelEventArgs e)
        {
            // In design mode read-only never hides an item; it only disables those given
            // !readOnly, and Copy is not gated by it at all.
            bool readOnly = _owner.ReadOnly;

            // in preview mode context menu is not available
            if (_owner.Mode == EditorMode.Preview)
            {
                // Cancelling here also returns before base.OnOpening, so Opening event subscribers
                // are not notified in preview mode.
                e.Cancel = true;
                return;
            }

            // in source mode context menu allows only on text functions
            if (_owner.Mode == EditorMode.Source)
            {
                // Every top-level item, separators included, is hidden except cut, copy and paste;
                // enabled is passed as true and then overwritten for those three below. Submenu
                // children are not in Items, but their parents are hidden with the rest.
                foreach (ToolStripItem item in Items)
                    SetVisibilityAndEnabledState(item,
                        item == _btnCopy || item == _btnPaste || item == _btnCut, true);

                // Paste is offered when either rich or plain-text paste is possible; cut and paste
                // additionally require the editor to be writable.
                _btnCopy.Enabled = _owner.CanCopy;
                _btnCut.Enabled = !readOnly && _owner.CanCut;
                _btnPaste.Enabled = !readOnly && (_owner.CanPaste || _owner.CanPasteAsText);

                // Returning here skips the Tag check at the end of the method, so the marker
                // string cannot cancel the menu in source mode.
                base.OnOpening(e);
                return;
            }


            // in design(WYSIWYG) mode full context menu is available
            // designate the state of main menu buttons
            if (_owner.Mode == EditorMode.Design)
            {
                Selection content = _owner.Selection;

                bool isTable = content.IsInsideTable;
                bool areCellsSelected = content.AreOnlyCellsSelected;
                bool isSingleRow = content.IsSingleRowSelected;
                bool isSingleColumn = content.IsSingleColumnSelected;
                bool isSingleCell = content.IsSingleCellSelected;
                bool isSingleSpanCell = content.IsSingleSpanedCellSelected;
                bool isHyperlink = content.IsAnchorEnabled;
                bool isBookmark = content.IsBookmark;
                bool isFlashMovie = content.IsFlashMovie;
                bool isImage = content.IsImage;
                bool commentSupport = _owner.CommentSupport.IsEnabled();
                bool isInsideComment = content.IsInsideComment;
                bool isSelectedComment = content.IsBetweenCommentMarkers;
                // Formatting, Clear Formatting and their separator appear only when XhtmlType
                // equals ReadMode.V1.
                bool isXHTMLMode = _owner.XhtmlType == ReadMode.V1;

                // The two numbering actions are checked separately, so either item can show alone;
                // the list separator shows if at least one of them can run.
                bool canRestart = content.List.CanExecute(List.Action.RestartNumbering);
                bool canContinue = content.List.CanExecute(List.Action.ContinueNumbering);

                // A selected flash movie enables copy and cut even when CanCopy or CanCut is
                // false; cut still needs the editor to be writable.
                _btnCopy.Enabled = isFlashMovie || _owner.CanCopy;
                _btnCut.Enabled = !readOnly && (isFlashMovie || _owner.CanCut);
                _btnPaste.Enabled = !readOnly && (_owner.CanPaste || _owner.CanPasteAsText);

                // list
                SetVisibilityAndEnabledState(_sepLists, canRestart || canContinue, !readOnly);
                SetVisibilityAndEnabledState(_btnRestartNumbering, canRestart, !readOnly);
                SetVisibilityAndEnabledState(_btnContinueNumbering, canContinue, !readOnly);

                // formatting
                SetVisibilityAndEnabledState(_sepFormatting, isXHTMLMode, !readOnly);
                SetVisibilityAndEnabledState(_btnFormatting, isXHTMLMode, !readOnly);
                SetVisibilityAndEnabledState(_btnClearFormatting, isXHTMLMode, !readOnly);

                //Determine state of menu buttons

                // 1. Insert buttons
                SetVisibilityAndEnabledState(_btnInsertColumnBefore, areCellsSelected, !readOnly);
                // The Insert parent and all four of its children share one condition: a selection
                // made only of cells.
                SetVisibilityAndEnabledState(_btnInsertColumnAfter, areCellsSelected, !readOnly);
                SetVisibilityAndEnabledState(_btnInsertRowBefore, areCellsSelected, !readOnly);
                SetVisibilityAndEnabledState(_btnInsertRowAfter, areCellsSelected, !readOnly);
                SetVisibilityAndEnabledState(_btnInsert, areCellsSelected, !readOnly);

                // 2. Delete buttons
                SetVisibilityAndEnabledState(_btnDeleteColumn, areCellsSelected, !readOnly);
                // Delete Row and Delete Column need a cell selection, but Delete Table, the Delete
                // parent and the insert separator only need the selection inside a table, so
                // inside a table with no cells selected the Delete submenu holds just Delete
                // Table.
                SetVisibilityAndEnabledState(_btnDeleteRow, areCellsSelected, !readOnly);
                SetVisibilityAndEnabledState(_btnDeleteTable, isTable, !readOnly);
                SetVisibilityAndEnabledState(_btnDelete, isTable, !readOnly);
                SetVisibilityAndEnabledState(_sepInsert, isTable, !readOnly);

                // 3. Merge Cells
                SetVisibilityAndEnabledState(_btnSplitCells, isSingleSpanCell, !readOnly);
                // Merge needs a cell selection that is not a single cell: areCellsSelected true
                // and isSingleCell false gives true && true, so Merge shows, while isSingleCell
                // true hides it. Split shows only for a single spanned cell, and the separator
                // shows when either item does.
                SetVisibilityAndEnabledState(_btnMergeCells, areCellsSelected && !isSingleCell, !readOnly);
                SetVisibilityAndEnabledState(_sepMerge, isSingleSpanCell || areCellsSelected && !isSingleCell, !readOnly);
                
                // 4. Properties
                SetVisibilityAndEnabledState(_btnTableProperties, isTable, !readOnly);
                SetVisibilityAndEnabledState(_btnCellProperties, isSingleCell, !readOnly);
                SetVisibilityAndEnabledState(_btnColumnProperties, isSingleColumn, !readOnly);
                SetVisibilityAndEnabledState(_btnRowProperties, isSingleRow, !readOnly);
                // The non-short-circuit | here and in the objects group gives the same result as
                // || on bool values; the separator shows when any properties item shows.
                SetVisibilityAndEnabledState(_sepProperties, isTable | isSingleCell | isSingleRow | isSingleColumn, !readOnly);
                
                // 5. Objects
                SetVisibilityAndEnabledState(_btnHyperlink, isHyperlink, !readOnly);
                SetVisibilityAndEnabledState(_btnBookmarkProperties, isBookmark, !readOnly);
                SetVisibilityAndEnabledState(_btnFlashMovieProperties, isFlashMovie, !readOnly);
                SetVisibilityAndEnabledState(_btnImageProperties, isImage, !readOnly);
                SetVisibilityAndEnabledState(_sepObjects, isHyperlink | isBookmark | isFlashMovie | isImage, !readOnly);

                // 6. Comments
                SetVisibilityAndEnabledState(_sepComments, commentSupport && (isSelectedComment || isInsideComment), !readOnly);
                // Edit shows only when the selection lies between comment markers but not inside a
                // comment; Reply and Remove show in either case. Example: a selection inside a
                // comment gives isInsideComment true, so Reply and Remove show while Edit and Add
                // are hidden.
                SetVisibilityAndEnabledState(_btnEditComment, commentSupport &&
                    isSelectedComment && !isInsideComment, !readOnly);
                SetVisibilityAndEnabledState(_btnReplyComment, commentSupport && (isSelectedComment || isInsideComment), !readOnly);
                SetVisibilityAndEnabledState(_btnRemoveComment, commentSupport && (isSelectedComment || isInsideComment), !readOnly);

                // Add Comment and its separator show whenever comment support is on and the
                // selection is not inside a comment, independently of the edit, reply and remove
                // items.
                SetVisibilityAndEnabledState(_sepAddComment, commentSupport && !isInsideComment, !readOnly);
                SetVisibilityAndEnabledState(_btnAddComment, commentSupport && !isInsideComment, !readOnly);
            }

            // spell check off
            string selectionType = (string)Tag;
            // The strip's own Tag has to be null or a string, since the cast throws otherwise; a
            // case-sensitive match with the marker cancels the menu, and base.OnOpening still runs
            // with Cancel set.
            if (selectionType != null && string.Compare(selectionType, "LandeRoChecker", false) == 0)
            {
                e.Cancel = true;
            }
            // If Mode matched none of the checks above, no item state was changed, so the items
            // keep whatever the previous opening left.
            base.OnOpening(e);
        }

        /// <summary>
        /// Dispatches a click on a top-level item to the owner; submenu children arrive through
        /// their Click handlers instead.
        /// </summary>
        protected override void OnItemClicked(ToolStripItemClickedEventArgs e)
        {
            // Separators return before Close and before base.OnItemClicked, so clicking one leaves
            // the menu open and raises no ItemClicked event.
            if (e.ClickedItem is ToolStripSeparator)
                return;

            // in any way menu will be closed on click
            Close();

            // The menu is already closed when dispatch starts, so a dialog opened by ProcessItem
            // or EditItem runs with the menu gone. The Insert and Delete parents match no branch;
            // clicking them only closes the menu and reaches base.
            if (e.ClickedItem == _btnCopy)
                _owner.Copy();
            else if (e.ClickedItem == _btnCut)
                _owner.Cut();
            else if (e.ClickedItem == _btnPaste)
                _owner.Paste();
            else if (e.ClickedItem == _btnHyperlink)
                _owner.ProcessItem(DialogItems.Hyperlink);
            else if (e.ClickedItem == _btnBookmarkProperties)
                _owner.ProcessItem(DialogItems.Bookmark);
            else if (e.ClickedItem == _btnImageProperties)
                _owner.ProcessItem(DialogItems.Image);
            else if (e.ClickedItem == _btnFlashMovieProperties)
                _owner.ProcessItem(DialogItems.FlashMovie);
            else if (e.ClickedItem == _btnTableProperties)
                _owner.EditItem(DialogItems.Table);
            else if (e.ClickedItem == _btnColumnProperties)
                _owner.EditItem(DialogItems.Column);
            else if (e.ClickedItem == _btnRowProperties)
                _owner.EditItem(DialogItems.Row);
            else if (e.ClickedItem == _btnCellProperties)
                _owner.EditItem(DialogItems.Cell);
            else if (e.ClickedItem == _btnMergeCells)
                _owner.ProcessTable(TableAction.MergeCells);
            else if (e.ClickedItem == _btnSplitCells)
                _owner.ProcessTable(TableAction.SplitCells);
            else if (e.ClickedItem == _btnFormatting)
                _owner.FormatSelection();
            else if (e.ClickedItem == _btnRestartNumbering)
            {
                // The numbering, clear-formatting and comment branches check Selection for null
                // before use; the dialog and table branches pass the work to the owner without
                // that check.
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

            // comments
            else if (e.ClickedItem == _btnAddComment || e.ClickedItem == _btnEditComment ||
                e.ClickedItem == _btnReplyComment || e.ClickedItem == _btnRemoveComment)
            {
                Selection sel = _owner.Selection;

                if (sel != null)
                {
                    // Each comment item maps to one Comments action; note that Remove maps to
                    // Comments.Action.Delete.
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
            // Raises the ItemClicked event only after the matching command has already run.
            base.OnItemClicked(e);
        }
        #endregion

        #region Implementation
        /// <summary>
        /// Used for separators: the caller builds the item, and this overload only names it and
        /// appends it to the top-level Items.
        /// </summary>
        ToolStripItem AddItem(ToolStripItem item, string name)
        {
            item.Name = name;
            Items.Add(item);
            return item;
        }

        /// <summary>
        /// Adds an item with an image but no shortcut to the given collection, used for submenu
        /// children.
        /// </summary>
        ToolStripItem AddItem(ToolStripItemCollection items, string text, Image image, string name )
        {
            return AddItem(items, text, image, Keys.None, name);
        }

        /// <summary>
        /// Passes a null collection, which the final overload turns into the top-level Items, with
        /// no image and no shortcut.
        /// </summary>
        ToolStripItem AddItem(string text, string name)
        {
            return AddItem(null, text, (Image)null, Keys.None, name);
        }

        ToolStripItem AddItem(string text, Image image, string name)
        {
            return AddItem(null, text, image, Keys.None, name);
        }

        ToolStripItem AddItem(string text, Image image, Keys shortcutKeys, string name)
        {
            return AddItem(null, text, image, shortcutKeys, name);
        }

        /// <summary>
        /// Every text-based overload ends here. Add(text, image) creates the collection owner's
        /// default item type, and the ToolStripMenuItem casts in the constructor rely on that type
        /// being ToolStripMenuItem.
        /// </summary>
        ToolStripItem AddItem(ToolStripItemCollection items, string text, Image image, Keys shortcutKeys, string name)
        {
            ToolStripItem item;
            if (items != null)
                item = items.Add(text, image);
            else
                item = Items.Add(text, image);

            // A null or empty name leaves the item's default Name unchanged.
            if (!string.IsNullOrEmpty(name))
                item.Name = name;

            // Keys.None means no shortcut, and only menu items can carry one, so anything else is
            // left without.
            if (item is ToolStripMenuItem && shortcutKeys != Keys.None)
                ((item as ToolStripMenuItem)).ShortcutKeys = shortcutKeys;

            return item;
        }

        /// <summary>
        /// Visible and Enabled are set separately, so an item can be shown but disabled, as
        /// read-only mode does in design view.
        /// </summary>
        void SetVisibilityAndEnabledState(ToolStripItem item, bool visible, bool enabled)
        {
            item.Visible = visible;
            item.Enabled = enabled;
            // Tag keeps the requested visibility as a bool; unlike Visible, which reports whether
            // the item is actually displayed, it can be read while the menu is closed.
            item.Tag = visible;
        }

        /// <summary>
        /// Maps each insert item to a table action; the column items use the cell-named actions,
        /// and a sender that matches none of them does nothing.
        /// </summary>
        void _btnInsertItem_Click(object sender, EventArgs e)
        {
            //Call the corresponding operation
            if (sender == _btnInsertRowBefore)
                _owner.ProcessTable(TableAction.InsertRowBefore);
            else if (sender == _btnInsertRowAfter)
                _owner.ProcessTable(TableAction.InsertRowAfter);
            else if (sender == _btnInsertColumnBefore)
                _owner.ProcessTable(TableAction.InsertCellBefore);
            else if (sender == _btnInsertColumnAfter)
                _owner.ProcessTable(TableAction.InsertCellAfter);
        }

        /// <summary>
        /// Maps each delete item to a table action; Delete Column uses TableAction.DeleteCell, and
        /// a sender that matches none of them does nothing.
        /// </summary>
        void _btnDeleteItem_Click(object sender, EventArgs e)
        {
            //Call the corresponding operation
            if (sender == _btnDeleteTable)
                _owner.ProcessTable(TableAction.DeleteTable);
            else if (sender == _btnDeleteRow)
                _owner.ProcessTable(TableAction.DeleteRow);
            else if (sender == _btnDeleteColumn)
                _owner.ProcessTable(TableAction.DeleteCell);
        }
        #endregion
    }
}
