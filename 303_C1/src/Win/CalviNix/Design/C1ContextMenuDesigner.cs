/*
 * Supplies design-time smart-tag action lists and verbs for a context menu component, building
 * each collection on first access and caching it in a field so later reads return the same
 * instance.
 */
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.Win.CalviNix.Design
{
    [DoNotObfuscateType]
    [Obfuscation(ApplyToMembers = true, Exclude = true)]
    internal class C1ContextMenuDesigner : CalviNixMenuDesigner
    {
        private DesignerActionListCollection _actionLists;
        private DesignerVerbCollection _verbs;

        /// <summary>
        /// Gets the design-time action list collection associated with the component.
        /// </summary>
        public override DesignerActionListCollection ActionLists
        {
            get
            {
                // Built only once; the first action list receives this designer, while the second
                // receives just the component.
                if (_actionLists == null)
                {
                    _actionLists = new DesignerActionListCollection();
                    _actionLists.Add(new C1ContextMenuActionList(this));
                    _actionLists.Add(new CommandDesignerActionList(Component));
                }
                return _actionLists;
            }
        }

        /// <summary>
        /// Gets the design-time verbs supported by the designer.
        /// </summary>
        public override DesignerVerbCollection Verbs
        {
            get
            {
                if (_verbs == null)
                {
                    _verbs = new DesignerVerbCollection();
                    // Base verbs are copied first so the about verb comes last; because the
                    // collection is cached, verbs the base reports after the first read are not
                    // picked up.
                    _verbs.AddRange(base.Verbs);
                    _verbs.Add(new CommandAboutVerb(Component));
                }
                return _verbs;
            }
        }
    }
}
