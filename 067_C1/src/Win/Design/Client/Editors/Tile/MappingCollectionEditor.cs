/*
 * Edits a mapping collection through the shared base editor, adding only a fixed Name and the
 * duplicate button; the dialog flow is unchanged.
 */
#pragma warning disable CA1416 // This call site is reachable on all platforms. 'MappingCollectionEditor' is unsupported on: 'ios', 'maccatalyst', 'tvos'
namespace C1.Win.Design.Client.Editors.Tile
{
	using System;
	using Microsoft.DotNet.DesignTools.Client;
	using Microsoft.DotNet.DesignTools.Client.Editors;
	using Microsoft.DotNet.DesignTools.Client.Proxies;
	using Endpoints = Design.Protocol.Endpoints.Tile;
	using Req = Microsoft.DotNet.DesignTools.Protocol.Endpoints;
	using Proxies = Design.Client.Proxies.Tile;

	/// <summary>
	/// Collection editor for editing a collection of Mappings.
	/// </summary>
	[System.Runtime.Versioning.UnsupportedOSPlatform("ios")]
	[System.Runtime.Versioning.UnsupportedOSPlatform("maccatalyst")]
	[System.Runtime.Versioning.UnsupportedOSPlatform("tvos")]
	internal class MappingCollectionEditor : BaseCollectionEditor
	{
		public MappingCollectionEditor(Type collectionType)
			: base(collectionType)
		{
		}

		protected override string Name
			=> "C1.Win.Tile.Design.MappingCollectionEditor";

		/// <summary>
		/// Makes UpdateControls add the duplicate button for mapping items.
		/// </summary>
		protected override bool SupportsItemDuplication()
		{
			return true;
		}
	}
}
