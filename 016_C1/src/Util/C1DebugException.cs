// Written from its callers (LengthUnit's conversions in C1.C1PrintDocument.Util, Enums.cs), which no part declares: what
// the library throws for a value its code never expects (a unit that has no GDI+ counterpart).
using System;

namespace C1.Util
{
	internal class C1DebugException : Exception
	{
		public C1DebugException()
			: base("Unexpected value.")
		{
		}
	}
}
