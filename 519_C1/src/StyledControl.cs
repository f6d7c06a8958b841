/*
 * Base for the styled controls: it keeps an update counter, a forms style, a scale factor and a
 * flag for whether the mouse is outside, and paints through a renderer chosen by the current
 * style. Mouse events of child controls are re-raised as the control's own events, with their
 * coordinates shifted into its client space. Subclasses override RefreshLayout and HandleKeyDown;
 * layout is rerun when the bounds or scale change, when the style changes, and when system user
 * preferences change once a handle exists.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using Microsoft.Win32;
using C1.FenleVel;

/// <summary>
/// Base control painted by forms style.
/// </summary>
[ToolboxItem(false)]
internal class StyledControl : Control
{
	#region ** fields

	internal const FormsStyleEnum DefaultFormsStyle = FormsStyleEnum.Acrobat;

	// update counter:
	private int _update;

	// forms style:
	private FormsStyleEnum _style;

	// mouse is outside of control:
	private bool _mouseOutside = true;

	// scaling factor:
	private double _scalingFactor = 1.0;

	#endregion ** fields

	public StyledControl()
	{
		// The static SystemEvents event keeps a reference to this control until Dispose removes
		// the handler.
		SystemEvents.UserPreferenceChanged += new
			UserPreferenceChangedEventHandler(OnUserPreferenceChanged);
	}

	protected override void Dispose(bool disposing)
	{
		base.Dispose(disposing);

		// A new delegate for the same method on the same instance compares equal, so this removes
		// the handler added in the constructor.
		SystemEvents.UserPreferenceChanged -= new
			UserPreferenceChangedEventHandler(OnUserPreferenceChanged);
	}

	#region ** child controls

	protected virtual void OnUserPreferenceChanged(object sender, UserPreferenceChangedEventArgs e)
	{
		// Layout runs only once a handle exists, so subclasses whose parts are created later are
		// not laid out early.
		if (IsHandleCreated)
		{
			RefreshLayout();
		}
	}

	protected void BeginUpdate()
	{
		// A counter, not a flag: IsUpdating stays true until every BeginUpdate has a matching
		// EndUpdate.
		_update++;
	}

	protected void EndUpdate()
	{
		_update--;
	}

	/// <summary>
	/// Each handler attached here must be detached by UnsubscribeChild before the child is
	/// disposed.
	/// </summary>
	protected void SubscribeChild(Control child)
	{
		child.MouseDown += new MouseEventHandler(OnChildMouseDown);
		child.MouseUp += new MouseEventHandler(OnChildMouseUp);
		child.Click += new EventHandler(OnChildClick);
		child.MouseEnter += new EventHandler(OnChildMouseEnter);
		child.MouseLeave += new EventHandler(OnChildMouseLeave);
	}

	protected void UnsubscribeChild(Control child)
	{
		child.MouseDown -= new MouseEventHandler(OnChildMouseDown);
		child.MouseUp -= new MouseEventHandler(OnChildMouseUp);
		child.Click -= new EventHandler(OnChildClick);
		child.MouseEnter -= new EventHandler(OnChildMouseEnter);
		child.MouseLeave -= new EventHandler(OnChildMouseLeave);
	}

	// forward mouse events of child controls in own coordinates:
	protected virtual void OnChildMouseDown(object sender, MouseEventArgs e)
	{
		Control child = sender as Control;
		// Child coordinates are shifted by the child's position; a child at Left 100 reporting X 5
		// gives X 105 here.
		if (child != null)
			OnMouseDown(new MouseEventArgs(e.Button, e.Clicks, e.X + child.Left, e.Y + child.Top, e.Delta));
	}

	protected virtual void OnChildMouseUp(object sender, MouseEventArgs e)
	{
		Control child = sender as Control;
		if (child != null)
			OnMouseUp(new MouseEventArgs(e.Button, e.Clicks, e.X + child.Left, e.Y + child.Top, e.Delta));
	}

	protected virtual void OnChildClick(object sender, EventArgs e)
	{
		OnClick(e);
	}

	protected void OnChildMouseEnter(object sender, EventArgs e)
	{
		// OnMouseEnter, overridden below, clears the flag and raises the base event, so moving
		// between the control and its children raises enter only once.
		if (_mouseOutside)
		{
			OnMouseEnter(e);
			_mouseOutside = false;
		}
	}

	protected void OnChildMouseLeave(object sender, EventArgs e)
	{
		// Leaving a child counts as leaving only when the cursor is also outside the whole
		// control.
		if (!ControlUtils.IsMouseOver(this))
		{
			_mouseOutside = true;
			OnMouseLeave(e);
		}
	}

	#endregion ** child controls

	#region ** overrides

	// handling KeyDown
	protected virtual void HandleKeyDown(KeyEventArgs e)
	{
	}

	// update layout of parts
	protected virtual void RefreshLayout()
	{
	}

	protected override void OnMouseEnter(EventArgs e)
	{
		if (_mouseOutside)
		{
			_mouseOutside = false;
			base.OnMouseEnter(e);
		}
	}

	protected override void OnMouseLeave(EventArgs e)
	{
		if (!ControlUtils.IsMouseOver(this))
		{
			_mouseOutside = true;
			base.OnMouseLeave(e);
		}
	}

	protected override void OnEnter(EventArgs e)
	{
		// Refresh repaints at once, so the focused state from CurrentState is drawn right away.
		Refresh();

		base.OnEnter(e);
	}

	protected override void OnLeave(EventArgs e)
	{
		Refresh();

		base.OnLeave(e);
	}

	protected override void OnKeyDown(KeyEventArgs e)
	{
		base.OnKeyDown(e);

		// HandleKeyDown runs after KeyDown subscribers, so they can set Handled to stop it.
		HandleKeyDown(e);
	}

	#endregion ** overrides

	#region ** members

	protected bool IsUpdating
	{
		get
		{
			return _update != 0;
		}
	}

	protected StyleRenderer Renderer
	{
		get
		{
			return StyleRenderer.m_m(_style);
		}
	}

	protected virtual ControlState CurrentState
	{
		get
		{
			ControlState state = ControlState.None;

			if (Focused)
				state |= ControlState.Focused;

			if (!Enabled)
				state |= ControlState.Disabled;

			if (ControlUtils.IsMouseOver(this))
				state |= ControlState.Mouse;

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

		// The factor is stored before base SetBounds, so RefreshLayout sees the new value; a
		// change from 1.0 to 1.0000005 with the same bounds is below 1e-6 and returns early.
		_scalingFactor = scalingFactor;
		base.SetBounds(x, y, width, height);

		RefreshLayout();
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

			_style = value;

			// Layout is rerun because the part sizes depend on the style's renderer.
			RefreshLayout();
		}
	}

	#endregion ** members
}
