/*
 * Tracks two shape-resolution states as bits in a long mask through the inherited GetFlag and
 * SetFlag.
 */
using System.ComponentModel;

namespace C1.FenleVel
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class ShapeResolvedInfo : FragmentResolvedInfo 
    {
		/// <summary>
		/// Bits 30 and 31 are single separate bits, so the two flags can be set or cleared
		/// independently.
		/// </summary>
		internal const long c_flgIsShapeResolved = 0x40000000L;
		internal const long c_flgIsShapeResolving = 0x80000000L;

		public ShapeResolvedInfo(IResolvedInfoOwner owner) : base(owner) { }

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool IsShapeResolved
		{
			// Reads the resolving bit only, independent of the resolved bit.
			get {return GetFlag(c_flgIsShapeResolved);}
			set {SetFlag(c_flgIsShapeResolved, value);}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool IsShapeResolving
		{
			get {return GetFlag(c_flgIsShapeResolving);}
			set {SetFlag(c_flgIsShapeResolving, value);}
		}
    }
}
