using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Microsoft.LightSwitch;
using Microsoft.LightSwitch.Designers.PropertyPages;
using Microsoft.LightSwitch.RuntimeEdit.PropertyPages.Internal;
using Microsoft.LightSwitch.RuntimeEdit.DesignerModels.Internal;
using System.Windows.Data;

namespace C1.LightSwitch.FlexGrid
{
    /// <summary>
    /// Text box used when designing FlexGrid trough XAML. It binds the content to the 
    /// PropertyEntry with a specific name in the XAML data.
    /// </summary>
    public class BindableCustomFormatTextBox : TextBox
    {
		/// <summary>
		/// Initializes a new instance of BindableCustomFormatTextBox.
		/// </summary>
        public  BindableCustomFormatTextBox()
	    {
			// Bind the TextBox visibility to the actual PropertyEntry
            Loaded += (param0, param1) =>
            {
                // The lookup waits for Loaded because DataContext and Tag are not yet set while
                // the constructor runs; with either missing, no binding is made.
                IPropertyEntry entry = DataContext as IPropertyEntry;
                if (entry != null && Tag != null)
                {
                    var value = (IContentItemControlSpecificPropertyValue)entry.PropertyValue;
                    IContentItemDesignerViewModel contentItemVm = value.ContentItem;
                    // Hidden entries win over visible ones. Single throws when the name matches
                    // zero or several entries, so Tag "Format" must match exactly one
                    // "ControlProperty:Format".
                    IPropertyEntry propertyEntry = contentItemVm.HiddenPropertyEntries
                        .Any(p => p.PropertyName == string.Format("ControlProperty:{0}", (string)Tag)) ? 
                        contentItemVm.HiddenPropertyEntries.Single(p => p.PropertyName == string.Format("ControlProperty:{0}", (string)Tag)) : 
                        contentItemVm.PropertyEntries.Single(p => p.PropertyName == string.Format("ControlProperty:{0}", (string)Tag));
                    var binding = new Binding("PropertyValue.Value");
                    binding.BindsDirectlyToSource = true;
                    binding.Mode = BindingMode.TwoWay;
                    binding.Source = propertyEntry;
                    // The converter turns the stored property value into Visibility, so the box
                    // shows or hides with that value instead of editing it.
                    binding.Converter = new CustomFormatVisibilityConverter();
                    SetBinding(VisibilityProperty, binding);
                }
            };
	    }

	}
}
