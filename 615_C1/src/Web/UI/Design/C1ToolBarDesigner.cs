/*
 * Gives a toolbar control its design-time support: a smart-tag action list, template editing and a
 * placeholder when the toolbar is empty. Template groups are built once from the control's item
 * tree and cached until an item change drops the cache. EditItems snapshots the item hierarchy
 * before showing the editor and rebuilds it if the dialog is not confirmed. Both editors run
 * through ShowControlEditorForm, which wraps the dialog in a designer transaction when the control
 * is sited.
 */
using System;
using System.Collections.Generic;
using System.Text;

using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.Design;
using System.Web.UI.Design.WebControls;
using System.ComponentModel.Design;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;

using C1.Web.UI.Controls.C1ToolBar;
using C1.Web.UI.Design.Localization;

namespace C1.Web.UI.Design
{
	[SupportsPreviewControl(true)]
	public class C1ToolBarDesigner : HierarchicalDataBoundControlDesigner
	{
		/// <summary>
		/// Records one node of the item tree: the item object itself, not a copy, and the child
		/// nodes it had when the snapshot was taken.
		/// </summary>
		class TreeData
		{
			readonly object _dataObj;
			List<TreeData> _items;

			public TreeData(object dataObj)
			{
				_dataObj = dataObj;
				_items = new List<TreeData>();
			}

			public List<TreeData> ItemsData
			{
				get { return _items; }
			}

			public object DataObj
			{
				get { return _dataObj; }
			}
		}

		private C1ToolBar _control;
		private TemplateGroupCollection _templateGroups;

		private static readonly string[] _templateNames = new String[]
		{
			"ItemsTemplate",
			"TopItemsTemplate",
			"ChildItemsTemplate"
		};

		/// <summary>
		/// Returns the base groups plus the cached toolbar groups. The cache depends on _control,
		/// which Initialize sets.
		/// </summary>
		public override TemplateGroupCollection TemplateGroups
		{
			get
			{
				TemplateGroupCollection templateGroups = base.TemplateGroups;
				// The cache is rebuilt only when it is null, either on first use or after
				// ClearAllItemTemplates runs.
				if(_templateGroups == null)
				{
					_templateGroups = new TemplateGroupCollection();

					// add group with common templates
					TemplateGroup commonGroup = new TemplateGroup("CommonItemTemplates", ((WebControl)ViewControl).ControlStyle);
					
					TemplateDefinition townerTemplateDef = new TemplateDefinition(this, _templateNames[0],
						_control, _templateNames[0], false);
					townerTemplateDef.SupportsDataBinding = true;
					commonGroup.AddTemplateDefinition(townerTemplateDef);

					TemplateDefinition tTopTemplateDef = new TemplateDefinition(this, _templateNames[1],
						_control, _templateNames[1], false);
					tTopTemplateDef.SupportsDataBinding = true;
					commonGroup.AddTemplateDefinition(tTopTemplateDef);

					TemplateDefinition tChildTemplateDef = new TemplateDefinition(this, _templateNames[2],
						_control, _templateNames[2], false);
					tChildTemplateDef.SupportsDataBinding = true;
					commonGroup.AddTemplateDefinition(tChildTemplateDef);

					_templateGroups.Add(commonGroup);

					if (_control.Items != null)
					{
						// An item change clears the cache, so the next read rebuilds the per-item
						// groups from the current tree.
						_control.Items.ItemChanged += ClearAllItemTemplates;
					}

					// add group for each item which has template
					_templateGroups.AddRange(CreateItemsTemplateGroups(_control.Items, String.Empty));
				}

				templateGroups.AddRange(_templateGroups);

				return templateGroups;
			}
		}

		public override DesignerActionListCollection ActionLists
		{
			get
			{
				DesignerActionListCollection actionLists = new DesignerActionListCollection();
				actionLists.AddRange(base.ActionLists);
				actionLists.Add(new C1ToolBarActionList(this, this.Component));
				return actionLists;
			}
		}

		protected override bool UsePreviewControl
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Only drops the cache; the rebuild happens lazily on the next TemplateGroups read.
		/// </summary>
		private void ClearAllItemTemplates(object sender, EventArgs e)
		{
			_templateGroups = null;
		}

		/// <summary>
		/// Walks the item tree depth-first and gives each C1ToolBarItem its own group holding a
		/// single "ItemTemplate" definition.
		/// </summary>
		private TemplateGroupCollection CreateItemsTemplateGroups(C1ToolBarItemCollection items, string groupPrefix)
		{
			TemplateGroupCollection templateGroups = new TemplateGroupCollection();
			int count = items.Count;
			for (int i = 0; i < count; i++ )
			{
				IC1ToolBarItemCollectionOwner item = items[i];
				string groupName = item is C1ToolBarGroup ? "Group" :
									item is C1ToolBarDropDownList ? "DrpDwn" :
									item is C1ToolBarSplitButton ? "Split" :
									"Item";
				// The name is the type tag plus the index, prefixed by the parent's name. For
				// example, a group at top index 1 gets "Group_1", and an item at index 0 inside it
				// gets "Group_1_Item_0".
				groupName = groupPrefix.Equals(String.Empty) ? 
					String.Format("{0}_{1}", groupName, i) : 
					String.Format("{0}_{1}_{2}", groupPrefix, groupName, i);
				if (item is C1ToolBarItem)
				{
					TemplateGroup tg = new TemplateGroup(groupName, ((WebControl)ViewControl).ControlStyle);
					TemplateDefinition td = new TemplateDefinition(this, "ItemTemplate", item, "ItemTemplate");
					tg.AddTemplateDefinition(td);
					templateGroups.Add(tg);
				}

				// Children of groups, drop-down lists and split buttons get their parent's name as
				// prefix, so group names stay unique across levels.
				if (item is C1ToolBarDropDownList || item is C1ToolBarSplitButton || item is C1ToolBarGroup)
				{
					templateGroups.AddRange(CreateItemsTemplateGroups(item.Items, groupName));
				}
			}

			return templateGroups;
		}

		/// <summary>
		/// Adds a node for the item and recurses into its children if it owns a collection, which
		/// mirrors the whole subtree.
		/// </summary>
		private void SaveDataItem(List<TreeData> parent, object item)
		{
			TreeData td = new TreeData(item);
			parent.Add(td);
			if (item is IC1ToolBarItemCollectionOwner)
			{
				foreach (IC1ToolBarItemCollectionOwner i in (item as IC1ToolBarItemCollectionOwner).Items)
				{
					this.SaveDataItem(td.ItemsData, i);
				}
			}

		}
		private List<TreeData> SaveOriginalControlData(object control)
		{
			List<TreeData> tdOriginalData = new List<TreeData>();
			if (control is C1ToolBar)
			{
				foreach (IC1ToolBarItemCollectionOwner item in (control as C1ToolBar).Items)
				{
					this.SaveDataItem(tdOriginalData, item);
				}
			}

			return tdOriginalData;
		}

		/// <summary>
		/// Rebuilds the parent-child links from the snapshot. Each saved child's collection is
		/// emptied before it is re-added, and its saved children are then restored into it, so
		/// children added in the editor are not kept.
		/// </summary>
		private void RestoreDataItem(object parent, TreeData data)
		{
			if (parent is IC1ToolBarItemCollectionOwner)
			{
				foreach (TreeData tdi in data.ItemsData)
				{
					IC1ToolBarItemCollectionOwner itemData = (IC1ToolBarItemCollectionOwner)tdi.DataObj;
					itemData.Items.Clear();
					(parent as IC1ToolBarItemCollectionOwner).Items.Add(itemData);
					this.RestoreDataItem(itemData, tdi);
				}
			}
		}

		/// <summary>
		/// Empties the toolbar and re-adds the saved top-level items in their saved order. Only the
		/// structure is restored; the objects are the same instances recorded at save time.
		/// </summary>
		private void RestoreOriginalData(object control, List<TreeData> originalData)
		{
			if (control is C1ToolBar)
			{
				(control as C1ToolBar).Items.Clear();
				foreach (TreeData td in originalData)
				{
					IC1ToolBarItemCollectionOwner data = (IC1ToolBarItemCollectionOwner)td.DataObj;
					data.Items.Clear();
					(control as C1ToolBar).Items.Add(data);
					this.RestoreDataItem(data, td);
				}
			}
		}

		private void ClearOriginalData(List<TreeData> originalData)
		{
			originalData.Clear();
		}

		public override void Initialize(IComponent control)
		{
			base.Initialize(control);
			_control = (C1ToolBar)control; // set reference to control
			// Turns on template editing so the groups from TemplateGroups can be edited on the
			// design surface.
			SetViewFlags(ViewFlags.TemplateEditing, true);
		}

		public override string GetDesignTimeHtml()
		{
			if (_control != null)
			{
				C1ToolBar menu = _control;
				// An empty toolbar with no DataSourceID gets a gray placeholder span instead of
				// the base rendering.
				if ((menu.Items.Count == 0) && (String.IsNullOrEmpty(menu.DataSourceID)))
				{
					return String.Format(
						 "<span style=\"color:white;background-color:gray;\">{0}</span>",
						 C1Localizer.GetString("C1ToolBar.Empty"));
				}
			}

			return base.GetDesignTimeHtml();
		}

		internal bool EditItems()
		{
			bool bResult = false;
			// The snapshot must be taken before the dialog opens, because the editor form works on
			// _control directly.
			List<TreeData> originalData = this.SaveOriginalControlData(_control);

			C1ToolBarDesignerForm itemsEditorForm = new C1ToolBarDesignerForm(_control);
			bResult = ShowControlEditorForm(_control, itemsEditorForm);

			// Any result other than OK, including a missing UI service, puts the saved hierarchy
			// back.
			if (!bResult)
			{
				this.RestoreOriginalData(_control, originalData);
			}

			this.ClearOriginalData(originalData);

			return bResult;
		}

		internal bool EditBindings()
		{
			C1ToolBarBindingsEditorForm bindingsEditorForm = new C1ToolBarBindingsEditorForm();
			bindingsEditorForm.SetComponent(_control);
			return ShowControlEditorForm(_control, bindingsEditorForm);
		}

		private bool ShowControlEditorForm(object control, Form editorForm)
		{
			DialogResult result;
			// With a site, the dialog runs inside a transaction; without one, it is shown directly
			// with no change notifications.
			IServiceProvider provider = ((IComponent)control).Site;
			if (provider != null)
			{
				IDesignerHost host = (IDesignerHost)provider.GetService(typeof(IDesignerHost));
				// start transaction
				using (DesignerTransaction transaction = host.CreateTransaction(C1Localizer.GetString("C1ToolBar.EditControl")))
				{
					IUIService service = (IUIService)provider.GetService(typeof(IUIService));
					IComponentChangeService service2 = (IComponentChangeService)provider.GetService(typeof(IComponentChangeService));
					if (service != null)
					{
						// The change service is told before the dialog opens, so the state before
						// the edit can be recorded.
						service2.OnComponentChanging(control, null);
						result = service.ShowDialog(editorForm);
					}
					else
					{
						// With no UI service, no dialog is shown and None causes the transaction
						// to be cancelled.
						result = DialogResult.None;
					}

					if (result == DialogResult.OK)
					{
						// The changed notification and the commit happen only on OK, so cancelled
						// edits leave no transaction.
						service2.OnComponentChanged(control, null, null, null);
						transaction.Commit();
					}
					else
					{
						transaction.Cancel();
					}
				}
			}
			else
			{
				result = editorForm.ShowDialog();
			}
			// The form is disposed after every path, so each call needs a new form instance.
			editorForm.Dispose();
			editorForm = null;
			return (result == DialogResult.OK);
		}
	}
}
