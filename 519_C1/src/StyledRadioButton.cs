/*
 * Radio button drawn wholly by a renderer chosen by its forms style, with checking done by hand.
 * AutoCheck is off; a click sets Checked unless Locked is true, and any change to Checked raises
 * one shared value-changed delegate. Space key and mouse button set a pressed flag that
 * CurrentState passes to the renderer together with focus, hover, enabled and checked state.
 * Through IValueProvider the value is the Checked bool, and SetBounds with a factor stores the
 * scale used in painting.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using C1.FenleVel;

/// <summary>
/// RadioButton for acrobat skin.
/// </summary>
[ToolboxItem(false)]
internal class StyledRadioButton : RadioButton, IValueProvider, IScalableControl
{
	private int _paint;
	private double _scalingFactor = 1.0f;
	private bool _push;
	// FormsStyle field:
	private FormsStyleEnum _style;

	// need to store bench state manually:
	private bool _benchmark;

	// focus index:
	private int _tabIndex = -1;

	// event:
	private EventHandler _onValueChanged;

	public StyledRadioButton()
	{
		// The renderer paints everything, including background, in one pass.
		SetStyle(ControlStyles.UserPaint, true);
		SetStyle(ControlStyles.AllPaintingInWmPaint, true);

		TabStop = true;

		// Checking is done in OnClick instead, so Locked can block it.
		AutoCheck = false;
	}

	#region ** overrides

	protected void BeginUpdate()
	{
		_paint++;
	}

	protected void EndUpdate()
	{
		_paint--;
	}

	protected virtual void RaiseValueChanged()
	{
		if (_onValueChanged != null)
			_onValueChanged(this, EventArgs.Empty);
	}

	protected override void OnCheckedChanged(EventArgs e)
	{
		// Raised after base, so CheckedChanged subscribers run before Changed ones, on both
		// checking and unchecking.
		base.OnCheckedChanged(e);

		// fire value changed:
		RaiseValueChanged();
	}

    protected override void OnKeyDown(KeyEventArgs e)
	{
		// pressed state:
		if (e.KeyData == Keys.Space && e.Modifiers == Keys.None)
		{
			// KeyData equal to Keys.Space already implies no modifiers; Shift+Space does not show
			// the pressed state.
			_push = true;
			Invalidate();
		}

		base.OnKeyDown(e);
	}

	protected override void OnKeyUp(KeyEventArgs e)
	{
		// released state:
		if (e.KeyData == Keys.Space && e.Modifiers == Keys.None)
		{
			_push = false;
			Invalidate();
		}

		base.OnKeyUp(e);
	}

	protected override void OnMouseDown(MouseEventArgs e)
	{
		_push = true;
		Invalidate();

		base.OnMouseDown(e);
	}

    protected override void OnMouseUp(MouseEventArgs e)
	{
		_push = false;
		Invalidate();

		base.OnMouseUp(e);
	}

	protected override void OnClick(EventArgs e)
	{
		// A locked button still raises Click through base but keeps its state; clicking an already
		// checked button sets the same value and changes nothing.
		if (!Locked)
			Checked = true;

		base.OnClick(e);
	}

	protected override void OnPaint(PaintEventArgs e)
	{
		// Default colors go as Color.Empty so the renderer uses its style colors; Parent.BackColor
		// is read, so a parent is needed while painting.
		Renderer.vsbl(Handle, e.Graphics, ClientRectangle, CurrentState,
			BackColor == Control.DefaultBackColor ? Color.Empty : BackColor,
			ForeColor == Control.DefaultForeColor ? Color.Empty : ForeColor,
			Text, Font, Parent.BackColor, TextAlign, CheckAlign,
			ScaleFactor);
	}

	#endregion ** overrides

	#region ** members

	protected void ApplyFormsStyle(FormsStyleEnum fsStyle)
	{
		this._style = fsStyle;

		// repaint:
		Invalidate();
		// Update paints the invalidated area at once instead of waiting for the next paint
		// message.
		Update();
	}

	protected StyleRenderer Renderer
	{
		get
		{
			return StyleRenderer.m_m(_style);
		}
	}

	protected ControlState CurrentState
	{
		get
		{
			ControlState state = ControlState.None;

			if (Enabled == false)
				state |= ControlState.Disabled;

			if (Focused == true)
				state |= ControlState.Focused;

			if (ControlUtils.IsMouseOver(this) == true)
				state |= ControlState.Mouse;

			if (_push == true)
				state |= ControlState.Pressed;

			if (this.IsDefault == true)
				state |= ControlState.Default;

			// Exactly one of Checked and Unchecked is always set.
			if (Checked == true)
				state |= ControlState.Checked;
			else
				state |= ControlState.Unchecked;

			return state;
		}
	}

	public virtual void SetBounds(int x, int y, int width, int height, double scalingFactor)
	{
		Rectangle bounds = Bounds;

		// no change:
		if (x == bounds.X && y == bounds.Y &&
			width == bounds.Width && height == bounds.Height &&
			Math.Abs(scalingFactor - ScaleFactor) < 1e-6)
			return;

		_scalingFactor = scalingFactor;
		// Four arguments pick the inherited Control.SetBounds, not this method; unlike
		// StyledControl, no layout step follows.
		SetBounds(x, y, width, height);
	}

	public static Size MeasureRadioText(string text, Font font,
		ContentAlignment textAlign, ContentAlignment checkAlign)
	{
		// A temporary RadioButton with the same text, font and alignments gives the size of a real
		// one.
		using (RadioButton realControl = new RadioButton())
		{
			realControl.Text = text;
			realControl.Font = font;
			realControl.TextAlign = textAlign;
			realControl.CheckAlign = checkAlign;

			return realControl.PreferredSize;
		}
	}

	public bool Locked
	{
		get
		{
			return _benchmark;
		}
		set
		{
			_benchmark = value;
		}
	}

	public double ScaleFactor
	{
		get
		{
			return _scalingFactor;
		}
	}

	/// <summary>
	/// Gets or sets forms style.
	/// </summary>
	public FormsStyleEnum FormsStyle
	{
		get
		{
			return _style;
		}
		set
		{
			if (_style == value)
				return;

			ApplyFormsStyle(value);
		}
	}

	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
	EditorBrowsable(EditorBrowsableState.Never)]
	public bool DesignerHidden
	{
		// Always false; the setter ignores its value.
		get { return false; }
		set { }
	}

	public int FocusIndex
	{
		get
		{
			return _tabIndex;
		}
		set
		{
			if (_tabIndex == value)
				return;

			_tabIndex = value;

			// repaint:
			Invalidate();
		}
	}

	/// <summary>
	/// Changed and IValueProvider.ValueChanged share one delegate field, so a handler added through
	/// either can be removed through either.
	/// </summary>
	public event EventHandler Changed
	{
		add
		{
			_onValueChanged += value;
		}
		remove
		{
			_onValueChanged -= value;
		}
	}

	#region ** IValueProvider implementation

	object IValueProvider.Value
	{
		get
		{
			return Checked;
		}
		set
		{
			// A value that is not a boxed bool throws InvalidCastException, and null throws
			// NullReferenceException on unboxing.
			Checked = (bool)value;
		}
	}

	event EventHandler IValueProvider.ValueChanged
	{
		add
		{
			_onValueChanged += value;
		}
		remove
		{
			_onValueChanged -= value;
		}
	}

	#endregion

	#endregion ** members

}
