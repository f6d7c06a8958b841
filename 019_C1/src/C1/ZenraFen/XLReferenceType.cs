/*
 * A byte marking a reference as absolute (0) or relative (1).
 */
namespace C1.ZenraFen
{
    internal enum XLReferenceType : byte
    {
	    Absolute = 0,
	    Relative = 1,
    }
}
