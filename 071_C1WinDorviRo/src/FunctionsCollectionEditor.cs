/*
 * Design-time editor for function collections that offers YFunction and ParametricFunction items
 * and has the edited object create each new item. EditValue saves the items before the base edit,
 * and cancel restores them from that save instead of running the base cancel. Removed functions
 * have their label cleared after the base destroy step. On runtime major versions below 2, removal
 * also takes the function out of the collection directly.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace C1.Win.DorviRo
{
    [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
    public class FunctionsCollectionEditor : C1.Win.DorviRoBase.c1CollectionEditor
    {

        public FunctionsCollectionEditor()
            : base(typeof(FunctionsCollection))
        {
        }

        protected override Type[] CreateNewItemTypes()
        {
            return new Type[] { typeof(YFunction), typeof(ParametricFunction) };
        }

        protected override object CreateInstance(Type type)
        {
            if (m_value != null)
            {
                if (m_value is FunctionsCollection)
                {
                    // For a FunctionsCollection, the collection creates and holds the new
                    // function.
                    FunctionsCollection l = (FunctionsCollection)m_value;
                    if (type.Equals(typeof(YFunction)))
                    {
                        return l.AddYFunction();
                    }
                    else if (type.Equals(typeof(ParametricFunction)))
                    {
                        return l.AddParametricFunction();
                    }
                }
                else
                {
                    // Any other owner type is reached through reflection by method name; every
                    // type other than YFunction maps to the parametric method.
                    string mn = type.Equals(typeof(YFunction)) ? "AddNewYFunction" : "AddNewParametricFunction";
                    MethodInfo mi = m_value.GetType().GetMethod(mn, BindingFlags.Instance | BindingFlags.NonPublic);
                    // If the method is missing, or a FunctionsCollection is asked for an unlisted
                    // type, creation falls back to the base editor.
                    if (mi != null)
                    {
                        return mi.Invoke(m_value, null);
                    }
                }
            }
            return base.CreateInstance(type);
        }
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            this.SaveItems(value);
            return base.EditValue(context, provider, value);
        }

        protected override void OnEditObjectChanged(object value)
        {
            if (value != null && value is FunctionsCollection)
            {
                ((FunctionsCollection)value).NotifyOwnerChanged();
            }
        }

        protected override bool CanRemoveInstance(object inst)
        {
            if (Environment.Version.Major < 2 && m_value is FunctionsCollection && inst is FunctionBase)
                ((FunctionsCollection)m_value).Remove((FunctionBase)inst);
            return true;
        }

        protected override void OnCancelButtonClick(object sender, EventArgs e)
        {
            // Pairs with SaveItems in EditValue; the base cancel handler is not called.
            this.RestoreItems(m_value);
        }

        protected override void DestroyInstance(object inst)
        {
            base.DestroyInstance(inst);
            if (inst is FunctionBase)
            {
                ((FunctionBase)inst).Label = "";
            }
        }
    }
}
