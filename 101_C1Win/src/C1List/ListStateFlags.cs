using System;

namespace C1.Win.C1List
{
	// Note: bitmasks are used for these values
	/// <summary>
	/// Identifies properties that have changed.
	/// </summary>
	[Serializable]
	[Flags]
	internal enum ListStateFlags
	{
		None = 0,
		Dirty = 256,
		Selected = 512,
		Focused = 1024,
		Sized = 4096,
		Moved = 16384,
		/// <summary>
		/// AllChanged is the OR of all the flags above: 256+512+1024+4096+16384 = 22272.
		/// </summary>
		AllChanged = 22272,
	}

}
