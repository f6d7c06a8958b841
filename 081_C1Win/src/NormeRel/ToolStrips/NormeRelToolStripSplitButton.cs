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
	/// Represents a <see cref="ToolStripSplitButton"/> that performs a <see cref="C1.Win.NormeRel.CommandSplitButton"/> on a <see cref="NormeRel"/>.
	/// </summary>
	[ToolboxItem(false)]
	public class NormeRelToolStripSplitButton : ToolStripSplitButton
	{
		#region Fields

		private CommandSplitButton _command;
		private NormeRel _editor;

		/// <summary>
		/// One color table is shared by every split button. It is created on the first use of
		/// ColorTable.
		/// </summary>
		private static ProfessionalColorTable _professionalColorTable;

		private bool _checked;

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets <see cref="C1.Win.NormeRel.CommandSplitButton"/> for which the
		/// <see cref="NormeRelToolStripSplitButton"/> represents a visual button.
		/// </summary>
		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public CommandSplitButton Command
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
		
		/// <summary>
		/// Gets or sets the editor with which the <see cref="NormeRelToolStripSplitButton"/> is associated.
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
					// Handlers come off the old editor before the field changes and go onto the
					// new one after. This keeps at most one editor wired to this item.
					OnEditorChanging();
					_editor = value;
					OnEditorChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the <see cref="ToolStripSplitButton"/> is checked.
		/// </summary>
		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[DefaultValue(false)]
		public bool Checked
		{
			get { return _checked; }
			set
			{
				// No equality check here, so every assignment repaints, even when the value is
				// unchanged.
				_checked = value;
				Invalidate();
			}
		}
		
		#endregion

		#region Overrides
		
		/// <summary>
		/// Called when the <see cref="Command"/> property has changed.
		/// </summary>
		/// <remarks>
		/// It is responsible for setting the button's visuals, and its enabled/pressed state.
		/// </remarks>
		protected virtual void OnCommandChanged()
		{
			SetButtonLook();
			SetButtonState();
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
			SetButtonState();
		}

		/// <summary>
		/// Raises the <see cref="ToolStripSplitButton.ButtonClick"/> event and performs the command.
		/// </summary>
		/// <param name="e">A <see cref="System.EventArgs"/> that contains the event data.</param>
		protected override void OnButtonClick(EventArgs e)
		{
			base.OnButtonClick(e);
			// The button part passes no menu item, unlike a drop-down click.
			SplitButtonAdapter.DoAction(_editor, this, null, _command);
		}

		/// <summary>
		/// Raises the <see cref="ToolStripDropDownItem.DropDownItemClicked"/> event and performs the command for the clicked item.
		/// </summary>
		/// <param name="e">A <see cref="ToolStripItemClickedEventArgs"/> that contains the event data.</param>
		protected override void OnDropDownItemClicked(ToolStripItemClickedEventArgs e)
		{
			base.OnDropDownItemClicked(e);
			// Only menu items run the command. Other drop-down items raise the event and nothing
			// more.
			if (e.ClickedItem is ToolStripMenuItem)
				SplitButtonAdapter.DoAction(_editor, this, e.ClickedItem as ToolStripMenuItem, _command);
		}
		
		/// <summary>
		/// Raises the <see cref="ToolStripItem.Paint"/> event.
		/// </summary>
		/// <param name="e">A <see cref="PaintEventArgs"/> that contains the event data. </param>
		protected override void OnPaint(PaintEventArgs e)
		{
			// The checked fill and border are drawn before base.OnPaint, so the base text, image
			// and arrow land on top of them.
			if (_checked)
			{
				Graphics g = e.Graphics;

				// Bounds cover the whole item, starting at 0,0.
				Rectangle bounds = new Rectangle(Point.Empty, Size);

				RenderCheckedButtonFill(g, bounds);

				using (Pen borderPen = new Pen(ColorTable.ButtonSelectedBorder))
				{
					// DrawRectangle covers width + 1 pixels. For a 24 x 22 item, the outline spans
					// 0..23 by 0..21 and so stays inside the item.
					g.DrawRectangle(borderPen, bounds.X, bounds.Y, bounds.Width - 1, bounds.Height - 1);
				}
			}

			base.OnPaint(e);
		}
		
		#endregion

		#region Methods
		private void SetButtonLook()
		{
			SplitButtonAdapter.Init(this, _command);
		}
		
		private void UnsubscribeEditorEvents()
		{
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
		
		private void SetButtonState()
		{
			// The adapter updates the item before the enabled state is set. Both run on every
			// editor event and on every command or editor change.
			SplitButtonAdapter.Update(_editor, this, _command);
			Enabled = SplitButtonAdapter.GetEnabled(_editor, _command);
		}

		private void RenderCheckedButtonFill(Graphics g, Rectangle bounds)
		{
			// A LinearGradientBrush cannot be built on a rectangle with zero width or height. An
			// empty item is therefore skipped.
			if (bounds.Width == 0 || bounds.Height == 0)
				return;

			if (UseSystemColors)
			{
				using (Brush b = new SolidBrush(ColorTable.ButtonCheckedHighlight))
					g.FillRectangle(b, bounds);
			}
			else
			{
				using (Brush b = new LinearGradientBrush(bounds, ColorTable.ButtonCheckedGradientBegin, ColorTable.ButtonCheckedGradientEnd, LinearGradientMode.Vertical))
					g.FillRectangle(b, bounds);
			}
		}

		private bool UseSystemColors
		{
			get
			{
				// A flat checked fill is used when the color table asks for system colors or when
				// visual styles are off. Otherwise a vertical gradient is used.
				return ColorTable.UseSystemColors || !ToolStripManager.VisualStylesEnabled;
			}
		}

		private static ProfessionalColorTable ColorTable
		{
			get
			{
				if (_professionalColorTable == null)
					_professionalColorTable = new ProfessionalColorTable();
				return _professionalColorTable;
			}
		}

		#endregion
	}
}
