/*
 * Modal editor for array values that picks the real editor from the PostValidation instance's
 * ItemType: a CustomArrayEditor for non-string item types and the framework string[] editor for
 * strings.
 */
using System;
using System.Drawing.Design;
using System.ComponentModel.Design;
using System.ComponentModel;

namespace C1.Win.GaldaZo.Design
{
    internal class MultitypeArrayEditor : System.Drawing.Design.UITypeEditor
	{
        #region Construction

        public MultitypeArrayEditor()
        { }

        #endregion

        #region Type Editor Interface

        public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
        {
            return System.Drawing.Design.UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            if (context != null)
            {
                object instance = context.Instance;
                if (instance != null)
                {
                    // A null context, a null instance or any other instance type falls through to
                    // the base editor, which returns the value unchanged.
                    if (instance is PostValidation)//control
                    {
                        System.Type type = ((PostValidation)instance).ItemType;
                        // A new CustomArrayEditor is built for each edit from ItemType, so an int
                        // item type yields an int[] result.
                        if (type != typeof(string))
                        {
                            // Get array editor from item      
                            return new CustomArrayEditor(type).EditValue(context, provider, value);
                        }
                        else
                        {
                            // Get string array editor
                            object objEditor = TypeDescriptor.GetEditor(typeof(string[]), typeof(UITypeEditor));
                            // If no string[] editor is registered, control reaches the base call
                            // below and the value comes back unchanged.
                            if (objEditor != null && objEditor is UITypeEditor)
                            {
                                return ((UITypeEditor)objEditor).EditValue(context, provider, value);
                            }
                        }
                    }
                }
            }
            return base.EditValue(context, provider, value);
        }

        #endregion
    }
}
