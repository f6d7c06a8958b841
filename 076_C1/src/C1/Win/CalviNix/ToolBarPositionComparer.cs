using System.Collections;
using System.Windows.Forms;

namespace C1.Win.CalviNix
{
	/// <summary>
	/// Orders controls of a dock by their position (top; left).
	/// </summary>
	internal class ToolBarPositionComparer : IComparer
	{
		public ToolBarPositionComparer()
		{
		}

		int IComparer.Compare(object x, object y)
		{
			Control first = x as Control;
			Control second = y as Control;
			CalviNixDock dock = first.Parent as CalviNixDock;
			int result = 0;
			// Controls outside a CalviNixDock compare equal; otherwise Top decides, then Left
			// (tops 0 and 24 give -24).
			if (dock != null)
			{
				result = first.Bounds.Top - second.Bounds.Top;
				if (result == 0)
				{
					result = first.Bounds.Left - second.Bounds.Left;
				}
			}
			return result;
		}
	}
}
