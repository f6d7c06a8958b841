// A plain stand-in for the Xamarin.Forms Android renderers of the text and picker views (Entry, Picker, DatePicker,
// TimePicker): each shows its element in an Android EditText, its native control, and is registered for its view as
// the platform registers it (the picker's, the AppCompat one). Called members only (the grid's cell factory pads their
// controls).
using Android.Content;
using Android.Widget;
using Xamarin.Forms;

[assembly: ExportRenderer(typeof(Entry), typeof(Xamarin.Forms.Platform.Android.EntryRenderer))]
[assembly: ExportRenderer(typeof(DatePicker), typeof(Xamarin.Forms.Platform.Android.DatePickerRenderer))]
[assembly: ExportRenderer(typeof(TimePicker), typeof(Xamarin.Forms.Platform.Android.TimePickerRenderer))]
[assembly: ExportRenderer(typeof(Picker), typeof(Xamarin.Forms.Platform.Android.AppCompat.PickerRenderer))]

namespace Xamarin.Forms.Platform.Android
{
    public class EntryRenderer : ViewRenderer<Entry, EditText>
    {
        public EntryRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement != null && Control == null)
                SetNativeControl(new EditText(Context));
            if (e.NewElement != null)
                Control.Text = e.NewElement.Text;
        }
    }

    public class DatePickerRenderer : ViewRenderer<DatePicker, EditText>
    {
        public DatePickerRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<DatePicker> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement != null && Control == null)
                SetNativeControl(new EditText(Context));
            if (e.NewElement != null)
                Control.Text = e.NewElement.Date.ToString(e.NewElement.Format);
        }
    }

    public class TimePickerRenderer : ViewRenderer<TimePicker, EditText>
    {
        public TimePickerRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<TimePicker> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement != null && Control == null)
                SetNativeControl(new EditText(Context));
            if (e.NewElement != null)
                Control.Text = System.DateTime.Today.Add(e.NewElement.Time).ToString(e.NewElement.Format);
        }
    }
}

namespace Xamarin.Forms.Platform.Android.AppCompat
{
    public class PickerRenderer : ViewRenderer<Picker, EditText>
    {
        public PickerRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Picker> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement != null && Control == null)
                SetNativeControl(new EditText(Context));
            if (e.NewElement != null)
                Control.Text = e.NewElement.SelectedItem?.ToString();
        }
    }
}
