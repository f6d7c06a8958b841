using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using C1.FenleVel;

#if !PRINT_CORE // another recovery, over 519's styled controls (left out), of 019's ComboBoxControl (taken)
/// <summary>
/// Owner-drawn combobox with a drop-down list.
/// </summary>
[ToolboxItem(false)]
internal class DropDownComboBox : PreviewTextBox
{
	#region ** fields

	// drop down button:
	private DropDownButton _button;

	// popup list:
	private DropDownForm _popupList;

	// box size:
	private int _sizeBox = int.MinValue;

	// items limit:
	private int _maxItems = 8;

	private ComboBoxStyle _style = ComboBoxStyle.DropDown;

	#endregion ** fields

	public DropDownComboBox()
	{
	}

	private DropDownForm.DropDownListBox PopupListBox
	{
		get
		{
			return _popupList.ListBox;
		}
	}

	#region ** overrides

	protected void ComputeLayout(out Rectangle inner, out Rectangle button)
	{
		Rectangle bounds;
		if (UseBorderInset)
			bounds = Renderer.hyk(ClientRectangle, ((StyledControl)this).ScaleFactor);
		else
			bounds = ClientRectangle;

		// button at the right side:
		button = new Rectangle();
		// Width follows the system scroll bar width scaled by ScaleFactor, so at a factor of 1.5 a
		// 17 pixel scroll bar gives a 26 pixel button (rounded by Utils.Round).
		button.Width = Utils.Round(SystemInformation.VerticalScrollBarWidth * ((StyledControl)this).ScaleFactor);
		button.Height = bounds.Height;
		button.X = bounds.Right - button.Width;
		button.Y = bounds.Top;

		// text part:
		inner = bounds;
		// The text part keeps the full height and loses only the button width on the right, so
		// both parts together cover the bounds exactly.
		inner.Width -= button.Width;
	}

	/// <summary>
	/// Child creation runs inside BeginUpdate/EndUpdate, and the finally block keeps the update
	/// counter balanced even if a constructor throws.
	/// </summary>
	protected override void InitializeTextBox()
	{
		BeginUpdate();
		try
		{
			_button = new DropDownButton(this);
			_button.Parent = this;
			SubscribeChild(_button);

			_popupList = new DropDownForm(this);

			base.InitializeTextBox();
		}
		finally
		{
			EndUpdate();
		}
	}

	protected override void Dispose(bool disposing)
	{
		// Base disposal runs first; the button is unsubscribed before being disposed so no
		// forwarded mouse handler stays attached to it.
		base.Dispose(disposing);

		// release:
		if (_button != null)
		{
			UnsubscribeChild(_button);
			_button.Dispose();
			_button = null;
		}

		if (_popupList != null)
		{
			// The pop-up is a separate top-level form, not a child control, so it has to be
			// disposed here explicitly.
			_popupList.Dispose();
			_popupList = null;
		}
	}

	/// <summary>
	/// RefreshLayout may be called before InitializeTextBox has created the button, which would
	/// throw here; callers such as OnUserPreferenceChanged check for a handle first.
	/// </summary>
	protected override void RefreshLayout()
	{
		Rectangle outer, inner;

		// get bounds:
		ComputeLayout(out inner, out outer);

		// button:
		_button.SetBounds(outer.X, outer.Y, outer.Width, outer.Height);

		// text box:
		IsUpdating.m_d(inner, ((StyledControl)this).ScaleFactor);

		// list box:
		PopupListBox.ItemHeight = PopupListBox.MeasureItemHeight();

		Refresh();
	}

	// handling KeyDown
	protected override void HandleKeyDown(KeyEventArgs e)
	{
		// A key already handled by an earlier handler must not toggle the drop-down a second time.
		if (e.Handled)
			return;

		// drop down/up:
		if (e.Modifiers == Keys.Alt &&
			(e.KeyCode == Keys.Down || e.KeyCode == Keys.Up))
		{
			// Marked handled so Alt+Up/Down does not also move the caret or selection.
			e.Handled = true;

			// hide/show:
			if (_popupList == null || !_popupList.Visible)
				ShowDropDown();
			else
				HideDropDown();
		}
	}

	protected override void OnPaint(PaintEventArgs e)
	{
		Rectangle outer, inner;
		ComputeLayout(out inner, out outer);

		// Default colors are passed as Color.Empty so the renderer uses its own style colors
		// instead of the system defaults.
		Renderer.xgq(Handle, e.Graphics, ClientRectangle, CurrentState,
			BackColor == Control.DefaultBackColor ? Color.Empty : BackColor,
			ForeColor == Control.DefaultForeColor ? Color.Empty : ForeColor,
			SelectedText, Font, inner,
			this._style == ComboBoxStyle.DropDownList,
			((StyledControl)this).ScaleFactor, UseBorderInset);
	}

	// handle color changes:
	protected override void OnBackColorChanged(EventArgs e)
	{
		base.OnBackColorChanged(e);

		// list box:
		if (PopupListBox != null)
			PopupListBox.BackColor = BackColor;
	}

	protected override void OnForeColorChanged(EventArgs e)
	{
		base.OnForeColorChanged(e);

		// list box:
		if (PopupListBox != null)
			PopupListBox.ForeColor = ForeColor;
	}

	// mouse at combobox:
	protected override void OnMouseDown(MouseEventArgs e)
	{
		// show droppdown on click at "box"
		if (_style == ComboBoxStyle.DropDownList)
		{
			// Focus is taken before showing so the control is focused while the list is open in
			// DropDownList style, where the text box is hidden.
			Focus();
			ShowDropDown();
		}

		base.OnMouseDown(e);
	}

	// support for enabled/disabled state:
	protected override void OnEnabledChanged(EventArgs e)
	{
		_button.Enabled = Enabled;

		base.OnEnabledChanged(e);
	}
	#endregion ** overrides

	#region ** value support

	protected override string GetValue()
	{
		return CurrentValue;
	}

	protected override void SetValue(object value)
	{
		CurrentValue = value as string;
	}
	#endregion

	#region ** internal members

	internal void ShowDropDown()
	{
		// Nothing is shown while the base ScaleFactor test is true.
		if (base.ScaleFactor)
			return;

		// calc boundaries:
		int width = this._sizeBox == int.MinValue ?
			Size.Width :
			Utils.Round(this._sizeBox * ((StyledControl)this).ScaleFactor);
		// The visible item count is clamped to 1..MaxItems, so an empty list still gets one row;
		// for example 20 items with MaxItems 8 gives 8 rows.
		int items = Math.Max(1, Math.Min(MaxItems, Items.Count));
		// The extra 2 pixels leave room for the one pixel FixedSingle border at the top and
		// bottom.
		int height = items * PopupListBox.MeasureItemHeight() + 2;

		Rectangle workingArea;
		// With several monitors the whole virtual screen is the limit, otherwise only the primary
		// working area, which excludes the taskbar.
		if (SystemInformation.MonitorCount > 1)
		{
			workingArea = SystemInformation.VirtualScreen;
		}
		else
		{
			workingArea = SystemInformation.WorkingArea;
		}

		Point pos = new Point(Location.X, Bottom);
		// Location and Bottom are in the parent's coordinates, so the point is converted through
		// the parent.
		pos = Parent.PointToScreen(pos);

		// screen bounds:
		if (pos.X + width > workingArea.Right)
			pos.X -= (pos.X + width - workingArea.Right);

		// When there is no room below, the list opens above the control: the control height plus
		// the list height is subtracted.
		if (pos.Y + height > workingArea.Bottom)
			pos.Y = pos.Y - Height - height;

		// The selection is set with notification suppressed, so opening the list does not commit a
		// value.
		PopupListBox.SuppressNotify();
		try
		{
			// current item:
			if (this._style == ComboBoxStyle.DropDown)
				for (int i = 0; i < Items.Count; i++)
					if (Items[i].ToString() == IsUpdating.Text)
					{
						PopupListBox.SelectedIndex = i;
						break;
					}
		}
		finally
		{
			PopupListBox.ResumeNotify();
		}

		// bounds & visible:
		_popupList.SetBounds(pos.X, pos.Y, width, height);
		// Bounds are set both before and after Show so the form ends up with the requested size.
		_popupList.Show();
		// IMPORTANT! window sizing bug -> set bounds again...
		_popupList.SetBounds(pos.X, pos.Y, width, height);

		// scroll to selected item when the list does not fit:
		if (PopupListBox.SelectedIndex >= 0 &&
			PopupListBox.SelectedIndex >= items)
			PopupListBox.TopIndex = PopupListBox.SelectedIndex - items + 1 /*count from 0 */;

		// Redraw upon style DropDownList
		if (this._style == ComboBoxStyle.DropDownList)
			Refresh();

	}

	internal void HideDropDown()
	{
		if (_popupList == null)
			return;

		// hide list:
		_popupList.Hide();

		// focus on edit text box:
		IsUpdating.Focus();

		// The repaint shows the drop-down button and box in their closed state.
		Refresh();
	}

	internal void CommitSelection()
	{
		// A selection outside the item range, including -1, commits nothing.
		if (PopupListBox.SelectedIndex >= 0 &&
			PopupListBox.SelectedIndex < Items.Count)
		{
			IsUpdating.Text = Items[PopupListBox.SelectedIndex].ToString();

			// Only DropDownList raises the change here; in DropDown style the edited text is the
			// value.
			if (_style == ComboBoxStyle.DropDownList)
				RaiseValueChanged();

			Refresh();
		}
	}

	#endregion

	#region ** static members

	/// <summary>
	/// Gets calculated preferred size of combobox.
	/// </summary>
	public static Size MeasureDropText(string text, Font font, bool border)
	{
		// A throw-away TextBox is used so the measured size matches a real text box with the same
		// font and border.
		Size preferredSize = new Size();

		using (System.Windows.Forms.TextBox realControl = new System.Windows.Forms.TextBox())
		{
			realControl.Text = text;
			realControl.Font = font;

			if (border)
				realControl.BorderStyle = BorderStyle.Fixed3D;
			else
				realControl.BorderStyle = BorderStyle.None;

			// preferred height:
			preferredSize.Height = Math.Max(
				realControl.PreferredSize.Height,
				SystemInformation.VerticalScrollBarThumbHeight);

			if (text == null || text.Length <= 0)
			{
				// Empty text gets a minimum text width of 24 pixels plus room for the button.
				preferredSize.Width = 24 + SystemInformation.VerticalScrollBarWidth;
			}
			else
			{
				preferredSize.Width = realControl.PreferredSize.Width + SystemInformation.VerticalScrollBarWidth;
			}
		}
		return preferredSize;
	}
	#endregion ** static members

	#region ** public members

	public override bool Focused
	{
		get
		{
			// The composite counts as focused when the control itself, its text box, its list or
			// its button has focus.
			if (base.Focused == true)
				return true;

			if (IsUpdating != null && IsUpdating.Focused == true)
				return true;

			if (PopupListBox != null && PopupListBox.Focused == true)
				return true;

			if (_button != null && _button.Focused == true)
				return true;

			return false;
		}
	}

	/// <summary>
	/// Gets or sets the width of the drop-down list.
	/// </summary>
	public int BoxSize
	{
		get
		{
			// int.MinValue means no width was set, and the control width is used instead.
			return _sizeBox == int.MinValue ? Size.Width : _sizeBox;
		}
		set
		{
			this._sizeBox = value;
		}
	}

	/// <summary>
	/// Gets or sets maximum number of items appearing in dropdown list.
	/// </summary>
	public int MaxItems
	{
		get
		{
			return this._maxItems;
		}
		set
		{
			this._maxItems = value;
		}
	}

	public ComboBoxStyle ComboBoxStyle
	{
		get
		{
			return _style;
		}
		set
		{
			// Simple is not supported and is treated as DropDown.
			if (value == ComboBoxStyle.Simple)
				value = ComboBoxStyle.DropDown;

			if (_style == value)
				return;

			_style = value;

			// styles:
			SetStyle(ControlStyles.Selectable, _style == ComboBoxStyle.DropDownList);

			IsUpdating.Visible = (_style == ComboBoxStyle.DropDown);

			// focus:
			if (IsUpdating.Visible && Focused)
				IsUpdating.Focus();

			// forece refresh:
			Refresh();
		}
	}

	public System.Windows.Forms.ListBox.ObjectCollection Items
	{
		get
		{
			return PopupListBox.Items;
		}
	}

	public int SelectedIndex
	{
		get
		{
			return PopupListBox.SelectedIndex;
		}

		set
		{
			// Setting the current index again neither refreshes nor raises a change.
			if (PopupListBox.SelectedIndex == value)
				return;

			// check for error
			if (value < -1 || value >= Items.Count)
			{
				throw new ArgumentOutOfRangeException("SelectedIndex");
			}

			// Notification is suppressed so this setter raises the change exactly once, below, and
			// CommitSelection does not raise it again.
			PopupListBox.SuppressNotify();
			try
			{
				PopupListBox.SelectedIndex = value;
			}
			finally
			{
				PopupListBox.ResumeNotify();
			}

			if (this._style == ComboBoxStyle.DropDown)
				IsUpdating.Text = SelectedText;

			Refresh();

			RaiseValueChanged();
		}
	}

	public string SelectedText
	{
		get
		{
			if (SelectedIndex >= 0 && SelectedIndex < Items.Count)
			{
				return Items[SelectedIndex].ToString();
			}

			return String.Empty;
		}
	}

	public string CurrentValue
	{
		get
		{
			if (this._style == ComboBoxStyle.DropDown)
				return IsUpdating.Text;
			else
				return SelectedText;
		}

		set
		{
			// find item:
			int index = -1;
			// The first item whose text equals the value wins; if none matches the index becomes
			// -1 and the text is still set.
			for (int i = 0; i < Items.Count; i++)
			{
				if (Items[i].ToString() == value)
				{
					index = i;
					break;
				}
			}

			PopupListBox.SuppressNotify();
			try
			{
				PopupListBox.SelectedIndex = index;
			}
			finally
			{
				PopupListBox.ResumeNotify();
			}

			IsUpdating.Text = value;

			RaiseValueChanged();
		}
	}

	#endregion ** public members

	private class DropDownButton : System.Windows.Forms.Button
	{


		private DropDownComboBox _owner;

		// pressed state:
		private bool _pressed;

		public DropDownButton(DropDownComboBox owner)
				: base()
		{
			this._owner = owner;

			// The button never takes focus, so keyboard focus stays on the combobox.
			TabStop = false;
			SetStyle(ControlStyles.Selectable, false);

			// UserPaint with AllPaintingInWmPaint leaves all drawing to the renderer and avoids
			// flicker from a separate background erase.
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			// call paint method:
			_owner.Renderer.fbb(Handle, e.Graphics, ClientRectangle, CurrentState, ((StyledControl)_owner).ScaleFactor);
		}

		protected override void OnClick(EventArgs e)
		{
			// Forward to combobox...
			_owner.ShowDropDown();

			// call base:
			base.OnClick(e);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			_pressed = true;

			// Give back focus to combobox
			_owner.Focus();

			base.OnMouseDown(e);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			_pressed = false;

			base.OnMouseUp(e);
		}

		protected ControlState CurrentState
		{
			get
			{
				// Without a handle the state is None, so no hover test is made.
				if (!IsHandleCreated)
					return ControlState.None;

				ControlState state = ControlState.None;
				if (_pressed)
					state |= ControlState.Pressed;

				if (ControlUtils.IsMouseOver(this))
					state |= ControlState.Mouse;

				if (!Enabled)
					state |= ControlState.Disabled;

				return state;
			}
		}
	}

	/// <summary>
	/// Popup window .
	/// </summary>
	private class DropDownForm : Form
	{
		private DropDownComboBox _owner;
		private DropDownListBox _itemsBox;

		public DropDownForm(DropDownComboBox owner)
		{
			_owner = owner;

			// A top-most borderless form without a taskbar entry, placed by hand, acts as the
			// pop-up window.
			TopMost = true;
			FormBorderStyle = FormBorderStyle.None;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.Manual;

			// KeyPreview lets the form see keys before the list box handles them.
			KeyPreview = true;

			_itemsBox = new DropDownListBox(this);
			_itemsBox.Parent = this;
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);

			// release:
			if (_itemsBox != null)
			{
				_itemsBox.Dispose();
				_itemsBox = null;
			}
		}

		protected override void OnActivated(EventArgs e)
		{
			if (this._owner != null)
			{
				// focus... bug in .NET combobox popup!
				C1.Util.Win.Win32.SendMessage(_owner.FindForm().Handle, 
					(int)C1.Util.Win.Win32.MessageBoxEnum.WM_NCACTIVATE, (System.IntPtr)1, System.IntPtr.Zero);
			}

			base.OnActivated(e);
		}


		protected override void OnDeactivate(EventArgs e)
		{
			// Clicking anywhere outside deactivates the pop-up, which closes it without
			// committing.
			if (_owner != null)
				_owner.HideDropDown();

			base.OnDeactivate(e);
		}

	    protected override void OnKeyDown(KeyEventArgs e)
		{
			// Enter or Space commits the selected item before closing; Escape and Alt+Up/Down
			// close without committing.
			base.OnKeyDown(e);

			// close on alt+up/down:
			if (e.Modifiers == Keys.Alt)
			{
				if (e.KeyCode == Keys.Up || e.KeyCode == Keys.Down)
				{
					e.Handled = true;

					if (_owner == null)
						return;

					_owner.HideDropDown();
				}
			}

			// apply and close on enter or space:
			if (e.Modifiers == Keys.None)
			{
				if (e.KeyCode == Keys.Return || e.KeyCode == Keys.Space)
				{
					e.Handled = true;

					if (_owner == null)
						return;

					_owner.CommitSelection();
					_owner.HideDropDown();
				}
			}

			// close on escape:
			if (e.Modifiers == Keys.None)
			{
				if (e.KeyCode == Keys.Escape)
				{
					e.Handled = true;

					if (_owner != null)
						_owner.HideDropDown();
				}
			}
		}

		public new DropDownComboBox Owner
		{
			get
			{
				return _owner;
			}
		}

		public DropDownListBox ListBox
		{
			get
			{
				return _itemsBox;
			}
		}


	#region ** list

		/// <summary>
		/// Items box.
		/// </summary>
		[ToolboxItem(false)]
		public class DropDownListBox : System.Windows.Forms.ListBox
		{
			private DropDownForm _owner;

			private int _paint;

			public DropDownListBox(DropDownForm owner)
			{
				_owner = owner;

				BackColor = owner.Owner.BackColor;
				ForeColor = owner.Owner.ForeColor;

				// border style:
				BorderStyle = BorderStyle.FixedSingle;

				Dock = DockStyle.Fill;

				// item height:
				IntegralHeight = false;

				// Owner drawing with a fixed height lets the item height follow the scale factor.
				DrawMode = DrawMode.OwnerDrawFixed;
				ItemHeight = MeasureItemHeight();
			}

			protected override void OnSelectedIndexChanged(EventArgs e)
			{
				// no notification while suppressed:
				if (IsSuppressed)
					return;

				DropDown.CommitSelection();

				base.OnSelectedIndexChanged(e);
			}

			protected override void OnMouseUp(MouseEventArgs e)
			{
				// hide popup
				DropDown.HideDropDown();

				base.OnMouseUp(e);
			}

			protected override void OnMouseMove(MouseEventArgs e)
			{
				// The row under the cursor is the pixel offset divided by the item height plus the
				// first visible row; for example y 45 with 20 pixel rows and TopIndex 2 gives row
				// 4.
				int index = e.Y / MeasureItemHeight() + TopIndex;

				if (index < 0 || index >= Items.Count)
					return;

				// Hover moves the highlight only; nothing is committed until a click or a key.
				SuppressNotify();
				try
				{
					SelectedIndex = index;
				}
				finally
				{
					ResumeNotify();
				}

				base.OnMouseMove(e);
			}

			protected override void OnDrawItem(DrawItemEventArgs e)
			{
			            e.DrawBackground();

				using (Brush fore = new SolidBrush(e.ForeColor))
				using (Font font = new Font(
						e.Font.FontFamily,
						(float)(DropDown.Font.Size * ((StyledControl)DropDown).ScaleFactor),
						e.Font.Style,
						e.Font.Unit,
						e.Font.GdiCharSet))
				{
					if (e.Index >= 0 && e.Index < Items.Count)
					{
						string text = Items[e.Index].ToString();

						SizeF innerSize = e.Graphics.MeasureString(text, font, PointF.Empty, StringFormat.GenericTypographic);
						// The text starts 3 pixels from the left edge and is centered vertically
						// in the row.
						PointF innerPos = new PointF(e.Bounds.Left + 3,
							e.Bounds.Top + (e.Bounds.Height - innerSize.Height) / 2);

						e.Graphics.DrawString(text, font, fore, innerPos);
					}
				}
				base.OnDrawItem(e);
			}

			public DropDownForm Owner
			{
				get
				{
					return _owner;
				}
			}

			public DropDownComboBox DropDown
			{
				get
				{
					return _owner.Owner;
				}
			}

			protected bool IsSuppressed
			{
				get
				{
					return (_paint != 0);
				}
			}

			internal int MeasureItemHeight()
			{
				using(Graphics g = CreateGraphics())
				{
					// "Wg" measures a line height with both ascender and descender; 4 pixels are
					// added for row padding.
					SizeF textSize = g.MeasureString("Wg", DropDown.Font, PointF.Empty, StringFormat.GenericTypographic);
					return Utils.Round(textSize.Height * ((StyledControl)DropDown).ScaleFactor) + 4;
				}
			}

			/// <summary>
			/// This is a counter, so nested suppress and resume calls must stay paired.
			/// </summary>
			internal void SuppressNotify()
			{
				_paint++;
			}

			internal void ResumeNotify()
			{
				_paint--;
			}
		}


	#endregion ** list
	}
}
#endif

/// <summary>
/// Utility methods.
/// </summary>
internal static class ControlUtils
{

	/// <summary>
	/// Checks whether the mouse cursor is over the control.
	/// </summary>
	public static bool IsMouseOver(Control control)
	{
		if (control.Parent == null)
			return false;
		Point pt = Cursor.Position;
		// Bounds are in parent coordinates, so they are converted to screen space and compared
		// with the cursor there.
		return control.Parent.RectangleToScreen(control.Bounds)
			.Contains(pt);
	}

	public static Point ScalePoint(Point p, float scalingFactor)
	{
		return new Point(
			(int)Math.Round(p.X * scalingFactor),
			(int)Math.Round(p.Y * scalingFactor));
	}

	public static Size ScaleSize(Size s, float scalingFactor)
	{
		return new Size(
			(int)Math.Round(s.Width * scalingFactor),
			(int)Math.Round(s.Height * scalingFactor));
	}


	public static void DrawBorder(Graphics graphics, int x, int y, int width, int height, Color color)
	{
		using (Brush brush = new SolidBrush(color))
		{
			// The border is drawn as four one pixel filled strips along the edges of the given
			// rectangle.
			graphics.FillRectangle(brush, x, y, 1, height);
			graphics.FillRectangle(brush, x, y, width, 1);
			graphics.FillRectangle(brush, x + width - 1, y, 1, height);
			graphics.FillRectangle(brush, x, y + height - 1, width, 1);
		}
	}


}
