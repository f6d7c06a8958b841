using System;
using C1.Win.TalleRen.Util.Styles;

namespace C1.Win.TalleRen.Util.Styles
{
	/// <summary>
	/// Explicit values 0 to 4. Changing one changes what any stored numeric value maps to.
	/// </summary>
	internal enum FillKind
	{
		a = 0,
		b = 1,
		c = 2,
		d = 3,
		e = 4,
	}

	internal enum LineKind
	{
		a = 0,
		b = 1,
		c = 2,
		d = 3,
		e = 4
	}

	/// <summary>
	/// This is a [Flags] enum. Member a is 0, so (x &amp; a) == a is true for every x. Member e is
	/// 255, which covers b | c | d (7) and all other low bits.
	/// </summary>
	[Flags]
	internal enum StyleFlags
	{
		/// <summary>
		/// The zero value means no flag is set. Test for it with equality, not with a bit test.
		/// </summary>
		a = 0,
		b = 1,
		c = 2,
		d = 4,
		/// <summary>
		/// This value is 255 and includes every bit of b, c and d. Setting it therefore also makes
		/// those three flags test as set.
		/// </summary>
		e = 255
	}

	internal enum TextAlign
	{
		a = 0,
		b = 1,
		c = 2,
		d = 3,
		e = 4
	}

	internal enum ShadowKind
	{
		a = 0,
		b = 1,
		c = 2
	}
}
