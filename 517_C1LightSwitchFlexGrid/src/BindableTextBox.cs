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
    public class BindableTextBox : TextBox
    {
		/// <summary>
		/// Initializes a new instance of BindableTextBox.
		/// </summary>
        public  BindableTextBox()
	    {
			// Bind the TextBox value to the actual PropertyEntry
            Loaded += (sender, e) =>
            {
                IPropertyEntry entry = DataContext as IPropertyEntry;
                if (entry != null && Tag != null)
                {
                    // The cast throws for any entry whose value is not control-specific, so only
                    // use the box on such entries.
                    var value = (IContentItemControlSpecificPropertyValue)entry.PropertyValue;
                    IContentItemDesignerViewModel contentItemVm = value.ContentItem;
                    // The hidden list is checked first. Single throws on zero or duplicate
                    // matches, so the Tag must name exactly one "ControlProperty:" entry.
                    IPropertyEntry propertyEntry = contentItemVm.HiddenPropertyEntries
                        .Any(p => p.PropertyName == string.Format("ControlProperty:{0}", (string)Tag)) ? 
                        contentItemVm.HiddenPropertyEntries.Single(p => p.PropertyName == string.Format("ControlProperty:{0}", (string)Tag)) : 
                        contentItemVm.PropertyEntries.Single(p => p.PropertyName == string.Format("ControlProperty:{0}", (string)Tag));
                    var binding = new Binding("PropertyValue.Value");
                    binding.BindsDirectlyToSource = true;
                    binding.Mode = BindingMode.TwoWay;
                    binding.Source = propertyEntry;
                    // The binding is two-way, so typed text is written straight back to the
                    // property value.
                    SetBinding(TextProperty, binding);
                }
            };
	    }
	}
}
