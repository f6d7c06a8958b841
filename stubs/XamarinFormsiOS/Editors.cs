// A plain stand-in for the Xamarin.Forms iOS renderer of Entry: it shows its element in a UITextField, its native
// control, and is registered for Entry as the platform registers it. Called members only (the grid's cell factory,
// 203, takes off the field's border and pads it).
using UIKit;
using Xamarin.Forms;

[assembly: ExportRenderer(typeof(Entry), typeof(Xamarin.Forms.Platform.iOS.EntryRenderer))]

namespace Xamarin.Forms.Platform.iOS
{
    public class EntryRenderer : ViewRenderer<Entry, UITextField>
    {
        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement != null && Control == null)
                SetNativeControl(new UITextField());
            if (e.NewElement != null)
                Control.Text = e.NewElement.Text;
        }
    }
}
