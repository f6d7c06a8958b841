/*
 * Edits a tile collection through the shared base editor, without duplication. After every edit,
 * whether accepted or canceled, it sends the host a SetInCollectionEditor request carrying the
 * view-model proxy and the base editor's result.
 */
#pragma warning disable CA1416 // This call site is reachable on all platforms. 'TileCollectionEditor' is unsupported on: 'ios', 'maccatalyst', 'tvos'
namespace C1.Win.Design.Client.Editors.Tile
{
	using System;
	using System.ComponentModel;
	using System.ComponentModel.Design;
	using Microsoft.DotNet.DesignTools.Client;
	using Microsoft.DotNet.DesignTools.Client.Editors;
	using Microsoft.DotNet.DesignTools.Client.Proxies;
	using Microsoft.DotNet.DesignTools.Protocol;
	using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
	using Aspects = Microsoft.DotNet.DesignTools.Client.Proxies.Aspects;
	using ClientRequests = Design.Protocol.Endpoints.Tile;

	/// <summary>
	/// Collection editor for editing a collection of Tiles.
	/// </summary>
	[System.Runtime.Versioning.UnsupportedOSPlatform("ios")]
	[System.Runtime.Versioning.UnsupportedOSPlatform("maccatalyst")]
	[System.Runtime.Versioning.UnsupportedOSPlatform("tvos")]
	internal class TileCollectionEditor : BaseCollectionEditor
	{
		public TileCollectionEditor(Type collectionType)
			: base(collectionType)
		{
		}

		/// <summary>
		/// Fixed, fully qualified identifier returned as the editor's Name.
		/// </summary>
		protected override string Name
			=> "C1.Win.Tile.Design.TileCollectionEditor";

		public override object? EditValue(ITypeDescriptorContext? context, IServiceProvider? provider, object? value)
		{
			object? ret = base.EditValue(context, provider, value);
			// Sent unconditionally after the dialog, passing the returned collection rather than
			// the value passed in.
			ViewModelProxy!.Client.SendRequest<ClientRequests.SetInCollectionEditorResponse>(new ClientRequests.SetInCollectionEditorRequest(ViewModelProxy!, ret));
			return ret;
		}
	}
}
