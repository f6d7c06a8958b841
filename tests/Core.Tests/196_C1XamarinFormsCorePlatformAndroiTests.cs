using System.Linq;
using Android.App;
using Android.Graphics;
using Android.Views;
using C1.Xamarin.Forms.Core.Platform.Android;
using Xunit;
using NCheckBox = C1.Android.Core.C1CheckBox;
using XCheckBox = C1.Xamarin.Forms.Core.C1CheckBox;
using XPathIcon = C1.Xamarin.Forms.Core.C1PathIcon;
using XToggleButton = C1.Xamarin.Forms.Core.C1ToggleButton;
using NToggleButton = C1.Android.Core.C1ToggleButton;

namespace Core.Tests
{
    public class C1XamarinFormsCorePlatformAndroidTests
    {
        readonly Activity activity = new Activity();

        public C1XamarinFormsCorePlatformAndroidTests()
        {
            Application.Context = activity;
            XamarinFormsPlatform.PlatformServices.Init();
            // the renderers take the application's name for the licence
            if (Xamarin.Forms.Application.Current == null)
                Xamarin.Forms.Application.Current = new Xamarin.Forms.Application();
        }

        [Fact]
        public void TheCheckBoxRendererKeepsTheFormsAndTheAndroidCheckBoxInStep()
        {
            var check = new XCheckBox { IsChecked = false, IsReadOnly = true, Color = Xamarin.Forms.Color.Red };
            var renderer = (C1CheckBoxRenderer)Xamarin.Forms.Platform.Android.Platform.CreateRendererWithContext(check, activity);
            var native = (NCheckBox)renderer.Control;
            int raised = 0;
            check.Checked += (s, e) => raised++;

            Assert.False(native.Checked);
            Assert.Equal(new Color(255, 0, 0), native.Color);
            // read-only: a tap does nothing
            native.DispatchTouchEvent(new MotionEvent(MotionEventActions.Up, 5, 5));
            Assert.False(native.Checked);

            check.IsReadOnly = false;
            native.DispatchTouchEvent(new MotionEvent(MotionEventActions.Up, 5, 5));
            Assert.True(check.IsChecked);
            Assert.Equal(1, raised);

            check.IsChecked = false;
            Assert.False(native.Checked);
            check.IsEnabled = false;
            Assert.False(native.Enabled);
        }

        [Fact]
        public void ThePathIconRendererDrawsTheFormsIconsPathAndFollowsItsChanges()
        {
            var icon = new XPathIcon { Data = "M0,0 L10,0 10,10 z", Color = Xamarin.Forms.Color.Blue, WidthRequest = 20, HeightRequest = 20 };
            var renderer = (C1PathIconRender)Xamarin.Forms.Platform.Android.Platform.CreateRendererWithContext(icon, activity);
            var native = renderer.Control;
            native.Measure(0, 0);
            Assert.Equal((int)(20 * activity.Resources.DisplayMetrics.Density), native.MeasuredWidth);

            icon.Data = "M0,0 L10,10";
            native.Layout(0, 0, 20, 20);
            var canvas = new Canvas();
            native.Draw(canvas);

            var path = canvas.Calls.Single(c => c.Method == "DrawPath");
            Assert.Equal("M 0 0 L 10 10", path.Text);
            Assert.Equal(new Color(0, 0, 255), path.Color);
        }

        [Fact]
        public void TheToggleButtonRendererShowsTheStatesTextAndATapChecksTheFormsButton()
        {
            var toggle = new XToggleButton { IsChecked = false, CheckedText = "On", UncheckedText = "Off", Color = Xamarin.Forms.Color.Green };
            var renderer = (C1ToggleButtonRenderer)Xamarin.Forms.Platform.Android.Platform.CreateRendererWithContext(toggle, activity);
            var native = (NToggleButton)renderer.Control;

            Assert.False(native.IsChecked);
            var label = (Android.Widget.TextView)native.GetChildAt(0);
            Assert.Equal("Off", label.Text);
            Assert.Equal(new Color(0, 128, 0), label.CurrentTextColor);

            native.DispatchTouchEvent(new MotionEvent(MotionEventActions.Up, 5, 5));
            Assert.True(toggle.IsChecked);
            Assert.Equal("On", ((Android.Widget.TextView)native.GetChildAt(0)).Text);

            toggle.IsChecked = false;
            Assert.False(native.IsChecked);
        }

        [Fact]
        public void TheGridKeyConversionNamesAndroidKeysAndKeepsTheEvent()
        {
            var typed = new KeyEvent(KeyEventActions.Down, Keycode.A) { UnicodeChar = 'a' };
            var key = XFlexGrid.FromNative(new View.KeyEventArgs(false, Keycode.A, typed));
            Assert.Equal("A", key.Key);
            Assert.Equal('a', key.Char);
            Assert.NotNull(key.OriginalEvent);

            Assert.Equal("Left", XFlexGrid.FromNative(new View.KeyEventArgs(false, Keycode.DpadLeft, new KeyEvent(KeyEventActions.Down, Keycode.DpadLeft))).Key);
            Assert.Equal("End", XFlexGrid.FromNative(new View.KeyEventArgs(false, Keycode.MoveEnd, new KeyEvent(KeyEventActions.Down, Keycode.MoveEnd))).Key);
            Assert.Equal("Delete", XFlexGrid.FromNative(new View.KeyEventArgs(false, Keycode.Del, new KeyEvent(KeyEventActions.Down, Keycode.Del))).Key);
            // a key the grid does not handle has no name
            Assert.Null(XFlexGrid.FromNative(new View.KeyEventArgs(false, Keycode.Space, new KeyEvent(KeyEventActions.Down, Keycode.Space))).Key);
        }
    }
}
