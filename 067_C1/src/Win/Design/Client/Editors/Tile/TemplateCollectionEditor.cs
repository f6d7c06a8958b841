/*
 * Edits a template collection through the shared base editor, adding only a fixed Name and item
 * duplication; editing, caption and menus are unchanged.
 */
#pragma warning disable CA1416 // This call site is reachable on all platforms. 'TemplateCollectionEditor' is unsupported on: 'ios', 'maccatalyst', 'tvos'
namespace C1.Win.Design.Client.Editors.Tile
{
	using System;
	using System.ComponentModel.Design;
	using Microsoft.DotNet.DesignTools.Client;
	using Microsoft.DotNet.DesignTools.Client.Editors;
	using Microsoft.DotNet.DesignTools.Client.Proxies;
	using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
	using Aspects = Microsoft.DotNet.DesignTools.Client.Proxies.Aspects;
	using Proxies = Design.Client.Proxies.Tile;
	using ClientRequests = Design.Protocol.Endpoints.Tile;
	using Req = Microsoft.DotNet.DesignTools.Protocol.Endpoints;

	/// <summary>
	/// Collection editor for editing a collection of Templates.
	/// </summary>
	[System.Runtime.Versioning.UnsupportedOSPlatform("ios")]
	[System.Runtime.Versioning.UnsupportedOSPlatform("maccatalyst")]
	[System.Runtime.Versioning.UnsupportedOSPlatform("tvos")]
	internal class TemplateCollectionEditor : BaseCollectionEditor
	{
		public TemplateCollectionEditor(Type collectionType)
			: base(collectionType)
		{
		}

		/// <summary>
		/// Fixed, fully qualified identifier returned as the editor's Name.
		/// </summary>
		protected override string Name
			=> "C1.Win.Tile.Design.TemplateCollectionEditor";

		/// <summary>
		/// Makes UpdateControls add the duplicate button, so cloneable templates can be copied
		/// through the host.
		/// </summary>
		protected override bool SupportsItemDuplication()
		{
			return true;
		}
	}
}
