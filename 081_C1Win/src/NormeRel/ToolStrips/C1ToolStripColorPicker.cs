/*
 * A split toolbar button that holds a chosen color, paints that color as a band across its image,
 * and opens a picker form when its drop-down is shown. When the form closes, the form's color is
 * compared with the current one. An unchanged color counts as a plain button click. A different
 * color is assigned through Color, which raises ColorChanged and repaints. InitColor sets the
 * color and repaints without raising the event.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
namespace C1.Win.NormeRel.ToolStrips
{
	[ToolboxItem(false)]
	public class C1ToolStripColorPicker : ToolStripSplitButton
	{
		public event EventHandler ColorChanged;

		private Internal.ToolstripColorPickerForm colorPickerForm;
		/// <summary>
		/// Transparent is the "no color" state: the Image getter draws no band while it holds.
		/// </summary>
		private System.Drawing.Color color = System.Drawing.Color.Transparent;

		public C1ToolStripColorPicker()
		{
		}

		public override Image Image
		{
			get
			{
				Image image = base.Image;

				if (image != null)
				{
					using (Graphics graph = Graphics.FromImage(image))
						if (color != Color.Transparent)
						{
							Brush brush = new SolidBrush(color);
							// Paints into the image returned by base.Image, as a band 4 pixels
							// high starting at y = 12 across the full width; for a 16x16 image
							// that covers rows 12 to 15.
							graph.FillRectangle(brush, new System.Drawing.Rectangle(0, 12, image.Size.Width, 4));
							brush.Dispose();
						}
				}
				return image;
			}
			set { base.Image = value; }
		}

		public System.Drawing.Color Color
		{
			get { return color; }
			set
			{
				// Assigning the color it already has raises no event and causes no repaint.
				if (color != value)
				{
					color = value;
					OnColorChanged(new EventArgs());
					Invalidate();
				}
			}
		}

		protected virtual void OnColorChanged(EventArgs e)
		{
			if (ColorChanged != null)
			{
				ColorChanged(this, e);
			}
		}

		protected override void OnDropDownShow(EventArgs e)
		{
			base.OnDropDownShow(e);

			colorPickerForm = new C1.Win.NormeRel.Internal.ToolstripColorPickerForm();
			colorPickerForm.Color = Color;

			// The form is placed just below the rectangle returned for the button's screen bounds,
			// and takes that rectangle's width.
			Rectangle bounds = C1.Win.NormeRel.Internal.Common.GetCorrectedRectangle(Parent.RectangleToScreen(this.Bounds), this.Parent.FindForm(), colorPickerForm.Width);
			colorPickerForm.Location = new System.Drawing.Point(bounds.X, bounds.Y + bounds.Height);
			colorPickerForm.Width = bounds.Width;
			// Subscribed on every show and removed again in the handler, so repeated openings do
			// not stack handlers.
			colorPickerForm.FormClosed += new FormClosedEventHandler(colorPickerForm_FormClosed);

			colorPickerForm.Show();
		}

		protected override void OnDropDownOpened(EventArgs e)
		{
			base.OnDropDownOpened(e);
		}

		/// <summary>
		/// PreInitializes the color without raising the ColorChanged event
		/// </summary>
		internal void InitColor(System.Drawing.Color value)
		{
			color = value;
			Invalidate();
		}

		void colorPickerForm_FormClosed(object sender, FormClosedEventArgs e)
		{
			colorPickerForm.FormClosed -= new FormClosedEventHandler(colorPickerForm_FormClosed);
			// Picking the color already held is reported as a button click, so the current color
			// is applied again; any other color goes through the Color setter.
			if (Color == colorPickerForm.Color)
				OnButtonClick(EventArgs.Empty);
			else
				Color = colorPickerForm.Color;

			OnDropDownHide(EventArgs.Empty);
		}
	}
}
