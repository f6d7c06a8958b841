/*
 * Designer for the application zoom component. Before the base initialization runs, it passes a
 * fresh C1Zoom instance through the host's license service, so a license for that type is handled
 * as if a C1Zoom had been added to the surface. Its smart tag holds only its own list: one item
 * edits ZoomPolicies between component change notifications, and another shows the about box.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Reflection;

namespace C1.Win.TouchToolKit.Design
{
	#region GcApplicationZoomDesigner

	[Obfuscation(Exclude=true, ApplyToMembers=true), SmartAssembly.Attributes.DoNotObfuscateType]
	class GcApplicationZoomDesigner : BaseDesigner
	{
		public override void Initialize(IComponent component)
		{
			// Strongly recommended to obtain a license by programmatically
			// adding your component to the design surface.
			AddLicence(component.Site, new List<IComponent> { new C1Zoom() });
			base.Initialize(component);
		}

		private static Type _licenseServiceType;
		private static MethodInfo _licenseAddMethod;

		/// <summary>
		/// Resolves the license service type by name through ITypeResolutionService, then finds its
		/// non-public OnComponentAdded method, and caches both in static fields shared by all
		/// designer instances. If either lookup fails it returns quietly, and a null result is
		/// retried on the next call. Each component is then passed in as a ComponentEventArgs with
		/// a null sender.
		/// </summary>
		static private void AddLicence(IServiceProvider serviceProvider, ICollection<IComponent> components)
		{
			if (components == null || components.Count == 0)
				return;

			if (_licenseServiceType == null)
			{
				ITypeResolutionService ts = serviceProvider.GetService(typeof(ITypeResolutionService)) as ITypeResolutionService;
				if (ts != null)
				{
					_licenseServiceType = ts.GetType("Microsoft.VisualStudio.Design.Serialization.LicenseService");
				}
			}
			if (_licenseServiceType == null)
				return;
			if (_licenseAddMethod == null)
			{
				_licenseAddMethod = _licenseServiceType.GetMethod("OnComponentAdded",
					BindingFlags.NonPublic | BindingFlags.Instance);
			}
			if (_licenseAddMethod == null)
				return;

			Object licenseService = serviceProvider.GetService(_licenseServiceType);

			foreach (IComponent component in components)
			{
				ComponentEventArgs args = new ComponentEventArgs(component);
				_licenseAddMethod.Invoke(licenseService, new object[] { null, args });
			}
		}

		private DesignerActionListCollection _actionLists;

		public override DesignerActionListCollection ActionLists
		{
			get
			{
				// Built once and reused. base.ActionLists is not included, so the base designer's
				// list does not appear here.
				if (_actionLists == null)
				{
					_actionLists = new DesignerActionListCollection();
					_actionLists.Add(new GcApplicationZoomActionList(this));
				}
				return _actionLists;
			}
		}

		#region ActionListItem

		[SmartAssembly.Attributes.DoNotObfuscateType, Obfuscation(Exclude = true, ApplyToMembers = true)]
		internal class GcApplicationZoomActionList : DesignerActionList
		{
			GcApplicationZoomDesigner _gcApplicationZoomDesigner;

			public GcApplicationZoomActionList(GcApplicationZoomDesigner gcApplicationZoomDesigner)
				: base(gcApplicationZoomDesigner.Component)
			{
				_gcApplicationZoomDesigner = gcApplicationZoomDesigner;
			}

			public override DesignerActionItemCollection GetSortedActionItems()
			{
				DesignerActionItemCollection actionItems = new DesignerActionItemCollection();
				actionItems.Add(new DesignerActionMethodItem(this, "EditZoomPolicies", Design.SR.GetString("SmartTag.Edit ZoomPolicies")));
				string aboutVerbText = string.Format(Design.SR.GetString("ContextMenu.About.C1"), Component.GetType().Name);
				actionItems.Add(new DesignerActionMethodItem(this, "ShowAboutBox", aboutVerbText, "About", true));
				return actionItems;
			}

			public void EditZoomPolicies()
			{
				// Brackets the edit with changing and changed notifications for the ZoomPolicies
				// property, which is looked up on the C1ApplicationZoom type rather than on the
				// instance.
				this._gcApplicationZoomDesigner.RaiseComponentChanging(TypeDescriptor.GetProperties(typeof(C1ApplicationZoom))["ZoomPolicies"]);
				EditorServiceContext.EditValue(this._gcApplicationZoomDesigner, this._gcApplicationZoomDesigner.Component, "ZoomPolicies");
				this._gcApplicationZoomDesigner.RaiseComponentChanged(TypeDescriptor.GetProperties(typeof(C1ApplicationZoom))["ZoomPolicies"], null, null);
			}

			public void ShowAboutBox()
			{
				C1.Util.Licensing.ProviderInfo.ShowAboutBox(this.Component);
			}
		}
		#endregion
	}
	#endregion
}
