/*
 * Customizes the collection editor for RibbonGalleryItemCollection properties. The edited
 * collection is read back from the editor context through its property descriptor. Its Owner
 * supplies the dialog caption and the item types offered for new entries, both keyed by the
 * collection's ListType. Each instance maps to a one-element object list. Entries are labelled
 * from the item's own display text or a fallback built from its type and name.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;

#pragma warning disable 1591

namespace C1.Win.Ribbon.Design
{
	#region RibbonGalleryItemCollectionEditor
	internal class RibbonGalleryItemCollectionEditor : RibbonBaseCollectionEditor
	{
		public RibbonGalleryItemCollectionEditor(Type type)
			: base(type)
		{
		}

		/// <summary>
		/// Returns null when the context, instance or descriptor is missing, or when the property
		/// holds another type; callers then leave the base behaviour in place.
		/// </summary>
		private RibbonGalleryItemCollection GetItemCollection()
		{
			RibbonGalleryItemCollection ic = null;

			if (this.Context != null)
			{
				var o = this.Context.Instance;
				var pd = this.Context.PropertyDescriptor;

				if (o != null && pd != null)
				{
					ic = pd.GetValue(o) as RibbonGalleryItemCollection;
				}
			}

			return ic;
		}

		protected override CollectionForm CreateCollectionForm()
		{
			var form = base.CreateCollectionForm();

			var ic = GetItemCollection();

			if (ic != null)
			{
				form.Text = ic.Owner.GetEditorCaption(ic.ListType);
			}

			return form;
		}

		protected override Type[] CreateNewItemTypes()
		{
			// Stays null when the collection cannot be resolved.
			Type[] types = null;

			var ic = GetItemCollection();

			if (ic != null)
				types = ic.Owner.GetEditorNewItemTypes(ic.ListType);

			return types;
		}

		/// <summary>
		/// With a designer host, a RibbonControlHost comes from a ControlHostForm dialog and stays
		/// null unless the dialog returns OK; any other type is created and sited by the host. A
		/// created instance is then initialized by its designer when that designer implements
		/// IComponentInitializer. Without a host, the base editor creates the instance.
		/// </summary>
		private Object CreateInstanceInternal(Type type)
		{
			Object instance = null;
		IDesignerHost host = (IDesignerHost)GetService(typeof(IDesignerHost));
			if (host != null)
			{
			if (!type.Equals(typeof(RibbonControlHost)))
				{
					instance = host.CreateComponent(type);
				}
				else
				{
					using (ControlHostForm dlg = new ControlHostForm(host, false))
					{
						if (dlg.ShowDialog() == DialogResult.OK)
						{
							instance = dlg.Result;
						}
					}
				}

				if (instance != null)
				{
					object designer = host.GetDesigner(instance as IComponent);
					IComponentInitializer init = designer as IComponentInitializer;
					if (init != null)
						init.InitializeNewComponent(null);
				}
			}
			else
				instance = base.CreateInstance(type);

			return instance;
		}

		/// <summary>
		/// Treats each instance as exactly one object; a null instance yields a null list.
		/// </summary>
		protected override IList GetObjectsFromInstance(Object instance)
		{
			ArrayList objList = null;
			if (instance != null)
			{
				objList = new ArrayList();
				objList.Add(instance);
			}
	
			return objList;
		}

		protected override string GetDisplayText(object value)
		{
			RibbonGalleryItem item = value as RibbonGalleryItem;
			if (item != null)
			{
				string text = item.GetCollectionEditorDisplayText();

				// Same fallback as the item editors: the full type name, cut from seven characters
				// past its last dot, prefixed by the item's Name when it has one.
				if (String.IsNullOrEmpty(text))
				{
					text = item.GetType().ToString();
					text = text.Substring(text.LastIndexOf('.') + 7);

					if (!String.IsNullOrEmpty(item.Name))
						text = String.Format("{0} [{1}]", item.Name, text);
				}
				return text;
			}

			return base.GetDisplayText(value);
		}

	}
	#endregion
}
