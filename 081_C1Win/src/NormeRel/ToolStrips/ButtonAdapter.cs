#region --- Using directives ---
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using C1.Win.NormeRel.Internal;
using C1.Win.NormeRel.Resources;
#endregion

namespace C1.Win.NormeRel.ToolStrips
{
	/// <summary>
	/// Provides methods to get and set button states for NormeRel commands.
	/// </summary>
	[ToolboxItem(false)]
	static class ButtonAdapter
	{
		private const string c_FileFilter = "XHtml files (*.htm;*.html)|*.htm;*.html|All files (*.*)|*.*";
		private const string c_DefaultExt = "*.htm";

		/// <summary>
		/// The single signature shared by every button action. value is the button's checked state
		/// after the click. Push-button actions ignore it.
		/// </summary>
		private delegate void DoBoolCommand(NormeRel editor, bool value);
		/// <summary>
		/// Shared by checked and enabled getters. Each getter reads only the editor passed in.
		/// </summary>
		private delegate bool GetButtonState(NormeRel editor);

		/// <summary>
		/// Immutable description of one button. A null checked getter means the button never shows
		/// as checked. A null enabled getter means it is always enabled. A null action means a
		/// click does nothing.
		/// </summary>
		class ButtonInfo
		{
			readonly string _text;
			readonly string _toolTip;
			readonly string _imageName;
			readonly GetButtonState _getButtonChecked;
			readonly GetButtonState _getButtonEnabled;
			readonly DoBoolCommand _commandAction;

			/// <summary>
			/// This overload leaves the enabled getter null, so the button is always enabled.
			/// </summary>
			public ButtonInfo(string text, string toolTip, string imageName, GetButtonState getButtonChecked, DoBoolCommand commandAction)
			{
				_text = text;
				_toolTip = toolTip;
				_imageName = imageName;
				_getButtonChecked = getButtonChecked;
				_commandAction = commandAction;
			}

			public ButtonInfo(string text, string toolTip, string imageName, GetButtonState getButtonChecked, DoBoolCommand commandAction, GetButtonState getButtonEnabled)
			{
				_text = text;
				_toolTip = toolTip;
				_imageName = imageName;
				_getButtonChecked = getButtonChecked;
				_getButtonEnabled = getButtonEnabled;
				_commandAction = commandAction;
			}

			public string Text
			{
				get { return _text; }
			}

			public string ToolTip
			{
				get { return _toolTip; }
			}

			public string ImageName
			{
				get { return _imageName; }
			}

			public GetButtonState GetButtonChecked
			{
				get { return _getButtonChecked; }
			}

			public GetButtonState GetButtonEnabled
			{
				get { return _getButtonEnabled; }
			}

			public DoBoolCommand CommandAction
			{
				get { return _commandAction; }
			}
		}

		/// <summary>
		/// Holds a ButtonInfo for each command, keyed by CommandButton. Each command may be
		/// registered only once, because Hashtable.Add throws on a duplicate key. A throw inside
		/// the static constructor makes the whole class unusable.
		/// </summary>
		static Hashtable s_buttons;
		/// <summary>
		/// Keyed by editor instance.
		/// </summary>
		static Hashtable s_fileNames;

		static ButtonAdapter()
		{
			s_buttons = new Hashtable();
			s_fileNames = new Hashtable();

			// None has no image, text or delegates. It shows a blank button that is never checked,
			// is always enabled and does nothing when clicked.
			AddButton(CommandButton.None, "", "", "", null, null);
			// Style buttons pass GetDesignMode as their enabled getter, so they can only be used
			// in Design mode.
			AddButton(CommandButton.Bold, Strings.ToolStrips.Style.Bold, Strings.ToolStrips.Style.BoldTooltip, "ToolStrip_Bold", new GetButtonState(GetBold), new DoBoolCommand(SetBold), new GetButtonState(GetDesignMode));
			AddButton(CommandButton.Underline, Strings.ToolStrips.Style.Underline, Strings.ToolStrips.Style.UnderlineTooltip, "ToolStrip_Underline", new GetButtonState(GetUnderline), new DoBoolCommand(SetUnderline), new GetButtonState(GetDesignMode));
			AddButton(CommandButton.Italic, Strings.ToolStrips.Style.Italic, Strings.ToolStrips.Style.ItalicTooltip, "ToolStrip_Italic", new GetButtonState(GetItalic), new DoBoolCommand(SetItalic), new GetButtonState(GetDesignMode));
			AddButton(CommandButton.Strikethrough, Strings.ToolStrips.Style.Strikethrough, Strings.ToolStrips.Style.StrikethroughTooltip, "ToolStrip_Strikethrough", new GetButtonState(GetStrikethrough), new DoBoolCommand(SetStrikethrough), new GetButtonState(GetDesignMode));
			AddButton(CommandButton.ClearFormatting, Strings.ToolStrips.Style.ClearFormatting, Strings.ToolStrips.Style.ClearFormattingTooltip, "ToolStrip_ClearFormatting", null, new DoBoolCommand(ClearFormatting), new GetButtonState(GetDesignMode));
			AddButton(CommandButton.Subscript, Strings.ToolStrips.Style.Subscript, Strings.ToolStrips.Style.SubscriptTooltip, "ToolStrip_Subscript", new GetButtonState(GetSubscript), new DoBoolCommand(SetSubscript), new GetButtonState(GetDesignMode));
			AddButton(CommandButton.Superscript, Strings.ToolStrips.Style.Superscript, Strings.ToolStrips.Style.SuperscriptTooltip, "ToolStrip_Superscript", new GetButtonState(GetSuperscript), new DoBoolCommand(SetSuperscript), new GetButtonState(GetDesignMode));
			AddButton(CommandButton.SmallFont, Strings.ToolStrips.Style.SmallFont, Strings.ToolStrips.Style.SmallFontTooltip, "ToolStrip_SmallFont", new GetButtonState(GetSmallFont), new DoBoolCommand(SetSmallFont), new GetButtonState(GetDesignMode));
			AddButton(CommandButton.BigFont, Strings.ToolStrips.Style.BigFont, Strings.ToolStrips.Style.BigFontTooltip, "ToolStrip_BigFont", new GetButtonState(GetBigFont), new DoBoolCommand(SetBigFont), new GetButtonState(GetDesignMode));
			AddButton(CommandButton.Left, Strings.ToolStrips.Style.AlignLeft, Strings.ToolStrips.Style.AlignLeftTooltip, "ToolStrip_AlignTextLeft", new GetButtonState(GetLeft), new DoBoolCommand(SetLeft), new GetButtonState(GetDesignMode));
			AddButton(CommandButton.Center, Strings.ToolStrips.Style.AlignCenter, Strings.ToolStrips.Style.AlignCenterTooltip, "ToolStrip_AlignTextCenter", new GetButtonState(GetCenter), new DoBoolCommand(SetCenter), new GetButtonState(GetDesignMode));
			AddButton(CommandButton.Right, Strings.ToolStrips.Style.AlignRight, Strings.ToolStrips.Style.AlignRightTooltip, "ToolStrip_AlignTextRight", new GetButtonState(GetRight), new DoBoolCommand(SetRight), new GetButtonState(GetDesignMode));
			AddButton(CommandButton.Justify, Strings.ToolStrips.Style.AlignJustify, Strings.ToolStrips.Style.AlignJustifyTooltip, "ToolStrip_AlignTextJustify", new GetButtonState(GetJustify), new DoBoolCommand(SetJustify), new GetButtonState(GetDesignMode));

			// File buttons use the overload without an enabled getter, so they are always enabled.
			// Without a checked getter they act as plain push buttons.
			AddButton(CommandButton.New, Strings.ToolStrips.Main.NewFile, Strings.ToolStrips.Main.NewFileTooltip, "ToolStrip_New", null, new DoBoolCommand(NewDocument));
			AddButton(CommandButton.Open, Strings.ToolStrips.Main.OpenFile, Strings.ToolStrips.Main.OpenFileTooltip, "ToolStrip_Open", null, new DoBoolCommand(OpenDocument));
			AddButton(CommandButton.Save, Strings.ToolStrips.Main.SaveFile, Strings.ToolStrips.Main.SaveFileTooltip, "ToolStrip_Save", null, new DoBoolCommand(SaveDocument));
			AddButton(CommandButton.Print, Strings.ToolStrips.Main.Print, Strings.ToolStrips.Main.PrintTooltip, "ToolStrip_Print", null, new DoBoolCommand(PrintDocument));
			// Clipboard and undo buttons take their enabled state directly from the editor's Can*
			// members.
			AddButton(CommandButton.Cut, Strings.ToolStrips.Main.Cut, Strings.ToolStrips.Main.CutTooltip, "ToolStrip_Cut", null, new DoBoolCommand(Cut), new GetButtonState(GetCutEnabled));
			AddButton(CommandButton.Copy, Strings.ToolStrips.Main.Copy, Strings.ToolStrips.Main.CopyTooltip, "ToolStrip_Copy", null, new DoBoolCommand(Copy), new GetButtonState(GetCopyEnabled));
			AddButton(CommandButton.Paste, Strings.ToolStrips.Main.Paste, Strings.ToolStrips.Main.PasteTooltip, "ToolStrip_Paste", null, new DoBoolCommand(Paste), new GetButtonState(GetPasteEnabled));
			AddButton(CommandButton.Undo, Strings.ToolStrips.Main.Undo, Strings.ToolStrips.Main.UndoTooltip, "ToolStrip_Undo", null, new DoBoolCommand(Undo), new GetButtonState(GetUndoEnabled));
			AddButton(CommandButton.Redo, Strings.ToolStrips.Main.Redo, Strings.ToolStrips.Main.RedoTooltip, "ToolStrip_Redo", null, new DoBoolCommand(Redo), new GetButtonState(GetRedoEnabled));
			AddButton(CommandButton.SelectAll, Strings.ToolStrips.Main.SelectAll, Strings.ToolStrips.Main.SelectAllTooltip, "ToolStrip_SelectAll", null, new DoBoolCommand(SelectAll));
			AddButton(CommandButton.Find, Strings.ToolStrips.Main.Find, Strings.ToolStrips.Main.FindTooltip, "ToolStrip_Find", null, new DoBoolCommand(Find), new GetButtonState(CanShowFindDialog));
			AddButton(CommandButton.Replace, Strings.ToolStrips.Main.Replace, Strings.ToolStrips.Main.ReplaceTooltip, "ToolStrip_Replace", null, new DoBoolCommand(Replace), new GetButtonState(CanShowReplaceDialog));
			// Only the three mode buttons and the style toggles have a checked getter. Exactly one
			// mode button reads as checked at a time.
			AddButton(CommandButton.Design, Strings.ToolStrips.Main.DesignMode, Strings.ToolStrips.Main.DesignModeTooltip, "ToolStrip_EditorDesignMode", new GetButtonState(GetDesignMode), new DoBoolCommand(SetDesignMode));
			AddButton(CommandButton.Source, Strings.ToolStrips.Main.SourceMode, Strings.ToolStrips.Main.SourceModeTooltip, "ToolStrip_EditorSourceMode", new GetButtonState(GetSourceMode), new DoBoolCommand(SetSourceMode));
			AddButton(CommandButton.Preview, Strings.ToolStrips.Main.PreviewMode, Strings.ToolStrips.Main.PreviewModeTooltip, "ToolStrip_EditorPreviewMode", new GetButtonState(GetPreviewMode), new DoBoolCommand(SetPreviewMode));

			AddButton(CommandButton.Table, Strings.ToolStrips.Objects.Table, Strings.ToolStrips.Objects.TableTooltip, "ToolStrip_Table", null, new DoBoolCommand(TableDialog), new GetButtonState(CanShowTableDialog));
			AddButton(CommandButton.Picture, Strings.ToolStrips.Objects.Picture, Strings.ToolStrips.Objects.PictureTooltip, "ToolStrip_Image", null, new DoBoolCommand(PictureDialog), new GetButtonState(CanShowPictureDialog));
			AddButton(CommandButton.Hyperlink, Strings.ToolStrips.Objects.Hyperlink, Strings.ToolStrips.Objects.HyperlinkTooltip, "ToolStrip_Hyperlink", null, new DoBoolCommand(HyperlinkDialog), new GetButtonState(CanShowHyperlinkDialog));
			AddButton(CommandButton.Bookmark, Strings.ToolStrips.Objects.Bookmark, Strings.ToolStrips.Objects.BookmarkTooltip, "ToolStrip_Bookmark", null, new DoBoolCommand(BookmarkDialog), new GetButtonState(CanShowBookmarkDialog));
            AddButton(CommandButton.FlashMovie, Strings.ToolStrips.Objects.FlashMovie, Strings.ToolStrips.Objects.FlashMovieTooltip, "ToolStrip_FlashMovie", null, new DoBoolCommand(FlashMovieDialog), new GetButtonState(CanShowFlashMovieDialog));

			// Table buttons all share the same guard: there must be a table under the selection
			// and the editor must be in Design mode.
			AddButton(CommandButton.InsertRowAbove, Strings.ToolStrips.Table.InsertRowAbove, Strings.ToolStrips.Table.InsertRowAboveTooltip, "ToolStrip_InsertRowAbove", null, new DoBoolCommand(InsertRowAbove), new GetButtonState(CanInsertRowAbove));
			AddButton(CommandButton.InsertRowBelow, Strings.ToolStrips.Table.InsertRowBelow, Strings.ToolStrips.Table.InsertRowBelowTooltip, "ToolStrip_InsertRowBelow", null, new DoBoolCommand(InsertRowBelow), new GetButtonState(CanInsertRowBelow));
			AddButton(CommandButton.InsertColumnBefore, Strings.ToolStrips.Table.InsertColumnBefore, Strings.ToolStrips.Table.InsertColumnBeforeTooltip, "ToolStrip_InsertColumnBefore", null, new DoBoolCommand(InsertColumnBefore), new GetButtonState(CanInsertColumnBefore));
			AddButton(CommandButton.InsertColumnAfter, Strings.ToolStrips.Table.InsertColumnAfter, Strings.ToolStrips.Table.InsertColumnAfterTooltip, "ToolStrip_InsertColumnAfter", null, new DoBoolCommand(InsertColumnAfter), new GetButtonState(CanInsertColumnAfter));
			AddButton(CommandButton.TableProperties, Strings.ToolStrips.Table.TableProperties, Strings.ToolStrips.Table.TablePropertiesTooltip, "ToolStrip_TableProperties", null, new DoBoolCommand(TableProperties), new GetButtonState(CanShowTableProperties));
			AddButton(CommandButton.RowProperties, Strings.ToolStrips.Table.RowProperties, Strings.ToolStrips.Table.RowPropertiesTooltip, "ToolStrip_TableRowProperties", null, new DoBoolCommand(TableRowProperties), new GetButtonState(CanShowTableRowProperties));
			AddButton(CommandButton.ColumnProperties, Strings.ToolStrips.Table.ColumnProperties, Strings.ToolStrips.Table.ColumnPropertiesTooltip, "ToolStrip_TableColumnProperties", null, new DoBoolCommand(TableColumnProperties), new GetButtonState(CanShowTableColumnProperties));
			AddButton(CommandButton.CellProperties, Strings.ToolStrips.Table.CellProperties, Strings.ToolStrips.Table.CellPropertiesTooltip, "ToolStrip_TableCellProperties", null, new DoBoolCommand(TableCellProperties), new GetButtonState(CanShowTableCellProperties));
			AddButton(CommandButton.DeleteTable, Strings.ToolStrips.Table.DeleteTable, Strings.ToolStrips.Table.DeleteTableTooltip, "ToolStrip_DeleteTable", null, new DoBoolCommand(DeleteTable), new GetButtonState(CanDeleteTable));
			AddButton(CommandButton.DeleteRow, Strings.ToolStrips.Table.DeleteRow, Strings.ToolStrips.Table.DeleteRowTooltip, "ToolStrip_DeleteRows", null, new DoBoolCommand(DeleteRow), new GetButtonState(CanDeleteRow));
			AddButton(CommandButton.DeleteColumn, Strings.ToolStrips.Table.DeleteColumn, Strings.ToolStrips.Table.DeleteColumnTooltip, "ToolStrip_DeleteColumns", null, new DoBoolCommand(DeleteColumn), new GetButtonState(CanDeleteColumn));

			// Lists and indents have their own enabled getters. Indents stay enabled in Source
			// mode, but lists do not.
			AddButton(CommandButton.BulletedList, Strings.ToolStrips.Style.BulletedList, Strings.ToolStrips.Style.BulletedListTooltip, "ToolStrip_Bullets", new GetButtonState(GetBullets), new DoBoolCommand(SetBullets), new GetButtonState(CanBullets));
			AddButton(CommandButton.NumberedList, Strings.ToolStrips.Style.NumberedList, Strings.ToolStrips.Style.NumberedListTooltip, "ToolStrip_Numbers", new GetButtonState(GetNumbers), new DoBoolCommand(SetNumbers), new GetButtonState(CanNumbers));
			AddButton(CommandButton.IncreaseIndent, Strings.ToolStrips.Style.IncreaseIndent, Strings.ToolStrips.Style.IncreaseIndentTooltip, "ToolStrip_IncreaseIndent", null, new DoBoolCommand(SetIncreaseIndent), new GetButtonState(CanIncreaseIndent));
			AddButton(CommandButton.DecreaseIndent, Strings.ToolStrips.Style.DecreaseIndent, Strings.ToolStrips.Style.DecreaseIndentTooltip, "ToolStrip_Decrease", null, new DoBoolCommand(SetDecreaseIndent), new GetButtonState(CanDecreaseIndent));

			AddButton(CommandButton.AddComment, Strings.ToolStrips.Review.AddComment, Strings.ToolStrips.Review.AddCommentToolTip, "comment_add_16x16", null, new DoBoolCommand(AddComment), new GetButtonState(CanAddComment));
			AddButton(CommandButton.ReplyComment, Strings.ToolStrips.Review.ReplyComment, Strings.ToolStrips.Review.ReplyCommentToolTip, "comment_reply_16x16", null, new DoBoolCommand(ReplyComment), new GetButtonState(CanReplyComment));
			AddButton(CommandButton.DeleteComment, Strings.ToolStrips.Review.DeleteComment, Strings.ToolStrips.Review.DeleteCommentToolTip, "comment_delete_16x16", null, new DoBoolCommand(DeleteComment), new GetButtonState(CanDeleteComment));
			AddButton(CommandButton.DeleteAllComments, Strings.ToolStrips.Review.DeleteAllComments, Strings.ToolStrips.Review.DeleteAllCommentsToolTip, "comment_delete_all_16x16", null, new DoBoolCommand(DeleteAllComments), new GetButtonState(CanDeleteAllComments));
			AddButton(CommandButton.MovePreviousComment, Strings.ToolStrips.Review.MovePreviousComment, Strings.ToolStrips.Review.MovePreviousCommentToolTip, "comment_previous_16x16", null, new DoBoolCommand(MovePreviousComment), new GetButtonState(CanMovePreviousComment));
			AddButton(CommandButton.MoveNextComment, Strings.ToolStrips.Review.MoveNextComment, Strings.ToolStrips.Review.MoveNextComment, "comment_next_16x16", null, new DoBoolCommand(MoveNextComment), new GetButtonState(CanMoveNextComment));
			// ShowComments is the only review button that toggles. Its checked state mirrors
			// EnableComments.
			AddButton(CommandButton.ShowComments, Strings.ToolStrips.Review.ShowComments, Strings.ToolStrips.Review.ShowCommentsToolTip, "comments_show_16x16", new GetButtonState(GetCommentState), new DoBoolCommand(SetCommentState), new GetButtonState(CanSetCommentState));
		}

		/// <summary>
		/// Setup properties of the button for cpecified command.
		/// </summary>
		/// <param name="button">Command button.</param>
		/// <param name="command">Command type.</param>
		internal static void SetButtonLook(ToolStripButton button, CommandButton command)
		{
			// Hashtable returns null for an unregistered command, which ends here as
			// NotImplementedException. The state and action methods throw NotSupportedException in
			// the same case.
			ButtonInfo info = (ButtonInfo)s_buttons[command];
			if (info == null)
				throw new NotImplementedException(command.ToString());

			// An empty image name, as used by None, clears any image left from a previous command.
			if (info.ImageName != "")
			{
				// No scaling keeps the resource bitmap at its own size, centred on the button.
				button.ImageScaling = ToolStripItemImageScaling.None;
				button.ImageAlign = ContentAlignment.MiddleCenter;
				button.Image = GetImage(info.ImageName);
			}
			else
			{
				button.Image = null;
			}
			button.Text = info.Text;

			// The shortcut text is added to the tooltip in parentheses. Example: tooltip "Bold"
			// with shortcut "Ctrl+B" gives "Bold (Ctrl+B)". Without a shortcut the tooltip is used
			// unchanged.
			string shortcutText = ToolStripsShortcutManager.GetShortcutText(command);
			string toolTipText;
			if (string.IsNullOrEmpty(shortcutText))
				toolTipText = info.ToolTip;
			else
				toolTipText = String.Format("{0} ({1})", info.ToolTip, shortcutText);

			button.ToolTipText = toolTipText;
		}

		/// <summary>
		/// Gets the state of the button for cpecified command.
		/// </summary>
		/// <param name="editor">NormeRel instance.</param>
		/// <param name="command">Command type.</param>
		internal static bool GetButtonChecked(NormeRel editor, CommandButton command)
		{
			// A null editor is tested before the command lookup. With no editor, even an
			// unregistered command returns false instead of throwing.
			if (editor == null)
				return false;

			ButtonInfo info = (ButtonInfo)s_buttons[command];
			if (info == null)
				throw new NotSupportedException("This command is not supported");

			// Commands without a checked getter are plain push buttons.
			if (info.GetButtonChecked == null)
				return false;

			return info.GetButtonChecked(editor);
		}

		/// <summary>
		/// Gets the state of the button for cpecified command.
		/// </summary>
		/// <param name="editor">NormeRel instance.</param>
		/// <param name="command">Command type.</param>
		internal static bool GetButtonEnabled(NormeRel editor, CommandButton command)
		{
			// With no editor attached every button is disabled.
			if (editor == null)
				return false;

			ButtonInfo info = (ButtonInfo)s_buttons[command];
			if (info == null)
				throw new NotSupportedException("This command is not supported");

			// A missing enabled getter means the command is always available.
			if (info.GetButtonEnabled == null)
				return true;

			return info.GetButtonEnabled(editor);
		}

		/// <summary>
		/// Executes command on the NormeRel instance with specified value.
		/// </summary>
		/// <param name="editor">NormeRel instance.</param>
		/// <param name="value">The state of the button.</param>
		/// <param name="command">Command type.</param>
		internal static void DoButtonAction(NormeRel editor, bool value, CommandButton command)
		{
			// With no editor a click does nothing. The enabled state is not re-checked here;
			// individual actions guard themselves.
			if (editor == null)
				return;

			ButtonInfo info = (ButtonInfo)s_buttons[command];
			if (info == null)
				throw new NotSupportedException("This command is not supported");

			if (info.CommandAction == null)
				return;

			info.CommandAction(editor, value);
		}

		// Returns bitmap for buttons.
		private static Bitmap GetImage(string imageName)
		{
			// ResourceManager returns null for an unknown name, which leaves the button without an
			// image. A resource that is not a Bitmap makes the cast throw.
			return (Bitmap)Resources.Resources.ResourceManager.GetObject(imageName);
		}

		#region --- Add Button ---

		// Add button to list, button will always be enabled.
		private static void AddButton(CommandButton command, string text, string tooltip, string imageName, GetButtonState getButtonChecked, DoBoolCommand commandAction)
		{
			// The button is always enabled. A duplicate command makes Add throw.
			s_buttons.Add(command, new ButtonInfo(text, tooltip, imageName, getButtonChecked, commandAction));
		}

		// Add button to list, button will be disabled if getButtonEnabled return false.
		private static void AddButton(CommandButton command, string text, string tooltip, string imageName, GetButtonState getButtonChecked, DoBoolCommand commandAction, GetButtonState getButtonEnabled)
		{
			// The button is disabled whenever getButtonEnabled returns false. A duplicate command
			// makes Add throw.
			s_buttons.Add(command, new ButtonInfo(text, tooltip, imageName, getButtonChecked, commandAction, getButtonEnabled));
		}
		#endregion

		#region --- CommandStyle

		/// <summary>
		/// Gets the state of the Bold in current selection.
		/// True if selection is Bold, otherwise - false.
		/// </summary>
		static bool GetBold(NormeRel editor)
		{
			return GetTag(editor, "strong") || GetTag(editor, "b");
		}

		/// <summary>
		/// Sets Bold to texts in current selection.
		/// </summary>
		static void SetBold(NormeRel editor, bool value)
		{
			// Turning bold on always writes "strong". Turning it off removes both "strong" and
			// "b", so text bolded either way is cleared, matching GetBold, which accepts either
			// tag.
			if (value)
			{
				SetTag(editor, "strong", value);
			}
			else
			{
				// One transaction makes the two removals a single undo step. A failure rolls both
				// back and is swallowed.
				editor.BeginTransaction(StringResources.sTransactionRemoveStyle);
				try
				{
					SetTag(editor, "strong", false);
					SetTag(editor, "b", false);
					editor.CommitTransaction();
				}
				catch
				{
					editor.RollbackTransaction();
				}
			}
		}

		/// <summary>
		/// Gets the state of the Italic in current selection.
		/// True if selection is Italic, otherwise - false.
		/// </summary>
		static bool GetItalic(NormeRel editor)
		{
			return GetTag(editor, "em") || GetTag(editor, "i");
		}

		/// <summary>
		/// Sets Italic to texts in current selection.
		/// </summary>
		static void SetItalic(NormeRel editor, bool value)
		{
			// Same scheme as bold: "em" is written, and both "em" and "i" are removed.
			if (value)
			{
				SetTag(editor, "em", value);
			}
			else
			{
				editor.BeginTransaction(StringResources.sTransactionRemoveStyle);
				try
				{
					SetTag(editor, "em", false);
					SetTag(editor, "i", false);
					editor.CommitTransaction();
				}
				catch
				{
					editor.RollbackTransaction();
				}
			}
		}

		/// <summary>
		/// Gets the state of the Underline in current selection.
		/// True if selection is Underlined, otherwise - false.
		/// </summary>
		static bool GetUnderline(NormeRel editor)
		{
			// Underline counts as on for either the CSS text-decoration value or a "u" tag.
			// Turning it on writes only CSS, while turning it off clears both forms.
			return GetTextDecoration(editor, "underline") || GetTag(editor, "u");
		}

		/// <summary>
		/// Sets Underline to texts in current selection.
		/// </summary>
		static void SetUnderline(NormeRel editor, bool value)
		{
			// The undo label follows the direction of the change, either applying or removing a
			// style.
			editor.BeginTransaction(value ? StringResources.sTransactionApplyStyle : StringResources.sTransactionRemoveStyle);
			try
			{
				if (value)
				{
					SetTextDecoration(editor, "underline", value);
				}
				else
				{
					SetTextDecoration(editor, "underline", false);
					SetTag(editor, "u", false);
				}
				editor.CommitTransaction();
			}
			catch
			{
				editor.RollbackTransaction();
			}
		}

		/// <summary>
		/// Gets the state of the Strikethrough in current selection.
		/// True if selection is Struckthrough, otherwise - false.
		/// </summary>
		static bool GetStrikethrough(NormeRel editor)
		{
			// Same scheme as underline: CSS "line-through" is written, and both it and the
			// "strike" tag are removed.
			return GetTextDecoration(editor, "line-through") || GetTag(editor, "strike");
		}

		/// <summary>
		/// Sets Strikethrough to texts in current selection.
		/// </summary>
		static void SetStrikethrough(NormeRel editor, bool value)
		{
			editor.BeginTransaction(value ? StringResources.sTransactionApplyStyle : StringResources.sTransactionRemoveStyle);
			try
			{
				if (value)
				{
					SetTextDecoration(editor, "line-through", value);
				}
				else
				{
					SetTextDecoration(editor, "line-through", false);
					SetTag(editor, "strike", false);
				}
				editor.CommitTransaction();
			}
			catch
			{
				editor.RollbackTransaction();
			}
		}

		/// <summary>
		/// Remove Inline Formatting in current selection.
		/// </summary>
		static void ClearFormatting(NormeRel editor, bool value)
		{
			// value is ignored; every click clears inline formatting.
			editor.Selection.ClearFormatting();
		}

		/// <summary>
		/// Gets the state of the Subscript in current selection.
		/// True if selection is Subscripted, otherwise - false.
		/// </summary>
		static bool GetSubscript(NormeRel editor)
		{
			return GetTag(editor, "sub");
		}

		/// <summary>
		/// Sets Subscript to texts in current selection.
		/// </summary>
		static void SetSubscript(NormeRel editor, bool value)
		{
			// Subscript and superscript exclude each other. Turning one on strips the other first.
			SetTag(editor, "sub", "sup", value);
		}

		/// <summary>
		/// Gets the state of the Superscript in current selection.
		/// True if selection is Superscripted, otherwise - false.
		/// </summary>
		static bool GetSuperscript(NormeRel editor)
		{
			return GetTag(editor, "sup");
		}

		/// <summary>
		/// Sets Superscript to texts in current selection.
		/// </summary>
		static void SetSuperscript(NormeRel editor, bool value)
		{
			SetTag(editor, "sup", "sub", value);
		}

		/// <summary>
		/// Gets the state of the text align left in current selection.
		/// True if selection is aligned left, otherwise - false.
		/// </summary>
		static bool GetLeft(NormeRel editor)
		{
			return GetTextAlign(editor, "left");
		}

		/// <summary>
		/// Sets text align left to texts in current selection.
		/// </summary>
		static void SetLeft(NormeRel editor, bool value)
		{
			SetTextAlign(editor, "left", value);
		}

		/// <summary>
		/// Gets the state of the text align center in current selection.
		/// True if selection is aligned center, otherwise - false.
		/// </summary>
		static bool GetCenter(NormeRel editor)
		{
			return GetTextAlign(editor, "center");
		}

		/// <summary>
		/// Sets text align center to texts in current selection.
		/// </summary>
		static void SetCenter(NormeRel editor, bool value)
		{
			SetTextAlign(editor, "center", value);
		}

		/// <summary>
		/// Gets the state of the text align right in current selection.
		/// True if selection is aligned right, otherwise - false.
		/// </summary>
		static bool GetRight(NormeRel editor)
		{
			return GetTextAlign(editor, "right");
		}

		/// <summary>
		/// Sets text align right to texts in current selection.
		/// </summary>
		static void SetRight(NormeRel editor, bool value)
		{
			SetTextAlign(editor, "right", value);
		}

		/// <summary>
		/// Gets the state of the text align justify in current selection.
		/// True if selection is aligned justify, otherwise - false.
		/// </summary>
		static bool GetJustify(NormeRel editor)
		{
			return GetTextAlign(editor, "justify");
		}

		/// <summary>
		/// Sets text align justify to texts in current selection.
		/// </summary>
		static void SetJustify(NormeRel editor, bool value)
		{
			SetTextAlign(editor, "justify", value);
		}

		/// <summary>
		/// Gets the state of the Big Font in current selection.
		/// True if selection is Big Font, otherwise - false.
		/// </summary>
		static bool GetBigFont(NormeRel editor)
		{
			return GetTag(editor, "big");
		}

		/// <summary>
		/// Sets Big Font to texts in current selection.
		/// </summary>
		static void SetBigFont(NormeRel editor, bool value)
		{
			// Big and small font exclude each other in the same way as subscript and superscript.
			SetTag(editor, "big", "small", value);
		}

		/// <summary>
		/// Gets the state of the Small Font in current selection.
		/// True if selection is Small Font, otherwise - false.
		/// </summary>
		static bool GetSmallFont(NormeRel editor)
		{
			return GetTag(editor, "small");
		}

		/// <summary>
		/// Sets Small Font to texts in current selection.
		/// </summary>
		static void SetSmallFont(NormeRel editor, bool value)
		{
			SetTag(editor, "small", "big", value);
		}

		#endregion

		#region --- File Commands

		/// <summary>
		/// Gets the state of the DesignMode in current selection.
		/// True if selection is Edit Mode, otherwise - false.
		/// </summary>
		static bool GetDesignMode(NormeRel editor)
		{
			// Most formatting buttons use this as their enabled getter, so they are greyed out in
			// Source and Preview modes.
			return editor.Mode == EditorMode.Design;
		}

		/// <summary>
		/// Sets DesignMode to current selection.
		/// </summary>
		static void SetDesignMode(NormeRel editor, bool value)
		{
			// Mode buttons act like radio buttons. Unchecking the active mode's button is ignored,
			// so the editor never leaves a mode that way.
			if (value)
				editor.Mode = EditorMode.Design;
		}

		/// <summary>
		/// Gets the state of the SourceMode in current selection.
		/// True if selection is HTML Mode, otherwise - false.
		/// </summary>
		static bool GetSourceMode(NormeRel editor)
		{
			return editor.Mode == EditorMode.Source;
		}

		/// <summary>
		/// Sets SourceMode to current selection.
		/// </summary>
		static void SetSourceMode(NormeRel editor, bool value)
		{
			if (value)
			{
				editor.Mode = EditorMode.Source;
				// Focus is moved back to the editor after switching to source view.
				editor.Focus();
			}
		}

		/// <summary>
		/// Gets the state of the PreviewMode in current selection.
		/// </summary>
		static bool GetPreviewMode(NormeRel editor)
		{
			return editor.Mode == EditorMode.Preview;
		}

		/// <summary>
		/// Sets PreviewMode to current selection.
		/// </summary>
		static void SetPreviewMode(NormeRel editor, bool value)
		{
			if (value)
				editor.Mode = EditorMode.Preview;
		}

		#endregion

		#region --- Main Commands ---

		/// <summary>
		/// Creates a new document and loads it into the specified NormeRel instance.
		/// </summary>
		static void NewDocument(NormeRel editor, bool value)
		{
			editor.NewDocument();
		}

		/// <summary>
		/// Saves the contents of the specified NormeRel instance to the specified file.
		/// </summary>
		static void SaveDocument(NormeRel editor, bool value)
		{
			// The file name is looked up by editor instance. The Hashtable indexer yields null for
			// an editor that has no stored name.
			editor.SaveDocument((string)s_fileNames[editor]);
		}

		/// <summary>
		/// Displays a preview of what a document in a specified NormeRel instance will look like when printed.
		/// </summary>
		static void PrintDocument(NormeRel editor, bool value)
		{
			// The Print button opens a print preview; it does not send the document to a printer
			// directly.
			editor.PrintPreview();
		}

		static bool OKToDiscardChanges(NormeRel editor)
		{
			if (editor.IsDirty)
			{
				switch (editor.ShowMessageBox(StringResources.sPrompsToSaveChanges, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question))
				{
					case DialogResult.Yes:
						SaveDocument(editor, true);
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
		/// Loads a document from the specified file into the specified NormeRel instance.
		/// </summary>
		static void OpenDocument(NormeRel editor, bool value)
		{
			editor.OpenDocument();
		}

		/// <summary>
		/// Removes the selected content from the specified Editor instance
		/// and places it on the Clipboard.
		/// </summary>
		static void Cut(NormeRel editor, bool value)
		{
			editor.Cut();
		}

		/// <summary>
		/// Gets value indicating whether a document can execute cut command in the specified NormeRel instance.
		/// </summary>
		static bool GetCutEnabled(NormeRel editor)
		{
			return editor.CanCut;
		}

		/// <summary>
		/// Copies the selected content from the specified NormeRel instance and places it on the Clipboard.
		/// </summary>
		static void Copy(NormeRel editor, bool value)
		{
			editor.Copy();
		}

		/// <summary>
		/// Gets value indicating whether a document can execute copy command in the specified NormeRel instance.
		/// </summary>
		static bool GetCopyEnabled(NormeRel editor)
		{
			return editor.CanCopy;
		}

		/// <summary>
		/// Replaces the specified NormeRel instance with the document text currently in the Clipboard.
		/// </summary>
		static void Paste(NormeRel editor, bool value)
		{
			editor.Paste();
		}

		/// <summary>
		/// Gets value indicating whether a document can execute paste command in the specified NormeRel instance.
		/// </summary>
		static bool GetPasteEnabled(NormeRel editor)
		{
			return editor.CanPaste;
		}

		/// <summary>
		/// Reverses the most recent action in the specified NormeRel instance.
		/// </summary>
		static void Undo(NormeRel editor, bool value)
		{
			editor.Undo();
		}

		/// <summary>
		/// Gets value indicating whether a document can execute undo command in the specified NormeRel instance.
		/// </summary>
		static bool GetUndoEnabled(NormeRel editor)
		{
			// CanUndo and CanRedo are methods here, unlike CanCut, CanCopy and CanPaste.
			return editor.CanUndo();
		}

		/// <summary>
		/// Reverses the effects of the last Undo operation.
		/// </summary>
		static void Redo(NormeRel editor, bool value)
		{
			editor.Redo();
		}

		/// <summary>
		/// Gets value indicating whether a document can execute redo command in the specified NormeRel instance.
		/// </summary>
		static bool GetRedoEnabled(NormeRel editor)
		{
			return editor.CanRedo();
		}

		/// <summary>
		/// Selects all document text in the specified NormeRel instance.
		/// </summary>
		static void SelectAll(NormeRel editor, bool value)
		{
			editor.SelectAll();
		}

		/// <summary>
		/// Shows Find dialog in the specified NormeRel instance.
		/// </summary>
		static void Find(NormeRel editor, bool value)
		{
			editor.ShowDialog(DialogType.Find);
		}

		/// <summary>
		/// Shows Replace dialog in the specified NormeRel instance.
		/// </summary>
		static void Replace(NormeRel editor, bool value)
		{
			editor.ShowDialog(DialogType.Replace);
		}

		#endregion

		#region --- Object Commands ---

		/// <summary>
		/// Shows Picture dialog in the NormeRel instance.
		/// </summary>
		static void PictureDialog(NormeRel editor, bool value)
		{
			editor.ShowDialog(DialogType.Image);
		}

		/// <summary>
		/// Gets the state of the Picture Dialog.
		/// </summary>
		static bool CanShowPictureDialog(NormeRel editor)
		{
			return editor.CanShowDialog(DialogType.Image);
		}

		/// <summary>
		/// Shows Bookmark dialog in the NormeRel instance.
		/// </summary>
		static void BookmarkDialog(NormeRel editor, bool value)
		{
			editor.ShowDialog(DialogType.Bookmark);
		}

		/// <summary>
		/// Gets the state of the Bookmark Dialog.
		/// </summary>
		static bool CanShowBookmarkDialog(NormeRel editor)
		{
			return editor.CanShowDialog(DialogType.Bookmark);
		}

		/// <summary>
		/// Shows Hyperlink dialog in the NormeRel instance.
		/// </summary>
		static void HyperlinkDialog(NormeRel editor, bool value)
		{
			editor.ShowDialog(DialogType.Hyperlink);
		}

		/// <summary>
		/// Gets the state of the Find Dialog.
		/// </summary>
		static bool CanShowFindDialog(NormeRel editor)
		{
			return editor.CanShowDialog(DialogType.Find);
		}

		/// <summary>
		/// Gets the state of the Replace Dialog.
		/// </summary>
		static bool CanShowReplaceDialog(NormeRel editor)
		{
			return editor.CanShowDialog(DialogType.Replace);
		}

		/// <summary>
		/// Gets the state of the Hyperlink Dialog.
		/// </summary>
		static bool CanShowHyperlinkDialog(NormeRel editor)
		{
			return editor.CanShowDialog(DialogType.Hyperlink);
		}

		/// <summary>
		/// Shows Flash Movie dialog in the NormeRel instance.
		/// </summary>
		static void FlashMovieDialog(NormeRel editor, bool value)
		{
			editor.ShowDialog(DialogType.FlashMovie);
		}

		/// <summary>
		/// Gets the state of the Flash Movie Dialog.
		/// </summary>
		static bool CanShowFlashMovieDialog(NormeRel editor)
		{
			return editor.CanShowDialog(DialogType.FlashMovie);
		}

		#endregion

		#region --- Table Commands ---

		/// <summary>
		/// Shows New Table dialog.
		/// </summary>
		static void TableDialog(NormeRel editor, bool value)
		{
			editor.ShowDialog(DialogType.NewTable);
		}

		/// <summary>
		/// Gets the state of the NewTable Dialog.
		/// </summary>
		static bool CanShowTableDialog(NormeRel editor)
		{
			return editor.CanShowDialog(DialogType.NewTable);
		}

		/// <summary>
		/// Inserts Row above.
		/// </summary>
		static void InsertRowAbove(NormeRel editor, bool value)
		{
			// DoButtonAction does not consult the enabled getter, so the action repeats the table
			// check itself before calling it.
			if (editor.Selection.Table != null)
				editor.Selection.Table.Execute(Table.Action.InsertRowAbove);
		}

		/// <summary>
		/// Gets the state of the InsertRowAbove.
		/// </summary>
		static bool CanInsertRowAbove(NormeRel editor)
		{
			// Table null is tested before CanExecute is called on it. Every table command is
			// disabled outside Design mode.
			if (editor.Selection.Table == null || editor.Mode != EditorMode.Design)
				return false;

			return editor.Selection.Table.CanExecute(Table.Action.InsertRowAbove);
		}

		/// <summary>
		/// Inserts Row below.
		/// </summary>
		static void InsertRowBelow(NormeRel editor, bool value)
		{
			if (editor.Selection.Table != null)
				editor.Selection.Table.Execute(Table.Action.InsertRowBelow);
		}

		/// <summary>
		/// Gets the state of the InsertRowBelow.
		/// </summary>
		static bool CanInsertRowBelow(NormeRel editor)
		{
			if (editor.Selection.Table == null || editor.Mode != EditorMode.Design)
				return false;

			return editor.Selection.Table.CanExecute(Table.Action.InsertRowBelow);
		}

		/// <summary>
		/// Inserts Column before.
		/// </summary>
		static void InsertColumnBefore(NormeRel editor, bool value)
		{
			if (editor.Selection.Table != null)
				editor.Selection.Table.Execute(Table.Action.InsertColumnBefore);
		}

		/// <summary>
		/// Gets the state of the InsertColumnBefore.
		/// </summary>
		static bool CanInsertColumnBefore(NormeRel editor)
		{
			if (editor.Selection.Table == null || editor.Mode != EditorMode.Design)
				return false;

			return editor.Selection.Table.CanExecute(Table.Action.InsertColumnBefore);
		}

		/// <summary>
		/// Inserts Column after.
		/// </summary>
		static void InsertColumnAfter(NormeRel editor, bool value)
		{
			if (editor.Selection.Table != null)
				editor.Selection.Table.Execute(Table.Action.InsertColumnAfter);
		}

		/// <summary>
		/// Gets the state of the InsertColumnAfter.
		/// </summary>
		static bool CanInsertColumnAfter(NormeRel editor)
		{
			if (editor.Selection.Table == null || editor.Mode != EditorMode.Design)
				return false;

			return editor.Selection.Table.CanExecute(Table.Action.InsertColumnAfter);
		}

		/// <summary>
		/// Gets the state of the Table Properties Dialog.
		/// </summary>
		static bool CanShowTableProperties(NormeRel editor)
		{
			if (editor.Selection.Table == null || editor.Mode != EditorMode.Design)
				return false;

			return editor.Selection.Table.CanShowDialog(Table.DialogType.Table);
		}

		/// <summary>
		/// Shows Table Properties dialog.
		/// </summary>
		static void TableProperties(NormeRel editor, bool value)
		{
			if (editor.Selection.Table != null)
				editor.Selection.Table.ShowDialog(Table.DialogType.Table);
		}

		/// <summary>
		/// Gets the state of the Table Row Properties Dialog.
		/// </summary>
		static bool CanShowTableRowProperties(NormeRel editor)
		{
			if (editor.Selection.Table == null || editor.Mode != EditorMode.Design)
				return false;

			return editor.Selection.Table.CanShowDialog(Table.DialogType.Row);
		}

		/// <summary>
		/// Shows Table Row Properties dialog.
		/// </summary>
		static void TableRowProperties(NormeRel editor, bool value)
		{
			if (editor.Selection.Table != null)
				editor.Selection.Table.ShowDialog(Table.DialogType.Row);
		}

		/// <summary>
		/// Gets the state of the Table Column Properties Dialog.
		/// </summary>
		static bool CanShowTableColumnProperties(NormeRel editor)
		{
			if (editor.Selection.Table == null || editor.Mode != EditorMode.Design)
				return false;

			return editor.Selection.Table.CanShowDialog(Table.DialogType.Column);
		}

		/// <summary>
		/// Shows Table Column Properties dialog.
		/// </summary>
		static void TableColumnProperties(NormeRel editor, bool value)
		{
			if (editor.Selection.Table != null)
				editor.Selection.Table.ShowDialog(Table.DialogType.Column);
		}

		/// <summary>
		/// Gets the state of the Table Cell Properties Dialog.
		/// </summary>
		static bool CanShowTableCellProperties(NormeRel editor)
		{
			if (editor.Selection.Table == null || editor.Mode != EditorMode.Design)
				return false;

			return editor.Selection.Table.CanShowDialog(Table.DialogType.Cell);
		}

		/// <summary>
		/// Shows Table Cell Properties dialog.
		/// </summary>
		static void TableCellProperties(NormeRel editor, bool value)
		{
			if (editor.Selection.Table != null)
				editor.Selection.Table.ShowDialog(Table.DialogType.Cell);
		}

		/// <summary>
		/// Gets the state of the DeleteTable.
		/// </summary>
		static bool CanDeleteTable(NormeRel editor)
		{
			if (editor.Selection.Table == null || editor.Mode != EditorMode.Design)
				return false;

			return editor.Selection.Table.CanExecute(Table.Action.DeleteTable);
		}

		/// <summary>
		/// Deletes Table.
		/// </summary>
		static void DeleteTable(NormeRel editor, bool value)
		{
			if (editor.Selection.Table != null)
				editor.Selection.Table.Execute(Table.Action.DeleteTable);
		}

		/// <summary>
		/// Gets the state of the DeleteRow.
		/// </summary>
		static bool CanDeleteRow(NormeRel editor)
		{
			if (editor.Selection.Table == null || editor.Mode != EditorMode.Design)
				return false;

			return editor.Selection.Table.CanExecute(Table.Action.DeleteRows);
		}

		/// <summary>
		/// Deletes row.
		/// </summary>
		static void DeleteRow(NormeRel editor, bool value)
		{
			if (editor.Selection.Table != null)
				editor.Selection.Table.Execute(Table.Action.DeleteRows);
		}

		/// <summary>
		/// Gets the state of the DeleteColumn.
		/// </summary>
		static bool CanDeleteColumn(NormeRel editor)
		{
			if (editor.Selection.Table == null || editor.Mode != EditorMode.Design)
				return false;

			return editor.Selection.Table.CanExecute(Table.Action.DeleteColumns);
		}

		/// <summary>
		/// Deletes column.
		/// </summary>
		static void DeleteColumn(NormeRel editor, bool value)
		{
			if (editor.Selection.Table != null)
				editor.Selection.Table.Execute(Table.Action.DeleteColumns);
		}

		#endregion

		#region --- Functions ---

		/// <summary>
		/// Gets the state of the Bullets in current selection.
		/// </summary>
		static bool GetBullets(NormeRel editor)
		{
			// The mode is tested first, so the list type is read only in Design mode.
			return editor.Mode == EditorMode.Design && editor.Selection.List.Type == List.ListType.Bulleted;
		}

		/// <summary>
		/// Sets Bullets to texts in current selection.
		/// </summary>
		static void SetBullets(NormeRel editor, bool value)
		{
			// Unchecking sets NotBulleted. The same value is used when a numbered list is
			// unchecked.
			editor.Selection.List.Type = value ? List.ListType.Bulleted : List.ListType.None;
		}

		/// <summary>
		/// Gets the state of the Bullets in current selection.
		/// </summary>
		static bool CanBullets(NormeRel editor)
		{
			return GetDesignMode(editor);
		}

		/// <summary>
		/// Gets the state of the Numbers in current selection.
		/// </summary>
		static bool GetNumbers(NormeRel editor)
		{
			return editor.Mode == EditorMode.Design && editor.Selection.List.Type == List.ListType.Numbered;
		}

		/// <summary>
		/// Sets Numbers to texts in current selection.
		/// </summary>
		static void SetNumbers(NormeRel editor, bool value)
		{
			// Unchecking a numbered list also sets NotBulleted, the same value the bulleted button
			// uses.
			editor.Selection.List.Type = value ? List.ListType.Numbered : List.ListType.None;
		}

		/// <summary>
		/// Gets the state of the Numbers in current selection.
		/// </summary>
		static bool CanNumbers(NormeRel editor)
		{
			return GetDesignMode(editor);
		}

		/// <summary>
		/// Increase indent for current selection.
		/// </summary>
		static void IncreaseIndent(NormeRel editor)
		{
			// Outside a list, indenting wraps the selection in a blockquote.
			editor.Selection.ApplyFormatting("blockquote", null, new Range.ApplyBlockquoteTag());
		}

		/// <summary>
		/// Decrease indent for current selection.
		/// </summary>
		static void DecreaseIndent(NormeRel editor)
		{
			// Outside a list, outdenting removes one blockquote from the selection.
			editor.Selection.RemoveFormatting("blockquote", new Range.RemoveBlockquoteTag());
		}

		/// <summary>
		/// Returns true if start and end of the current selection are inside ordered or unordered list.
		/// </summary>
		private static bool IsSelectionInsideList(NormeRel editor)
		{
			// True only when both ends of the selection lie in the same list. Each end is first
			// walked up to its nearest "li" ancestor, which may be the node itself. If either end
			// has none, the result is false. Two items of the same ul or ol share that list as
			// their common parent, so the result is true. Items of two different lists meet higher
			// up, at a node that is not ol or ul, so the result is false.
			bool retVal = false;

			// Search for list item between start of the selection and document root.
			XmlNode selectionStart = editor.Selection.Start.Node;
			while (selectionStart != null)
			{
				// string.Equals is an ordinal, case-sensitive match, so only a lower-case "li"
				// stops the walk. When no item is found the loop leaves the variable null.
				if (string.Equals(selectionStart.Name, "li"))
					break;

				selectionStart = selectionStart.ParentNode;
			}

			// Search for list item between end of the selection and document root.
			XmlNode selectionEnd = editor.Selection.End.Node;
			while (selectionEnd != null)
			{
				if (string.Equals(selectionEnd.Name, "li"))
					break;

				selectionEnd = selectionEnd.ParentNode;
			}

			if (selectionStart != null && selectionEnd != null)
			{
				// Check the case when start and end of the selection are inside same list item.
				if (selectionStart == selectionEnd)
					retVal = true;
				else
				{
					// Search for common list item parent.
					XmlNode listItem = GetCommonParent(selectionStart, selectionEnd);

					// A nested list can make the common parent one of the two items themselves.
					// Example: the start item holds a sub-list that holds the end item. Stepping
					// up one level then reaches the ol or ul that holds the outer item.
					if (selectionStart == listItem || selectionEnd == listItem)
						listItem = listItem.ParentNode;

					// If common parent of the selection start and end is list item then selection is inside oredered or unordered list.
					retVal = listItem != null && (string.Equals(listItem.Name, "ol") || string.Equals(listItem.Name, "ul"));
				}
			}

			return retVal;
		}

		// Gets common parent for two specified nodes.
		private static XmlNode GetCommonParent(XmlNode node1, XmlNode node2)
		{
			if (node1 == null)
				return node2;

			if (node2 == null)
				return node1;

			XmlNode commonParent = null;

			if (node1 != node2)
			{
				// The document element is left out of both chains, so two nodes whose only shared
				// ancestor is the root give null rather than the root.
				XmlNode root = node1.OwnerDocument.DocumentElement;

				// Generate parents list of the first node.
				XmlNode currentNode = null;
				List<XmlNode> parents1 = new List<XmlNode>();
				currentNode = node1;
				while (currentNode != null && currentNode != root)
				{
					// Inserting at index 0 stores the chain from the top down, so equal indexes in
					// both lists are at equal depth.
					parents1.Insert(0, currentNode);
					currentNode = currentNode.ParentNode;
				}

				// Generate parents list of the second node.
				List<XmlNode> parents2 = new List<XmlNode>();
				currentNode = node2;
				while (currentNode != null && currentNode != root)
				{
					parents2.Insert(0, currentNode);
					currentNode = currentNode.ParentNode;
				}

				// Example: for html>body>ul>li1 and html>body>ul>li2 the chains are [body, ul,
				// li1] and [body, ul, li2]. They agree at indexes 0 and 1 and differ at 2, so the
				// result is ul. If one node is an ancestor of the other, the loop runs out on the
				// shorter chain and that ancestor is returned.
				int count = Math.Min(parents1.Count, parents2.Count);
				for (int i = 0; i < count; i++)
				{
					if (parents1[i] != parents2[i])
						break;

					commonParent = parents1[i];
				}
			}
			else
				commonParent = node1;

			return commonParent;
		}

		/// <summary>
		/// Increase indent for current selection.
		/// </summary>
		static void SetIncreaseIndent(NormeRel editor, bool value)
		{
			// Inside a list, indenting changes the list level. Elsewhere it adds or removes a
			// blockquote around the selection.
			if (IsSelectionInsideList(editor))
				editor.Selection.List.Execute(List.Action.IncreaseLevel);
			else
				IncreaseIndent(editor);
		}

		/// <summary>
		/// Gets the state of the IncreaseIndent in current selection.
		/// </summary>
		static bool CanIncreaseIndent(NormeRel editor)
		{
			// && binds tighter than ||, so Source mode alone enables the button. In Design mode it
			// is enabled outside a list, where indenting wraps the selection in a blockquote.
			// Inside a list it depends on whether the list level can still be raised.
			return GetSourceMode(editor) ||
				GetDesignMode(editor) &&
				(!IsSelectionInsideList(editor) || editor.Selection.List.CanExecute(List.Action.IncreaseLevel));
		}

		/// <summary>
		/// Decrease indent for current selection.
		/// </summary>
		static void SetDecreaseIndent(NormeRel editor, bool value)
		{
			if (IsSelectionInsideList(editor))
				editor.Selection.List.Execute(List.Action.DecreaseLevel);
			else
				DecreaseIndent(editor);
		}

		/// <summary>
		/// Gets the state of the DecreaseIndent in current selection.
		/// </summary>
		static bool CanDecreaseIndent(NormeRel editor)
		{
			// Same precedence as CanIncreaseIndent. Source mode always enables the button. Design
			// mode requires the selection to be outside a list or its list level to be lowerable.
			return GetSourceMode(editor) ||
				GetDesignMode(editor) &&
				(!IsSelectionInsideList(editor) || editor.Selection.List.CanExecute(List.Action.DecreaseLevel));
		}

		#endregion

		#region --- Styles Support ---

		/// <summary>
		/// Gets the state of the tag (bold, italic, underline) in current selection.
		/// True if selection is tag, otherwise - false.
		/// </summary>
		static bool GetTag(NormeRel editor, string name)
		{
			// Outside Design mode no tag counts as applied, so style buttons never show as checked
			// in Source or Preview mode.
			if (editor.Mode != EditorMode.Design)
				return false;

			return editor.Selection.IsTagApplied(name);
		}

		/// <summary>
		/// Sets the tag (bold, italic, underline) to texts in current selection.
		/// </summary>
		static void SetTag(NormeRel editor, string name, bool value)
		{
			// Outside Design mode this is a no-op. The style actions that wrap it in a transaction
			// then commit an empty one.
			if (editor.Mode != EditorMode.Design)
				return;

			if (value)
				editor.Selection.ApplyTag(name);
			else
				editor.Selection.RemoveTag(name);
		}

		static void SetTag(NormeRel editor, string name, string removeName, bool value)
		{
			if (editor.Mode != EditorMode.Design)
				return;

			if (value)
			{
				editor.BeginTransaction(StringResources.sTransactionApplyStyle);
				try
				{
					// The opposite tag is removed before the new one is applied, so sub/sup and
					// big/small never end up nested in each other. The transaction makes both
					// steps one undo step.
					editor.Selection.RemoveTag(removeName);
					editor.Selection.ApplyTag(name);
					editor.CommitTransaction();
				}
				catch
				{
					// A failure in either step rolls back both. The exception is not passed on to
					// the caller.
					editor.RollbackTransaction();
				}
			}
			else
				editor.Selection.RemoveTag(name);
		}

		/// <summary>
		/// Gets the state of the description's attributes set down for tag (bold, italic, underline)
		/// in current selection.
		/// True if selection is tag, otherwise - false.
		/// </summary>
		static bool GetTextAlign(NormeRel editor, string value)
		{
			if (editor.Mode != EditorMode.Design)
				return false;

			// A missing text-align value does not compare equal, so no alignment button is
			// checked. The comparison is case-sensitive.
			return string.Compare(editor.Selection.GetStyleValue("text-align"), value) == 0;
		}

		/// <summary>
		/// Sets the description's attributes set down for tag (bold, italic, underline)
		/// to texts in current selection.
		/// </summary>
		static void SetTextAlign(NormeRel editor, string name, bool value)
		{
			if (editor.Mode != EditorMode.Design)
				return;

			if (value)
				editor.Selection.ApplyStyle("text-align", name, C1StyleType.Paragraph);
			else
				editor.Selection.RemoveStyle("text-align", null);
		}

		static bool GetTextDecoration(NormeRel editor, string name)
		{
			if (editor.Mode != EditorMode.Design)
				return false;

			bool retVal = false;

			// The check is a substring test on the lower-cased value. A combined value such as
			// "underline line-through" therefore reports true for either name, and letter case in
			// the stored style does not matter.
			if (editor.Selection.IsStyleApplied("text-decoration"))
				retVal = (editor.Selection.GetStyleValue("text-decoration") ?? "").ToLowerInvariant().Contains(name.ToLowerInvariant());

			return retVal;
		}

		static void SetTextDecoration(NormeRel editor, string name, bool value)
		{
			if (editor.Mode != EditorMode.Design)
				return;

			// text-decoration can hold several space-separated values, so one value is added to or
			// removed from the current string. Any other values stay in place.
			string prop = editor.Selection.GetStyleValue("text-decoration") ?? "";
			string newProp = prop;

			if (value)
				Common.AddValueToProperty(ref newProp, name);
			else
				Common.RemoveValueFromProperty(ref newProp, name);

			// When the value does not change, the selection is not touched. Otherwise the whole
			// property is removed and the combined value is reapplied. If that value comes out
			// empty, no text-decoration is left.
			if (newProp != prop)
			{
				editor.Selection.RemoveStyle("text-decoration", null);
				if (!string.IsNullOrEmpty(newProp))
					editor.Selection.ApplyStyle("text-decoration", newProp, C1StyleType.Character);
			}
		}

		#endregion

		#region --- Comments Support ---

		/// <summary>
		/// Adds comment.
		/// </summary>
		static void AddComment(NormeRel editor, bool value)
		{
			// Like the table actions, the comment actions repeat the null check because they can
			// run without the enabled test.
			if (editor.Selection != null)
				editor.Selection.Comments.Execute(Comments.Action.Add);
		}

		/// <summary>
		/// Gets the state of the AddComment.
		/// </summary>
		static bool CanAddComment(NormeRel editor)
		{
			// Short-circuit order matters: the mode is tested first, then Selection for null, and
			// only then its Comments.
			return GetDesignMode(editor) &&
				editor.Selection != null &&
				editor.Selection.Comments.CanExecute(Comments.Action.Add);
		}

		/// <summary>
		/// Replies comment.
		/// </summary>
		static void ReplyComment(NormeRel editor, bool value)
		{
			if (editor.Selection != null)
				editor.Selection.Comments.Execute(Comments.Action.Reply);
		}

		/// <summary>
		/// Gets the state of the ReplyComment.
		/// </summary>
		static bool CanReplyComment(NormeRel editor)
		{
			return GetDesignMode(editor) &&
				editor.Selection != null &&
				editor.Selection.Comments.CanExecute(Comments.Action.Reply);
		}

		/// <summary>
		/// Deletes comment.
		/// </summary>
		static void DeleteComment(NormeRel editor, bool value)
		{
			if (editor.Selection != null)
				editor.Selection.Comments.Execute(Comments.Action.Delete);
		}

		/// <summary>
		/// Gets the state of the DeleteComment.
		/// </summary>
		static bool CanDeleteComment(NormeRel editor)
		{
			return GetDesignMode(editor) &&
				editor.Selection != null &&
				editor.Selection.Comments.CanExecute(Comments.Action.Delete);
		}

		/// <summary>
		/// Deletes all comments.
		/// </summary>
		static void DeleteAllComments(NormeRel editor, bool value)
		{
			if (editor.Selection != null)
				editor.Selection.Comments.Execute(Comments.Action.DeleteAll);
		}

		/// <summary>
		/// Gets the state of the DeleteAllComments.
		/// </summary>
		static bool CanDeleteAllComments(NormeRel editor)
		{
			return GetDesignMode(editor) &&
				editor.Selection != null &&
				editor.Selection.Comments.CanExecute(Comments.Action.DeleteAll);
		}

		/// <summary>
		/// Goes to the previous comment.
		/// </summary>
		static void MovePreviousComment(NormeRel editor, bool value)
		{
			if (editor.Selection != null)
				editor.Selection.Comments.Execute(Comments.Action.MovePrevious);
		}

		/// <summary>
		/// Gets the state of the MovePreviousComment.
		/// </summary>
		static bool CanMovePreviousComment(NormeRel editor)
		{
			return GetDesignMode(editor) &&
				editor.Selection != null &&
				editor.Selection.Comments.CanExecute(Comments.Action.MovePrevious);
		}

		/// <summary>
		/// Goes to the next comment.
		/// </summary>
		static void MoveNextComment(NormeRel editor, bool value)
		{
			if (editor.Selection != null)
				editor.Selection.Comments.Execute(Comments.Action.MoveNext);
		}

		/// <summary>
		/// Gets the state of the MoveNextComment.
		/// </summary>
		static bool CanMoveNextComment(NormeRel editor)
		{
			return GetDesignMode(editor) &&
				editor.Selection != null &&
				editor.Selection.Comments.CanExecute(Comments.Action.MoveNext);
		}

		/// <summary>
		/// Gets the state of buttons.
		/// </summary>
		static bool GetCommentState(NormeRel editor)
		{
			// The checked state follows EnableComments but reads false while there is no
			// selection.
			return editor.Selection != null && editor.EnableComments;
		}

		/// <summary>
		/// Sets the state of buttons.
		/// </summary>
		static void SetCommentState(NormeRel editor, bool value)
		{
			// Comments are switched on or off only while a selection exists. Otherwise the click
			// is ignored.
			if (editor.Selection != null)
				editor.EnableComments = value;
		}

		/// <summary>
		/// Gets the state of buttons.
		/// </summary>
		static bool CanSetCommentState(NormeRel editor)
		{
			return GetDesignMode(editor);
		}

		#endregion

	}
}
