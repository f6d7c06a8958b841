/*
 * Design-time support for SellaRexCollection properties. GridStyleConverter lets code
 * serialization write a collection as a constructor call that takes the string from
 * BuildString(false). GridStyleEditor opens GridStyleEditorForm as a modal dialog on the
 * collection and reports a change to the designer when the dialog returns OK.
 */
using System;
using System.Reflection;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.Drawing.Design;
using C1.Util.Localization;

namespace C1.Win.BrateTra.Design
{
    #region GridStyleConverter
    /// <summary>
    /// Lets the code serializer write a SellaRexCollection as a constructor call that takes its
    /// text form.
    /// </summary>
    internal class GridStyleConverter : ExpandableObjectConverter
    {
        /// <summary>
        /// Advertising InstanceDescriptor is what makes the code serializer ask ConvertTo for a
        /// constructor description.
        /// </summary>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type dstType)
        {
            if (dstType == typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor))
            {
                return true;
            }
            return base.CanConvertTo(context, dstType);
        }

        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type dstType)
        {
            if (dstType == null) throw new ArgumentNullException("dstType");
            if (dstType == typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor))
            {
                Type[] tc = new Type[] { typeof(string) };
                // Relies on SellaRexCollection having a public constructor that takes one string;
                // a null value becomes that constructor called with an empty string.
                ConstructorInfo ci = typeof(SellaRexCollection).GetConstructor(tc);
                SellaRexCollection styles = value as SellaRexCollection;
                if (styles == null)
                    return new InstanceDescriptor(ci, new object[] { string.Empty });
                return new InstanceDescriptor(ci, new object[] { styles.BuildString(false) });
            }
            return base.ConvertTo(context, culture, value, dstType);
        }
    }
    #endregion

    #region GridStyleEditor
    /// <summary>
    /// Modal editor for a SellaRexCollection property, used only when there is an instance to
    /// edit.
    /// </summary>
    internal class GridStyleEditor : UITypeEditor
    {
        public GridStyleEditor()
        {
        }
        /// <summary>
        /// Modal only when the context names an instance; otherwise the base style applies, which
        /// offers no editor button.
        /// </summary>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            if (context != null && context.Instance != null)
            {
                return UITypeEditorEditStyle.Modal;
            }
            return base.GetEditStyle(context);
        }
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // Any missing piece of the editing context returns the value unchanged, so the
            // property keeps its old value.
            if (context == null || context.Instance == null || provider == null)
            {
                return value;
            }

            // Without the editor service no dialog can be shown, so the value is returned as is.
            IWindowsFormsEditorService eds = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
            if (eds == null)
            {
                return value;
            }

            SellaRexCollection styles = value as SellaRexCollection;
            if (styles == null)
            {
                return value;
            }

            // The form receives the collection itself, and the same instance is returned whatever
            // the dialog result; only the change notifications depend on OK.
            using (GridStyleEditorForm frm = new GridStyleEditorForm(styles))
            {
                DialogResult result = eds.ShowDialog(frm);
                if (result == DialogResult.OK)
                {
                    // Changing then changed through the context lets the designer record the edit
                    // and mark the form modified.
                    context.OnComponentChanging();
                    context.OnComponentChanged();
                }
            }
            return styles;
        }
    }
    #endregion
}
