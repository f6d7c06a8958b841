/*
 * Designer for a print document component: on first request it builds the smart-tag action lists
 * (viewers, localization, about) and reuses them afterwards.
 */
using System.Design;
using System.ComponentModel.Design;
using System.ComponentModel;
using System.Windows.Forms.Design;
using C1.Win.Localization.Design;
using C1.Util.Design;
using System.Windows.Forms;

namespace C1.FenleVel.Design
{
    public class C1PrintDocumentDesigner : ComponentDesigner
    {
        private DesignerActionListCollection _actionLists;
        public override DesignerActionListCollection ActionLists
        {
            get
            {
                // Built lazily and cached in the field, so later reads return the same collection
                // and list instances.
                if (_actionLists == null)
                {
                    _actionLists = new DesignerActionListCollection();
                    // The as-cast yields null when the component is not a C1PrintDocument, and
                    // that null is passed on unchanged.
                    _actionLists.Add(new DocumentViewersActionList(this.Component as C1PrintDocument));
                    _actionLists.Add(new LocalizeActionList(this.Component, this));
                    // The localized format string receives the component type name as its
                    // argument.
                    string about = string.Format(C1.FenleVel.Localization.Strings.About.AboutFmt, "C1PrintDocument");
                    _actionLists.Add(new C1AboutActionList(this.Component, this.Component, about, null));
                }
                return _actionLists;
            }
        }

        public override void Initialize(IComponent component)
        {
            base.Initialize(component);
        }
    }
}
