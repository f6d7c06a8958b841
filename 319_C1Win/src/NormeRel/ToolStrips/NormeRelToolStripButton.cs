/*
 * A toolstrip button that ties one editor command to one editor. Clicking it, or pressing a
 * shortcut in the editor that matches the command, hands the command to ButtonAdapter. The
 * button's Checked and Enabled state is read back from the adapter whenever the editor reports a
 * selection, document or mode change, and on clipboard changes for the Paste command only.
 * Changing Editor detaches from the old editor before attaching to the new one, and changing
 * Command restyles the button and re-reads its state.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;

namespace C1.Win.NormeRel.ToolStrips
{
	/// <summary>
	/// Represents a <see cref="NormeRel"/> button.
	/// </summary>
	[ToolboxItem(false)]
	public class NormeRelToolStripButton : ToolStripButton
	{
		#region ** fields

		private CommandButton _command;
		private NormeRel _editor;
		
		#endregion

		#region ** object model

		/// <summary>
		/// Gets or sets the button command.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
		Browsable(true)]
		public CommandButton Command
		{
			get
			{
				return _command;
			}
			set
			{
				// The equality check skips restyling and refreshing when the same command is
				// assigned again.
				if (_command != value)
				{
					_command = value;
					OnCommandChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets the editor this button commands.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
		Browsable(true)]
		public NormeRel Editor
		{
			get
			{
				return _editor;
			}
			set
			{
				if (_editor != value)
				{
					// OnEditorChanging must run while the field still holds the old editor, so
					// UnhookEditor detaches from it; swapping the order would leave the old
					// editor's handlers attached and unhook the wrong object.
					OnEditorChanging();
					_editor = value;
					OnEditorChanged();
				}				
			}
		}
		/// <summary>
		/// Raises the <see cref="Command"/> changed event.
		/// </summary>
		protected virtual void OnCommandChanged()
		{
			SetButtonLook();
			UpdateButton();
		}
		/// <summary>
		/// Raises the <see cref="Editor"/> changing event.
		/// </summary>
		protected virtual void OnEditorChanging()
		{
			// Clears the old editor's checked state; OnEditorChanged then re-reads it from the new
			// editor through UpdateButton.
			Checked = false;
			UnhookEditor();
		}
		/// <summary>
		/// Raises the <see cref="Editor"/> changed event.
		/// </summary>
		protected virtual void OnEditorChanged()
		{
			HookEditor();
			UpdateButton();
		}

		protected override void OnClick(EventArgs e)
		{
			base.OnClick(e);
			// Passes the inverse of the current Checked value as the requested state, so an
			// unchecked button asks for the command to be switched on.
			ButtonAdapter.DoButtonAction(_editor, !this.Checked, _command);
		}


		private void SetButtonLook()
		{
			ButtonAdapter.SetButtonLook(this, _command);
		}
		
		private void UnhookEditor()
		{
			if (_editor != null)
			{
				_editor.SelectionChanged -= new EventHandler(_editor_SelectionChanged);
				_editor.DocumentChanged -= new EventHandler(_editor_DocumentChanged);
				_editor.ModeChanged -= new EventHandler(_editor_ModeChanged);
				_editor.KeyDown -= new KeyEventHandler(_editor_KeyDown);
				_editor.ClipboardChanged -= new EventHandler(_editor_ClipboardChanged);
				// Preview can be null, so its handler is only removed when it exists, matching the
				// guarded subscription in HookEditor.
				if (_editor.Preview != null)
				{
					_editor.Preview.OnSelectionChanged -= new HtmlEventEventHandler(Preview_OnSelectionChanged);
				}
			}
		}

		private void HookEditor()
		{
			if (_editor != null)
			{
				_editor.SelectionChanged += new EventHandler(_editor_SelectionChanged);
				_editor.DocumentChanged += new EventHandler(_editor_DocumentChanged);
				_editor.ModeChanged += new EventHandler(_editor_ModeChanged);
				_editor.KeyDown += new KeyEventHandler(_editor_KeyDown);
				_editor.ClipboardChanged += new EventHandler(_editor_ClipboardChanged);
				if (_editor.Preview != null)
				{
					_editor.Preview.OnSelectionChanged += new HtmlEventEventHandler(Preview_OnSelectionChanged);
				}
			}		
		}

		private void Preview_OnSelectionChanged(object sender, HtmlEventEventArgs e)
		{
			UpdateButton();
		}

		private void _editor_SelectionChanged(object sender, EventArgs e)
		{
			UpdateButton();
		}

		private void _editor_DocumentChanged(object sender, EventArgs e)
		{
			UpdateButton();
		}

		private void _editor_ModeChanged(object sender, EventArgs e)
		{
			UpdateButton();
		}

		private void _editor_ClipboardChanged(object sender, EventArgs e)
		{
			// Only the Paste button refreshes on clipboard changes; other commands ignore them.
			if (this.Command == CommandButton.Paste)
			{
				UpdateButton();
			}
		}

		private void _editor_KeyDown(object sender, KeyEventArgs e)
		{
			// Keystrokes already marked handled are skipped, and a matching one is marked handled,
			// so other buttons listening to the same editor don't run a second action for it.
			if (!e.Handled && ToolStripsShortcutManager.TestKeystroke(e.Control, e.Alt, e.Shift, e.KeyCode, Command))
			{
				ButtonAdapter.DoButtonAction(_editor, !this.Checked, _command);
				e.Handled = true;
			}
		}

		private void UpdateButton()
		{
			this.Checked = ButtonAdapter.GetButtonChecked(_editor, _command);
			this.Enabled = ButtonAdapter.GetButtonEnabled(_editor, _command);
		}

		#endregion
	}
}
