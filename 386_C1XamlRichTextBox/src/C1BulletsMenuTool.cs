using C1.Xaml.RichTextBox.Documents;
using Windows.Foundation;
using Windows.Foundation.Collections;
using Windows.ApplicationModel;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Navigation;
using Windows.UI.Text;

namespace C1.Xaml.RichTextBox
{
    /// <summary>
    /// A MenuTool that lets you set bullets to the text blocks in the selection.
    /// </summary>
    public class C1BulletsMenuTool : C1ListMenuTool
    {
        public C1BulletsMenuTool()
        {
            this.DefaultStyleKey = typeof(C1BulletsMenuTool);
            // Set after the style key, so this tool always starts with disc markers, whatever the
            // base constructor sets.
            MarkerStyle = TextMarkerStyle.Disc;
        }
    }
}
