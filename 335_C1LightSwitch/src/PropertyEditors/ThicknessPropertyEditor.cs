/*
 * Supplies a Properties window editor for string properties that shows a caption above a
 * ThicknessEditControl. The provider is found through its MEF export and creates one editor per
 * property entry. The editor keeps that entry, and when asked for its template it fills a XAML
 * string with the entry's display name and the design assembly's short name, then parses it.
 */
using System.Windows;
using System.Windows.Data;
using Microsoft.LightSwitch.Designers.PropertyPages;
using Microsoft.LightSwitch.RuntimeEdit;
using System.Windows.Markup;
using System.Windows.Controls;

namespace C1.LightSwitch.PropertyEditors
{
    // the glue class that parents the content control (below) in
    //  the Properties window
    [PropertyValueEditorType("System.String")]
    [System.ComponentModel.Composition.Export(typeof(IPropertyValueEditorProvider))]
    [PropertyValueEditorName("C1.LightSwitch.PropertyEditors:@ThicknessPropertyEditor")]
    class ThicknessEditorProvider : IPropertyValueEditorProvider
    {
        public IPropertyValueEditor GetEditor(IPropertyEntry entry)
        {
            return new ThicknessPropertyEditor(entry);
        }
    }

    class ThicknessPropertyEditor : IPropertyValueEditor
    {
        /// <summary>
        /// Doubled braces survive string.Format as single braces, so the markup gets real {Binding
        /// ...} expressions. StringValue is bound two-way to PropertyValue.Value, so edits in the
        /// control flow back as a string.
        /// </summary>
        const string s_DataTemplate = "<DataTemplate " +
        "xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\" " +
        "xmlns:x=\"http://schemas.microsoft.com/winfx/2006/xaml\" " +
        "xmlns:local=\"clr-namespace:C1.LightSwitch.PropertyEditors;assembly={2}\">" +
        "<StackPanel>" +
        "  <TextBlock \n" +
        "       Text=\"{0}\" \n" +
        "       ToolTipService.ToolTip=\"{{Binding Description, Mode=OneWay}}\"" +
        "       Margin=\"0,0,0,2\"/>" +
        "  <local:ThicknessEditControl \n" +
        "      x:Name=\"EditControl\" \n" +
        "      StringValue=\"{{Binding PropertyValue.Value, Mode=TwoWay}}\"" +
        "      ToolTipService.ToolTip=\"{{Binding Description, Mode=OneWay}}\"" +
        "       >" +
        "  </local:ThicknessEditControl>" +
        "</StackPanel>" +
        "</DataTemplate>";

        IPropertyEntry _entry;
        public ThicknessPropertyEditor(IPropertyEntry entry)
        {
            _entry = entry;
        }

        public object Context
        {
            get { return null; }
        }
        #region IPropertyValueEditor Members

        public DataTemplate GetEditorTemplate(IPropertyEntry entry)
        {
            // FullName has the form "Name, Version=..., Culture=..., PublicKeyToken=...". The text
            // before the first comma is the simple name that the clr-namespace mapping needs, and
            // with no comma the full string is used as it is.
            var asmName = GetType().Assembly.FullName;
            var commaPos = asmName.IndexOf(',');
            if (commaPos > 0)
            {
                asmName = asmName.Substring(0, commaPos);
            }

            // Uses the stored _entry rather than the entry argument, and appends a colon to the
            // display name to form the caption.
            var t = string.Format(
            s_DataTemplate,
            _entry.DisplayName + ":",
            _entry.Description,
            asmName);
            return (DataTemplate)XamlReader.Load(t);
        }

        #endregion
    }
}
