/*
 * Pairs a XAML-backed user control with a MEF-exported provider that the LightSwitch designer
 * finds for string properties carrying this picker's editor name. GetEditor hands back a fresh
 * Editor, whose template is parsed from the XAML string below, so the designer creates a
 * ChartTypeForSeriesPicker wherever that template is applied.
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
  /// Interaction logic for ChartTypeForSeriesPicker.xaml
  /// </summary>
  public partial class ChartTypeForSeriesPicker : UserControl
  {
    public ChartTypeForSeriesPicker()
    {
      // Loads the control's paired XAML markup; without this call the control has no visual
      // content.
      this.InitializeComponent();
    }
  }

  [Export(typeof(IPropertyValueEditorProvider))]
  [PropertyValueEditorType("System.String")]
  [PropertyValueEditorName("C1.LightSwitch.Chart:ChartTypeForSeriesPicker")]
  public class ChartTypeForSeriesPickerEditorProvider : IPropertyValueEditorProvider
  {
    private const string ControlTemplate = @"<DataTemplate xmlns=""http://schemas.microsoft.com/winfx/2006/xaml/presentation"" 
        xmlns:x=""http://schemas.microsoft.com/winfx/2006/xaml"" 
        xmlns:editors=""clr-namespace:C1.LightSwitch.Chart.Editors;assembly=C1.LightSwitch.Chart.Design"">   
              <editors:ChartTypeForSeriesPicker/>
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
        // Parses the string again on every call; the cast yields null if the root element is not a
        // DataTemplate.
        return XamlReader.Parse(ControlTemplate) as DataTemplate;
      }
    }
  }
}
