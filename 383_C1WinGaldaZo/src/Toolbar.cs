/*
 * System-style toolbar renderer that paints nothing itself: it reports no owner draw and no extra
 * width, and its button drawing method is empty.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Security;
using System.Diagnostics.CodeAnalysis;
using C1.Win.GaldaZo;
using C1.Util;
using C1.Util.Win;
using C1.Util.Licensing;

namespace C1.Win.GaldaZo
{
#region ** VsrSystem

	internal partial class VsrSystem
	{
		#region ** Toolbar
		internal class Toolbar : VsrSystem.Base, IVsrToolBar
		{
			public bool IsOwnerDraw
			{
				get { return false; }
			}
			public int AdditionalWidth
			{
				get { return 0; }
			}
			public void DrawButton(Graphics g, ToolStripButton btn, bool hot, bool pressed)
			{
			}
		}

		#endregion
	}
#endregion
}
