/*
 * Wraps an InnerTextBox in a StyledControl that paints its own frame. The outer control draws the
 * background and border through base.Renderer.DrawTextBox and places the inner box in its client
 * area or in the renderer's content bounds. Font, fore colour, cursor and enabled state are
 * mirrored onto the inner box, and key presses from either control go to HandleKeyDown. Text
 * changes raise ValueChanged unless base.IsUpdating is set. The new Renderer, ScaleFactor and
 * IsUpdating properties shadow base members and give the inner box's Text, its ReadOnly flag and
 * the inner box itself.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using C1.FenleVel;

/// <summary>
/// Text box control used by the preview user interface.
/// </summary>
[ToolboxItem(false)]
internal class PreviewTextBox : StyledControl, IValueProvider, IScalableControl
{
	InnerTextBox m_textBox;
	bool m_isReady;
	bool m_useBorderInset;
	EventHandler m_valueChanged;
	//---------------------------------------------------------------------
	public PreviewTextBox()
	{
		// The inner box must exist before RefreshLayout positions it.
		InitializeTextBox();
		RefreshLayout();
	}
	//---------------------------------------------------------------------
	protected virtual void InitializeTextBox()
	{
		// The setup runs between BeginUpdate and EndUpdate, with EndUpdate in finally so update
		// mode ends even if setup throws. While updating, the font and fore-colour handlers return
		// early.
		BeginUpdate();
		try
		{
			m_textBox = new InnerTextBox();
			m_textBox.Parent = this;
			m_textBox.KeyDown += new KeyEventHandler(OnTextBoxKeyDown);
			m_textBox.TextChanged += new EventHandler(OnTextBoxTextChanged);
			// The inner box takes the control's colours as they are now, before the outer
			// BackColor is set to the window colour below.
			m_textBox.BackColor = BackColor;
			m_textBox.ForeColor = ForeColor;
			SubscribeChild(m_textBox);
			BackColor = SystemColors.Window;
			TabStop = true;
			// The outer control is not selectable itself, and OnEnter passes focus to the inner
			// box. The control paints everything itself in OnPaint.
			SetStyle(ControlStyles.Selectable, false);
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
		}
		finally
		{
			EndUpdate();
		}
	}
	//---------------------------------------------------------------------
	protected virtual void RaiseValueChanged()
	{
		if (m_valueChanged != null)
		{
			m_valueChanged(this, EventArgs.Empty);
		}
	}
	//---------------------------------------------------------------------
	protected override void OnKeyDown(KeyEventArgs e)
	{
		base.OnKeyDown(e);
		HandleKeyDown(e);
	}
	//---------------------------------------------------------------------
	protected void OnTextBoxKeyDown(object sender, KeyEventArgs e)
	{
		HandleKeyDown(e);
	}
	//---------------------------------------------------------------------
	protected void OnTextBoxTextChanged(object sender, EventArgs e)
	{
		// Text changes made during an update raise no ValueChanged.
		if (base.IsUpdating)
			return;
		RaiseValueChanged();
	}
	//---------------------------------------------------------------------
	protected virtual string GetValue()
	{
		return Renderer;
	}
	//---------------------------------------------------------------------
	protected virtual void SetValue(object value)
	{
		// A value that is not a string is passed on as null.
		Renderer = value as string;
	}
	//---------------------------------------------------------------------
	protected override void OnEnter(EventArgs e)
	{
		// Focus moves to the inner box before the base Enter handling runs.
		m_textBox.Focus();
		base.OnEnter(e);
	}
	//---------------------------------------------------------------------
	protected override void Dispose(bool disposing)
	{
		// The null check makes a second Dispose skip the inner-box cleanup.
		base.Dispose(disposing);
		if (m_textBox != null)
		{
			UnsubscribeChild(m_textBox);
			m_textBox.KeyDown -= new KeyEventHandler(OnTextBoxKeyDown);
			m_textBox.KeyUp -= new KeyEventHandler(OnTextBoxTextChanged);
			m_textBox.Dispose();
			m_textBox = null;
		}
	}
	//---------------------------------------------------------------------
	protected override void OnFontChanged(EventArgs e)
	{
		// During an update, neither the inner box nor the base handler sees the change, so
		// FontChanged is not raised then; OnForeColorChanged does the same.
		if (base.IsUpdating)
			return;
		m_textBox.Font = Font;
		base.OnFontChanged(e);
	}
	//---------------------------------------------------------------------
	protected override void OnForeColorChanged(EventArgs e)
	{
		if (base.IsUpdating)
			return;
		m_textBox.ForeColor = ForeColor;
		base.OnForeColorChanged(e);
	}
	//---------------------------------------------------------------------
	protected override void OnEnabledChanged(EventArgs e)
	{
		base.OnEnabledChanged(e);
		// When disabled, the inner text shows in SystemColors.GrayText; enabling restores the
		// control's ForeColor.
		if (Enabled)
		{
			m_textBox.ForeColor = ForeColor;
			return;
		}
		m_textBox.ForeColor = SystemColors.GrayText;
	}
	//---------------------------------------------------------------------
	protected override void OnCursorChanged(EventArgs e)
	{
		m_textBox.Cursor = Cursor;
		base.OnCursorChanged(e);
	}
	//---------------------------------------------------------------------
	protected override void OnPaint(PaintEventArgs e)
	{
		// Colours still equal to the WinForms defaults are passed as Color.Empty, together with
		// the current state and UseBorderInset.
		base.Renderer.DrawTextBox(Handle, e.Graphics, ClientRectangle, CurrentState,
			BackColor == Control.DefaultBackColor ? Color.Empty : BackColor,
			ForeColor == Control.DefaultForeColor ? Color.Empty : ForeColor,
			base.ScaleFactor, UseBorderInset);
	}
	//---------------------------------------------------------------------
	protected override void RefreshLayout()
	{
		Rectangle bounds;
		// With a border inset, the inner box fits the renderer's content bounds; otherwise it
		// fills the whole client area. Either way it is scaled by base.ScaleFactor.
		if (m_useBorderInset)
			bounds = base.Renderer.GetContentBounds(ClientRectangle, base.ScaleFactor);
		else
			bounds = ClientRectangle;
		m_textBox.SetScaledBounds(bounds, base.ScaleFactor);
		Refresh();
	}
	//---------------------------------------------------------------------
	protected override ControlState CurrentState
	{
		get
		{
			ControlState state = base.CurrentState;
			// A read-only inner box adds ControlState.ReadOnly to the inherited state used in
			// painting.
			if (ScaleFactor)
				state |= ControlState.ReadOnly;
			return state;
		}
	}
	//---------------------------------------------------------------------
	/// <summary>
	/// Gets the inner text box.
	/// </summary>
	protected new InnerTextBox IsUpdating
	{
		get { return m_textBox; }
	}
	//---------------------------------------------------------------------
	public override bool Focused
	{
		get
		{
			// Counts as focused when either the outer control or the inner box has focus; the null
			// check covers a disposed inner box.
			if (base.Focused)
				return true;
			if (m_textBox != null && m_textBox.Focused)
				return true;
			return false;
		}
	}
	//---------------------------------------------------------------------
	/// <summary>
	/// Gets or sets the text of the inner text box.
	/// </summary>
	public new string Renderer
	{
		get { return m_textBox.Text; }
		set { m_textBox.Text = value; }
	}
	//---------------------------------------------------------------------
	/// <summary>
	/// Gets or sets whether the inner text box is read-only.
	/// </summary>
	public new bool ScaleFactor
	{
		get { return m_textBox.ReadOnly; }
		set
		{
			// An unchanged value returns early, and a change repaints so the ReadOnly state shows.
			if (m_textBox.ReadOnly == value)
				return;
			m_textBox.ReadOnly = value;
			Refresh();
		}
	}
	//---------------------------------------------------------------------
	public char PasswordChar
	{
		get { return m_textBox.PasswordChar; }
		set { m_textBox.PasswordChar = value; }
	}
	//---------------------------------------------------------------------
	public bool IsReady
	{
		get { return m_isReady; }
		set { m_isReady = value; }
	}
	//---------------------------------------------------------------------
	public bool UseBorderInset
	{
		get { return m_useBorderInset; }
		// Takes effect at the next RefreshLayout or paint; setting it does not refresh the control
		// by itself.
		set { m_useBorderInset = value; }
	}
	//---------------------------------------------------------------------
	public event EventHandler ValueChanged
	{
		add { m_valueChanged += value; }
		remove { m_valueChanged -= value; }
	}
	//---------------------------------------------------------------------
	object IValueProvider.Value
	{
		// Goes through the virtual GetValue and SetValue, so derived classes can override the
		// conversion.
		get { return GetValue(); }
		set { SetValue(value); }
	}
	//---------------------------------------------------------------------
	event EventHandler IValueProvider.ValueChanged
	{
		// Forwards to the public ValueChanged event, so both share one handler list.
		add { ValueChanged += value; }
		remove { ValueChanged -= value; }
	}
}
