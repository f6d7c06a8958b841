/*
 * Editor for string fields with no context, whose template is read from EditorTemplates.xaml. That
 * file is loaded into a new ResourceDictionary each time.
 */
using System;
using System.Windows;
using Microsoft.LightSwitch.Designers.PropertyPages;
using Microsoft.LightSwitch.Designers.PropertyPages.UI;

namespace C1.LightSwitch.Schedule
{
    internal class StringFieldPropertyEditor : IPropertyValueEditor
    {
        public object Context
        {
            get { return null; }
        }

        public DataTemplate GetEditorTemplate(IPropertyEntry entry)
        {
            var res = new ResourceDictionary() { Source = new Uri("C1.LightSwitch.Schedule.Design;component/EditorTemplates.xaml", UriKind.Relative) };
            // The cast throws if the resource under this key is not a DataTemplate.
            return (DataTemplate)res["StringFieldPropertyEditorTemplate"];
        }
    }
}
