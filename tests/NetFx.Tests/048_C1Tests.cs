using System;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Web.UI;
using C1.Web.GaldaZo;
using C1.Web.GaldaZo.Common;
using Xunit;

namespace NetFx.Tests
{
    public class WebInputTests
    {
        static readonly CultureInfo Us = CultureInfo.GetCultureInfo("en-US");

        static T OnPage<T>(T input) where T : C1WebInputBase
        {
            input.ID = "input";
            input.Culture = Us;
            new Page().Controls.Add(input);
            return input;
        }

        static string Render(Control control)
        {
            var sw = new StringWriter();
            control.RenderControl(new HtmlTextWriter(sw));
            return sw.ToString();
        }

        // the page hands the text posted under the editor's name to it, then raises its change event
        static object CallProtected(Control control, string method, params object[] args)
        {
            try
            {
                return typeof(C1WebInputBase).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, args);
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException;
            }
        }

        static bool Post(C1WebInputBase input, string text)
        {
            var handler = (IPostBackDataHandler)input;
            bool changed = handler.LoadPostData(input.UniqueID, new NameValueCollection { { input.UniqueID, text } });
            if (changed)
                handler.RaisePostDataChangedEvent();
            return changed;
        }

        [Fact]
        public void MaskEditRendersItsMaskAndTakesAPostedText()
        {
            var edit = OnPage(new C1WebMaskEdit { Mask = "(000) 000-0000", ShowSpinButtons = true });
            string html = Render(edit);
            Assert.Contains("name=\"input\"", html);
            Assert.Contains("value=\"(___) ___-____\"", html);
            Assert.Contains("id=\"input_up\"", html);
            Assert.Contains("border-width:1px;border-style:Solid;", html);

            int changes = 0;
            edit.TextChanged += delegate { changes++; };
            Assert.True(Post(edit, "5551234567"));
            Assert.True(edit.IsValid);
            Assert.Equal("(555) 123-4567", edit.Text);
            Assert.Equal(1, changes);
            Assert.Contains("value=\"(555) 123-4567\"", Render(edit));

            // a letter where the mask wants a digit is refused, and the text is kept as posted
            Post(edit, "55a");
            Assert.False(edit.IsValid);
            Assert.Equal("55a", edit.Text);
        }

        [Fact]
        public void MaskEnumerationPartsBecomeCharacterPlaces()
        {
            var edit = OnPage(new C1WebMaskEdit { Mask = "<<1...12>>/0000" });
            Assert.Contains("value=\"__/____\"", Render(edit));
        }

        [Fact]
        public void MaskEditHidesItsTextBehindItsPasswordChar()
        {
            var edit = OnPage(new C1WebMaskEdit { Mask = "0000", PasswordChar = "*" });
            Post(edit, "1234");
            Assert.Equal("1234", edit.Text);
            Assert.Contains("value=\"****\"", Render(edit));
        }

        [Fact]
        public void DateEditReadsAPostedDateAndWritesItInItsFormat()
        {
            var edit = OnPage(new C1WebDateEdit { DateFormat = "yyyy-MM-dd" });
            Assert.True(Post(edit, "3/15/2024"));
            Assert.True(edit.IsValid);
            Assert.Equal(new DateTime(2024, 3, 15), edit.Value);
            Assert.Equal("2024-03-15", edit.Text);
            Assert.Contains("value=\"2024-03-15\"", Render(edit));

            Post(edit, "not a date");
            Assert.False(edit.IsValid);
            Assert.Equal(new DateTime(2024, 3, 15), edit.Value);

            Post(edit, "");
            Assert.True(edit.IsValid);
            Assert.Null(edit.Value);
        }

        [Fact]
        public void NumericEditsParseAndFormatInTheirCulture()
        {
            var numeric = OnPage(new C1WebNumericEdit { DecimalPlaces = 2, MaxValue = 100000 });
            Assert.True(Post(numeric, "-1,234.5"));
            Assert.True(numeric.IsValid);
            Assert.Equal(-1234.5, numeric.Value);
            Assert.Equal("-1,234.50", numeric.Text);

            // above MaxValue, or no number: refused
            Post(numeric, "250,000");
            Assert.False(numeric.IsValid);
            Post(numeric, "abc");
            Assert.False(numeric.IsValid);
            Assert.Equal(-1234.5, numeric.Value);

            var currency = OnPage(new C1WebCurrencyEdit { DecimalPlaces = 2 });
            Post(currency, "($1,000.25)");
            Assert.Equal(-1000.25, currency.Value);
            Assert.Equal("($1,000.25)", currency.Text);

            var percent = OnPage(new C1WebPercentEdit { DecimalPlaces = 1, ShowThousandsSeparator = false });
            Post(percent, "1234.5 %");
            Assert.Equal(1234.5, percent.Value);
            Assert.Equal("1234.5 %", percent.Text);
        }

        [Fact]
        public void ButtonStylesAndTextSurviveTheViewState()
        {
            var edit = OnPage(new C1WebNumericEdit());
            CallProtected(edit, "TrackViewState");
            edit.UpDownStyle.ButtonStyleUp.BackColor = System.Drawing.Color.Red;
            Post(edit, "42");
            object state = CallProtected(edit, "SaveViewState");

            var back = OnPage(new C1WebNumericEdit());
            CallProtected(back, "LoadViewState", state);
            Assert.Equal(System.Drawing.Color.Red, back.UpDownStyle.ButtonStyleUp.BackColor);
            Assert.Equal(42d, back.Value);
            Assert.Equal("42.00", back.Text);
        }
    }
}
