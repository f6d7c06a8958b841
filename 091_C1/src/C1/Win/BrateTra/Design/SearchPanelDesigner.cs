/*
 * Gives BrateTraSearchPanel design-time support. Initialize adds an About verb, and ActionLists
 * exposes a smart-tag list whose one item does the same thing. Both paths end in the panel's
 * ShowAboutBox. Both skip that call when the designed component is not a BrateTraSearchPanel. The
 * action collections are built on first request and then reused.
 */
using System;
using System.ComponentModel.Design;
using System.Windows.Forms.Design;
using C1.Win.Localization;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Win.BrateTra.Design;
using System.Windows.Forms.Design.Behavior;
using System.Drawing.Drawing2D;
using System.Reflection;

namespace C1.Win.BrateTra.Design
{
    /// <summary>
    /// Class representing the designer for the BrateTraSearchPanel.
    /// </summary>
    public class SearchPanelDesigner : ControlDesigner
    {
        DesignerActionListCollection _actions;
        BrateTraSearchPanel _sp;

        /// <summary>
        /// Gets a collection of designer action list instances.
        /// </summary>
        public override DesignerActionListCollection ActionLists
        {
            get
            {
                // Built on first access only, so later calls return the same collection and its
                // action list.
                if (_actions == null)
                {
                    _actions = new DesignerActionListCollection();
                    _actions.Add(new SearchPanelDesignerActionList(this));
                }
                return _actions;
            }
        }

        /// <summary>
        /// Initializes the designer and sets the specified component as the primary component for the designer.
        /// </summary>
        /// <param name="component">The primary component for this designer.</param>
        public override void Initialize(IComponent component)
        {
            base.Initialize(component);
            // A cast with as gives null for any other component type; then no verb is added, and
            // the handler below does nothing.
            _sp = component as BrateTraSearchPanel;
            if (_sp != null)
            {
                this.Verbs.Add(new DesignerVerb(SearchPanelDesignStrings.AboutSearchPanel, 
                    new EventHandler(this.ShowAboutBox)));
            }
        }

        #region private methods
        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private void ShowAboutBox(object sender, EventArgs e)
        {
            if (_sp != null)
            {
                _sp.ShowAboutBox();
            }
        }
        #endregion
    }

    internal class SearchPanelDesignerActionList : DesignerActionList
    {
        BrateTraSearchPanel _sp;
        DesignerActionItemCollection _actions;

        /// <summary>
        /// Passing owner.Control makes this list's Component the same control the designer edits,
        /// so _sp is the same panel the designer holds.
        /// </summary>
        public SearchPanelDesignerActionList(SearchPanelDesigner owner)
            : base(owner.Control)
        {
            _sp = this.Component as BrateTraSearchPanel;
        }

        public override DesignerActionItemCollection GetSortedActionItems()
        {
            if (_actions == null)
            {
                _actions = new DesignerActionItemCollection();
                // DesignerActionMethodItem finds and invokes the method by the name "ShowAboutBox"
                // through reflection at run time, so renaming the private method below breaks the
                // smart-tag item; "Information" is its category.
                _actions.Add(new DesignerActionMethodItem(this, "ShowAboutBox",
                    SearchPanelDesignStrings.AboutSearchPanel, "Information"));
            }
            return _actions;
        }
        #region private methods
        private void ShowAboutBox()
        {
            if (_sp != null)
            {
                _sp.ShowAboutBox();
            }
        }
        #endregion
    }

}
