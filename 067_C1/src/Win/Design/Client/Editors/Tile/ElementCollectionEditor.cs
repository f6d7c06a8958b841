/*
 * Edits an element collection through the shared base editor with duplication turned on. After the
 * dialog closes, EditValue asks the host whether the edit was canceled. If it was not, and the
 * context is a property grid row, the owning grid's non-public OnPropertyValueChanged is invoked
 * so the grid reports the change. It then always sends a DestroyPrevItems request carrying the
 * original value.
 */
#pragma warning disable CA1416 // This call site is reachable on all platforms. 'ElementCollectionEditor' is unsupported on: 'ios', 'maccatalyst', 'tvos'
namespace C1.Win.Design.Client.Editors.Tile
{
	using System;
	using System.ComponentModel;
	using System.ComponentModel.Design;
	using System.Reflection;
	using System.Windows.Forms;
	using Microsoft.DotNet.DesignTools.Client;
	using Microsoft.DotNet.DesignTools.Client.Editors;
	using Microsoft.DotNet.DesignTools.Client.Proxies;
	using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
	using Aspects = Microsoft.DotNet.DesignTools.Client.Proxies.Aspects;
	using ClientRequests = Design.Protocol.Endpoints.Tile;

	/// <summary>
	/// Collection editor for editing a collection of Elements.
	/// </summary>
	[System.Runtime.Versioning.UnsupportedOSPlatform("ios")]
	[System.Runtime.Versioning.UnsupportedOSPlatform("maccatalyst")]
	[System.Runtime.Versioning.UnsupportedOSPlatform("tvos")]
	internal class ElementCollectionEditor : BaseCollectionEditor
	{
		public ElementCollectionEditor(Type collectionType)
			: base(collectionType)
		{
		}

		/// <summary>
		/// Fixed, fully qualified identifier returned as the editor's Name.
		/// </summary>
		protected override string Name
			=> "C1.Win.Tile.Design.ElementCollectionEditor";

		public override object? EditValue(ITypeDescriptorContext? context, IServiceProvider? provider, object? value)
		{
			object? ret = base.EditValue(context, provider, value);

			// if elements removed or OK pressed, refresh the UI
			if (ViewModelProxy!.Client.SendRequest<ClientRequests.GetIsCanceledStateResponse>(new ClientRequests.GetIsCanceledStateRequest(ViewModelProxy)).IsCanceled == false &&
				context is GridItem)
			{
				// The owning grid is reached through the context's "OwnerGrid" property via
				// TypeDescriptor; if the property, the grid or the method is missing, the refresh
				// is skipped.
				PropertyDescriptorCollection propertyDescriptors = TypeDescriptor.GetProperties(context);
				PropertyDescriptor? propertyDescriptor = propertyDescriptors.Find("OwnerGrid", false);

				if (propertyDescriptor != null)
				{
					PropertyGrid? propertyGrid = propertyDescriptor.GetValue(context) as PropertyGrid;
					if (propertyGrid != null)
					{
						// call PropertyGrid private method OnPropertyValueChanged
						PropertyValueChangedEventArgs e = new PropertyValueChangedEventArgs((GridItem)context, null);
						// The event args carry the edited row and a null old value.
						MethodInfo? pc_mi = propertyGrid.GetType().GetMethod("OnPropertyValueChanged", BindingFlags.Instance | BindingFlags.NonPublic);
						if (pc_mi != null)
						{
							pc_mi.Invoke(propertyGrid, new object[] { e });
						}
					}
				}
			}

			// tell context to delete original collection after merging
			ViewModelProxy!.Client.SendRequest<ClientRequests.DestroyPrevItemsResponse>(new ClientRequests.DestroyPrevItemsRequest(ViewModelProxy!, value));
			// The DestroyPrevItems request above is sent after every edit, canceled or not, and
			// carries the value passed in rather than the result.
			return ret;
		}

		/// <summary>
		/// Turns on the duplicate button that the base editor adds.
		/// </summary>
		protected override bool SupportsItemDuplication()
		{
			return true;
		}
	}
}
