// A plain stand-in for the Xamarin.Forms iOS renderer of Entry: it shows its element in a UITextField, its native
// control. Called members only (the grid's cell factory, 203, takes off the field's border and pads it).
using UIKit;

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
