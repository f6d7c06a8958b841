// The watcher of a combo box's header text. No Android part declares it: written from its callers (C1ComboBox, which
// creates one for the header that takes the typed text and hands it each text change): a change is handed to the
// combo box's completion (HandleTextChanged) with the header's whole text.
using Android.Text;
using Android.Widget;

namespace C1.Android.Input
{
    internal class ComboBoxTextWatcher : Java.Lang.Object, ITextWatcher
    {
        readonly C1ComboBox _comboBox;
        readonly EditText _header;

        internal ComboBoxTextWatcher(C1ComboBox comboBox, EditText header)
        {
            _comboBox = comboBox;
            _header = header;
        }

        public void AfterTextChanged(IEditable s)
        {
        }

        public void BeforeTextChanged(Java.Lang.ICharSequence s, int start, int count, int after)
        {
        }

        public void OnTextChanged(Java.Lang.ICharSequence s, int start, int before, int count)
        {
            _comboBox.HandleTextChanged(_header, s.ToString());
        }
    }
}
