/*
 * A toggle tool that switches the editor between draft and print view. The base toggle class reads
 * the current state through GetValue and writes the new one through SetValue. Checked means Draft
 * and unchecked means Print.
 */
using System.Windows;
using System.Windows.Controls;
using C1.WPF.RichTextBox.Documents;
using C1.WPF.RichTextBox.Ribbon.Resources;

namespace C1.WPF.RichTextBox.Ribbon
{
    public class C1DraftViewTool : RichTextBoxToggleButtonTool<TextViewMode?>
    {
        public C1DraftViewTool()
        {
            DefaultStyleKey = typeof(C1DraftViewTool);
            UpdateLabel();
        }
        public override void UpdateLabel()
        {
            Label = Ribbon.Resources.Resources.View_Draft;
            Description = Ribbon.Resources.Resources.View_Draft;
        }
        protected override void SetValue(C1TextRange range, TextViewMode? value)
        {
            RichTextBox.ViewMode = value.Value;
            // Every switch resets the page view mode to Default, so any FitWidth, OnePage or
            // TwoPagesPerRow mode set by the page-layout tools is dropped.
            RichTextBox.PageViewMode = PageViewMode.Default;
        }

        protected override TextViewMode? GetValue(C1TextRange range)
        {
            return RichTextBox.ViewMode;
        }

        protected override TextViewMode? CheckedValue
        {
            get { return TextViewMode.Draft; }
        }

        protected override TextViewMode? UnCheckedValue
        {
            get { return TextViewMode.Print; }
        }
    }
}
