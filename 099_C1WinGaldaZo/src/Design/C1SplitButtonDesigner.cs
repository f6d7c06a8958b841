/*
 * Designer for split buttons that adds an Edit Items verb and treats every sited component
 * reachable through Items, at any depth, as associated with the button. When the button itself is
 * deleted, those nested components are destroyed as well, so none stay behind on the design
 * surface.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Windows.Forms.Design.Behavior;

using C1.Win.GaldaZo.Localization;

namespace C1.Win.GaldaZo.Design
{
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType()]
	internal class C1SplitButtonDesigner : C1ButtonDesigner
	{
		private EditorServiceContext _editorServiceContext;

		public C1SplitButtonDesigner()
		{
		}

		public override void Initialize(IComponent c)
		{
			base.Initialize(c);
			// The context has to exist first, because the next lines add the verb and subscribe
			// through its ChangeService.
			_editorServiceContext = new EditorServiceContext(this, (IComponentChangeService)GetService(typeof(IComponentChangeService)), TypeDescriptor.GetProperties(this.Component).Find("Items", false));
			Verbs.Insert(Verbs.Count - 1, new DesignerVerb(DesignStrings.StrEditItems, new EventHandler(EditItems)));
			_editorServiceContext.ChangeService.ComponentRemoving += new ComponentEventHandler(ChangeService_ComponentRemoving);
		}

		void ChangeService_ComponentRemoving(object sender, ComponentEventArgs e)
		{
			// The service raises this event for every component being removed; only the removal of
			// this designer's own component starts the cascade.
			if (e.Component == this.Component)
			{
				// One transaction makes all the deletions a single undo step; disposing it without
				// Commit would cancel them.
				using (DesignerTransaction trans = _editorServiceContext.DesignerHost.CreateTransaction("delete"))
				{
					foreach (IComponent comp in this.AssociatedComponents)
					{
						_editorServiceContext.DesignerHost.DestroyComponent(comp);
					}
					trans.Commit();
				}
			}
		}

		void ChangeService_ComponentRemoved(object sender, ComponentEventArgs e)
		{
		}

		internal void EditItems(object sender, EventArgs e)
		{
			_editorServiceContext.ShowItemsEditor();
		}

		/// <summary>
		/// Depth first: sited items are collected, and any "Items" property on an item is walked
		/// even when that item has no site. Elements that are not Components (such as strings) are left out.
		/// </summary>
		private void AddItems(IEnumerable itemsCollection, ArrayList items)
		{
			foreach (Component item in itemsCollection.OfType<Component>())
			{
				if (item.Site != null)
				{
					items.Add(item);
				}
				PropertyInfo propertyInfo = item.GetType().GetProperty("Items");
				if (propertyInfo != null)
				{
					object obj = propertyInfo.GetValue(item, null);
					// Recursion follows Items as deep as it nests, so a sited item A whose Items
					// holds a sited B yields A and then B.
					AddItems((IEnumerable)obj, items);
				}
			}
		}

		public override ICollection AssociatedComponents
		{
			get
			{
				ArrayList arrayList = new ArrayList();
				// A component with no Items property has no associated components and gets an
				// empty list.
				PropertyInfo propertyInfo = this.Component.GetType().GetProperty("Items");
				if (propertyInfo != null)
				{
					object obj = propertyInfo.GetValue(this.Component, null);
					AddItems((IEnumerable)obj, arrayList);
				}
				return arrayList;
			}
		}

	}
}
