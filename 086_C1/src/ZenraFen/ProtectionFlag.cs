/*
 * AllAttributes, 252, ORs NumberFormat through Protection (4 to 128) but leaves out Locked (1).
 */
using System;

namespace C1.ZenraFen
{
	[Flags]
	internal enum ProtectionFlag : byte
    {
	    Locked = 1,
	    NumberFormat = 4,
	    Font = 8,
	    Alignment = 16,
	    Border = 32,
	    Background = 64,
	    Protection = 128,
	    None = 0,
	    AllAttributes = 252
    }
}
