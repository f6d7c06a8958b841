using System.Reflection;
using SmartAssembly.Attributes;

using C1.FenleVelClient.Scripting;
using System.Collections.Generic;

namespace C1.FenleVelClient
{
	/// <summary>
	/// Receives change notifications from an owned collection.
	/// </summary>
	[DoNotObfuscate]
	[Obfuscation(ApplyToMembers=false)]
	internal interface ICollectionOwner
	{
		/// <summary>
		/// Changes arrive in pairs, each method with its Complete counterpart, after the
		/// before-and-after hook pairs of System.Collections.CollectionBase.
		/// </summary>
		void OnClear(object sender);
		void OnClearComplete(object sender);

		void OnInsert(object sender, int index, object item);
		void OnInsertComplete(object sender, int index, object item);

		/// <summary>
		/// Set passes both the old and the new value for the replaced slot.
		/// </summary>
		void OnSet(object sender, int index, object oldValue, object newValue);
		void OnSetComplete(object sender, int index, object oldValue, object newValue);

		void OnRemove(object sender, int index, object item);
		void OnRemoveComplete(object sender, int index, object item);
	}

	/// <summary>
	/// Owner of items linked to a dictionary.
	/// </summary>
	[DoNotObfuscate]
	[Obfuscation(ApplyToMembers = false)]
	internal interface IDictionaryItemLinkOwner
	{
		Dictionary Dictionary { get; }
	}

	/// <summary>
	/// General interface for collection items with Owner.
	/// </summary>
	[DoNotObfuscate]
	[Obfuscation(ApplyToMembers = false)]
	internal interface IOwnedCollectionItem
	{
		object Owner { get; set; }
	}
}
