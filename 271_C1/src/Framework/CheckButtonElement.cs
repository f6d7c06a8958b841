/*
 * Turns the button into a toggle whose click flips Checked and keeps IsPressed matching the
 * checked state. An optional checkbox glyph child sits at CheckBoxIndex and asks its parent for
 * its image. That image is chosen from the enabled, hot, mouse-button and checked state and passed
 * to an overridable GetCheckboxImage(state), which returns null here. State, check and mouse-down
 * changes invalidate that child so it redraws.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace C1.Framework
{
    public class CheckButtonElement : ButtonElement
    {
		private class CheckBoxImageElement : ContentElement
		{
			public override object GetValue()
			{
				CheckButtonElement parent = (CheckButtonElement)this.Parent;
				return parent.GetCheckboxImage();
			}
		}

		private CheckState _checkState;
		private int _checkBoxIndex = -1;

		public CheckButtonElement(Style style, params object[] content)
			: base(style, content)
		{
		}

        public CheckButtonElement(Style style)
            : this(style, null)
        {
        }

		public CheckButtonElement(params object[] content)
			: this(null, content)
		{
		}

		public CheckButtonElement()
			: this(null, null)
		{
		}

		#region object model

		public Element CheckboxImageElement
		{
			get
			{
				if ( _checkBoxIndex >= 0 )
					return Children[_checkBoxIndex];
				return null;
			}
		}

		/// <summary>
		/// A new index removes the glyph child at the old index, if there is one, and inserts a
		/// fresh glyph at the new index. Any negative value means no glyph.
		/// </summary>
		public int CheckBoxIndex
		{
			get
			{
				return _checkBoxIndex;
			}
			set
			{
				if ( _checkBoxIndex != value )
				{
					if ( _checkBoxIndex >= 0 )
					{
						Children.RemoveAt(_checkBoxIndex);
					}
					_checkBoxIndex = value;
					if ( value >= 0 )
					{
						Children.Insert(value, new CheckBoxImageElement());
					}
				}
			}
		}


		/// <summary>
		/// Indeterminate counts as checked, so setting true leaves Indeterminate as it is, while
		/// setting false moves it to Unchecked.
		/// </summary>
		public bool Checked
		{
			get
			{
				return CheckState != CheckState.Unchecked;
			}
			set
			{
				if ( value != this.Checked )
				{
					CheckState = (value) ? CheckState.Checked : CheckState.Unchecked;
				}
			}
		}

		public CheckState CheckState
		{
			get
			{
				return _checkState;
			}
			set
			{
				if ( value != _checkState )
				{
					_checkState = value;
					OnCheckedChanged();
				}
			}
		}

		public virtual Image GetCheckboxImage(CheckBoxState state)
		{
			return null;
		}

		protected virtual Image GetCheckboxImage()
		{
			// CheckBoxState numbers the unchecked states 1 to 4 and each checked counterpart 4
			// higher, so adding 4 switches the variant. For example, hot with the left button down
			// is UncheckedPressed (3), or 7 (CheckedPressed) when checked. Indeterminate also
			// takes the checked glyphs.
			int state = (int)CheckBoxState.UncheckedNormal;
			if ( !this.IsEnabled )
			{
				state = (int)CheckBoxState.UncheckedDisabled;
			}
			else if ( IsHot )
			{
				state = ((Control.MouseButtons & MouseButtons.Left) != 0) ? (int)CheckBoxState.UncheckedPressed : (int)CheckBoxState.UncheckedHot;
			}
			if ( Checked )
			{
				state += 4;
			}
			return GetCheckboxImage((CheckBoxState)state);
		}

		#endregion

        #region overrides

		/// <summary>
		/// On leaving, the pressed look falls back to the checked state instead of being cleared.
		/// </summary>
		public override void OnMouseLeaveHover(EventArgs e)
		{
			IsPressed = Checked;
		}

		/// <summary>
		/// IsPressed is not cleared here because OnClick sets it from the new checked value.
		/// </summary>
		public override void OnMouseUp(MouseEventArgs e)
		{
			if ( IsPressed && e.Button == MouseButtons.Left )
			{
				OnClick();
			}
		}

		public override void OnLostFocus(EventArgs e)
		{
			IsHot = false;
		}

		/// <summary>
		/// Space clicks on release without a prior press. Marking it handled keeps the base Space
		/// and Escape branches from acting again.
		/// </summary>
		public override void OnKeyUp(KeyEventArgs e)
		{			
			if ( e.KeyCode == Keys.Space && !e.Handled )
			{
				OnClick();
				e.Handled = true;
			}
			if ( e.KeyCode == Keys.Escape && !e.Handled )
			{
				IsHot = false;
				e.Handled = true;
			}
			base.OnKeyUp(e);
		}

		/// <summary>
		/// The value is toggled before Click is raised, so handlers see the new state.
		/// </summary>
		protected override void OnClick()
		{
			Checked = IsPressed = !Checked;
			base.OnClick();
		}

		/// <summary>
		/// Only Checked shows as pressed; Indeterminate does not.
		/// </summary>
		protected virtual void OnCheckedChanged()
		{
			IsPressed = _checkState == CheckState.Checked;
			InvalidateCheckBox();
		}

		protected override void OnStateChanged(ElementFlags oldFlags)
		{
			base.OnStateChanged(oldFlags);
			InvalidateCheckBox();
		}

		public override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			InvalidateCheckBox();
		}

		private void InvalidateCheckBox()
		{
			if ( _checkBoxIndex > -1 )
			{
				Children[_checkBoxIndex].Invalidate();
			}
		}

		#endregion

		#region Overloaded static methods

		public static Image GetCheckedImage(bool isChecked)
		{
			return GetImage((isChecked) ? CheckBoxState.CheckedNormal : CheckBoxState.UncheckedNormal);
		}

		public static Image GetImage(CheckBoxState state = CheckBoxState.CheckedNormal)
		{
			using (var g = Graphics.FromHwnd(IntPtr.Zero))
			{
				var sz = CheckBoxRenderer.GetGlyphSize(g, state);
				var bmp = new Bitmap(sz.Width, sz.Height);
				using (var g2 = Graphics.FromImage(bmp))
				{
					CheckBoxRenderer.DrawCheckBox(g2, Point.Empty, state);
				}
				return bmp;
			}
		}
		#endregion
	}
}
