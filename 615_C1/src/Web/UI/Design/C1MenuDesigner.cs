/*
 * Provides the design-time behavior of C1Menu. It shows a gray placeholder when the menu is empty,
 * adds a template group for item templates, and offers item and binding editor dialogs through the
 * smart-tag list. Before the item editor opens, EditItems records the item tree as TreeData nodes.
 * If the dialog is not confirmed, it rebuilds the menu from that record. ShowControlEditorForm
 * wraps a dialog in a designer transaction when the control is sited. Initialize must run first
 * because it sets _control.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Web.UI.Design;
using System.Web.UI.Design.WebControls;
using System.Windows.Forms.Design;
using C1.Web.UI.Controls.C1Menu;
using C1.Web.UI.Design.Localization;

namespace C1.Web.UI.Design
{
	/// <summary>
	/// The class C1MenuDesigner represents a designer for the control C1Menu.
	/// </summary>
	[SupportsPreviewControl(true)]
	public class C1MenuDesigner : HierarchicalDataBoundControlDesigner
	{
		#region Fields
		private C1Menu _control;

		private TemplateGroupCollection _templateGroups;

		/// <summary>
		/// Each name is used both as the template definition name and as the name of the control
		/// property that holds the template.
		/// </summary>
		private static readonly string[] _templateNames = new string[] { "ItemsTemplate", "TopItemsTemplate", "ChildItemsTemplate" };
		#endregion

		#region Properties
		public override bool AllowResize
		{
			get { return true; }
		}
		#endregion

		#region Methods

		#region OriginalItemDataOperations

		/// <summary>
		/// Records the item's object reference and then recurses into its children, so the snapshot
		/// captures which item sits under which.
		/// </summary>
		private void SaveDataItem(List<TreeData> parent, object item)
		{
			TreeData newItem = new TreeData(item);
			parent.Add(newItem);
			if (item is C1MenuItemBase)
			{
				foreach (C1MenuItemBase data in ((C1MenuItemBase)item).Items)
				{
					SaveDataItem(newItem.ItemsData, data);
				}
			}
		}

		/// <summary>
		/// Any object that is not a C1Menu yields an empty list.
		/// </summary>
		private List<TreeData> SaveOriginalControlData(object control)
		{
			var saveTreeData = new List<TreeData>();
			if (control is C1Menu)
			{
				var menu = (C1Menu)control;
				foreach (var item in ((C1Menu)control).Items)
				{
					SaveDataItem(saveTreeData, item);
				}

			}
			return saveTreeData;
		}

		/// <summary>
		/// For each saved child, the child's current items are cleared, the child is added under
		/// the parent, and then its saved children are re-added by recursion. This drops any
		/// children attached while the editor was open.
		/// </summary>
		private void RestoreDataItem(object parent, TreeData data)
		{
			if (parent is C1MenuItemBase)
			{
				foreach (TreeData l in data.ItemsData)
				{
					var menu = (C1MenuItemBase)l.DataObj;
					menu.Items.Clear();
					((C1MenuItemBase)parent).Items.Add(menu);
					RestoreDataItem(menu, l);
				}
			}
		}

		/// <summary>
		/// The top-level items are cleared, and the saved top-level items are added back in their
		/// recorded order, each rebuilt through RestoreDataItem.
		/// </summary>
		private void RestoreOriginalData(object control, List<TreeData> originalData)
		{
			if (control is C1Menu)
			{
				((C1Menu)control).Items.Clear();
				foreach (var item in originalData)
				{
					var treeItem = (C1MenuItemBase)item.DataObj;
					treeItem.Items.Clear();
					((C1Menu)control).Items.Add(treeItem);
					RestoreDataItem(treeItem, item);
				}
			}
		}

		private void ClearOriginalData(List<TreeData> originalData)
		{
			originalData.Clear();
		}

		#endregion

		public override string GetDesignTimeHtml()
		{
			if (_control != null)
			{
				C1Menu m = (C1Menu)_control;
				// The placeholder appears only when there are no static items and no DataSourceID.
				// A bound menu with zero items still goes to base rendering.
				if (m.Items.Count == 0 && String.IsNullOrEmpty(m.DataSourceID))
				{
					return string.Format("<span style=\"color:white;background-color:gray;\">{0}</span>", C1Localizer.GetString("C1Menu.Empty"));
				}
			}

			return base.GetDesignTimeHtml();
		}

		public override TemplateGroupCollection TemplateGroups
		{
			get
			{
				TemplateGroupCollection collection = base.TemplateGroups;
				// The menu group is built once and cached, but it is appended to a freshly fetched
				// base collection on every get.
				if (_templateGroups == null)
				{
					_templateGroups = new TemplateGroupCollection();

					TemplateGroup group = new TemplateGroup("CommonItemTemplates", ((System.Web.UI.WebControls.WebControl)ViewControl).ControlStyle);

					TemplateDefinition td = new TemplateDefinition(this, _templateNames[0], _control, _templateNames[0], false);
					td.SupportsDataBinding = true;
					group.AddTemplateDefinition(td);

					td = new TemplateDefinition(this, _templateNames[1], _control, _templateNames[1], false);
					td.SupportsDataBinding = true;
					group.AddTemplateDefinition(td);

					td = new TemplateDefinition(this, _templateNames[2], _control, _templateNames[2], false);
					td.SupportsDataBinding = true;
					group.AddTemplateDefinition(td);

					_templateGroups.Add(group);
				}

				collection.AddRange(_templateGroups);

				return collection;
			}
		}

		protected override bool UsePreviewControl
		{
			get
			{
				return true;
			}
		}

		public bool EditItems()
		{
			bool editChange = false;
			List<TreeData> originalData = SaveOriginalControlData(_control);

			var _editorForm = new C1MenuDesignerForm(_control, this);
			// Returns true only when the dialog closes with OK.
			editChange = ShowControlEditorForm(_control, _editorForm);
			if (!editChange)
			{
				RestoreOriginalData(_control, originalData);
			}
			// Only empties the snapshot list. The menu items it referenced remain attached to the
			// control.
			ClearOriginalData(originalData);
			return editChange;
		}

		public bool EditBindings()
		{
			var _editorForm = new C1MenuBindingsEditorForm();

			_editorForm.SetComponent(_control);

			return ShowControlEditorForm(_control, _editorForm);
		}

		public bool ShowControlEditorForm(object control, Form _editorForm)
		{
			DialogResult dlgResult;

			// An unsited control skips the transaction and change notifications, and its form is
			// shown directly.
			IServiceProvider sp = ((IComponent)control).Site;
			if (sp != null)
			{
				IDesignerHost dh = (IDesignerHost)sp.GetService(typeof(IDesignerHost));
				DesignerTransaction trans = dh.CreateTransaction(C1Localizer.GetString("C1Menu.EditControl"));
				try
				{
					IUIService uis = (IUIService)sp.GetService(typeof(IUIService));
					IComponentChangeService cserv = (IComponentChangeService)sp.GetService(typeof(IComponentChangeService));

					// Without a UI service, the result stays None, so the transaction is cancelled
					// and false is returned.
					if (uis != null)
					{
						cserv.OnComponentChanging(control, null);
						dlgResult = uis.ShowDialog(_editorForm);
					}
					else
					{
						dlgResult = DialogResult.None;
					}

					if (dlgResult == DialogResult.OK)
					{
						// The change notification and the commit happen only on OK. Any other
						// result cancels the transaction.
						cserv.OnComponentChanged(control, null, null, null);
						trans.Commit();
					}
					else
					{
						trans.Cancel();
					}
				}
				finally
				{
					// Disposing in finally releases the transaction even if showing the dialog
					// throws.
					if (trans != null)
					{
						((IDisposable)trans).Dispose();
					}
				}
			}
			else
			{
				dlgResult = _editorForm.ShowDialog();
			}
			// The form is disposed on both the sited and unsited paths.
			_editorForm.Dispose();
			_editorForm = null;

			return (dlgResult == DialogResult.OK);
		}
		#endregion

		#region Overriden/Interface Methods

		public override void Initialize(IComponent control)
		{
			base.Initialize(control);
			_control = (C1Menu)control;
			SetViewFlags(ViewFlags.DesignTimeHtmlRequiresLoadComplete, true);
			SetViewFlags(ViewFlags.TemplateEditing, true);
		}

		public override DesignerActionListCollection ActionLists
		{
			get
			{
				// A new collection is built on each get, with the base lists first and the menu's
				// own list last.
				DesignerActionListCollection actions = new DesignerActionListCollection();
				// smart tags from the base class
				actions.AddRange(base.ActionLists);

				// smart tags from the current class
				actions.Add(new C1MenuActionList(this, Component));
				return actions;
			}
		}

		#endregion

		#region TreeData private class

		/// <summary>
		/// One node of the snapshot, pairing an item object with the nodes of its children.
		/// </summary>
		private class TreeData
		{
			private readonly object _dataObj;
			private List<TreeData> _items;

			public TreeData(object dataObj)
			{
				_dataObj = dataObj;
				_items = new List<TreeData>();
			}

			public List<TreeData> ItemsData
			{
				get
				{
					return _items;
				}
			}
			public object DataObj
			{
				get
				{
					return _dataObj;
				}
			}
		}
		#endregion
	}
}
