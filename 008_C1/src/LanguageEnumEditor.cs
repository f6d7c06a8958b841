/*
 * A design-time list editor that fills the editor's list box with the languages offered by the
 * C1ExpressionDef being edited; for any other instance it adds nothing.
 */
using System;
using System.Collections.Generic;
using C1.C1DataExtender;
using C1.C1DataExtender.Design;
using System.Windows.Forms;
using System.Drawing.Design;
using System.ComponentModel;

class LanguageEnumEditor : BaseEnumEditor
{
    public LanguageEnumEditor()
    {
    }

    protected override void FillListBox(ListBox listBox, ITypeDescriptorContext context, IServiceProvider provider)
    {
        C1ExpressionDef exDef = context.Instance as C1ExpressionDef;
        if (exDef == null) return;

        listBox.Items.AddRange(exDef.GetAvailableLanguages());
    }
}
