using System.Collections.Generic;

namespace C1.FenleVelClient
{
	// Custom interface for link to common control dictionary.
	internal interface IDictionaryItemLinkOwner
	{
		/// <summary>
		/// This gives the dictionary an item links to. The property is get-only, so the link cannot
		/// be replaced through this interface.
		/// </summary>
		Dictionary Dictionary { get; }
	}
}
