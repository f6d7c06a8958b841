/*
 * FontPickerButton shows a font's name and size in its caption and changes the font through a
 * FontDialog. DropDownPictureBox switches between an expanded bounds rectangle (_fullBounds) and a
 * collapsed one (_fullBoundsEx) when clicked. It tracks where the mouse is so it can redraw its
 * drop button, and it raises the callbacks added through AddStateChanged after each switch. It
 * starts Expanded, so SetCollapsedBounds must be called before the first collapse can happen.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace C1.Win.DorviRo.Designer
{
	/// <summary>
	/// Button that shows a font and opens a font dialog.
	/// </summary>
	internal class FontPickerButton : Button
	{
		#region fields
		private Font		_font;
		#endregion

		#region properties
		public Font GetSelectedFont()
		{
			return _font;
		}

		public void SetSelectedFont(Font value)
		{
			_font = value;
			if (_font != null)
			{
				this.Text = string.Format("{0}\n{1}pt", _font.Name, _font.SizeInPoints);
				// The button takes the family and style of the chosen font but keeps its own size
				// and unit, so the caption still fits.
				this.Font = new Font(_font.FontFamily, this.Font.Size, _font.Style, this.Font.Unit);
			}
		}
		#endregion

		#region overrides
		protected override void OnClick(EventArgs e)
		{
			FontDialog fontDialog = new FontDialog();
			fontDialog.Font = _font;
			// A cancelled dialog returns early, so Click fires only after a font has been
			// accepted, and subscribers already see the new font.
			if (fontDialog.ShowDialog() != DialogResult.OK)
				return;
			SetSelectedFont(fontDialog.Font);
			base.OnClick(e);
		}
		#endregion

		public FontPickerButton()
		{
		}
	}

	internal class DropDownPictureBox: PictureBox
	{
		#region fields
		private const int DropSize = 16;
		private HitArea _hitArea;
		private BorderStyle _borderStyle;
		private string _fullText;
		private EventHandler _stateChanged;
		#endregion

		#region events
		public void AddStateChanged(EventHandler value)
		{
			_stateChanged += value;
		}
		public void RemoveStateChanged(EventHandler value)
		{
			_stateChanged -= value;
		}
		#endregion

		#region properties
		public string GetDisplayText()
		{
			return _fullText;
		}
		public void SetDisplayText(string value)
		{
			_fullText = value;
		}
		public Rectangle GetExpandedBounds()
		{
			return _fullBounds;
		}
		public void SetExpandedBounds(Rectangle value)
		{
			_fullBounds = value;
		}
		public Rectangle GetCollapsedBounds()
		{
			return _fullBoundsEx;
		}
		public void SetCollapsedBounds(Rectangle value)
		{
			_fullBoundsEx = value;
		}
		public bool GetDropDownEnabled()
		{
			return _dropDownEnabled;
		}
		public void SetDropDownEnabled(bool value)
		{
			_dropDownEnabled = value;
		}
		public BorderStyle GetBorderStyle()
		{
			// While expanded, the live BorderStyle is in use. While collapsed, the stored style is
			// returned, because Collapse forces FixedSingle and Expand restores the stored one.
			return _state == DropState.Expanded ? BorderStyle : _borderStyle;
		}
		public void SetBorderStyle(BorderStyle value)
		{
			_borderStyle = value;
			if (_state == DropState.Expanded)
				BorderStyle = value;
		}
		#endregion

		#region overrides
		protected override void OnPaint(PaintEventArgs pe)
		{
			if (!_dropDownEnabled)
			{
				base.OnPaint(pe);
				return;
			}

			// Collapsed mode does not paint the image, only a border, the button and _fullText.
			if (_state == DropState.Collapsed)
			{
				ControlPaint.DrawBorder(pe.Graphics, this.Bounds, SystemColors.ControlText, ButtonBorderStyle.Solid);
			}
			else
			{
				base.OnPaint (pe);
			}
			//draw drop down
			Rectangle rc = this.ClientRectangle;
			if (_state == DropState.Collapsed && _hitArea != HitArea.Outside)
				pe.Graphics.FillRectangle(SystemBrushes.ControlLightLight, rc);
			// When expanded, the drop button appears only while the mouse is over the control.
			// When collapsed it is always drawn, pointing up and as tall as the collapsed bounds
			// minus 1.
			if (_hitArea != HitArea.Outside || _state == DropState.Collapsed)
			{
				Rectangle rectDrop = Rectangle.Empty;
				if (_state == DropState.Expanded)
					rectDrop = new Rectangle(rc.Right - DropSize, 0, DropSize, DropSize);
				else
					rectDrop = new Rectangle(rc.Right - DropSize, 0, DropSize, GetCollapsedBounds().Height - 1);
				ScrollButton direction = _state == DropState.Expanded ? ScrollButton.Down : ScrollButton.Up;
				// Over the button it is drawn Pushed while the left mouse button is down and
				// Checked while the mouse only hovers.
				if (_hitArea == HitArea.ScrollButton)
				{
					if ((Control.MouseButtons & MouseButtons.Left) != 0)
						ControlPaint.DrawScrollButton(pe.Graphics, rectDrop, direction, ButtonState.Pushed | ButtonState.Flat);
					else
						ControlPaint.DrawScrollButton(pe.Graphics, rectDrop, direction, ButtonState.Checked | ButtonState.Flat);
				}
				else
				{
					ControlPaint.DrawScrollButton(pe.Graphics, rectDrop, direction, ButtonState.Flat);
				}
			}

			if (_state == DropState.Collapsed)
			{
				StringFormat sf = new StringFormat();
				sf.Alignment = StringAlignment.Center;
				sf.LineAlignment = StringAlignment.Center;
				pe.Graphics.DrawString(_fullText, DefaultFont, SystemBrushes.ControlText, rc, sf);
			}
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			// PaintDropDown invalidates only when the hit area actually changes, which keeps mouse
			// moves from forcing constant repaints.
			PaintDropDown();
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown (e);
			// Repaints so the drop button shows its pushed state.
			if (_hitArea == HitArea.ScrollButton)
				this.Invalidate();
		}

		protected override void OnMouseHover(EventArgs e)
		{
			base.OnMouseHover(e);
			PaintDropDown();
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave (e);
			PaintDropDown();
		}

		/// <summary>
		/// Resets the current state's rectangle to the control's real bounds. The other rectangle
		/// gets the same left and width, is bottom-aligned, and its height is scaled by the same
		/// ratio. With bounds (10,10,100x50), a stored bigger height of 100 and a smaller height of
		/// 40, the smaller one becomes (10,40,100x20).
		/// </summary>
		void MinimizeRectangles(ref Rectangle rectBigger, ref Rectangle rectLess)
		{
			if (!rectBigger.IsEmpty && rectBigger.Location != this.Location)
			{
				if (rectBigger.Height > 0)
				{
					RectangleF rectF = new RectangleF(Left, Top, Width, Height);
					float height = ((float)Height / (float)rectBigger.Height) * rectLess.Height;
					rectBigger = Rectangle.Round(rectF);
					rectF.Y = rectF.Bottom - height;
					rectF.Height = height;
					rectLess = Rectangle.Round(rectF);
				}
			}
		}

		protected override void OnClick(EventArgs e)
		{
			// A click toggles the state when the drop-down is enabled and the click lands on the
			// drop button or anywhere on a collapsed control. A toggle does not raise the normal
			// Click.
			if (_dropDownEnabled && (_hitArea == HitArea.ScrollButton || _state == DropState.Collapsed))
			{
				if (this.ScaleChildren)
				{
					if (_state == DropState.Collapsed)
						MinimizeRectangles(ref _fullBoundsEx, ref _fullBounds);
					else
						MinimizeRectangles(ref _fullBounds, ref _fullBoundsEx);
				}

				if (_state == DropState.Collapsed)
					Expand();
				else
					Collapse();
				OnStateChanged();
				return;
			}
			base.OnClick (e);
		}

		protected virtual void OnStateChanged()
		{
			if (this._stateChanged != null)
				this._stateChanged(this, EventArgs.Empty);
		}

		protected void Expand()
		{
			// Expanding is a no-op unless the control is collapsed and expanded bounds are known.
			// The current bounds become the collapsed bounds if none were stored.
			if (_state != DropState.Collapsed)
				return;
			if (_fullBounds.IsEmpty)
				return;
			if (_fullBoundsEx.IsEmpty)
				_fullBoundsEx = new Rectangle(this.Location, this.Size);
			this.BorderStyle = _borderStyle;
			this.Location = _fullBounds.Location;
			this.Size = _fullBounds.Size;
			_state = DropState.Expanded;
			// The control has just moved under the mouse, so the hit area is recomputed.
			PaintDropDown();
			this.Invalidate();
		}
		protected void Collapse()
		{
			// The mirror of Expand. It saves the current border style for Expand to restore, then
			// forces a single border while collapsed.
			if (_state != DropState.Expanded)
				return;
			if (_fullBoundsEx.IsEmpty)
				return;
			if (_fullBounds.IsEmpty)
				_fullBounds = new Rectangle(this.Location, this.Size);
			_borderStyle = this.BorderStyle;
			this.BorderStyle = BorderStyle.FixedSingle;
			this.Location = _fullBoundsEx.Location;
			this.Size = _fullBoundsEx.Size;
			_state = DropState.Collapsed;
			PaintDropDown();
			this.Invalidate();
		}

		void PaintDropDown()
		{
			HitArea tmpState = DropClientState;
			if (tmpState != _hitArea)
			{
				_hitArea = tmpState;
				this.Invalidate();
			}
		}
		/// <summary>
		/// Hit-tests the current mouse position in client coordinates. The button area is always a
		/// 16x16 square at the top right.
		/// </summary>
		HitArea DropClientState
		{
			get
			{
				Point pt = Control.MousePosition;
				pt = this.PointToClient(pt);
				Rectangle rc = this.ClientRectangle;
				if (rc.Contains(pt))
				{
					Rectangle rectDrop = new Rectangle(rc.Right - DropSize, 0, DropSize, DropSize);
					if (rectDrop.Contains(pt))
						return HitArea.ScrollButton;
					return HitArea.Inside;
				}
				return HitArea.Outside;
			}
		}
		#endregion

		#region ctor
		public DropDownPictureBox() : base()
		{
			
		}
		#endregion

		#region scale
		/// <summary>
		/// Scales both stored rectangles together with the control, so later toggles use scaled
		/// bounds. Math.Round rounds halves to even: with sx = 1.5, width 33 gives 49.5, which
		/// becomes 50.
		/// </summary>
		protected override void ScaleCore(float sx, float sy)
		{
			base.ScaleCore (sx, sy);
			_fullBoundsEx.X = (int)Math.Round(sx * _fullBoundsEx.X);
			_fullBoundsEx.Width = (int)Math.Round(sx * _fullBoundsEx.Width);
			_fullBoundsEx.Y = (int)Math.Round(sy * _fullBoundsEx.Y);
			_fullBoundsEx.Height = (int)Math.Round(sy * _fullBoundsEx.Height);
			
			_fullBounds.X = (int)Math.Round(sx * _fullBounds.X);
			_fullBounds.Width = (int)Math.Round(sx * _fullBounds.Width);
			_fullBounds.Y = (int)Math.Round(sy * _fullBounds.Y);
			_fullBounds.Height = (int)Math.Round(sy * _fullBounds.Height);
		}
		#endregion

		#region private fields.
		private Rectangle _fullBounds = Rectangle.Empty;
		private Rectangle _fullBoundsEx = Rectangle.Empty;
		/// <summary>
		/// The initial Expanded state means the first toggle collapses the control.
		/// </summary>
		private DropState _state = DropState.Expanded;
		private bool _dropDownEnabled = true;
		#endregion

		#region private enumurations.
		private enum DropState
		{
			Collapsed,
			Expanded
		}
		private enum HitArea
		{
			Outside,
			Inside,
			ScrollButton
		}
		#endregion
	}
}
