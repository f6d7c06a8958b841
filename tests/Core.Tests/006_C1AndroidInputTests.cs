using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Views;
using C1.Android.Input;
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
    }
}
