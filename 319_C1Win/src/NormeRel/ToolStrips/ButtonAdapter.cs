/*
 * Maps each CommandButton value to a ButtonInfo record and lets toolstrip code drive NormeRel
 * editor commands through that table. The static constructor fills a Hashtable once with each
 * button's caption, tooltip, resource image name and up to three delegates: a checked-state query,
 * a command, and an enabled-state query. Callers use SetButtonLook to dress a ToolStripButton,
 * GetButtonChecked and GetButtonEnabled to refresh it, and DoButtonAction when it is clicked. Each
 * of these looks the command up in the table and forwards the editor to the matching delegate. The
 * delegates turn commands into calls on editor.Selection (tags, CSS text-decoration and
 * text-align, lists, tables, comments) or on the editor itself. Most formatting delegates act only
 * in Design mode, and multi-step edits run inside an editor transaction that is committed on
 * success and rolled back on any exception.
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.NormeRel.Internal;
using C1.Win.NormeRel.Resources;

namespace C1.Win.NormeRel.ToolStrips
{
    /// <summary>
    /// The attribute keeps the type out of the designer toolbox.
    /// </summary>
    [ToolboxItem(false)]
    static class ButtonAdapter
    {
        /// <summary>
        /// Signature shared by the checked-state and enabled-state queries. The public entry points
        /// return before calling it when the editor is null, so implementations can assume a
        /// non-null editor.
        /// </summary>
        private delegate bool GetButtonState(NormeRel editor);
        /// <summary>
        /// Signature for commands. The value is the requested new toggle state, true meaning "turn
        /// on". Non-toggle commands such as Cut, Open or Find ignore it.
        /// </summary>
        private delegate void DoBoolCommand(NormeRel editor, bool value);

        /// <summary>
        /// File dialog filter in the Windows Forms format of alternating "description|pattern"
        /// pairs: HTML files first, then all files.
        /// </summary>
        private const string FileFilter = "XHtml files (*.htm;*.html)|*.htm;*.html|All files (*.*)|*.*";
        private const string DefaultFileExtension = "*.htm";


        /// <summary>
        /// Holds a ButtonInfo for each CommandButton, filled only by the static constructor and
        /// only read afterwards. The Hashtable indexer returns null for a missing key, and each
        /// lookup method turns that null into an exception.
        /// </summary>
        static Hashtable _buttons;
        /// <summary>
        /// Maps an editor instance to a file path, read by DoSave. An editor without an entry
        /// yields null, and that null is what gets passed on to SaveDocument.
        /// </summary>
        static Hashtable _loadedFiles;

        /// <summary>
        /// Runs once, before the first use of any member. _AddButton uses Hashtable.Add, which
        /// throws ArgumentException on a duplicate key, so each CommandButton may be registered
        /// only once. An exception here becomes a TypeInitializationException and leaves the whole
        /// class unusable.
        /// </summary>
        static ButtonAdapter()
        {
            _buttons = new Hashtable();
            _loadedFiles = new Hashtable();

            // The None entry has an empty image name, so SetButtonLook clears the button image.
            // Its null delegates make it never checked, always enabled for a non-null editor, and
            // a no-op when clicked.
            _AddButton(CommandButton.None, "", "", "", null, null);
            // Character and paragraph formatting entries pass GetDesignMode as the enabled query,
            // so these buttons are greyed out in Source and Preview modes. Their checked queries
            // also report false outside Design mode.
            _AddButton(CommandButton.Bold, Strings.ToolStrips.Style.Bold, Strings.ToolStrips.Style.BoldTooltip, "ToolStrip_Bold", GetBold, DoBold, GetDesignMode);
            _AddButton(CommandButton.Underline, Strings.ToolStrips.Style.Underline, Strings.ToolStrips.Style.UnderlineTooltip, "ToolStrip_Underline", GetUnderline, DoUnderline, GetDesignMode);
            _AddButton(CommandButton.Italic, Strings.ToolStrips.Style.Italic, Strings.ToolStrips.Style.ItalicTooltip, "ToolStrip_Italic", GetItalic, DoItalic, GetDesignMode);
            _AddButton(CommandButton.Strikethrough, Strings.ToolStrips.Style.Strikethrough, Strings.ToolStrips.Style.StrikethroughTooltip, "ToolStrip_Strikethrough", GetStrikethorugh, DoStrikethrough, GetDesignMode);
            _AddButton(CommandButton.ClearFormatting, Strings.ToolStrips.Style.ClearFormatting, Strings.ToolStrips.Style.ClearFormattingTooltip, "ToolStrip_ClearFormatting", null, DoClearFormatting, GetDesignMode);
            _AddButton(CommandButton.Subscript, Strings.ToolStrips.Style.Subscript, Strings.ToolStrips.Style.SubscriptTooltip, "ToolStrip_Subscript", GetSubscript, DoSubscript, GetDesignMode);
            _AddButton(CommandButton.Superscript, Strings.ToolStrips.Style.Superscript, Strings.ToolStrips.Style.SuperscriptTooltip, "ToolStrip_Superscript", GetSuperscript, DoSuperscript, GetDesignMode);
            _AddButton(CommandButton.SmallFont, Strings.ToolStrips.Style.SmallFont, Strings.ToolStrips.Style.SmallFontTooltip, "ToolStrip_SmallFont", GetSmall, DoSmall, GetDesignMode);
            _AddButton(CommandButton.BigFont, Strings.ToolStrips.Style.BigFont, Strings.ToolStrips.Style.BigFontTooltip, "ToolStrip_BigFont", GetBig, DoBig, GetDesignMode);
            _AddButton(CommandButton.Left, Strings.ToolStrips.Style.AlignLeft, Strings.ToolStrips.Style.AlignLeftTooltip, "ToolStrip_AlignTextLeft", GetAlignLeft, DoAlignLeft, GetDesignMode);
            _AddButton(CommandButton.Center, Strings.ToolStrips.Style.AlignCenter, Strings.ToolStrips.Style.AlignCenterTooltip, "ToolStrip_AlignTextCenter", GetAlignCenter, DoAlignCenter, GetDesignMode);
            _AddButton(CommandButton.Right, Strings.ToolStrips.Style.AlignRight, Strings.ToolStrips.Style.AlignRightTooltip, "ToolStrip_AlignTextRight", GetAlignRight, DoAlignRight, GetDesignMode);
            _AddButton(CommandButton.Justify, Strings.ToolStrips.Style.AlignJustify, Strings.ToolStrips.Style.AlignJustifyTooltip, "ToolStrip_AlignTextJustify", GetAlignJustify, DoAlignJustify, GetDesignMode);
            // File entries have no checked delegate, so they act as plain push buttons. New, Open,
            // Save and Print use the six-argument overload, which leaves the enabled query null,
            // so they are enabled whenever an editor is attached.
            _AddButton(CommandButton.New, Strings.ToolStrips.Main.NewFile, Strings.ToolStrips.Main.NewFileTooltip, "ToolStrip_New", null, DoNew);
            _AddButton(CommandButton.Open, Strings.ToolStrips.Main.OpenFile, Strings.ToolStrips.Main.OpenFileTooltip, "ToolStrip_Open", null, DoOpen);
            _AddButton(CommandButton.Save, Strings.ToolStrips.Main.SaveFile, Strings.ToolStrips.Main.SaveFileTooltip, "ToolStrip_Save", null, DoSave);
            _AddButton(CommandButton.Print, Strings.ToolStrips.Main.Print, Strings.ToolStrips.Main.PrintTooltip, "ToolStrip_Print", null, DoPrint);
            // Clipboard, undo and search entries take their enabled state straight from the
            // editor's own Can* members or from CanShowDialog.
            _AddButton(CommandButton.Cut, Strings.ToolStrips.Main.Cut, Strings.ToolStrips.Main.CutTooltip, "ToolStrip_Cut", null, DoCut, GetCutEnabled);
            _AddButton(CommandButton.Copy, Strings.ToolStrips.Main.Copy, Strings.ToolStrips.Main.CopyTooltip, "ToolStrip_Copy", null, DoCopy, GetCopyEnabled);
            _AddButton(CommandButton.Paste, Strings.ToolStrips.Main.Paste, Strings.ToolStrips.Main.PasteTooltip, "ToolStrip_Paste", null, DoPaste, GetPasteEnabled);
            _AddButton(CommandButton.Undo, Strings.ToolStrips.Main.Undo, Strings.ToolStrips.Main.UndoTooltip, "ToolStrip_Undo", null, DoUndo, GetUndoEnabled);
            _AddButton(CommandButton.Redo, Strings.ToolStrips.Main.Redo, Strings.ToolStrips.Main.RedoTooltip, "ToolStrip_Redo", null, DoRedo, GetRedoEnabled);
            _AddButton(CommandButton.SelectAll, Strings.ToolStrips.Main.SelectAll, Strings.ToolStrips.Main.SelectAllTooltip, "ToolStrip_SelectAll", null, DoSelectAll);
            _AddButton(CommandButton.Find, Strings.ToolStrips.Main.Find, Strings.ToolStrips.Main.FindTooltip, "ToolStrip_Find", null, DoFind, GetFindEnabled);
            _AddButton(CommandButton.Replace, Strings.ToolStrips.Main.Replace, Strings.ToolStrips.Main.ReplaceTooltip, "ToolStrip_Replace", null, DoReplace, GetReplaceEnabled);
            // Mode entries have a checked query but no enabled query. The button for the current
            // mode reads as checked, and all three stay clickable in every mode.
            _AddButton(CommandButton.Design, Strings.ToolStrips.Main.DesignMode, Strings.ToolStrips.Main.DesignModeTooltip, "ToolStrip_EditorDesignMode", GetDesignMode, DoDesignMode);
            _AddButton(CommandButton.Source, Strings.ToolStrips.Main.SourceMode, Strings.ToolStrips.Main.SourceModeTooltip, "ToolStrip_EditorSourceMode", GetSourceMode, DoSourceMode);
            _AddButton(CommandButton.Preview, Strings.ToolStrips.Main.PreviewMode, Strings.ToolStrips.Main.PreviewModeTooltip, "ToolStrip_EditorPreviewMode", GetPreviewMode, DoPreviewMode);
            // Object-insertion entries are enabled only when the editor says the matching dialog
            // can be shown.
            _AddButton(CommandButton.Table, Strings.ToolStrips.Objects.Table, Strings.ToolStrips.Objects.TableTooltip, "ToolStrip_Table", null, DoTable, GetTableEnabled);
            _AddButton(CommandButton.Picture, Strings.ToolStrips.Objects.Picture, Strings.ToolStrips.Objects.PictureTooltip, "ToolStrip_Image", null, DoPicture, GetPictureEnabled);
            _AddButton(CommandButton.Hyperlink, Strings.ToolStrips.Objects.Hyperlink,Strings.ToolStrips.Objects.HyperlinkTooltip, "ToolStrip_Hyperlink", null, DoHyperlink, GetHiperlinkEnabled);
            _AddButton(CommandButton.Bookmark, Strings.ToolStrips.Objects.Bookmark,Strings.ToolStrips.Objects.BookmarkTooltip, "ToolStrip_Bookmark", null, DoBookmark, GetBookmarkEnabled);
            _AddButton(CommandButton.FlashMovie, Strings.ToolStrips.Objects.FlashMovie,Strings.ToolStrips.Objects.FlashMovieTooltip, "ToolStrip_FlashMovie", null, DoFlashMovie, GetFlashMovieEnabled);
            // Table entries depend on the selection being inside a table while in Design mode; see
            // the Get*Enabled methods below.
            _AddButton(CommandButton.InsertRowAbove, Strings.ToolStrips.Table.InsertRowAbove, Strings.ToolStrips.Table.InsertRowAboveTooltip, "ToolStrip_InsertRowAbove", null, DoInsertRowAbove, GetInsertRowAboveEnabled);
            _AddButton(CommandButton.InsertRowBelow, Strings.ToolStrips.Table.InsertRowBelow, Strings.ToolStrips.Table.InsertRowBelowTooltip, "ToolStrip_InsertRowBelow", null, DoInsertRowBelow, GetInsertRowBelowEnabled);
            _AddButton(CommandButton.InsertColumnBefore, Strings.ToolStrips.Table.InsertColumnBefore, Strings.ToolStrips.Table.InsertColumnBeforeTooltip, "ToolStrip_InsertColumnBefore", null, DoInsertColumnBefore, GetInsertColumnBeforeEnabled);
            _AddButton(CommandButton.InsertColumnAfter, Strings.ToolStrips.Table.InsertColumnAfter, Strings.ToolStrips.Table.InsertColumnAfterTooltip, "ToolStrip_InsertColumnAfter", null, DoInsertColumnAfter, GetInsertColumnAfterEnabled);
            _AddButton(CommandButton.TableProperties, Strings.ToolStrips.Table.TableProperties, Strings.ToolStrips.Table.TablePropertiesTooltip, "ToolStrip_TableProperties", null, DoTableProperties, GetTablePropertiesEnabled);
            _AddButton(CommandButton.RowProperties, Strings.ToolStrips.Table.RowProperties, Strings.ToolStrips.Table.RowPropertiesTooltip, "ToolStrip_TableRowProperties", null, DoRowProperties, GetRowPropertiesEnabled);
            _AddButton(CommandButton.ColumnProperties, Strings.ToolStrips.Table.ColumnProperties, Strings.ToolStrips.Table.ColumnPropertiesTooltip, "ToolStrip_TableColumnProperties", null, DoColumnProperties, GetColumnPropertiesEnabled);
            _AddButton(CommandButton.CellProperties, Strings.ToolStrips.Table.CellProperties, Strings.ToolStrips.Table.CellPropertiesTooltip, "ToolStrip_TableCellProperties", null, DoCellProperties, GetCellPropertiesEnabled);
            _AddButton(CommandButton.DeleteTable, Strings.ToolStrips.Table.DeleteTable, Strings.ToolStrips.Table.DeleteTableTooltip, "ToolStrip_DeleteTable", null, DoDeleteTable, GetDeleteTableEnabled);
            _AddButton(CommandButton.DeleteRow, Strings.ToolStrips.Table.DeleteRow, Strings.ToolStrips.Table.DeleteRowTooltip, "ToolStrip_DeleteRows", null, DoDeleteRow, GetDeleteRowEnabled);
            _AddButton(CommandButton.DeleteColumn, Strings.ToolStrips.Table.DeleteColumn, Strings.ToolStrips.Table.DeleteColumnTooltip, "ToolStrip_DeleteColumns", null, DoDeleteColumn, GetDeleteColumnEnabled);
            // List entries have both a checked query, driven by the list type at the selection,
            // and an enabled query tied to Design mode.
            _AddButton(CommandButton.BulletedList, Strings.ToolStrips.Style.BulletedList, Strings.ToolStrips.Style.BulletedListTooltip, "ToolStrip_Bullets", GetBulletedList, DoBulletedList, GetBulletedListEnabled);
            _AddButton(CommandButton.NumberedList, Strings.ToolStrips.Style.NumberedList, Strings.ToolStrips.Style.NumberedListTooltip, "ToolStrip_Numbers", GetNumberedList, DoNumberedList, GetNumberedListEnabled);
            // Both indent buttons use the list-aware enabled queries further down, which also
            // allow Source mode.
            _AddButton(CommandButton.IncreaseIndent, Strings.ToolStrips.Style.IncreaseIndent, Strings.ToolStrips.Style.IncreaseIndentTooltip, "ToolStrip_IncreaseIndent", null, DoIncreaseIndent, GetIndentButtonsEnabled);
            _AddButton(CommandButton.DecreaseIndent, Strings.ToolStrips.Style.DecreaseIndent, Strings.ToolStrips.Style.DecreaseIndentTooltip, "ToolStrip_Decrease", null, DoDecreaseIndent, GetDecreaseIndentEnabled);
            // Review entries use their own image resource names. Their enabled queries require
            // Design mode and a selection whose Comments object accepts the action.
            _AddButton(CommandButton.AddComment, Strings.ToolStrips.Review.AddComment, Strings.ToolStrips.Review.AddCommentToolTip, "comment_add_16x16", null, DoAddComment, GetAddCommentEnabled);
            _AddButton(CommandButton.ReplyComment, Strings.ToolStrips.Review.ReplyComment, Strings.ToolStrips.Review.ReplyCommentToolTip, "comment_reply_16x16", null, DoReplyComment, GetReplyCommentEnabled);
            _AddButton(CommandButton.DeleteComment, Strings.ToolStrips.Review.DeleteComment, Strings.ToolStrips.Review.DeleteCommentToolTip, "comment_delete_16x16", null, DoDeleteComment, GetDeleteCommentEnabled);
            _AddButton(CommandButton.DeleteAllComments, Strings.ToolStrips.Review.DeleteAllComments, Strings.ToolStrips.Review.DeleteAllCommentsToolTip, "comment_delete_all_16x16", null, DoDeleteAllComments, GetDeleteAllCommentsEnabled);
            _AddButton(CommandButton.MovePreviousComment, Strings.ToolStrips.Review.MovePreviousComment, Strings.ToolStrips.Review.MovePreviousCommentToolTip, "comment_previous_16x16", null, DoMovePreviousComment, GetMovePreviousCommentEnabled);
            _AddButton(CommandButton.MoveNextComment, Strings.ToolStrips.Review.MoveNextComment, Strings.ToolStrips.Review.MoveNextComment, "comment_next_16x16", null, DoMoveNextComment, GetMoveNextCommentEnabled);
            // ShowComments is the only review entry with a checked query, which reflects
            // editor.EnableComments.
            _AddButton(CommandButton.ShowComments, Strings.ToolStrips.Review.ShowComments, Strings.ToolStrips.Review.ShowCommentsToolTip, "comments_show_16x16", GetShowComments, DoShowComments, GetShowCommentsEnabled);
        }

        /// <summary>
        /// Immutable description of one button. The two constructors differ only in whether an
        /// enabled query is stored; the first leaves it null.
        /// </summary>
        class ButtonInfo
        {
            private readonly string _text;
            private readonly string _toolTip;
            private readonly string _imageName;
            private readonly GetButtonState _getButtonChecked;
            private readonly GetButtonState _getButtonEnabled;
            private readonly DoBoolCommand _commandAction;

            /// <summary>
            /// Leaves _getButtonEnabled null, which GetButtonEnabled reads as "always enabled".
            /// </summary>
            public ButtonInfo(string text, string toolTip, string imageName, GetButtonState getButtonChecked, DoBoolCommand commandAction)
            {
                _text = text;
                _toolTip = toolTip;
                _imageName = imageName;
                _getButtonChecked = getButtonChecked;
                _commandAction = commandAction;
            }
            /// <summary>
            /// Same as the five-argument constructor, but also stores the enabled query.
            /// </summary>
            public ButtonInfo(string text, string toolTip, string imageName, GetButtonState getButtonChecked, DoBoolCommand commandAction, GetButtonState getButtonEnabled)
            {
                _text = text;
                _toolTip = toolTip;
                _imageName = imageName;
                _getButtonChecked = getButtonChecked;
                _getButtonEnabled = getButtonEnabled;
                _commandAction = commandAction;
            }
            public string Text { get { return _text; } }
            public string ToolTip { get { return _toolTip; } }
            public string ImageName { get { return _imageName; } }
            public GetButtonState GetButtonChecked { get { return _getButtonChecked; } }
            public GetButtonState GetButtonEnabled { get { return _getButtonEnabled; } }
            public DoBoolCommand CommandAction { get { return _commandAction; } }
        }

        /// <summary>
        /// Looks the image up by name in the assembly's resource manager. ResourceManager.GetObject
        /// returns null when no resource has that name, and the button then gets no image; a
        /// resource of a non-Bitmap type would fail the cast.
        /// </summary>
        static Bitmap _GetBitmap(string imageName)
        {
            return (Bitmap)Resources.Resources.ResourceManager.GetObject(imageName);
        }

        /// <summary>
        /// Registers a button without an enabled query. A second registration of the same command
        /// throws from Hashtable.Add.
        /// </summary>
        static void _AddButton(CommandButton command, string text, string toolTip,
                               string imageName, GetButtonState getButtonChecked, DoBoolCommand commandAction)
        {
            _buttons.Add(command, new ButtonInfo(text, toolTip, imageName, getButtonChecked, commandAction));
        }
        /// <summary>
        /// Registers a button with an enabled query. It follows the same duplicate rule as the
        /// other overload.
        /// </summary>
        static void _AddButton(CommandButton command, string text, string toolTip,
                       string imageName, GetButtonState getButtonChecked, DoBoolCommand commandAction,
                       GetButtonState getButtonEnabled)
        {
            _buttons.Add(command, new ButtonInfo(text, toolTip, imageName, getButtonChecked, commandAction, getButtonEnabled));
        }

        /// <summary>
        /// Copies caption, image and tooltip from the table onto a ToolStripButton; it is meant to
        /// run once when the button is set up. An unregistered command throws
        /// NotImplementedException carrying the command's name.
        /// </summary>
        internal static void SetButtonLook(ToolStripButton button, CommandButton command)
        {
            ButtonInfo def = (ButtonInfo)_buttons[command];
            if (def == null)
            {
                throw new System.NotImplementedException(command.ToString());
            }
            // An empty image name, as used by the None entry, clears any image already on the
            // button.
            if (def.ImageName != "")
            {
                // With no scaling the bitmap keeps its own size instead of being stretched to the
                // ToolStrip's ImageScalingSize, and it sits centred on the button.
                button.ImageScaling = ToolStripItemImageScaling.None;
                button.ImageAlign = ContentAlignment.MiddleCenter;
                button.Image = _GetBitmap(def.ImageName);
            }
            else
            {
                button.Image = null;
            }
            button.Text = def.Text;

            // When a keyboard shortcut is registered it is appended in parentheses. For example,
            // tooltip "Bold" with shortcut text "Ctrl+B" becomes "Bold (Ctrl+B)". Null or empty
            // shortcut text leaves the tooltip as it is.
            string shortCut = ToolStripsShortcutManager.GetShortcutText(command);
            string toolTip;
            if (string.IsNullOrEmpty(shortCut))
            {
                toolTip = def.ToolTip;
            }
            else
            {
                toolTip = string.Format("{0} ({1})", def.ToolTip, shortCut);
            }
            button.ToolTipText = toolTip;
        }


        /// <summary>
        /// Reports whether the button should show as pressed. A null editor returns false before
        /// the table lookup, so an unregistered command does not throw in that case. A registered
        /// command without a checked query is never checked.
        /// </summary>
        internal static bool GetButtonChecked(NormeRel editor, CommandButton command)
        {
            if (editor == null)
            {
                return false;
            }

            ButtonInfo def = (ButtonInfo)_buttons[command];
            if (def == null)
            {
                // Unlike SetButtonLook, the state and action lookups report an unknown command
                // with NotSupportedException.
                throw new System.NotSupportedException("This command is not supported");
            }
            if (def.GetButtonChecked == null)
            {
                return false;
            }

            return def.GetButtonChecked(editor);
        }

        /// <summary>
        /// Reports whether the button should be clickable. A null editor gives false, a missing
        /// enabled query gives true, and otherwise the registered query decides.
        /// </summary>
        internal static bool GetButtonEnabled(NormeRel editor, CommandButton command)
        {
            if (editor == null)
            {
                return false;
            }

            ButtonInfo def = (ButtonInfo)_buttons[command];
            if (def == null)
            {
                throw new System.NotSupportedException("This command is not supported");
            }
            if (def.GetButtonEnabled == null)
            {
                return true;
            }

            return def.GetButtonEnabled(editor);
        }


        /// <summary>
        /// Runs the command for a button click, passing value through as the requested toggle
        /// state. A null editor or a command without an action returns silently, while an
        /// unregistered command throws.
        /// </summary>
        internal static void DoButtonAction(NormeRel editor, bool value, CommandButton command)
        {
            if (editor == null)
            {
                return;
            }

            ButtonInfo def = (ButtonInfo)_buttons[command];
            if (def == null)
            {
                throw new System.NotSupportedException("This command is not supported");
            }
            if (def.CommandAction == null)
            {
                return;
            }

            def.CommandAction(editor, value);
        }

        /// <summary>
        /// Bold counts as applied when either a strong or a b element covers the selection. Outside
        /// Design mode both checks return false.
        /// </summary>
        static bool GetBold(NormeRel editor)
        {
            return _GetTagState(editor, "strong") || _GetTagState(editor, "b");
        }
        /// <summary>
        /// Turning bold on inserts only strong. Turning it off removes both strong and b inside one
        /// transaction, so either kind of markup is cleared. Any exception rolls the removal back
        /// and is swallowed, and the caller sees no error.
        /// </summary>
        static void DoBold(NormeRel editor, bool value)
        {
            if (value)
            {
                _ApplyTag(editor, "strong", true);
            }
            else
            {
                editor.BeginTransaction(C1.Win.NormeRel.Internal.StringResources.sTransactionApplyStyle);
                try
                {
                    _ApplyTag(editor, "strong", false);
                    _ApplyTag(editor, "b", false);
                    editor.CommitTransaction();
                }
                catch
                {
                    editor.RollbackTransaction();
                }
            }
        }

        /// <summary>
        /// Italic is detected through either em or i, following the same pattern as bold.
        /// </summary>
        static bool GetItalic(NormeRel editor)
        {
            return _GetTagState(editor, "em") || _GetTagState(editor, "i");
        }
        /// <summary>
        /// Turning italic on inserts em. Turning it off strips both em and i within one transaction
        /// that is rolled back on failure.
        /// </summary>
        static void DoItalic(NormeRel editor, bool value)
        {
            if (value)
            {
                _ApplyTag(editor, "em", true);
            }
            else
            {
                editor.BeginTransaction(C1.Win.NormeRel.Internal.StringResources.sTransactionRemoveStyle);
                try
                {
                    _ApplyTag(editor, "em", false);
                    _ApplyTag(editor, "i", false);
                    editor.CommitTransaction();
                }
                catch
                {
                    editor.RollbackTransaction();
                }
            }
        }

        /// <summary>
        /// Underline may come from the CSS text-decoration value or from a u element; either one
        /// makes the button checked.
        /// </summary>
        static bool GetUnderline(NormeRel editor)
        {
            return _GetStyle(editor, "underline") || _GetTagState(editor, "u");
        }
        /// <summary>
        /// A transaction is always opened, labelled apply or remove by value, even outside Design
        /// mode where the helpers do nothing. Turning on adds "underline" to text-decoration.
        /// Turning off removes that token and also strips u elements, so underline from either
        /// source goes away.
        /// </summary>
        static void DoUnderline(NormeRel editor, bool value)
        {
            editor.BeginTransaction(value ? C1.Win.NormeRel.Internal.StringResources.sTransactionApplyStyle : C1.Win.NormeRel.Internal.StringResources.sTransactionRemoveStyle);
            try
            {
                if (value)
                {
                    _SwitchStyle(editor, "underline", true);
                }
                else
                {
                    _SwitchStyle(editor, "underline", false);
                    _ApplyTag(editor, "u", false);
                }
                editor.CommitTransaction();
            }
            catch
            {
                editor.RollbackTransaction();
            }
        }

        /// <summary>
        /// Strikethrough counts as applied through the CSS line-through token or a strike element.
        /// </summary>
        static bool GetStrikethorugh(NormeRel editor)
        {
            return _GetStyle(editor, "line-through") || _GetTagState(editor, "strike");
        }
        /// <summary>
        /// Works like DoUnderline: turning on adds the "line-through" token to text-decoration, and
        /// turning off removes that token and strips strike elements, all in one transaction.
        /// </summary>
        static void DoStrikethrough(NormeRel editor, bool value)
        {
            editor.BeginTransaction(value ? C1.Win.NormeRel.Internal.StringResources.sTransactionApplyStyle : C1.Win.NormeRel.Internal.StringResources.sTransactionRemoveStyle);
            try
            {
                if (value)
                {
                    _SwitchStyle(editor, "line-through", true);
                }
                else
                {
                    _SwitchStyle(editor, "line-through", false);
                    _ApplyTag(editor, "strike", false);
                }
                editor.CommitTransaction();
            }
            catch
            {
                editor.RollbackTransaction();
            }
        }

        /// <summary>
        /// Ignores value and does not check the mode itself; the registration's enabled query
        /// limits the button to Design mode.
        /// </summary>
        static void DoClearFormatting(NormeRel editor, bool value)
        {
            editor.Selection.ClearFormatting();
        }

        /// <summary>
        /// Checked when a sub element covers the selection in Design mode.
        /// </summary>
        static bool GetSubscript(NormeRel editor)
        {
            return _GetTagState(editor, "sub");
        }
        /// <summary>
        /// Turning subscript on first removes any sup, so the two are never both applied by this
        /// button. Turning it off removes only sub.
        /// </summary>
        static void DoSubscript(NormeRel editor, bool value)
        {
            _SwitchTag(editor, "sub", "sup", value);
        }

        /// <summary>
        /// Checked when a sup element covers the selection in Design mode.
        /// </summary>
        static bool GetSuperscript(NormeRel editor)
        {
            return _GetTagState(editor, "sup");
        }
        /// <summary>
        /// Mirror of DoSubscript: applying sup first strips sub.
        /// </summary>
        static void DoSuperscript(NormeRel editor, bool value)
        {
            _SwitchTag(editor, "sup", "sub", value);
        }

        /// <summary>
        /// Checked only when the selection's text-align value equals "left". string.Compare here is
        /// case-sensitive, so a value such as "Left" does not match. A null style value compares as
        /// unequal.
        /// </summary>
        static bool GetAlignLeft(NormeRel editor)
        {
            return _GetTextAlign(editor, "left");
        }
        /// <summary>
        /// Turning on sets a paragraph-level text-align: left. Turning off removes text-align
        /// whatever its current value, so the paragraph falls back to inherited alignment.
        /// </summary>
        static void DoAlignLeft(NormeRel editor, bool value)
        {
            _SetTextAlign(editor, "left", value);
        }

        /// <summary>
        /// The remaining alignment buttons repeat the same pattern with "center", "right" and
        /// "justify"; at most one of the four can read as checked at a time.
        /// </summary>
        static bool GetAlignCenter(NormeRel editor)
        {
            return _GetTextAlign(editor, "center");
        }
        static void DoAlignCenter(NormeRel editor, bool value)
        {
            _SetTextAlign(editor, "center", value);
        }

        static bool GetAlignRight(NormeRel editor)
        {
            return _GetTextAlign(editor, "right");
        }
        static void DoAlignRight(NormeRel editor, bool value)
        {
            _SetTextAlign(editor, "right", value);
        }

        static bool GetAlignJustify(NormeRel editor)
        {
            return _GetTextAlign(editor, "justify");
        }
        static void DoAlignJustify(NormeRel editor, bool value)
        {
            _SetTextAlign(editor, "justify", value);
        }

        /// <summary>
        /// Checked when a big element covers the selection in Design mode.
        /// </summary>
        static bool GetBig(NormeRel editor)
        {
            return _GetTagState(editor, "big");
        }
        /// <summary>
        /// Big and small are mutually exclusive: applying big first removes small, within a
        /// transaction.
        /// </summary>
        static void DoBig(NormeRel editor, bool value)
        {
            _SwitchTag(editor, "big", "small", value);
        }

        /// <summary>
        /// Checked when a small element covers the selection in Design mode.
        /// </summary>
        static bool GetSmall(NormeRel editor)
        {
            return _GetTagState(editor, "small");
        }
        /// <summary>
        /// Applying small first removes big; turning it off removes only small.
        /// </summary>
        static void DoSmall(NormeRel editor, bool value)
        {
            _SwitchTag(editor, "small", "big", value);
        }

        /// <summary>
        /// Serves two roles: the checked query of the Design button and the enabled query of most
        /// formatting buttons.
        /// </summary>
        static bool GetDesignMode(NormeRel editor)
        {
            return editor.Mode == EditorMode.Design;
        }
        /// <summary>
        /// Acts only when value is true. Clicking the checked mode button with value false changes
        /// nothing, so a mode is left only by choosing another one.
        /// </summary>
        static void DoDesignMode(NormeRel editor, bool value)
        {
            if (value)
            {
                editor.Mode = EditorMode.Design;
            }
        }

        static bool GetSourceMode(NormeRel editor)
        {
            return editor.Mode == EditorMode.Source;
        }
        /// <summary>
        /// After switching to Source mode the editor also takes keyboard focus.
        /// </summary>
        static void DoSourceMode(NormeRel editor, bool value)
        {
            if (value)
            {
                editor.Mode = EditorMode.Source;
                editor.Focus();
            }
        }

        static bool GetPreviewMode(NormeRel editor)
        {
            return editor.Mode == EditorMode.Preview;
        }
        /// <summary>
        /// Like the other mode commands, this only switches when asked to turn the mode on.
        /// </summary>
        static void DoPreviewMode(NormeRel editor, bool value)
        {
            if (value)
            {
                editor.Mode = EditorMode.Preview;
            }
        }

        /// <summary>
        /// Starts a new document through the editor; value is ignored.
        /// </summary>
        static void DoNew(NormeRel editor, bool value)
        {
            editor.NewDocument();
        }

        /// <summary>
        /// Saves under the path recorded for this editor in _loadedFiles, or passes null when no
        /// path was recorded.
        /// </summary>
        static void DoSave(NormeRel editor, bool value)
        {
            editor.SaveDocument((string)_loadedFiles[editor]);
        }

        /// <summary>
        /// The Print button opens the editor's print preview rather than printing directly.
        /// </summary>
        static void DoPrint(NormeRel editor, bool value)
        {
            editor.PrintPreview();
        }

        /// <summary>
        /// Decides whether the current document may be abandoned. A clean document returns true at
        /// once. A dirty one prompts Yes/No/Cancel: Yes saves through DoSave and returns true, No
        /// returns true, and Cancel returns false. Any other dialog result falls through to true.
        /// </summary>
        static bool _CanLeave(NormeRel editor)
        {
            if (editor.IsDirty)
            {
                switch (editor.ShowMessageBox(StringResources.sPrompsToSaveChanges,
                                                MessageBoxButtons.YesNoCancel,
                                                MessageBoxIcon.Question))
                {
                    case DialogResult.Yes:
                        DoSave(editor, true);
                        return true;
                    case DialogResult.No:
                        return true;
                    case DialogResult.Cancel:
                        return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Delegates to the editor's own open-document routine; value is ignored.
        /// </summary>
        static void DoOpen(NormeRel editor, bool value)
        {
            editor.OpenDocument();
        }

        /// <summary>
        /// Clipboard commands ignore value and call the editor directly; their paired Get*Enabled
        /// queries read the editor's CanCut, CanCopy and CanPaste properties.
        /// </summary>
        static void DoCut(NormeRel editor, bool value)
        {
            editor.Cut();
        }
        static bool GetCutEnabled(NormeRel editor)
        {
            return editor.CanCut;
        }

        static void DoCopy(NormeRel editor, bool value)
        {
            editor.Copy();
        }
        static bool GetCopyEnabled(NormeRel editor)
        {
            return editor.CanCopy;
        }

        static void DoPaste(NormeRel editor, bool value)
        {
            editor.Paste();
        }
        static bool GetPasteEnabled(NormeRel editor)
        {
            return editor.CanPaste;
        }

        /// <summary>
        /// Undo and redo availability come from editor methods rather than properties, and they are
        /// evaluated again on each refresh.
        /// </summary>
        static void DoUndo(NormeRel editor, bool value)
        {
            editor.Undo();
        }
        static bool GetUndoEnabled(NormeRel editor)
        {
            return editor.CanUndo();
        }

        static void DoRedo(NormeRel editor, bool value)
        {
            editor.Redo();
        }
        static bool GetRedoEnabled(NormeRel editor)
        {
            return editor.CanRedo();
        }

        static void DoSelectAll(NormeRel editor, bool value)
        {
            editor.SelectAll();
        }

        /// <summary>
        /// Find and Replace open editor dialogs. Their enabled queries ask CanShowDialog for the
        /// same DialogType.
        /// </summary>
        static void DoFind(NormeRel editor, bool value)
        {
            editor.ShowDialog(DialogType.Find);
        }

        static void DoReplace(NormeRel editor, bool value)
        {
            editor.ShowDialog(DialogType.Replace);
        }

        /// <summary>
        /// Picture, bookmark, hyperlink, Flash movie and new-table buttons each open the matching
        /// editor dialog, and each is enabled exactly when CanShowDialog allows that dialog type.
        /// </summary>
        static void DoPicture(NormeRel editor, bool value)
        {
            editor.ShowDialog(DialogType.Image);
        }
        static bool GetPictureEnabled(NormeRel editor)
        {
            return editor.CanShowDialog(DialogType.Image);
        }

        static void DoBookmark(NormeRel editor, bool value)
        {
            editor.ShowDialog(DialogType.Bookmark);
        }
        static bool GetBookmarkEnabled(NormeRel editor)
        {
            return editor.CanShowDialog(DialogType.Bookmark);
        }

        static void DoHyperlink(NormeRel editor, bool value)
        {
            editor.ShowDialog(DialogType.Hyperlink);
        }
        static bool GetReplaceEnabled(NormeRel editor)
        {
            return editor.CanShowDialog(DialogType.Replace);
        }

        static bool GetFindEnabled(NormeRel editor)
        {
            return editor.CanShowDialog(DialogType.Find);
        }

        static bool GetHiperlinkEnabled(NormeRel editor)
        {
            return editor.CanShowDialog(DialogType.Hyperlink);
        }

        static void DoFlashMovie(NormeRel editor, bool value)
        {
            editor.ShowDialog(DialogType.FlashMovie);
        }
        static bool GetFlashMovieEnabled(NormeRel editor)
        {
            return editor.CanShowDialog(DialogType.FlashMovie);
        }

        static void DoTable(NormeRel editor, bool value)
        {
            editor.ShowDialog(DialogType.NewTable);
        }
        static bool GetTableEnabled(NormeRel editor)
        {
            return editor.CanShowDialog(DialogType.NewTable);
        }

        /// <summary>
        /// Table actions check only that the selection is in a table. The Design-mode requirement
        /// lives in the matching enabled query, which keeps the button disabled in other modes.
        /// </summary>
        static void DoInsertRowAbove(NormeRel editor, bool value)
        {
            if (editor.Selection.Table != null)
            {
                editor.Selection.Table.Execute(Table.Action.InsertRowAbove);
            }
        }
        /// <summary>
        /// Disabled when there is no table at the selection or the editor is not in Design mode;
        /// otherwise the table decides whether the row can be inserted.
        /// </summary>
        static bool GetInsertRowAboveEnabled(NormeRel editor)
        {
            if (editor.Selection.Table == null || editor.Mode != EditorMode.Design)
            {
                return false;
            }
            return editor.Selection.Table.CanExecute(Table.Action.InsertRowAbove);
        }

        static void DoInsertRowBelow(NormeRel editor, bool value)
        {
            if (editor.Selection.Table != null)
            {
                editor.Selection.Table.Execute(Table.Action.InsertRowBelow);
            }
        }
        static bool GetInsertRowBelowEnabled(NormeRel editor)
        {
            if (editor.Selection.Table == null || editor.Mode != EditorMode.Design)
            {
                return false;
            }
            return editor.Selection.Table.CanExecute(Table.Action.InsertRowBelow);
        }

        static void DoInsertColumnBefore(NormeRel editor, bool value)
        {
            if (editor.Selection.Table != null)
            {
                editor.Selection.Table.Execute(Table.Action.InsertColumnBefore);
            }
        }
        static bool GetInsertColumnBeforeEnabled(NormeRel editor)
        {
            if (editor.Selection.Table == null || editor.Mode != EditorMode.Design)
            {
                return false;
            }
            return editor.Selection.Table.CanExecute(Table.Action.InsertColumnBefore);
        }

        static void DoInsertColumnAfter(NormeRel editor, bool value)
        {
            if (editor.Selection.Table != null)
            {
                editor.Selection.Table.Execute(Table.Action.InsertColumnAfter);
            }
        }
        static bool GetInsertColumnAfterEnabled(NormeRel editor)
        {
            if (editor.Selection.Table == null || editor.Mode != EditorMode.Design)
            {
                return false;
            }
            return editor.Selection.Table.CanExecute(Table.Action.InsertColumnAfter);
        }

        /// <summary>
        /// Property dialogs follow the same rule as table actions but ask the table's CanShowDialog
        /// with the matching Table.DialogType.
        /// </summary>
        static bool GetTablePropertiesEnabled(NormeRel editor)
        {
            if (editor.Selection.Table == null || editor.Mode != EditorMode.Design)
            {
                return false;
            }
            return editor.Selection.Table.CanShowDialog(Table.DialogType.Table);
        }
        static void DoTableProperties(NormeRel editor, bool value)
        {
            if (editor.Selection.Table != null)
            {
                editor.Selection.Table.ShowDialog(Table.DialogType.Table);
            }
        }

        static bool GetRowPropertiesEnabled(NormeRel editor)
        {
            if (editor.Selection.Table == null || editor.Mode != EditorMode.Design)
            {
                return false;
            }
            return editor.Selection.Table.CanShowDialog(Table.DialogType.Row);
        }
        static void DoRowProperties(NormeRel editor, bool value)
        {
            if (editor.Selection.Table != null)
            {
                editor.Selection.Table.ShowDialog(Table.DialogType.Row);
            }
        }

        static bool GetColumnPropertiesEnabled(NormeRel editor)
        {
            if (editor.Selection.Table == null || editor.Mode != EditorMode.Design)
            {
                return false;
            }
            return editor.Selection.Table.CanShowDialog(Table.DialogType.Column);
        }
        static void DoColumnProperties(NormeRel editor, bool value)
        {
            if (editor.Selection.Table != null)
            {
                editor.Selection.Table.ShowDialog(Table.DialogType.Column);
            }
        }

        static bool GetCellPropertiesEnabled(NormeRel editor)
        {
            if (editor.Selection.Table == null || editor.Mode != EditorMode.Design)
            {
                return false;
            }
            return editor.Selection.Table.CanShowDialog(Table.DialogType.Cell);
        }
        static void DoCellProperties(NormeRel editor, bool value)
        {
            if (editor.Selection.Table != null)
            {
                editor.Selection.Table.ShowDialog(Table.DialogType.Cell);
            }
        }

        /// <summary>
        /// Delete buttons use the table's CanExecute with the DeleteTable, DeleteRows or
        /// DeleteColumns action.
        /// </summary>
        static bool GetDeleteTableEnabled(NormeRel editor)
        {
            if (editor.Selection.Table == null || editor.Mode != EditorMode.Design)
            {
                return false;
            }
            return editor.Selection.Table.CanExecute(Table.Action.DeleteTable);
        }
        static void DoDeleteTable(NormeRel editor, bool value)
        {
            if (editor.Selection.Table != null)
            {
                editor.Selection.Table.Execute(Table.Action.DeleteTable);
            }
        }

        static bool GetDeleteRowEnabled(NormeRel editor)
        {
            if (editor.Selection.Table == null || editor.Mode != EditorMode.Design)
            {
                return false;
            }
            return editor.Selection.Table.CanExecute(Table.Action.DeleteRows);
        }
        static void DoDeleteRow(NormeRel editor, bool value)
        {
            if (editor.Selection.Table != null)
            {
                editor.Selection.Table.Execute(Table.Action.DeleteRows);
            }
        }

        static bool GetDeleteColumnEnabled(NormeRel editor)
        {
            if (editor.Selection.Table == null || editor.Mode != EditorMode.Design)
            {
                return false;
            }
            return editor.Selection.Table.CanExecute(Table.Action.DeleteColumns);
        }
        static void DoDeleteColumn(NormeRel editor, bool value)
        {
            if (editor.Selection.Table != null)
            {
                editor.Selection.Table.Execute(Table.Action.DeleteColumns);
            }
        }

        /// <summary>
        /// The Design-mode test comes first and short-circuits, so Selection.List is read only in
        /// Design mode, and other modes report unchecked.
        /// </summary>
        static bool GetBulletedList(NormeRel editor)
        {
            return editor.Mode == EditorMode.Design && editor.Selection.List.Type == List.ListType.Bulleted;
        }
        /// <summary>
        /// Turning on makes the list at the selection bulleted. Turning off sets it to Plain rather
        /// than to the other list type, so unchecking removes list formatting.
        /// </summary>
        static void DoBulletedList(NormeRel editor, bool value)
        {
            editor.Selection.List.Type = value ? List.ListType.Bulleted : List.ListType.Plain;
        }
        static bool GetBulletedListEnabled(NormeRel editor)
        {
            return GetDesignMode(editor);
        }

        static bool GetNumberedList(NormeRel editor)
        {
            return editor.Mode == EditorMode.Design && editor.Selection.List.Type == List.ListType.Numbered;
        }
        /// <summary>
        /// Same as the bulleted command, with Numbered as the on state and Plain as the off state.
        /// </summary>
        static void DoNumberedList(NormeRel editor, bool value)
        {
            editor.Selection.List.Type = value ? List.ListType.Numbered : List.ListType.Plain;
        }
        static bool GetNumberedListEnabled(NormeRel editor)
        {
            return GetDesignMode(editor);
        }

        /// <summary>
        /// Wraps the selection in a blockquote. This is the indent used when the selection is not
        /// inside a list.
        /// </summary>
        static void _DoFormatBlockquote(NormeRel editor)
        {
            editor.Selection.ApplyFormatting("blockquote", null, new Range.ApplyBlockquoteTag());
        }
        /// <summary>
        /// Removes blockquote formatting from the selection; this is the outdent counterpart of
        /// _DoFormatBlockquote.
        /// </summary>
        static void _DoUnformatBlockquote(NormeRel editor)
        {
            editor.Selection.RemoveFormatting("blockquote", new Range.RemoveBlockquoteTag());
        }

        /// <summary>
        /// Decides whether the whole selection lies within one list. Each end climbs from its node
        /// to the nearest li, which may be the node itself; if either end has no li the answer is
        /// false. Two ends in the same li give true. Otherwise the deepest common ancestor must be
        /// an ol or ul. Example: two sibling items of one ul share the ul, so the result is true,
        /// while items of two separate lists meet at body, so it is false. Element names are
        /// compared case-sensitively.
        /// </summary>
        static bool _IsSelectionInsideList(NormeRel editor)
        {
            bool result = false;
            System.Xml.XmlNode startLiNode = editor.Selection.Start.Node;
            System.Xml.XmlNode endLiNode = editor.Selection.End.Node;
            while (startLiNode != null && !System.String.Equals(startLiNode.Name, "li"))
            {
                startLiNode = startLiNode.ParentNode;
            }
            while (endLiNode != null && !System.String.Equals(endLiNode.Name, "li"))
            {
                endLiNode = endLiNode.ParentNode;
            }
            if (startLiNode != null && endLiNode != null)
            {
                if (startLiNode == endLiNode)
                {
                    result = true;
                }
                else
                {
                    System.Xml.XmlNode commonParent = _FindCommonParentNode(startLiNode, endLiNode);
                    // When one li contains the other, as with a nested list, the common ancestor
                    // is that li. Stepping up one level reaches the list element that holds it, so
                    // nested items still count as inside a list.
                    if (startLiNode == commonParent || endLiNode == commonParent)
                    {
                        commonParent = commonParent.ParentNode;
                    }
                    result = (commonParent != null) && (System.String.Equals(commonParent.Name, "ol") || System.String.Equals(commonParent.Name, "ul"));
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the deepest ancestor shared by two nodes, counting a node as its own ancestor. A
        /// null argument returns the other node, and identical nodes return that node. Both nodes
        /// are expected to belong to the same document.
        /// </summary>
        static System.Xml.XmlNode _FindCommonParentNode(System.Xml.XmlNode firstNode, System.Xml.XmlNode secondNode)
        {
            if (firstNode == null)
            {
                return secondNode;
            }
            if (secondNode == null)
            {
                return firstNode;
            }

            System.Xml.XmlNode commonParent = null;

            if (firstNode != secondNode)
            {
                // The document element is excluded from both ancestor chains. Nodes whose only
                // shared ancestor is the document element therefore produce null, not the root.
                System.Xml.XmlNode rootNode = firstNode.OwnerDocument.DocumentElement;
                System.Xml.XmlNode activeNode = null;

                List<System.Xml.XmlNode> parentsTrace = new List<System.Xml.XmlNode>();
                activeNode = firstNode;
                // Inserting at index 0 builds each chain ordered from the top of the tree down to
                // the node itself.
                while (activeNode != null && activeNode != rootNode)
                {
                    parentsTrace.Insert(0, activeNode);
                    activeNode = activeNode.ParentNode;
                }
                List<System.Xml.XmlNode> refParentsTrace = new List<System.Xml.XmlNode>();
                activeNode = secondNode;
                while (activeNode != null && activeNode != rootNode)
                {
                    refParentsTrace.Insert(0, activeNode);
                    activeNode = activeNode.ParentNode;
                }
                // Walks both chains in step and keeps the last position where they still agree.
                // Example: chains [body, ul, li1] and [body, ul, li2] agree on body and ul, then
                // differ, giving ul. If the first entries differ, the result stays null.
                for (int i = 0; i < System.Math.Min(parentsTrace.Count, refParentsTrace.Count); ++i)
                {
                    if (parentsTrace[i] != refParentsTrace[i])
                    {
                        break;
                    }
                    commonParent = parentsTrace[i];
                }
            }
            else
            {
                commonParent = firstNode;
            }

            return commonParent;
        }

        /// <summary>
        /// Inside a list the item moves one level deeper; anywhere else the selection is indented
        /// with a blockquote. Mode is not checked here; the enabled query gates the button.
        /// </summary>
        static void DoIncreaseIndent(NormeRel editor, bool value)
        {
            if (_IsSelectionInsideList(editor))
            {
                editor.Selection.List.Execute(List.Action.IncreaseLevel);
            }
            else
            {
                _DoFormatBlockquote(editor);
            }
        }
        /// <summary>
        /// Always enabled in Source mode. In Design mode it is enabled outside lists, where the
        /// blockquote path applies, or inside a list whose level can still increase. Preview mode
        /// yields false.
        /// </summary>
        static bool GetIndentButtonsEnabled(NormeRel editor)
        {
            return GetSourceMode(editor) ||
                (editor.Mode == EditorMode.Design &&
                 ( !_IsSelectionInsideList(editor) ||
                    editor.Selection.List.CanExecute(List.Action.IncreaseLevel)
                 )
                );
        }

        /// <summary>
        /// Inside a list the item moves one level up; elsewhere blockquote formatting is removed
        /// from the selection.
        /// </summary>
        static void DoDecreaseIndent(NormeRel editor, bool value)
        {
            if (_IsSelectionInsideList(editor))
            {
                editor.Selection.List.Execute(List.Action.DecreaseLevel);
            }
            else
            {
                _DoUnformatBlockquote(editor);
            }
        }
        /// <summary>
        /// Same rules as the increase query but asks about DecreaseLevel. Outside a list it is
        /// enabled in Design mode even when no blockquote is present.
        /// </summary>
        static bool GetDecreaseIndentEnabled(NormeRel editor)
        {
            return GetSourceMode(editor) ||
                (editor.Mode == EditorMode.Design &&
                 (!_IsSelectionInsideList(editor) ||
                    editor.Selection.List.CanExecute(List.Action.DecreaseLevel)
                 )
                );
        }

        /// <summary>
        /// Tag state is read from the selection only in Design mode; other modes report false, so
        /// formatting buttons there show unchecked.
        /// </summary>
        static bool _GetTagState(NormeRel editor, string tag)
        {
            if (editor.Mode == EditorMode.Design)
            {
                return editor.Selection.IsTagApplied(tag);
            }
            return false;
        }
        /// <summary>
        /// Adds or removes a tag on the selection in Design mode and does nothing in other modes,
        /// without raising an error.
        /// </summary>
        static void _ApplyTag(NormeRel editor, string tag, bool value)
        {
            if (editor.Mode == EditorMode.Design)
            {
                if (value)
                {
                    editor.Selection.ApplyTag(tag);
                }
                else
                {
                    editor.Selection.RemoveTag(tag);
                }
            }
        }

        /// <summary>
        /// Turning on removes the opposite tag and then applies the wanted one inside a
        /// transaction, so the pair never coexists after this call. Any failure rolls both steps
        /// back and is swallowed. Turning off removes only the wanted tag, without a transaction.
        /// Nothing happens outside Design mode.
        /// </summary>
        static void _SwitchTag(NormeRel editor, string switchedOnTag, string switchedOffTag, bool value)
        {
            if (editor.Mode == EditorMode.Design)
            {
                if (value)
                {
                    editor.BeginTransaction(C1.Win.NormeRel.Internal.StringResources.sTransactionApplyStyle);
                    try
                    {
                        editor.Selection.RemoveTag(switchedOffTag);
                        editor.Selection.ApplyTag(switchedOnTag);
                        editor.CommitTransaction();
                    }
                    catch
                    {
                        editor.RollbackTransaction();
                    }
                }
                else
                {
                    editor.Selection.RemoveTag(switchedOnTag);
                }
            }
        }

        /// <summary>
        /// Design-mode test of the selection's text-align against an exact expected value; other
        /// modes return false.
        /// </summary>
        static bool _GetTextAlign(NormeRel editor, string expectedValue)
        {
            if (editor.Mode == EditorMode.Design)
            {
                return string.Compare(editor.Selection.GetStyleValue("text-align"), expectedValue) == 0;
            }
            return false;
        }
        /// <summary>
        /// Applies the alignment as a Paragraph style, so it affects the whole block rather than a
        /// character run. Removal passes null as the value, clearing text-align whatever it held.
        /// </summary>
        static void _SetTextAlign(NormeRel editor, string value, bool setState)
        {
            if (editor.Mode == EditorMode.Design)
            {
                if (setState)
                {
                    editor.Selection.ApplyStyle("text-align", value, C1StyleType.Paragraph);
                }
                else
                {
                    editor.Selection.RemoveStyle("text-align", null);
                }
            }
        }

        /// <summary>
        /// text-decoration can hold several tokens, so the check is a case-insensitive substring
        /// test. For example, "underline line-through" contains "line-through" and so reports
        /// strikethrough as applied. The value is read only when the property is applied, and a
        /// null value is treated as empty.
        /// </summary>
        static bool _GetStyle(NormeRel editor, string expectedValue)
        {
            if (editor.Mode == EditorMode.Design)
            {
                bool result = false;
                if (editor.Selection.IsStyleApplied("text-decoration"))
                {
                    result = (editor.Selection.GetStyleValue("text-decoration") ?? "").ToLowerInvariant().Contains(expectedValue.ToLowerInvariant());
                }
                return result;
            }
            return false;
        }
        /// <summary>
        /// Adds or removes one token in the selection's text-decoration list while keeping the
        /// others. The current value, with null treated as empty, is edited in place through the
        /// Common helpers.
        /// </summary>
        static void _SwitchStyle(NormeRel editor, string changingValue, bool setState)
        {
            if (editor.Mode == EditorMode.Design)
            {
                string oldValue = editor.Selection.GetStyleValue("text-decoration")??"";

                string newValue = oldValue;

                if (setState)
                {
                    C1.Win.NormeRel.Internal.Common.AddValueToProperty(ref newValue, changingValue);
                }
                else
                {
                    C1.Win.NormeRel.Internal.Common.RemoveValueFromProperty(ref newValue, changingValue);
                }

                // When the edited string equals the old one, no style call is made. Otherwise the
                // whole property is removed and the combined value reapplied as a Character style.
                // An empty result leaves the property removed.
                if (newValue != oldValue)
                {
                    editor.Selection.RemoveStyle("text-decoration", null);
                    if (!System.String.IsNullOrEmpty(newValue))
                    {
                        editor.Selection.ApplyStyle("text-decoration", newValue, C1StyleType.Character);
                    }
                }
            }
        }

        /// <summary>
        /// Comment actions need a selection. Their enabled queries additionally require Design mode
        /// and the Comments object's CanExecute for the same action.
        /// </summary>
        static void DoAddComment(NormeRel editor, bool value)
        {
            if (editor.Selection != null)
            {
                editor.Selection.Comments.Execute(Comments.Action.Add);
            }
        }
        static bool GetAddCommentEnabled(NormeRel editor)
        {
            return editor.Mode == EditorMode.Design &&
                editor.Selection != null &&
                editor.Selection.Comments.CanExecute(Comments.Action.Add);
        }

        /// <summary>
        /// Reply follows the same pattern, executing the Reply action on the selection's comments.
        /// </summary>
        static void DoReplyComment(NormeRel editor, bool value)
        {
            if (editor.Selection != null)
            {
                editor.Selection.Comments.Execute(Comments.Action.Reply);
            }
        }
        static bool GetReplyCommentEnabled(NormeRel editor)
        {
            return editor.Mode == EditorMode.Design &&
                editor.Selection != null &&
                editor.Selection.Comments.CanExecute(Comments.Action.Reply);
        }

        /// <summary>
        /// Deletes the comment at the selection when a selection exists.
        /// </summary>
        static void DoDeleteComment(NormeRel editor, bool value)
        {
            if (editor.Selection != null)
            {
                editor.Selection.Comments.Execute(Comments.Action.Delete);
            }
        }
        static bool GetDeleteCommentEnabled(NormeRel editor)
        {
            return editor.Mode == EditorMode.Design &&
                editor.Selection != null &&
                editor.Selection.Comments.CanExecute(Comments.Action.Delete);
        }

        /// <summary>
        /// Runs DeleteAll on the selection's comments. Availability is decided by CanExecute in the
        /// enabled query below.
        /// </summary>
        static void DoDeleteAllComments(NormeRel editor, bool value)
        {
            if (editor.Selection != null)
            {
                editor.Selection.Comments.Execute(Comments.Action.DeleteAll);
            }
        }
        static bool GetDeleteAllCommentsEnabled(NormeRel editor)
        {
            return editor.Mode == EditorMode.Design &&
                editor.Selection != null &&
                editor.Selection.Comments.CanExecute(Comments.Action.DeleteAll);
        }

        /// <summary>
        /// Previous and next navigation run MovePrevious or MoveNext through the selection's
        /// comments. Their enabled queries let the comments object disable them when no comment
        /// lies in that direction.
        /// </summary>
        static void DoMovePreviousComment(NormeRel editor, bool value)
        {
            if (editor.Selection != null)
            {
                editor.Selection.Comments.Execute(Comments.Action.MovePrevious);
            }
        }
        static bool GetMovePreviousCommentEnabled(NormeRel editor)
        {
            return editor.Mode == EditorMode.Design &&
                editor.Selection != null &&
                editor.Selection.Comments.CanExecute(Comments.Action.MovePrevious);
        }

        static void DoMoveNextComment(NormeRel editor, bool value)
        {
            if (editor.Selection != null)
            {
                editor.Selection.Comments.Execute(Comments.Action.MoveNext);
            }
        }
        static bool GetMoveNextCommentEnabled(NormeRel editor)
        {
            return editor.Mode == EditorMode.Design &&
                editor.Selection != null &&
                editor.Selection.Comments.CanExecute(Comments.Action.MoveNext);
        }

        /// <summary>
        /// Shows as checked only when a selection exists and comments are enabled on the editor.
        /// </summary>
        static bool GetShowComments(NormeRel editor)
        {
            return editor.Selection != null && editor.EnableComments;
        }
        /// <summary>
        /// Sets EnableComments to the requested state, and only when a selection exists. The
        /// enabled query limits the button to Design mode.
        /// </summary>
        static void DoShowComments(NormeRel editor, bool value)
        {
            if (editor.Selection != null)
            {
                editor.EnableComments = value;
            }
        }
        static bool GetShowCommentsEnabled(NormeRel editor)
        {
            return editor.Mode == EditorMode.Design;
        }
    }
}
