using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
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
                Assert.False(post.Validate("99999999999", host.Errors));
            }
        }

        [Fact]
        public void PostValidation_KeepsItsIntervalsWhenTheTypeChangesAndBack()
        {
            using (var host = new Host())
            {
                var post = host.NewPostValidation();
                post.SetItemType(typeof(decimal), false);
                post.Intervals.Add(new ValueInterval(1.5m, 2.5m, true, true));
                post.SetItemType(typeof(int), false);
                post.SetItemType(typeof(decimal), false);
                Assert.True(post.Validate(1.6m, host.Errors));
                Assert.False(post.Validate(3m, host.Errors));
            }
        }

        // bounds typed as text (which orders "10" before "5") hold the values between them once the type turns numeric
        [Fact]
        public void PostValidation_TextBoundsTurnedNumericHoldTheValuesBetweenThem()
        {
            using (var host = new Host())
            {
                var post = host.NewPostValidation();
                var interval = new ValueInterval();
                post.Intervals.Add(interval);           // as the collection editor adds it, then sets its bounds
                interval.MinValue = "5";
                interval.MaxValue = "10";
                post.SetItemType(typeof(int), false);
                Assert.True(post.Validate(7, host.Errors));
                Assert.False(post.Validate(11, host.Errors));
            }
        }

        // a bound set in code before the interval joins the collection that gives it its type
        [Fact]
        public void PostValidation_ABoundSetBeforeTheIntervalIsAddedIsKept()
        {
            using (var host = new Host())
            {
                var post = host.NewPostValidation();
                post.SetItemType(typeof(int), false);
                var interval = new ValueInterval();
                interval.MinValue = 5;
                post.Intervals.Add(interval);
                Assert.True(post.Validate(7, host.Errors));
                Assert.False(post.Validate(4, host.Errors));
            }
        }

        [Fact]
        public void MonthCalendar_ANullCalendarFallsBackToTheCulturesCalendar()
        {
            using (var calendar = new C1OneMonthCalendar())
            {
                calendar.Calendar = null;
                Assert.IsType(CultureInfo.CurrentCulture.Calendar.GetType(), calendar.Calendar);
            }
        }

        // the Heisei era ran from 1989 to April 2019
        [Fact]
        public void JapaneseDates_2017IsTheHeiseiErasTwentyNinthYear()
        {
            var japanese = new JapaneseFormatProvider(CultureInfo.GetCultureInfo("ja-JP"));
            Assert.Equal("平成29", japanese.Format("ggy", new DateTime(2017, 1, 1), japanese));
        }

        [Fact]
        public void MonthCalendar_MovesToADateSelectedInAnotherMonthAndKeepsTheFirstWeekWhenLeadingDaysAreShown()
        {
            using (var calendar = new C1OneMonthCalendar())
            {
                calendar.FirstDayOfWeek = Day.Sunday;
                calendar.Month = new DateTime(2024, 2, 1);
                calendar.SelectedDate = new DateTime(2024, 3, 5);
                Assert.Equal(3, calendar.Month.Month);

                // September 2024 starts on a Sunday, in the first column
                calendar.ShowLeadingDays = false;
                calendar.Month = new DateTime(2024, 9, 1);
                calendar.ShowLeadingDays = true;
                var days = calendar.Controls.Cast<Control>().SelectMany(c => c.Controls.Cast<Control>())
                    .OfType<C1OneMonthCalendar.DayLabel>().Select(d => d.DateTime).ToList();
                for (int day = 1; day <= 7; day++)
                    Assert.Contains(new DateTime(2024, 9, day), days);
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
        public void DateInput_TheLongGmtFormatShowsTheFullDateAndTimePattern()
        {
            using (var host = new Host())
            {
                var dates = new DateTimeInputHelper(host);
                Assert.True(dates.SetFormat(FormatTypeEnum.LongDateTimeGMT, ""));
                var value = new DateTime(2024, 1, 31, 13, 2, 3);
                dates.SetData(value, false);
                dates.UpdateText();
                CultureInfo culture = host.GetCultureInfo();
                Assert.Equal(value.ToString(culture.DateTimeFormat.FullDateTimePattern, culture), host.Text);
            }
        }

        [Fact]
        public void CheckBoxValues_ABoolColumnFollowsAnInvertedMapping()
        {
            // as the designer sets them (strings) and as code sets them (bools)
            foreach (var map in new[] { new TranslateValues { Checked = "False", Unchecked = "True" }, new TranslateValues { Checked = false, Unchecked = true } })
            {
                Assert.Equal(CheckState.Unchecked, map.ValueToCheckState(true, false));
                Assert.Equal(CheckState.Checked, map.ValueToCheckState(false, false));
            }
            var plain = new TranslateValues();
            Assert.Equal(CheckState.Checked, plain.ValueToCheckState(true, false));
            Assert.Equal(CheckState.Unchecked, plain.ValueToCheckState(false, false));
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

        // stored text loses the blanks the mask begins with; the space inside the mask is no leading blank
        [Fact]
        public void EditMask_StoredTextGetsBackOnlyTheLeadingBlanksOfTheMask()
        {
            using (var host = new Host())
            {
                var mask = host.Mask;
                mask.EditMask = "  00 00";
                Assert.Equal("  12 34", mask.FormatStoredContent("12 34"));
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

        // the separator typed after "1,2" of "1,234" makes the two digits right of the caret the fraction
        [Fact]
        public void NumericInput_TheDecimalSeparatorTypedBetweenGroupedDigitsSplitsTheNumberAtTheCaret()
        {
            using (var host = new Host())
            {
                var numbers = new NumericInputHelper(host);
                Assert.True(numbers.SetFormat(FormatTypeEnum.StandardNumber, null, typeof(decimal)));
                numbers.SetData(0m);
                host.SelectAll();
                foreach (char c in "1234")
                    numbers.OnKeyPress(new KeyPressEventArgs(c));
                Assert.Equal("1,234", host.Text);
                host.Select(3, 0);
                numbers.OnKeyPress(new KeyPressEventArgs('.'));
                Assert.Equal(12.34m, numbers.GetData());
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

        // a calculator standing on its own (no drop-down around it) has no root: navigating from it finds nothing
        [Fact]
        public void UiAutomation_ACalculatorWithoutItsDropDownNavigatesToNothing()
        {
            using (var calculator = new NumericEditCalculator())
            {
                object calc = Uia(calculator);
                Assert.Null(Call(calc, "Navigate", 0));            // NavigateDirection.Parent
                Assert.Null(Call(calc, "Navigate", 1));            // NextSibling
                Assert.Null(Call(calc, "Navigate", 3));            // FirstChild: its keys are no UI Automation children
            }
        }

        // the typed text the IME or a paste leaves is compared with the text before it: the common prefix and suffix
        // end at the first character that differs, so the changed span holds every character that changed
        [Fact]
        public void TextDiff_TheChangedSpanEndsTheCommonPrefixAndSuffixAtTheFirstDifference()
        {
            Type type = typeof(C1TextBox).Assembly.GetType("TextDiffTracker");
            // "ab" of "abcd" pasted over by "xb", the caret after the paste
            object tracker = Activator.CreateInstance(type, "abcd", 4, 0);
            type.GetMethod("SetText").Invoke(tracker, new object[] { "xbcd", 2, 0 });
            Assert.Equal(0, type.GetProperty("CommonPrefixLength").GetValue(tracker));
            Assert.Equal("abcd", type.GetProperty("OldChangedText").GetValue(tracker));
            Assert.Equal("xbcd", type.GetProperty("NewChangedText").GetValue(tracker));

            // the caret at the start, "a" and "c" replaced after it
            tracker = Activator.CreateInstance(type, "abcd", 0, 0);
            type.GetMethod("SetText").Invoke(tracker, new object[] { "xbyd", 0, 0 });
            Assert.Equal("abc", type.GetProperty("OldChangedText").GetValue(tracker));
            Assert.Equal("xby", type.GetProperty("NewChangedText").GetValue(tracker));
        }

        // a navigator button disposed leaves its toolbar
        [Fact]
        public void NavigatorButton_DisposedLeavesItsToolbar()
        {
            using (var toolBar = new ToolStrip())
            {
                var button = (ToolStripItem)Activator.CreateInstance(typeof(C1TextBox).Assembly.GetType("HighlightingToolButton"), 1);
                toolBar.Items.Add(button);
                button.Dispose();
                Assert.True(button.IsDisposed);
                Assert.Empty(toolBar.Items);
            }
        }

        // a drop-down item disposed leaves its parent item's list
        [Fact]
        public void DropDownItem_DisposedLeavesItsParentsItems()
        {
            using (var parent = new DropDownItem())
            {
                var child = new DropDownItem();
                parent.Items.Add(child);
                parent.Items.Add(new DropDownItem());
                child.Dispose();
                Assert.Equal(1, parent.Items.Count);
                Assert.DoesNotContain(child, parent.Items.Cast<DropDownItem>());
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

        // a theme with a border thickness, applied to a label the first time, adds the border to the label's padding
        [Fact]
        public void Label_AThemeBorderIsAddedToThePaddingTheFirstTime()
        {
            var theme = new C1.Win.C1Themes.C1Theme();
            C1.Win.C1Themes.ThemeItem item = theme;
            foreach (string name in new[] { "GaldaZo", "C1Label", "Default", "Border" })
                item.Children.AddInt(item = new C1.Win.C1Themes.ThemeItem(name));
            var thickness = new C1.Win.C1Themes.ThicknessProp { Name = "Thickness" };
            item.Children.AddInt(thickness);
            thickness.Value = new Padding(3);
            using (var label = new C1Label(true))
            {
                label.Padding = new Padding(2);
                label.ThemeChanged(theme);
                Assert.Equal(new Padding(5), ((Control)label).Padding);
            }
        }

        // a style whose image strips are not among the resources gives no image instead of throwing
        [Fact]
        public void VisualStyleImages_AMissingStripGivesNoImage()
        {
            Assert.Null(VisualStyleImages.GetInstance(VisualStyle.Office2010Blue).GetDropDownArrow(DropDownArrowState.Normal));
            Assert.Null(VisualStyleImageCache.GetInstance(VisualStyle.Office2010Blue).GetDropDownArrowImage(DropDownArrowState.Normal));
        }

        // the auto-suggest string list answers S_OK (0) for a full batch and S_FALSE (1) once it runs out
        [Fact]
        public void StringEnumerator_AnswersOkOnlyForAFullBatch()
        {
            var list = new StringEnumeratorCOM();
            list.SetItems(new[] { "apple", "apricot" });
            var strings = new string[2];
            Assert.Equal(0, list.Next(2, strings, IntPtr.Zero));
            Assert.Equal(new[] { "apple", "apricot" }, strings);
            Assert.Equal(1, list.Next(1, strings, IntPtr.Zero));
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

    // The editors on a shown form, driven by the messages a user's keys and clicks send them, behind their licence
    // check: each editor is made as its constructors make it once C1TextBox's check has passed. No exception may reach
    // the message loop (Mono's Windows Forms reports it there and goes on).
    public class EditorTests : IDisposable
    {
        const BindingFlags Private = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        const int WM_KEYDOWN = 0x100, WM_CHAR = 0x102, WM_LBUTTONDOWN = 0x201, WM_LBUTTONUP = 0x202;
        private readonly List<Exception> _errors = new List<Exception>();
        private readonly Form _form = new Form();

        public EditorTests()
        {
            Application.ThreadException += OnThreadException;
        }

        private void OnThreadException(object sender, System.Threading.ThreadExceptionEventArgs e)
        {
            _errors.Add(e.Exception);
        }

        public void Dispose()
        {
            _form.Dispose();
            Application.ThreadException -= OnThreadException;
            Assert.Empty(_errors);
        }

        // the constructor up to the licence check that refuses it
        static T Refused<T>() where T : Control
        {
            var control = (T)FormatterServices.GetUninitializedObject(typeof(T));
            var e = Assert.Throws<TargetInvocationException>(() => typeof(T).GetConstructor(Type.EmptyTypes).Invoke(control, null));
            Assert.IsType<LicenseException>(e.InnerException);
            return control;
        }

        // each class's Init from C1TextBox down (and the combo's Initialize, which comes before its own check)
        static T Editor<T>() where T : C1TextBox
        {
            var box = Refused<T>();
            var types = new List<Type>();
            for (Type t = typeof(T); t != typeof(TextBox); t = t.BaseType)
                types.Insert(0, t);
            foreach (Type t in types)
                foreach (string init in new[] { "Initialize", "Init" })
                    t.GetMethod(init, Private, null, Type.EmptyTypes, null)?.Invoke(box, null);
            box.Culture = 1033;     // en-US
            return box;
        }

        void Show(params Control[] controls)
        {
            for (int i = 0; i < controls.Length; i++)
            {
                controls[i].Top = 30 * i;
                _form.Controls.Add(controls[i]);
            }
            _form.Show();
            Application.DoEvents();
        }

        // a message as the message loop hands it on
        static void Send(Control c, int msg, int wParam, Point p = default(Point))
        {
            var m = Message.Create(c.Handle, msg, (IntPtr)wParam, (IntPtr)((p.Y << 16) | (p.X & 0xFFFF)));
            if (!c.PreProcessMessage(ref m))
                typeof(Control).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(c, new object[] { m });
            Application.DoEvents();
        }

        static void KeyIn(Control c, string text)
        {
            c.Focus();
            foreach (char ch in text)
                Send(c, WM_CHAR, ch);
        }

        static void Click(Control c, Point p)
        {
            Cursor.Position = c.PointToScreen(p);
            Send(c, WM_LBUTTONDOWN, 1, p);
            Send(c, WM_LBUTTONUP, 0, p);
        }

        // a click as the mouse makes it: the X server's button press and release at the point of the screen, sent to
        // the window there (a control's client window, or the whole window round it), which Mono's X11 driver makes
        // into the window messages (client, or non-client after its hit test)
        static void RealClick(Control c, Point p)
        {
            Cursor.Position = p = c.PointToScreen(p);
            // from the control's own X window (the parent of its client window), not the root's topmost window at the
            // point, which may be another test's form
            IntPtr root, window, children, child;
            int n, x, y;
            XQueryTree(X, c.Handle, out root, out window, out children, out n);
            if (children != IntPtr.Zero) XFree(children);
            while (XTranslateCoordinates(X, root, window, p.X, p.Y, out x, out y, out child) && child != IntPtr.Zero)
                window = child;
            XTranslateCoordinates(X, root, window, p.X, p.Y, out x, out y, out child);
            foreach (int type in new[] { 4, 5 })    // ButtonPress, ButtonRelease
            {
                var e = new XButtonEvent { type = type, display = X, window = window, root = root, x = x, y = y, x_root = p.X, y_root = p.Y, state = type == 5 ? 0x100u : 0, button = 1, same_screen = 1 };
                XSendEvent(X, window, true, (IntPtr)(type == 4 ? 1 << 2 : 1 << 3), ref e);
                XSync(X, false);
                for (int i = 0; i < 5; i++)
                {
                    System.Threading.Thread.Sleep(20);
                    Application.DoEvents();
                }
            }
        }

        static readonly IntPtr X = XOpenDisplay(IntPtr.Zero);

        [StructLayout(LayoutKind.Sequential, Size = 192)]    // XEvent
        struct XButtonEvent
        {
            public int type;
            public IntPtr serial;
            public int send_event;
            public IntPtr display, window, root, subwindow, time;
            public int x, y, x_root, y_root;
            public uint state, button;
            public int same_screen;
        }

        [DllImport("libX11.so.6")] static extern IntPtr XOpenDisplay(IntPtr name);
        [DllImport("libX11.so.6")] static extern IntPtr XDefaultRootWindow(IntPtr display);
        [DllImport("libX11.so.6")] static extern bool XTranslateCoordinates(IntPtr display, IntPtr src, IntPtr dest, int x, int y, out int destX, out int destY, out IntPtr child);
        [DllImport("libX11.so.6")] static extern int XSendEvent(IntPtr display, IntPtr window, bool propagate, IntPtr mask, ref XButtonEvent e);
        [DllImport("libX11.so.6")] static extern int XSync(IntPtr display, bool discard);
        [DllImport("libX11.so.6")] static extern int XQueryTree(IntPtr display, IntPtr w, out IntPtr root, out IntPtr parent, out IntPtr children, out int count);
        [DllImport("libX11.so.6")] static extern int XFree(IntPtr data);

        static Point Center(Rectangle r)
        {
            return new Point(r.X + r.Width / 2, r.Y + r.Height / 2);
        }

        // a click on the drop-down button, which the editor draws beside its text (in window coordinates)
        static void ClickDropDownButton(C1DropDownControl box)
        {
            var button = (Rectangle)typeof(C1DropDownControl).GetField("_comboButtonPlace", Private).GetValue(box);
            Point p = Center(button);
            p.Offset(-box.LastClientRect.left, -box.LastClientRect.top);
            Click(box, p);
            Assert.True(box.DroppedDown);
            Assert.True(box.DropDownForm.Visible);
        }

        [Fact]
        public void TextBox_TakesTypedDigitsInItsMaskAndFormatsATypedAmount()
        {
            var phone = Editor<C1TextBox>();
            phone.EditMask = "(999) 000-0000";
            var amount = Editor<C1TextBox>();
            amount.DataType = typeof(decimal);
            amount.FormatType = FormatTypeEnum.Currency;
            Show(phone, amount);

            KeyIn(phone, "555123");
            Assert.Equal("(555) 123-____", phone.Text);
            KeyIn(phone, "4567");
            Assert.Equal("(555) 123-4567", phone.Text);
            KeyIn(amount, "1234.5");
            Assert.Equal("(555) 123-4567", phone.Value);
            phone.Focus();
            Assert.Equal(1234.5m, amount.Value);
            Assert.Equal("$1,234.50", amount.Text);
        }

        [Fact]
        public void TextBox_AnIncompleteMaskIsRefusedOnLeavingWithoutABeep()
        {
            var phone = Editor<C1TextBox>();
            phone.EditMask = "(999) 000-0000";
            phone.ErrorInfo.BeepOnError = true;     // no beep off Win32
            phone.ErrorInfo.ShowErrorMessage = false;
            ErrorReasonEnum reason = ErrorReasonEnum.NoErrors;
            phone.ValidationError += (o, e) => reason = e.Reason;
            Show(phone, new TextBox());
            KeyIn(phone, "555");
            _form.Controls[1].Focus();
            Application.DoEvents();
            Assert.Equal(ErrorReasonEnum.EditMaskError, reason);
            Assert.Equal(DBNull.Value, phone.Value);
        }

        [Fact]
        public void TextBox_ParsesWithoutAnErrorInfoAndHoldsAFullWidthCharacterUnderAByteLimitOfOne()
        {
            var phone = Editor<C1TextBox>();
            phone.EditMask = "(999) 000-0000";
            phone.ErrorInfo.ShowErrorMessage = false;
            var name = Editor<C1TextBox>();
            name.MaxLengthUnit = LengthUnit.Byte;
            Show(phone, name);
            KeyIn(phone, "555");
            object value;
            Assert.Equal(ErrorReasonEnum.EditMaskError, phone.ParseContent(out value, null));

            name.Text = "\u3042";
            name.MaxLength = 1;
            KeyIn(name, "b");
            Assert.Equal("\u3042", name.Text);
        }

        // a bool (a bit column's value, say) set on a long editor is held as a long
        [Fact]
        public void TextBox_ABoolSetOnALongEditorIsHeldAsALong()
        {
            var flag = Editor<C1TextBox>();
            flag.DataType = typeof(long);
            flag.Value = true;
            Assert.Equal(1L, Assert.IsType<long>(flag.Value));
        }

        [Fact]
        public void ComboBox_AnItemSetInItsBoundListIsShown()
        {
            var combo = Editor<C1ComboBox>();
            combo.ItemsDataSource = new List<string> { "red", "green" };
            combo.Items[1] = "blue";
            Assert.Equal("blue", combo.Items[1]);
        }

        [Fact]
        public void NumericEdit_FormatsATypedValueAndTakesItsCalculatorsResult()
        {
            var number = Editor<C1NumericEdit>();
            number.FormatType = FormatTypeEnum.StandardNumber;
            Show(number, new TextBox());
            KeyIn(number, "1234.5");
            _form.Controls[1].Focus();
            Assert.Equal(1234.5m, number.Value);
            Assert.Equal("1,234.50", number.Text);

            ClickDropDownButton(number);
            var dropDown = (DropDownCalculator)number.DropDownForm;
            foreach (string key in new[] { "+", "2", "=" })
                dropDown.Calculator.Controls.OfType<Button>().Single(b => b.Text == key).PerformClick();
            Assert.Equal(1236.5m, dropDown.Calculator.CurValue);
            Send(dropDown, WM_CHAR, '\r');
            Assert.False(number.DroppedDown);
            Assert.Equal(1236.5m, number.Value);
            Assert.Equal("1,236.50", number.Text);
        }

        // a real click on the drop-down button, which lies outside the client area, opens the calculator; its keys,
        // clicked, leave the focus where it was, so Enter closes the drop-down with the result
        [Fact]
        public void NumericEdit_ARealClickOpensTheCalculatorAndEnterTakesTheResultOfItsClickedKeys()
        {
            var number = Editor<C1NumericEdit>();
            Show(number);
            var button = (Rectangle)typeof(C1DropDownControl).GetField("_comboButtonPlace", Private).GetValue(number);
            Point p = Center(button);
            p.Offset(-number.LastClientRect.left, -number.LastClientRect.top);
            RealClick(number, p);
            Assert.True(number.DroppedDown);

            var calculator = ((DropDownCalculator)number.DropDownForm).Calculator;
            foreach (string text in new[] { "1", "2", "+", "5", "=" })
            {
                Button key = calculator.Controls.OfType<Button>().Single(b => b.Text == text);
                RealClick(key, Center(key.ClientRectangle));
            }
            Assert.Equal(17m, calculator.CurValue);
            // Enter as the message loop hands it to the focused control
            Control focused = Application.OpenForms.Cast<Form>().SelectMany(All).Single(c => c.Focused);
            Send(focused, WM_KEYDOWN, (int)Keys.Enter);
            Send(focused, WM_CHAR, '\r');
            Assert.False(number.DroppedDown);
            Assert.Equal(17m, number.Value);
        }

        // a UI Automation client sets the numeric editor's value as a number: the editor holds that number, not the
        // number its text form gives back
        [Fact]
        public void NumericEdit_AValueSetThroughUiAutomationIsKeptWhole()
        {
            var number = Editor<C1NumericEdit>();
            number.DataType = typeof(double);
            object provider = typeof(C1NumericEdit).GetMethod("CreateUiaProvider", Private).Invoke(number, null);
            provider.GetType().GetMethod("SetValue", new[] { typeof(double) }).Invoke(provider, new object[] { 1.0 / 3 });
            Assert.Equal(1.0 / 3, Assert.IsType<double>(number.Value));
            number.Dispose();
        }

        [Fact]
        public void DateEdit_TakesTheDayPickedInItsCalendar()
        {
            var date = Editor<C1DateEdit>();
            date.FormatType = FormatTypeEnum.ShortDate;
            date.Value = new DateTime(2024, 2, 10);
            Show(date);
            GiveCalendar((DropDownCalendar)date.DropDownForm);

            ClickDropDownButton(date);
            var day = All(date.DropDownForm).OfType<C1OneMonthCalendar.DayLabel>().Single(d => d.Visible && d.DateTime == new DateTime(2024, 2, 20));
            Click(day, Center(day.ClientRectangle));
            Assert.False(date.DroppedDown);
            Assert.Equal(new DateTime(2024, 2, 20), date.Value);
            Assert.Equal("2/20/2024", date.Text);
        }

        [Fact]
        public void DateEdit_SpinsAFocusedDateOneDayWithOneClickEvent()
        {
            var date = Editor<C1DateEdit>();
            date.FormatType = FormatTypeEnum.ShortDate;
            date.DropDownStyle = DropDownStyle.DropDownList;
            date.Value = new DateTime(2024, 2, 10);
            int clicks = 0;
            date.UpDownButtonClick += (o, a) => clicks++;
            Show(date);
            date.Focus();
            Application.DoEvents();
            Assert.True(date.Focused);

            date.SpinUp();
            Assert.Equal(new DateTime(2024, 2, 11), date.Value);
            date.SpinDown();
            date.SpinDown();
            Assert.Equal(new DateTime(2024, 2, 9), date.Value);
            Assert.Equal(3, clicks);
        }

        [Fact]
        public void DateEdit_ItsCalendarCanStandInAPanel()
        {
            var panel = new Panel();
            panel.Controls.Add(Calendar());
            Show(panel);
        }

        // the drop-down's calendar as DropDownCalendar's InitializeComponent makes it, once the licence check of the
        // calendar's year box (a C1NumericEdit made in a field initializer, the calendar's first work) has passed
        static void GiveCalendar(DropDownCalendar dropDown)
        {
            var calendar = Calendar();
            typeof(DropDownCalendar).GetField("m_monthCalendar", Private).SetValue(dropDown, calendar);
            dropDown.Controls.Add(calendar);
            var picked = typeof(DropDownCalendar).GetMethod("m_monthCalendar_DateSelected", Private);
            calendar.DateValueSelected += (o, a) => picked.Invoke(dropDown, new[] { o, a });
        }

        static DateEditMonthCalendar Calendar()
        {
            var calendar = (DateEditMonthCalendar)FormatterServices.GetUninitializedObject(typeof(DateEditMonthCalendar));
            var e = Assert.Throws<TargetInvocationException>(() => typeof(DateEditMonthCalendar).GetConstructor(Type.EmptyTypes).Invoke(calendar, null));
            Assert.IsType<LicenseException>(e.InnerException);
            typeof(DateEditMonthCalendar).GetField("_yearUpDown", Private).SetValue(calendar, Editor<C1NumericEdit>());
            typeof(DateEditMonthCalendar).GetField("_rightToLeft", Private).SetValue(calendar, RightToLeft.Inherit);
            typeof(ContainerControl).GetConstructor(Type.EmptyTypes).Invoke(calendar, null);
            typeof(DateEditMonthCalendar).GetMethod("PreInitialize", Private).Invoke(calendar, null);
            return calendar;
        }

        static IEnumerable<Control> All(Control c)
        {
            return c.Controls.Cast<Control>().SelectMany(child => new[] { child }.Concat(All(child)));
        }

        [Fact]
        public void ComboBox_SelectsTheItemClickedInItsList()
        {
            var combo = Editor<C1ComboBox>();
            combo.Items.Add("red");
            combo.Items.Add("green");
            combo.Items.Add("blue");
            Show(combo);

            ClickDropDownButton(combo);
            var list = All(combo.DropDownForm).OfType<C1.Framework.XView>().Single();
            Assert.Equal(3, list.Element.Children.Count);
            Point p = Center(list.GetBounds(list.Element.Children[1]));
            // the drop-down's message filter lets a click on its own list through
            var down = Message.Create(list.Handle, WM_LBUTTONDOWN, (IntPtr)1, (IntPtr)((p.Y << 16) | p.X));
            Assert.False(((IMessageFilter)combo.DropDownForm).PreFilterMessage(ref down));
            Click(list, p);
            Assert.False(combo.DroppedDown);
            Assert.Equal(1, combo.SelectedIndex);
            Assert.Equal("green", combo.Text);
        }

        [Fact]
        public void ComboBox_OpensItsListWithImagesAddedWithoutKeys()
        {
            var combo = Editor<C1ComboBox>();
            combo.ItemsImageList = new ImageList();
            combo.ItemsImageList.Images.Add(new Bitmap(16, 16));
            combo.ItemsImageList.Images.Add(new Bitmap(16, 16));
            combo.Items.AddRange(new object[] { "red", "green" });
            Show(combo);
            ClickDropDownButton(combo);
            Assert.Equal(2, All(combo.DropDownForm).OfType<C1.Framework.XView>().Single().Element.Children.Count);
        }

        [Fact]
        public void DropDown_AClickOutsideItClosesItWithoutChange()
        {
            var combo = Editor<C1ComboBox>();
            combo.Items.Add("red");
            var other = new TextBox();
            Show(combo, other);
            ClickDropDownButton(combo);
            // the click on another control of the form is swallowed by the drop-down's message filter, which closes it
            var down = Message.Create(other.Handle, WM_LBUTTONDOWN, (IntPtr)1, IntPtr.Zero);
            Assert.True(((IMessageFilter)combo.DropDownForm).PreFilterMessage(ref down));
            Assert.False(combo.DroppedDown);
            Assert.False(combo.DropDownForm.Visible);
            Assert.Equal(-1, combo.SelectedIndex);
        }

        void ShowFocused(Control control)
        {
            Show(control);
            control.Focus();
            Application.DoEvents();
            Assert.True(control.Focused);
        }

        [Fact]
        public void NumericEdit_SpinsAFocusedValueOneIncrementWithOneClickEvent()
        {
            var number = Editor<C1NumericEdit>();
            number.Value = 5m;
            int clicks = 0;
            number.UpDownButtonClick += (o, a) => clicks++;
            ShowFocused(number);

            number.SpinUp();
            Assert.Equal(6m, number.Value);
            number.SpinDown();
            number.SpinDown();
            Assert.Equal(4m, number.Value);
            Assert.Equal(3, clicks);
        }

        // a weekday name alone has no field the caret can select, so the initial field is not found
        [Fact]
        public void DateEdit_AWeekdayOnlyFormatTakesTheFocus()
        {
            var date = Editor<C1DateEdit>();
            date.FormatType = FormatTypeEnum.CustomFormat;
            date.CustomFormat = "dddd";
            date.InitialField = DateTimeField.DayOfMonth;
            date.Value = new DateTime(2024, 2, 10);
            ShowFocused(date);
            Assert.Equal("Saturday", date.Text);
        }

        [Fact]
        public void ComboBox_ClearingItsItemsClearsASelectionPastTheFirstItem()
        {
            var combo = Editor<C1ComboBox>();
            combo.Items.AddRange(new object[] { "red", "green", "blue" });
            combo.SelectedIndex = 2;
            combo.Items.Clear();
            Assert.Equal(-1, combo.SelectedIndex);
        }

        [Fact]
        public void ComboBox_RemovingItemsBeforeTheSelectionKeepsTheSelectedItem()
        {
            var combo = Editor<C1ComboBox>();
            combo.Items.AddRange(new object[] { "red", "green", "blue", "black" });
            combo.SelectedIndex = 3;
            combo.Items.RemoveAt(2);
            Assert.Equal(2, combo.SelectedIndex);
            combo.Items.RemoveAt(0);
            Assert.Equal(1, combo.SelectedIndex);
            Assert.Equal("black", combo.SelectedItem);
        }

        [Fact]
        public void ComboBox_ClearingTheSelectedIndexReportsTheSelectedItemChange()
        {
            var combo = Editor<C1ComboBox>();
            combo.Items.AddRange(new object[] { "red", "green" });
            combo.SelectedIndex = 1;
            int changes = 0;
            combo.SelectedItemChanged += (o, a) => changes++;
            combo.SelectedIndex = -1;
            Assert.Null(combo.SelectedItem);
            Assert.Equal(1, changes);
        }

        [Fact]
        public void RangeSlider_AMinimumAboveTheRangeMovesBothValuesUpToIt()
        {
            var slider = Refused<C1RangeSlider>();
            slider.UpperValue = 50;
            slider.LowerValue = 20;
            slider.Minimum = 80;
            Assert.Equal(80, slider.LowerValue);
            Assert.Equal(80, slider.UpperValue);

            slider.Maximum = 200;
            slider.Minimum = 150;
            slider.Maximum = 120;
            Assert.Equal(150, slider.Minimum);
            Assert.True(slider.Maximum > slider.Minimum);
        }
    }
}

namespace NetFx.Tests
{
    // The colour picker behind its licence check, with its drop-down: the drop-down's pages are docking tabs of
    // C1.Win.CalviNix, whose own check refuses as the drop-down's InitializeComponent makes the first of them, so the
    // drop-down is the form up to that check with its two colour lists and custom editor made and hooked as
    // InitializeComponent and the constructor do, shown on a form of their own.
    public class ColorPickerTests : IDisposable
    {
        const BindingFlags Private = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private readonly Form _pages = new Form();
        private readonly C1ColorPicker _picker = (C1ColorPicker)FormatterServices.GetUninitializedObject(typeof(C1ColorPicker));
        private readonly C1ColorPickerDropDownForm _dropDown = (C1ColorPickerDropDownForm)FormatterServices.GetUninitializedObject(typeof(C1ColorPickerDropDownForm));
        private readonly ListBox _web, _system;
        private readonly C1CustomColorEditor _custom = new C1CustomColorEditor();

        public ColorPickerTests()
        {
            Refused(_picker);
            Refused(_dropDown);
            var form = typeof(C1ColorPickerDropDownForm);
            _web = New("clbWebColors", "ShowColors", 2);
            _system = New("clbSystemColors", "ShowColors", 1);
            form.GetField("customColorEditor1", Private).SetValue(_dropDown, _custom);
            _web.SelectedIndexChanged += Handler("clbWebColors_SelectedIndexChanged");
            _system.SelectedIndexChanged += Handler("clbSystemColors_SelectedIndexChanged");
            _custom.ColorSelected += Handler("customColorEditor1_ColorSelected");
            _custom.ColorChanged += Handler("customColorEditor1_ColorChanged");
            _pages.Controls.AddRange(new Control[] { _web, _system, _custom });
            _system.Left = 300;
            _custom.Top = 300;

            // the picker's Init chain from C1TextBox down; C1DropDownControl's stops where it makes its drop-down
            foreach (Type t in new[] { typeof(C1TextBox), typeof(C1DropDownControl), typeof(C1BasePicker), typeof(C1ColorPicker) })
            {
                MethodInfo init = t.GetMethod("Init", Private, null, Type.EmptyTypes, null);
                if (t != typeof(C1DropDownControl))
                {
                    init?.Invoke(_picker, null);
                    continue;
                }
                Refused(() => init.Invoke(_picker, null));
                t.GetField("_buttonImages", Private).SetValue(_picker, Activator.CreateInstance(typeof(ButtonImages), Private | BindingFlags.Public, null, new object[] { _picker }, null));
                _picker.DropDownForm = _dropDown;
            }
            _pages.Controls.Add(_picker);
            _picker.Top = 600;
            _pages.Show();
            Application.DoEvents();
        }

        public void Dispose()
        {
            _pages.Dispose();
        }

        static void Refused(object instance)
        {
            Refused(() => instance.GetType().GetConstructor(Type.EmptyTypes).Invoke(instance, null));
        }

        static void Refused(Action a)
        {
            Exception e = Assert.Throws<TargetInvocationException>(a);
            while (e is TargetInvocationException)
                e = e.InnerException;
            Assert.IsType<LicenseException>(e);
        }

        ListBox New(string field, string property, int set)
        {
            FieldInfo f = typeof(C1ColorPickerDropDownForm).GetField(field, Private);
            var list = (ListBox)Activator.CreateInstance(f.FieldType, true);
            list.GetType().GetProperty(property).SetValue(list, Enum.ToObject(list.GetType().GetProperty(property).PropertyType, set));
            list.Height = 300;
            f.SetValue(_dropDown, list);
            return list;
        }

        EventHandler Handler(string name)
        {
            return (EventHandler)Delegate.CreateDelegate(typeof(EventHandler), _dropDown, typeof(C1ColorPickerDropDownForm).GetMethod(name, Private));
        }

        static Color Selected(ListBox list)
        {
            return (Color)list.GetType().GetProperty("SelectedColor").GetValue(list);
        }

        static int IndexOf(ListBox list, Color c)
        {
            for (int i = 0; i < list.Items.Count; i++)
            {
                list.SelectedIndex = i;
                if (Selected(list) == c)
                    return i;
            }
            return -1;
        }

        [Fact]
        public void TakesAColorPickedInItsListsAndTheOneMadeInItsCustomEditor()
        {
            int red = IndexOf(_web, Color.Red);         // each selection reaches the picker at once
            _picker.Color = Color.Blue;
            Assert.Equal(Color.Blue, Selected(_web));
            _web.SelectedIndex = red;
            Assert.Equal(Color.Red, _picker.Color);
            Assert.Equal("Red", _picker.Text);
            Assert.Equal(-1, _system.SelectedIndex);

            _system.SelectedIndex = IndexOf(_system, SystemColors.Window);
            Assert.Equal(SystemColors.Window, _picker.Color);
            Assert.Equal(-1, _web.SelectedIndex);

            // parts typed in the custom editor change its colour only; its OK button takes it
            var parts = _custom.Controls.OfType<NumericUpDown>().ToArray();
            parts[0].Value = 255;
            parts[1].Value = 10;
            parts[2].Value = 20;
            parts[3].Value = 30;
            Assert.Equal(SystemColors.Window, _picker.Color);
            _custom.Controls.OfType<Button>().Single(b => b.Text == "OK").PerformClick();
            Assert.Equal(Color.FromArgb(255, 10, 20, 30), _picker.Color);
            Assert.Equal("10; 20; 30", _picker.Text);
            Assert.Equal(-1, _system.SelectedIndex);
        }

        [Fact]
        public void TheTransparentColorIsTakenOnlyWhereAllowed()
        {
            Button transparent = _custom.Controls.OfType<Button>().Single(b => b.Text == "Transparent");
            transparent.PerformClick();
            Assert.Equal(Color.Transparent, _picker.Color);
            Assert.Equal(Color.Transparent, Selected(_web));

            _picker.Color = Color.Red;
            _picker.AllowTransparent = false;
            _custom.AllowTransparent = _picker.AllowTransparent;     // as the drop-down does when shown
            Assert.False(transparent.Visible);
            _picker.Color = Color.Transparent;
            Assert.Equal(Color.White, _picker.Color);
        }
    }
}
