/*
 * Supplies the design-time behavior for the app-view control: a smart-tag action list, the
 * design-time HTML with its regions, and a modal item editor. The smart-tag entry calls
 * EditAppViewItems. That method snapshots the current item objects and shows C1AppViewDesignerForm
 * through ShowControlEditorForm inside a designer transaction. If the dialog does not end with OK,
 * it clears the item collection and re-adds the snapshotted objects in their original order.
 * Initialize must run before GetDesignTimeHtml or the editor, because both read the control it
 * caches.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Web.UI.Design;
using C1.Web.Wijmo.Controls.C1AppView;
using C1.Web.Wijmo.Controls.Design.Localization;
using C1.Web.Wijmo.Controls.Design.Properties;
using System.Diagnostics;

namespace C1.Web.Wijmo.Controls.Design.C1AppView
{
    /// <summary>
    /// With false here, the host hands the designer the component itself rather than a preview
    /// copy, so the regions and the editor work on the live control.
    /// </summary>
    [SupportsPreviewControlAttribute(false)]
    public class C1AppViewDesigner : C1ControlDesinger
    {
        /// <summary>
        /// Set in Initialize and read by GetDesignTimeHtml and EditAppViewItems; it stays null
        /// until Initialize runs.
        /// </summary>
        private C1.Web.Wijmo.Controls.C1AppView.C1AppView _c1AppView;

        public override DesignerActionListCollection ActionLists
        {
            get
            {
                DesignerActionListCollection actionLists = new DesignerActionListCollection();
                // The base designer's lists are added first and the app-view list is appended
                // after them, which sets their order in the smart-tag panel.
                actionLists.AddRange(base.ActionLists);
                actionLists.Add(new AppViewDesignerActionList(this));
                return actionLists;
            }
        }

        public override void Initialize(System.ComponentModel.IComponent component)
        {
            base.Initialize(component);
            // The cast throws InvalidCastException if this designer is attached to any other
            // component type.
            this._c1AppView = (C1.Web.Wijmo.Controls.C1AppView.C1AppView)component;
            
        }


        public override string GetDesignTimeHtml(DesignerRegionCollection regions)
        {
            // An empty control gets a bordered placeholder box and no regions. An unset size falls
            // back to 300px by 250px, so Width 400px with no Height gives
            // "width:400px;height:250px".
            if (this._c1AppView.Items.Count == 0)
            {
                return string.Format("<div style=\"width:{0};height:{1};border:solid 1px #bbbbbb;\"></div>",
                    this._c1AppView.Width.IsEmpty ? "300px" : this._c1AppView.Width.ToString(),
                    this._c1AppView.Height.IsEmpty ? "250px" : this._c1AppView.Height.ToString());
            }
            
            // Adds one selectable region per item, named by its index ("0", "1", ...). EnsureSize
            // asks the host to keep each region visible at its own size.
            for(int i = 0;i < this._c1AppView.Items.Count;i++)
            {
                DesignerRegion region = new DesignerRegion(this, i.ToString(), true);
                region.EnsureSize = true;
                regions.Add(region);
            }

            // The two editable regions are added after the per-item regions. Their false argument
            // lets them hold content that is not server controls only.
            regions.Add(new EditableDesignerRegion(this, "header", false));
            regions.Add(new EditableDesignerRegion(this, "content", false));
            return base.GetDesignTimeHtml(regions);
        }

        /// <summary>
        /// Returns true only when the editor dialog ended with OK. On any other result the item
        /// collection is put back as it was before the call.
        /// </summary>
        internal bool EditAppViewItems()
        {
            // The snapshot is taken before the form is created, so a cancelled dialog can restore
            // the collection that existed before any edit.
            List<C1AppViewDesigner.TreeData> originalData = SaveOriginalControlData(this.Component);

            C1AppViewDesignerForm editorForm = new C1AppViewDesignerForm(this._c1AppView, this);
            bool result = ShowControlEditorForm(this.Component, editorForm);
            if (result == false)
            {
                RestoreOriginalData(this.Component, originalData);
            }
            // Clears only the snapshot list; the item objects it referenced are left untouched.
            ClearOriginalData(originalData);
            return result;
        }

        /// <summary>
        /// With a site, the dialog runs inside a designer transaction and the change-service
        /// notifications. The transaction is committed, and OnComponentChanged raised, only on OK;
        /// any other result cancels it. Without a site, a plain ShowDialog runs with no
        /// transaction. The form is disposed in every path.
        /// </summary>
        public bool ShowControlEditorForm(object control, Form _editorForm)
        {
            DialogResult dr;
            System.IServiceProvider site = ((System.ComponentModel.IComponent)control).Site;
            if (site != null)
            {
                using (DesignerTransaction transaction = ((IDesignerHost)site.GetService(typeof(IDesignerHost))).CreateTransaction(C1Localizer.GetString("Accordion.EditControl")))
                {
                    System.Windows.Forms.Design.IUIService uiservice = (System.Windows.Forms.Design.IUIService)site.GetService(typeof(System.Windows.Forms.Design.IUIService));
                    IComponentChangeService service2 = (IComponentChangeService)site.GetService(typeof(IComponentChangeService));
                    // Without an IUIService the dialog is never shown: dr stays None, the
                    // transaction is cancelled and the method returns false.
                    if (uiservice != null)
                    {
                        service2.OnComponentChanging(control, null);
                        dr = System.Windows.Forms.DialogResult.None;
                        try
                        {
                            // An exception from the dialog is shown in a message box and leaves dr
                            // as None, so it is handled like a cancel.
                            dr = uiservice.ShowDialog(_editorForm);
                        }
                        catch (Exception exc)
                        {
                            MessageBox.Show(exc.Message + "," + exc.StackTrace);
                        }
                    }
                    else
                    {
                        dr = System.Windows.Forms.DialogResult.None;
                    }
                    if (dr == System.Windows.Forms.DialogResult.OK)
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
                dr = _editorForm.ShowDialog();
            }
          // The caller's form is unusable after this call; setting the parameter to null affects
          // only this local reference.
          _editorForm.Dispose();
          _editorForm = null;
            return (dr == System.Windows.Forms.DialogResult.OK);
        }

        /// <summary>
        /// Wraps the item reference, not a copy, in a TreeData with an empty child list.
        /// </summary>
        private void SaveDataItem(List<C1AppViewDesigner.TreeData> parent, object item)
        {
            C1AppViewDesigner.TreeData d = new C1AppViewDesigner.TreeData(item);
            parent.Add(d);
        }

        /// <summary>
        /// Returns an empty list when the component is not an app view, so a later restore would
        /// only clear nothing.
        /// </summary>
        private List<C1AppViewDesigner.TreeData> SaveOriginalControlData(object control)
        {
            List<C1AppViewDesigner.TreeData> originalData = new List<C1AppViewDesigner.TreeData>();

            if (control is C1.Web.Wijmo.Controls.C1AppView.C1AppView)
            {
                C1.Web.Wijmo.Controls.C1AppView.C1AppView appView = (C1.Web.Wijmo.Controls.C1AppView.C1AppView)control;

                foreach (C1AppViewItem item in ((C1.Web.Wijmo.Controls.C1AppView.C1AppView)control).Items)
                {
                    SaveDataItem(originalData, item);
                }
           }

            return originalData;
        }

        /// <summary>
        /// Walks the TreeData children recursively. Entries built by SaveDataItem have empty
        /// PanesData lists, so for snapshot entries the loop body does not run.
        /// </summary>
        private void RestoreDataItem(object parent, C1AppViewDesigner.TreeData data)
        {
            if (parent is C1AppViewItem)
            {
                foreach (C1AppViewDesigner.TreeData d in data.PanesData)
                {
                    C1AppViewItem item = (C1AppViewItem)d.DataObj;
                    RestoreDataItem(item, d);
                }
            }
        }

        /// <summary>
        /// Rebuilds the collection from the snapshot. For example, start with items A and B; the
        /// dialog deletes B and adds C, then is cancelled. The collection ends as A, B in that
        /// order, holding the same A and B objects.
        /// </summary>
        private void RestoreOriginalData(object control, List<C1AppViewDesigner.TreeData> originalData)
        {
            if (control is C1.Web.Wijmo.Controls.C1AppView.C1AppView)
            {
                ((C1.Web.Wijmo.Controls.C1AppView.C1AppView)control).Items.Clear();
                foreach (C1AppViewDesigner.TreeData d in originalData)
                {
                    C1AppViewItem item = (C1AppViewItem)d.DataObj;
                    ((C1.Web.Wijmo.Controls.C1AppView.C1AppView)control).Items.Add(item);
                    RestoreDataItem(item, d);
                }
            }
        }

        private void ClearOriginalData(List<C1AppViewDesigner.TreeData> originalData)
        {
            originalData.Clear();
        }
        /// <summary>
        /// Pairs an item reference with a list of child entries, forming a tree of snapshot nodes.
        /// </summary>
        private class TreeData
        {
            readonly object _dataObj;
            readonly List<TreeData> _items;

            public TreeData(object dataObj)
            {
                this._dataObj = dataObj;
                this._items = new List<TreeData>();
            }
            public IList<TreeData> PanesData
            {
                get
                {
                    return this._items;
                }
            }
            public object DataObj
            {
                get
                {
                    return this._dataObj;
                }
            }
        }
    }

    internal class AppViewDesignerActionList : DesignerActionListBase
    {
        private C1AppViewDesigner _designer;
        public AppViewDesignerActionList(C1AppViewDesigner designer)
            : base(designer)
        {
            this._designer = designer;
        }

        public override DesignerActionItemCollection GetSortedActionItems()
        {
            DesignerActionItemCollection items = new DesignerActionItemCollection();
            // The member name "EditAppViewItems" binds by name to the public method below, so
            // renaming that method breaks this entry. The final true also exposes the entry as a
            // designer verb.
            DesignerActionMethodItem item = new DesignerActionMethodItem(this, "EditAppViewItems", C1Localizer.GetString("AppView.SmartTag.EditAppViewItems"),
                "", C1Localizer.GetString("AppView.SmartTag.EditAppViewItemsDescription"), true);
            items.Add(item);

            // The base items are added after the edit entry, so the edit entry is listed first.
            AddBaseSortedActionItems(items);
            return items;
        }

        public void EditAppViewItems()
        {
            // The bool result from the designer is discarded here.
            this._designer.EditAppViewItems();
        }

        internal override bool DisplayThemeSwatch()
        {
            return true;
        }
    }
}
