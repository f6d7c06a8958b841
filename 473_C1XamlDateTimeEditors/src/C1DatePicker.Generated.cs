// The date picker's generated half (its constructor), which stands in no part: the picker's handlers that nothing else
// subscribes (the pointer and focus handlers that keep IsPointerOver and IsFocused, and InitializeCalendar, which makes
// the drop-down's C1Calendar before the template is applied) are wired here, as 392's text boxes wire theirs. The
// picker has no licence check of its own; the calendar it makes runs C1Calendar's.
#if WINDOWS_UWP
namespace C1.Xaml.DateTimeEditors
#else
namespace C1.WPF.DateTimeEditors
#endif
{
    public partial class C1DatePicker
    {
        public C1DatePicker()
        {
            DefaultStyleKey = typeof(C1DatePicker);
            InitializeCalendar();
#if WINDOWS_UWP
            PointerEntered += C1Control_PointerEntered;
            PointerExited += C1Control_PointerExited;
#else
            MouseEnter += C1Control_PointerEntered;
            MouseLeave += C1Control_PointerExited;
#endif
            GotFocus += C1Control_GotFocus;
            LostFocus += C1Control_LostFocus;
        }
    }
}
