/*
 * System-style calculator renderer with no members of its own; all of its behaviour comes from
 * VsrSystem.Base.
 */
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
		#region ** Calculator
		internal class Calculator : VsrSystem.Base, IVsrCalculator
		{
			#region ** IVsrCalculator
			#endregion
		}
		#endregion
	}

#endregion
}
