using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.Web.UI.Design;
using C1.Web.UI.Controls.C1MultiPage;
using System.ComponentModel;
using System.Web.UI;
using System.IO;
using System.Windows.Forms.Design;
using C1.Web.UI.Design.Localization;

namespace C1.Web.UI.Design
{
    /// <summary>
    /// Required designer for working with <see cref="C1MultiPage"/>.
    /// </summary>
    public class C1MultiPageDesigner : System.Web.UI.Design.ControlDesigner
    {
        // The C1MultiPage which this designer is bound.
        C1MultiPage _multiPage;

        // To delegate the DesignerActionService, please see the implementation of ActionLists.
        DesignerActionListCollection _actions;

        // The C1PageView which has data editing.
        C1PageView _pageViewEditing;

        #region overide methods
        /// <summary>
        /// Initializes the designer with the specified C1MultiPage component.
        /// </summary>
        public override void Initialize(IComponent component)
        {
            // The base is initialized first, then the component is cached. This designer assumes
            // the component is always a C1MultiPage.
            base.Initialize(component);
            _multiPage = (C1MultiPage)component;
        }

        /// <summary>
        /// Gets the collection of <see cref="T:System.ComponentModel.Design.DesignerActionList" /> objects associated with the designer. 
        /// </summary>
        /// <value></value>
        /// <returns>A <see cref="T:System.ComponentModel.Design.DesignerActionListCollection" /> that contains all of the action lists associated with the designer.</returns>
        public override DesignerActionListCollection ActionLists
        {
            get
            {
                // Built once and cached. Base actions come first, followed by the multi-page
                // action list.
                if (_actions == null)
                {
                    _actions = new DesignerActionListCollection();
                    _actions.AddRange(base.ActionLists);
                    _actions.Add(new C1MultiPageActionList(this));
                }
                return _actions;
            }
        }

        /// <summary>
        /// Opens C1MultiPage designer
        /// </summary>
        public void OpenBuilder()
        {
            // A snapshot of the page views is taken so a cancelled dialog can restore the original
            // list. It holds the same instances, not copies.
            List<C1PageView> pageViews = new List<C1PageView>();
            foreach (C1PageView pageView in _multiPage.PageViews)
            {
                pageViews.Add(pageView);
            }

            C1MultiPageDesignerForm designerForm = new C1MultiPageDesignerForm(_multiPage);
            bool dialogOk = ShowControlEditorForm(_multiPage, designerForm);
            if (!dialogOk)
            {
                // On cancel, the collection is emptied and refilled from the snapshot, which
                // brings back the original membership and order.
                _multiPage.PageViews.Clear();
                foreach (C1PageView pageView in pageViews)
                {
                    _multiPage.PageViews.Add(pageView);
                }
            }
        }

        /// <summary>
        /// Shows the passed in control editor form by utilizing the editor service, or shows as a dialog if the service is not found.
        /// </summary>
        /// <param name="control">The control being edited.</param>
        /// <param name="editorForm">The editor form to show.</param>
        /// <returns>True if the editor returned DialogResult.OK.</returns>
        public bool ShowControlEditorForm(object control, Form editorForm)
        {
            DialogResult result;

            // The control must be an IComponent, or the cast throws. A null Site means the control
            // is not sited in a designer.
            IServiceProvider serviceProvider = ((IComponent)control).Site;
            // If a service provider is available, let the editor show as a UI service dialog.
            // Otherwise, show the editor as a dialog.
            if (serviceProvider != null)
            {
                System.ComponentModel.Design.IDesignerHost designerHost = (System.ComponentModel.Design.IDesignerHost)serviceProvider.GetService(typeof(System.ComponentModel.Design.IDesignerHost));
                // The whole edit runs inside one designer transaction, so OK commits every change
                // as a single undo unit and anything else rolls it back.
                System.ComponentModel.Design.DesignerTransaction t = designerHost.CreateTransaction("EditControl");
                using (t)
                {
                    IUIService uis = (IUIService)serviceProvider.GetService(typeof(IUIService));
                    IComponentChangeService changeService = (IComponentChangeService)serviceProvider.GetService(typeof(IComponentChangeService));
                    if (uis != null)
                    {
                        changeService.OnComponentChanging(control, null);
                        result = uis.ShowDialog(editorForm);
                    }
                    else
                    {
                        // Without a UI service nothing is shown and the result is treated as not
                        // OK, so the transaction is cancelled.
                        result = System.Windows.Forms.DialogResult.None;
                    }
                    if (result == System.Windows.Forms.DialogResult.OK)
                    {
                        // The change notification is sent only on OK, paired with the
                        // OnComponentChanging raised before the dialog.
                        changeService.OnComponentChanged(control, null, null, null);
                        t.Commit();
                    }
                    else
                    {
                        t.Cancel();
                    }
                }
            }
            else
            {
                result = editorForm.ShowDialog();
            }

            // The form is always disposed here, so callers must not reuse it.
            editorForm.Dispose();
            editorForm = null;
            return (result == DialogResult.OK);
        }

        /// <summary>
        /// Gets the design-time HTML to be displayed at design time, adding a region for editing the selected page view.
        /// </summary>
        /// <param name="regions">The list of regions created for this control.</param>
        /// <returns>The design-time HTML markup of the control.</returns>
        public override string GetDesignTimeHtml(DesignerRegionCollection regions)
        {
            // The region marker is removed from every page first, so only the selected page
            // carries region index 0. That index matches the single region added below.
            foreach (C1PageView view in this._multiPage.PageViews)
            {
                view.Attributes.Remove(DesignerRegion.DesignerRegionAttributeName);
            }
            if (this._multiPage.SelectedPageView != null)
            {
                this._multiPage.SelectedPageView.Attributes.Add(DesignerRegion.DesignerRegionAttributeName, "0");
            }

            // Region index 0 is the single editable area, and it always stands for the currently
            // selected page view.
            EditableDesignerRegion region = new EditableDesignerRegion(this, "PageContent", false);

            regions.Add(region);

            string designTimeHtml = base.GetDesignTimeHtml(regions);

            return designTimeHtml;
        }

        /// <summary>
        /// Gets the content for a region.
        /// </summary>
        /// <param name="region">The editable designer region that represents the region that is being edited.</param>
        /// <returns>A System.String representing the content for the specified region.</returns>
        public override string GetEditableDesignerRegionContent(EditableDesignerRegion region)
        {
            // The page being edited is reset and recorded on every read.
            // SetEditableDesignerRegionContent writes back to whichever page was captured here.
            _pageViewEditing = null;

            IDesignerHost designerHost = (IDesignerHost)this.GetService(typeof(IDesignerHost));
            if (designerHost == null) return String.Empty;

            if (null == this._multiPage) return String.Empty;

            this._pageViewEditing = this._multiPage.SelectedPageView;
            if (null == this._pageViewEditing) return String.Empty;

            TextWriter sw = new StringWriter();

            // Each child control is persisted as markup in order. An empty page gives an empty
            // string.
            foreach (System.Web.UI.Control ctl in this._pageViewEditing.Controls)
            {
                ControlPersister.PersistControl(sw, ctl, designerHost);
            }

            string content = sw.ToString();

            return content;
        }

        /// <summary>
        /// Sets the content for a region.
        /// </summary>
        /// <param name="region">The editable designer region that represents the region that is being edited.</param>
        /// <param name="content">A System.String representing the new content for the specified region.</param>
        public override void SetEditableDesignerRegionContent(EditableDesignerRegion region, string content)
        {
            // null content means no content
            if (content == null) return;

            IDesignerHost designerHost = (IDesignerHost)this.GetService(typeof(IDesignerHost));
            if (designerHost == null) return;

            if (null == this._multiPage) return;

            // If no page was captured by the last content read, the write is dropped.
            if (null == this._pageViewEditing) return;

            using (DesignerTransaction dt = designerHost.CreateTransaction(C1Localizer.GetString("C1MultiPage.SetEditableDesignerRegionContent")))
            {
                // The old controls are cleared before the parsed ones are added, so the page holds
                // exactly the new markup.
                this._pageViewEditing.Controls.Clear();

                if (!String.IsNullOrEmpty(content))
                {
                    System.Web.UI.Control[] ctls = ControlParser.ParseControls(designerHost, content);

                    foreach (System.Web.UI.Control ctl in ctls)
                    {
                        this._pageViewEditing.Controls.Add(ctl);
                    }
                }
                dt.Commit();
            }
        }
        #endregion
        /// <summary>
        /// Raises a changing/changed pair on the multi-page control so the designer persists it and
        /// marks it modified. Nothing is raised when the service is missing.
        /// </summary>
        internal void NotifyChanged()
        {
            if (null == this._multiPage) return;
            IComponentChangeService changeService = (IComponentChangeService)this.GetService(typeof(IComponentChangeService));
            if (changeService != null)
            {
                changeService.OnComponentChanging(this._multiPage, null);
                changeService.OnComponentChanged(this._multiPage, null, null, null);
            }
        }
    }
}
