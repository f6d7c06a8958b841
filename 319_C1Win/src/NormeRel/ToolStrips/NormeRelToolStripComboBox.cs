using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace C1.Win.NormeRel.ToolStrips
{
	/// <summary>
	/// Represents a <see cref="NormeRel"/> combobox.
	/// </summary>
	public class NormeRelToolStripComboBox : ToolStripComboBox
	{
		#region ** fields

		private CommandComboBox _command;
		private NormeRel _editor;
		
		#endregion

		#region ** object model

		/// <summary>
		/// Gets or sets the combobox command.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
		Browsable(true)]
		public CommandComboBox Command
		{
			get
			{
				return _command;
			}
			set
			{
				// Assigning the same command again does nothing. Otherwise the items are rebuilt
				// for the new command and then refreshed.
				if (_command != value)
				{
					_command = value;
					OnCommandChanged();
				}				
			}
		}

		/// <summary>
		/// Gets or sets the editor this combobox commands.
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
					// Unhooking must run before the field changes, or the old editor keeps calling
					// into this combobox.
					OnEditorChanging();
					_editor = value;
					OnEditorChanged();
				}				
			}
		}

		/// <summary>
		/// Gets the items of the combobox.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false)]
		public new ComboBox.ObjectCollection Items
		{
			// Hidden from the designer because the contents come from the command through Config
			// rather than being set by hand.
			get
			{
				return base.Items;
			}
		}

		/// <summary>
		/// Gets or sets the text of the combobox.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false)]
		public new string Text
		{
			get
			{
				return base.Text;
			}
			set
			{
				base.Text = value;
			}
		}

		/// <summary>
		/// Raises the <see cref="Command"/> changed event.
		/// </summary>
		protected virtual void OnCommandChanged()
		{
			Config();
			UpdateComboBox();
		}

		/// <summary>
		/// Raises the <see cref="Editor"/> changing event.
		/// </summary>
		protected virtual void OnEditorChanging()
		{
			// Unlike the button, nothing is reset here. The UpdateComboBox that follows the change
			// refreshes the display from the new editor.
			UnhookEditor();
		}
		/// <summary>
		/// Raises the <see cref="Editor"/> changed event.
		/// </summary>
		protected virtual void OnEditorChanged()
		{
			HookEditor();
			UpdateComboBox();
		}
		/// <summary>
		/// Raises the LostFocus event.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnLostFocus(EventArgs e)
		{
			base.OnLostFocus(e);
			// Leaving the box, choosing an item and pressing Return all apply the current text. A
			// typed value takes effect without a separate confirm, and the same text can be
			// applied more than once in a row.
			DoAction();
		}

		protected override void OnSelectedIndexChanged(EventArgs e)
		{
			base.OnSelectedIndexChanged(e);
			DoAction();
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			if (e.KeyCode == Keys.Return)
			{
				DoAction();
			}
		}

		private void Config()
		{
			ComboBoxAdapter.Init(this, _command);
		}

		private void UnhookEditor()
		{
			if (_editor != null)
			{			
				_editor.SelectionChanged -= new EventHandler(_editor_SelectionChanged);
				_editor.DocumentChanged -= new EventHandler(_editor_DocumentChanged);
				_editor.ModeChanged -= new EventHandler(_editor_ModeChanged);
			}
		}

		private void HookEditor()
		{
			if (_editor != null)
			{
				_editor.SelectionChanged += new EventHandler(_editor_SelectionChanged);
				_editor.DocumentChanged += new EventHandler(_editor_DocumentChanged);
				_editor.ModeChanged += new EventHandler(_editor_ModeChanged);
			}		
		}

		private void _editor_SelectionChanged(object sender, EventArgs e)
		{
			UpdateComboBox();
		}

		private void _editor_DocumentChanged(object sender, EventArgs e)
		{
			UpdateComboBox();
		}

		private void _editor_ModeChanged(object sender, EventArgs e)
		{
			UpdateComboBox();
		}

		private void UpdateComboBox()
		{
			ComboBoxAdapter.Update(_editor, this, _command);
			// Enabled is set after the update, so the shown value follows the editor even while
			// the box is disabled.
			this.Enabled = ComboBoxAdapter.GetControlEnabled(_editor, _command);
		}

		private void DoAction()
		{
			// The items are copied into a string array. Any item that is not a string makes the
			// copy throw an ArrayTypeMismatchException.
			string[] items = new string[this.Items.Count];
			this.Items.CopyTo(items, 0);
			ComboBoxAdapter.DoAction(_editor, this.Text, items, _command);
		}

		#endregion
	}
}
