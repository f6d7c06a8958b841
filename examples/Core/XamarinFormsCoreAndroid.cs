using System;
using Android.App;
using Android.Views;
using C1.Xamarin.Forms.Core.Platform.Android;
using Xamarin.Forms.Platform.Android;
using NCheckBox = C1.Android.Core.C1CheckBox;
using XCheckBox = C1.Xamarin.Forms.Core.C1CheckBox;
using XToggleButton = C1.Xamarin.Forms.Core.C1ToggleButton;

namespace Examples
{
    /// <summary>
    /// The Xamarin.Forms core's Android renderers over the stand-ins: a shared check box and toggle button rendered as
    /// the Android core's, a tap on each native view flowing back to the shared control.
    /// </summary>
    public static class XamarinFormsCoreAndroid
    {
        public static void Run(string[] args)
        {
            var activity = new Activity();
            Application.Context = activity;
            XamarinFormsPlatform.PlatformServices.Init();
            Xamarin.Forms.Application.Current = new Xamarin.Forms.Application();

            var check = new XCheckBox { IsChecked = false, Color = Xamarin.Forms.Color.Red };
            check.Checked += (s, e) => Console.WriteLine($"shared check box: {check.IsChecked}");
            var checkRenderer = (C1CheckBoxRenderer)Platform.CreateRendererWithContext(check, activity);
            var nativeCheck = (NCheckBox)checkRenderer.Control;
            Console.WriteLine($"native check box: checked {nativeCheck.Checked}, colour {nativeCheck.Color}");
            nativeCheck.DispatchTouchEvent(new MotionEvent(MotionEventActions.Up, 5, 5));

            var toggle = new XToggleButton { IsChecked = false, CheckedText = "On", UncheckedText = "Off" };
            var toggleRenderer = (C1ToggleButtonRenderer)Platform.CreateRendererWithContext(toggle, activity);
            var nativeToggle = toggleRenderer.Control;
            Console.WriteLine($"native toggle shows \"{((Android.Widget.TextView)nativeToggle.GetChildAt(0)).Text}\"");
            nativeToggle.DispatchTouchEvent(new MotionEvent(MotionEventActions.Up, 5, 5));
            Console.WriteLine($"after a tap: shared IsChecked {toggle.IsChecked}, native shows \"{((Android.Widget.TextView)nativeToggle.GetChildAt(0)).Text}\"");
        }
    }
}
