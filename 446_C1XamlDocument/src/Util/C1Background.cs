using Windows.UI;

namespace C1.Xaml.Document.Util
{
}
