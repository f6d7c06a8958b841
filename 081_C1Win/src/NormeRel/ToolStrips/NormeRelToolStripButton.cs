/*
 * Tool strip button bound to one editor command: a click, or a registered shortcut pressed inside
 * the editor, runs the command through ButtonAdapter, and the button keeps its checked and enabled
 * state in step with the editor. Setting Command refreshes the look and the state; setting Editor
 * detaches the handlers from the old editor, attaches them to the new one and refreshes the state.
 * Every refresh asks ButtonAdapter for both values, so the button keeps no state of its own beyond
 * its two fields.
 */
using System;
using System.ComponentModel;
using C1.Win.NormeRel.Internal;
using System.Windows.Forms;

namespace C1.Win.NormeRel.ToolStrips
{
	[ToolboxItem(false)]
	public class NormeRelToolStripButton : ToolStripButton
	{
		private CommandButton _command;
		private NormeRel _editor;

		#region Public properties

		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public CommandButton Command
		{
			get { return _command; }
			set
			{
				if (_command != value)
				{
					_command = value;
					OnCommandChanged();
				}
			}
		}

		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public NormeRel Editor
		{
			get { return _editor; }
			set
			{
				if (_editor != value)
				{
					// Must run before the field is replaced, because unsubscribing reaches the old
					// editor's events through _editor.
					OnEditorChanging();
					_editor = value;
					OnEditorChanged();
				}
			}
		}
		#endregion

		#region Virtual functions

		protected virtual void OnCommandChanged()
		{
			SetButtonLook();
			SetButtonState();
		}

		protected virtual void OnEditorChanging()
		{
			// Clears the check mark first so no state from the old editor lingers if the new
			// editor is null.
			Checked = false;
			UnsubscribeEditorEvents();
		}

		protected virtual void OnEditorChanged()
		{
			SubscribeEditorEvents();
			SetButtonState();
		}

		#endregion

		#region Overriden methods

		protected override void OnClick(EventArgs e)
		{
			base.OnClick(e);
			// Passes the opposite of the current check state as the requested new state; for
			// example, an unchecked Bold button asks for bold to be turned on.
			ButtonAdapter.DoButtonAction(_editor, !Checked, _command);
		}

		#endregion

		#region Private methods

		private void SetButtonLook()
		{
			ButtonAdapter.SetButtonLook(this, _command);
		}

		private void UnsubscribeEditorEvents()
		{
			if (_editor != null)
			{
				_editor.SelectionChanged -= EditorSelectionChanged;
				_editor.DocumentChanged -= EditorDocumentChanged;
				_editor.ModeChanged -= EditorModeChanged;
				_editor.KeyDown -= EditorKeyDown;
				_editor.ClipboardChanged -= EditorClipboardChanged;
				// Preview is tested on each call, so the preview handler is attached or detached
				// only if a preview exists at that moment.
				if (_editor.Preview != null)
				{
					_editor.Preview.OnSelectionChanged -= Preview_OnSelectionChanged;
				}
			}
		}

		private void SubscribeEditorEvents()
		{
			if (_editor != null)
			{
				_editor.SelectionChanged += EditorSelectionChanged;
				_editor.DocumentChanged += EditorDocumentChanged;
				_editor.ModeChanged += EditorModeChanged;
				_editor.KeyDown += EditorKeyDown;
				_editor.ClipboardChanged += EditorClipboardChanged;
				if (_editor.Preview != null)
				{
					_editor.Preview.OnSelectionChanged += Preview_OnSelectionChanged;
				}
			}
		}

		private void Preview_OnSelectionChanged(object sender, HtmlEventEventArgs e)
		{
			SetButtonState();
		}

		private void EditorSelectionChanged(object sender, EventArgs e)
		{
			SetButtonState();
		}

		private void EditorDocumentChanged(object sender, EventArgs e)
		{
			SetButtonState();
		}

		private void EditorModeChanged(object sender, EventArgs e)
		{
			SetButtonState();
		}

		private void EditorClipboardChanged(object sender, EventArgs e)
		{
			// A clipboard change affects only the Paste command, so all other buttons skip the
			// refresh.
			if (Command == CommandButton.Paste)
			{
				SetButtonState();
			}
		}

		private void EditorKeyDown(object sender, KeyEventArgs e)
		{
			// All buttons on the editor see the same KeyEventArgs; setting Handled makes every
			// later button, including a second one for the same command, skip the key, so the
			// action runs once.
			if (!e.Handled && ToolStripsShortcutManager.TestKeystroke(e.Control, e.Alt, e.Shift, e.KeyCode, Command))
			{
				ButtonAdapter.DoButtonAction(_editor, !Checked, _command);
				e.Handled = true;
			}
		}

		private void SetButtonState()
		{
			// Both values are read fresh from the editor on every call; a null editor is passed
			// through unchanged.
			Checked = ButtonAdapter.GetButtonChecked(_editor, _command);
			Enabled = ButtonAdapter.GetButtonEnabled(_editor, _command);
		}

		#endregion
	}
}
