using System;
using System.Drawing.Design;
using System.Web.UI;
using System.Web.UI.Design;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using System.Globalization;

using C1.Web.UI.Controls.MisaVia;


namespace C1.Web.UI.Design
{
    /// <summary>
    /// Provides a user interface for MisaVia date format.
    /// </summary>
	public class DateFormatUITypeEditor : UITypeEditor
    {
       
        /// <summary>
        /// The DateFormatUITypeEditor constructor.
        /// </summary>
		public DateFormatUITypeEditor()
		{
		}		
		
        /// <summary>
        /// Edits the specified object value using the editor style indicated by the 
        /// <see cref="UITypeEditor.GetEditStyle()"/> method.
        /// </summary>
		/// <param name="context">An <see cref="ITypeDescriptorContext"/> that can be used to gain additional context information.</param>
		/// <param name="provider">A service provider object through which editing services may be obtained.</param>
		/// <param name="value">The object to edit.</param>
        /// <returns>An object that represents the new value of the edited object. If the value of the object has not changed, this should return the same object it was passed.</returns>
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, 
			object value)
		{
			
			// Without a context, an instance or a provider no dialog can be shown, so the value
			// comes back unchanged.
			if (context == null || context.Instance == null || provider == null)
				return value;

			// The editor service provides common UI editors for use by property editors.
			// It also provides support for managing open dialog boxes. 
			IWindowsFormsEditorService editorService = (IWindowsFormsEditorService)
				provider.GetService(typeof(IWindowsFormsEditorService));

			if (editorService == null)
				return value;

            C1DateFormatPresetsEditor dlg;
                
            object misaVia = null;
            
            try
            {
                
                misaVia = null;

                // Only an exact MisaVia type matches; subclasses fall through to the container
                // scan, where the last match wins.
                if (context.Instance.GetType().Equals(typeof(MisaVia)))
                    misaVia = context.Instance;
                else
                {
                    // The container is scanned so the dialog uses the schedule's culture even when
                    // a sub-object is being edited.
                    ComponentCollection components = context.Container.Components;
                    if (components != null && components.Count > 0)
                        for (int i = 0; i < components.Count; i++)
                        {
                            if (components[i].GetType().Equals(typeof(MisaVia)))
                                misaVia = components[i];
                        }
                }


                if (misaVia != null)
                {
                    // Any failure reading Culture, including a null container, drops to the
                    // culture-less dialog below.
                    CultureInfo sc = (CultureInfo)TypeDescriptor.GetProperties(misaVia)["Culture"].GetValue(misaVia);
                    dlg = new C1DateFormatPresetsEditor(sc);
                }
                else
                    dlg = new C1DateFormatPresetsEditor();

            }
            catch (Exception)
            {
                dlg = new C1DateFormatPresetsEditor();
            }
			
			// The dialog starts from the current value; a non-string value throws here.
			dlg.DateFormat = (string)value;
			
			// Display the dialog window modally. It returns DialogResult.OK 
			// if the user accepts the changes.
			DialogResult result = editorService.ShowDialog(dlg);

			if (result == DialogResult.OK)
			{	
				// Send the new value back to the designer. Writing the new value keeps the
				// designer in sync with the properties window so that it can update the HTML
				// text in the intrinisc areas.
				value = dlg.DateFormat;
				// Notifies the designer so the change is persisted and the markup refreshed.
				context.OnComponentChanged();
			}

			// Return the new string value.
			return value;
		}


		/// <summary>
		/// Returns the editor style indicated by the UITypeEditorEditStyle enumeration
		/// </summary>
		/// <param name="context">An <see cref="ITypeDescriptorContext"/> that can be used to obtain additional context information.</param>
		/// <returns>The <see cref="UITypeEditorEditStyle"/> value indicating the style of editor to use for the current <see cref="EditValue"/> method.</returns>
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			// Without a context instance the base style (no editor) applies; otherwise a modal
			// dialog is offered.
			if (context == null || context.Instance == null)
				return base.GetEditStyle(context);

			// Allows you to display a modal editor dialog.
			return UITypeEditorEditStyle.Modal;
		}
	}
}
