/*
 * A borderless floating editor window for a designer element, with a painted close button, a
 * caption you can drag to move the window, and a reset-to-defaults link. Derived forms override
 * RefreshControlsValues, RefreshControlsState and ResetValuesToDefault. FullRefresh calls these
 * between BeginUpdate and EndUpdate, and SetValue and SetFlag do nothing while that lock is held.
 * The form closes when it is deactivated, when Escape is pressed, when the close button is
 * clicked, or when a combo box dropdown closes. It stays open while a dropdown list is open.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace C1.Win.CalviNix.Design
{
	/// <summary>
	/// Base class for floatie editors that stacks caption, layout and refresh locking on top of
	/// BaseToolForm's property access and close handling.
	/// </summary>
	[SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable")]
	internal class BaseFloatieForm : BaseToolForm
	{
		/// <summary>
		/// Nesting counter for BeginUpdate and EndUpdate, so nested refreshes keep the lock until
		/// the outermost EndUpdate runs.
		/// </summary>
		private int _lockCount;
		/// <summary>
		/// Drag state machine: None, then Pending after a left press on the caption, then Moving
		/// after the first mouse move.
		/// </summary>
		private BaseFloatieForm.Moving _moving;
		/// <summary>
		/// Hover and press state read by the close button's Paint handler to choose its fill and
		/// border.
		/// </summary>
		private bool _closePushed, _closeHasMouse;
		/// <summary>
		/// Last cursor position in screen coordinates, used to compute the delta of each drag step.
		/// </summary>
		private Point _moveAnchor = Point.Empty;
        private IContainer components = null;
        protected Panel panelCaption;
        protected Panel panelContent;
        protected LinkLabel linkResetToDefault;
        protected Label labFormCaption;
        private Button btnClose;
        protected ToolTip toolTip1;

		public BaseFloatieForm()
		{
			this.InitializeComponent();
		}

		public BaseFloatieForm(object component)
			: base(component)
		{
			this.InitializeComponent();
		}

		private enum Moving
		{
			/// <summary>
			/// The no moving
			/// </summary>
			None,

			/// <summary>
			/// The pending
			/// </summary>
			Pending,

			/// <summary>
			/// The moving
			/// </summary>
			Moving
		}

        /// <summary>
        /// Builds a new container that holds this form's components followed by those of
        /// childComponents. Either source may be null.
        /// </summary>
        protected IContainer AllComponents(IContainer childComponents)
        {
            IContainer items = new System.ComponentModel.Container();
            if (components != null)
                foreach (var item in components.Components)
                    items.Add((IComponent)item);
            if (childComponents != null)
                foreach (var item in childComponents.Components)
                    items.Add((IComponent)item);
            return items;
        }

		/// <summary>
		/// The base stores the service before FullRefresh runs, so refresh code can already reach
		/// the change service.
		/// </summary>
		public override void InitFloatieForm(IBarDesignerHost floatieService)
		{
			base.InitFloatieForm(floatieService);
			this.FullRefresh();
			this.InitCaption();
		}

		/// <summary>
		/// Shows the site name only when the element is a sited IComponent. Otherwise the caption
		/// keeps its designer text.
		/// </summary>
		protected virtual void InitCaption()
		{
			if (base._element != null && base._element is IComponent && (((IComponent)base._element).Site != null))
			{
                this.labFormCaption.Text = string.Format("{0}", ((IComponent)base._element).Site.Name);
			}
		}

		/// <summary>
		/// The lock makes any SetValue or SetFlag issued during the refresh a no-op, for example
		/// from control change handlers fired by RefreshControlsValues. The reset link is enabled
		/// only when RefreshControlsState returns true, which the base never does.
		/// </summary>
		protected override void FullRefresh()
		{
			this.BeginUpdate();
			this.RefreshControlsValues();
			this.linkResetToDefault.Enabled = this.RefreshControlsState();
			this.EndUpdate();
		}

		protected virtual void RefreshControlsValues()
		{
		}

		protected virtual bool RefreshControlsState()
		{
			return false;
		}

		protected virtual void ResetValuesToDefault()
		{
		}

		protected bool CanResetValue(string propertyName)
		{
			return this.CanResetValue(_element, propertyName);
		}

		protected bool CanResetValue(object element, string propertyName)
		{
			if (element != null)
			{
				PropertyDescriptor propertyDescriptor = TypeDescriptor.GetProperties(element)[propertyName];
				if (propertyDescriptor != null)
				{
					return propertyDescriptor.CanResetValue(element);
				}
			}
			return false;
		}

		protected void ResetValue(string propertyName)
		{
			ResetValue(_element, propertyName);
		}

		protected void ResetValue(object element, string propertyName)
		{
			if (element != null)
			{
				PropertyDescriptor propertyDescriptor = TypeDescriptor.GetProperties(element)[propertyName];
				if (propertyDescriptor != null)
				{
					propertyDescriptor.ResetValue(element);
				}
			}
		}

		protected void InitComboBox(string propertyName, ComboBox comboBox)
		{
			InitComboBox(this._element, propertyName, comboBox);
		}

		/// <summary>
		/// Fills comboBox with the values of an enum-typed property, skipping duplicates and
		/// members marked Obsolete, and selects the current value. Any exception, such as an
		/// unknown property or a type that is not an enum, leaves a single "&lt;&lt;error&gt;&gt;"
		/// item.
		/// </summary>
		protected void InitComboBox(object element, string propertyName, ComboBox comboBox)
		{
			if (element != null)
			{
				comboBox.BeginUpdate();
				comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
				comboBox.Items.Clear();

				try
				{
					// fill combobox with list of values for
					// associated property
					PropertyDescriptor pd = TypeDescriptor.GetProperties(element)[propertyName];
					object val = pd.GetValue(element);

					Array values = Enum.GetValues(pd.PropertyType);
                    // Index of the last item added. For enum {A, B, C} with current value B: A is
                    // added (select 0), B is added (select 1), B matches, so SelectedIndex becomes
                    // 1.
                    int select = -1;
					for (int i = 0; i < values.Length; i++)
					{
						object v = values.GetValue(i);
						string vname = v.ToString();
						if (!comboBox.Items.Contains(v))
						{
							bool doAdd = true;
							MemberInfo[] members = pd.PropertyType.GetMember(vname);
							foreach (MemberInfo item in members)
							{
								// do not add obsolete members
								object[] arr = item.GetCustomAttributes(typeof(ObsoleteAttribute), false);
								if (arr != null && arr.Length > 0)
								{
									doAdd = false;
									break;
								}
							}
							if (doAdd)
							{
								comboBox.Items.Add(v);
								select++;
							}
						}
						if (v.Equals(val))
						{
							comboBox.SelectedIndex = select;
						}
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

		protected virtual void BeginUpdate()
		{
			this._lockCount++;
		}

		protected virtual void EndUpdate()
		{
			this._lockCount--;
		}

		protected bool UpdateLocked
		{
			get
			{
				return (this._lockCount > 0);
			}
		}

		/// <summary>
		/// Only combo boxes in the control tree at load time get the dropdown handlers. The tree is
		/// walked recursively through nested containers.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			_attachToComboBoxes(Controls);
		}

		protected override void OnClosed(EventArgs e)
		{
			_detachFromComboBoxes(Controls);
			base.OnClosed(e);
		}

		/// <summary>
		/// Unlike the base class, this closes even when the form is modal, and it clears the
		/// owner's dropdown flag. Close sets _closing first, so the base handler called afterwards
		/// does not close again.
		/// </summary>
		protected override void OnDeactivate(EventArgs e)
		{
			if (!_closing && !_inDropDown)
			{
				Close();
                C1.Util.Design.Floaties.FloatieBase owner = Owner as C1.Util.Design.Floaties.FloatieBase;
				if (owner != null)
				{
					owner.InOwnerDropDown = false;
				}
			}
			base.OnDeactivate(e);
		}

		/// <summary>
		/// KeyPreview set in BaseToolForm lets the form see Escape before child controls. _closing
		/// stops a second Close when the base handler repeats the same check.
		/// </summary>
		protected override void OnKeyDown(KeyEventArgs e)
		{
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

		private void _attachToComboBoxes(IEnumerable controls)
		{
			foreach (Control control in controls)
			{
			    ComboBox cb = control as ComboBox;
			    if (cb != null)
			    {
			        cb.DropDown += ComboBoxDropDown;
			        cb.DropDownClosed += ComboBoxDropDownClosed;
			    }
			    _attachToComboBoxes(control.Controls);
			}
		}

		private void _detachFromComboBoxes(IEnumerable controls)
		{
			foreach (Control control in controls)
			{
                ComboBox cb = control as ComboBox;
                if (cb != null)
                {
                    cb.DropDown -= ComboBoxDropDown;
                    cb.DropDownClosed -= ComboBoxDropDownClosed;
                }
                _detachFromComboBoxes(control.Controls);
			}
		}

		/// <summary>
		/// While a dropdown list is open, OnDeactivate leaves the form open.
		/// </summary>
		private void ComboBoxDropDown(object sender, EventArgs e)
		{
			_inDropDown = true;
		}

		/// <summary>
		/// Picking from a dropdown closes the floatie unless the design setting suppresses it.
		/// </summary>
		private void ComboBoxDropDownClosed(object sender, EventArgs e)
		{
			_inDropDown = false;
			if (!DesignSettings.SuppressFloatieClose)
			{
				Close();
			}
		}

		protected override void SetValue(object element, string propName, object value)
		{
			if (this.UpdateLocked)
			{
				return;
			}
			base.SetValue(element, propName, value);
		}

		protected override void SetFlag(string propName, object flagValue, bool value)
		{
			if (UpdateLocked)
			{
				return;
			}
			base.SetFlag(propName, flagValue, value);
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
		/// Draws a small diagonal cross with its upper left corner at the given position.
		/// </summary>
		/// <param name="g">The graphics to draw on.</param>
		/// <param name="brush">The brush used for the cross.</param>
		/// <param name="x">The left coordinate of the cross.</param>
		/// <param name="y">The top coordinate of the cross.</param>
		public static void DrawCross(Graphics g, Brush brush, int x, int y)
		{
			// Draws two diagonals of seven 2x1 rectangles: one from (x, y) down to the right, one
			// from (x+6, y) down to the left. The cross covers 8 pixels wide by 7 tall.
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
			// Centres the 8x7 cross. For a 14x15 button at the origin it is drawn at (3, 4).
			DrawCross(g, cross, r.Left + (r.Width - 8) / 2, r.Top + ((r.Height - 7) / 2));
			if (border != null)
			{
				g.DrawRectangle(border, r.Left, r.Top, r.Width-1, r.Height - 1);
			}
		}

		/// <summary>
		/// The border shows only while hovered, and the fill changes to the inactive caption color
		/// only while hovered and pressed.
		/// </summary>
		private void m_btnClose_Paint(object sender, PaintEventArgs e)
		{
			Pen border = null;
			Brush brush = SystemBrushes.ActiveCaption;
			if (_closeHasMouse)
			{
				border = SystemPens.ActiveCaptionText;
				if (_closePushed)
				{
					brush = SystemBrushes.InactiveCaption;
				}
			}	
			DrawButton(e.Graphics, btnClose.ClientRectangle, brush, SystemBrushes.ActiveCaptionText, border);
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

		private void m_pbxImage_DoubleClick(object sender, EventArgs e)
		{
			if (!_closing)
			{
				Close();
			}
		}

		/// <summary>
		/// Only records the anchor, so a click without any movement never changes opacity or
		/// capture.
		/// </summary>
		private void _moveBegin()
		{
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
				// If the left button has been released without a MouseUp reaching us, end the drag
				// instead of moving.
				if (MouseButtons != MouseButtons.Left)
				{
					_moveEnd();
					return;
				}
				if (_moving == Moving.Pending)
				{
					_moving = Moving.Moving;
					this.Opacity = 0.8;
					// Capturing the mouse on the form routes later moves and the release to
					// OnMouseMove and OnMouseUp, which keeps the drag going after the cursor
					// leaves the caption.
					this.Capture = true;
				}

				Point p = Cursor.Position;
				// Delta from the previous step, then the anchor advances. Anchor (100, 100) and
				// cursor (105, 98) move the form by (5, -2), and the anchor becomes (105, 98).
				int dx = p.X - _moveAnchor.X;
				int dy = p.Y - _moveAnchor.Y;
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
				this.Capture = false;
				if (base.Opacity != 1.0)
				{
					base.Opacity = 1.0;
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

		protected override void OnMouseDown(MouseEventArgs e)
		{
			// A press on the form body ends any drag that is still in progress.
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

        /// <summary>
        /// Releases the resources used by the form.
        /// </summary>
        /// <param name="disposing">If true, release managed resources.</param>
        [SuppressMessage("Microsoft.Usage", "CA2222:Do not decrease inherited member visibility")]
        protected override void Dispose(bool disposing)
        {
            // Disposing the container also disposes the tooltip created with it.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Designer Support
        /// <summary>
        /// Designer support - do not modify the contents of this method with the
        /// code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.panelCaption = new System.Windows.Forms.Panel();
            this.labFormCaption = new System.Windows.Forms.Label();
            this.btnClose = new System.Windows.Forms.Button();
            this.panelContent = new System.Windows.Forms.Panel();
            this.linkResetToDefault = new System.Windows.Forms.LinkLabel();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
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
            this.panelCaption.MouseDown += mover_MouseDown;
            this.panelCaption.MouseMove += mover_MouseMove;
            this.panelCaption.MouseUp += mover_MouseUp;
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
            this.labFormCaption.MouseDown += mover_MouseDown;
            this.labFormCaption.MouseMove += mover_MouseMove;
            this.labFormCaption.MouseUp += mover_MouseUp;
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
            this.btnClose.MouseLeave += m_btnClose_MouseLeave;
            this.btnClose.Click += m_btnClose_Click;
            this.btnClose.MouseDown += m_btnClose_MouseDown;
            this.btnClose.MouseEnter += m_btnClose_MouseEnter;
            this.btnClose.Paint += m_btnClose_Paint;
            this.btnClose.MouseUp += m_btnClose_MouseUp;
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
            this.linkResetToDefault.Text = "Reset properties to default";
            this.toolTip1.SetToolTip(this.linkResetToDefault, "Reset all properties shown in this window to their default values");
            this.linkResetToDefault.LinkClicked += linkResetToDefault_LinkClicked;
            // 
            // BaseFloatieForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(279, 258);
            this.Controls.Add(this.panelContent);
            this.Controls.Add(this.panelCaption);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "BaseFloatieForm";
            this.Text = "BaseFloatieForm";
            this.panelCaption.ResumeLayout(false);
            this.panelContent.ResumeLayout(false);
            this.panelContent.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
