/*
 * Supplies a design-time property editor whose inline template is the "ZoomEditor" DataTemplate
 * from the assembly's design resource dictionary.
 */
using System.Windows;
using System.Reflection;
using Microsoft.Windows.Design.PropertyEditing;

namespace C1.Design
{
    public class ZoomEditor : PropertyValueEditor
    {
        public ZoomEditor()
        {
            InlineEditorTemplate = DesignResources.GetResources(Assembly.GetExecutingAssembly(), ";component/PropertyEditors/DesignResources.xaml")["ZoomEditor"] as DataTemplate;
        }
    }
}
