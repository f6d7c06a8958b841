using C1.Xamarin.Forms.Core.Platform.iOS;
using UIKit;
using Xunit;
using XForms = Xamarin.Forms;

namespace Core.Tests
{
    public class C1XamarinFormsCorePlatformiOSTests
    {
        public C1XamarinFormsCorePlatformiOSTests()
        {
            XamarinFormsPlatform.PlatformServices.Init();
            // the renderers take the application's name for the licence
            if (XForms.Application.Current == null)
                XForms.Application.Current = new XForms.Application();
        }

        [Fact]
        public void TheToggleRendererKeepsTheFormsAndIOSTogglesInStep()
        {
            var toggle = new C1.Xamarin.Forms.Core.C1ToggleButton { CheckedText = "On", UncheckedText = "Off", IsChecked = false };
            var renderer = (C1ToggleButtonRenderer)XForms.Platform.iOS.Platform.CreateRenderer(toggle);
            var native = renderer.Control;

            Assert.Same(native, Assert.Single(renderer.Subviews));
            Assert.Equal("On", native.CheckedText);
            Assert.Equal("Off", native.UncheckedText);
            Assert.False(native.IsChecked);
            // the Forms toggle drives the device's, and a tap on the device's is written back (two-way)
            toggle.IsChecked = true;
            Assert.True(native.IsChecked);
            native.IsChecked = false;
            Assert.False(toggle.IsChecked);
            // texts flow one way
            toggle.CheckedText = "Yes";
            Assert.Equal("Yes", native.CheckedText);
        }

        [Fact]
        public void TheCheckBoxRendererKeepsTheCheckBoxesInStepAndAReadOnlyOrDisabledBoxTakesNoTaps()
        {
            var box = new C1.Xamarin.Forms.Core.C1CheckBox { IsChecked = false };
            var renderer = (C1CheckBoxRenderer)XForms.Platform.iOS.Platform.CreateRenderer(box);
            var native = renderer.Control;

            Assert.False(native.IsChecked);
            box.IsChecked = true;
            Assert.True(native.IsChecked);
            // a tap on the device's box is written back (two-way)
            native.IsChecked = false;
            Assert.False(box.IsChecked);

            Assert.True(native.UserInteractionEnabled);
            box.IsReadOnly = true;
            Assert.True(native.IsReadOnly);
            Assert.False(native.UserInteractionEnabled);
            box.IsReadOnly = false;
            box.IsEnabled = false;
            Assert.False(native.IsEnabled);
            Assert.False(native.UserInteractionEnabled);
            box.IsEnabled = true;
            Assert.True(native.UserInteractionEnabled);
        }

        [Fact]
        public void ALabelBecomesANativeLabelWithItsTextAndOtherViewsTheirRenderers()
        {
            var label = new XForms.Label { Text = "Total", TextColor = XForms.Color.Red };
            var native = Assert.IsType<C1.iOS.Core.C1Label>(label.ToNative());
            Assert.Equal("Total", native.Text);

            // a view with a registered renderer is rendered once and the renderer kept for the next call
            var toggle = new C1.Xamarin.Forms.Core.C1ToggleButton();
            var view = Assert.IsType<C1ToggleButtonRenderer>(toggle.ToNative());
            Assert.False(view.Hidden);
            Assert.Same(view, toggle.ToNative());
        }

        [Fact]
        public void ColoursAndThicknessesConvertAndDefaultGivesTheFallback()
        {
            var fallback = UIColor.Gray;
            Assert.Same(fallback, XForms.Color.Default.ToNative(fallback));
            Assert.Null(XForms.Color.Default.ToNative());
            // components are truncated to bytes and read back
            var back = XForms.Color.FromRgba(1.0, 0.0, 0.0, 1.0).ToNative().FromNative();
            Assert.Equal(XForms.Color.FromRgba(1.0, 0.0, 0.0, 1.0), back);
            // Thickness is left, top, right, bottom; the insets keep each side
            var insets = new XForms.Thickness(1, 2, 3, 4).ToNative();
            Assert.Equal(new XForms.Thickness(1, 2, 3, 4), insets.FromNative());
        }
    }
}
