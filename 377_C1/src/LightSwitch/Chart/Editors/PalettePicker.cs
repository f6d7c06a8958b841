/*
 * Exposes the PalettePicker control to the LightSwitch designer. A MEF export registers the
 * provider for string properties under the PalettePicker editor name. The nested Editor turns the
 * XAML constant into a DataTemplate that instantiates the picker, and it adds no context.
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
using Microsoft.LightSwitch.Framework.Base;


namespace C1.LightSwitch.Chart.Editors
{
  /// <summary>
  /// Interaction logic for PalettePicker.xaml
  /// </summary>
  public partial class PalettePicker : UserControl
  {
    public PalettePicker()
    {
      this.InitializeComponent();
    }
  }

  [Export(typeof(IPropertyValueEditorProvider))]
  [PropertyValueEditorType("System.String")]
  [PropertyValueEditorName("C1.LightSwitch.Chart:PalettePicker")]
  public class PalettePickerEditorProvider : IPropertyValueEditorProvider
  {
    /// <summary>
    /// The element inside this template is resolved through the editors namespace mapping, so
    /// renaming or moving the control requires changing this string to match.
    /// </summary>
    private const string ControlTemplate = @"<DataTemplate xmlns=""http://schemas.microsoft.com/winfx/2006/xaml/presentation"" 
        xmlns:x=""http://schemas.microsoft.com/winfx/2006/xaml"" 
        xmlns:editors=""clr-namespace:C1.LightSwitch.Chart.Editors;assembly=C1.LightSwitch.Chart.Design"">   
              <editors:PalettePicker/>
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

      /// <summary>
      /// The entry argument is unused, so every property gets the same template.
      /// </summary>
      public DataTemplate GetEditorTemplate(IPropertyEntry entry)
      {
        return XamlReader.Parse(ControlTemplate) as DataTemplate;
      }
    }
  }
}
