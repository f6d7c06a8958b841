/*
 * Defines the DoubleValuePicker control and the provider through which the LightSwitch property
 * pages obtain it. The exported provider is matched by the string type and the editor name in its
 * attributes. GetEditor creates a new Editor each time, and that Editor returns a DataTemplate
 * built from the embedded XAML, whose only content is a DoubleValuePicker.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.ComponentModel.Composition;
using Microsoft.LightSwitch.Designers.PropertyPages.UI;
using Microsoft.LightSwitch.Designers.PropertyPages;
using System.Windows.Markup;


namespace C1.LightSwitch.Chart.Editors
{
  /// <summary>
  /// Interaction logic for DoubleValuePicker.xaml
  /// </summary>
  public partial class DoubleValuePicker : UserControl
  {
    public DoubleValuePicker()
    {
      this.InitializeComponent();
    }
  }
  [Export(typeof(IPropertyValueEditorProvider))]
  [PropertyValueEditorType("System.String")]
  [PropertyValueEditorName("C1.LightSwitch.Chart:DoubleValuePicker")]
  public class DoubleValuePickerEditorProvider : IPropertyValueEditorProvider
  {
    /// <summary>
    /// The editors prefix maps to the Design assembly, so the control must be compiled there for
    /// the parse to resolve it.
    /// </summary>
    private const string ControlTemplate = @"<DataTemplate xmlns=""http://schemas.microsoft.com/winfx/2006/xaml/presentation"" 
      xmlns:x=""http://schemas.microsoft.com/winfx/2006/xaml"" 
      xmlns:editors=""clr-namespace:C1.LightSwitch.Chart.Editors;assembly=C1.LightSwitch.Chart.Design"">   
            <editors:DoubleValuePicker/>
      </DataTemplate>";

    public IPropertyValueEditor GetEditor(IPropertyEntry entry)
    {
      return new Editor();
    }

    private class Editor : IPropertyValueEditor
    {
      public object Context
      {
        get
        {
          return null;
        }
      }

      public DataTemplate GetEditorTemplate(IPropertyEntry entry)
      {
        return XamlReader.Parse(ControlTemplate) as DataTemplate;
      }
    }
  }
}
