/*
 * Supplies a design-time inline property editor whose template is the "ZoomEditor" DataTemplate
 * taken from this assembly's design resource dictionary.
 */
using System.Reflection;
using System.Windows;
using Microsoft.Windows.Design.PropertyEditing;

namespace C1.Design
{
  public class ZoomEditor : PropertyValueEditor
  {
    public ZoomEditor()
    {
      this.InlineEditorTemplate = DesignResources.GetResources(Assembly.GetExecutingAssembly(), ";component/PropertyEditors/DesignResources.xaml")["ZoomEditor"] as DataTemplate;
    }
  }
}
