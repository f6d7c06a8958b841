/*
 * Supplies a smart-tag action list with one item that opens the licensing about box for the list's
 * component, titled like the about verb from the component's type name.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace C1.Win.CalviNix.Design
{
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [global::SmartAssembly.Attributes.DoNotObfuscateTypeAttribute()]
    internal class CommandDesignerActionList : DesignerActionList
    {
        private DesignerActionItemCollection _actions;
        private bool _includeAsDesignerVerb;
        
        /// <summary>
        /// Leaves the verb flag false, so the item appears only in the action panel.
        /// </summary>
        public CommandDesignerActionList(IComponent component)
			: base(component)
		{
		}
		public CommandDesignerActionList(IComponent component, bool includeAsDesignerVerb)
			: base(component)
		{
            _includeAsDesignerVerb = includeAsDesignerVerb;
		}
        /// <summary>
        /// Called by name through the method item below, so renaming it breaks that item.
        /// </summary>
        private void ShowAboutBox()
        {
            C1.Util.Licensing.ProviderInfo.ShowAboutBox(Component);
        }
        public override DesignerActionItemCollection GetSortedActionItems()
        {
            // Built once on first request; later calls return the same collection.
            if (_actions == null)
            {
                _actions = new DesignerActionItemCollection();
                _actions.Add(new DesignerActionMethodItem(this, "ShowAboutBox", 
                    String.Format(CommandStrings.Strings.DsgnVerbAbout, Component.GetType().Name), "About", 
                    _includeAsDesignerVerb));
            }
            return _actions;
        }
    }
}
