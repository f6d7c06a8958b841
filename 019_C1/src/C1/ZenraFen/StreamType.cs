/*
 * Named stream type codes, each with an explicit numeric value.
 */
using System.Runtime.InteropServices.ComTypes ;

namespace C1.ZenraFen
{
	internal enum StreamType
	{
		GLOBALS = 0x0005,
		VBMODULE = 0x0006,
		SHEET = 0x0010,
		CHART = 0x0020,
		MACRO = 0x0040,
		WORKSPACE = 0x0100,
	}
}
