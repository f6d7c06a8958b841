using C1.Xaml.RichTextBox.Documents;
using Windows.UI.Text;
using Windows.UI.Xaml.Media;
#region ## 8451 - C1ForegroundColorPickerMenu-Cs
#endregion
