/*
 * Provides the design-time support for the splitter control. Two editable regions expose the
 * ContentTemplate of Panel1 and Panel2 for in-place editing, and a smart-tag action list exposes
 * Orientation, BorderColor and SplitterStyle. GetDesignTimeHtml registers the regions by name, and
 * the get and set region methods compare against the same names to choose which panel's template
 * to persist to markup or parse back from it. Both region methods reach the splitter through the
 * C1Splitter property, so they need a splitter as the designed component.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Web.UI.Design;
using System.ComponentModel.Design;
using C1.Web.UI.Controls.C1Splitter;
using System.Web.UI;
using C1.Web.UI.Design.Localization;
using System.ComponentModel;

namespace C1.Web.UI.Design
{
    public class C1SplitterDesigner : ControlDesigner
    {
        /// <summary>
        /// Smart-tag list whose three public properties are bound by name to the
        /// DesignerActionPropertyItem entries, so each member name string must match a property
        /// declared in this class.
        /// </summary>
        private class C1SplitterDesignerActionList : BaseDesignerActionList
        {
            C1SplitterDesigner _parent;
            /// <summary>
            /// Built on the first GetSortedActionItems call and reused afterwards; null until then.
            /// </summary>
            DesignerActionItemCollection items;

            public C1SplitterDesignerActionList(C1SplitterDesigner parent) : base(parent)
			{
                _parent = parent;
            }

            public override DesignerActionItemCollection GetSortedActionItems()
            {
                // The items, including the base items appended by AddBaseSortedActionItems, are
                // created only once per action list instance, and the same collection is returned
                // on later calls.
                if (items == null)
                {
                    items = new DesignerActionItemCollection();

                    items.Add(new DesignerActionPropertyItem(
                        "Orientation",
                        C1Localizer.GetString("C1Splitter.SmartTag.Orientation"),
                        "Appearance",
                        C1Localizer.GetString("C1Splitter.SmartTag.OrientationDescription")));

                    items.Add(new DesignerActionPropertyItem(
                        "BorderColor",
                        C1Localizer.GetString("C1Splitter.SmartTag.BorderColor"),
                        "Appearance",
                        C1Localizer.GetString("C1Splitter.SmartTag.BorderColorDescription")));

                    items.Add(new DesignerActionPropertyItem(
                        "SplitterStyle",
                        C1Localizer.GetString("C1Splitter.SmartTag.SplitterStyle"),
                        "Appearance",
                        C1Localizer.GetString("C1Splitter.SmartTag.SplitterStyleDescription")));

                    AddBaseSortedActionItems(items);
                }
                return items;
            }

            /// <summary>
            /// Reads straight from the splitter but writes through the base class's SetProperty by
            /// property name rather than assigning the control; BorderColor and SplitterStyle
            /// follow the same pattern.
            /// </summary>
            public System.Web.UI.WebControls.Orientation Orientation
            {
                get
                {
                    return _parent.C1Splitter.Orientation;
                }
                set
                {
                    SetProperty("Orientation", value);
                }
            }
            public System.Drawing.Color BorderColor
            {
                get
                {
                    return _parent.C1Splitter.BorderColor;
                }
                set
                {
                    SetProperty("BorderColor", value);
                }
            }
            public SplitterStyle SplitterStyle
            {
                get
                {
                    return _parent.C1Splitter.SplitterStyle;
                }
                set
                {
                    SetProperty("SplitterStyle", value);
                }
            }
        }
        #region Properties

        /// <summary>
        /// Null when the designed component is not a C1Splitter, since the cast uses "as".
        /// </summary>
        public C1Splitter C1Splitter
        {
            get
            {
                return Component as C1Splitter;
            }
        }

        #endregion
        #region Methods

        public override void Initialize(IComponent component)
        {
            base.Initialize(component);
            // Rendering waits for load completion, and template editing is enabled so the panel
            // templates can be edited in the regions.
            SetViewFlags(ViewFlags.DesignTimeHtmlRequiresLoadComplete, true);
            SetViewFlags(ViewFlags.TemplateEditing, true);
        }

        public override string GetDesignTimeHtml(DesignerRegionCollection regions)
        {
            // Regions are added before the base rendering, so Panel1 takes index 0 and Panel2
            // index 1; their names are the keys the get and set region methods compare against.
            regions.Add(new EditableDesignerRegion(this, "Panel1EditContent", false));
            regions.Add(new EditableDesignerRegion(this, "Panel2EditContent", false));
            
            string html = base.GetDesignTimeHtml(regions);
            // The rendered markup carries the tokens {0} and {1}, and both are replaced with the
            // designer region attribute name so the design surface can locate the region elements.
            html = html.Replace("{0}", EditableDesignerRegion.DesignerRegionAttributeName);
            html = html.Replace("{1}", EditableDesignerRegion.DesignerRegionAttributeName);
            return html;
        }

        public override string GetEditableDesignerRegionContent(EditableDesignerRegion region)
        {
            // With no designer host available, every region reads as an empty string.
            IDesignerHost host = (IDesignerHost)Component.Site.GetService(typeof(IDesignerHost));
            if (host != null)
            {
                // A panel without a ContentTemplate, or a region name other than the two
                // registered ones, falls through to the empty string.
                if (region.Name == "Panel1EditContent")
                {
                    ITemplate template = C1Splitter.Panel1.ContentTemplate;
                    if (template != null)
                    {
                        return ControlPersister.PersistTemplate(template, host);
                    }
                }
                if (region.Name == "Panel2EditContent")
                {
                    ITemplate template = C1Splitter.Panel2.ContentTemplate;
                    if (template != null)
                    {
                        return ControlPersister.PersistTemplate(template, host);
                    }
                }
            }
            return String.Empty;
        }

        public override void SetEditableDesignerRegionContent(EditableDesignerRegion region, string content)
        {
            IDesignerHost host = (IDesignerHost)Component.Site.GetService(typeof(IDesignerHost));
            if (host != null)
            {
                if (region.Name == "Panel1EditContent")
                {
                    // Null or empty content clears the panel's template instead of parsing an
                    // empty one.
                    if (content == null || content.Length == 0)
                    {
                        C1Splitter.Panel1.ContentTemplate = null;
                    }
                    else
                    {
                        // The host is passed so the parser can resolve the control tags in the
                        // edited markup.
                        ITemplate template = ControlParser.ParseTemplate(host, content);
                        C1Splitter.Panel1.ContentTemplate = template;
                    }
                }
                else if (region.Name == "Panel2EditContent")
                {
                    if (content == null || content.Length == 0)
                    {
                        C1Splitter.Panel2.ContentTemplate = null;
                    }
                    else
                    {
                        ITemplate template = ControlParser.ParseTemplate(host, content);
                        C1Splitter.Panel2.ContentTemplate = template;
                    }
                }
            }
        }
        #endregion

        public override DesignerActionListCollection ActionLists
        {
            get
            {
                // A fresh collection is built on each access, with the base lists first and the
                // splitter list last.
                DesignerActionListCollection actionLists = new DesignerActionListCollection();
                actionLists.AddRange(base.ActionLists);
                actionLists.Add(new C1SplitterDesignerActionList(this));
                return actionLists;
            }
        }

    }
}
