// A plain stand-in for namespaces of the device platform (Mono.Android) that the Xamarin.Android parts import without
// calling into them: one empty type each, so that their using directives resolve.
namespace Android.OS
{
    public enum BuildVersionCodes { Kitkat = 19, Lollipop = 21, M = 23, N = 24, P = 28 }
    /// <summary>The stand-in reports API level 28.</summary>
    public sealed class Build { public static class VERSION { public static BuildVersionCodes SdkInt => BuildVersionCodes.P; } }
}
namespace Android.Appwidget { public sealed class AppWidgetManager { } }
namespace Android.Media { public sealed class AudioManager { } }
namespace Android.Webkit { public sealed class WebView { } }
namespace Android.Icu.Text { public sealed class DecimalFormat { } }
namespace Android.Hardware.Display { public sealed class DisplayManager { } }
namespace Java.Lang.Annotation { public interface IAnnotation { } }
namespace Android.Graphics.Drawables.Shapes { public abstract class Shape { } }
namespace Android.OS { public interface IBinder { } }
namespace Android.Transitions { public sealed class Transition { } }
namespace Java.IO { public interface ISerializable { } }
namespace Android.Runtime { public interface IJavaObject : System.IDisposable { System.IntPtr Handle { get; } } }
namespace Android.Content.Res { public enum Orientation { Undefined = 0, Portrait = 1, Landscape = 2 } }
