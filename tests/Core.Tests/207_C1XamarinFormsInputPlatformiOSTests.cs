using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using C1.Xamarin.Forms.Input;
using C1.Xamarin.Forms.Input.Platform.iOS;
using Foundation;
using Xunit;
using N = C1.iOS.Input;
using XForms = Xamarin.Forms;

namespace Core.Tests
{
    public class C1XamarinFormsInputPlatformiOSTests
    {
        public C1XamarinFormsInputPlatformiOSTests()
        {
            XamarinFormsPlatform.PlatformServices.Init();
            // the renderers take the application's name for the licence
            if (XForms.Application.Current == null)
                XForms.Application.Current = new XForms.Application();
        }

        // fruits by name, with their codes as values
        static List<KeyValuePair<string, int>> Fruits() => new List<KeyValuePair<string, int>>
        {
            new KeyValuePair<string, int>("Apple", 10), new KeyValuePair<string, int>("Banana", 20), new KeyValuePair<string, int>("Cherry", 30),
        };

        [Fact]
        public void TheFormsComboBoxIsShownByTheIOSComboBoxAndADeviceSelectionIsWrittenBack()
        {
            var combo = new C1ComboBox { ItemsSource = Fruits(), DisplayMemberPath = "Key", SelectedValuePath = "Value", SelectedIndex = 1 };
            var renderer = (C1ComboBoxRenderer)XForms.Platform.iOS.Platform.CreateRenderer(combo);
            var native = renderer.Control;

            Assert.Equal(3, native.CollectionView.Count);
            Assert.Equal(1, native.SelectedIndex);
            Assert.Equal("Banana", native.Text);

            // the Forms selection reaches the device
            combo.SelectedIndex = 2;
            Assert.Equal(2, native.SelectedIndex);
            Assert.Equal("Cherry", native.Text);

            // a selection made on the device is written back, and the Forms event raised
            var raised = 0;
            combo.SelectedIndexChanged += (s, e) => raised++;
            native.SelectedIndex = 0;
            Assert.Equal(0, combo.SelectedIndex);
            Assert.Equal(10, combo.SelectedValue);
            Assert.Equal("Apple", combo.Text);
            Assert.True(raised > 0);
        }

        [Fact]
        public void TheDropDownFollowsTheFormsOneAndAnOpeningOnTheDeviceIsWrittenBack()
        {
            var dropDown = new C1DropDown { DropDownMode = DropDownMode.ForceBelow, IsAnimated = false, HeaderBorderWidth = 2 };
            var renderer = (C1DropDownRenderer)XForms.Platform.iOS.Platform.CreateRenderer(dropDown);
            var native = renderer.Control;

            // the Forms settings reach the device's drop-down, the mode by its declared member
            Assert.Equal(N.DropDownMode.ForceBelow, native.DropDownMode);
            Assert.False(native.IsAnimated);
            Assert.Equal(2, native.HeaderBorderWidth);

            // IsDropDownOpen is bound both ways, and the native open/close events reach the Forms control
            var changed = 0;
            dropDown.DropDownOpenChanged += (s, e) => changed++;
            native.IsDropDownOpen = true;
            Assert.True(dropDown.IsDropDownOpen);
            Assert.True(changed > 0);
            dropDown.IsDropDownOpen = false;
            Assert.False(native.IsDropDownOpen);
        }

        [Fact]
        public void TheMaskedEntryLaysAFormsValueIntoTheMaskAndTypedKeysReachTheFormsEntry()
        {
            var entry = new C1MaskedEntry { Mask = "(999) 000-0000" };
            var renderer = (C1MaskedTextFieldRenderer)XForms.Platform.iOS.Platform.CreateRenderer(entry);
            var native = renderer.Control;

            Assert.Equal("(999) 000-0000", native.Mask);
            entry.Value = "5551234567";
            Assert.Equal("(555) 123-4567", native.Text);

            // keys typed on the device: the Forms entry gets the value, the text and the event
            string masked = null;
            entry.MaskedTextChanged += (s, e) => masked = e.NewText;
            native.Text = "";
            native.Delegate.ShouldChangeCharacters(native, new NSRange(0, 0), "12");
            Assert.StartsWith("(12", entry.Text);
            Assert.Equal(entry.Text, masked);
            Assert.Equal(native.Value, entry.Value);
        }

        [Fact]
        public async Task TheAutoCompleteRaisesTheFormsFilteringAndAFormsCancelKeepsTheItems()
        {
            var auto = new C1AutoComplete { ItemsSource = Fruits(), DisplayMemberPath = "Key", Delay = TimeSpan.Zero };
            var renderer = (C1AutoCompleteRenderer)XForms.Platform.iOS.Platform.CreateRenderer(auto);
            var native = renderer.Control;

            Assert.Equal(TimeSpan.Zero, native.Delay);
            var filtered = new TaskCompletionSource<string>();
            auto.Filtering += (s, e) => { e.Cancel = true; filtered.TrySetResult(e.FilterString); };
            // typed into the device's header field
            var field = Assert.IsAssignableFrom<UIKit.UITextField>(native.Header);
            field.Delegate.ShouldChangeCharacters(field, new NSRange(0, 0), "Ch");

            Assert.Equal("Ch", await filtered.Task.WaitAsync(TimeSpan.FromSeconds(5)));
            // the Forms control reads the device's filter string; cancelled, no item is filtered out
            Assert.Equal("Ch", auto.FilterString);
            await Task.Delay(50);
            Assert.Equal(3, native.CollectionView.Count);
        }

        [Fact]
        public void KeyboardsAlignmentsAndFontTraitsMapToTheirUIKitMembers()
        {
            Assert.Equal(UIKit.UIKeyboardType.PhonePad, Keyboards.Map(XForms.Keyboard.Telephone));
            Assert.Equal(UIKit.UIKeyboardType.Default, Keyboards.Map(XForms.Keyboard.Plain));
            Assert.Equal(UIKit.UITextAlignment.Right, Keyboards.Align(XForms.TextAlignment.End));
            Assert.Equal(UIKit.UIFontDescriptorSymbolicTraits.Bold, Keyboards.Traits(XForms.FontAttributes.Bold));
            // bold and italic together name no single trait
            Assert.Null(Keyboards.Traits(XForms.FontAttributes.Bold | XForms.FontAttributes.Italic));
        }

        // the renderer's conversions are protected: reached through a subclass, as a derived renderer would
        class Keyboards : C1MaskedTextFieldRenderer
        {
            public static UIKit.UIKeyboardType Map(XForms.Keyboard k) => GetNativeKeyboardType(k);
            public static UIKit.UITextAlignment Align(XForms.TextAlignment a) => GetTextAlignment(a);
            public static UIKit.UIFontDescriptorSymbolicTraits? Traits(XForms.FontAttributes f) => GetFontAttributes(f);
        }
    }
}
