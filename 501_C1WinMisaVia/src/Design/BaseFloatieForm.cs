/*
 * Shows a borderless popup with a custom caption bar, a close button and a content panel, used to
 * edit properties of a component in place. Derived forms fill in RefreshControlsValues,
 * RefreshControlsState and ResetValuesToDefault. The helpers read, write and reset properties
 * through TypeDescriptor and notify IFloatieService before and after each change, and every
 * accepted write ends in FullRefresh. A lock counter held during refresh makes SetValue drop
 * writes. The form hides when it loses activation unless a combo box list is open, closes on
 * Escape or the close button, and can be dragged by its caption.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Reflection;
using System.ComponentModel;
using C1.Win.MisaVia.Localization;

namespace C1.Win.MisaVia.Design
{
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal class BaseFloatieForm : Form
	{
		/// <summary>
		/// Component that the overloads without a component argument read and write; InitCaption
		/// adds the element name only when it is set.
		/// </summary>
		protected IComponent _component;
		/// <summary>
		/// Nesting depth of BeginUpdate/EndUpdate pairs; while it is above zero, SetValue ignores
		/// writes and the reset link does nothing.
		/// </summary>
		private int _lockCount;
		/// <summary>
		/// Can veto edits and receives change notifications; while it is null, edits go through
		/// without notification and the window is not created as a popup.
		/// </summary>
		protected IFloatieService _floatieService;
        /// <summary>
        /// Pending means the left button went down on the caption but the mouse has not moved yet;
        /// the first move switches to Moving.
        /// </summary>
        private enum Moving { None, Pending, Moving }
        private Moving _moving;
        protected bool _inDropDown;
        /// <summary>
        /// Set in OnClosing so later Close calls are skipped and OnDeactivate stops hiding the form
        /// while it closes.
        /// </summary>
        protected bool _closing;
        private bool _closePushed;
        private bool _closeHasMouse;
        /// <summary>
        /// Screen position of the cursor at the last drag step; each step measures its offset from
        /// here and then replaces it.
        /// </summary>
        private Point _moveAnchor = Point.Empty;

        public BaseFloatieForm()
        {
            // Double buffering with all painting done in WM_PAINT keeps the custom-drawn caption
            // and close button from flickering.
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            InitializeComponent();
            linkResetToDefault.Text = DesignStrings.DesignActions.ResetProperties;
        }

		internal void InitFloatieForm(IFloatieService floatieService)
		{
			// The service must be stored before InitCaption, which reads SelectedElementName from
			// it. The link is then placed 21 pixels above the bottom of the content panel, e.g. y
			// = 261 for a 282-pixel panel.
			_floatieService = floatieService;

			// adjust position
			linkResetToDefault.Location = new Point(5, panelContent.Height - 21);

			FullRefresh();
			InitCaption();
		}

		protected virtual void InitCaption()
		{
			if (_component != null)
			{
				// E.g. with a selected element named Item, the caption FormCaption becomes Item -
				// FormCaption.
				labFormCaption.Text = string.Format("{0} - {1}", _floatieService.SelectedElementName, labFormCaption.Text);
			}
		}

		/// <summary>
		/// Runs under the update lock, so SetValue drops any write made while control values are
		/// being reloaded. Then it enables the reset link only when RefreshControlsState returns
		/// true.
		/// </summary>
		protected virtual void FullRefresh()
		{
			BeginUpdate();
			RefreshControlsValues();
			linkResetToDefault.Enabled = RefreshControlsState();
			EndUpdate();
		}

		protected virtual void RefreshControlsValues()
		{
		}

		/// <summary>
		/// The result enables the reset link; the base version returns false, so the link stays
		/// disabled.
		/// </summary>
		protected virtual bool RefreshControlsState()
		{
			return false;
		}

		protected virtual void ResetValuesToDefault()
		{
		}

		protected bool CanResetValue(string propertyName)
		{
			return CanResetValue(_component, propertyName);
		}

		/// <summary>
		/// Returns false when the component is null or has no property of that name; otherwise the
		/// descriptor decides, usually from a Reset method or a DefaultValue attribute.
		/// </summary>
		protected bool CanResetValue(IComponent component, string propertyName)
		{
			if (component != null)
			{
				PropertyDescriptor desc = TypeDescriptor.GetProperties(component)[propertyName];
				if (desc != null)
				{
					return desc.CanResetValue(component);
				}
			}
			return false;
		}

		protected bool ResetValue(string propertyName)
		{
			return ResetValue(_component, propertyName);
		}

		/// <summary>
		/// Returns false if the service vetoes the change. Returns true for any non-null component
		/// that is not vetoed, even if no property has that name. Unlike SetValue, it ignores the
		/// update lock and calls neither OnComponentChanged nor FullRefresh, so the caller
		/// refreshes, as the reset link handler does.
		/// </summary>
		protected bool ResetValue(IComponent component, string propertyName)
		{
			bool handled = false;
			if (component != null)
			{
				if (_floatieService != null && !_floatieService.OnComponentChanging(component))
				{
					return false;
				}

				PropertyDescriptor desc = TypeDescriptor.GetProperties(component)[propertyName];
				if (desc != null)
				{
					desc.ResetValue(component);
				}
				handled = true;
			}
			return handled;
		}

		protected object GetValue(string propertyName)
		{
			return GetValue(_component, propertyName);
		}

		/// <summary>
		/// Returns null both when the property is missing and when its value is null.
		/// </summary>
		protected object GetValue(IComponent component, string propertyName)
		{
			if (component != null)
			{
				PropertyDescriptor desc = TypeDescriptor.GetProperties(component)[propertyName];
				if (desc != null)
				{
					return desc.GetValue(component);
				}
			}
			return null;
		}

		protected bool SetValue(string propertyName, object value)
		{
			return SetValue(_component, propertyName, value);
		}

		/// <summary>
		/// Steps run in order: veto check, comparison with the current value, write,
		/// OnComponentChanged, then FullRefresh. Returns false when the lock is held, the service
		/// vetoes, or the value is unchanged (two nulls, or Equals). Otherwise returns true, even
		/// when the property name is not found.
		/// </summary>
		protected bool SetValue(IComponent component, string propertyName, object value)
		{
			bool handled = false;
			if (component != null && !UpdateLocked)
			{
				if (_floatieService != null && !_floatieService.OnComponentChanging(component))
				{
					return false;
				}

				PropertyDescriptor desc = TypeDescriptor.GetProperties(component)[propertyName];
				if (desc != null)
				{
					object prevValue = desc.GetValue(component);
					if (prevValue == null && value == null
						|| prevValue != null && prevValue.Equals(value))
					{
						return false;
					}
					desc.SetValue(component, value);
					if (_floatieService != null)
					{
						_floatieService.OnComponentChanged(component, desc);
					}
					// The refresh runs under the lock, so controls updated here cannot call back
					// into SetValue.
					FullRefresh();
				}
				handled = true;
			}
			return handled;
		}

		protected void InitComboBox(string propertyName, ComboBox comboBox)
		{
			InitComboBox(_component, propertyName, comboBox);
		}

		/// <summary>
		/// Clears the list, adds every value of the property's enum type and selects the one equal
		/// to the current value. If the property is missing or not an enum, the exception is caught
		/// and a single &lt;&lt;error&gt;&gt; item is shown.
		/// </summary>
		protected void InitComboBox(IComponent component, string propertyName, ComboBox comboBox)
		{
			if (component != null)
			{
				comboBox.BeginUpdate();
				comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
				comboBox.Items.Clear();
				try
				{
					PropertyDescriptor prop = TypeDescriptor.GetProperties(component)[propertyName];
					object currentValue = prop.GetValue(component);

					Array v = Enum.GetValues(prop.PropertyType);
					int i = 0;
					foreach (object value in v)
					{
						comboBox.Items.Add(value);
						if (value.Equals(currentValue))
						{
							comboBox.SelectedIndex = i;
						}
						i++;
					}
				}
				catch
				{
					comboBox.Items.Add("<<error>>");
				}
				finally
				{
					comboBox.EndUpdate();
				}
			}
		}

		/// <summary>
		/// Calls nest: two BeginUpdate calls need two EndUpdate calls before writes are accepted
		/// again.
		/// </summary>
		protected virtual void BeginUpdate()
		{
			_lockCount++;
		}

		protected virtual void EndUpdate()
		{
			_lockCount--;
		}

		protected bool UpdateLocked
		{
			get
			{
				return _lockCount > 0;
			}
		}

		/// <summary>
		/// WS_POPUP is added only once a service is stored, so a handle created before
		/// InitFloatieForm gives a plain bordered window.
		/// </summary>
		protected override CreateParams CreateParams
		{
			get
			{
				CreateParams cp = base.CreateParams;
				cp.Style |= 0x00800000; // WS_BORDER
				if (_floatieService != null)
				{
					cp.Style |= unchecked((int)0x80000000); // WS_POPUP
				}
				return cp;
			}
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			// Hooks every combo box, including those inside nested containers, so an open list
			// suppresses the hide in OnDeactivate.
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

		/// <summary>
		/// Losing activation hides the form rather than closing it, clears the owner's
		/// InOwnerDropDown flag and notifies the designer. None of this happens while closing or
		/// while a combo box list is open.
		/// </summary>
		protected override void OnDeactivate(EventArgs e)
		{
			if (!_closing && !_inDropDown)
			{
				Hide();
				C1.Util.Design.Floaties.FloatieBase fltOwner = Owner as C1.Util.Design.Floaties.FloatieBase;
				if (fltOwner != null)
				{
					fltOwner.InOwnerDropDown = false;
				}
				if (_floatieService != null)
				{
					((BaseDesigner)_floatieService.Designer).OnAfterHideFloatieForm();
					((BaseDesigner)_floatieService.Designer).FloatieFormDeactivated();
				}
			}
			base.OnDeactivate(e);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			// KeyPreview is on, so Escape pressed in any child control arrives here; Escape with
			// Alt, Ctrl or Shift is ignored.
			if (e.KeyCode == Keys.Escape && !e.Alt && !e.Control && !e.Shift)
			{
				e.Handled = true;
				if (!_closing)
				{
					Close();
				}
			}
			base.OnKeyDown(e);
		}

		// combobox closing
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
				// Recursing into each control's children reaches combo boxes inside nested panels.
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

		/// <summary>
		/// OnDeactivate was suppressed while the list was open, so if another application is now
		/// active, the form closes here instead.
		/// </summary>
		private void ComboBoxDropDownClosed(object sender, EventArgs e)
		{
			_inDropDown = false;
			if (!C1.Util.Design.Floaties.Util.InActiveApplication)
			{
				Close();
			}
		}

		protected void linkResetToDefault_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			if (!UpdateLocked)
			{
				ResetValuesToDefault();
				FullRefresh();
			}
		}

		/// <summary>
		/// Draws two diagonals from 2x1 rectangles, seven rows deep, filling an 8 by 7 pixel area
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

		private void DrawButton(Graphics g, Rectangle r, Brush fill, Brush cross, Pen border)
		{
			g.FillRectangle(fill, r);
			// Centres the 8x7 cross, e.g. in an 18x18 button it starts at (5, 5).
			DrawCross(g, cross, r.Left + (r.Width - 8) / 2, r.Top + (r.Height - 7) / 2);
			if (border != null)
			{
				// Width and height are reduced by one because DrawRectangle includes the right and
				// bottom edges.
				g.DrawRectangle(border, r.Left, r.Top, r.Width - 1, r.Height - 1);
			}
		}

		/// <summary>
		/// Three looks: caption fill with no border when the mouse is away, a border on hover, and
		/// the inactive-caption fill while pressed under the mouse.
		/// </summary>
		private void m_btnClose_Paint(object sender, PaintEventArgs e)
		{
			// draw button
			Pen border = null;
			Brush fill = SystemBrushes.ActiveCaption;
			if (_closeHasMouse)
			{
				border = SystemPens.ActiveCaptionText;
				if (_closePushed)
				{
					fill = SystemBrushes.InactiveCaption;
				}
			}
			DrawButton(e.Graphics, btnClose.ClientRectangle, fill, SystemBrushes.ActiveCaptionText, border);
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
			{
				Close();
			}
		}

		#region Moving

		private void m_pbxImage_DoubleClick(object sender, EventArgs e)
		{
			if (!_closing)
			{
				Close();
			}
		}

		/// <summary>
		/// Only records the starting cursor position; the form does not move until the first mouse
		/// move.
		/// </summary>
		private void _moveBegin()
		{
			if (_moving == Moving.None)
			{
				_moving = Moving.Pending;
				_moveAnchor = Cursor.Position;
			}
		}

		/// <summary>
		/// Each step moves the form by the cursor's change since the last step, e.g. anchor (100,
		/// 100) and cursor (105, 98) shift the form by (5, -2). A left button found released ends
		/// the drag.
		/// </summary>
		private void _moveMove()
		{
			if (_moving != Moving.None)
			{
				if (Control.MouseButtons != MouseButtons.Left)
				{
					_moveEnd();
				}
				else
				{
					if (_moving == Moving.Pending)
					{
						_moving = Moving.Moving;
						Opacity = 0.8;
						// Capturing the mouse sends further moves to the form's own OnMouseMove,
						// so the drag continues after the cursor leaves the caption.
						Capture = true;
					}

					Point p = Cursor.Position;
					int xo = p.X - _moveAnchor.X;
					int yo = p.Y - _moveAnchor.Y;
					_moveAnchor = p;

					p = Location;
					p.Offset(xo, yo);
					Location = p;
				}
			}
		}

		/// <summary>
		/// Restores full opacity and releases capture; does nothing when no drag is active.
		/// </summary>
		private void _moveEnd()
		{
			if (_moving != Moving.None)
			{
				Capture = false;
				if (Opacity != 1.0)
				{
					Opacity = 1.0;
				}
				_moveAnchor = Point.Empty;
				_moving = Moving.None;
			}
		}

		private void mover_MouseDown(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				_moveBegin();
			}
		}

		private void mover_MouseMove(object sender, MouseEventArgs e)
		{
			_moveMove();
		}

		private void mover_MouseUp(object sender, MouseEventArgs e)
		{
			_moveEnd();
		}

		/// <summary>
		/// Ends any drag still in progress before the press is handled.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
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

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
            if (disposing && (_components != null))
			{
				_components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary> 
		/// Required designer variable.
		/// </summary>
        private System.ComponentModel.IContainer _components;

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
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
            this.panelCaption.Margin = new System.Windows.Forms.Padding(4);
            this.panelCaption.Name = "panelCaption";
            this.panelCaption.Padding = new System.Windows.Forms.Padding(2);
            this.panelCaption.Size = new System.Drawing.Size(349, 22);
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
            this.labFormCaption.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labFormCaption.Name = "labFormCaption";
            this.labFormCaption.Size = new System.Drawing.Size(327, 18);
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
            this.btnClose.Location = new System.Drawing.Point(329, 2);
            this.btnClose.Margin = new System.Windows.Forms.Padding(4);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(18, 18);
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
            this.panelContent.Location = new System.Drawing.Point(0, 22);
            this.panelContent.Margin = new System.Windows.Forms.Padding(4);
            this.panelContent.Name = "panelContent";
            this.panelContent.Size = new System.Drawing.Size(349, 282);
            this.panelContent.TabIndex = 1;
            // 
            // linkResetToDefault
            // 
            this.linkResetToDefault.AutoSize = true;
            this.linkResetToDefault.Location = new System.Drawing.Point(4, 254);
            this.linkResetToDefault.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.linkResetToDefault.Name = "linkResetToDefault";
            this.linkResetToDefault.Size = new System.Drawing.Size(0, 17);
            this.linkResetToDefault.TabIndex = 2;
            this.linkResetToDefault.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkResetToDefault_LinkClicked);
            // 
            // BaseFloatieForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(349, 304);
            this.Controls.Add(this.panelContent);
            this.Controls.Add(this.panelCaption);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.KeyPreview = true;
            this.Margin = new System.Windows.Forms.Padding(4);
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


        protected System.Windows.Forms.Panel panelCaption;
        protected System.Windows.Forms.Panel panelContent;
        protected System.Windows.Forms.LinkLabel linkResetToDefault;
        protected System.Windows.Forms.Label labFormCaption;
        private System.Windows.Forms.Button btnClose;

        #endregion
	}
}
