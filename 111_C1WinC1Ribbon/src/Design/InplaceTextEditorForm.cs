/*
 * Shows a borderless text box over a ribbon element so a string property can be edited in place at
 * design time. ShowFor binds the component and property, sizes the form to the given rectangle,
 * and shows it with all text selected. Enter, Escape or loss of activation hides the form. Hiding
 * commits the text through the property descriptor unless Escape was pressed or the text is
 * unchanged. In that case, a button, menu, gallery or split button redoes its layout instead. The
 * ribbon is repainted after every hide.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

namespace C1.Win.C1Ribbon.Design
{
	internal class InplaceTextEditorForm : Form
	{
		/// <summary>
		/// Supplies the host, whose temporary visibility is switched on and off around editing, and
		/// the ribbon repainted afterwards. The parameterless constructor leaves it null.
		/// </summary>
		private RibbonQatHost _manager;

		private Component _component;
		private System.ComponentModel.PropertyDescriptor _descriptor;
		/// <summary>
		/// Set by Escape so that hiding discards the typed text; each ShowFor resets it.
		/// </summary>
		private bool _cancelEdit;

		private IContainer components;
		private System.Windows.Forms.TextBox textBox;

		public InplaceTextEditorForm()
		{
			InitializeComponent();
		}

		public InplaceTextEditorForm(RibbonQatHost manager)
			: this()
		{
			_manager = manager;
		}

		public void ShowFor(Component comp, string propName, Rectangle rect, Font font)
		{
			this._component = comp;
			// propName must name a property of comp, because its value is read at once; a
			// non-string value shows as empty text.
			this._descriptor = TypeDescriptor.GetProperties(comp)[propName];

			this.textBox.Text = this._descriptor.GetValue(comp) as string;

			this.Size = rect.Size;
			this.Location = rect.Location;
			this.textBox.Size = rect.Size;
			this.textBox.Font = font;

			this._cancelEdit = false;

			// Keeps the host visible while the popup is open; OnDeactivate and OnKeyDown turn this
			// off again.
			_manager.Host.SetTempVisible(true);

			this.Show();
			this.BringToFront();

			this.textBox.SelectionStart = 0;
			this.textBox.SelectAll();
		}

		#region Overrides

		protected override CreateParams CreateParams
		{
			get
			{
				CreateParams cp = base.CreateParams;
				if (_manager != null)
				{
					// Adds WS_POPUP only when a manager was supplied.
					cp.Style |= unchecked((int)0x80000000); // WS_POPUP
				}
				return cp;
			}
		}

		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);
			if (!this.Visible)
			{
				bool editInRibbon = false;
				if (!this._cancelEdit)
				{
					string newText = this.textBox.Text;
					// An unchanged value is not written back.
					if (!object.Equals(this._descriptor.GetValue(_component), newText))
					{
						this._descriptor.SetValue(_component, newText);
						editInRibbon = true;
					}
				}
				// When nothing was written, whether cancelled or unchanged, the element's layout
				// is refreshed directly.
				if (!editInRibbon)
				{
					if (this._component is RibbonButton)
					{
						((RibbonButton)this._component).XRibbonButton.ReCalcLayout();
					}
					else if (this._component is RibbonMenu)
					{
						((RibbonMenu)this._component).XRibbonMenu.SetLayoutDirty();
					}
					else if (this._component is RibbonGallery)
					{
						((RibbonGallery)this._component).XRibbonGallery.SetLayoutDirty();
					}
					else if (this._component is RibbonSplitButton)
					{
						((RibbonSplitButton)this._component).XRibbonSplitButton.SetLayoutDirty();
					}
				}
				this._manager.Ribbon.Invalidate();
			}
		}

		protected override void OnDeactivate(EventArgs e)
		{
			this.Hide();
			this._manager.Host.SetTempVisible(false);
			base.OnDeactivate(e);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			// KeyPreview lets the form see these keys first. Plain Enter commits and plain Escape
			// cancels. With any modifier, the key passes on to the text box, and SuppressKeyPress
			// keeps plain presses from reaching it.
			if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Escape)
			{
				if (!e.Alt && !e.Control && !e.Shift)
				{
					this._cancelEdit = e.KeyCode == Keys.Escape;
					this.Hide();
					this._manager.Host.SetTempVisible(false);
					e.SuppressKeyPress = true;
				}
			}

			base.OnKeyDown(e);
		}

		#endregion

		#region Component Designer generated code

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.textBox = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// textBox
			// 
			this.textBox.AcceptsReturn = true;
			this.textBox.AcceptsTab = true;
			this.textBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.textBox.Location = new System.Drawing.Point(0, 0);
			this.textBox.Name = "textBox";
			this.textBox.Size = new System.Drawing.Size(2, 20);
			this.textBox.TabIndex = 0;
			this.textBox.WordWrap = false;
			// 
			// InplaceTextEditorForm
			// 
			this.BackColor = System.Drawing.SystemColors.Window;
			this.ClientSize = new System.Drawing.Size(2, 3);
			this.ControlBox = false;
			this.Controls.Add(this.textBox);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "InplaceTextForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		#endregion
	}
}
