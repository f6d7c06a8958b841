using System;
using C1.Xamarin.Forms.Core.Platform.iOS;
using Xamarin.Forms.Platform.iOS;
using XCheckBox = C1.Xamarin.Forms.Core.C1CheckBox;
using XToggleButton = C1.Xamarin.Forms.Core.C1ToggleButton;

namespace Examples
{
    /// <summary>
    /// The Xamarin.Forms core's iOS renderers over the stand-ins: a Forms toggle button and check box rendered as the
    /// iOS core's, each kept in step both ways; a read-only Forms check box takes no taps on the device.
    /// </summary>
    public static class XamarinFormsCoreiOS
    {
        public static void Run(string[] args)
        {
            XamarinFormsPlatform.PlatformServices.Init();
            Xamarin.Forms.Application.Current = new Xamarin.Forms.Application();

            var toggle = new XToggleButton { CheckedText = "On", UncheckedText = "Off", IsChecked = false };
            var toggleRenderer = (C1ToggleButtonRenderer)Platform.CreateRenderer(toggle);
            var nativeToggle = toggleRenderer.Control;
            Console.WriteLine($"native toggle: checked {nativeToggle.IsChecked}, texts \"{nativeToggle.CheckedText}\"/\"{nativeToggle.UncheckedText}\"");
            toggle.IsChecked = true;
            Console.WriteLine($"Forms checked -> native checked {nativeToggle.IsChecked}");
            nativeToggle.IsChecked = false;
            Console.WriteLine($"unchecked on the device -> Forms checked {toggle.IsChecked}");

            var box = new XCheckBox { IsChecked = true };
            var boxRenderer = (C1CheckBoxRenderer)Platform.CreateRenderer(box);
            var nativeBox = boxRenderer.Control;
            Console.WriteLine($"native check box: checked {nativeBox.IsChecked}, takes taps {nativeBox.UserInteractionEnabled}");
            box.IsReadOnly = true;
            Console.WriteLine($"Forms read-only -> native read-only {nativeBox.IsReadOnly}, takes taps {nativeBox.UserInteractionEnabled}");
        }
    }
}
