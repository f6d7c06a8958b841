/*
 * Three drop-down form-class editors that differ only in the base class whose full type name they
 * hand to DropDownFormClassNameEditor: C1NewToolbarForm, C1SelectMdiChildForm and LinkRenderer.
 */
using System.ComponentModel.Design;
using System.Windows.Forms;

namespace C1.Win.CalviNix.Design
{
    internal class NewToolbarFormDropDownEditor : C1.Util.Win.Design.DropDownFormClassNameEditor
    {
        protected override string BaseFormClassName
        {
            get
            {
                // The namespace-qualified name is what the base editor receives.
                return typeof(C1NewToolbarForm).FullName;
            }
        }
    }

    internal class SelectMdiChildFormDropDownEditor : C1.Util.Win.Design.DropDownFormClassNameEditor
    {
        protected override string BaseFormClassName
        {
            get
            {
                return typeof(C1SelectMdiChildForm).FullName;
            }
        }
    }

    internal class CommandPaintClassDropDownEditor : C1.Util.Win.Design.DropDownFormClassNameEditor
    {
        protected override string BaseFormClassName
        {
            get
            {
                return typeof(LinkRenderer).FullName;
            }
        }
    }
}
