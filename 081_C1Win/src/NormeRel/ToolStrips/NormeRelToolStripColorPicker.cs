using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace C1.Win.NormeRel.ToolStrips
{
	/// <summary>
	/// Represents a color picker tool strip item that performs a <see cref="C1.Win.NormeRel.CommandColorPicker"/> on a <see cref="NormeRel"/>.
	/// </summary>
	[ToolboxItem(false)]
	public class NormeRelToolStripColorPicker : C1ToolStripColorPicker
	{
		#region Fields

		private CommandColorPicker _command;
		private NormeRel _editor;

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets <see cref="C1.Win.NormeRel.CommandColorPicker"/> for which the
		/// <see cref="NormeRelToolStripColorPicker"/> represents a visual button.
		/// </summary>
		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public CommandColorPicker Command
		{
			get { return _command; }
			set
			{
				// Assigning the same command again does nothing, so the look and state are not
				// applied a second time.
				if (_command != value)
				{
					_command = value;
					OnCommandChanged();
				}
			}
		}
		
		/// <summary>
		/// Gets or sets the editor with which the <see cref="NormeRelToolStripColorPicker"/> is associated.
		/// </summary>
		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public NormeRel Editor
		{
			get { return _editor; }
			set
			{
				if (_editor != value)
				{
					// Unsubscribe runs while _editor still holds the old editor, so its handlers
					// are removed before the field is replaced. If this ran after the assignment,
					// the old editor would keep updating this item.
					OnEditorChanging();
					_editor = value;
					OnEditorChanged();
				}
			}
		}
		
		#endregion

		#region Overrides
		
		/// <summary>
		/// Called when the <see cref="Command"/> property has changed.
		/// </summary>
		/// <remarks>
		/// It is responsible for setting the button's visuals, and its enabled state.
		/// </remarks>
		protected virtual void OnCommandChanged()
		{
			SetColorPickerLook();
			SetColorPickerState();
		}

		/// <summary>
		/// Called before the <see cref="Editor"/> property changes.
		/// </summary>
		/// <remarks>
		/// It unsubscribes <see cref="NormeRel"/> events.
		/// </remarks>
		protected virtual void OnEditorChanging()
		{
			UnsubscribeEditorEvents();
		}

		/// <summary>
		/// Called when the <see cref="Editor"/> property has changed.
		/// </summary>
		/// <remarks>
		/// It subscribes <see cref="NormeRel"/> events.
		/// </remarks>
		protected virtual void OnEditorChanged()
		{
			SubscribeEditorEvents();
			// The state is set right after subscribing because no editor event may arrive until
			// the selection, document or mode next changes.
			SetColorPickerState();
		}

		/// <summary>
		/// Raises the button click event and applies the current color to the editor.
		/// </summary>
		/// <param name="e">A <see cref="System.EventArgs"/> that contains the event data. </param>
		protected override void OnButtonClick(EventArgs e)
		{
			base.OnButtonClick(e);
			// A button click applies the picker's current Color again. The same color can be
			// applied to a new selection without choosing it again.
			ColorPickerAdapter.DoColorAction(_editor, Color, _command);
		}

		/// <summary>
		/// Raises the <see cref="C1ToolStripColorPicker.ColorChanged"/> event and applies the new color to the editor.
		/// </summary>
		/// <param name="e">A <see cref="System.EventArgs"/> that contains the event data. </param>
		protected override void OnColorChanged(EventArgs e)
		{
			base.OnColorChanged(e);
			// Choosing a color applies it at once, so the user does not have to click the button
			// afterwards.
			ColorPickerAdapter.DoColorAction(_editor, Color, _command);
		}

		#endregion

		#region Methods
		private void SetColorPickerLook()
		{
			ColorPickerAdapter.SetButtonLook(this, _command);
		}
		
		private void UnsubscribeEditorEvents()
		{
			// With no editor there is nothing to detach. A null Editor is allowed.
			if (_editor != null)
			{
				_editor.SelectionChanged -= new EventHandler(EditorSelectionChanged);
				_editor.DocumentChanged -= new EventHandler(EditorDocumentChanged);
				_editor.ModeChanged -= new EventHandler(EditorModeChanged);
			}
		}

		private void SubscribeEditorEvents()
		{
			if (_editor != null)
			{
				_editor.SelectionChanged += new EventHandler(EditorSelectionChanged);
				_editor.DocumentChanged += new EventHandler(EditorDocumentChanged);
				_editor.ModeChanged += new EventHandler(EditorModeChanged);
			}
		}
		
		private void EditorSelectionChanged(object sender, EventArgs e)
		{
			SetColorPickerState();
		}

		private void EditorDocumentChanged(object sender, EventArgs e)
		{
			SetColorPickerState();
		}

		private void EditorModeChanged(object sender, EventArgs e)
		{
			SetColorPickerState();
		}
		
		private void SetColorPickerState()
		{
			// The enabled state is recomputed on every selection, document or mode change, and
			// whenever the command or editor changes.
			Enabled = ColorPickerAdapter.GetButtonEnabled(_editor, _command);
		}
		
		#endregion
	}
}
