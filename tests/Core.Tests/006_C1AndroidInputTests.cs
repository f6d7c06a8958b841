using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Reflection;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using C1.Android.Input;
using C1.DataCollection;
using Xunit;

namespace Core.Tests
{
    public class C1AndroidInputTests
    {
        public C1AndroidInputTests()
        {
            Application.Context = new Context();
        }

        static C1MaskedTextView Typed(string mask, string keys)
        {
            var view = new C1MaskedTextView(Application.Context) { Mask = mask };
            foreach (var key in keys)
                view.EditableText.Insert(view.SelectionStart, key.ToString());
            return view;
        }

        [Fact]
        public void MaskedTextViewMasksTypedTextAndItsValueIsTheTypedDigits()
        {
            var view = new C1MaskedTextView(Application.Context) { Mask = "(000) 000-0000" };
            Assert.Equal("(___) ___-____", view.Text);
            string newText = null;
            view.TextChanged += (s, e) => newText = e.NewText;

            foreach (var key in "4125551234")
                view.EditableText.Insert(view.SelectionStart, key.ToString());

            Assert.Equal("(412) 555-1234", view.Text);
            Assert.Equal("4125551234", view.Value);
            Assert.Equal("(412) 555-1234", newText);
            Assert.Equal(view.Text.Length, view.SelectionStart);
        }

        [Fact]
        public void MaskedTextViewRefusesALetterWhereTheMaskWantsADigitAndForcesTheCaseItAsks()
        {
            Assert.Equal("(41_) ___-____", Typed("(000) 000-0000", "4a1").Text);
            Assert.Equal("AB-cd", Typed(">LL-<LL", "abCD").Text);
        }

        [Fact]
        public void MaskedTextViewValueSetIsShownThroughTheMask()
        {
            var view = new C1MaskedTextView(Application.Context) { Mask = "00/00/0000" };
            view.Value = "12312024";
            Assert.Equal("12/31/2024", view.Text);
            Assert.Equal("12312024", view.Value);
        }

        [Fact]
        public void TextBoxOffersTheCompletionItsHandlerGivesAndDoneAcceptsIt()
        {
            var box = new C1TextBox(Application.Context);
            box.AutoComplete += (s, e) => e.AutoComplete = e.Text == "Hel" ? "lo" : null;

            box.Text = "Hel";
            Assert.Equal("lo", box.AutoCompleteText);

            box.OnEditorAction(Android.Views.InputMethods.ImeAction.Done);
            Assert.Equal("Hello", box.Text);
            Assert.Equal("", box.AutoCompleteText);
            Assert.Equal(5, box.SelectionStart);
        }

        [Fact]
        public void TextBoxSuggestionIsUsedUpByAKeyTypedAtTheEndWhileTheNextIsAwaited()
        {
            var box = new C1TextBox(Application.Context);
            Action answer = null;
            box.AutoComplete += (s, e) =>
            {
                if (e.Text == "Hel")
                    e.AutoComplete = "lo";
                else
                    answer = e.GetDeferral().Complete;
            };
            box.Text = "Hel";

            box.EditableText.Insert(box.SelectionStart, "l");

            Assert.Equal("o", box.AutoCompleteText);
            answer();
        }

        [Fact]
        public void TextBoxKeepsTheKeysTypedWhileAnEarlierSuggestionIsAwaited()
        {
            // without a context the suggestion is applied as soon as its deferral completes
            var context = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(null);
            try
            {
                var box = new C1TextBox(Application.Context);
                Action answer = null;
                box.AutoComplete += (s, e) =>
                {
                    var deferral = e.GetDeferral();
                    if (e.Text == "Hel")
                        answer = () => { e.AutoComplete = "lo"; deferral.Complete(); };
                };
                box.Text = "Hel";
                box.EditableText.Insert(box.SelectionStart, "p");

                answer();

                Assert.Equal("Help", box.Text);
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(context);
            }
        }

        [Fact]
        public void MaskedTextViewKeepsItsTextAlignmentWhenShown()
        {
            var view = new C1MaskedTextView(Application.Context) { Mask = "000", TextAlignment = TextAlignment.Center };

            new Activity().SetContentView(view);

            Assert.Equal(TextAlignment.Center, view.TextAlignment);
        }

        [Fact]
        public void LayingOutWithoutALicenceKeyShowsTheRefusalWhoseOkThrows()
        {
            var shown = AlertDialog.Shown.Count;
            var view = Typed("000", "12");

            view.Layout(0, 0, 200, 40);

            Assert.True(AlertDialog.Shown.Count > shown);
            var dialog = AlertDialog.Shown.Last();
            Assert.Contains("invalid or missing", dialog.Message);
            Assert.Throws<UnauthorizedAccessException>(() => dialog.PressNeutralButton());
        }

        static PopupWindow PopUp(C1DropDown dropDown) =>
            (PopupWindow)typeof(C1DropDown).GetField("popUp", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dropDown);

        static T Shown<T>(T dropDown) where T : C1DropDown
        {
            new Activity().SetContentView(dropDown);
            // the window gains focus once the control is shown: only then does the drop-down open
            dropDown.OnWindowFocusChanged(true);
            return dropDown;
        }

        [Fact]
        public void ComboBoxOpensItsDropDownAndATapOnAnItemSelectsItAndClosesIt()
        {
            var combo = Shown(new C1ComboBox(Application.Context) { ItemsSource = new[] { "Apple", "Banana", "Cherry" } });
            int changes = 0;
            combo.SelectedIndexChanged += (s, e) => changes++;

            combo.IsDropDownOpen = true;

            Assert.True(PopUp(combo).IsShowing);
            var list = (ViewGroup)combo.DropDown;
            Assert.Equal(new[] { "Apple", "Banana", "Cherry" }, Enumerable.Range(0, list.ChildCount).Select(i => ((TextView)list.GetChildAt(i)).Text));

            list.GetChildAt(1).PerformClick();

            Assert.Equal(1, combo.SelectedIndex);
            Assert.Equal("Banana", combo.SelectedItem);
            Assert.Equal("Banana", combo.Text);
            Assert.Equal(1, changes);
            Assert.False(combo.IsDropDownOpen);
            Assert.False(PopUp(combo).IsShowing);
        }

        static string[] Listed(C1DropDown dropDown)
        {
            var list = (ViewGroup)dropDown.DropDown;
            return Enumerable.Range(0, list.ChildCount).Select(i => ((TextView)list.GetChildAt(i)).Text).ToArray();
        }

        static C1AutoComplete AutoComplete() =>
            Shown(new C1AutoComplete(Application.Context) { ItemsSource = new[] { "Apple", "Apricot", "Banana", "Pineapple" }, Delay = TimeSpan.Zero });

        static async Task Type(C1AutoComplete auto, string text)
        {
            ((EditText)auto.Header).Text = text;
            await auto.Filtered;
        }

        [Fact]
        public async Task AutoCompleteListsTheItemsTheTypedTextStartsAndMarksItInThem()
        {
            var auto = AutoComplete();
            auto.HighlightColor = Android.Graphics.Color.Red;

            await Type(auto, "ap");

            Assert.Equal("ap", auto.Text);
            Assert.Equal("ap", auto.FilterString);
            Assert.True(auto.IsDropDownOpen);
            Assert.Equal(new[] { "Apple", "Apricot" }, Listed(auto));
            var row = (TextView)((ViewGroup)auto.DropDown).GetChildAt(1);
            var span = Assert.Single(row.TextFormatted.Spans);
            Assert.Equal((0, 2), (span.Item1, span.Item2));
            Assert.Equal(Android.Graphics.Color.Red, ((Android.Text.Style.ForegroundColorSpan)span.Item3).ForegroundColor);

            await Type(auto, "Kiwi");
            Assert.Equal("Kiwi", auto.Text);
            Assert.False(auto.IsDropDownOpen);
            Assert.Empty(auto.DataCollection);

            // emptied, it lists every item again, closed and with nothing selected
            await Type(auto, "");
            Assert.Equal(4, auto.DataCollection.Count);
            Assert.False(auto.IsDropDownOpen);
            Assert.Equal(-1, auto.SelectedIndex);
        }

        [Fact]
        public async Task AutoCompleteMatchesByItsModeAndOnlyFromMinLength()
        {
            var auto = AutoComplete();
            auto.MinLength = 3;
            await Type(auto, "ap");
            Assert.Equal(4, auto.DataCollection.Count);
            Assert.False(auto.IsDropDownOpen);

            auto.AutoCompleteMode = AutoCompleteMode.Contains;
            await Type(auto, "app");
            Assert.Equal(new[] { "Apple", "Pineapple" }, auto.DataCollection.Cast<string>());

            auto.AutoCompleteMode = AutoCompleteMode.Contains | AutoCompleteMode.MatchCase;
            await Type(auto, "App");
            Assert.Equal(new[] { "Apple" }, auto.DataCollection.Cast<string>());

            auto.AutoCompleteMode = AutoCompleteMode.EndsWith;
            await Type(auto, "ple");
            Assert.Equal(new[] { "Apple", "Pineapple" }, auto.DataCollection.Cast<string>());
        }

        [Fact]
        public async Task AFilteringHandlerCanCancelTheFilterAndFilterTheItemsItself()
        {
            var auto = AutoComplete();
            string asked = null;
            auto.Filtering += async (s, e) =>
            {
                var deferral = e.GetDeferral();
                asked = e.FilterString;
                e.Cancel = true;
                await auto.DataCollection.FilterAsync<object>(item => ((string)item).Length == 6);
                deferral.Complete();
            };

            await Type(auto, "ap");

            Assert.Equal("ap", asked);
            Assert.Equal(new[] { "Banana" }, Listed(auto));
            Assert.True(auto.IsDropDownOpen);
        }

        [Fact]
        public async Task TypingFasterThanTheDelayFiltersOnlyTheLastText()
        {
            var auto = AutoComplete();
            auto.Delay = TimeSpan.FromMilliseconds(100);
            var asked = new List<string>();
            auto.Filtering += (s, e) => asked.Add(e.FilterString);
            var header = (EditText)auto.Header;

            header.Text = "a";
            header.Text = "ap";
            await Type(auto, "apr");

            Assert.Equal(new[] { "apr" }, asked);
            Assert.Equal(new[] { "Apricot" }, auto.DataCollection.Cast<string>());
        }

        [Fact]
        public async Task ATapOnAListedMatchSelectsItWithoutFilteringAgain()
        {
            var auto = AutoComplete();
            await Type(auto, "ap");
            int filtered = 0;
            auto.Filtering += (s, e) => filtered++;

            ((ViewGroup)auto.DropDown).GetChildAt(1).PerformClick();
            await auto.Filtered;

            Assert.Equal("Apricot", auto.SelectedItem);
            Assert.Equal("Apricot", auto.Text);
            Assert.False(auto.IsDropDownOpen);
            Assert.Equal(0, filtered);
        }

        [Fact]
        public void DisablingAnOpenDropDownClosesIt()
        {
            var combo = Shown(new C1ComboBox(Application.Context) { ItemsSource = new[] { "Apple", "Banana" } });
            combo.IsDropDownOpen = true;

            combo.IsEnabled = false;

            Assert.False(combo.IsDropDownOpen);
            Assert.False(PopUp(combo).IsShowing);
        }

        [Fact]
        public void DropDownButtonTapOpensOnceTheWindowHasFocusAndASecondTapCloses()
        {
            var combo = new C1ComboBox(Application.Context) { ItemsSource = new[] { "Apple", "Banana" } };
            new Activity().SetContentView(combo);
            var button = Enumerable.Range(0, combo.ChildCount).Select(combo.GetChildAt).OfType<C1.Android.Core.C1ToggleButton>().Single();
            Action tap = () => button.DispatchTouchEvent(new MotionEvent(MotionEventActions.Up, 5, 5));

            tap();
            Assert.True(combo.IsDropDownOpen);
            Assert.False(PopUp(combo).IsShowing);

            combo.OnWindowFocusChanged(true);
            Assert.True(PopUp(combo).IsShowing);

            tap();
            Assert.False(combo.IsDropDownOpen);
            Assert.False(PopUp(combo).IsShowing);
        }
    }
}
