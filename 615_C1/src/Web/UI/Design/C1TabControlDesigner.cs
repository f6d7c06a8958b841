/*
 * Supplies design-time support for a tab control. It renders the control with one clickable region
 * per tab and an editable region for the selected page's content, and it adds smart-tag actions.
 * Clicking a tab region changes SelectedIndex and re-renders. Reading the editable region stores
 * the selected page in _tabPageEditing, and a later write parses markup back into that same page.
 * The builder dialog runs inside a designer transaction through ShowControlEditorForm, and if the
 * edit is cancelled the page collection is refilled from a snapshot.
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
using System.Web.UI.WebControls;

using C1.Web.UI.Controls.C1TabControl;
using System.IO;
using C1.Web.UI.Design.Localization;


namespace C1.Web.UI.Design
{
	/// <summary>
	/// SupportsPreviewControl(false) makes the designer render the live component, not a preview
	/// copy.
	/// </summary>
	[System.Web.UI.Design.SupportsPreviewControl(false)]
	public class C1TabControlDesigner : System.Web.UI.Design.ControlDesigner
    {
        public override void Initialize(IComponent component)
        {
            base.Initialize(component);
            // Every other member reaches the control through this field, so Initialize must run
            // before any of them.
            this._tabControl = (C1.Web.UI.Controls.C1TabControl.C1TabControl)component;
        }

        private C1.Web.UI.Controls.C1TabControl.C1TabControl _tabControl;

        public override bool AllowResize {
            get { return true; }
        }

        public override DesignerActionListCollection ActionLists
        {
            get
            {
                // The collection is built on the first request and reused afterwards, so the
                // action list is created once per designer.
                if (_actions == null)
                {
                    _actions = new DesignerActionListCollection(); 
                    _actions.AddRange(base.ActionLists);
                    _actions.Add(new C1TabControlActionList(this));
                }
                return _actions;
            }
        }

        DesignerActionListCollection _actions;

        public void OpenBuilder()
        {
            // Copies the current page references before the dialog can change the collection, so a
            // cancelled edit can bring back which pages were present and in what order.
            List<C1TabPage> list = new List<C1TabPage>();
            foreach (C1TabPage item in _tabControl.TabPages)
            {
                list.Add(item);
            }

            C1TabControlDesignerForm form = new C1TabControlDesignerForm(_tabControl);
            if (ShowControlEditorForm(_tabControl, form))
            {
                // The surface is re-rendered only when the dialog was accepted.
                UpdateDesignTimeHtml();                    
            }
            else
            {
                // The collection is emptied and refilled from the snapshot. The restored pages are
                // the same instances, so only the collection's membership and order are put back.
                _tabControl.TabPages.Clear();

                foreach (C1TabPage item in list)
                {
                    _tabControl.TabPages.Add(item);
                }
            }
        }

        /// <summary>
        /// Returns true only when the dialog ends with OK. With a site, the dialog runs inside a
        /// named designer transaction: OnComponentChanging is raised before the dialog opens, and
        /// on OK OnComponentChanged is raised and the transaction committed; any other result
        /// cancels it. Without a site the form is shown directly. The form is disposed after the
        /// dialog returns, so callers must not reuse it.
        /// </summary>
        public bool ShowControlEditorForm(object control, Form editorForm)
        {
            DialogResult result;

            IServiceProvider provider = ((IComponent)control).Site;
            if (provider != null)
            {
                IDesignerHost host = (IDesignerHost)provider.GetService(typeof(IDesignerHost));
                DesignerTransaction transaction = host.CreateTransaction(C1Localizer.GetString("C1TabControl.EditControl"));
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
                        // Without a UI service no dialog is shown, and the result counts as not
                        // OK, which cancels the transaction.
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
                    // Runs even if showing the dialog throws, so the transaction is always
                    // released.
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

       public override string GetDesignTimeHtml(DesignerRegionCollection regions)
       {
           string sfParseXML;

           #region cond:NoTabPages|Exists
           // With no pages, an empty bordered box is returned and no regions are added. An unset
           // Width or Height falls back to 300px or 250px.
           if (_tabControl.TabPages.Count == 0)
			{
				sfParseXML = @"<div style=""width:{0};height:{1};border:solid 1px #bbbbbb;""></div>";

				sfParseXML = string.Format(sfParseXML, 
					(this._tabControl.Width.IsEmpty) ? "300px" : this._tabControl.Width.ToString(),
					(this._tabControl.Height.IsEmpty) ? "250px" : this._tabControl.Height.ToString());

				return sfParseXML;
			}
			#endregion cond:NoTabPages|Exists

           C1.Web.UI.Controls.C1TabStrip.C1TabStrip tabstrip = _tabControl.TabStrip;
           // Each region is named by its tab position so OnClick can parse the name back into
           // SelectedIndex. For three tabs the names are "0", "1" and "2".
           for (int i = 0; i < tabstrip.Tabs.Count; i++)
           {
               DesignerRegion region = new DesignerRegion(this, i.ToString(), true);
               region.EnsureSize = true;
               regions.Add(region);
           }

           if (_tabControl.SelectedTabPage != null)
           {
               // regions.Count here is the index that the PageContent region takes when it is
               // added next, so this marks the selected page as the editable region. With three
               // tab regions added to an empty collection, the value written is "3".
               _tabControl.SelectedTabPage.Attributes.Add(DesignerRegion.DesignerRegionAttributeName, regions.Count.ToString());
           }

           // Must be added after the tab regions and after the attribute is set; otherwise the
           // index written above would not point at it.
           regions.Add(new EditableDesignerRegion(this, "PageContent", false));

           string result = base.GetDesignTimeHtml(regions); 

           return result;
       }

       protected override void OnClick(DesignerRegionMouseEventArgs e)
       {
           if (e.Region != null)
           {
               // Clicks inside the page content belong to the editable region and never change the
               // selection.
               if (e.Region.Name == "PageContent")
               {
                   return;
               }

               int nIndex = 0;
               try
               {
                   // A name that does not parse leaves nIndex at 0, so such a click selects the
                   // first tab.
                   nIndex = int.Parse(e.Region.Name);
               }
               catch 
               {
               }

               // The surface is re-rendered only when the selection actually changes.
               if (_tabControl.SelectedIndex != nIndex)
               {
                   _tabControl.SelectedIndex = nIndex;

                   UpdateDesignTimeHtml();
               }
           }
       }
             
       /// <summary>
       /// The page whose content was last handed out. SetEditableDesignerRegionContent writes into
       /// this page, not into whatever page is selected at write time.
       /// </summary>
       C1TabPage _tabPageEditing;

       public override string GetEditableDesignerRegionContent(EditableDesignerRegion region)
       {
           // Cleared first so that any early return leaves no page recorded, which makes a later
           // write do nothing.
           _tabPageEditing = null;

           IDesignerHost host = (IDesignerHost)Component.Site.GetService(typeof(IDesignerHost));

           if (host == null)
           {
               return String.Empty;
           }

           if (this._tabControl == null)
           {
               return String.Empty;
           }

           _tabPageEditing = _tabControl.SelectedTabPage;

           if (_tabPageEditing == null)
           {
               return String.Empty;
           }


           TextWriter inTemplateText = new StringWriter();

           // Each child control of the page is persisted as markup in order. A page with no
           // controls yields an empty string.
           foreach (System.Web.UI.Control item in _tabPageEditing.Controls)
           {
               ControlPersister.PersistControl(inTemplateText, item, host);
           }

           string content = inTemplateText.ToString();

           return content;
       }

       public override void SetEditableDesignerRegionContent(EditableDesignerRegion region, string content)
       {
           // A null content is ignored, while an empty string clears the page below.
           if (content == null)
           {
               return;
           }

           IDesignerHost host = (IDesignerHost)Component.Site.GetService(typeof(IDesignerHost));

           if (host == null)
           {
               return;
           }

           if (this._tabControl == null)
           {
               return;
           }

           if (_tabPageEditing == null)
           {
               return;
           }

           using (DesignerTransaction t = host.CreateTransaction(C1Localizer.GetString("C1TabControl.SetEditableDesignerRegionContent")))
           {
               // Existing controls are removed before the parsed ones are added, so the page ends
               // up holding exactly what content describes.
               _tabPageEditing.Controls.Clear();
               if (!String.IsNullOrEmpty(content))
               {
                   System.Web.UI.Control[] ctrlArray = ControlParser.ParseControls(host, content);
                   foreach (System.Web.UI.Control item in ctrlArray)
                   {
                       _tabPageEditing.Controls.Add(item);
                   }
               }

               // Committing groups the clear and the re-adds into one designer transaction.
               t.Commit();
           }
       }

       /// <summary>
       /// Raises a changing and then a changed notification with no member named, which marks the
       /// whole control as modified. Nothing happens if there is no control or no change service.
       /// </summary>
       internal void NotifyDirty()
       {
           if (this._tabControl == null)
           {
               return;
           }

           IComponentChangeService componentChangeService = (IComponentChangeService)GetService(typeof(IComponentChangeService));

           if (componentChangeService != null)
           {
               componentChangeService.OnComponentChanging(this._tabControl, null);
               componentChangeService.OnComponentChanged(this._tabControl, null, null, null);
           }
       }
    }

    /// <summary>
    /// Smart-tag actions for the tab control: a builder entry plus four navigation entries, each of
    /// which moves the selection on the control and then re-renders the designer.
    /// </summary>
    internal class C1TabControlActionList : BaseDesignerActionList
    {
        public C1TabControlActionList(C1TabControlDesigner designer)
            : base(designer)
        {
            _tabControl = designer.Component as C1TabControl;
        }

        private C1TabControl _tabControl;

        public void MoveFirst()
        {
            _tabControl.MoveFirst();
            // Re-renders so the surface shows the newly selected page.
            Designer.UpdateDesignTimeHtml();
        }

        public void MovePrevious()
        {
            _tabControl.MovePrevious();
            Designer.UpdateDesignTimeHtml();
        }

        public void MoveNext()
        {
            _tabControl.MoveNext();
            Designer.UpdateDesignTimeHtml();
        }

        public void MoveLast()
        {            
            _tabControl.MoveLast();
            Designer.UpdateDesignTimeHtml();
        }      

        public void OpenBuilder()
        {
            C1TabControlDesigner designer = Designer as C1TabControlDesigner;
            designer.OpenBuilder();
        }

        DesignerActionItemCollection _actions;

        public override DesignerActionItemCollection GetSortedActionItems()
        {
            // Items are built on the first call and cached in _actions, so later calls return the
            // same collection.
            if (_actions == null)
            {
                _actions = new DesignerActionItemCollection();

                // The final true also lists the builder as a designer verb, not only in the
                // smart-tag panel.
                _actions.Add(new DesignerActionMethodItem(this, "OpenBuilder",
                                    C1Localizer.GetString("C1TabControl.SmartTag.Designer"), "",
                                    C1Localizer.GetString("C1TabControl.SmartTag.DesignerDescription"), true));

                // The four move items share the "Navigation" category, so they appear grouped
                // together.
                _actions.Add(new DesignerActionMethodItem(this, "MoveFirst",
                                    C1Localizer.GetString("C1TabControl.SmartTag.Move2FirstPage"), "Navigation"));

                _actions.Add(new DesignerActionMethodItem(this, "MovePrevious",
                                    C1Localizer.GetString("C1TabControl.SmartTag.Move2PreviousPage"), "Navigation"));

                _actions.Add(new DesignerActionMethodItem(this, "MoveNext",
                                     C1Localizer.GetString("C1TabControl.SmartTag.Move2NextPage"), "Navigation"));

                _actions.Add(new DesignerActionMethodItem(this, "MoveLast",
                                     C1Localizer.GetString("C1TabControl.SmartTag.Move2LastPage"), "Navigation"));

                // Base items are added after the control's own entries.
                AddBaseSortedActionItems(_actions);
            }

            return _actions;
        }

      
    }
}
