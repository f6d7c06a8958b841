/*
 * A borderless design-time popup with its own caption bar that edits properties of one component
 * by name through TypeDescriptor. Derived forms fill in RefreshControlsValues,
 * RefreshControlsState and ResetValuesToDefault, and FullRefresh runs them inside a
 * BeginUpdate/EndUpdate pair so control events raised while values load do not write back through
 * SetValue. InitFloatieForm refreshes and prefixes the caption with the component's site name, so
 * _component should be set before it runs. The form hides itself when it loses activation unless
 * one of its combo box lists is open, and dragging the caption moves it by cursor deltas.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Reflection;
using System.Windows.Forms;
using System.IO;

namespace C1.Win.Ribbon.Design
{
	internal class BaseFloatieForm : Form
	{
		#region consts
		/// <summary>
		/// Opacity used while the form is being dragged; _moveEnd restores it to 1.
		/// </summary>
		private const double FloatieFormMoveOpacity = 0.7;
		#endregion

		#region enum
		/// <summary>
		/// None means no drag, Pending means the left button went down on the caption with no
		/// movement yet, and Moving means the form follows the cursor with mouse capture.
		/// </summary>
		private enum Moving { None, Pending, Moving }
		#endregion

		#region fields
		protected ServiceHolder _sh;

		protected IComponent _component;
		/// <summary>
		/// Nesting depth of BeginUpdate/EndUpdate; while it is above zero SetValue and the reset
		/// link do nothing.
		/// </summary>
		private int _lockCount;
		private Moving _moving;
		/// <summary>
		/// Last cursor position in screen coordinates; each move step offsets the form by the
		/// difference from it.
		/// </summary>
		private Point _moveAnchor = Point.Empty;

		// in dropdown
		protected bool _inDropDown;
		/// <summary>
		/// Set in OnClosing so deactivation during closing does not hide and notify, and the close
		/// button and Escape do not call Close a second time.
		/// </summary>
		protected bool _closing;

		// close button
		private bool _closePushed;
		private bool _closeHasMouse;

		private System.ComponentModel.IContainer components;
		protected System.Windows.Forms.Panel panelCaption;
		protected System.Windows.Forms.Panel panelContent;
		protected System.Windows.Forms.LinkLabel linkResetToDefault;
		protected System.Windows.Forms.Label labFormCaption;
		private System.Windows.Forms.Button btnClose;
		#endregion

		#region ctor
		public BaseFloatieForm()
		{
			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			InitializeComponent();

			linkResetToDefault.Text = Localization.DesignStrings.MiscStrings.ResetProperties;
		}

		internal virtual void InitFloatieForm(ServiceHolder sh)
		{
			_sh = sh;
			// Pins the reset link 21 pixels above the content panel's bottom edge; a 239-high
			// panel puts it at y=218.
			linkResetToDefault.Location = new Point(5, panelContent.Height - 21);
			FullRefresh();
			InitCaption();
		}

		internal virtual void InitCaption()
		{
			if (_component != null && _component.Site != null)
				labFormCaption.Text = String.Format("{0} - {1}", _component.Site.Name, labFormCaption.Text);
		}
		#endregion

		#region refresh
		internal virtual void FullRefresh()
		{
			// Raises the lock so control change events fired while values are loaded are ignored
			// by SetValue.
			BeginUpdate();

			RefreshControlsValues();
			// The link is enabled only when the derived form reports something that can be reset.
			linkResetToDefault.Enabled = RefreshControlsState();

			EndUpdate();
		}

		protected virtual void RefreshControlsValues() { }
		protected virtual bool RefreshControlsState() { return false; }
		protected virtual void ResetValuesToDefault() { }
		#endregion

		#region value manipulations
		/// <summary>
		/// An unknown property name or a missing component gives false rather than an exception.
		/// </summary>
		protected bool CanResetValue(string propertyName)
		{
			if (_component != null)
			{
				PropertyDescriptor pd = TypeDescriptor.GetProperties(_component)[propertyName];
				if (pd != null)
					return pd.CanResetValue(_component);
			}
			return false;
		}

		protected void ResetValue(string propertyName)
		{
			if (_component != null)
			{
				PropertyDescriptor pd = TypeDescriptor.GetProperties(_component)[propertyName];
				if (pd != null)
					pd.ResetValue(_component);
			}
		}

		protected object GetValue(string propertyName)
		{
			if (_component != null)
			{
				PropertyDescriptor pd = TypeDescriptor.GetProperties(_component)[propertyName];
				if (pd != null)
					return pd.GetValue(_component);
			}
			return null;
		}

		protected void SetValue(string propertyName, object value)
		{
			// Writes are skipped while the form is loading values.
			if (_component != null && !UpdateLocked)
			{
				PropertyDescriptor pd = TypeDescriptor.GetProperties(_component)[propertyName];
				// Setting only on a real change avoids a redundant property change and refresh;
				// the current value may be null here.
				if (pd != null && !object.Equals(pd.GetValue(_component), value))
				{
					try
					{
						pd.SetValue(_component, value);
					}
					catch (InvalidOperationException ex)
					{
						// A rejected value is reported through the designer and the refresh is
						// skipped.
						_sh.RibbonDesigner.ShowError(ex);
						return;
					}
					// Refresh after a successful set so dependent controls and the reset link
					// follow the new value.
					FullRefresh();
				}
			}
		}

		/// <summary>
		/// Unlike the name-based overload, this ignores the lock, skips the equality check and does
		/// not refresh; it returns true only when the setter does not throw
		/// InvalidOperationException.
		/// </summary>
		protected bool SetValue(System.ComponentModel.Component component, PropertyDescriptor pd, object value)
		{
			bool result = false;
			try
			{
				pd.SetValue(component, value);
				result = true;
			}
			catch (InvalidOperationException ex)
			{
				_sh.RibbonDesigner.ShowError(ex);
			}
			return result;
		}
		#endregion

		#region lock
		protected virtual void BeginUpdate()
		{
			_lockCount++;
		}

		protected virtual void EndUpdate()
		{
			_lockCount--;
		}

		protected bool UpdateLocked { get { return _lockCount > 0; } }
		#endregion

		#region windows
		protected override CreateParams CreateParams
		{
			get
			{
				var cp = base.CreateParams;
				// WS_BORDER draws a thin frame since FormBorderStyle is None; WS_POPUP is added
				// only once a ServiceHolder is set, and CreateParams is read when the handle is
				// created, so _sh must be set before that.
				cp.Style |= 0x00800000; // WS_BORDER
				if (_sh != null)
					cp.Style |= unchecked((int)0x80000000); // WS_POPUP
				return cp;
			}
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			// Hooks every ComboBox in the nested control tree so OnDeactivate can tell an open
			// list from a real loss of activation.
			_attachToComboBoxes(Controls);
		}

		protected override void OnClosing(CancelEventArgs e)
		{
			_closing = true;
			base.OnClosing(e);
		}

		protected override void OnClosed(EventArgs e)
		{
			base.OnClosed(e);
			_detachFromComboBoxes(Controls);
		}

		protected override void OnDeactivate(EventArgs e)
		{
			// Deactivation hides rather than closes, clears the owning floatie's InOwnerDropDown
			// flag and notifies the designer; it is skipped while closing or while a combo list is
			// open.
			if (!_closing && !_inDropDown)
			{
				Hide();

				C1.Util.Design.Floaties.FloatieBase fb = Owner as C1.Util.Design.Floaties.FloatieBase;
				if (fb != null)
					fb.InOwnerDropDown = false;

				_sh.RibbonDesigner.AfterHideFloatieForm();
				_sh.RibbonDesigner.UpdateFloatieDeactivated();
			}
			base.OnDeactivate(e);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			// Only a bare Escape closes; KeyPreview is on, so the key reaches the form from any
			// focused child.
			if (e.KeyCode == Keys.Escape && !e.Alt && !e.Control && !e.Shift)
			{
				e.Handled = true;
				if (!_closing)
					Close();
			}
			base.OnKeyDown(e);
		}

		private void _attachToComboBoxes(System.Collections.IEnumerable controls)
		{
			foreach (Control c in controls)
			{
				ComboBox cb = c as ComboBox;
				if (cb != null)
				{
					cb.DropDown += new EventHandler(ComboBoxDropDown);
					cb.DropDownClosed += new EventHandler(ComboBoxDropDownClosed);
				}
				_attachToComboBoxes(c.Controls);
			}
		}

		private void _detachFromComboBoxes(System.Collections.IEnumerable controls)
		{
			foreach (Control c in controls)
			{
				ComboBox cb = c as ComboBox;
				if (cb != null)
				{
					cb.DropDown -= new EventHandler(ComboBoxDropDown);
					cb.DropDownClosed -= new EventHandler(ComboBoxDropDownClosed);
				}
				_detachFromComboBoxes(c.Controls);
			}
		}

		private void ComboBoxDropDown(object sender, EventArgs e)
		{
			_inDropDown = true;
		}

		private void ComboBoxDropDownClosed(object sender, EventArgs e)
		{
			_inDropDown = false;
			// Deactivation was ignored while the list was open, so if another application is now
			// active the form closes here instead.
			if (!C1.Util.Design.Floaties.Util.InActiveApplication)
				Close();
		}

		#endregion

		#region utilities
		protected void linkResetToDefault_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			if (!UpdateLocked)
			{
				ResetValuesToDefault();
				FullRefresh();
			}
		}

		/// <summary>
		/// Returns true with the image only when a file is picked and decodes; a decode failure
		/// shows a message and leaves img null.
		/// </summary>
		internal bool ImageFromFile(out Image img)
		{
			img = null;
			bool changed = false;
			OpenFileDialog dlg = new OpenFileDialog();
			dlg.RestoreDirectory = false;
			dlg.Filter = Localization.DesignStrings.MiscStrings.ImageFileMask;
			if (dlg.ShowDialog() == DialogResult.OK && dlg.OpenFile() is Stream f)
			{
				try
				{
					img = Image.FromStream(f);
					changed = true;
				}
				catch
				{
					MessageBox.Show(Localization.DesignStrings.MiscStrings.InvalidImageFile,
						"", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
			return changed;
		}

		private void DrawButton(Graphics g, Rectangle r, Brush fill, Brush cross, Pen border)
		{
			g.FillRectangle(fill, r);
			// Centres the 8×7 cross; a 14×15 button places it at offset (3, 4).
			DrawCross(g, cross, r.Left + (r.Width - 8) / 2, r.Top + (r.Height - 7) / 2);
			if (border != null)
				g.DrawRectangle(border, r.Left, r.Top, r.Width - 1, r.Height - 1);
		}

		/// <summary>
		/// Draws seven rows of 2×1 pixel blocks along both diagonals, giving an 8-wide, 7-high X
		/// whose top-left is (x, y).
		/// </summary>
		public static void DrawCross(Graphics g, Brush brush, int x, int y)
		{
			Rectangle r = new Rectangle(0, 0, 2, 1);
			for (int i = 0; i < 7; i++)
			{
				r.X = x + i;
				r.Y = y + i;
				g.FillRectangle(brush, r);
				r.X = x + 6 - i;
				g.FillRectangle(brush, r);
			}
		}
		#endregion

		#region event handlers

		private void m_btnClose_Paint(object sender, PaintEventArgs e)
		{
			Pen pen = null;
			// Caption fill with no border normally; hovering adds a border, and hovering while
			// pressed switches to the inactive-caption fill.
			Brush fill = SystemBrushes.ActiveCaption;
			if (_closeHasMouse)
			{
				pen = SystemPens.ActiveCaptionText;
				if (_closePushed)
					fill = SystemBrushes.InactiveCaption;
			}
			DrawButton(e.Graphics, btnClose.ClientRectangle, fill, SystemBrushes.ActiveCaptionText, pen);
		}

		private void m_btnClose_MouseEnter(object sender, EventArgs e)
		{
			_closeHasMouse = true;
			btnClose.Invalidate();
		}

		private void m_btnClose_MouseLeave(object sender, EventArgs e)
		{
			_closeHasMouse = false;
			btnClose.Invalidate();
		}

		private void m_btnClose_MouseDown(object sender, MouseEventArgs e)
		{
			_closePushed = true;
			btnClose.Invalidate();
		}

		private void m_btnClose_MouseUp(object sender, MouseEventArgs e)
		{
			_closePushed = false;
			btnClose.Invalidate();
		}

		private void m_btnClose_Click(object sender, EventArgs e)
		{
			if (!_closing)
				Close();
		}

		private void m_pbxImage_DoubleClick(object sender, EventArgs e)
		{
			if (!_closing)
				Close();
		}
		#endregion

		#region resize and move

		private void _moveBegin()
		{
			// A press only arms the drag; the form starts moving on the first move event with the
			// left button still held.
			if (_moving == Moving.None)
			{
				_moving = Moving.Pending;
				_moveAnchor = Cursor.Position;
			}
		}

		private void _moveMove()
		{
			if (_moving != Moving.None)
			{
				// A move event without the left button held ends the drag instead of moving the
				// form.
				if (MouseButtons != MouseButtons.Left)
				{
					_moveEnd();
					return;
				}

				if (_moving == Moving.Pending)
				{
					_moving = Moving.Moving;
					Opacity = FloatieFormMoveOpacity;
					// Capturing the mouse routes later move and up events to the form itself,
					// handled by OnMouseMove and OnMouseUp below.
					Capture = true;
				}

				Point p = Cursor.Position;
				int dx = p.X - _moveAnchor.X;
				int dy = p.Y - _moveAnchor.Y;
				// The anchor is reset each step so deltas are incremental: a cursor going from
				// (100,50) to (104,48) shifts the form by (4,-2).
				_moveAnchor = p;

				p = Location;
				p.Offset(dx, dy);
				Location = p;
			}
		}

		private void _moveEnd()
		{
			if (_moving != Moving.None)
			{
				Capture = false;
				if (Opacity != 1)
					Opacity = 1;
				_moveAnchor = Point.Empty;
				_moving = Moving.None;
			}
		}

		private void mover_MouseDown(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
				_moveBegin();
		}

		private void mover_MouseMove(object sender, MouseEventArgs e)
		{
			_moveMove();
		}

		private void mover_MouseUp(object sender, MouseEventArgs e)
		{
			_moveEnd();
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			// A press on the form body ends any drag still in progress.
			_moveEnd();
			base.OnMouseDown(e);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			_moveMove();
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			_moveEnd();
		}
		#endregion

		#region misc
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion

		#region designer
		private void InitializeComponent()
		{
			this.panelCaption = new System.Windows.Forms.Panel();
			this.labFormCaption = new System.Windows.Forms.Label();
			this.btnClose = new System.Windows.Forms.Button();
			this.panelContent = new System.Windows.Forms.Panel();
			this.linkResetToDefault = new System.Windows.Forms.LinkLabel();
			this.panelCaption.SuspendLayout();
			this.panelContent.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelCaption
			// 
			this.panelCaption.BackColor = System.Drawing.SystemColors.ActiveCaption;
			this.panelCaption.Controls.Add(this.labFormCaption);
			this.panelCaption.Controls.Add(this.btnClose);
			this.panelCaption.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelCaption.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
			this.panelCaption.Location = new System.Drawing.Point(0, 0);
			this.panelCaption.Name = "panelCaption";
			this.panelCaption.Padding = new System.Windows.Forms.Padding(2);
			this.panelCaption.Size = new System.Drawing.Size(279, 19);
			this.panelCaption.TabIndex = 0;
			this.panelCaption.MouseDown += new System.Windows.Forms.MouseEventHandler(this.mover_MouseDown);
			this.panelCaption.MouseMove += new System.Windows.Forms.MouseEventHandler(this.mover_MouseMove);
			this.panelCaption.MouseUp += new System.Windows.Forms.MouseEventHandler(this.mover_MouseUp);
			// 
			// labFormCaption
			// 
			this.labFormCaption.Dock = System.Windows.Forms.DockStyle.Fill;
			this.labFormCaption.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labFormCaption.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
			this.labFormCaption.Location = new System.Drawing.Point(2, 2);
			this.labFormCaption.Name = "labFormCaption";
			this.labFormCaption.Size = new System.Drawing.Size(261, 15);
			this.labFormCaption.TabIndex = 2;
			this.labFormCaption.Text = "FormCaption";
			this.labFormCaption.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.labFormCaption.MouseDown += new System.Windows.Forms.MouseEventHandler(this.mover_MouseDown);
			this.labFormCaption.MouseMove += new System.Windows.Forms.MouseEventHandler(this.mover_MouseMove);
			this.labFormCaption.MouseUp += new System.Windows.Forms.MouseEventHandler(this.mover_MouseUp);
			// 
			// btnClose
			// 
			this.btnClose.Dock = System.Windows.Forms.DockStyle.Right;
			this.btnClose.FlatAppearance.BorderSize = 0;
			this.btnClose.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnClose.Location = new System.Drawing.Point(263, 2);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(14, 15);
			this.btnClose.TabIndex = 0;
			this.btnClose.TabStop = false;
			this.btnClose.UseVisualStyleBackColor = false;
			this.btnClose.MouseLeave += new System.EventHandler(this.m_btnClose_MouseLeave);
			this.btnClose.Click += new System.EventHandler(this.m_btnClose_Click);
			this.btnClose.MouseDown += new System.Windows.Forms.MouseEventHandler(this.m_btnClose_MouseDown);
			this.btnClose.MouseEnter += new System.EventHandler(this.m_btnClose_MouseEnter);
			this.btnClose.Paint += new System.Windows.Forms.PaintEventHandler(this.m_btnClose_Paint);
			this.btnClose.MouseUp += new System.Windows.Forms.MouseEventHandler(this.m_btnClose_MouseUp);
			// 
			// panelContent
			// 
			this.panelContent.Controls.Add(this.linkResetToDefault);
			this.panelContent.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelContent.Location = new System.Drawing.Point(0, 19);
			this.panelContent.Name = "panelContent";
			this.panelContent.Size = new System.Drawing.Size(279, 239);
			this.panelContent.TabIndex = 1;
			// 
			// linkResetToDefault
			// 
			this.linkResetToDefault.AutoSize = true;
			this.linkResetToDefault.Location = new System.Drawing.Point(3, 222);
			this.linkResetToDefault.Name = "linkResetToDefault";
			this.linkResetToDefault.Size = new System.Drawing.Size(137, 13);
			this.linkResetToDefault.TabIndex = 2;
			this.linkResetToDefault.TabStop = true;
			this.linkResetToDefault.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkResetToDefault_LinkClicked);
			// 
			// BaseFloatieForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(279, 258);
			this.Controls.Add(this.panelContent);
			this.Controls.Add(this.panelCaption);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "BaseFloatieForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "BaseFloatieForm";
			this.panelCaption.ResumeLayout(false);
			this.panelContent.ResumeLayout(false);
			this.panelContent.PerformLayout();
			this.ResumeLayout(false);
		}
		#endregion
	}
}
