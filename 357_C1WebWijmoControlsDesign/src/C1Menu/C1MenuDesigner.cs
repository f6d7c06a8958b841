/*
 * Gives the menu control its design-time behaviour: placeholder HTML when the control is in mobile
 * mode or has neither items nor a data source, three data-bindable templates, and smart-tag
 * actions for editing items and bindings. EditItems snapshots the item tree before it opens the
 * editor form. If the dialog is not accepted, it rebuilds the tree from that snapshot. Both edit
 * actions go through ShowControlEditorForm, which wraps the dialog in a designer transaction and
 * commits it only on OK. C1MenuActionList forwards the smart-tag commands to the designer.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using C1.Web.Wijmo.Controls.Design.Designers;
using C1.Web.Wijmo.Controls.C1Menu;
using C1.Web.Wijmo.Controls.C1FlipPanel;
using System.Web.UI.Design;
using C1.Web.Wijmo.Controls.Design.Localization;
using System.Windows.Forms.Design;
using C1.Web.Wijmo.Controls.Design.Utils;
using System.Web.UI;
using fwit = System.Web.UI.WebControls;
using System.Collections.Generic;
using C1.Web.Wijmo.Controls.Base;


namespace C1.Web.Wijmo.Controls.Design.C1Menu
{
	using C1Menu = C1.Web.Wijmo.Controls.C1Menu.C1Menu;

	/// <summary>
	/// 	<para>Supplies design-time support for the C1Menu control.</para>
	/// </summary>
	[SupportsPreviewControl(true)]
	public class C1MenuDesigner : C1HierarchicalDataBoundControlDesigner
	{
		/// <summary>
		/// Set in Initialize; GetDesignTimeHtml falls back to the base HTML while it is still null.
		/// </summary>
		private C1Menu _control;
		/// <summary>
		/// Built on the first read of TemplateGroups and reused on every later read.
		/// </summary>
		private TemplateGroupCollection _templateGroups;
		/// <summary>
		/// TemplateGroups reads these by index 0 to 2, so their order sets the order of the
		/// template definitions.
		/// </summary>
		private static readonly string[] _templateNames;

		static C1MenuDesigner()
		{
			_templateNames = new string[] { "ItemsTemplate", "TopItemsTemplate", "ChildItemsTemplate" };
		}

		/// <summary>
		/// Gets a value indicating whether the control can be resized.
		/// </summary>
		public override bool AllowResize
		{
			get
			{
				return true;
			}
		}

		#region EXPOSED METHODS
		/// <summary>
		/// A snapshot node that keeps a reference to the original item and snapshots of its
		/// children in order. Restoring reinserts these same objects, so it recovers which items
		/// exist and how they nest, but not property values changed on those items.
		/// </summary>
		class TreeData
		{
			private readonly object _dataObj;
			private List<TreeData> _items;
			public TreeData(object dataObj)
			{
				_dataObj = dataObj;
				_items = new List<TreeData>();
			}

			public List<TreeData> ItemsData {
				get { return _items; }
			}

			public object DataObj
			{
				get { return _dataObj; }
			}
		}

		/// <summary>
		/// Depth-first recursion that records each item and then its children, keeping their
		/// collection order.
		/// </summary>
		void SaveDataItem(List<TreeData> parent, object item)
		{
			TreeData tree = new TreeData(item);
			parent.Add(tree);
			if (item is C1MenuItem)
			{
				C1MenuItem mItem = (C1MenuItem)item;
				foreach (C1MenuItem mItemChild in mItem.Items)
				{
					SaveDataItem(tree.ItemsData, mItemChild);
				}
			}
		}

		/// <summary>
		/// Returns an empty list for anything that is not a C1Menu, so a later restore has nothing
		/// to rebuild.
		/// </summary>
		List<TreeData> SaveOriginalControlData(object control)
		{
			List<TreeData> originalData = new List<TreeData>();
			if (control is C1Menu)
			{
				foreach (C1MenuItem mItem in ((C1Menu)control).Items)
				{
					SaveDataItem(originalData, mItem);
				}
			}

			return originalData;
		}

		/// <summary>
		/// Rebuilds the children of one item from its snapshot. Example: A had child B, and the
		/// editor moved B to the root. The restore clears the root, re-adds A with its items
		/// cleared, then adds B back under A.
		/// </summary>
		void RestoreDataItem(object parent, TreeData data)
		{
			if (parent is C1MenuItem)
			{
				foreach (TreeData subData in data.ItemsData)
				{
					C1MenuItem mItem = (C1MenuItem)subData.DataObj;
					// The object may still hold children added during editing; clearing first
					// makes the snapshot the only source of structure and prevents duplicates.
					mItem.Items.Clear();
					((C1MenuItem)parent).Items.Add(mItem);
					RestoreDataItem(mItem, subData);
				}
			}
		}

		/// <summary>
		/// Clears the root collection, then re-adds each top-level item. Any item created in the
		/// editor is not in the snapshot, so it drops out.
		/// </summary>
		void RestoreOriginalData(object control, List<TreeData> originalData)
		{
			if (control is C1Menu)
			{
				((C1Menu)control).Items.Clear();
				foreach (TreeData data in originalData)
				{
					C1MenuItem mItem = (C1MenuItem)data.DataObj;
					mItem.Items.Clear();
					((C1Menu)control).Items.Add(mItem);
					RestoreDataItem(mItem, data);
				}
			}
		}

		void ClearOriginalData(List<TreeData> originalData)
		{
			originalData.Clear();
		}

		/// <include file='..\..\Common\CommonDocs.xml' path='CommonDocumentation/Methods/Initialize/*'/>
		public override void Initialize(IComponent control)
		{
			base.Initialize(control);
			_control = (C1Menu)control;
			// Design-time HTML waits for load complete, and template editing is switched on before
			// the first render.
			this.SetViewFlags(System.Web.UI.Design.ViewFlags.DesignTimeHtmlRequiresLoadComplete, true);
			this.SetViewFlags(System.Web.UI.Design.ViewFlags.TemplateEditing, true);
			this.UpdateDesignTimeHtml();
		}

		/// <summary>
		/// Returns the HTML that contains the markup for the control.
		/// </summary>
		/// <returns>HTML that contains the markup for the control.</returns>
		public override string GetDesignTimeHtml()
		{
			if (_control != null)
			{
				var ob = _control;
				// Mobile mode is checked first, so a mobile menu shows the mobile message even
				// when it has items.
				if (ob.WijmoControlMode == WijmoControlMode.Mobile)
				{
					return string.Format("<span style=\"color:white;background-color:gray;\">{0}</span>", "Design time is not supported in mobile mode.");
				}
				else if (ob.Items.Count == 0 && string.IsNullOrEmpty(ob.DataSourceID))
				{
					// The empty message appears only when there are no static items and no
					// DataSourceID; a data-bound menu with no items still gets the base rendering.
					return string.Format("<span style=\"color:white;background-color:gray;\">{0}</span>", C1Localizer.GetString("C1Menu.Empty"));
				}
			}
			return base.GetDesignTimeHtml();
		}

        /// <summary>
        /// Gets the collection of template groups supported by the control designer.
        /// </summary>
        /// <returns>A collection of supported template groups. </returns>
        public override TemplateGroupCollection TemplateGroups
		{
			get
			{
				// The cached group is appended to the collection the base returns, on every read.
				TemplateGroupCollection collection = base.TemplateGroups;
                    if (_templateGroups == null)
                    {
                        _templateGroups = new TemplateGroupCollection();
                        // The group takes its style from ViewControl, cast to a WebControl; the
                        // cast throws if the view control is any other type.
                        TemplateGroup group = new TemplateGroup("CommonItemTemplates", ((fwit.WebControl)ViewControl).ControlStyle);

                        // Each definition edits the control property that has the same name as the
                        // template.
                        TemplateDefinition definition = new TemplateDefinition(this, _templateNames[0], _control, _templateNames[0], false);
                        definition.SupportsDataBinding = true;
                        group.AddTemplateDefinition(definition);

                        TemplateDefinition topItemDefinition = new TemplateDefinition(this, _templateNames[1], _control, _templateNames[1], false);
                        topItemDefinition.SupportsDataBinding = true;
                        group.AddTemplateDefinition(topItemDefinition);

                        TemplateDefinition subDefinition = new TemplateDefinition(this, _templateNames[2], _control, _templateNames[2], false);
                        subDefinition.SupportsDataBinding = true;
                        group.AddTemplateDefinition(subDefinition);

                        _templateGroups.Add(group);
                    }

                    collection.AddRange(_templateGroups);
                
				return collection;
			}
		}

        /// <summary>
        /// Gets a value indicating whether to use the preview control instead of the HTML from the GetDesignTimeHTML() method as the default design-time HTML representation of the control.
        /// </summary>
        protected override bool UsePreviewControl
        {
            get
            {
                return true;
            }
        }   
#endregion
        
        #region Actions
        /// <summary>
		/// Shows the designer form.
		/// </summary>
		/// <returns></returns>
		public bool EditItems()
		{
            // Taken before the form opens, while the tree is still unchanged, so a cancelled
            // dialog can be rolled back.
            List<TreeData> originalData = SaveOriginalControlData(_control);

            C1MenuDesignerForm designer = new C1MenuDesignerForm(_control, this);
                        
            bool result = ShowControlEditorForm(_control, designer);

            if (!result)
            {
                RestoreOriginalData(_control, originalData);
            }

            // This only empties the list. The items it referenced are left as they are, restored
            // or not.
            ClearOriginalData(originalData);

			return result;
		}

		/// <summary>
		/// Shows the C1Menu bindings editor.
		/// </summary>       
		public bool EditBindings()
		{
			C1MenuBindingsEditorForm _editorForm = new C1MenuBindingsEditorForm();
			_editorForm.SetComponent(_control);

			return ShowControlEditorForm(_control, _editorForm);
		}

		/// <summary>
		/// Shows control's editor form.
		/// </summary>
		public bool ShowControlEditorForm(object control, Form _editorForm)
		{
			DialogResult result;
			// A sited control is edited inside a designer transaction; an unsited one just gets a
			// plain modal dialog.
			IServiceProvider site = ((IComponent)control).Site;
			if (site != null)
			{
				// The localized string is the transaction's description.
				DesignerTransaction transaction = ((IDesignerHost)site.GetService(typeof(IDesignerHost))).CreateTransaction(C1Localizer.GetString("C1Menu.EditControl"));
				using (transaction)
				{
					IUIService service = (IUIService)site.GetService(typeof(IUIService));
					IComponentChangeService service2 = (IComponentChangeService)site.GetService(typeof(IComponentChangeService));
					// Without an IUIService the result stays None, so the transaction is cancelled
					// and the method returns false.
					if (service != null)
					{
						// The change service is told about the change before the dialog can alter
						// the control.
						service2.OnComponentChanging(control, null);
						result = service.ShowDialog(_editorForm);
					}
					else
					{
						result = DialogResult.None;
					}
					// Only OK raises the changed notification and commits; any other result
					// cancels the transaction.
					if (result == DialogResult.OK)
					{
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
				result = _editorForm.ShowDialog();
			}
			// The form is disposed on every path, so callers must not reuse it after this call.
			_editorForm.Dispose();
			_editorForm = null;
			return result == DialogResult.OK;
		}
        #endregion

		/// <summary>
		/// Gets the design-time action lists supported by the component associated with the designer.
		/// </summary>
		/// <returns>
		/// The design-time action lists supported by the component associated with the designer.
		/// </returns>
		public override DesignerActionListCollection ActionLists
		{
			get
			{
				// Base action lists come first, followed by the menu-specific list.
				DesignerActionListCollection list = new DesignerActionListCollection();
				list.AddRange(base.ActionLists);
				list.Add(new C1MenuActionList(this, this.Component));
				return list;
			}
		}
	}

	#region Action list

	internal class C1MenuActionList : DesignerActionListBase
	{
		C1MenuDesigner _designer;

		public C1MenuActionList(C1MenuDesigner designer, IComponent component)
			: base(designer)
		{
			_designer = designer;
		}

		public void EditItems()
		{
			_designer.EditItems();
		}

		public void EditBindings()
		{
			_designer.EditBindings();
		}

        public override DesignerActionItemCollection GetSortedActionItems()
        {
            DesignerActionItemCollection items = new DesignerActionItemCollection();
            // DesignerActionMethodItem finds the method by name, so "EditItems" and "EditBindings"
            // must match the public methods below. The final true also lists each one as a
            // designer verb.
            items.Add(new DesignerActionMethodItem(this, "EditItems", C1Localizer.GetString("C1Menu.SmartTag.EditMenu"), "", C1Localizer.GetString("C1Menu.SmartTag.EditMenuDescription"), true));
            items.Add(new DesignerActionMethodItem(this, "EditBindings", C1Localizer.GetString("C1Menu.SmartTag.EditMenuBindings"), "", C1Localizer.GetString("C1Menu.SmartTag.EditMenuBindingsDescription"), true));
            // Base sorted items are added after the two menu commands.
            AddBaseSortedActionItems(items);
            return items;
        }
	}
	#endregion
}
