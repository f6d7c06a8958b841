/*
 * Justify toggle for the app bar: it is checked when the selection or the selected table is
 * justified. It reads and writes alignment through C1JustifyAction, and toggling it off returns
 * the text to Left.
 */
using C1.Xaml.RichTextBox.Documents;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Markup;
using Windows.UI.Xaml.Media;

namespace C1.Xaml.RichTextBox
{
    public class C1JustifyTool : C1ApplicationBarToggleButton<C1TextAlignment?>
    {
        public C1JustifyTool()
            : base()
        {
            // No Symbol value is used here; the icon is a PathIcon whose geometry is parsed at
            // construction from inline XAML path markup by XamlReader.Load.
            var geometry = (Geometry)XamlReader.Load(@"<Geometry xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation'>M1,12 L31,12 C31.552284,12 32,12.447715 32,13 L32,14 C32,14.552285 31.552284,15 31,15 L1,15 C0.44771525,15 0,14.552285 0,14 L0,13 C0,12.447715 0.44771525,12 1,12 z M1,6.0000014 L31,6.0000014 C31.552284,6.0000014 32,6.4477167 32,7.0000014 L32,8.000001 C32,8.5522861 31.552284,9.000001 31,9.000001 L1,9.000001 C0.44771525,9.000001 0,8.5522861 0,8.000001 L0,7.0000014 C0,6.4477167 0.44771525,6.0000014 1,6.0000014 z M1.0000005,0 L31,0 C31.552284,3.0673726E-07 32,0.44771555 32,1 L32,2 C32,2.552285 31.552284,3.0000002 31,3 L1.0000005,3 C0.44771573,3.0000002 4.6327278E-07,2.552285 4.7683716E-07,2 L4.7683716E-07,1 C4.6327278E-07,0.44771555 0.44771573,3.0673726E-07 1.0000005,0 z</Geometry>");
            var icon = new PathIcon();
            icon.Data = geometry;
            this.Icon = icon;
            this.Label = Silverlight.RichTextBox.Resources.C1_Silverlight_RichTextBox_Toolbar.Paragraph_Justify;
            // Makes Update and OnToggle treat a selected table as one target instead of one target
            // per edit range.
            this.IsAlignTool = true;

        }

        protected override void SetValue(C1TextRange range, C1TextAlignment? value)
        {
            C1JustifyAction.SetTextAlignment(range, value);
        }

        protected override C1TextAlignment? GetValue(C1TextRange range)
        {
            return C1JustifyAction.GetTextAlignment(range);
        }

        protected override C1TextAlignment? CheckedValue
        {
            get { return C1TextAlignment.Justify; }
        }
        protected override C1TextAlignment? UnCheckedValue
        {
            // Toggling off writes Left, so a justified paragraph becomes left aligned.
            get { return C1TextAlignment.Left; }
        }
    }
}
