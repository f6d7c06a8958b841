/*
 * Supplies the LegendPositionPicker control to the LightSwitch property pages as the editor for
 * string properties named by the attributes below. Control flows from the exported provider to a
 * new Editor, then to a DataTemplate parsed from XAML that hosts the picker. No state is shared
 * between calls.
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
  /// Interaction logic for LegendPositionPicker.xaml
  /// </summary>
  public partial class LegendPositionPicker : UserControl
  {
    public LegendPositionPicker()
    {
      this.InitializeComponent();
    }
  }

  [Export(typeof(IPropertyValueEditorProvider))]
  [PropertyValueEditorType("System.String")]
  [PropertyValueEditorName("C1.LightSwitch.Chart:LegendPositionPicker")]
  public class LegendPositionPickerEditorProvider : IPropertyValueEditorProvider
  {
    private const string ControlTemplate = @"<DataTemplate xmlns=""http://schemas.microsoft.com/winfx/2006/xaml/presentation"" 
        xmlns:x=""http://schemas.microsoft.com/winfx/2006/xaml"" 
        xmlns:editors=""clr-namespace:C1.LightSwitch.Chart.Editors;assembly=C1.LightSwitch.Chart.Design"">   
              <editors:LegendPositionPicker/>
        </DataTemplate>";

    /// <summary>
    /// Ignores the entry and returns a new, stateless Editor on each call.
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
          // Supplies no context object, so the editor contributes only its template.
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
