/*
 * Customizes the collection editor for RibbonItemCollection properties. The edited collection is
 * read from the editor context through its property descriptor, and its Owner supplies the dialog
 * caption and new item types by ListType. New items are created through the designer host so they
 * are sited and initialized by their designers; a RibbonControlHost is obtained from a
 * ControlHostForm dialog. Each new item is then initialized against the target collection. Entries
 * are labelled from their own display text or from a fallback built from type and name.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;

#pragma warning disable 1591

namespace C1.Win.Ribbon.Design
{
	#region RibbonItemCollectionEditor
	internal class RibbonItemCollectionEditor : RibbonBaseCollectionEditor
	{
		public RibbonItemCollectionEditor(Type type)
			: base(type)
		{
		}

		/// <summary>
		/// Returns null when the context, instance or descriptor is missing, or when the property
		/// holds another type.
		/// </summary>
		private RibbonItemCollection GetItemCollection()
		{
			RibbonItemCollection ic = null;

			if (this.Context != null)
			{
				var o = this.Context.Instance;
				var pd = this.Context.PropertyDescriptor;

				if (o != null && pd != null)
				{
					ic = pd.GetValue(o) as RibbonItemCollection;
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
			Type[] types = null;

			var ic = GetItemCollection();

			if (ic != null)
				types = ic.Owner.GetEditorNewItemTypes(ic.ListType);

			return types;
		}

		/// <summary>
		/// With a host, a RibbonControlHost stays null unless its dialog returns OK, and any other
		/// type is created and sited by the host. The created instance's designer, if it is an
		/// IComponentInitializer, runs InitializeNewComponent with no default values. Without a
		/// host, the base editor creates the instance.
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

		protected override object CreateInstance(Type itemType)
		{
			// The cast throws for a non-RibbonItem instance. InitializeNew receives the target
			// collection and is skipped when creation returned null or the collection cannot be
			// resolved.
			RibbonItem instance = (RibbonItem)CreateInstanceInternal(itemType);
			var ic = GetItemCollection();

			if (instance != null && ic != null)
			{
				instance.InitializeNew(ic);
			}

			return instance;
		}

		/// <summary>
		/// Each instance maps to a one-element list, and null maps to null.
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
			RibbonItem item = value as RibbonItem;
			if (item != null)
			{
				string text = item.GetCollectionEditorDisplayText();

				// The label is cut from the full type name starting seven characters past its last
				// dot, and is shown as "Name [rest]" when the item has a Name.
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
