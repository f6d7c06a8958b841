using System;
using C1.Win.GaldaZoPanel;
using C1.Win.GaldaZo.Enums;
using Xunit;

namespace NetFx.Tests
{
    // The later panel's members the FlexViewer's parameter sections set on their editors (the panel itself refuses
    // without a licence, so the components are made alone, as the sections make them before adding them).
    public class InputPanelParameterEditorTests
    {
        [Fact]
        public void NumericBox_ClampsToMinimumAndMaximumAndShowsEmptyWhenNull()
        {
            var box = new InputNumericBox();
            box.StandardFormat = InputNumberFormat.Decimal;
            box.Minimum = 0m;
            box.Maximum = 10m;

            box.Value = 25m;
            Assert.Equal(10m, box.Value);
            box.Value = -3m;
            Assert.Equal(0m, box.Value);

            box.Value = 4m;
            box.Minimum = 6m;          // the held value follows a raised minimum
            Assert.Equal(6m, box.Value);
            box.Maximum = 2m;          // a maximum under the minimum lowers it
            Assert.Equal(2m, box.Minimum);
            Assert.Equal(2m, box.Value);

            var shown = ((InputTextBoxElement)box.XInputNumericBox.ContentElement).TextBox;
            Assert.Equal("2", shown.Text);
            box.ValueIsNull = true;    // an empty value shows an empty box
            Assert.Equal(string.Empty, shown.Text);
            box.Value = 1m;            // a value set shows again (clamped to 2)
            Assert.False(box.ValueIsNull);
            Assert.Equal("2", shown.Text);

            // typed text is taken when the box is left: clamped, committed; an empty box is no value
            int commits = 0;
            box.ChangeCommitted += delegate { commits++; };
            box.Maximum = 50m;
            var validating = typeof(System.Windows.Forms.Control).GetMethod("OnValidating",
                System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            shown.Text = "70";
            validating.Invoke(shown, new object[] { new System.ComponentModel.CancelEventArgs() });
            Assert.Equal(50m, box.Value);
            shown.Text = "";
            validating.Invoke(shown, new object[] { new System.ComponentModel.CancelEventArgs() });
            Assert.True(box.ValueIsNull);
            Assert.Equal(2, commits);
        }

        [Fact]
        public void RadioButton_GroupIsTheOwnersButtonsWithItsGroupName()
        {
            var owner = new InputGridPanel();
            var a1 = new InputRadioButton { GroupName = "a" };
            var b1 = new InputRadioButton { GroupName = "b" };
            var a2 = new InputRadioButton { GroupName = "a" };
            var plain = new InputRadioButton();
            owner.Items.Add(a1);
            owner.Items.Add(b1);
            owner.Items.Add(a2);
            owner.Items.Add(plain);

            // checking a button unchecks the other buttons of this group: a2 only, not b1 or plain
            a1.UpdateGroup();
            Assert.Equal(new[] { a1, a2 }, a1.Buttons);
            Assert.Equal(0, a1.ButtonIndex);
            b1.UpdateGroup();
            Assert.Equal(new[] { b1 }, b1.Buttons);
            plain.UpdateGroup();
            Assert.Equal(new[] { plain }, plain.Buttons);
        }

        [Fact]
        public void TextBox_MaxLengthAndMultiLineSettingsGoToTheHostedBox()
        {
            var box = new InputTextBox();
            Assert.Equal(250, box.MaxLength);
            box.MaxLength = 5;
            box.Multiline = true;
            box.AcceptsReturn = true;
            box.WordWrap = false;
            Assert.Equal(5, box.TextBox.MaxLength);
            Assert.True(box.TextBox.Multiline);
            Assert.True(box.TextBox.AcceptsReturn);
            Assert.False(box.TextBox.WordWrap);

            // typed characters stop at MaxLength: WM_CHAR messages as the keyboard sends them
            var tb = box.TextBox;
            IntPtr handle = tb.Handle;
            var wndProc = typeof(System.Windows.Forms.TextBox).GetMethod("WndProc",
                System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            foreach (char ch in "abcdefgh")
            {
                var m = System.Windows.Forms.Message.Create(handle, 0x0102 /* WM_CHAR */, (IntPtr)ch, IntPtr.Zero);
                wndProc.Invoke(tb, new object[] { m });
            }
            Assert.Equal("abcde", box.Text);
        }
    }
}
