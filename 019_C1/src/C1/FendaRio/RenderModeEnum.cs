/*
 * Flags for the first and second rendering passes; they combine as 0x0003.
 */
using System;

namespace C1.FendaRio
{
	[Flags]
	internal enum RenderModeEnum
	{
		None		= 0,
		FirstPass	= 0x0001,
		SecondPass	= 0x0002
	}
}
