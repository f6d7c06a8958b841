/*
 * Shows the chosen color as a swatch beside the control's text in a single-item, owner-drawn
 * drop-down list, and on click toggles a separate ColorPickerForm placed under the control. The
 * Color property holds the value and repaints on change, and OnDrawItem reads it to fill the
 * swatch. OnClick either closes the open form or creates a new one seeded with the current color.
 * The FormClosed handler copies the form's color back and raises DropDownClosed, so a new value
 * arrives only when the form closes.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace C1.Design
{
	/// <summary>
	/// Combo box that shows a color swatch and opens a color picker form.
	/// </summary>
	internal class ColorPickerControl : ComboBox
	{
		#region private declarations
		Color _clr = Color.Transparent;
		string _text = string.Empty;
		#endregion
		private System.ComponentModel.IContainer components;
		private ColorPickerForm _colorPickerForm = null;

		public ColorPickerControl()
		{
			//Set the Owner Draw Component as we will ne drawing ourself the color
			this.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			// DropDownList with owner drawing stops the user from typing and lets OnDrawItem paint
			// the edit area; the single item selected below gives index 0, which OnDrawItem needs
			// before it draws anything.
			this.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
			Items.Add(this.Text);
			this.SelectedIndex = 0;
		}

		public Color Color
		{
			get
			{
				return _clr;
			}
			set
			{
				_clr = value;
				// Repaints so the swatch shows the new color at once.
				this.Invalidate();
			}
		}

		protected override void Dispose( bool disposing )
		{
			if(disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}

			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}

		protected override void OnPaint(PaintEventArgs pe)
		{
			base.OnPaint(pe);
		}

		protected override void OnMeasureItem(MeasureItemEventArgs e)
		{
			// measure the caption
			if(e.Index > -1)
			{
				Graphics g = this.CreateGraphics();
				e.ItemHeight = (int)g.MeasureString(this.Text, this.Font).Height;
				e.ItemWidth = Math.Max((int)g.MeasureString(this.Text, this.Font).Width, this.Width);
			}
			base.OnMeasureItem(e);
		}

		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			// Only the edit portion is painted here; other items are left to the base call.
			if (e.Index > -1 && ((e.State & DrawItemState.ComboBoxEdit) != 0))
			{
				SolidBrush mbr = null;
				SolidBrush tbr = null;

				mbr = new SolidBrush(System.Drawing.SystemColors.Window);
				tbr = new SolidBrush(System.Drawing.SystemColors.WindowText);
				e.Graphics.FillRectangle (mbr, e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height);
				e.Graphics.DrawString (this.Text, this.Font, tbr, e.Bounds.X, e.Bounds.Y);
				// Calculate the width of the caption
				int widthCaption = 1;
				if (this.Text.Length > 0)
				{
					// The caption width starts at 1 and adds the text width plus a 4-pixel gap,
					// e.g. 40 px of text in 100 px bounds puts the swatch 45 px in and 55 px wide,
					// then 1 px is trimmed on each side inside the focus rectangle.
					widthCaption += (int)e.Graphics.MeasureString(this.Text, this.Font).Width + 4;
				}                       
				Brush myChoiceBrush = new SolidBrush(this.Color);
				Rectangle boxBounds = e.Bounds;
				boxBounds.X += widthCaption;
				boxBounds.Width -= widthCaption;
				//Draw the Focus Rectangle
				System.Windows.Forms.ControlPaint.DrawFocusRectangle(e.Graphics, boxBounds);
                //for color rect
				boxBounds.Inflate(-1,-1);
				//Draw Inside the color box
				e.Graphics.FillRectangle (myChoiceBrush, boxBounds);
				myChoiceBrush.Dispose();
			}
			base.OnDrawItem(e);
		}

		protected override void OnClick(EventArgs e)
		{
			base.OnClick (e);
			// A second click while the form is showing closes it, which runs the FormClosed
			// handler below.
			if(_colorPickerForm != null && _colorPickerForm.Visible == true)
			{
				_colorPickerForm.Close();
			}
			else
			{
				_colorPickerForm = new ColorPickerForm();
				_colorPickerForm.Color = this._clr;
				Rectangle rcClient = this.ClientRectangle;
				rcClient = this.Bounds;
				// Bounds is in the parent's coordinates, so it is converted to screen coordinates
				// to place the form directly under the control at the same width.
				rcClient = this.Parent.RectangleToScreen(rcClient);
				_colorPickerForm.Location = new Point(rcClient.X, rcClient.Y+rcClient.Height);
				_colorPickerForm.Width = rcClient.Width;
				_colorPickerForm.FormClosed += new FormClosedEventHandler(_colorPickerForm_FormClosed);
				_colorPickerForm.Show();
			}
		}

		void _colorPickerForm_FormClosed(object sender, FormClosedEventArgs e)
		{
			// A new form is built on every open, so the handler is detached from this one before
			// its color is copied back.
			_colorPickerForm.FormClosed -= new FormClosedEventHandler(_colorPickerForm_FormClosed);
			this.Color = _colorPickerForm.Color;
			this.OnDropDownClosed (EventArgs.Empty);
		}
	}
}
