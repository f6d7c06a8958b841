using C1.Xaml.RichTextBox.Documents;
using Windows.UI.Text;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Media;
#region ## 2017622 C1ItalicMenuTool-Cs
#endregion
