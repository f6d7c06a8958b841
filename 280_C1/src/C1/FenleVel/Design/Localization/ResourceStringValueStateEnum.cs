/*
 * Bit flags marking a resource string value as new, changed, or neither.
 */
using System;
using System.Resources;
using System.Windows.Forms;

namespace C1.FenleVel.Design.Localization
{
	/// <summary>
	/// Values combine: New | Changed equals 3.
	/// </summary>
	[Flags]
	internal enum ResourceStringValueStateEnum
	{
		None = 0,
		New = 1,
		Changed = 2
	}
}
