/*
 * Designer for picture boxes that draws a dashed outline when the control has no border and turns
 * off resizing while SizeMode is AutoSize.
 */
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing;
using System.Windows.Forms.Design.Behavior;

namespace C1.Win.GaldaZo.Design
{
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType()]
	internal class C1PictureBoxDesigner : GenericControlDesigner
	{
		protected override void OnPaintAdornments(PaintEventArgs pe)
		{
			// Component is cast to PictureBox, so it must derive from it; the outline is painted
			// before the base adornments.
			if (((PictureBox)Component).BorderStyle == System.Windows.Forms.BorderStyle.None)
			{ 
				DrawBorder(pe.Graphics);
			}

			base.OnPaintAdornments (pe);
		}

		private void DrawBorder(Graphics graphics)
		{
			Control component = Control;

			Color color;
			
			Rectangle clientRect = component.ClientRectangle;

			// Dark backgrounds get a lighter dash colour and light ones a darker one, so the
			// outline stays visible.
			if (component.BackColor.GetBrightness() < 0.5)
			{
				color = ControlPaint.Light(component.BackColor);
			}
			else
			{
				color = ControlPaint.Dark(component.BackColor);
			} 
			
			Pen ditherPen = new Pen(color);
			ditherPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;

			// DrawRectangle covers Width + 1 by Height + 1 pixels, so shrinking by one keeps the
			// right and bottom edges inside the client area.
			clientRect.Width--;
			clientRect.Height--;

			graphics.DrawRectangle(ditherPen, clientRect);
			ditherPen.Dispose();  
		}

		public override SelectionRules SelectionRules
		{
			get
			{
				SelectionRules rules = base.SelectionRules;
				object lookUp = Component;
				PropertyDescriptor it = TypeDescriptor.GetProperties(Component)["SizeMode"];
				// A component without a SizeMode property gets the base rules unchanged.
				if (it != null && (PictureBoxSizeMode)it.GetValue(lookUp) == PictureBoxSizeMode.AutoSize)
				{
					rules &= ~(SelectionRules.LeftSizeable | SelectionRules.TopSizeable | SelectionRules.RightSizeable | SelectionRules.BottomSizeable);
				}
				return rules;
			}
		}

	}
}
