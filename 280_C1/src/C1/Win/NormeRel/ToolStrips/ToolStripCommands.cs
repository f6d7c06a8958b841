/*
 * Maps each CommandButton value to a record holding the button's caption, tooltip, image resource
 * key and up to three delegates: one for whether the button shows as pressed, one for the command
 * it runs, and one for whether it is enabled. The static constructor fills that table once.
 * UpdateButton, IsActive, IsEnabled and ExecuteCommand then look up the record and call the
 * matching delegate with a NormeRel editor. Most handlers forward to the editor itself or to its
 * Selection, Table, List or Comments objects. The formatting helpers act only in Design mode, and
 * several multi-step changes are wrapped in the editor's BeginTransaction, CommitTransaction and
 * RollbackTransaction calls.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

namespace C1.Win.NormeRel.ToolStrips
{
	/// <summary>
	/// Static lookup-and-dispatch table behind the editor's tool strip buttons; every member is
	/// static, so all editors share the one registration table.
	/// </summary>
	[System.ComponentModel.ToolboxItem(false)]
	internal static class ToolStripCommands
	{
		#region Constants

		/// <summary>
		/// Dialog filter string made of description|pattern pairs: an XHtml entry matching .htm and
		/// .html, followed by an all-files entry.
		/// </summary>
		private const string FileFilter = "XHtml files (*.htm;*.html)|*.htm;*.html|All files (*.*)|*.*";
		private const string DefaultExtension = "*.htm";

		#endregion

		#region Private members

		#region Delegates

		/// <summary>
		/// Used for both the pressed-state query and the enabled-state query; receives the editor
		/// the button is bound to.
		/// </summary>
		private delegate bool EditorStateQuery(NormeRel editor);
		/// <summary>
		/// isDown carries the button's pressed state when the command fires; toggle handlers use it
		/// to choose between applying and removing, and plain actions ignore it.
		/// </summary>
		private delegate void EditorCommand(NormeRel editor, bool isDown);

		#endregion

		#region CommandButtonInfo class

		/// <summary>
		/// Immutable record for one CommandButton; the getters expose the constructor arguments
		/// unchanged and nothing is validated.
		/// </summary>
		private class CommandButtonInfo
		{
			private readonly string text;
			private readonly string tooltipText;
			private readonly string imageName;
			private readonly EditorStateQuery isDownHandler;
			private readonly EditorStateQuery canExecuteHandler;
			private readonly EditorCommand executeHandler;

			/// <summary>
			/// This overload leaves canExecuteHandler null, which IsEnabled treats as always
			/// enabled.
			/// </summary>
			public CommandButtonInfo(string text, string tooltipText, string imageName,
				EditorStateQuery isDownHandler, EditorCommand executeHandler)
			{
				this.text = text;
				this.tooltipText = tooltipText;
				this.imageName = imageName;
				this.isDownHandler = isDownHandler;
				this.executeHandler = executeHandler;
			}

			public CommandButtonInfo(string text, string tooltipText, string imageName,
				EditorStateQuery isDownHandler, EditorCommand executeHandler, EditorStateQuery canExecuteHandler)
			{
				this.text = text;
				this.tooltipText = tooltipText;
				this.imageName = imageName;
				this.isDownHandler = isDownHandler;
				this.canExecuteHandler = canExecuteHandler;
				this.executeHandler = executeHandler;
			}


			public string Text
			{
				get { return this.text; }
			}

			public string Description
			{
				get { return this.tooltipText; }
			}

			public string ImageKey
			{
				get { return this.imageName; }
			}

			/// <summary>
			/// A null ActiveQuery makes IsActive return false, so the button never shows as
			/// pressed.
			/// </summary>
			public EditorStateQuery ActiveQuery
			{
				get { return this.isDownHandler; }
			}

			/// <summary>
			/// A null EnabledQuery means the command is always enabled while an editor is attached.
			/// </summary>
			public EditorStateQuery EnabledQuery
			{
				get { return this.canExecuteHandler; }
			}

			public EditorCommand ExecuteHandler
			{
				get { return this.executeHandler; }
			}

		}
		#endregion

		#region Data members

		/// <summary>
		/// Keyed by CommandButton value with CommandButtonInfo values; because Hashtable.Add throws
		/// on a duplicate key, registering the same CommandButton twice makes the static
		/// constructor fail.
		/// </summary>
		private static Hashtable buttonInfo;
		/// <summary>
		/// Keyed by editor instance; ApplyFileSave reads it, and the Hashtable indexer yields null
		/// for an editor with no entry.
		/// </summary>
		private static Hashtable currentFilenames;

		#endregion

		#region Methods

		#region Static Constructor

		/// <summary>
		/// Runs once before the first use of the class and registers one entry for each command the
		/// tool strips can show.
		/// </summary>
		static ToolStripCommands()
		{
			ToolStripCommands.buttonInfo = new Hashtable();
			ToolStripCommands.currentFilenames = new Hashtable();

			// None is registered with empty strings and no delegates so that lookups for it
			// succeed: UpdateButton treats the empty image name as no image, IsEnabled returns
			// true, IsActive returns false, and ExecuteCommand does nothing.
			ToolStripCommands.AddInfo(CommandButton.None, "", "", "", null, null);

			// Formatting
			ToolStripCommands.AddInfo(CommandButton.Bold, Strings.ToolStrips.Style.Bold,
				Strings.ToolStrips.Style.BoldTooltip, "ToolStrip_Bold",
				IsBoldApplied, ApplyBold, IsInDesignMode);

			// Like the other character formats, this one pairs an Is…Applied query for the pressed
			// state with IsInDesignMode as the enabled query, so the button is greyed out in
			// Source and Preview modes.
			ToolStripCommands.AddInfo(CommandButton.Underline, Strings.ToolStrips.Style.Underline,
				Strings.ToolStrips.Style.UnderlineTooltip, "ToolStrip_Underline",
				IsUnderlineApplied, ApplyUnderline, IsInDesignMode);

			ToolStripCommands.AddInfo(CommandButton.Italic, Strings.ToolStrips.Style.Italic,
				Strings.ToolStrips.Style.ItalicTooltip, "ToolStrip_Italic",
				IsItalicApplied, ApplyItalic, IsInDesignMode);

			ToolStripCommands.AddInfo(CommandButton.Strikethrough, Strings.ToolStrips.Style.Strikethrough,
				Strings.ToolStrips.Style.StrikethroughTooltip, "ToolStrip_Strikethrough",
				IsStrikethroughApplied, ApplyStrikethrough, IsInDesignMode);

			// No pressed-state query, so Clear Formatting behaves as a plain push button rather
			// than a toggle.
			ToolStripCommands.AddInfo(CommandButton.ClearFormatting, Strings.ToolStrips.Style.ClearFormatting,
				Strings.ToolStrips.Style.ClearFormattingTooltip, "ToolStrip_ClearFormatting",
				null, ApplyClearFormatting, IsInDesignMode);

			ToolStripCommands.AddInfo(CommandButton.Subscript, Strings.ToolStrips.Style.Subscript,
				Strings.ToolStrips.Style.SubscriptTooltip, "ToolStrip_Subscript",
				IsSubscriptApplied, ApplySubscript, IsInDesignMode);

			ToolStripCommands.AddInfo(CommandButton.Superscript, Strings.ToolStrips.Style.Superscript,
				Strings.ToolStrips.Style.SuperscriptTooltip, "ToolStrip_Superscript",
				IsSuperscriptApplied, ApplySuperscript, IsInDesignMode);

			// Small and Big font clear each other: each passes the other's tag as the opposite to
			// the three-argument ApplyTag.
			ToolStripCommands.AddInfo(CommandButton.SmallFont, Strings.ToolStrips.Style.SmallFont,
				Strings.ToolStrips.Style.SmallFontTooltip, "ToolStrip_SmallFont",
				IsSmallFontApplied, ApplySmallFont, IsInDesignMode);

			ToolStripCommands.AddInfo(CommandButton.BigFont, Strings.ToolStrips.Style.BigFont,
				Strings.ToolStrips.Style.BigFontTooltip, "ToolStrip_BigFont",
				IsBigFontApplied, ApplyBigFont, IsInDesignMode);

			// The four alignment buttons all share the text-align style; the pressed state
			// compares its value with the button's keyword.
			ToolStripCommands.AddInfo(CommandButton.Left, Strings.ToolStrips.Style.AlignLeft,
				Strings.ToolStrips.Style.AlignLeftTooltip, "ToolStrip_AlignTextLeft",
				IsAlignedLeftApplied, ApplyAlignLeft, IsInDesignMode);

			ToolStripCommands.AddInfo(CommandButton.Center, Strings.ToolStrips.Style.AlignCenter,
				Strings.ToolStrips.Style.AlignCenterTooltip, "ToolStrip_AlignTextCenter",
				IsAlignedCenterApplied, ApplyAlignCenter, IsInDesignMode);

			ToolStripCommands.AddInfo(CommandButton.Right, Strings.ToolStrips.Style.AlignRight,
				Strings.ToolStrips.Style.AlignRightTooltip, "ToolStrip_AlignTextRight",
				IsAlignedRightApplied, ApplyAlignRight, IsInDesignMode);

			ToolStripCommands.AddInfo(CommandButton.Justify, Strings.ToolStrips.Style.AlignJustify,
				Strings.ToolStrips.Style.AlignJustifyTooltip, "ToolStrip_AlignTextJustify",
				IsAlignedJustifyApplied, ApplyAlignJustify, IsInDesignMode);

			// Main Menu

			ToolStripCommands.AddInfo(CommandButton.New, Strings.ToolStrips.Main.NewFile,
				Strings.ToolStrips.Main.NewFileTooltip, "ToolStrip_New",
				null, ApplyNewCommand);

			// File commands register no enabled query, so they stay enabled whenever an editor is
			// attached.
			ToolStripCommands.AddInfo(CommandButton.Open, Strings.ToolStrips.Main.OpenFile,
				Strings.ToolStrips.Main.OpenFileTooltip, "ToolStrip_Open",
				null, ApplyOpenCommand);

			ToolStripCommands.AddInfo(CommandButton.Save, Strings.ToolStrips.Main.SaveFile,
				Strings.ToolStrips.Main.SaveFileTooltip, "ToolStrip_Save",
				null, ApplyFileSave);

			ToolStripCommands.AddInfo(CommandButton.Print, Strings.ToolStrips.Main.Print,
				Strings.ToolStrips.Main.PrintTooltip, "ToolStrip_Print",
				null, ApplyFilePrint);

			// Clipboard and undo/redo enablement comes straight from the editor's own CanCut,
			// CanCopy, CanPaste, CanUndo and CanRedo members.
			ToolStripCommands.AddInfo(CommandButton.Cut, Strings.ToolStrips.Main.Cut,
				Strings.ToolStrips.Main.CutTooltip, "ToolStrip_Cut",
				null, ApplyCutCommand, CanApplyCutCommand);

			ToolStripCommands.AddInfo(CommandButton.Copy, Strings.ToolStrips.Main.Copy,
				Strings.ToolStrips.Main.CopyTooltip, "ToolStrip_Copy",
				null, ApplyCopyCommand, CanApplyCopyCommand);

			ToolStripCommands.AddInfo(CommandButton.Paste, Strings.ToolStrips.Main.Paste,
				Strings.ToolStrips.Main.PasteTooltip, "ToolStrip_Paste",
				null, ApplyPasteCommand, CanApplyPasteCommand);

			ToolStripCommands.AddInfo(CommandButton.Undo, Strings.ToolStrips.Main.Undo,
				Strings.ToolStrips.Main.UndoTooltip, "ToolStrip_Undo",
				null, ApplyUndoCommand, CanApplyUndoCommand);

			ToolStripCommands.AddInfo(CommandButton.Redo, Strings.ToolStrips.Main.Redo,
				Strings.ToolStrips.Main.RedoTooltip, "ToolStrip_Redo",
				null, ApplyRedoCommand, CanApplyRedoCommand);

			ToolStripCommands.AddInfo(CommandButton.SelectAll, Strings.ToolStrips.Main.SelectAll,
				Strings.ToolStrips.Main.SelectAllTooltip, "ToolStrip_SelectAll",
				null, ApplySelectAllCommand);

			// Find is enabled by whether the editor can show the Find dialog; Replace checks the
			// Replace dialog separately.
			ToolStripCommands.AddInfo(CommandButton.Find, Strings.ToolStrips.Main.Find,
				Strings.ToolStrips.Main.FindTooltip, "ToolStrip_Find",
				null, ApplyFindCommand, CanApplyFindAndReplaceCommand);

			ToolStripCommands.AddInfo(CommandButton.Replace, Strings.ToolStrips.Main.Replace,
				Strings.ToolStrips.Main.ReplaceTooltip, "ToolStrip_Replace",
				null, ApplyReplaceCommand, CanApplyReplaceCommand);

			// The three mode buttons show as pressed for the current EditorMode, so at most one is
			// down at a time; their handlers act only when pressed.
			ToolStripCommands.AddInfo(CommandButton.Design, Strings.ToolStrips.Main.DesignMode,
				Strings.ToolStrips.Main.DesignModeTooltip, "ToolStrip_EditorDesignMode",
				IsInDesignMode, SwitchToDesignMode);

			ToolStripCommands.AddInfo(CommandButton.Source, Strings.ToolStrips.Main.SourceMode,
				Strings.ToolStrips.Main.SourceModeTooltip, "ToolStrip_EditorSourceMode",
				IsInSourceMode, SwitchToSourceMode);

			ToolStripCommands.AddInfo(CommandButton.Preview, Strings.ToolStrips.Main.PreviewMode,
				Strings.ToolStrips.Main.PreviewModeTooltip, "ToolStrip_EditorPreviewMode",
				IsInPreviewMode, SwitchToPreviewMode);

			// Object Menu
			ToolStripCommands.AddInfo(CommandButton.Table, Strings.ToolStrips.Objects.Table,
				Strings.ToolStrips.Objects.TableTooltip, "ToolStrip_Table",
				null, ApplyTableCommand, CanApplyTableCommand);

			// Object buttons open editor dialogs and are enabled by the editor's CanShowDialog for
			// the same dialog type.
			ToolStripCommands.AddInfo(CommandButton.Picture, Strings.ToolStrips.Objects.Picture,
				Strings.ToolStrips.Objects.PictureTooltip, "ToolStrip_Image",
				null, ApplyImageCommand, CanApplyImageDialog);

			ToolStripCommands.AddInfo(CommandButton.Hyperlink, Strings.ToolStrips.Objects.Hyperlink,
				Strings.ToolStrips.Objects.HyperlinkTooltip, "ToolStrip_Hyperlink",
				null, ApplyHyperlinkCommand, CanApplyHyperlinkCommand);

			ToolStripCommands.AddInfo(CommandButton.Bookmark, Strings.ToolStrips.Objects.Bookmark,
				Strings.ToolStrips.Objects.BookmarkTooltip, "ToolStrip_Bookmark",
				null, ApplyBookmarkCommand, CanApplyBookmarkDialog);

			ToolStripCommands.AddInfo(CommandButton.FlashMovie, Strings.ToolStrips.Objects.FlashMovie,
				Strings.ToolStrips.Objects.FlashMovieTooltip, "ToolStrip_FlashMovie",
				null, ApplyFlashMovieCommand, CanApplyFlashMovieCommand);

			// Table Menu
			ToolStripCommands.AddInfo(CommandButton.InsertRowAbove, Strings.ToolStrips.Table.InsertRowAbove,
				Strings.ToolStrips.Table.InsertRowAboveTooltip, "ToolStrip_InsertRowAbove",
				null, InsertRowAbove, CanInsertRowAbove);

			// Table buttons act on editor.Selection.Table; their enabled queries also require
			// Design mode and a table under the selection.
			ToolStripCommands.AddInfo(CommandButton.InsertRowBelow, Strings.ToolStrips.Table.InsertRowBelow,
				Strings.ToolStrips.Table.InsertRowBelowTooltip, "ToolStrip_InsertRowBelow",
				null, InsertRowBelow, CanInsertRowBelow);

			ToolStripCommands.AddInfo(CommandButton.InsertColumnBefore, Strings.ToolStrips.Table.InsertColumnBefore,
				Strings.ToolStrips.Table.InsertColumnBeforeTooltip, "ToolStrip_InsertColumnBefore",
				null, InsertColumnLeft, CanInsertColumnLeft);

			ToolStripCommands.AddInfo(CommandButton.InsertColumnAfter, Strings.ToolStrips.Table.InsertColumnAfter,
				Strings.ToolStrips.Table.InsertColumnAfterTooltip, "ToolStrip_InsertColumnAfter",
				null, InsertColumnRight, CanInsertColumnRight);

			ToolStripCommands.AddInfo(CommandButton.TableProperties, Strings.ToolStrips.Table.TableProperties,
				Strings.ToolStrips.Table.TablePropertiesTooltip, "ToolStrip_TableProperties",
				null, ShowTablePropertiesDialog, CanShowTablePropertiesDialog);

			ToolStripCommands.AddInfo(CommandButton.RowProperties, Strings.ToolStrips.Table.RowProperties,
				Strings.ToolStrips.Table.RowPropertiesTooltip, "ToolStrip_TableRowProperties",
				null, ShowTableRowDialog, CanShowTableRowDialog);

			ToolStripCommands.AddInfo(CommandButton.ColumnProperties, Strings.ToolStrips.Table.ColumnProperties,
				Strings.ToolStrips.Table.ColumnPropertiesTooltip, "ToolStrip_TableColumnProperties",
				null, ShowTableColumnDialog, CanShowTableColumnDialog);

			ToolStripCommands.AddInfo(CommandButton.CellProperties, Strings.ToolStrips.Table.CellProperties,
				Strings.ToolStrips.Table.CellPropertiesTooltip, "ToolStrip_TableCellProperties",
				null, ShowTableCellDialog, CanShowTableCellDialog);

			ToolStripCommands.AddInfo(CommandButton.DeleteTable, Strings.ToolStrips.Table.DeleteTable,
				Strings.ToolStrips.Table.DeleteTableTooltip, "ToolStrip_DeleteTable",
				null, DeleteTable, CanDeleteTable);

			ToolStripCommands.AddInfo(CommandButton.DeleteRow, Strings.ToolStrips.Table.DeleteRow,
				Strings.ToolStrips.Table.DeleteRowTooltip, "ToolStrip_DeleteRows",
				null, DeleteRow, CanDeleteRow);

			ToolStripCommands.AddInfo(CommandButton.DeleteColumn, Strings.ToolStrips.Table.DeleteColumn,
				Strings.ToolStrips.Table.DeleteColumnTooltip, "ToolStrip_DeleteColumns",
				null, DeleteColumn, CanDeleteColumn);

			// Lists Menu
			ToolStripCommands.AddInfo(CommandButton.BulletedList, Strings.ToolStrips.Style.BulletedList,
				Strings.ToolStrips.Style.BulletedListTooltip, "ToolStrip_Bullets",
				IsBulletedList, ApplyBulletedList, CanApplyList);

			// IsBlock only checks Design mode, so this gives the same enablement as CanApplyList
			// does for the bulleted list.
			ToolStripCommands.AddInfo(CommandButton.NumberedList, Strings.ToolStrips.Style.NumberedList,
				Strings.ToolStrips.Style.NumberedListTooltip, "ToolStrip_Numbers",
				IsNumberedList, ApplyNumberedList, IsBlock);

			// Indent commands change list level inside a list and otherwise add or remove a
			// blockquote; see IsListAppliedForSelection.
			ToolStripCommands.AddInfo(CommandButton.IncreaseIndent, Strings.ToolStrips.Style.IncreaseIndent,
				Strings.ToolStrips.Style.IncreaseIndentTooltip, "ToolStrip_IncreaseIndent",
				null, ApplyIncreaseIndentCommand, CanIncreaseIndent);

			ToolStripCommands.AddInfo(CommandButton.DecreaseIndent, Strings.ToolStrips.Style.DecreaseIndent,
				Strings.ToolStrips.Style.DecreaseIndentTooltip, "ToolStrip_Decrease",
				null, ApplyDecreaseIndentCommand, CanDecreaseIndent);


			// Review Menu
			ToolStripCommands.AddInfo(CommandButton.AddComment, Strings.ToolStrips.Review.AddComment,
				Strings.ToolStrips.Review.AddCommentToolTip, "comment_add_16x16",
				null, AddComment, CanAddComment);

			// Review buttons forward to editor.Selection.Comments and are enabled only in Design
			// mode with a non-null selection.
			ToolStripCommands.AddInfo(CommandButton.ReplyComment, Strings.ToolStrips.Review.ReplyComment,
				Strings.ToolStrips.Review.ReplyCommentToolTip, "comment_reply_16x16",
				null, ReplyToComment, CanReplyToComment);

			ToolStripCommands.AddInfo(CommandButton.DeleteComment, Strings.ToolStrips.Review.DeleteComment,
				Strings.ToolStrips.Review.DeleteCommentToolTip, "comment_delete_16x16",
				null, DeleteComment, CanDeleteComment);

			ToolStripCommands.AddInfo(CommandButton.DeleteAllComments, Strings.ToolStrips.Review.DeleteAllComments,
				Strings.ToolStrips.Review.DeleteAllCommentsToolTip, "comment_delete_all_16x16",
				null, DeleteAllComments, CanDeleteAllComments);

			ToolStripCommands.AddInfo(CommandButton.MovePreviousComment, Strings.ToolStrips.Review.MovePreviousComment,
				Strings.ToolStrips.Review.MovePreviousCommentToolTip, "comment_previous_16x16",
				null, MoveToPrevComment, CanMoveToPrevComment);

			ToolStripCommands.AddInfo(CommandButton.MoveNextComment, Strings.ToolStrips.Review.MoveNextComment,
				Strings.ToolStrips.Review.MoveNextComment, "comment_next_16x16",
				null, MoveToNextComment, CanMoveToNextComment);

			// Show Comments is a toggle whose pressed state mirrors editor.EnableComments.
			ToolStripCommands.AddInfo(CommandButton.ShowComments, Strings.ToolStrips.Review.ShowComments,
				Strings.ToolStrips.Review.ShowCommentsToolTip, "comments_show_16x16",
				IsCommentsEnabled, SwitchCommentsState, CanSwitchComments);
		}

		#endregion

		#region Public static methods

		/// <summary>
		/// Copies caption, image and tooltip from the registered record onto a ToolStripButton; an
		/// unregistered CommandButton throws NotImplementedException with the enum name.
		/// </summary>
		internal static void UpdateButton(ToolStripButton button, CommandButton commandButton)
		{
			CommandButtonInfo info = (CommandButtonInfo)ToolStripCommands.buttonInfo[commandButton];
			if (info == null)
			{
				throw new NotImplementedException(commandButton.ToString());
			}

			// Images are drawn at native size and centred; an empty image key clears any image the
			// button already had.
			if (info.ImageKey != "")
			{
				button.ImageScaling = ToolStripItemImageScaling.None;
				button.ImageAlign = ContentAlignment.MiddleCenter;
				button.Image = (Image)ToolStripCommands.GetImageForName(info.ImageKey);
			}
			else
			{
				button.Image = null;
			}

			button.Text = info.Text;
			// The tooltip gets the shortcut appended in parentheses when ShortcutRegistry has one,
			// e.g. description "Cut" with shortcut "Ctrl+X" gives "Cut (Ctrl+X)"; a null or empty
			// shortcut leaves the description alone.
			string shortCut = ShortcutRegistry.GetShortcutText(commandButton);
			string tip;
			if (string.IsNullOrEmpty(shortCut))
			{
				tip = info.Description;
			}
			else
			{
				tip = String.Format("{0} ({1})", info.Description, shortCut);
			}
			button.ToolTipText = tip;
		}

		/// <summary>
		/// Pressed state for a button: false with no editor or no ActiveQuery; an unregistered
		/// value throws NotSupportedException.
		/// </summary>
		internal static bool IsActive(NormeRel editor, CommandButton button)
		{
			if (editor == null)
			{
				return false;
			}

			CommandButtonInfo info = (CommandButtonInfo)ToolStripCommands.buttonInfo[button];
			if (info == null)
			{
				throw new NotSupportedException("This command is not supported");
			}

			if (info.ActiveQuery == null)
			{
				return false;
			}

			return info.ActiveQuery(editor);
		}

		/// <summary>
		/// Enabled state: false with no editor, true when no EnabledQuery was registered, and
		/// otherwise whatever the query returns.
		/// </summary>
		internal static bool IsEnabled(NormeRel editor, CommandButton button)
		{
			if (editor == null)
			{
				return false;
			}

			CommandButtonInfo info = (CommandButtonInfo)ToolStripCommands.buttonInfo[button];
			if (info == null)
			{
				throw new NotSupportedException("This command is not supported");
			}

			if (info.EnabledQuery == null)
			{
				return true;
			}

			return info.EnabledQuery(editor);
		}

		/// <summary>
		/// Runs the command for a button with the given pressed state; with no editor or no handler
		/// it returns silently, and an unregistered value throws NotSupportedException.
		/// </summary>
		internal static void ExecuteCommand(NormeRel editor, bool isDown, CommandButton button)
		{
			if (editor == null)
			{
				return;
			}

			CommandButtonInfo info = (CommandButtonInfo)ToolStripCommands.buttonInfo[button];
			if (info == null)
			{
				throw new NotSupportedException("This command is not supported");
			}

			if (info.ExecuteHandler == null)
			{
				return;
			}

			info.ExecuteHandler(editor, isDown);
		}

		#endregion

		#region Private static methods

		/// <summary>
		/// ResourceManager.GetObject returns null for an unknown name, so the button then gets no
		/// image; a resource that is not a Bitmap makes the cast throw.
		/// </summary>
		private static Bitmap GetImageForName(string imageName)
		{
			return (Bitmap)Resources.Resources.ResourceManager.GetObject(imageName);
		}

		/// <summary>
		/// Six-delegate-argument overload that also stores the enabled query.
		/// </summary>
		private static void AddInfo(CommandButton button, string text,
			string tooltipText, string imageName,
			EditorStateQuery isDownHandler, EditorCommand executeHandler, EditorStateQuery canExecuteHandler)
		{
			ToolStripCommands.buttonInfo.Add(button, new CommandButtonInfo(text,
				tooltipText, imageName, isDownHandler, executeHandler, canExecuteHandler));
		}

		/// <summary>
		/// Registers a command with no enabled query, i.e. always enabled.
		/// </summary>
		private static void AddInfo(CommandButton button, string text, string tooltipText,
			string imageName, EditorStateQuery isDownHandler, EditorCommand executeHandler)
		{
			ToolStripCommands.buttonInfo.Add(button, new CommandButtonInfo(text,
				tooltipText, imageName, isDownHandler, executeHandler));
		}

		#region Applicator Methods

		/// <summary>
		/// Counts either strong or b as bold, so text bolded by either tag shows the button
		/// pressed.
		/// </summary>
		private static bool IsBoldApplied(NormeRel editor)
		{
			return IsTagApplied(editor, "strong") || IsTagApplied(editor, "b");
		}

		/// <summary>
		/// Applying adds only strong; removing strips both strong and b inside one transaction. Any
		/// exception rolls the transaction back and is not rethrown.
		/// </summary>
		private static void ApplyBold(NormeRel editor, bool isBold)
		{
			if (isBold)
			{
				ApplyTag(editor, "strong", true);
			}
			else
			{
				editor.BeginTransaction(Internal.StringResources.sTransactionApplyStyle);
				try
				{
					ApplyTag(editor, "strong", false);
					ApplyTag(editor, "b", false);

					editor.CommitTransaction();
				}
				catch
				{
					editor.RollbackTransaction();
				}
			}
		}

		/// <summary>
		/// Counts either em or i as italic, mirroring the bold check.
		/// </summary>
		private static bool IsItalicApplied(NormeRel editor)
		{
			return IsTagApplied(editor, "em") || IsTagApplied(editor, "i");
		}

		/// <summary>
		/// Same scheme as ApplyBold: apply adds em, remove strips both em and i in one transaction
		/// with rollback on failure.
		/// </summary>
		private static void ApplyItalic(NormeRel editor, bool isItalic)
		{
			if (isItalic)
			{
				ApplyTag(editor, "em", true);
			}
			else
			{
				editor.BeginTransaction(Internal.StringResources.sTransactionRemoveStyle);
				try
				{
					ApplyTag(editor, "em", false);
					ApplyTag(editor, "i", false);

					editor.CommitTransaction();
				}
				catch
				{
					editor.RollbackTransaction();
				}
			}
		}

		/// <summary>
		/// Underline may come from the CSS text-decoration value or from a u tag; either shows the
		/// button pressed.
		/// </summary>
		private static bool IsUnderlineApplied(NormeRel editor)
		{
			return IsInlineOrBlockStyleApplied(editor, "underline") || IsTagApplied(editor, "u");
		}

		/// <summary>
		/// Applying only adds "underline" to text-decoration; removing also strips u tags so both
		/// forms recognised by IsUnderlineApplied are cleared.
		/// </summary>
		private static void ApplyUnderline(NormeRel editor, bool isUnderline)
		{
			editor.BeginTransaction(isUnderline ? Internal.StringResources.sTransactionApplyStyle : Internal.StringResources.sTransactionRemoveStyle);
			try
			{
				if (isUnderline)
				{
					ApplyInlineOrBlockStyle(editor, "underline", true);
				}
				else
				{
					ApplyInlineOrBlockStyle(editor, "underline", false);
					ApplyTag(editor, "u", false);
				}

				editor.CommitTransaction();
			}
			catch
			{
				editor.RollbackTransaction();
			}
		}

		/// <summary>
		/// Strikethrough is recognised as "line-through" in text-decoration or as a strike tag.
		/// </summary>
		private static bool IsStrikethroughApplied(NormeRel editor)
		{
			return IsInlineOrBlockStyleApplied(editor, "line-through") || IsTagApplied(editor, "strike");
		}

		/// <summary>
		/// Mirrors ApplyUnderline with "line-through" and the strike tag.
		/// </summary>
		private static void ApplyStrikethrough(NormeRel editor, bool isStrikethrough)
		{
			editor.BeginTransaction(isStrikethrough ? Internal.StringResources.sTransactionApplyStyle : Internal.StringResources.sTransactionRemoveStyle);
			try
			{
				if (isStrikethrough)
				{
					ApplyInlineOrBlockStyle(editor, "line-through", true);
				}
				else
				{
					ApplyInlineOrBlockStyle(editor, "line-through", false);
					ApplyTag(editor, "strike", false);
				}

				editor.CommitTransaction();
			}
			catch
			{
				editor.RollbackTransaction();
			}
		}

		/// <summary>
		/// Ignores isDown; the selection's ClearFormatting does the work and Design mode is
		/// enforced only by the enabled query.
		/// </summary>
		private static void ApplyClearFormatting(NormeRel editor, bool isDown)
		{
			editor.Selection.ClearFormatting();
		}

		private static bool IsSubscriptApplied(NormeRel editor)
		{
			return IsTagApplied(editor, "sub");
		}

		/// <summary>
		/// Applying subscript first removes sup so the two are not combined; releasing the button
		/// removes only sub.
		/// </summary>
		private static void ApplySubscript(NormeRel editor, bool isSubscript)
		{
			ApplyTag(editor, "sub", "sup", isSubscript);
		}

		private static bool IsSuperscriptApplied(NormeRel editor)
		{
			return IsTagApplied(editor, "sup");
		}

		/// <summary>
		/// Symmetric to ApplySubscript with the tag roles swapped.
		/// </summary>
		private static void ApplySuperscript(NormeRel editor, bool isSuperscript)
		{
			ApplyTag(editor, "sup", "sub", isSuperscript);
		}

		/// <summary>
		/// Each alignment button passes its CSS text-align keyword to the shared helpers.
		/// </summary>
		private static bool IsAlignedLeftApplied(NormeRel editor)
		{
			return IsTextAlignStyleApplied(editor, "left");
		}

		private static void ApplyAlignLeft(NormeRel editor, bool isLeft)
		{
			ApplyTextAlignStyle(editor, "left", isLeft);
		}

		private static bool IsAlignedCenterApplied(NormeRel editor)
		{
			return IsTextAlignStyleApplied(editor, "center");
		}

		private static void ApplyAlignCenter(NormeRel editor, bool isCenter)
		{
			ApplyTextAlignStyle(editor, "center", isCenter);
		}

		private static bool IsAlignedRightApplied(NormeRel editor)
		{
			return IsTextAlignStyleApplied(editor, "right");
		}

		private static void ApplyAlignRight(NormeRel editor, bool isRight)
		{
			ApplyTextAlignStyle(editor, "right", isRight);
		}

		private static bool IsAlignedJustifyApplied(NormeRel editor)
		{
			return IsTextAlignStyleApplied(editor, "justify");
		}

		private static void ApplyAlignJustify(NormeRel editor, bool isJustify)
		{
			ApplyTextAlignStyle(editor, "justify", isJustify);
		}

		private static bool IsBigFontApplied(NormeRel editor)
		{
			return IsTagApplied(editor, "big");
		}

		private static void ApplyBigFont(NormeRel editor, bool isBig)
		{
			ApplyTag(editor, "big", "small", isBig);
		}

		private static bool IsSmallFontApplied(NormeRel editor)
		{
			return IsTagApplied(editor, "small");
		}

		private static void ApplySmallFont(NormeRel editor, bool isSmall)
		{
			ApplyTag(editor, "small", "big", isSmall);
		}

		/// <summary>
		/// Also serves as the enabled query for formatting, list and comment buttons.
		/// </summary>
		private static bool IsInDesignMode(NormeRel editor)
		{
			return editor.Mode == EditorMode.Design;
		}

		/// <summary>
		/// Acts only on press; releasing an already pressed mode button leaves the mode unchanged.
		/// </summary>
		private static void SwitchToDesignMode(NormeRel editor, bool isInDesignMode)
		{
			if (isInDesignMode)
			{
				editor.Mode = EditorMode.Design;
			}
		}

		private static bool IsInSourceMode(NormeRel editor)
		{
			return editor.Mode == EditorMode.Source;
		}

		/// <summary>
		/// Besides switching mode, this gives the editor input focus.
		/// </summary>
		private static void SwitchToSourceMode(NormeRel editor, bool isInSourceMode)
		{
			if (isInSourceMode)
			{
				editor.Mode = EditorMode.Source;
				editor.Focus();
			}
		}

		private static bool IsInPreviewMode(NormeRel editor)
		{
			return editor.Mode == EditorMode.Preview;
		}

		private static void SwitchToPreviewMode(NormeRel editor, bool isInPreview)
		{
			if (isInPreview)
			{
				editor.Mode = EditorMode.Preview;
			}
		}

		private static void ApplyNewCommand(NormeRel editor, bool isDown)
		{
			editor.NewDocument();
		}

		/// <summary>
		/// Saves under the file name stored for this editor, or passes null when currentFilenames
		/// has no entry for it.
		/// </summary>
		private static void ApplyFileSave(NormeRel editor, bool isDown)
		{
			editor.SaveDocument((string)currentFilenames[editor]);
		}

		private static void ApplyFilePrint(NormeRel editor, bool down)
		{
			editor.PrintPreview();
		}

		/// <summary>
		/// Asks to save only when the document is dirty; returns false only if the user picks
		/// Cancel, and true after Yes (which saves first), No, or when nothing changed.
		/// </summary>
		private static bool ApplyFileClose(NormeRel editor)
		{
			if (editor.IsDirty)
			{
				switch (editor.ShowMessageBox(Internal.StringResources.sPrompsToSaveChanges, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question))
				{
					case DialogResult.Yes:
						ApplyFileSave(editor, true);
						break;
					case DialogResult.No:
						break;
					case DialogResult.Cancel:
						return false;
				}
			}
			return true;
		}

		private static void ApplyOpenCommand(NormeRel editor, bool isDown)
		{
			editor.OpenDocument();
		}

		private static void ApplyCutCommand(NormeRel editor, bool isDown)
		{
			editor.Cut();
		}

		private static bool CanApplyCutCommand(NormeRel editor)
		{
			return editor.CanCut;
		}

		private static void ApplyCopyCommand(NormeRel editor, bool isDown)
		{
			editor.Copy();
		}

		private static bool CanApplyCopyCommand(NormeRel editor)
		{
			return editor.CanCopy;
		}

		private static void ApplyPasteCommand(NormeRel editor, bool isDown)
		{
			editor.Paste();
		}

		private static bool CanApplyPasteCommand(NormeRel editor)
		{
			return editor.CanPaste;
		}

		private static void ApplyUndoCommand(NormeRel editor, bool isDown)
		{
			editor.Undo();
		}

		private static bool CanApplyUndoCommand(NormeRel editor)
		{
			return editor.CanUndo();
		}

		private static void ApplyRedoCommand(NormeRel editor, bool isDown)
		{
			editor.Redo();
		}

		private static bool CanApplyRedoCommand(NormeRel editor)
		{
			return editor.CanRedo();
		}

		private static void ApplySelectAllCommand(NormeRel editor, bool isDown)
		{
			editor.SelectAll();
		}

		private static void ApplyFindCommand(NormeRel editor, bool isDown)
		{
			editor.ShowDialog(DialogType.Find);
		}

		private static void ApplyReplaceCommand(NormeRel editor, bool isDown)
		{
			editor.ShowDialog(DialogType.Replace);
		}

		private static void ApplyImageCommand(NormeRel editor, bool isDown)
		{
			editor.ShowDialog(DialogType.Image);
		}

		private static bool CanApplyImageDialog(NormeRel editor)
		{
			return editor.CanShowDialog(DialogType.Image);
		}

		private static void ApplyBookmarkCommand(NormeRel editor, bool isDown)
		{
			editor.ShowDialog(DialogType.Bookmark);
		}

		private static bool CanApplyBookmarkDialog(NormeRel editor)
		{
			return editor.CanShowDialog(DialogType.Bookmark);
		}

		private static void ApplyHyperlinkCommand(NormeRel editor, bool isDown)
		{
			editor.ShowDialog(DialogType.Hyperlink);
		}

		private static bool CanApplyFindAndReplaceCommand(NormeRel editor)
		{
			return editor.CanShowDialog(DialogType.Find);
		}

		private static bool CanApplyReplaceCommand(NormeRel editor)
		{
			return editor.CanShowDialog(DialogType.Replace);
		}

		private static bool CanApplyHyperlinkCommand(NormeRel editor)
		{
			return editor.CanShowDialog(DialogType.Hyperlink);
		}

		private static void ApplyFlashMovieCommand(NormeRel editor, bool isDown)
		{
			editor.ShowDialog(DialogType.FlashMovie);
		}

		private static bool CanApplyFlashMovieCommand(NormeRel editor)
		{
			return editor.CanShowDialog(DialogType.FlashMovie);
		}

		private static void ApplyTableCommand(NormeRel editor, bool isDown)
		{
			editor.ShowDialog(DialogType.NewTable);
		}

		private static bool CanApplyTableCommand(NormeRel editor)
		{
			return editor.CanShowDialog(DialogType.NewTable);
		}

		/// <summary>
		/// Execute only guards against a missing table; the Design-mode requirement lives in the
		/// matching Can method.
		/// </summary>
		private static void InsertRowAbove(NormeRel editor, bool isDown)
		{
			if (editor.Selection.Table != null)
			{
				editor.Selection.Table.Execute(Table.Action.InsertRowAbove);
			}
		}

		/// <summary>
		/// Disabled outside Design mode or when the selection is not in a table; otherwise the
		/// table decides whether the action is possible. The other table Can methods below follow
		/// this pattern.
		/// </summary>
		private static bool CanInsertRowAbove(NormeRel editor)
		{
			if (editor.Selection.Table == null || editor.Mode != EditorMode.Design)
			{
				return false;
			}

			return editor.Selection.Table.CanExecute(Table.Action.InsertRowAbove);
		}

		private static void InsertRowBelow(NormeRel editor, bool isDown)
		{
			if (editor.Selection.Table != null)
			{
				editor.Selection.Table.Execute(Table.Action.InsertRowBelow);
			}
		}

		private static bool CanInsertRowBelow(NormeRel editor)
		{
			if (editor.Selection.Table == null || editor.Mode != EditorMode.Design)
			{
				return false;
			}

			return editor.Selection.Table.CanExecute(Table.Action.InsertRowBelow);
		}

		private static void InsertColumnLeft(NormeRel editor, bool isDown)
		{
			if (editor.Selection.Table != null)
			{
				editor.Selection.Table.Execute(Table.Action.InsertColumnBefore);
			}
		}

		private static bool CanInsertColumnLeft(NormeRel editor)
		{
			if (editor.Selection.Table == null || editor.Mode != EditorMode.Design)
			{
				return false;
			}

			return editor.Selection.Table.CanExecute(Table.Action.InsertColumnBefore);
		}

		private static void InsertColumnRight(NormeRel editor, bool isDown)
		{
			if (editor.Selection.Table != null)
			{
				editor.Selection.Table.Execute(Table.Action.InsertColumnAfter);
			}
		}

		private static bool CanInsertColumnRight(NormeRel editor)
		{
			if (editor.Selection.Table == null || editor.Mode != EditorMode.Design)
			{
				return false;
			}

			return editor.Selection.Table.CanExecute(Table.Action.InsertColumnAfter);
		}

		/// <summary>
		/// Same guard as the insert checks, but asks the table whether it can show its properties
		/// dialog.
		/// </summary>
		private static bool CanShowTablePropertiesDialog(NormeRel editor)
		{
			if (editor.Selection.Table == null || editor.Mode != EditorMode.Design)
			{
				return false;
			}

			return editor.Selection.Table.CanShowDialog(Table.DialogType.Table);
		}

		private static void ShowTablePropertiesDialog(NormeRel editor, bool isDown)
		{
			if (editor.Selection.Table != null)
			{
				editor.Selection.Table.ShowDialog(Table.DialogType.Table);
			}
		}

		private static bool CanShowTableRowDialog(NormeRel editor)
		{
			if (editor.Selection.Table == null || editor.Mode != EditorMode.Design)
			{
				return false;
			}

			return editor.Selection.Table.CanShowDialog(Table.DialogType.Row);
		}

		private static void ShowTableRowDialog(NormeRel editor, bool isDown)
		{
			if (editor.Selection.Table != null)
			{
				editor.Selection.Table.ShowDialog(Table.DialogType.Row);
			}
		}

		private static bool CanShowTableColumnDialog(NormeRel editor)
		{
			if (editor.Selection.Table == null || editor.Mode != EditorMode.Design)
			{
				return false;
			}

			return editor.Selection.Table.CanShowDialog(Table.DialogType.Column);
		}

		private static void ShowTableColumnDialog(NormeRel editor, bool isDown)
		{
			if (editor.Selection.Table != null)
			{
				editor.Selection.Table.ShowDialog(Table.DialogType.Column);
			}
		}

		private static bool CanShowTableCellDialog(NormeRel editor)
		{
			if (editor.Selection.Table == null || editor.Mode != EditorMode.Design)
			{
				return false;
			}

			return editor.Selection.Table.CanShowDialog(Table.DialogType.Cell);
		}

		private static void ShowTableCellDialog(NormeRel editor, bool isDown)
		{
			if (editor.Selection.Table != null)
			{
				editor.Selection.Table.ShowDialog(Table.DialogType.Cell);
			}
		}

		/// <summary>
		/// Deletion enablement uses the same guard and asks Table.CanExecute for the delete action.
		/// </summary>
		private static bool CanDeleteTable(NormeRel editor)
		{
			if (editor.Selection.Table == null || editor.Mode != EditorMode.Design)
			{
				return false;
			}

			return editor.Selection.Table.CanExecute(Table.Action.DeleteTable);
		}

		private static void DeleteTable(NormeRel editor, bool isDown)
		{
			if (editor.Selection.Table != null)
			{
				editor.Selection.Table.Execute(Table.Action.DeleteTable);
			}
		}

		private static bool CanDeleteRow(NormeRel editor)
		{
			if (editor.Selection.Table == null || editor.Mode != EditorMode.Design)
			{
				return false;
			}

			return editor.Selection.Table.CanExecute(Table.Action.DeleteRows);
		}

		private static void DeleteRow(NormeRel editor, bool isDown)
		{
			if (editor.Selection.Table != null)
			{
				editor.Selection.Table.Execute(Table.Action.DeleteRows);
			}
		}

		private static bool CanDeleteColumn(NormeRel editor)
		{
			if (editor.Selection.Table == null || editor.Mode != EditorMode.Design)
			{
				return false;
			}

			return editor.Selection.Table.CanExecute(Table.Action.DeleteColumns);
		}

		private static void DeleteColumn(NormeRel editor, bool isDown)
		{
			if (editor.Selection.Table != null)
			{
				editor.Selection.Table.Execute(Table.Action.DeleteColumns);
			}
		}

		/// <summary>
		/// Checks the mode first, so Selection.List is read only in Design mode.
		/// </summary>
		private static bool IsBulletedList(NormeRel editor)
		{
			return editor.Mode == EditorMode.Design && editor.Selection.List.Type == List.ListType.Bulleted;
		}

		/// <summary>
		/// Pressing sets a bulleted list; releasing sets ListType.None, removing the list.
		/// </summary>
		private static void ApplyBulletedList(NormeRel editor, bool isDown)
		{
			editor.Selection.List.Type = isDown ? List.ListType.Bulleted : List.ListType.None;
		}

		private static bool CanApplyList(NormeRel editor)
		{
			return IsInDesignMode(editor);
		}

		private static bool IsNumberedList(NormeRel editor)
		{
			return editor.Mode == EditorMode.Design && editor.Selection.List.Type == List.ListType.Numbered;
		}

		/// <summary>
		/// Pressing sets a numbered list; releasing removes it, as for bullets.
		/// </summary>
		private static void ApplyNumberedList(NormeRel editor, bool isDown)
		{
			editor.Selection.List.Type = isDown ? List.ListType.Numbered : List.ListType.None;
		}

		private static bool IsBlock(NormeRel editor)
		{
			return IsInDesignMode(editor);
		}

		/// <summary>
		/// Non-list indent: wraps the selection in a blockquote through the selection's formatting
		/// call.
		/// </summary>
		private static void CreateBlock(NormeRel editor)
		{
			editor.Selection.ApplyFormatting("blockquote", null, new Range.ApplyBlockquoteTag());
		}

		/// <summary>
		/// Non-list outdent: removes blockquote formatting from the selection.
		/// </summary>
		private static void RemoveBlock(NormeRel editor)
		{
			editor.Selection.RemoveFormatting("blockquote", new Range.RemoveBlockquoteTag());
		}

		/// <summary>
		/// True when both selection ends lie in list items of the same list. Each end walks up to
		/// its nearest li (itself included); if either has none the result is false.
		/// </summary>
		private static bool IsListAppliedForSelection(NormeRel editor)
		{
			bool result = false;

			XmlNode start = editor.Selection.Start.Node;
			XmlNode end = editor.Selection.End.Node;

			while (start != null)
			{
				if (string.Equals(start.Name, "li"))
				{
					break;
				}
				start = start.ParentNode;
			}

			while (end != null)
			{
				if (string.Equals(end.Name, "li"))
				{
					break;
				}
				end = end.ParentNode;
			}

			if (start != null && end != null)
			{
				// Both ends in one li counts as a list. Otherwise the deepest shared ancestor is
				// found; if one li contains the other it is the shared ancestor, so the check
				// moves one level up to its enclosing list. Example: two sibling li under ul share
				// ul, giving true; two li in separate lists under a div share the div, giving
				// false.
				if (start == end)
				{
					result = true;
				}
				else
				{
					XmlNode commonParent = GetCommonParent(start, end);
					if ((start == commonParent) || (end == commonParent))
					{
						commonParent = commonParent.ParentNode;
					}
					result = (commonParent != null
						&& (string.Equals(commonParent.Name, "ol") || string.Equals(commonParent.Name, "ul")));
				}
			}

			return result;
		}

		/// <summary>
		/// Returns the deepest ancestor shared by both nodes, counting each node as its own
		/// ancestor; a null argument returns the other node and equal nodes return that node.
		/// </summary>
		private static XmlNode GetCommonParent(XmlNode node1, XmlNode node2)
		{
			if (node1 == null)
			{
				return node2;
			}

			if (node2 == null)
			{
				return node1;
			}

			XmlNode commonParent = null;

			if (node1 != node2)
			{
				// Paths stop below the document element, so it is never returned; nodes whose only
				// shared ancestor is the document element yield null.
				XmlNode documentRoot = node1.OwnerDocument.DocumentElement;
				XmlNode parentNode = null;

				List<XmlNode> parentNodes1 = new List<XmlNode>();
				parentNode = node1;
				while (parentNode != null && parentNode != documentRoot)
				{
					// Inserting at index 0 orders each path from the top down, e.g. A, B, C for
					// node C under B under A.
					parentNodes1.Insert(0, parentNode);
					parentNode = parentNode.ParentNode;
				}

				List<XmlNode> parentNodes2 = new List<XmlNode>();
				parentNode = node2;
				while (parentNode != null && parentNode != documentRoot)
				{
					parentNodes2.Insert(0, parentNode);
					parentNode = parentNode.ParentNode;
				}

				// Compares the two paths position by position up to the shorter length and keeps
				// the last match. Example: paths A,B,C and A,B,D give B.
				int uncommonIndex = Math.Min(parentNodes1.Count, parentNodes2.Count);
				for (int i = 0; i < uncommonIndex; i++)
				{
					if (parentNodes1[i] != parentNodes2[i])
					{
						break;
					}
					commonParent = parentNodes1[i];
				}
			}
			else
			{
				commonParent = node1;
			}

			return commonParent;
		}

		/// <summary>
		/// Inside a list this raises the list level; otherwise it indents by wrapping the selection
		/// in a blockquote.
		/// </summary>
		private static void ApplyIncreaseIndentCommand(NormeRel editor, bool isDown)
		{
			if (IsListAppliedForSelection(editor))
			{
				editor.Selection.List.Execute(List.Action.IncreaseLevel);
			}
			else
			{
				CreateBlock(editor);
			}
		}

		/// <summary>
		/// Because &amp;&amp; binds tighter than ||, this is always true in Source mode; in Design
		/// mode it is true unless the selection is in a list that cannot go up a level; in Preview
		/// mode it is false.
		/// </summary>
		private static bool CanIncreaseIndent(NormeRel editor)
		{
			return IsInSourceMode(editor) || IsInDesignMode(editor)
				&& (!IsListAppliedForSelection(editor) || editor.Selection.List.CanExecute(List.Action.IncreaseLevel));
		}

		/// <summary>
		/// Inside a list this lowers the list level; otherwise it removes blockquote formatting.
		/// </summary>
		private static void ApplyDecreaseIndentCommand(NormeRel editor, bool isDown)
		{
			if (IsListAppliedForSelection(editor))
			{
				editor.Selection.List.Execute(List.Action.DecreaseLevel);
			}
			else
			{
				RemoveBlock(editor);
			}
		}

		/// <summary>
		/// Same precedence as CanIncreaseIndent, checked against DecreaseLevel.
		/// </summary>
		private static bool CanDecreaseIndent(NormeRel editor)
		{
			return IsInSourceMode(editor) || IsInDesignMode(editor)
				&& (!IsListAppliedForSelection(editor) || editor.Selection.List.CanExecute(List.Action.DecreaseLevel));
		}

		#endregion

		#region Helper Methods

		/// <summary>
		/// Outside Design mode every tag reports as not applied, so formatting toggles show as
		/// released.
		/// </summary>
		private static bool IsTagApplied(NormeRel editor, string tagName)
		{
			if (editor.Mode != EditorMode.Design)
			{
				return false;
			}

			return editor.Selection.IsTagApplied(tagName);
		}

		/// <summary>
		/// Adds or removes a single tag on the selection; does nothing outside Design mode.
		/// </summary>
		private static void ApplyTag(NormeRel editor, string tagName, bool isApplied)
		{
			if (editor.Mode != EditorMode.Design)
			{
				return;
			}

			if (isApplied)
			{
				editor.Selection.ApplyTag(tagName);
			}
			else
			{
				editor.Selection.RemoveTag(tagName);
			}
		}

		/// <summary>
		/// Applying removes the opposite tag and then adds the requested one inside one
		/// transaction, rolling back and not rethrowing on failure; removal only strips the
		/// requested tag, with no transaction.
		/// </summary>
		private static void ApplyTag(NormeRel editor, string tagName, string oppositeName, bool isApplied)
		{
			if (editor.Mode != EditorMode.Design)
			{
				return;
			}

			if (isApplied)
			{
				editor.BeginTransaction(Internal.StringResources.sTransactionApplyStyle);
				try
				{
					editor.Selection.RemoveTag(oppositeName);
					editor.Selection.ApplyTag(tagName);
					editor.CommitTransaction();
				}
				catch
				{
					editor.RollbackTransaction();
				}
			}
			else
			{
				editor.Selection.RemoveTag(tagName);
			}
		}

		/// <summary>
		/// Case-sensitive comparison of the selection's text-align value with the keyword; a null
		/// value compares unequal, so no button shows pressed.
		/// </summary>
		private static bool IsTextAlignStyleApplied(NormeRel editor, string textAlign)
		{
			if (editor.Mode != EditorMode.Design)
			{
				return false;
			}

			return string.Compare(editor.Selection.GetStyleValue("text-align"), textAlign) == 0;
		}

		/// <summary>
		/// Applies text-align as a paragraph style. Releasing any alignment button removes
		/// text-align entirely, not just the released keyword.
		/// </summary>
		private static void ApplyTextAlignStyle(NormeRel editor, string textAlign, bool isApplied)
		{
			if (editor.Mode != EditorMode.Design)
			{
				return;
			}

			if (isApplied)
			{
				editor.Selection.ApplyStyle("text-align", textAlign, C1StyleType.Paragraph);
			}
			else
			{
				editor.Selection.RemoveStyle("text-align", null);
			}
		}

		/// <summary>
		/// Case-insensitive substring test on text-decoration. Example: a value of "underline
		/// line-through" reports both underline and strikethrough as applied.
		/// </summary>
		private static bool IsInlineOrBlockStyleApplied(NormeRel editor, string style)
		{
			if (editor.Mode != EditorMode.Design)
			{
				return false;
			}

			bool containsStyle = false;
			if (editor.Selection.IsStyleApplied("text-decoration"))
			{
				containsStyle = (editor.Selection.GetStyleValue("text-decoration") ?? "").ToLowerInvariant().Contains(style.ToLowerInvariant());
			}

			return containsStyle;
		}

		/// <summary>
		/// Edits the space-separated text-decoration value rather than replacing it, so underline
		/// and strikethrough can coexist.
		/// </summary>
		private static void ApplyInlineOrBlockStyle(NormeRel editor, string style, bool isApplied)
		{
			if (editor.Mode != EditorMode.Design)
			{
				return;
			}

			string textDecoration = editor.Selection.GetStyleValue("text-decoration") ?? "";
			string newTextDecoration = textDecoration;

			if (isApplied)
			{
				Internal.Common.AddValueToProperty(ref newTextDecoration, style);
			}
			else
			{
				Internal.Common.RemoveValueFromProperty(ref newTextDecoration, style);
			}

			// The style is rewritten only when the value changed: the old value is removed and the
			// new one applied as a character style. If the new value is empty, the property is
			// only removed.
			if (newTextDecoration != textDecoration)
			{
				editor.Selection.RemoveStyle("text-decoration", null);

				if (!string.IsNullOrEmpty(newTextDecoration))
				{
					editor.Selection.ApplyStyle("text-decoration", newTextDecoration, C1StyleType.Character);
				}
			}
		}

		#region Comment

		/// <summary>
		/// Comment actions check only that a selection exists; Design mode is enforced by the Can
		/// methods.
		/// </summary>
		private static void AddComment(NormeRel editor, bool isDown)
		{
			if (editor.Selection != null)
			{
				editor.Selection.Comments.Execute(Comments.Action.Add);
			}
		}

		/// <summary>
		/// Requires Design mode and a selection, then lets the Comments object decide; the
		/// short-circuit keeps Comments from being read when Selection is null.
		/// </summary>
		private static bool CanAddComment(NormeRel editor)
		{
			return IsInDesignMode(editor)
				&& editor.Selection != null
				&& editor.Selection.Comments.CanExecute(Comments.Action.Add);
		}

		private static void ReplyToComment(NormeRel editor, bool isDown)
		{
			if (editor.Selection != null)
			{
				editor.Selection.Comments.Execute(Comments.Action.Reply);
			}
		}

		private static bool CanReplyToComment(NormeRel editor)
		{
			return IsInDesignMode(editor)
				&& editor.Selection != null
				&& editor.Selection.Comments.CanExecute(Comments.Action.Reply);
		}

		private static void DeleteComment(NormeRel editor, bool isDown)
		{
			if (editor.Selection != null)
			{
				editor.Selection.Comments.Execute(Comments.Action.Delete);
			}
		}

		private static bool CanDeleteComment(NormeRel editor)
		{
			return IsInDesignMode(editor)
				&& editor.Selection != null
				&& editor.Selection.Comments.CanExecute(Comments.Action.Delete);
		}

		private static void DeleteAllComments(NormeRel editor, bool isDown)
		{
			if (editor.Selection != null)
			{
				editor.Selection.Comments.Execute(Comments.Action.DeleteAll);
			}
		}

		private static bool CanDeleteAllComments(NormeRel editor)
		{
			return IsInDesignMode(editor)
				&& editor.Selection != null
				&& editor.Selection.Comments.CanExecute(Comments.Action.DeleteAll);
		}

		private static void MoveToPrevComment(NormeRel editor, bool isDown)
		{
			if (editor.Selection != null)
			{
				editor.Selection.Comments.Execute(Comments.Action.MovePrevious);
			}
		}

		private static bool CanMoveToPrevComment(NormeRel editor)
		{
			return IsInDesignMode(editor)
				&& editor.Selection != null
				&& editor.Selection.Comments.CanExecute(Comments.Action.MovePrevious);
		}

		private static void MoveToNextComment(NormeRel editor, bool isDown)
		{
			if (editor.Selection != null)
			{
				editor.Selection.Comments.Execute(Comments.Action.MoveNext);
			}
		}

		private static bool CanMoveToNextComment(NormeRel editor)
		{
			return IsInDesignMode(editor)
				&& editor.Selection != null
				&& editor.Selection.Comments.CanExecute(Comments.Action.MoveNext);
		}

		/// <summary>
		/// False without a selection even if comments are enabled on the editor.
		/// </summary>
		private static bool IsCommentsEnabled(NormeRel editor)
		{
			return editor.Selection != null && editor.EnableComments;
		}

		/// <summary>
		/// Sets EnableComments from the pressed state: pressed turns comments on, released turns
		/// them off, and nothing happens without a selection.
		/// </summary>
		private static void SwitchCommentsState(NormeRel editor, bool isDown)
		{
			if (editor.Selection != null)
			{
				editor.EnableComments = isDown;
			}
		}

		/// <summary>
		/// Show Comments can be toggled only in Design mode, although its pressed state is read in
		/// every mode.
		/// </summary>
		private static bool CanSwitchComments(NormeRel editor)
		{
			return IsInDesignMode(editor);
		}

		#endregion

		#endregion

		#endregion

		#endregion

		#endregion
	}
}
