/*
 * Provides the Visual Studio design-time experience for the C1Accordion web control: rendering its
 * panes as clickable and editable designer regions, editing pane templates, adding and removing
 * panes, and supplying smart-tag items. GetDesignTimeHtml builds the region list and tags pane
 * elements with region indices. The region names it creates ("c", "h" or "t" plus a pane ID) are
 * decoded again by GetEditableDesignerRegionContent, SetEditableDesignerRegionContent and OnClick
 * through FindAccordionPane. Pane additions, removals and selection changes go through designer
 * transactions, the component change service and TypeDescriptor so the host records and persists
 * them. EditPanes snapshots the pane list before opening the editor form and puts it back if the
 * dialog is not accepted.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Globalization;
using System.IO;
using System.Text;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.Design.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Windows.Forms;
using System.Windows.Forms.Design;

using C1.Web.UI.Controls.C1NavPanel;
using C1.Web.UI.Controls.C1Accordion;
using C1.Web.UI.Controls.C1Menu;
using C1.Web.UI.Design.Localization;

namespace C1.Web.UI.Design
{
    public class C1AccordionDesigner : DataBoundControlDesigner
	{
		#region ** data

		/// <summary>
		/// Localized message thrown by Initialize when a pane has no ID; it is looked up once, when
		/// the designer is constructed.
		/// </summary>
		protected string must_have_id_message = C1Localizer.GetString("C1Accordion.Exception.MustHaveID");

		#endregion ** data

        #region ** nested classes

        /// <summary>
        /// Snapshot node holding a reference to a pane object plus a list of child nodes, used by
        /// EditPanes to put the pane collection back after a cancelled edit.
        /// </summary>
        private class TreeData
        {
            /// <summary>
            /// The saved object itself, not a copy; restoring re-adds this same instance.
            /// </summary>
            private readonly object _dataObj;
            private List<TreeData> _items;

            public TreeData(object dataObj)
            {
                _dataObj = dataObj;
                _items = new List<TreeData>();
            }

            public List<TreeData> PanesData
            {
                get { return _items; }
            }

            public object DataObj
            {
                get { return _dataObj; }
            }
        }


        #endregion ** nested classes

        #region ** object model

		public C1AccordionDesigner()
		{
		}

        #endregion ** object model

        #region ** properties

        /// <summary>
        /// The designed component cast to C1Accordion; an invalid cast is thrown if the designer is
        /// attached to any other component type.
        /// </summary>
        private C1Accordion Accordion
		{
			get
			{
				return (C1Accordion)this.Component;
			}
		}

		/// <summary>
		/// Gets the SmartTags of this control.
		/// </summary>
		public override DesignerActionListCollection ActionLists
		{
			get
			{
				DesignerActionListCollection lists = new DesignerActionListCollection();
				// Base smart-tag lists come first, so the accordion-specific list is shown after
				// them.
				lists.AddRange(base.ActionLists);
				lists.Add(new C1AccordionDesignerActionList(this));
				return lists;
			}
		}

		/// <summary>
		/// Current panel in the Designer.
		/// </summary>
		private string CurrentPanelID
		{
			// Selects the pane with the given ID by writing SelectedIndex through TypeDescriptor,
			// so the change goes through the designer's property machinery rather than a plain
			// assignment. A null or empty value selects nothing and only refreshes the design
			// view. An ID that FindAccordionPane cannot resolve throws ArgumentException.
			set
			{
				if (!string.IsNullOrEmpty(value))
				{
					C1AccordionPane currentPanel = FindAccordionPane(value);

					if (currentPanel == null)
					{
						throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, C1Localizer.GetString("C1Accordion.Exception.Can'tFindChild"), value));
					}

					// The index is found by reference; a pane found only through FindControl and
					// not in Panes leaves newVal at -1, so SelectedIndex is left unchanged.
					int newVal = -1;
					C1Accordion accordion = Accordion;
					for(int i = 0; i < accordion.Panes.Count; i++)
					{
						if (accordion.Panes[i] == currentPanel)
						{
							newVal = i;
							break;
						}
					}

					if (newVal != -1)
					{
						TypeDescriptor.GetProperties(accordion)["SelectedIndex"].SetValue(accordion, newVal);
					}
				}
			
				// Runs in every case, including the empty-ID case, so the rendered regions always
				// reflect the current selection.
				UpdateDesignTimeHtml();
			}
		}
		/// <summary>
		/// Gets a value indicating whether to use a visual design mode instead of the code view.
		/// </summary>
		protected override bool UsePreviewControl
		{
			get
			{
				// With a preview control, GetDesignTimeHtml can render ViewControl instead of the
				// live component.
				return true;
			}
		}

		/// <summary>
		/// Gets a value indicating whether the associated control can be resized or not.
		/// </summary>
		public override bool AllowResize
		{
			get
			{
				return true;
			}
		}
		#endregion ** properties

		#region ** methods

		#region ** control editor

		/// <summary>
		/// Opens the AccordionPanesCollectionEditorForm for the current C1Accordion.
		/// </summary>
		/// <returns></returns>
        internal bool EditPanes()
		{
			// Returns true only when the editor form closes with OK; otherwise the saved list of
			// panes is put back.
			bool bResult = false;

            // Captures references to the current panes, in order, before the form can add, remove
            // or reorder them.
            List<TreeData> OriginalData = SaveOriginalControlData(Component);
			C1AccordionDesignerForm editor = new C1AccordionDesignerForm((C1Accordion)this.Component, this);
			bResult = ShowControlEditorForm(Component, editor);
			if (!bResult)
			{
                // Cancel path: RestoreOriginalData clears Panes and re-adds the saved pane objects
                // in their original order.
                RestoreOriginalData(Component, OriginalData);
			}
            ClearOriginalData(OriginalData);
			return bResult;
		}
		/// <summary>
		/// Shows an editor form, inside a designer transaction when the control is sited, and
		/// disposes the form before returning. With a site, OnComponentChanging is raised before
		/// the dialog and the transaction is committed with OnComponentChanged only on OK; any
		/// other result cancels it. Without a site, the form is shown directly with no transaction
		/// or change notifications. Returns true only for DialogResult.OK.
		/// </summary>
		public bool ShowControlEditorForm(object control, Form _editorForm)
		{
			DialogResult dr;
			IServiceProvider provider = ((IComponent)control).Site;

			if(provider != null)
			{
				IDesignerHost dh = (IDesignerHost)provider.GetService(typeof(IDesignerHost));
				using(DesignerTransaction tx = dh.CreateTransaction(C1Localizer.GetString("C1Accordion.EditControl")))
				{
					IUIService ui = (IUIService)provider.GetService(typeof(IUIService));
					IComponentChangeService cs = (IComponentChangeService)provider.GetService(typeof(IComponentChangeService));
					if(ui != null)
					{
						cs.OnComponentChanging(control, null);
						// Preset so that an exception from ShowDialog leaves the result as None
						// and takes the cancel path below.
						dr = DialogResult.None;
						try
						{
							dr = ui.ShowDialog(_editorForm);
						}
						catch(Exception e)
						{
							// Errors raised while the dialog runs are reported in a message box
							// instead of propagating out of the designer.
							MessageBox.Show(e.Message + "," + e.StackTrace);
						}
					}
					else
					{
						dr = DialogResult.None;
					}

					if(dr == DialogResult.OK)
					{
						cs.OnComponentChanged(control, null, null, null);
						tx.Commit();
					}
					else
					{
						tx.Cancel();
					}
				}
			}
			else
			{
				// Unsited control: no designer host is available, so the form is shown modally on
				// its own.
				dr = _editorForm.ShowDialog();
			}
			// The form is disposed in both branches, so callers must not reuse the form they pass
			// in.
			_editorForm.Dispose();
			_editorForm = null;
			return dr == DialogResult.OK;
		}

		#region ** metadata helper methods

        /// <summary>
        /// Wraps one item in a new node with no children and appends it to the given list.
        /// </summary>
        private void SaveDataItem(List<TreeData> parent, object item)
        {
            TreeData p = new TreeData(item);
            parent.Add(p);
        }

        /// <summary>
        /// Builds one node per pane, in collection order; for anything other than a C1Accordion the
        /// list is returned empty.
        /// </summary>
        private List<TreeData> SaveOriginalControlData(object control)
        {
            List<TreeData> metaData = new List<TreeData>();
            if (control is C1Accordion)
            {
                foreach (C1AccordionPane item in ((C1Accordion)control).Panes)
                {
                    SaveDataItem(metaData, item);
                }
            }

            return metaData;
        }

        /// <summary>
        /// Walks a node's children and recurses for each one, taking each child's object as a
        /// C1AccordionPane; it does nothing unless parent is a pane.
        /// </summary>
        private void RestoreDataItem(object parent, TreeData data)
        {
            if (parent is C1AccordionPane)
            {
                foreach (TreeData item in data.PanesData)
                {
                    C1AccordionPane child = (C1AccordionPane)item.DataObj;
                    RestoreDataItem(child, item);
                }
            }
        }

        /// <summary>
        /// Rebuilds Panes from the snapshot: the collection is cleared first, then each saved pane
        /// is re-added in saved order. Panes added in the editor are therefore dropped from the
        /// collection and removed ones come back.
        /// </summary>
        private void RestoreOriginalData(object control, List<TreeData> originalData)
        {
            if (control is C1Accordion)
            {
                ((C1Accordion)control).Panes.Clear();

                foreach (TreeData item in originalData)
                {
                    C1AccordionPane child = (C1AccordionPane)item.DataObj;
                    ((C1Accordion)control).Panes.Add(child);
                    RestoreDataItem(child, item);
                }
            }
        }

        private void ClearOriginalData(List<TreeData> originalData)
        {
            originalData.Clear();
        }

        /// <summary>
        /// Instantiates the template into a temporary DesignerPanel whose ID is the given id, then
        /// serializes each top-level control it creates back to markup with ControlPersister using
        /// the designer host. The result is the concatenated markup the designer shows inside an
        /// editable region.
        /// </summary>
        private string GetTemplateContent(ITemplate template, string id)
        {
            DesignerPanel container = new DesignerPanel();

            container.ID = id;
            template.InstantiateIn(container);

            IDesignerHost host = (IDesignerHost)GetService(typeof(IDesignerHost));

            StringBuilder sb = new StringBuilder(1024);
            foreach (System.Web.UI.Control ctrl in container.Controls)
            {
                sb.Append(ControlPersister.PersistControl(ctrl, host));
            }

            return sb.ToString();
        }

        /// <summary>
        /// Returns the markup of the pane's Content template when content is true, or of its Header
        /// template when false. A null pane or a missing template yields an empty string; for
        /// example, content true with a null Content falls through to the final return.
        /// </summary>
        private string GetPanelContent(C1AccordionPane panel, bool content)
        {
            if (panel != null)
            {
                if (content && panel.Content != null)
                {
                    return GetTemplateContent(panel.Content, "_content");
                }
                else if (!content)
                {
                    if (panel.Header != null)
                    {
                        return GetTemplateContent(panel.Header, "_header");
                    }

                    return String.Empty;
                }
            }

            return String.Empty;
        }
        #endregion ** metadata helper methods

		#endregion ** control editor

        #region ** runtime methods

		/// <summary>
		/// Initializes the ControlDesigner class and prepares it for use.
		/// </summary>
		/// <param name="component">A component to associate with this designer.</param>
		public override void Initialize(IComponent component)
		{
			// Template editing is turned on because the selected pane's header and content are
			// exposed as editable regions.
			base.Initialize(component);

            this.SetViewFlags(ViewFlags.DesignTimeHtmlRequiresLoadComplete, true);
            this.SetViewFlags(ViewFlags.TemplateEditing, true);

            // Every pane needs an ID, because region names and FindAccordionPane look panes up by
            // ID; one pane without an ID makes initialization fail.
            foreach (C1AccordionPane pane in Accordion.Panes)
            {
                if (string.IsNullOrEmpty(pane.ID))
                {
                    throw new InvalidOperationException(must_have_id_message);
                }
            }
		}
		/// <summary>
		/// Gets the HTML for the control at design time.
		/// </summary>
		/// <param name="regions">An empty DesignerRegionCollection.</param>
		/// <returns></returns>
		public override string GetDesignTimeHtml(DesignerRegionCollection regions)
		{
			string html = "";
			try
			{
				// A data-bound accordion is rendered by the base DataBoundControlDesigner and gets
				// no pane regions.
				if (!String.IsNullOrEmpty(Accordion.DataSourceID))
				{
					return base.GetDesignTimeHtml(regions);
				}
				else
				{
					if (regions == null)
					{
						throw new ArgumentNullException("regions");
					}

					// Prefers the preview copy; falls back to the live component when the view
					// control is not a C1Accordion.
					C1Accordion control = this.ViewControl as C1Accordion;
					if (control == null)
					{
						control = Accordion;
					}

					C1NavPanel navPanel = control as C1NavPanel;
					C1AccordionPane selectedPane = control.SelectedPane;
                    if (control.Panes.Count > 0)
                    {
                        // Region indices: with a selected pane, index 0 is its content ("c"+ID),
                        // index 1 its header ("h"+ID), and the other panes' header regions
                        // ("t"+ID) start at 2. With no selection the "t" regions start at 0.
                        int defRegionIndex = 2;

                        // if have selected add specific pane region
                        if (selectedPane != null)
                        {
                            EditableDesignerRegion r = new EditableDesignerRegion(this, string.Format(CultureInfo.InvariantCulture, "c{0}", selectedPane.ID));
                            regions.Add(r);
                        }
                        else
                        {
                            defRegionIndex = 0;
                        }

                        string selectedId = "";
                        if (selectedPane != null)
                        {
                            selectedId = selectedPane.ID;
                        }

                        foreach (C1AccordionPane pane in control.Panes)
                        {
                            // Clears region markers left from an earlier render before new ones
                            // are assigned.
                            pane.HeaderPanel.ContentElementAttributes.Remove(DesignerRegion.DesignerRegionAttributeName);
                            pane.ContentPanel.ContentElementAttributes.Remove(DesignerRegion.DesignerRegionAttributeName);

                            bool isSelected = selectedPane != null && pane.ID == selectedId;
                            // A pane that is not displayed, not removed and not expanded, on a
                            // control that is also a C1NavPanel with an Outlook menu, is reached
                            // through its menu item instead. That item, found by the pane's
                            // ClientID, gets the region index.
                            if (navPanel != null && navPanel.OutlookUIMenu != null && !pane.DisplayVisible && !pane.Removed && !pane.Expanded)
                            {
                                C1MenuItemBase item =
                                  navPanel.OutlookUIMenu.FindItemByValue(pane.ClientID);

                                if (item != null)
                                {
                                    item.Attributes.Add(DesignerRegion.DesignerRegionAttributeName, defRegionIndex.ToString());
                                }
                            }
                            else if (isSelected)
                            {
                                // The selected pane's header content element points at region 1,
                                // the editable header region inserted below.
                                pane.HeaderPanel.ContentElementAttributes.Add(DesignerRegion.DesignerRegionAttributeName, "1");
                            }
                            else
                            {
                                // Other panes' whole header element points at their clickable "t"
                                // region. Trace with panes A, B, C and B selected: A gets "2", C
                                // gets "3".
                                pane.HeaderPanel.Attributes.Add(DesignerRegion.DesignerRegionAttributeName, (isSelected ? 1 : defRegionIndex).ToString());
                            }


                            //  add specific header regions
                            if (isSelected)
                            {
                                // Inserted at 1 so it sits right after the content region added
                                // before the loop, whichever position the selected pane has. Trace
                                // with A, B, C and B selected: [cB], then tA is appended as [cB,
                                // tA], then hB is inserted as [cB, hB, tA], then tC is appended as
                                // [cB, hB, tA, tC]. This matches the indices written into the
                                // markup.
                                regions.Insert(1, new EditableDesignerRegion(this, string.Format(CultureInfo.InvariantCulture, "h{0}", pane.ID)));
                            }
                            else
                            {
                                DesignerRegion r = new DesignerRegion(this, string.Format(CultureInfo.InvariantCulture, "t{0}", pane.ID));
                                r.Selectable = true;
                                // Keeps the counter equal to the index this region will have once
                                // the region list is complete.
                                ++defRegionIndex;
                                regions.Add(r);

                            }
                        }

                        if (selectedPane != null)
                        {
                            // The selected pane's content element is tied to region 0, the
                            // editable content region added first.
                            selectedPane.ContentPanel.ContentElementAttributes.Add(DesignerRegion.DesignerRegionAttributeName, "0");
                        }

                        // Then the control out
                        string result = "";
                        StringBuilder sb = new StringBuilder();
                        StringWriter strwrt = new StringWriter(sb);
                        HtmlTextWriter htmlwrt = new HtmlTextWriter(strwrt);

                        // Renders with AutoSize forced to Container and Visible forced on, so the
                        // control shows in the designer whatever its runtime settings; both are
                        // set back right after rendering.
                        C1AccordionAutoSize oldAutoSize = control.AutoSize;
                        control.AutoSize = C1AccordionAutoSize.Container;
                        bool oldVis = control.Visible;
                        control.Visible = true;
                        control.RenderControl(htmlwrt);
                        control.Visible = oldVis;
                        control.AutoSize = oldAutoSize;


                        result = sb.ToString();

                        // Strips every region marker from headers, contents and Outlook menu
                        // items, so the design-time attributes do not remain on the control after
                        // rendering.
                        foreach (C1AccordionPane pane in control.Panes)
                        {
                            pane.HeaderPanel.ContentElementAttributes.Remove(DesignerRegion.DesignerRegionAttributeName);
                            (pane.HeaderPanel).Attributes.Remove(DesignerRegion.DesignerRegionAttributeName);
                            pane.ContentPanel.ContentElementAttributes.Remove(DesignerRegion.DesignerRegionAttributeName);
                            (pane.ContentPanel).Attributes.Remove(DesignerRegion.DesignerRegionAttributeName);
                            if (navPanel != null && navPanel.OutlookUIMenu != null && !pane.DisplayVisible && !pane.Removed && !pane.Expanded)
                            {
                                C1MenuItemBase item =
                                  navPanel.OutlookUIMenu.FindItemByValue(pane.ClientID);

                                if (item != null)
                                {
                                    item.Attributes.Remove(DesignerRegion.DesignerRegionAttributeName);
                                }
                            }
                        }

                        return result;
                    }
                    else
                    {
                        // Empty accordion: a single non-editable region at index 0 named
                        // "#addpanel"; OnClick turns a click on it into a new pane.
                        DesignerRegion r = new DesignerRegion(this, "#addpanel");
                        regions.Add(r);
                        string s = "";

                        // The style attribute is emitted only when width or height is set; for
                        // example, Width 200px with no Height gives style="width:200px;".
                        if (!(control.Height.IsEmpty && control.Width.IsEmpty))
                        {
                            s = " style=\"";
                            if (!control.Width.IsEmpty)
                            {
                                s += "width:" + control.Width.ToString() + ";";
                            }

                            if (!control.Height.IsEmpty)
                            {
                                s += "height:" + control.Height.ToString() + ";";
                            }
                            s += "\"";
                        }

                        // The placeholder span carries region index 0, which ties it to the
                        // "#addpanel" region just added.
                        html = "<div id=\"" + control.ID + "\"" + s + "><" + "span style=\"color:white;background-color:gray;cursor:pointer;\" " +
                            DesignerRegion.DesignerRegionAttributeName + "=\"0\">" + control.GetType().Name + " " +
                            C1Localizer.GetString("C1Accordion.Designer.Empty") + "<" +
                            "/span></div>";
                    }
				}
			}
			catch(Exception ex)
			{
				// Any failure while building the HTML is shown as the designer's error rendering
				// instead of being thrown to the host.
				html = GetErrorDesignTimeHtml(ex);
			}
			return html;
		}

		/// <summary>
		/// Gets the inner content for the specified designer region.
		/// </summary>
		/// <param name="region">The region for which to retrieve content.</param>
		/// <returns></returns>
		public override string GetEditableDesignerRegionContent(EditableDesignerRegion region)
		{
			if (region == null)
			{
				throw new ArgumentNullException("region");
			}

			// Region names are one prefix character plus a pane ID. "c" means the pane content;
			// any other prefix, in practice "h", means the header. For example, "cPane1" returns
			// the Content markup of Pane1.
			string id = region.Name;
			bool content = id[0] == 'c';
			id = id.Substring(1);

            C1AccordionPane pane = FindAccordionPane(id);

            return GetPanelContent(pane, content);
		}

        /// <summary>
        /// Looks first in Panes by ID. If several panes share the ID, the last match wins because
        /// the loop does not stop. If none matches, FindControl on the accordion is tried, and its
        /// result is cast to C1AccordionPane.
        /// </summary>
        private C1AccordionPane FindAccordionPane(string id)
        {
            C1AccordionPane currentPanel = null;

            // try search in the children
            for (int i = 0; i < Accordion.Panes.Count; i++)
            {
                C1AccordionPane panel = Accordion.Panes[i] as C1AccordionPane;
                if (panel.ID == id)
                {
                    currentPanel = panel;
                }
            }

            if (currentPanel == null)
            {
                currentPanel = (C1AccordionPane)this.Accordion.FindControl(id);
            }

            return currentPanel;
        }

        /// <summary>
		/// Updates the inner content of the specified region.
		/// </summary>
		/// <param name="region">The region that contains the content to update.</param>
		/// <param name="content">The new content of the region.</param>
		public override void SetEditableDesignerRegionContent(EditableDesignerRegion region, string content)
		{
			if (region == null)
			{
				throw new ArgumentNullException("region");
			}

			// Decodes the region name the same way as GetEditableDesignerRegionContent, then
			// stores the edited markup as a parsed template on the matching pane.
			string id = region.Name;
			bool panelContent = id[0] == 'c';
			id = id.Substring(1);
            C1AccordionPane currentPanel = FindAccordionPane(id);

            IDesignerHost host = (IDesignerHost)GetService(typeof(IDesignerHost));
            if (!panelContent)
            {
                // The markup is parsed with the designer host so the controls inside the template
                // can be resolved at design time.
                currentPanel.Header = ControlParser.ParseTemplate(host, content);
            }
            else
            {
                currentPanel.Content = ControlParser.ParseTemplate(host, content);
            }
		}

		/// <summary>
		/// Provides event handling for the 
		/// DesignerRegionClicked event.
		/// </summary>
		/// <param name="e">An instance of <see cref="DesignerRegionMouseEventArgs"/>, which contains the
		/// event data.</param>
		protected override void OnClick(DesignerRegionMouseEventArgs e)
		{
			// Only "t" regions, the non-selected pane headers, change the selection; "c" and "h"
			// regions are left to the base editing behaviour.
			if (e.Region != null && e.Region.Name.StartsWith("t", StringComparison.Ordinal))
			{
				// Strips the "t" prefix, so a click on "tPane2" selects the pane with ID Pane2 and
				// re-renders.
				CurrentPanelID = e.Region.Name.Substring(1);
			}
            else if (e.Region != null && e.Region.Name == "#addpanel")
            {
                // The "#addpanel" placeholder is shown only when there are no panes, so this adds
                // the first one.
                this.OnAddAccordionPane();
            }

			base.OnClick(e);
		}

		#endregion ** methods

        #region ** SmartTags' methods

        /// <summary>
        /// Inserts a new pane right after the selected one and selects it. The index is
        /// SelectedIndex+1 clamped to 0..Count: no selection (-1) inserts at 0, and selecting the
        /// last of three panes (2) inserts at 3, the end. The insert is bracketed by change
        /// notifications on the Panes property inside a transaction, so it is recorded as one
        /// undoable change.
        /// </summary>
        internal void OnAddAccordionPane()
        {
            // hack to make designer update
            bool enableVal = Accordion.Enabled;
            // Setting Enabled to its opposite and back leaves its value unchanged but raises two
            // property changes through the designer.
            TypeDescriptor.GetProperties(Accordion)["Enabled"].SetValue(Accordion, !enableVal);
            TypeDescriptor.GetProperties(Accordion)["Enabled"].SetValue(Accordion, enableVal);

            IDesignerHost host = (IDesignerHost)GetService(typeof(IDesignerHost));
            if (host != null)
            {
                // add new panel after current panel or at end
                int index = Accordion.SelectedIndex + 1;
                if (index < 0)
                {
                    index = 0;
                }
                if (index > Accordion.Panes.Count)
                {
                    index = Accordion.Panes.Count;
                }
                using (DesignerTransaction t = host.CreateTransaction("Add new pane"))
                {
                    // Created through the host so the pane is a sited component the designer
                    // tracks and persists.
                    C1AccordionPane p = this.CreateAccordionPane(host);
                    if (p != null)
                    {
                        // A unique ID is required, because Initialize rejects panes without IDs
                        // and regions are named after pane IDs.
                        p.ID = C1AccordionSerializer.GetNextUniqueAccordionPaneName(Accordion);
                        IComponentChangeService cs = (IComponentChangeService)GetService(typeof(IComponentChangeService));
                        try
                        {
                            cs.OnComponentChanging(Accordion, TypeDescriptor.GetProperties(Accordion)["Panes"]);
                            Accordion.Panes.Insert(index, p);
                        }
                        finally
                        {
                            // Raised in finally so the host gets the matching changed event even
                            // if Insert throws.
                            cs.OnComponentChanged(Accordion, TypeDescriptor.GetProperties(Accordion)["Panes"], Accordion.Panes, Accordion.Panes);
                        }
                        TypeDescriptor.GetProperties(Accordion)["SelectedPane"].SetValue(Accordion, p);
                        // Also sets SelectedIndex and refreshes the design view through the
                        // CurrentPanelID setter.
                        CurrentPanelID = p.ID;
                    }
                    UpdateDesignTimeHtml();
                    t.Commit();
                    // Called after the commit so the Panes property is updated once the
                    // transaction is complete.
                    VSDesignerHelperMethods.UpdateDesigner(Component, "Panes");
                }
            }
        }

        /// <summary>
        /// Removes and disposes the selected pane inside a transaction, then selects the pane now
        /// at the same index, or the new last one. For example, removing index 2 of three panes
        /// leaves two and selects index 1. Removing the only pane sets SelectedIndex to -1. Nothing
        /// happens without a selected pane or a designer host.
        /// </summary>
        internal void OnRemoveAccordionPane()
        {
            // hack to make designer update
            bool enableVal = Accordion.Enabled;
            TypeDescriptor.GetProperties(Accordion)["Enabled"].SetValue(Accordion, !enableVal);
            TypeDescriptor.GetProperties(Accordion)["Enabled"].SetValue(Accordion, enableVal);

            // get current accordion if any
            C1Accordion accordion = Accordion;
            if (accordion.SelectedPane != null)
            {
                int index = accordion.SelectedIndex;

                IDesignerHost host = (IDesignerHost)GetService(typeof(IDesignerHost));
                if (host != null)
                {
                    using (DesignerTransaction t = host.CreateTransaction(C1Localizer.GetString("C1Accordion.RemoveSelectedPane")))
                    {
                        // find the panel that we're removing
                        C1AccordionPane p = accordion.SelectedPane;

                        IComponentChangeService cs = (IComponentChangeService)GetService(typeof(IComponentChangeService));
                        try
                        {
                            cs.OnComponentChanging(accordion, TypeDescriptor.GetProperties(accordion)["Panes"]);
                            accordion.Panes.Remove(p);
                        }
                        finally
                        {
                            cs.OnComponentChanged(accordion, TypeDescriptor.GetProperties(accordion)["Panes"], accordion.Panes, accordion.Panes);
                        }
                        // Disposed only after the changed notification, so listeners never see a
                        // disposed pane while the change is being recorded.
                        p.Dispose();

                        // select next
                        if (accordion.Panes.Count > 0)
                        {
                            TypeDescriptor.GetProperties(accordion)["SelectedIndex"].SetValue(accordion, Math.Min(index, accordion.Panes.Count - 1));
                        }
                        else
                        {
                            TypeDescriptor.GetProperties(accordion)["SelectedIndex"].SetValue(accordion, -1);
                        }
                        UpdateDesignTimeHtml();
                        t.Commit();
                    }
                }
            }
        }
        /// <summary>
        /// Creates the component through the designer host; overridable so derived designers can
        /// supply a different pane.
        /// </summary>
        protected virtual C1AccordionPane CreateAccordionPane(IDesignerHost host)
        {
            C1AccordionPane p = (C1AccordionPane)host.CreateComponent(typeof(C1AccordionPane));
            return p;
        }

        /// <summary>
        /// Fills ActionItems collection
        /// </summary>
        /// <param name="actionList"></param>
        /// <param name="items"></param>
        internal virtual void FillControlDesignerActionItems(C1AccordionDesignerActionList actionList, DesignerActionItemCollection items)
        {
            #region Appearance
            // Builds the smart-tag items and adds them in a fixed order, which sets their order on
            // the panel. Property items resolve their names against properties of the action list,
            // and method items call the named method on it. Items are grouped by the category
            // strings "Appearance", "Layout" and "SelectedPaneProperties".
            DesignerActionPropertyItem buttonPosItem = new DesignerActionPropertyItem("ExpandDirection",
                      C1Localizer.GetString("C1Accordion.SmartTag.ExpandDirection"), "Appearance");
            #endregion Appearance

            #region Designer methods
            // The final true also lists this method item as a designer verb.
            DesignerActionMethodItem editPanesItem =
            new DesignerActionMethodItem(actionList, "EditPanes",
                C1Localizer.GetString("C1Accordion.SmartTag.EditPanes"), "", C1Localizer.GetString("C1Accordion.SmartTag.EditPanesDescription"), true);
            #endregion Designer methods

            #region Layout
            DesignerActionPropertyItem autoSizeItem = new DesignerActionPropertyItem("AutoSize",
                C1Localizer.GetString("C1Accordion.SmartTag.AutoSize"), "Layout");

            DesignerActionPropertyItem defaultHeaderSizeItem = new DesignerActionPropertyItem("DefaultHeaderSize",
                 C1Localizer.GetString("C1Accordion.SmartTag.DefaultHeaderSize"), "Layout");

            DesignerActionPropertyItem widthItem = new DesignerActionPropertyItem("Width",
                 C1Localizer.GetString("C1Accordion.SmartTag.Width"), "Layout");

            DesignerActionPropertyItem heightItem = new DesignerActionPropertyItem("Height",
                 C1Localizer.GetString("C1Accordion.SmartTag.Height"), "Layout");
            #endregion Layout

            #region Pane Properties
            DesignerActionMethodItem addNewPaneItem = new DesignerActionMethodItem(actionList, "OnAddAccordionPane",
                 C1Localizer.GetString("C1Accordion.SmartTag.AddNewPane"), "SelectedPaneProperties", true);

            DesignerActionMethodItem removeSelectedPaneItem = new DesignerActionMethodItem(actionList,
                "OnRemoveAccordionPane", C1Localizer.GetString("C1Accordion.SmartTag.RemoveSelectedPane"), "SelectedPaneProperties", true);

            DesignerActionPropertyItem selectedIndexItem = new DesignerActionPropertyItem("SelectedIndex",
                C1Localizer.GetString("C1Accordion.SmartTag.SelectedIndex"), "SelectedPaneProperties");



            // Header that gives the "SelectedPaneProperties" category its localized caption on the
            // panel.
            DesignerActionHeaderItem panePropertiesActionItem = new DesignerActionHeaderItem(C1Localizer.GetString("C1Accordion.SmartTag.SelectedPaneProperties"), "SelectedPaneProperties");

            DesignerActionPropertyItem buttonNameItem = new DesignerActionPropertyItem("ButtonName",
               C1Localizer.GetString("C1Accordion.SmartTag.ButtonName"), "SelectedPaneProperties");

            DesignerActionPropertyItem contentUrlItem = new DesignerActionPropertyItem("ContentUrl",
                C1Localizer.GetString("C1Accordion.SmartTag.ContentUrl"), "SelectedPaneProperties");


            DesignerActionPropertyItem displayVisibleItem = new DesignerActionPropertyItem("DisplayVisible",
               C1Localizer.GetString("C1Accordion.SmartTag.DisplayVisible"), "SelectedPaneProperties");

            DesignerActionPropertyItem removedItem = new DesignerActionPropertyItem("Removed",
                C1Localizer.GetString("C1Accordion.SmartTag.Removed"), "SelectedPaneProperties");
            #endregion Pane Properties


            /*Add all panel items*/
            items.Add(buttonPosItem);

            items.Add(editPanesItem);

            items.Add(autoSizeItem);
            items.Add(defaultHeaderSizeItem);
            items.Add(widthItem);
            items.Add(heightItem);

            // Add and remove act on the current selection, so they are grouped with the
            // selected-pane properties.
            items.Add(addNewPaneItem);
            items.Add(removeSelectedPaneItem);

            items.Add(selectedIndexItem);
            items.Add(panePropertiesActionItem);

            items.Add(buttonNameItem);
            items.Add(contentUrlItem);
            items.Add(displayVisibleItem);
            items.Add(removedItem);
        }
        #endregion SmartTags' methods

        #endregion ** runtime methods
    }
}
