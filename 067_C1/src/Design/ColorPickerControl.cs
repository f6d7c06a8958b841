/*
 * A combo box whose one list item shows the control's text followed by a swatch of the current
 * color, and whose clicks toggle a ColorPickerForm shown just below it. A new form is created each
 * time it opens and is seeded with the stored color. When the form closes, its color is copied
 * back through the Color property, which repaints the swatch, and OnDropDownClosed is raised.
 * Measuring and drawing both work on the single item added in the constructor.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Design
{
	/// <summary>
	/// Represents a combo box that shows a color and lets the user pick one.
	/// </summary>
	public class ColorPickerControl : System.Windows.Forms.ComboBox
	{		
		private ColorPickerForm _colorPickerForm;
		private System.Drawing.Color _color = System.Drawing.Color.Transparent;
		private string _text = string.Empty;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Constructor
		/// </summary>
		public ColorPickerControl()
		{
			// DropDownList blocks typing into the box, and OwnerDrawVariable routes sizing and
			// painting through OnMeasureItem and OnDrawItem.
			this.DropDownStyle = ComboBoxStyle.DropDownList;
			this.DrawMode = DrawMode.OwnerDrawVariable;		
			// One item is added and selected so that the edit area has an item with index 0 to
			// draw, which the index checks below require.
			this.Items.Add(this.Text);
			this.SelectedIndex=0;
		}

		/// <summary>
		/// Overridden from ComboBox
		/// </summary>
		protected override void OnMeasureItem(MeasureItemEventArgs e) 
		{
			if(e.Index > -1)
			{
				Graphics g = this.CreateGraphics();
				e.ItemHeight = (int)g.MeasureString(this.Text, this.Font).Height;
                // The item is never narrower than the control itself.
                e.ItemWidth = Math.Max((int)g.MeasureString(this.Text, this.Font).Width, Width);
			}
			base.OnMeasureItem(e);
		}

		/// <summary>
		/// Overridden from ComboBox
		/// </summary>
		protected override void OnDrawItem(System.Windows.Forms.DrawItemEventArgs e) 
		{
			// Only the edit portion is painted here; rows in the drop-down list are left to the
			// base class.
			if(e.Index > -1 && (DrawItemState.ComboBoxEdit & e.State) != 0)
			{
				SolidBrush brush = null;
				SolidBrush fontBrush = null;
				brush = new SolidBrush(SystemColors.Window);
				fontBrush = new SolidBrush(SystemColors.WindowText);
				e.Graphics.FillRectangle(brush, e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height);
				e.Graphics.DrawString(this.Text, this.Font, fontBrush
					, e.Bounds.X, e.Bounds.Y);							
				brush.Dispose();
				fontBrush.Dispose();	
			
				
				int left = 1;
				if(this.Text.Length > 0)
				{
					// The swatch starts after the text plus a 4-pixel gap, so text 40 pixels wide
					// gives left = 45.
					left += (int)e.Graphics.MeasureString(this.Text, this.Font).Width+4;
				}

				Brush paintSolid = new SolidBrush(Color);				
				Rectangle rectangle = new Rectangle(e.Bounds.X+left,e.Bounds.Y,e.Bounds.Width-left, e.Bounds.Height);
				ControlPaint.DrawFocusRectangle(e.Graphics, rectangle);
				// Shrinking by one pixel keeps the color fill inside the focus outline.
				rectangle.Inflate(-1,-1);
				e.Graphics.FillRectangle(paintSolid, rectangle);
				paintSolid.Dispose();
			}
			base.OnDrawItem(e);
		}

		/// <summary>
		/// Overridden from ComboBox
		/// </summary>
		protected override void OnClick(System.EventArgs e)
		{
			base.OnClick (e);
			// A second click while the form is visible closes it, which runs the FormClosed
			// handler below.
			if(_colorPickerForm != null && _colorPickerForm.Visible)
			{				
				_colorPickerForm.Close();
			}
			else
			{
				_colorPickerForm = new ColorPickerForm();
				_colorPickerForm.Color = _color; 
				Rectangle rect = this.ClientRectangle;
				rect = this.Bounds;
				// Bounds is in the parent's coordinates, so this conversion to screen coordinates
				// needs the control to have a parent.
				rect = this.Parent.RectangleToScreen(rect);
				_colorPickerForm.Location = new Point(rect.X, rect.Y + rect.Height);
				_colorPickerForm.Width = rect.Width;
				_colorPickerForm.FormClosed += new FormClosedEventHandler(_colorPickerForm_FormClosed);					
				_colorPickerForm.Show();				
			}
		}

		private void _colorPickerForm_FormClosed(object sender, FormClosedEventArgs e)
		{
			_colorPickerForm.FormClosed -= new FormClosedEventHandler(_colorPickerForm_FormClosed);
			this.Color = _colorPickerForm.Color;
			this.OnDropDownClosed(System.EventArgs.Empty);
		}

		/// <summary>
		/// Gets or sets the color of the ColorPickerControl
		/// </summary>
		public Color Color
		{
			get
			{
				return _color;
			}
			set
			{
				_color = value;
				// Invalidate redraws the swatch in the new color.
				Invalidate();
			}
		}

		/// <summary>
		/// Dispose method
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}


		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
		#endregion
	}
}
