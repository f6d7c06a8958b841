/*
 * Flags: None is zero, and FirstPass and SecondPass together make 0x03.
 */
using System;

namespace C1.FendaRio
{
	[Flags]
	internal enum RenderModeEnum
	{
		None = 0,
		FirstPass = 0x01,
		SecondPass = 0x02
	}
}
