/*
 * A toggle tool that mirrors the draft tool: checked means Print view and unchecked means Draft.
 * Each switch first installs a pages panel template with no Columns value. That replaces any one-
 * or two-column template left by the page-layout tools. Each switch also resets the page view mode
 * to Default.
 */
using System.Windows;
using System.Windows.Controls;
using C1.WPF.RichTextBox.Documents;
using C1.WPF.RichTextBox.Ribbon.Resources;

namespace C1.WPF.RichTextBox.Ribbon
{
    public class C1PrintViewTool : RichTextBoxToggleButtonTool<TextViewMode?>
    {
        public C1PrintViewTool()
        {
            DefaultStyleKey = typeof(C1PrintViewTool);
            UpdateLabel();
        }
        public override void UpdateLabel()
        {
            Label = Ribbon.Resources.Resources.View_PrintLayout;
            Description = Ribbon.Resources.Resources.View_PrintLayout;
        }
        private const string _template =
            @"<ItemsPanelTemplate xmlns=""http://schemas.microsoft.com/winfx/2006/xaml/presentation"" 
                xmlns:x=""http://schemas.microsoft.com/winfx/2006/xaml""
                xmlns:c1=""http://schemas.veltenor.com/winfx/2006/xaml"">
                <c1:C1PagesPanel /></ItemsPanelTemplate>";

        protected override void SetValue(C1TextRange range, TextViewMode? value)
        {
            // The template is assigned before ViewMode changes, and it is assigned even when the
            // new value is Draft.
            RichTextBox.PrintPanelTemplate = C1.WPF.Core.XamlReaderEx.Parse<ItemsPanelTemplate>(_template);
            RichTextBox.ViewMode = value.Value;
            RichTextBox.PageViewMode = PageViewMode.Default;
        }

        protected override TextViewMode? GetValue(C1TextRange range)
        {
            return RichTextBox.ViewMode;
        }

        protected override TextViewMode? CheckedValue
        {
            get { return TextViewMode.Print; }
        }

        protected override TextViewMode? UnCheckedValue
        {
            get { return TextViewMode.Draft; }
        }
    }
}
