/*
 * Provides a static Init method whose body is empty, so calling it does nothing.
 */
using Windows.UI.Xaml.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.UWP;
using XD=Xamarin.Forms;

namespace C1.Xamarin.Forms.Core.Platform.UWP
{
  public class C1CoreRenderer
  {
    public static void Init()
    {
    }
  }
}
