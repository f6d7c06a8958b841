using System.ComponentModel;
using System.Windows.Forms.Design;
using System.Drawing.Design;

namespace C1.Win.GaldaZo.Design
{
    /// <summary>
    /// Popup editor used if specified property is object set as a member of object specified by a DataSource property.
    /// Used in C1.Data where instance applies for members in DynamicDataObject too.
    /// </summary>
    /// <remarks>
    /// This editor is used to display either a popup list of potential bound DataMembers for a control (for plain sources like dataset or object), or a list with related child relations.
    /// It is more or less a hack to return also nested child relations for data objects (although such relations are "managed" in C1.Data, which we don't care here... The alternative would be to build our custom editor).
    /// </remarks>
    internal class DataMemberListOrFieldFieldEditor : System.Drawing.Design.UITypeEditor
    {
        #region Construction

        public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
        {
            return System.Drawing.Design.UITypeEditorEditStyle.DropDown;
        }

        #endregion

        #region Type Editor Interface

        /// <summary>
        /// A data source whose namespace is C1.Data or below it gets the field editor, which also
        /// lists nested members; any other source gets the list editor.
        /// </summary>
        public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, System.IServiceProvider provider, object value)
        {
            string ns = GetNameSpace(context);
            if (ns != null)
            {
                UITypeEditor editor = System.Activator.CreateInstance(
                    System.Type.GetType(ns == "C1.Data" || ns.StartsWith("C1.Data.") ? "System.Windows.Forms.Design.DataMemberFieldEditor, System.Design" : "System.Windows.Forms.Design.DataMemberListEditor, System.Design"),
                    System.Reflection.BindingFlags.Default, null, null, System.Globalization.CultureInfo.InvariantCulture)
                    as UITypeEditor;
                if (editor != null)
                {
                    return editor.EditValue(context, provider, value);
                }
            }
            // Without an instance, a DataSource property, a non-null source, or a loadable editor
            // type, the value is returned unchanged.
            return value;
        }

        #endregion

        /// <summary>
        /// Derived editors can override this to read the source from a property with another name.
        /// </summary>
        protected virtual string DataSourcePropName
        {
            get { return "DataSource"; }
        }

        private string GetNameSpace(ITypeDescriptorContext context)
        {
            // Assumes a non-null context; a null context throws here.
            object instance = context.Instance;
            if (instance == null)
            {
                return null;
            }
            System.Reflection.PropertyInfo pi = instance.GetType().GetProperty(
                DataSourcePropName
            );
            if (pi == null)
            {
                return null;
            }
            object dataSource = pi.GetValue(instance, System.Reflection.BindingFlags.Default, null, null, System.Globalization.CultureInfo.InvariantCulture);
            if (dataSource == null)
            {
                return null;
            }
            // May be null for a type in the global namespace, which makes EditValue return the
            // value unchanged.
            return dataSource.GetType().Namespace;
        }
    }
}
