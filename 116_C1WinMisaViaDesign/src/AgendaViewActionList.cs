/*
 * Smart-tag list for an agenda view that adds ViewType and ShowEmptyDays on top of the base
 * helpers, forwarding each get and set to the same-named property on the control.
 */
using SmartAssembly.Attributes;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;

namespace C1.Win.MisaVia.Design
{
    [DoNotObfuscateType]
    internal class AgendaViewActionList : TableDesignerActionListBase
    {
        private readonly Control _control;
        internal AgendaViewActionList(Control control)
            : base(control)
        {
            _control = control;
        }

        public override DesignerActionItemCollection GetSortedActionItems()
        {
            // Each item's first argument must match a public property of this class, which the
            // panel reads and writes; both items go in the Behavior category.
            return new DesignerActionItemCollection()
            {
                new DesignerActionPropertyItem("ViewType", "ViewType", "Behavior"),
                new DesignerActionPropertyItem("ShowEmptyDays", "ShowEmptyDays", "Behavior")
            };
        }

        public AgendaViewType ViewType
        {
            get { return (AgendaViewType)GetPropertyValue("ViewType"); }
            set { SetProperty("ViewType", value); }
        }

        public bool ShowEmptyDays
        {
            get { return (bool)GetPropertyValue("ShowEmptyDays"); }
            set { SetProperty("ShowEmptyDays", value); }
        }

    }

}
