/*
 * Provides design-time support for the super panel. It renders through a preview control, exposes
 * one editable region named "Content" bound to the panel's ContentTemplate, and adds a smart-tag
 * action list. Initialize stores the panel in _control, which both region methods use, so they
 * depend on Initialize having run first. When the panel has no Page at load time, it is given the
 * root designer's Page.
 */
using System;
using System.Collections.Generic;
using System.Web.UI.Design;
using System.Web.UI;
using System.ComponentModel.Design;
using System.ComponentModel;

namespace C1.Web.UI.Design
{
    /// <summary>
    /// Matches UsePreviewControl returning true, so design-time HTML is produced from a preview
    /// copy of the control rather than from the instance being designed.
    /// </summary>
    [SupportsPreviewControl(true)]
    public class C1SuperPanelDesigner : ControlDesigner
    {
            /// <summary>
            /// Set in Initialize and null until then; read by both region methods.
            /// </summary>
            private C1.Web.UI.Controls.C1SuperPanel.C1SuperPanel _control;
            private DesignerActionListCollection _actionList;

            public override DesignerActionListCollection ActionLists
            {
                get
                {
                    // The collection is built once per designer and reused on later accesses.
                    if (_actionList == null)
                    {
                        _actionList = new DesignerActionListCollection();
                        _actionList.AddRange(base.ActionLists);
                        _actionList.Add(new C1SuperPanelActionList(this));
                    }
                    return _actionList;
                }
            }

            protected override bool UsePreviewControl
            {
                get
                {
                    return true;
                }
            }

            public override string GetDesignTimeHtml(DesignerRegionCollection regions)
            {
                // Get the control's rendered content.
                string designTimeHtml = base.GetDesignTimeHtml(regions);

                // Replace region attribute tokens
                designTimeHtml = designTimeHtml.Replace("C1SuperPanelDesignerRegionAttributeName",
                    DesignerRegion.DesignerRegionAttributeName);

                // Add editable region
                regions.Add(new EditableDesignerRegion(this, "Content", false));

                return designTimeHtml;
            }

            /// <summary>
            /// The region argument is not inspected because "Content" is the only region this
            /// designer registers.
            /// </summary>
            public override string GetEditableDesignerRegionContent(EditableDesignerRegion region)
            {
                IDesignerHost host = Component.Site.GetService(typeof(IDesignerHost)) as IDesignerHost;
                if (host != null)
                {
                    // An empty string is returned when there is no host or no template.
                    ITemplate template = _control.ContentTemplate;
                    if (template != null)
                    {
                        return ControlPersister.PersistTemplate(template, host);
                    }
                }
                return string.Empty;
            }

            public override void SetEditableDesignerRegionContent(EditableDesignerRegion region, string content)
            {
                IDesignerHost host = Component.Site.GetService(typeof(IDesignerHost)) as IDesignerHost;
                if (host != null)
                {
                    ITemplate template = ControlParser.ParseTemplate(host, content);
                    // The template assignment is bracketed by component-changing and
                    // component-changed notifications so the designer host sees the
                    // ContentTemplate change.
                    OnComponentChanging(_control, new ComponentChangingEventArgs(_control, null));
                    _control.ContentTemplate = template;
                    OnComponentChanged(_control, new ComponentChangedEventArgs(_control, null, null, null));
                }
            }

            public override void Initialize(IComponent component)
            {
                // Always call the base Initialize() first for any ControlDesigner object.
                base.Initialize(component);

                // Get a reference to our associated Web server control.
                _control = (C1.Web.UI.Controls.C1SuperPanel.C1SuperPanel)component;

                // The SuperPanel.Page may be null when loading the designer, so set it explicitly.
                if (_control.Page == null && RootDesigner != null)
                {
                    Page page = RootDesigner.Component as Page;
                    if (page != null)
                    {
                        _control.Page = page;
                    }
                }

                // Design-time HTML is produced only after the document has finished loading.
                SetViewFlags(ViewFlags.DesignTimeHtmlRequiresLoadComplete, true);
            }
		}


        /// <summary>
        /// Adds no items of its own; it only passes the designer to the base action list.
        /// </summary>
        internal class C1SuperPanelActionList : BaseDesignerActionList
        {
            public C1SuperPanelActionList(C1SuperPanelDesigner parent)
                : base(parent)
            {
            }
        }


}
