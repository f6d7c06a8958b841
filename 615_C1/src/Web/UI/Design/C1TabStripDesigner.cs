/*
 * Supplies design-time support for a data-bound tab strip that is rendered through a preview copy
 * of the control. GetDesignTimeHtml reapplies the remembered selection _selIndex to that copy and
 * adds one clickable region per tab; OnClick stores the clicked index and re-renders. Before the
 * builder dialog opens, the tab tree is saved as TreeData nodes holding the original tab
 * instances. If the dialog is not accepted, the strip's tab hierarchy is rebuilt from that tree.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing;
using System.Drawing.Design;

using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.Design.WebControls;
using System.Web.UI.WebControls;

using C1.Web.UI.Controls.C1TabStrip;
using C1.Web.UI.Design.Localization;

namespace C1.Web.UI.Design
{
    /// <summary>
    /// Together with UsePreviewControl returning true, this makes the designer render a copy
    /// (ViewControl) instead of the component itself.
    /// </summary>
    [System.Web.UI.Design.SupportsPreviewControl(true)]
    public class C1TabStripDesigner : DataBoundControlDesigner
	{
        #region Fields

        private C1TabStrip _tabStrip;
        
        /// <summary>
        /// The selected index is kept in the designer and reapplied on every render, so the clicked
        /// tab stays selected on whatever control TabStrip returns.
        /// </summary>
        private int _selIndex;

        #endregion Fields

        #region Inherited Methods

        public override void Initialize(IComponent component)
        {
            base.Initialize(component);
            
            // Design-time HTML is requested only after loading has completed.
            this.SetViewFlags( ViewFlags.DesignTimeHtmlRequiresLoadComplete, true );
           
            _tabStrip = (C1TabStrip)component;

            // When the strip has no Page, it takes the root designer's component if that is a
            // Page.
            if (_tabStrip.Page == null && this.RootDesigner != null)
            {
                Page page = this.RootDesigner.Component as Page;
                if (page != null)
                    _tabStrip.Page = page;
            }

        }

        protected override bool UsePreviewControl
        {
            get
            {
                return true;
            }
        }

        public void OpenTabStripBuilder()
        {
            // The snapshot is taken before the dialog, restored only if the dialog is not
            // accepted, and cleared either way.
            List<TreeData> originalData = SaveOriginalControlData(_tabStrip);

            C1TabStripDesignerForm form = new C1TabStripDesignerForm(_tabStrip);
            if (!ShowControlEditorForm(_tabStrip, form))
            {
                RestoreOriginalData(_tabStrip, originalData);
            }

            ClearOriginalData(originalData);
        }

        /// <summary>
        /// Returns true only on OK. With a site, the dialog runs in a transaction: changing is
        /// raised before it opens, and on OK changed is raised and the transaction committed;
        /// otherwise it is cancelled. Without a site the form is shown directly. The form is
        /// disposed after the dialog returns.
        /// </summary>
        public bool ShowControlEditorForm(object control, Form editorForm)
        {
            DialogResult result;

            IServiceProvider provider = ((IComponent)control).Site;
            if (provider != null)
            {
                IDesignerHost host = (IDesignerHost)provider.GetService(typeof(IDesignerHost));
                DesignerTransaction transaction = host.CreateTransaction(C1Localizer.GetString("C1TabStrip.EditControl"));
                try
                {
                    IUIService uIService = (IUIService)provider.GetService(typeof(IUIService));
                    IComponentChangeService changeService = (IComponentChangeService)provider.GetService(typeof(IComponentChangeService));
                    if (uIService != null)
                    {
                        changeService.OnComponentChanging(control, null);
                        result = uIService.ShowDialog(editorForm);
                    }
                    else
                    {
                        // With no UI service the result counts as not OK, so the transaction is
                        // cancelled and the caller restores the snapshot.
                        result = DialogResult.None;
                    }
                    if (result == DialogResult.OK)
                    {
                        changeService.OnComponentChanged(control, null, null, null);
                        transaction.Commit();
                    }
                    else
                    {
                        transaction.Cancel();
                    }
                }
                finally
                {
                    if (transaction != null)
                    {
                        ((IDisposable)transaction).Dispose();
                    }
                }
            }
            else
            {
                result = editorForm.ShowDialog();
            }
            editorForm.Dispose();
            editorForm = null;

            return (result == DialogResult.OK);
        }

        public override DesignerActionListCollection ActionLists
        {
            get
            {
                // A new collection, with a new action list, is built on every request.
                DesignerActionListCollection actionLists = new DesignerActionListCollection();

                actionLists.AddRange(base.ActionLists);

                actionLists.Add(new C1TabStripActionList(this));

                return actionLists;
            }
        }

        #endregion Inherine methods

        #region Internal Properties

        internal C1TabStrip TabStrip
        {
            get
            {
                // Prefers the preview copy and falls back to the component when there is no view
                // control.
                C1TabStrip viewControl = this.ViewControl as C1TabStrip;
                if ( viewControl == null)
                    viewControl = _tabStrip;
                return viewControl;
            }
        }

        #endregion Internal Properties

        #region Methods

        public override string GetDesignTimeHtml(DesignerRegionCollection regions)
        {
            C1TabStrip tabStrip = this.TabStrip;
            if ( tabStrip.Tabs.Count > 0 ) 
            {
                // Clamps the remembered index to the last tab: with _selIndex 4 and three tabs,
                // index 2 is selected. With no tabs, the selection is left alone.
                tabStrip.SelectedIndex = Math.Min(_selIndex, tabStrip.Tabs.Count - 1);
            }

            for (int i = 0; i < tabStrip.Tabs.Count; i++)
            {
                // Each region is named by the tab's Index, which OnClick parses back.
                DesignerRegion region = new DesignerRegion(this, String.Format("{0}", tabStrip.Tabs[i].Index), true);
                region.Selectable = true;
                regions.Add(region);
            }

            string text = base.GetDesignTimeHtml();
            return text;
        }

        protected override void OnClick(DesignerRegionMouseEventArgs e)
        {
            if (e.Region != null)
            {
                int nIndex = 0;
                try
                {
                    // A name that does not parse leaves nIndex at 0, selecting the first tab.
                    nIndex = int.Parse(e.Region.Name);
                }
                catch
                {
                }

                if (nIndex < 0)
                {
                    return; // can't find tab
                }

                // Stored before the comparison, so the next render reapplies it even when the
                // current view already shows that tab.
                _selIndex = nIndex; 

                C1TabStrip tabStrip = this.TabStrip;
                if (tabStrip.SelectedIndex != nIndex)
                {
					tabStrip.SelectedIndex = nIndex;
                    UpdateDesignTimeHtml();
                }
            }
        }

        internal void NotifyChanged()
        {
            if (this._tabStrip == null)
            {
                return;
            }

            IComponentChangeService componentChangeService = (IComponentChangeService)GetService(typeof(IComponentChangeService));

            if (componentChangeService != null)
            {
                componentChangeService.OnComponentChanging(this._tabStrip, null);
                componentChangeService.OnComponentChanged(this._tabStrip, null, null, null);
            }
        }
               
        /// <summary>
        /// Adds a node for item to parent and recurses into a C1Tab's child tabs, capturing the
        /// hierarchy depth-first. For tab A with children B and C, parent gets A, whose ItemsData
        /// holds B and C.
        /// </summary>
        private void SaveDataItem(List<TreeData> parent, object item)
        {
            TreeData data = new TreeData(item);
            parent.Add(data);

            if (item is C1Tab)
            {
                C1Tab tab = item as C1Tab;

                foreach (C1Tab childItem in tab.Tabs)
                {
                    SaveDataItem(data.ItemsData, childItem);
                }
            }
        }

        /// <summary>
        /// Returns an empty list for anything that is not a C1TabStrip; otherwise it holds one node
        /// per top-level tab.
        /// </summary>
        private List<TreeData> SaveOriginalControlData(object control)
        {
            List<TreeData> originalData = new List<TreeData>();

            if (control is C1TabStrip)
            {
                C1TabStrip tabStrip = control as C1TabStrip;

                foreach (C1Tab item in ((C1TabStrip)control).Tabs)
                {
                    SaveDataItem(originalData, item);
                }
            }

            return originalData;
        }

        /// <summary>
        /// Each saved child has its Tabs cleared before it is re-added and refilled recursively, so
        /// its children come from the snapshot, not from edits made in the dialog.
        /// </summary>
        private void RestoreDataItem(object parent, TreeData data)
        {
            if (parent is C1Tab)
            {                
                foreach (TreeData childData in data.ItemsData)
                {
                    C1Tab tmpparent = (C1Tab)childData.DataObj;
                    tmpparent.Tabs.Clear();
                    (parent as C1Tab).Tabs.Add(tmpparent);
                    RestoreDataItem(tmpparent, childData);
                }
            }
        }

        /// <summary>
        /// For example, if A(B,C) was edited to A(B) plus a new D, this clears the strip, re-adds A
        /// with emptied Tabs, and then adds B and C back under A. D is not in the snapshot, so it
        /// is dropped.
        /// </summary>
        private void RestoreOriginalData(object control, List<TreeData> originalData)
        {
            if (control is C1TabStrip)
            {
                ((C1TabStrip)control).Tabs.Clear();

                foreach (TreeData item in originalData)
                {
                    C1Tab parent = (C1Tab)item.DataObj;
                    parent.Tabs.Clear();
                    ((C1TabStrip)control).Tabs.Add(parent);
                    RestoreDataItem(parent,item);
                }
            }
        }

        private void ClearOriginalData(List<TreeData> originalData)
        {
            originalData.Clear();
        }
        #endregion

        #region ITreeData interface and ItreeDesigner interface
       
        /// <summary>
        /// Holds a saved item and the saved data of its child items.
        /// </summary>
		private class TreeData
		{
			/// <summary>
			/// The saved tab instance itself; restoring re-adds this same object.
			/// </summary>
			private readonly object _dataObj;
			/// <summary>
			/// Contains the items for this tree node.
			/// </summary>
			private List<TreeData> _items;
			
			/// <summary>
			/// Initializes the tree status item with an empty list of child items.
			/// </summary>
			/// <param name="dataObj">The item to store.</param>
			public TreeData(object dataObj)
			{
				_dataObj = dataObj;

				_items = new List<TreeData>();
			}

			/// <summary>
			/// Returns the tree status of the items of this tree status.
			/// </summary>
			public List<TreeData> ItemsData
			{
				get { return _items; }
			}
			/// <summary>
			/// Returns the data object for this registered treestatus.
			/// </summary>
			public object DataObj
			{
				get { return _dataObj; }
			}
        }

        #endregion ITreeData interface and ItreeDesigner interface
    }

    /// <summary>
    /// Smart-tag actions for the tab strip: a single entry that opens the builder, with the item
    /// collection rebuilt on every call.
    /// </summary>
    internal class C1TabStripActionList : BaseDesignerActionList
    {
        public C1TabStripActionList(C1TabStripDesigner designer)
            : base(designer)
        {

        }

        public void OpenTabStripBuilder()
        {
            C1TabStripDesigner designer = Designer as C1TabStripDesigner;
            designer.OpenTabStripBuilder();
        }

        public override DesignerActionItemCollection GetSortedActionItems()
        {
            DesignerActionItemCollection items = new DesignerActionItemCollection();

            // The final true also lists the builder as a designer verb.
            items.Add(new DesignerActionMethodItem(this, "OpenTabStripBuilder",
                                    C1Localizer.GetString("C1TabStrip.SmartTag.Designer"), "",
                                    C1Localizer.GetString("C1TabStrip.SmartTag.DesignerDescription"), true));

            AddBaseSortedActionItems(items);

            return items;
        }
    }
}
