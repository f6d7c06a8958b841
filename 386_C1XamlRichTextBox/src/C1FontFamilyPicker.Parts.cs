// The generated half of C1FontFamilyPicker (its template part's set-up and the list's handler), which stands in no
// part; written from the picker's callers: the font family menu tool fills FontFamilies and SelectedFont and reads
// SelectedFont when the picker completes.
using System;
using Windows.UI.Xaml.Controls;

namespace C1.Xaml.RichTextBox
{
    public partial class C1FontFamilyPicker
    {
        // The list shows the font families and, once laid out, scrolls to the preselected one.
        private void InitializeFontFamilyList()
        {
            _elementFontFamilyList.ItemsSource = FontFamilies;
            _elementFontFamilyList.Loaded += OnLoaded;
        }

        // A font picked in the list becomes the selected font, and the picker is done.
        private void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            SelectedFont = _elementFontFamilyList.SelectedItem as string;
            if (Completed != null)
                Completed(this, EventArgs.Empty);
        }
    }
}
