using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace C1.Win.Design
{
    /// <summary>
    /// Sets a property of the designed component through the designer host (with change notification,
    /// so the host can undo it) and opens a property's UITypeEditor from a designer verb.
    /// Written from its callers (C1ControlDesigner, C1ScrollableControlDesigner).
    /// </summary>
    internal class PropertyEditorHelper : ITypeDescriptorContext, IWindowsFormsEditorService
    {
        private readonly ComponentDesigner _designer;
        private readonly PropertyDescriptor _property;
        private readonly object _instance;

        public PropertyEditorHelper(ComponentDesigner designer, PropertyDescriptor property)
            : this(designer, designer.Component, property)
        {
        }

        private PropertyEditorHelper(ComponentDesigner designer, object instance, PropertyDescriptor property)
        {
            _designer = designer;
            _instance = instance;
            _property = property;
        }

        /// <summary>
        /// Sets the property, raising the component change events around it.
        /// </summary>
        public void SetValue(object value)
        {
            IComponentChangeService changes = (IComponentChangeService)GetService(typeof(IComponentChangeService));
            object old = _property.GetValue(_instance);
            changes?.OnComponentChanging(_instance, _property);
            _property.SetValue(_instance, value);
            changes?.OnComponentChanged(_instance, _property, old, value);
        }

        /// <summary>
        /// Opens the UITypeEditor of the named property of instance and stores the edited value.
        /// </summary>
        public static void InvokePropertyEditor(ComponentDesigner designer, object instance, string propertyName)
        {
            PropertyDescriptor pd = TypeDescriptor.GetProperties(instance)[propertyName];
            if (pd == null)
                throw new ArgumentException("Property not found: " + propertyName, "propertyName");
            UITypeEditor editor = (UITypeEditor)pd.GetEditor(typeof(UITypeEditor));
            if (editor == null)
                return;
            PropertyEditorHelper context = new PropertyEditorHelper(designer, instance, pd);
            object old = pd.GetValue(instance);
            object value = editor.EditValue(context, context, old);
            if (!Equals(value, old))
                context.SetValue(value);
        }

        #region ITypeDescriptorContext, IServiceProvider

        public IContainer Container
        {
            get { return _designer.Component.Site?.Container; }
        }

        public object Instance
        {
            get { return _instance; }
        }

        public PropertyDescriptor PropertyDescriptor
        {
            get { return _property; }
        }

        public bool OnComponentChanging()
        {
            return true;
        }

        public void OnComponentChanged()
        {
        }

        public object GetService(Type serviceType)
        {
            if (serviceType == typeof(IWindowsFormsEditorService) || serviceType == typeof(ITypeDescriptorContext))
                return this;
            return _designer.Component.Site?.GetService(serviceType);
        }

        #endregion

        #region IWindowsFormsEditorService

        public void CloseDropDown()
        {
        }

        public void DropDownControl(Control control)
        {
        }

        public DialogResult ShowDialog(Form dialog)
        {
            return dialog.ShowDialog();
        }

        #endregion
    }
}
