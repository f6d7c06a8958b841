/*
 * Takes a snapshot of a control tree: each node records a control's font size, bounds and the
 * client area left after docked children, and the constructor recursively adds one node per child,
 * keyed by that child control.
 */
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.C1Sizer
{
    internal class ControlLayoutNode
    {
        internal Control control;
        internal float fontSize;
        internal Rectangle clientBounds;
        internal Rectangle bounds;
        internal Hashtable children;

        internal ControlLayoutNode(Control c)
        {
            control = c;
            fontSize = c.Font.Size;
			// Uses the dock-adjusted area instead of ClientRectangle, so space taken by docked
			// children is left out.
			clientBounds = DockLayoutHelper.GetClientRectangle(c);
            bounds = c.Bounds;
            children = new Hashtable();

            foreach (Control val in c.Controls)
            {
                ControlLayoutNode info = new ControlLayoutNode(val);
                children.Add(val, info);
            }
        }
    }

	class DockLayoutHelper
	{
		internal static Rectangle GetClientRectangle(Control ctrl)
		{
			Rectangle cr = ctrl.ClientRectangle;

			foreach (Control val in ctrl.Controls)
			{
				switch (val.Dock)
				{
					case DockStyle.None:
						// Do nothing.
						break;

					case DockStyle.Bottom:
						cr.Height -= val.Height;
						break;

					// Top and Left docks also move the origin past the docked child; e.g. a
					// 200x100 area with a 20-high Top child becomes Y 20, height 80.
					case DockStyle.Top:
						cr.Height -= val.Height;
						cr.Y += val.Height;
						break;

					case DockStyle.Left:
						cr.Width -= val.Width;
						cr.X += val.Width;
						break;

					case DockStyle.Right:
						cr.Width -= val.Width;
						break;
				}
			}
			return cr;
		}
	}
}
