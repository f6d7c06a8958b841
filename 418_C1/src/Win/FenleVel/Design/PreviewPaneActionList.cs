/*
 * Builds the smart-tag menu for a preview pane's designer. When the pane is not hosted in a print
 * preview control, the menu shows an "Integration" header followed by three commands. Each command
 * is a public method that forwards to the matching FenleVelPaneDesigner handler with this list as
 * sender and EventArgs.Empty.
 */
using System;
using System.ComponentModel.Design;
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.Win.FenleVel.Design
{
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [DoNotObfuscateType]
    internal class PreviewPaneActionList : DesignerActionList
    {
        private FenleVelPaneDesigner _designer;
        /// <summary>
        /// The base constructor receives the designer's component, so the designer must be non-null
        /// when this list is created.
        /// </summary>
        public PreviewPaneActionList(FenleVelPaneDesigner designer)
			: base(designer.Component)
        {
            _designer = designer;
        }

        public override DesignerActionItemCollection GetSortedActionItems()
        {
            if (_designer == null) return null;
            DesignerActionItemCollection items = new DesignerActionItemCollection();

            // The header and all three method items share this category string, which is what
            // groups them together under the header.
            const string sect = "Integration";
            // A pane that already belongs to a C1PrintPreviewControl gets an empty collection,
            // which means no integration actions are shown.
            if (_designer.PrintPreviewControl == null)
            {
                items.Add(new DesignerActionHeaderItem(DesignStrings.PreviewPane.Design.Integration, sect));
                // DesignerActionMethodItem invokes its method by name through reflection, so
                // "CreatePreview" must match the public method below exactly. The final true
                // argument also offers the item as a designer verb.
                items.Add(new DesignerActionMethodItem(this, "CreatePreview", DesignStrings.PreviewPane.Design.CreatePreview, sect, DesignStrings.PreviewPane.Design.CreatePreviewDesc, true));
                items.Add(new DesignerActionMethodItem(this, "CreateToolBars", DesignStrings.PreviewPane.Design.CreateToolBars, sect, DesignStrings.PreviewPane.Design.CreateToolBarsDesc, true));
                items.Add(new DesignerActionMethodItem(this, "CreateStatusBar", DesignStrings.PreviewPane.Design.CreateStatusBar, sect, DesignStrings.PreviewPane.Design.CreateStatusBarDesc, true));
            }
            return items;
        }

        public void CreatePreview()
        {
            _designer.CreatePreview(this, EventArgs.Empty);
        }
        public void CreateToolBars()
        {
            _designer.CreateToolbars(this, EventArgs.Empty);
        }
        public void CreateStatusBar()
        {
            _designer.CreateStatusBar(this, EventArgs.Empty);
        }
    }
}
