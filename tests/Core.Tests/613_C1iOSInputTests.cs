using C1.iOS.Input;
using CoreGraphics;
using Foundation;
using UIKit;
using Xunit;

namespace Core.Tests
{
    public class C1iOSInputTests
    {
        [Fact]
        public void MaskedTextFieldMasksWhatIsSetAndTypedAndGivesTheRawValue()
        {
            var field = new C1MaskedTextField { Mask = "(999) 000-0000", Frame = new CGRect(0, 0, 200, 30) };

            field.Text = "5551234567";
            Assert.Equal("(555) 123-4567", field.Text);
            Assert.Equal("5551234567", field.Value);
            Assert.True(field.MaskFull);

            field.Text = "";
            var typed = field.Delegate.ShouldChangeCharacters(field, new NSRange(0, 0), "12");
            Assert.False(typed);
            Assert.StartsWith("(12", field.Text);
            Assert.False(field.MaskFull);
        }

        [Fact]
        public void FieldWithAPromptShowsItsPlaceholderAndTakesABackspaceWhenEmpty()
        {
            var field = new C1MaskedTextField { Mask = "000-000", PromptChar = '#', Placeholder = "Code", Frame = new CGRect(0, 0, 200, 30) };
            Assert.Equal("", field.Text);

            field.Delegate.ShouldChangeCharacters(field, new NSRange(0, 0), "");
            Assert.Equal("###-###", field.Text);
        }

        [Fact]
        public void ComboBoxTakesANullItemAndAValuePathSetBeforeItsItems()
        {
            var combo = new C1.iOS.Input.C1ComboBox();
            combo.SelectedValue = 1;
            Assert.Null(Record.Exception(() => combo.SelectedValuePath = "Length"));

            Assert.Null(Record.Exception(() => combo.ItemsSource = new[] { "a", null, "cc" }));
        }
    }
}
