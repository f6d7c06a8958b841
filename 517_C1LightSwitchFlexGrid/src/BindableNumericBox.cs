using System;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using Microsoft.LightSwitch;
using Microsoft.LightSwitch.Designers.PropertyPages;
using Microsoft.LightSwitch.RuntimeEdit.PropertyPages.Internal;
using Microsoft.LightSwitch.RuntimeEdit.DesignerModels.Internal;

namespace C1.LightSwitch.FlexGrid
{
    /// <summary>
    /// Numeric box used when designing FlexGrid trough XAML. It binds the content to the 
    /// PropertyEntry with a specific name in the XAML data.
    /// </summary>
    public class BindableNumericBox : C1.WPF.C1NumericBox
    {
		/// <summary>
		/// Initializes a new instance of BindableNumericBox.
		/// </summary>
        public  BindableNumericBox()
	    {
            // Bind the numeric box value to the actual PropertyEntry
            Loaded += (sender, e) =>
            {
                IPropertyEntry entry = DataContext as IPropertyEntry;
                if (entry != null && Tag != null)
                {
                    // This cast throws if the entry's value is not a control-specific property
                    // value, so only use the box on such entries.
                    var value = (IContentItemControlSpecificPropertyValue)entry.PropertyValue;
                    IContentItemDesignerViewModel contentItemVm = value.ContentItem;
                    // A name found among hidden entries is taken from there; otherwise exactly one
                    // visible entry must carry it or Single throws.
                    IPropertyEntry propertyEntry = contentItemVm.HiddenPropertyEntries
                        .Any(p => p.PropertyName == string.Format("ControlProperty:{0}", (string)Tag)) ?
                        contentItemVm.HiddenPropertyEntries.Single(p => p.PropertyName == string.Format("ControlProperty:{0}", (string)Tag)) :
                        contentItemVm.PropertyEntries.Single(p => p.PropertyName == string.Format("ControlProperty:{0}", (string)Tag));
                    var binding = new Binding("PropertyValue.Value");
                    binding.BindsDirectlyToSource = true;
                    binding.Mode = BindingMode.TwoWay;
                    binding.Source = propertyEntry;
                    // NaN is shown when the path cannot be resolved, so an unresolved value leaves
                    // the box blank rather than at zero.
                    binding.FallbackValue = double.NaN;
                    SetBinding(C1.WPF.C1NumericBox.ValueProperty, binding);
                }
            };
	    }
	}
}
