/*
 * Design-time editor for the scale menu items of an axis scroll bar. It saves the items when
 * editing starts and restores them from that save when the dialog is cancelled, without the base
 * cancel step.
 */
using System;
using System.Security.Permissions;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms.Design;

namespace C1.Win.DorviRo
{
    [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
    public class ScaleMenuItemCollectionEditor: C1.Win.DorviRoBase.c1CollectionEditor
    {
        public ScaleMenuItemCollectionEditor()
            : base(typeof(AxisScrollBar.ScaleMenuItemCollection))
        {
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider,
            object value)
        {
            this.SaveItems(value);
            return base.EditValue(context, provider, value);
        }
        protected override void OnCancelButtonClick(object sender, EventArgs e)
        {
            this.RestoreItems(m_value);
        }
    }
}
