// A plain stand-in for the Xamarin.Forms UWP renderers of Entry and Picker: each shows its element in its native
// control, a FormsTextBox (a TextBox) or a FormsComboBox (a ComboBox), and is registered for its view as the platform
// registers it. Called members only (the grid's cell factory, 204, pads the text box and takes off its border, and
// opens the picker's combo box without its header).
using Windows.UI.Xaml.Controls;
using Xamarin.Forms;

[assembly: ExportRenderer(typeof(Entry), typeof(Xamarin.Forms.Platform.UWP.EntryRenderer))]
[assembly: ExportRenderer(typeof(Picker), typeof(Xamarin.Forms.Platform.UWP.PickerRenderer))]

namespace Xamarin.Forms.Platform.UWP
{
    public class FormsTextBox : TextBox
    {
    }

    public class FormsComboBox : ComboBox
    {
    }

    public class EntryRenderer : ViewRenderer<Entry, FormsTextBox>
    {
        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement != null && Control == null)
                SetNativeControl(new FormsTextBox());
            if (e.NewElement != null)
                Control.Text = e.NewElement.Text ?? "";
        }
    }

    public class PickerRenderer : ViewRenderer<Picker, FormsComboBox>
    {
        protected override void OnElementChanged(ElementChangedEventArgs<Picker> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement != null && Control == null)
                SetNativeControl(new FormsComboBox());
            if (e.NewElement != null)
            {
                Control.Items.Clear();
                foreach (var item in e.NewElement.Items)
                    Control.Items.Add(item);
                Control.SelectedIndex = e.NewElement.SelectedIndex;
            }
        }
    }
}
