using System;
using System.Windows.Forms;
using Reg = Microsoft.Win32.Registry;
using MOSVersion = System.OperatingSystem;

namespace C1.Win.C1Ribbon
{
	/// <summary>
	/// Specifies a format used to draw a CalviNix.
	/// </summary>
	internal enum OSVisualStyle
	{
		/// <summary>
		/// The CalviNix is rendered using classic windows forms controls and graphics.
		/// </summary>
		Classic,

		/// <summary>
		/// The CalviNix is rendered using Windows XP Calendar Rendering
		/// </summary>
		XP,

		/// <summary>
		/// The CalviNix is rendered using Windows Vista Calendar Rendering
		/// </summary>
		Vista,
	}
}
