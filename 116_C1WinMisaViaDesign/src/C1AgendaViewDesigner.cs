/*
 * Designer for the agenda view control that removes SelectionMode from its properties and supplies
 * four smart-tag lists: table settings, agenda settings, localization and About.
 */
using System.Collections.Generic;
using System.Windows.Forms.Design;
using system = System.Collections;
using System.ComponentModel.Design;
using SmartAssembly.Attributes;
using C1.Win.MisaVia;

namespace C1.Win.MisaVia.Design
{
    [DoNotObfuscateType]
    internal class C1AgendaViewDesigner : ControlDesigner
    {
        private DesignerActionListCollection _actions;

        public override DesignerActionListCollection ActionLists
        {
            get
            {
                // Built once on the first request and then cached; the order of the Add calls is
                // the order the lists appear in the panel.
                if (_actions == null)
                {
                    _actions = new DesignerActionListCollection();
                    _actions.Add(new TableDesignerActionList(this.Control));

                    _actions.Add(new AgendaViewActionList(this.Control));

                    // Localize
                    _actions.Add(new C1.Win.Localization.Design.LocalizeActionList(this.Control, this));

                    _actions.Add(new AboutActionList(this.Control));
                }

                return _actions;
            }
        }

        protected override void PreFilterProperties(system.IDictionary properties)
        {
            // Base filtering runs first, so the removal acts on the full set of properties.
            base.PreFilterProperties(properties);
            new BaseViewPropertiesFilter().PreFilterProperties(properties);
        }
    }
}
