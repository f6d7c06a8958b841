/*
 * Edits a group collection through the shared base editor, without duplication. After every edit,
 * including a canceled one, it sends the host a SetInCollectionEditor request carrying the
 * view-model proxy and the collection returned by the base editor.
 */
#pragma warning disable CA1416 // This call site is reachable on all platforms. 'GroupCollectionEditor' is unsupported on: 'ios', 'maccatalyst', 'tvos'
namespace C1.Win.Design.Client.Editors.Tile
{
	using System;
	using System.ComponentModel;
	using System.ComponentModel.Design;
	using System.Windows.Forms;
	using Microsoft.DotNet.DesignTools.Client;
	using Microsoft.DotNet.DesignTools.Client.Editors;
	using Microsoft.DotNet.DesignTools.Client.Proxies;
	using Microsoft.DotNet.DesignTools.Protocol;
	using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
	using Aspects = Microsoft.DotNet.DesignTools.Client.Proxies.Aspects;
	using Proxies = Design.Client.Proxies.Tile;
	using ClientRequests = Design.Protocol.Endpoints.Tile;

	/// <summary>
	/// Collection editor for editing a collection of Groups.
	/// </summary>
	[System.Runtime.Versioning.UnsupportedOSPlatform("ios")]
	[System.Runtime.Versioning.UnsupportedOSPlatform("maccatalyst")]
	[System.Runtime.Versioning.UnsupportedOSPlatform("tvos")]
	internal class GroupCollectionEditor : BaseCollectionEditor
	{
		public GroupCollectionEditor(Type collectionType)
			: base(collectionType)
		{
		}

		/// <summary>
		/// Fixed, fully qualified identifier returned as the editor's Name.
		/// </summary>
		protected override string Name
			=> "C1.Win.Tile.Design.GroupCollectionEditor";

		public override object? EditValue(ITypeDescriptorContext? context, IServiceProvider? provider, object? value)
		{
			object? ret = base.EditValue(context, provider, value);
			// The base result, not the original value, goes to the host; the proxy is set during
			// the base call when the form is created.
			ViewModelProxy!.Client.SendRequest<ClientRequests.SetInCollectionEditorResponse>(new ClientRequests.SetInCollectionEditorRequest(ViewModelProxy!, ret));
			return ret;
		}
	}
}
