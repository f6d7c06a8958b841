/*
 * Bit flags for a control's visual state; Normal is zero, so states combine with bitwise OR.
 */
using System;

namespace C1.FenleVel
{
 	[Flags]
	internal enum ControlStateEnum
	{
		Normal = 0,
		Focused = 0x1,
		Pushed = 0x2,
		Hot = 0x4,
		Disabled = 0x8,
		ReadOnly = 0x10,
		Default = 0x20,
		Checked = 0x40,
		Unchecked = 0x80,
		Indeterminate = 0x100
	}
}
