/*
 * Borderless floating form that edits named properties of one component through TypeDescriptor.
 * Subclasses override LoadPropertyValues, CanReset, ResetProperties and UpdateCaption.
 * RefreshState runs them inside a BeginUpdate/EndUpdate counter, so control events raised while
 * loading are ignored by SetPropertyValue and the reset link. The form hides when deactivated,
 * unless a combo box list is open. It closes on Escape or the close button, and can be dragged by
 * its caption through a three-state move machine.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using C1.Win.Ribbon;
using C1.Win.Ribbon.Localization;

partial class FloatieFormBase : Form
{
	/// <summary>
	/// Idle: no drag. Pending: left button pressed on the caption, no move yet. Dragging: the form
	/// is faded and holds mouse capture.
	/// </summary>
	private enum DragState
	{
		Idle,
		Pending,
		Dragging
	}

	#region Constants
	const double FADE_OPACITY = 0.7;
	#endregion

	#region Fields
	/// <summary>
	/// Must be set through AttachHost before errors are shown or the form is deactivated; both
	/// paths use it without a null check.
	/// </summary>
	protected RibbonDesignSupport host = null;
	protected IComponent component = null;
	/// <summary>
	/// Nesting counter, so nested BeginUpdate calls keep IsUpdating true until the last matching
	/// EndUpdate.
	/// </summary>
	int inUpdatePropertiesEx = 0;
	DragState inMove = DragState.Idle;
	Point lastMouse = System.Drawing.Point.Empty;
	/// <summary>
	/// Set while a combo box list is open, so OnDeactivate leaves the form shown.
	/// </summary>
	protected bool dropDownActive = false;
	protected bool isClosing = false;
	private System.ComponentModel.IContainer components;
	protected System.Windows.Forms.Label captionLabel;
	private System.Windows.Forms.Button btnClose;
	protected System.Windows.Forms.Panel captionPanel;
	protected System.Windows.Forms.Panel contentPanel;
	protected System.Windows.Forms.LinkLabel resetLink;
	bool mIsCloseBtnEntered = false;
	bool mIsCloseBtnPressed = false;
	#endregion

	#region Ctor
	public FloatieFormBase()
	{
		this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
		this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
		InitializeComponent();
		this.resetLink.Text = DesignStrings.MiscStrings.ResetProperties;
	}
	#endregion

	#region Methods
	internal virtual void AttachHost(RibbonDesignSupport host)
	{
		this.host = host;
		// Places the link 21 px above the bottom of the content panel as sized at this point; a 76
		// px panel gives y = 55.
		resetLink.Location = new System.Drawing.Point(5, this.contentPanel.Height - 21);
		RefreshState();
		UpdateCaption();
	}

	internal virtual void UpdateCaption()
	{
		if (this.component != null && this.component.Site != null)
			this.captionLabel.Text = string.Format("{0} - {1}", this.component.Site.Name, this.captionLabel.Text);
	}

	internal virtual void RefreshState()
	{
		// The counter is raised before loading, so controls changed by LoadPropertyValues do not
		// write back.
		BeginUpdate();
		LoadPropertyValues();
		resetLink.Enabled = CanReset();
		EndUpdate();
	}

	protected virtual void LoadPropertyValues()
	{

	}

	protected virtual bool CanReset()
	{
		return false;
	}

	protected virtual void ResetProperties()
	{
	}

	protected bool CanResetProperty(string propName)
	{
		if (this.component != null)
		{
			// The property is looked up by name on each call. An unknown name or a null component
			// yields false.
			PropertyDescriptor prop = TypeDescriptor.GetProperties(this.component)[propName];
			if (prop != null)
				return prop.CanResetValue(this.component);
		}
		return false;
	}

	protected void ResetProperty(string propName)
	{
		if (this.component != null)
		{
			PropertyDescriptor prop = TypeDescriptor.GetProperties(this.component)[propName];
			if (prop != null)
				prop.ResetValue(this.component);
		}
	}


	protected object GetPropertyValue(string propName)
	{
		if (this.component != null)
		{
			PropertyDescriptor prop = TypeDescriptor.GetProperties(this.component)[propName];
			if (prop != null)
				return prop.GetValue(this.component);
		}
		// Returns null when there is no component or no such property; callers that cast the
		// result must allow for this.
		return null;
	}

	protected void SetPropertyValue(string propName, object newValue)
	{
		if (this.component != null && !this.IsUpdating)
		{
			PropertyDescriptor prop = TypeDescriptor.GetProperties(this.component)[propName];
			// Unchanged values are skipped, so no redundant designer change is recorded. A null
			// current value is compared like any other value.
			if (prop != null && !object.Equals(prop.GetValue(this.component), newValue))
			{
				try
				{
					prop.SetValue(this.component, newValue);
				}
				catch (InvalidOperationException ex)
				{
					// Only InvalidOperationException is caught. It is shown through the host, and
					// the form is not refreshed; other exceptions propagate.
					this.host.DesignerClient.ShowError(ex);
					return;
				}
				// Reloads every control after a successful change, so values that depend on the
				// new one are shown too.
				RefreshState();
			}
		}
	}

	/// <summary>
	/// Unlike SetPropertyValue, this skips the equality and IsUpdating checks and does not refresh.
	/// It returns true unless setting threw InvalidOperationException.
	/// </summary>
	protected bool TrySetValue(System.ComponentModel.Component comp, System.ComponentModel.PropertyDescriptor prop, object newValue)
	{
		bool res = false;
		try
		{
			prop.SetValue(comp, newValue);
			res = true;
		}
		catch (InvalidOperationException ex)
		{
			this.host.DesignerClient.ShowError(ex);
		}
		return res;
	}

	protected virtual void BeginUpdate()
	{
		this.inUpdatePropertiesEx++;
	}

	protected virtual void EndUpdate()
	{
		this.inUpdatePropertiesEx--;
	}
	#endregion

	#region Properties

	protected bool IsUpdating
	{
		get
		{
			return this.inUpdatePropertiesEx > 0;
		}
	}

	#endregion

	#region Overrides
	protected override CreateParams CreateParams
	{
		get
		{
			CreateParams cp = base.CreateParams;
			cp.Style |= 0x00800000; // WS_BORDER
			if (this.host != null)
				cp.Style |= unchecked((int)0x80000000); // WS_POPUP
			return cp;
		}
	}

	protected override void OnLoad(EventArgs e)
	{
		base.OnLoad(e);
		// Runs at load, after subclass constructors have added their controls, and walks nested
		// containers so every combo box is hooked.
		SetHandler(Controls);
	}

	protected override void OnClosing(CancelEventArgs e)
	{
		this.isClosing = true;
		base.OnClosing(e);
	}

	protected override void OnClosed(EventArgs e)
	{
		base.OnClosed(e);
		RemoveHandler(Controls);
	}

	protected override void OnDeactivate(EventArgs e)
	{
		// Hides rather than closes, clears the owner's drop-down flag, and notifies the designer
		// client.
		if (!this.isClosing && !this.dropDownActive)
		{
			this.Hide();
			C1.Util.Design.Floaties.FloatieBase owner = this.Owner as C1.Util.Design.Floaties.FloatieBase;
			if (owner != null)
				owner.InOwnerDropDown = false;
			this.host.DesignerClient.AfterHideFloatieForm();
			this.host.DesignerClient.UpdateFloatieDeactivated();
		}
		base.OnDeactivate(e);
	}

	protected override void OnKeyDown(KeyEventArgs e)
	{
		// Only a plain Escape, with no modifier keys, closes the form.
		if (e.KeyCode == Keys.Escape && !e.Alt && !e.Control && !e.Shift)
		{
			e.Handled = true;
			if (!this.isClosing)
				this.Close();
		}
		base.OnKeyDown(e);
	}

	private void SetHandler(System.Collections.IEnumerable controls)
	{
		foreach (Control control in controls)
		{
			if (control is ComboBox)
			{
				((ComboBox)control).DropDown += new EventHandler(OnPropertyDropDown);
				((ComboBox)control).DropDownClosed += new EventHandler(OnPropertyDropDownClosed);
			}
			SetHandler(control.Controls);
		}
	}

	private void RemoveHandler(System.Collections.IEnumerable controls)
	{
		foreach (Control control in controls)
		{
            if (control is ComboBox)
            {
                ((ComboBox)control).DropDown -= new EventHandler(OnPropertyDropDown);
                ((ComboBox)control).DropDownClosed -= new EventHandler(OnPropertyDropDownClosed);
            }
            RemoveHandler(control.Controls);
		}
	}

	private void OnPropertyDropDown(object sender, EventArgs e)
	{
		this.dropDownActive = true;
	}

	private void OnPropertyDropDownClosed(object sender, EventArgs e)
	{
		this.dropDownActive = false;
		// Deactivation was ignored while the list was open, so if another process now has the
		// foreground the form closes here.
		if (!ForegroundProcess.IsOwnProcessForeground)
			this.Close();
	}

	protected void OnResetLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
	{
		// Ignored during a load; otherwise resets, then reloads the controls to show the reset
		// values.
		if (!this.IsUpdating)
		{
			this.ResetProperties();
			RefreshState();
		}
	}

	/// <summary>
	/// Returns true only when a file was chosen and decoded. An undecodable file shows an error and
	/// leaves image null.
	/// </summary>
	internal bool BrowseImage(out Image image)
    {
		image = null;
		bool result = false;
		var openFileDialog = new OpenFileDialog();
		openFileDialog.RestoreDirectory = false;
		openFileDialog.Filter = DesignStrings.MiscStrings.ImageFileMask;
		if (openFileDialog.ShowDialog() == DialogResult.OK)
		{
			var stream = openFileDialog.OpenFile();
			if (stream != null)
			{
				try
				{
					image = Image.FromStream(stream);
					result = true;
				}
				catch
				{
					MessageBox.Show(DesignStrings.MiscStrings.InvalidImageFile, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Draws an X from seven rows of 2×1 cells along both diagonals in an 8×7 area. Row 0 fills x
	/// and x+6; row 3 puts both cells at x+3.
	/// </summary>
	public static void DrawGripDots(Graphics graphics, Brush brush, int x, int y)
	{
		Rectangle rect = new Rectangle(0, 0, 2, 1);

		for (int cnt = 0; cnt < 7; cnt++)
		{
			rect.X = x + cnt;
			rect.Y = y + cnt;
			graphics.FillRectangle(brush, rect);
			rect.X = x + 6 - cnt;
			graphics.FillRectangle(brush, rect);
		}
	}

	void DrawButton(Graphics graphics, Rectangle bounds, Brush bkgBrush, Brush gripperBrush, Pen borderPen)
	{
		graphics.FillRectangle(bkgBrush, bounds);
		// Centers the 8×7 pattern: a 14×15 button puts it at left+3, top+4.
		DrawGripDots(graphics, gripperBrush, bounds.Left + (bounds.Width - 8) / 2, bounds.Top + (bounds.Height - 7) / 2);
		if (borderPen != null)
			graphics.DrawRectangle(borderPen, bounds.Left, bounds.Top, bounds.Width - 1, bounds.Height - 1);
	}

	private void OnCloseBtnPaint(object sender, PaintEventArgs e)
	{
		// Normal: caption colour, no border. Hover: adds a border. Pressed while hovered:
		// inactive-caption background.
		Pen pen = null;
		Brush backBrush = SystemBrushes.ActiveCaption;
		if (this.mIsCloseBtnEntered)
		{
			pen = SystemPens.ActiveCaptionText;
			if (this.mIsCloseBtnPressed)
				backBrush = SystemBrushes.InactiveCaption;
		}
		DrawButton(e.Graphics, this.btnClose.ClientRectangle, backBrush, SystemBrushes.ActiveCaptionText, pen);
	}

	private void OnCloseBtnMouseEnter(object sender, EventArgs e)
	{
		this.mIsCloseBtnEntered = true;
		this.btnClose.Invalidate();
	}

	private void OnCloseBtnMouseLeave(object sender, EventArgs e)
	{
		this.mIsCloseBtnEntered = false;
		this.btnClose.Invalidate();
	}

	private void OnCloseBtnMouseDown(object sender, MouseEventArgs e)
	{
		this.mIsCloseBtnPressed = true;
		this.btnClose.Invalidate();
	}

	private void OnCloseBtnMouseUp(object sender, MouseEventArgs e)
	{
		this.mIsCloseBtnPressed = false;
		this.btnClose.Invalidate();
	}


	private void OnBtnClickClick(object sender, EventArgs e)
	{
		if (!this.isClosing)
			this.Close();
	}

	private void OnTitleClick(object sender, EventArgs e)
	{
		if (!this.isClosing)
			this.Close();
	}

	private void ResetFormMovement()
	{
		if (this.inMove == DragState.Idle)
		{
			this.inMove = DragState.Pending;
			this.lastMouse = System.Windows.Forms.Cursor.Position;
		}
	}

	private void ProceedFormMovement()
	{
		if (this.inMove != DragState.Idle)
		{
			// If the left button was released where no MouseUp reached us, the drag is dropped.
			if (Control.MouseButtons != MouseButtons.Left)
			{
				CancelFormMovement();
				return;
			}
			if (this.inMove == DragState.Pending)
			{
				this.inMove = DragState.Dragging;
				this.Opacity = FADE_OPACITY;
				// Capture sends later moves to the form itself, so the form's OnMouseMove override
				// keeps the drag going.
				this.Capture = true;
			}
			Point mouse = System.Windows.Forms.Cursor.Position;
			// Moves by the cursor delta in screen coordinates: from (100,50) to (104,47) shifts
			// the form by (4,-3).
			int dx = mouse.X - this.lastMouse.X;
			int dy = mouse.Y - this.lastMouse.Y;
			this.lastMouse = mouse;
			Point loc = this.Location;
			loc.Offset(dx, dy);
			this.Location = loc;
		}
	}

	private void CancelFormMovement()
	{
		if (this.inMove != DragState.Idle)
		{
			this.Capture = false;
			if (this.Opacity != 1d)
				this.Opacity = 1d;
			this.lastMouse = Point.Empty;
			this.inMove = DragState.Idle;
		}
	}

	private void OnMouseDown(object sender, MouseEventArgs e)
	{
		if (e.Button == MouseButtons.Left)
			ResetFormMovement();
	}

	private void OnMouseMove(object sender, MouseEventArgs e)
	{
		ProceedFormMovement();
	}

	private void OnMouseUp(object sender, MouseEventArgs e)
	{
		CancelFormMovement();
	}

	protected override void OnMouseDown(MouseEventArgs e)
	{
		// A press on the form surface itself ends any drag left over from the caption.
		CancelFormMovement();
		base.OnMouseDown(e);
	}

	protected override void OnMouseMove(MouseEventArgs e)
	{
		base.OnMouseMove(e);
		ProceedFormMovement();
	}

	protected override void OnMouseUp(MouseEventArgs e)
	{
		base.OnMouseUp(e);
		CancelFormMovement();
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && (components != null))
			components.Dispose();
		base.Dispose(disposing);
	}

	#endregion
}
