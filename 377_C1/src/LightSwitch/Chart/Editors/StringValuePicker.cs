/*
 * Makes StringValuePicker available to the LightSwitch property pages. The provider, exported
 * through MEF and keyed by the editor name, returns an Editor whose GetEditorTemplate parses the
 * XAML constant into a DataTemplate containing the picker control.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Markup;
using System.ComponentModel.Composition;
using Microsoft.LightSwitch.Designers.PropertyPages.UI;
using Microsoft.LightSwitch.Designers.PropertyPages;

namespace C1.LightSwitch.Chart.Editors
{
  /// <summary>
  /// Interaction logic for StringValuePicker.xaml
  /// </summary>
  public partial class StringValuePicker : UserControl
  {
    public StringValuePicker()
    {
      // Builds the control's visual tree from its XAML; this must run before the control is
      // displayed.
      this.InitializeComponent();
    }
  }

  [Export(typeof(IPropertyValueEditorProvider))]
  [PropertyValueEditorType("System.String")]
  [PropertyValueEditorName("C1.LightSwitch.Chart:StringValuePicker")]
  public class StringValuePickerEditorProvider : IPropertyValueEditorProvider
  {
    private const string ControlTemplate = @"<DataTemplate xmlns=""http://schemas.microsoft.com/winfx/2006/xaml/presentation"" 
        xmlns:x=""http://schemas.microsoft.com/winfx/2006/xaml"" 
        xmlns:editors=""clr-namespace:C1.LightSwitch.Chart.Editors;assembly=C1.LightSwitch.Chart.Design"">   
              <editors:StringValuePicker/>
        </DataTemplate>";

    /// <summary>
    /// A new Editor is created for each request; nothing is cached between calls.
    /// </summary>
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
