/*
 * Provides design-time support for C1SuperErrorProvider. When a new provider is placed on a form,
 * the designer links it to a C1SuperTooltip, reusing the first one in the form's container or
 * creating one through the designer host. It also supplies a smart-tag panel. Property edits made
 * in that panel go through TypeDescriptor so the designer sees them, and its About item calls the
 * provider's ShowAboutBox.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections;
using System.ComponentModel.Design;
using System.Reflection;
using C1.Win.C1SuperTooltip.Design;
using System.Collections.Generic;
using C1.Win.C1SuperTooltip.Localization;

namespace C1.Win.C1SuperTooltip.Design
{
	#region SuperErrorProviderDesigner

	class C1SuperErrorProviderDesigner : ComponentDesigner
	{

		#region Public members
		/// <summary>
		/// Runs after the base has applied default values. A missing host, root, site or container
		/// ends the method early and leaves ToolTip unassigned.
		/// </summary>
		public override void InitializeNewComponent(IDictionary defaultValues)
		{
			base.InitializeNewComponent(defaultValues);

			IDesignerHost host = (IDesignerHost)GetService(typeof(IDesignerHost));
			if (host == null)
				return;

			IComponent root = host.RootComponent;
			if (root == null)
				return;

			ISite site = root.Site;
			if (site == null)
				return;

			IContainer container = site.Container;
			if (container == null)
				return;

			// The scan stops at the first C1SuperTooltip found, so with several on the form the
			// earliest in Components is used.
			C1SuperTooltip tooltip = null;
			foreach (var item in container.Components)
			{
				tooltip = item as C1SuperTooltip;
				if (tooltip != null)
					break;
			}

			if (tooltip == null)
			{
				// CreateComponent adds the new tooltip to the designer's container, so it appears
				// on the form as if the user had dropped it.
				tooltip = (C1SuperTooltip)host.CreateComponent(typeof(C1SuperTooltip));
			}
			(Component as C1SuperErrorProvider).ToolTip = tooltip;
		}

		DesignerActionListCollection _actions;
		public override DesignerActionListCollection ActionLists
		{
			get
			{
				// The action list is built on first request, and the same collection is returned
				// afterwards.
				if (_actions == null)
				{
					_actions = new DesignerActionListCollection();
					_actions.Add(new SuperErrorProviderActionList(this));
				}
				return _actions;
			}
		}
		#endregion
		#region class SuperErrorProviderActionList

		[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
		[SmartAssembly.Attributes.DoNotObfuscateType]
		internal class SuperErrorProviderActionList : DesignerActionList
		{
			#region Fields

			C1SuperErrorProviderDesigner _designer;
			C1SuperErrorProvider _ep;

			#endregion

			public SuperErrorProviderActionList(C1SuperErrorProviderDesigner owner)
				: base(owner.Component)
			{
				_designer = owner;
				_ep = owner.Component as C1SuperErrorProvider;
			}

			public override DesignerActionItemCollection GetSortedActionItems()
			{
				DesignerActionItemCollection items = new DesignerActionItemCollection();
				// DataSource and ToolTip are offered only when the provider is not inherited from
				// a base form. BlinkStyle and the About item are always listed.
				if (_designer.InheritanceAttribute == InheritanceAttribute.NotInherited)
				{
					DesignerActionPropertyItem prop = new DesignerActionPropertyItem("DataSource", DesignStrings.ChooseDataSource);
					prop.RelatedComponent = _ep;
					items.Add(prop);

					prop = new DesignerActionPropertyItem("ToolTip", DesignStrings.ChooseC1SuperTooltip);
					prop.RelatedComponent = _ep;
					items.Add(prop);
				}

				items.Add(new DesignerActionPropertyItem(
					"BlinkStyle", DesignStrings.BlinkStyle, "Appearance"));

				items.Add(new DesignerActionMethodItem(
					this,
					"ShowAboutBox",
					DesignStrings.AboutErrorProvider,
					"Information",
					true));

				return items;
			}

			[AttributeProvider(typeof(IListSource))]
			public Object DataSource
			{
				get
				{
					return _ep.DataSource;
				}
				set
				{
					// Setting the value through the property descriptor lets the designer record
					// the change. If no descriptor is found, the set does nothing.
					PropertyDescriptor p = TypeDescriptor.GetProperties(_ep).Find("DataSource", false);
					if (p != null) p.SetValue(_ep, value);
				}
			}

			public C1SuperTooltip ToolTip
			{
				get
				{
					return _ep.ToolTip;
				}
				set
				{
					PropertyDescriptor p = TypeDescriptor.GetProperties(_ep).Find("ToolTip", false);
					if (p != null) p.SetValue(_ep, value);
				}
			}

			public System.Windows.Forms.ErrorBlinkStyle BlinkStyle
			{
				get { return _ep.BlinkStyle; }
				set
				{
					PropertyDescriptor p = TypeDescriptor.GetProperties(_ep).Find("BlinkStyle", false);
					if (p != null) p.SetValue(_ep, value);
				}
			}


			public void ShowAboutBox()
			{
				_ep.ShowAboutBox();
			}
		}
		#endregion
	}
	#endregion
}
