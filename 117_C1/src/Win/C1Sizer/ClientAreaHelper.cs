namespace C1.Win.C1Sizer 
{
	using System.Windows.Forms;
	using System.Drawing;
	/// <summary>
	/// Computes the client area of a control that is left free by its docked children.
	/// </summary>
	internal class ClientAreaHelper
	{
		static internal Rectangle GetClientArea(Control ctl)
		{
			Rectangle rc = ctl.ClientRectangle;
			foreach (Control child in ctl.Controls)
			{
				// Fill and undocked children leave the rectangle unchanged.
				switch (child.Dock)
				{
					case DockStyle.Bottom:
						rc.Height -= child.Height;
						break;
					case DockStyle.Top:
						rc.Height -= child.Height;
						// Top docking also moves the origin: a 300x200 client area with a 20-high
						// top child gives Y 20, height 180.
						rc.Y += child.Height;
						break;
					case DockStyle.Left:
						rc.Width -= child.Width;
						rc.X += child.Width;
						break;
					case DockStyle.Right:
						rc.Width -= child.Width;
						break;
				}
			}
			return rc;
		}
	}
}
