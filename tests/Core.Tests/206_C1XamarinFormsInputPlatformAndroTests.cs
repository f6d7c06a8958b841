using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Views;
using C1.Xamarin.Forms.Input;
using C1.Xamarin.Forms.Input.Platform.Android;
using Xunit;
using N = C1.Android.Input;

namespace Core.Tests
{
    public class C1XamarinFormsInputPlatformAndroTests
    {
        readonly Activity activity = new Activity();

        public C1XamarinFormsInputPlatformAndroTests()
        {
            Application.Context = activity;
            XamarinFormsPlatform.PlatformServices.Init();
            // the renderers take the application's name for the licence
            if (Xamarin.Forms.Application.Current == null)
                Xamarin.Forms.Application.Current = new Xamarin.Forms.Application();
        }

        public class Fruit
        {
            public string Name { get; set; }
            public int Code { get; set; }
        }

        static List<Fruit> Fruits() => new List<Fruit>
        {
            new Fruit { Name = "Apple", Code = 10 },
            new Fruit { Name = "Banana", Code = 20 },
            new Fruit { Name = "Cherry", Code = 30 },
        };

        (C1ComboBox, N.C1ComboBox) Rendered()
        {
            var combo = new C1ComboBox { ItemsSource = Fruits(), DisplayMemberPath = "Name", SelectedValuePath = "Code", SelectedIndex = 1 };
            var renderer = (C1ComboBoxRenderer)Xamarin.Forms.Platform.Android.Platform.CreateRendererWithContext(combo, activity);
            activity.SetContentView(renderer);
            renderer.Control.OnWindowFocusChanged(true);
            return (combo, renderer.Control);
        }

        [Fact]
        public void TheFormsComboBoxIsShownByTheAndroidComboBox()
        {
            var (combo, native) = Rendered();

            Assert.Equal(3, native.DataCollection.Count);
            Assert.Equal(1, native.SelectedIndex);
            Assert.Equal("Banana", native.Text);

            // the Forms selection reaches the device
            combo.SelectedIndex = 2;
            Assert.Equal(2, native.SelectedIndex);
            Assert.Equal("Cherry", native.Text);
        }

        [Fact]
        public void ATapOnAnAndroidRowSelectsTheFormsItem()
        {
            var (combo, native) = Rendered();
            int changes = 0;
            combo.SelectedIndexChanged += (s, e) => changes++;

            native.IsDropDownOpen = true;
            Assert.True(combo.IsDropDownOpen);
            var list = (ViewGroup)native.DropDown;
            list.GetChildAt(0).PerformClick();

            Assert.Equal(0, combo.SelectedIndex);
            Assert.Equal("Apple", ((Fruit)combo.SelectedItem).Name);
            Assert.Equal(10, combo.SelectedValue);
            Assert.Equal("Apple", combo.Text);
            Assert.True(changes >= 1);
            Assert.False(combo.IsDropDownOpen);
        }

        [Fact]
        public void TextEditedOnTheDeviceSelectsTheFormsItemItNames()
        {
            var (combo, native) = Rendered();
            combo.IsEditable = true;
            var texts = new List<string>();
            combo.TextChanged += (s, e) => texts.Add(e.NewText);

            native.Text = "cherry";

            // the typed text reaches the Forms combo, whose selection then shows the item's own text
            Assert.Equal(new[] { "cherry", "Cherry" }, texts);
            Assert.Equal("Cherry", native.Text);
            Assert.Equal(2, combo.SelectedIndex);
            Assert.Equal(30, combo.SelectedValue);
            Assert.Equal(2, native.SelectedIndex);
        }

        [Fact]
        public void KeysTypedIntoTheAndroidMaskedViewReachTheFormsEntry()
        {
            var entry = new C1MaskedEntry { Mask = "(000) 000-0000" };
            var renderer = (C1MaskedTextFieldRenderer)Xamarin.Forms.Platform.Android.Platform.CreateRendererWithContext(entry, activity);
            var native = renderer.Control;
            string masked = null;
            entry.MaskedTextChanged += (s, e) => masked = e.NewText;

            foreach (var key in "4125551234")
                native.EditableText.Insert(native.SelectionStart, key.ToString());

            Assert.Equal("(412) 555-1234", entry.Text);
            Assert.Equal("4125551234", entry.Value);
            Assert.Equal("(412) 555-1234", masked);

            // and a Forms value is shown through the device's mask
            entry.Value = "5551234567";
            Assert.Equal("(555) 123-4567", native.Text);
        }

        [Fact]
        public void ATornDownTextBoxRendererLetsTheFormsTextBoxChange()
        {
            var box = new C1TextBox { Placeholder = "fruit" };
            var renderer = (C1TextBoxRenderer)Xamarin.Forms.Platform.Android.Platform.CreateRendererWithContext(box, activity);
            var native = renderer.Control;

            renderer.Dispose();
            box.Placeholder = "vegetable";
            box.Text = "Bean";

            Assert.Equal("fruit", native.Placeholder);
        }

        [Fact]
        public void TheDropDownRendererSizesOnlyANonFullScreenDropDown()
        {
            var drop = new C1DropDown { DropDown = new Xamarin.Forms.Label { Text = "x", WidthRequest = 120, HeightRequest = 80 } };
            var renderer = (C1DropDownRenderer)Xamarin.Forms.Platform.Android.Platform.CreateRendererWithContext(drop, activity);
            Assert.Equal(120, renderer.Control.DropDownWidth);
            Assert.Equal(80, renderer.Control.DropDownHeight);

            // opening on the device opens the Forms drop-down and raises its events
            int changing = 0, changed = 0;
            drop.DropDownOpenChanging += (s, e) => changing++;
            drop.DropDownOpenChanged += (s, e) => changed++;
            renderer.Control.IsDropDownOpen = true;
            Assert.True(drop.IsDropDownOpen);
            Assert.Equal(1, changing);
            Assert.Equal(1, changed);

            var full = new C1DropDown { DropDownMode = DropDownMode.FullScreen, DropDown = new Xamarin.Forms.Label { WidthRequest = 120, HeightRequest = 80 } };
            var fullRenderer = (C1DropDownRenderer)Xamarin.Forms.Platform.Android.Platform.CreateRendererWithContext(full, activity);
            Assert.NotEqual(120, fullRenderer.Control.DropDownWidth);
            Assert.Equal(N.DropDownMode.FullScreen, fullRenderer.Control.DropDownMode);
        }

        (C1AutoComplete, N.C1AutoComplete) RenderedAutoComplete()
        {
            var auto = new C1AutoComplete { ItemsSource = Fruits(), DisplayMemberPath = "Name", Delay = TimeSpan.Zero, MinLength = 2 };
            var renderer = (C1AutoCompleteRenderer)Xamarin.Forms.Platform.Android.Platform.CreateRendererWithContext(auto, activity);
            activity.SetContentView(renderer);
            renderer.Control.OnWindowFocusChanged(true);
            return (auto, renderer.Control);
        }

        [Fact]
        public async Task TextTypedIntoTheAndroidAutoCompleteFiltersTheFormsItemsAndRaisesItsFiltering()
        {
            var (auto, native) = RenderedAutoComplete();
            auto.AutoCompleteMode = AutoCompleteMode.Contains;
            var asked = new List<string>();
            auto.Filtering += (s, e) => asked.Add(e.FilterString);

            ((Android.Widget.EditText)native.Header).Text = "an";
            await native.Filtered;

            Assert.Equal(2, native.MinLength);
            Assert.Equal(N.AutoCompleteMode.Contains, native.AutoCompleteMode);
            Assert.Equal(new[] { "an" }, asked);
            Assert.Equal("an", auto.FilterString);
            Assert.Equal(new[] { "Banana" }, native.DataCollection.Cast<Fruit>().Select(f => f.Name));
            Assert.True(native.IsDropDownOpen);
        }

        [Fact]
        public async Task AFormsFilteringHandlerThatCancelsLeavesTheAndroidItemsUnfiltered()
        {
            var (auto, native) = RenderedAutoComplete();
            auto.Filtering += (s, e) => e.Cancel = true;

            ((Android.Widget.EditText)native.Header).Text = "Ch";
            await native.Filtered;

            Assert.Equal(3, native.DataCollection.Count);
            // below MinLength nothing is asked
            int asked = 0;
            auto.Filtering += (s, e) => asked++;
            ((Android.Widget.EditText)native.Header).Text = "C";
            await native.Filtered;
            Assert.Equal(0, asked);
        }

        [Fact]
        public void TheFormsTextBoxGivesTheCompletionTheAndroidTextBoxShows()
        {
            var box = new C1TextBox { Placeholder = "fruit" };
            box.AutoComplete += (s, e) => e.AutoComplete = e.Text == "Ban" ? "ana" : null;
            var renderer = (C1TextBoxRenderer)Xamarin.Forms.Platform.Android.Platform.CreateRendererWithContext(box, activity);
            var native = renderer.Control;
            Assert.Equal("fruit", native.Placeholder);

            native.Text = "Ban";

            Assert.Equal("Ban", box.Text);
            Assert.Equal("ana", native.AutoCompleteText);
        }
    }
}
