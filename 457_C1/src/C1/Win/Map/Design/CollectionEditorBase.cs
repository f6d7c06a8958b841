/*
 * Customizes the standard design-time collection editor for the map's collections. The editor form
 * shows the property grid's help pane. When the edited collection implements IEditingNotify, its
 * editing flag is set for the whole dialog, and when it implements INotify it gets a change
 * notification afterwards.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using C1.FlexMap;

namespace C1.Win.Map.Design
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class CollectionEditorBase : CollectionEditor
    {
        public CollectionEditorBase(Type type) : base(type)
        {}

        protected override CollectionForm CreateCollectionForm()
        {
            var result = base.CreateCollectionForm();
            // Searches the form's whole control tree for the property grid by name and turns on
            // its description pane.
            var propertyBrowserControls = result.Controls.Find("propertyBrowser", true);
            if (propertyBrowserControls != null)
            {
                var propertyBrowser = (PropertyGrid)propertyBrowserControls[0];
                propertyBrowser.HelpVisible = true;
            }
            return result;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            var editingNotify = value as IEditingNotify;
            if (editingNotify != null) editingNotify.OnEditing = true;
            Object result = null;
            try
            {
                result = base.EditValue(context, provider, value);
            }
            finally
            {
                // Cleared in finally so the flag drops even if the dialog throws; NotifyChanges
                // below runs only when editing returned normally.
                if (editingNotify != null) editingNotify.OnEditing = false;
            }
            var notify = value as INotify;
            if (notify != null) notify.NotifyChanges();
            return result;
        }
    }
}
