using System;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using C1.Win.GaldaZo;
using Xunit;

namespace NetFx.Tests
{
    // No input control can be created (the licence check always refuses), so the tests go through the classes
    // the text box joins to itself (format, parse, mask, post-validation, date input), hosted by a control that
    // answers their settings as C1TextBox does.
    public class InputTests
    {
        [Fact]
        public void Licence_RefusesTheEditors()
        {
            Assert.Throws<LicenseException>(() => new C1TextBox());
            Assert.Throws<LicenseException>(() => new C1NumericEdit());
            Assert.Throws<LicenseException>(() => new C1DateEdit());
            Assert.Throws<LicenseException>(() => new C1ComboBox());
            Assert.Throws<LicenseException>(() => new C1RangeSlider());
            // the navigator's record label and position box are licensed controls
            Assert.Throws<LicenseException>(() => new C1DbNavigator());
            // the split button (a licensed C1Button), so its UI Automation tree waits behind the check
            Assert.Throws<LicenseException>(() => new C1SplitButton());
            // the date editor's calendar drop-down: its month calendar's year box is a licensed numeric editor
            using (var dropDown = new DropDownCalendar())
                Assert.Throws<LicenseException>(() => dropDown.Calendar);
        }

        [Fact]
        public void Format_WritesNumbersDatesAndNullTextInTheHostCulture()
        {
            using (var host = new Host())
            {
                var format = host.NewFormat();
                format.FormatType = FormatTypeEnum.Currency;
                Assert.Equal("$1,234.50", format.Format(1234.5m));
                format.FormatType = FormatTypeEnum.ShortDate;
                Assert.Equal("2/29/2024", format.Format(new DateTime(2024, 2, 29)));
                format.FormatType = FormatTypeEnum.CustomFormat;
                format.CustomFormat = "0.00";
                Assert.Equal("3.14", format.Format(3.14159));
                format.NullText = "(none)";
                Assert.Equal("(none)", format.Format(DBNull.Value));
            }
        }

        [Fact]
        public void Parse_ReadsNumbersAndDatesAndRejectsBadText()
        {
            using (var host = new Host())
            {
                var parse = host.NewParse();
                object value;
                Assert.True(parse.Parse("1,234.5", typeof(decimal), out value, host.Errors));
                Assert.Equal(1234.5m, value);
                Assert.True(parse.Parse("2/29/2024", typeof(DateTime), out value, host.Errors));
                Assert.Equal(new DateTime(2024, 2, 29), value);
                Assert.False(parse.Parse("12x", typeof(int), out value, host.Errors));
            }
        }

        [Fact]
        public void PostValidation_AcceptsOnlyValuesInItsIntervals()
        {
            using (var host = new Host())
            {
                var post = host.NewPostValidation();
                post.SetItemType(typeof(int), false);   // as C1TextBox does for DataType int
                post.Intervals.Add(new ValueInterval(1, 10, true, false));
                Assert.True(post.Validate(1, host.Errors));
                Assert.True(post.Validate(5, host.Errors));
                Assert.False(post.Validate(10, host.Errors));
                Assert.False(post.Validate(0, host.Errors));
            }
        }

        [Fact]
        public void DateInput_ShowsTheFormatAndSpinsTheMonthWithinItsDays()
        {
            using (var host = new Host())
            {
                var dates = new DateTimeInputHelper(host);
                Assert.True(dates.SetFormat(FormatTypeEnum.CustomFormat, "MM/dd/yyyy"));
                dates.SetData(new DateTime(2024, 1, 31), false);
                dates.UpdateText();
                Assert.Equal("01/31/2024", host.Text);
                dates.GoToFirstField(true);
                dates.Inc();
                Assert.Equal("02/29/2024", host.Text);
                Assert.Equal(new DateTime(2024, 2, 29), dates.GetData());
            }
        }

        [Fact]
        public void EditMask_ShowsLiteralsAndPromptsAndRequiresItsDigits()
        {
            using (var host = new Host())
            {
                var mask = host.Mask;
                mask.EditMask = "(999) 000-0000";
                Assert.Equal("(555) 123-4567", mask.GetDisplayText("5551234567", false));
                Assert.Equal("(555) ___-____", mask.GetDisplayText("555", false));
                string full = mask.GetContent("(555) 123-4567", true, true, mask.PromptChar);
                Assert.Equal("5551234567", mask.CheckRequiredPositions(full));
                // the required digits (0) of the number are missing
                string partial = mask.GetContent("(555) ___-____", true, true, mask.PromptChar);
                Assert.True(string.IsNullOrEmpty(mask.CheckRequiredPositions(partial)));
            }
        }

        [Fact]
        public void NumericInput_GroupsTypedDigitsAndChangesTheSign()
        {
            using (var host = new Host())
            {
                var numbers = new NumericInputHelper(host);
                Assert.True(numbers.SetFormat(FormatTypeEnum.StandardNumber, null, typeof(decimal)));
                numbers.SetData(0m);
                Assert.Equal("0.00", host.Text);
                host.SelectAll();
                foreach (char c in "1234.5")
                    numbers.OnKeyPress(new KeyPressEventArgs(c));
                Assert.Equal("1,234.5", host.Text);
                Assert.Equal(1234.5m, numbers.GetData());
                numbers.OnKeyPress(new KeyPressEventArgs('-'));
                Assert.Equal(-1234.5m, numbers.GetData());
                // a letter is not a digit of the number
                numbers.OnKeyPress(new KeyPressEventArgs('x'));
                Assert.Equal("-1,234.5", host.Text);
                // a date type is no number
                Assert.False(numbers.SetFormat(FormatTypeEnum.StandardNumber, null, typeof(DateTime)));
            }
        }

        [Fact]
        public void PreValidation_ChecksTheTextAgainstListsWildcardsAndPatterns()
        {
            using (var host = new Host())
            {
                var pre = new PreValidation(host, e => { }, e => { });
                pre.Validation = PreValidationTypeEnum.ExactList;
                pre.PatternString = "red|green";
                Assert.True(pre.Validate("red", host.Errors));
                Assert.True(pre.Validate("Green", host.Errors));      // not case sensitive
                Assert.False(pre.Validate("blue", host.Errors));
                pre.Validation = PreValidationTypeEnum.Wildcards;
                pre.PatternString = "A##-*";
                Assert.True(pre.Validate("A12-xy", host.Errors));
                Assert.False(pre.Validate("A1x-y", host.Errors));
                pre.Validation = PreValidationTypeEnum.RegexPattern;
                pre.PatternString = @"^\d{3}$";
                Assert.True(pre.Validate("123", host.Errors));
                Assert.False(pre.Validate("12a", host.Errors));
            }
        }

        [Fact]
        public void Designer_OnADesignSurfaceTheLicenceCheckRefusesTheTextBox()
        {
            using (var surface = new System.ComponentModel.Design.DesignSurface())
            {
                surface.BeginLoad(typeof(Form));
                var designerHost = (System.ComponentModel.Design.IDesignerHost)surface.GetService(typeof(System.ComponentModel.Design.IDesignerHost));
                Exception e = Assert.ThrowsAny<Exception>(() => designerHost.CreateComponent(typeof(C1TextBox)));
                while (e.InnerException != null) e = e.InnerException;
                Assert.IsType<LicenseException>(e);
            }
        }

        /// <summary>Hosts the format, parse and validation objects as C1TextBox does, with the settings they read.</summary>
        // UI Automation of the numeric drop-down: the form's provider is a pane whose only child is the calculator's
        // provider, and the calculator's provider finds the form's as its root and parent. (Read through reflection:
        // the providers' interfaces stand in the UI Automation assemblies, which this test project does not reference;
        // the providers' property values are not read: Mono's UI Automation types lack fields the base provider reads.)
        [Fact]
        public void UiAutomation_TheDropDownCalculatorExposesItsCalculatorAsItsChild()
        {
            using (var dropDown = new DropDownCalculator())
            {
                NumericEditCalculator calculator = dropDown.Calculator;
                object form = Uia(dropDown), calc = Uia(calculator);
                Assert.Same(form, Uia(dropDown));
                var children = (Array)Call(form, "GetEmbeddedFragmentRoots");
                Assert.Same(calc, Assert.Single(children.Cast<object>()));

                Assert.Same(form, calc.GetType().GetProperty("FragmentRoot").GetValue(calc));
                Assert.Same(form, Call(calc, "Navigate", 0));      // NavigateDirection.Parent
                Assert.Null(Call(calc, "Navigate", 1));            // NextSibling: the calculator is the only child
                // the calculator's keys are plain buttons, none of which the provider lists as UI Automation children
                Assert.Empty((Array)Call(calc, "GetEmbeddedFragmentRoots"));
            }
        }

        [Fact]
        public void VisualStyle_ButtonTakesItsContainersStyleUntilItsOwnIsSet()
        {
            // the button the editors' drop-downs create for themselves (the constructor behind the licence check)
            using (var panel = new StyledPanel())
            using (var button = new C1Button(true))
            {
                panel.VisualStyle = VisualStyle.Office2010Blue;
                panel.Controls.Add(button);
                Assert.Equal(VisualStyle.Office2010Blue, button.VisualStyle);
                panel.VisualStyle = VisualStyle.Office2007Black;
                Assert.Equal(VisualStyle.Office2007Black, button.VisualStyle);

                // a style set on the button itself is kept when the container's changes, until it is reset
                button.VisualStyle = VisualStyle.Office2010Silver;
                panel.VisualStyle = VisualStyle.System;
                Assert.Equal(VisualStyle.Office2010Silver, button.VisualStyle);
                ((IVisualStyleHolder)button).ResetVisualStyle();
                Assert.Equal(VisualStyle.System, button.VisualStyle);
            }
        }

        private sealed class StyledPanel : Panel
        {
            private VisualStyle _visualStyle;
            public event EventHandler VisualStyleChanged;

            public VisualStyle VisualStyle
            {
                get { return _visualStyle; }
                set { _visualStyle = value; VisualStyleChanged?.Invoke(this, EventArgs.Empty); }
            }
        }

        private static object Uia(Control control)
        {
            return control.GetType().GetProperty("UiaElement").GetValue(control);
        }

        private static object Call(object provider, string method, params object[] args)
        {
            var m = provider.GetType().GetMethod(method);
            var parameters = m.GetParameters();
            for (int i = 0; i < args.Length; i++)
                args[i] = parameters[i].ParameterType.IsEnum ? Enum.ToObject(parameters[i].ParameterType, args[i]) : args[i];
            return m.Invoke(provider, args);
        }

        private sealed class Host : Control, IGaldaZoControl
        {
            private readonly MaskInfo _mask;
            internal readonly ErrorInfo Errors;

            public Host()
            {
                Errors = new ErrorInfo(this);
                _mask = new MaskInfo(this, false);
            }

            internal FormatInfo NewFormat()
            {
                return new FormatInfo(this, FormatTargetEnum.ForDisplay, e => { }, e => { }, e => { });
            }

            internal ParseInfo NewParse()
            {
                return new ParseInfo(this, e => { }, e => { });
            }

            internal PostValidation NewPostValidation()
            {
                return new PostValidation(this, e => { }, e => { });
            }

            internal MaskInfo Mask
            {
                get { return _mask; }
            }

            public int GetMaxLength() { return 32767; }
            public CultureInfo GetCultureInfo() { return CultureInfo.GetCultureInfo("en-US"); }
            public CalendarType GetCalendarType() { return CalendarType.Default; }
            public Calendar GetEditCalendar() { return GetCultureInfo().Calendar; }
            public Calendar GetDisplayCalendar() { return GetCultureInfo().Calendar; }
            public bool GetCaseSensitive() { return false; }
            public FormatTypeEnum GetFormatType() { return FormatTypeEnum.DefaultFormat; }
            public bool GetCopyWithLiterals() { return false; }
            public TypeRestrictionEnum GetTypeRestriction() { return TypeRestrictionEnum.AnyType; }
            public string GetNullText() { return ""; }
            public bool GetEmptyAsNull() { return false; }
            public string GetErrorMessage() { return ""; }
            public bool GetTrimStart() { return false; }
            public bool GetTrimEnd() { return true; }
            public string GetCustomFormat() { return ""; }
            public MaskInfo GetMaskInfo() { return _mask; }
            public bool IsEditMaskSerialized() { return false; }
            public Type GetDataType() { return typeof(string); }
            public string GetText() { return Text; }
            public void SetText(string text, bool raiseTextChanged = true) { Text = text; }
            public void InternalSetText(string text) { Text = text; }
            private int _selStart, _selLength;
            public int GetSelStart() { return _selStart; }
            public int GetSelLength() { return _selLength; }
            public void Select(int start, int length) { _selStart = start; _selLength = length; }
            public void SelectAll() { Select(0, Text.Length); }
            public void StoredValueChanged() { }
            public ErrorProvider GetErrorProvider() { return null; }
            public bool IsErrorState() { return false; }
            public void TabToNextControl(bool forward, bool postpone) { }
            void IGaldaZoControl.Update() { }
        }
    }
}
