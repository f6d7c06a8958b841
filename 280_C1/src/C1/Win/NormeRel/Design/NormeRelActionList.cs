/*
 * Supplies the component's designer smart-tag panel. The panel has one entry that shows the
 * component's About box. The entry is built on first request and then reused.
 */
using System.ComponentModel;
using System.Windows.Forms.Design;
using System.ComponentModel.Design;
using C1.Win.Localization;
using System.Windows.Forms;
using C1.Win.NormeRel.Design.UITypeEditors;


namespace C1.Win.NormeRel.Design
{
    /// <summary>
    /// The designer creates this list with its own component, which becomes the Component that the
    /// About action targets.
    /// </summary>
    internal class NormeRelActionList : DesignerActionList
    {
        private DesignerActionItemCollection _actionItems;

        /// <summary>
        /// The selection service is accepted but not stored, so this overload behaves like the
        /// single-argument one.
        /// </summary>
        public NormeRelActionList(NormeRelDesigner owner, ISelectionService selectionService)
            : base(owner.Component)
        {
        }

        public NormeRelActionList(NormeRelDesigner owner)
            : base(owner.Component)
        {
        }


        /// <summary>
        /// The collection is built lazily and cached, so later calls return the same items. The
        /// method item invokes ShowAboutBox by name, so renaming that method requires updating the
        /// string. The caption is the localized "About" string, falling back to "About &lt;type
        /// name&gt;".
        /// </summary>
        public override DesignerActionItemCollection GetSortedActionItems()
        {
            if (_actionItems == null)
            {
                _actionItems = new DesignerActionItemCollection();
                _actionItems.Add(new DesignerActionMethodItem(this, "ShowAboutBox", 
                    StringsManager.GetCustomString(typeof(Strings), "About", string.Format("About {0}", Component.GetType().Name)), "Information"));
            }
            return _actionItems;
        }

        public void ShowAboutBox()
        {
            C1.Util.Licensing.C1VSDesignLicenseChecker.ShowAboutBox(Component);
        }
    }
}
