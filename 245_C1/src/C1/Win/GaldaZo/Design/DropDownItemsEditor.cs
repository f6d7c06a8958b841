/*
 * Collection editor that gives new items their component name as Text and labels list entries by
 * their Text property. It raises a component-changed notification each time the dialog is built.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Reflection;

namespace C1.Win.GaldaZo.Design
{
    /// <summary>
    /// Summary description for DropDownItemsEditor.
    /// </summary>
    internal class DropDownItemsEditor : System.ComponentModel.Design.CollectionEditor
    {
        public DropDownItemsEditor(Type type)
            : base(type)
        {
        }

        protected override CollectionForm CreateCollectionForm()
        {
            // Tells the designer the edited component changed; skipped when no context is
            // supplied.
            Context?.OnComponentChanged();
            return base.CreateCollectionForm();
        }

        protected override object CreateInstance(Type itemType)
        {
            object instance = base.CreateInstance(itemType);

            String componentName = TypeDescriptor.GetComponentName(instance);
            PropertyInfo pi = itemType.GetProperty("Text");
            if (pi != null)
            {
                // The new item's Text starts as the name TypeDescriptor reports for it, which is
                // only done when the type has a Text property.
                pi.SetValue(instance, componentName, null);
            }

            return instance;
        }

        protected override string GetDisplayText(object value)
        {           
            Type type = value.GetType();
            PropertyInfo pi = type.GetProperty("Text");
            string str = type.Name;
            if (pi != null)
            {
                // The type name is used only when there is no Text property; a Text value is shown
                // as read, even if empty.
                str = (string)pi.GetValue(value, null);
            }
            return str;
        }
    }
}
