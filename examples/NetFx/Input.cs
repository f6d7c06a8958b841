using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using C1.Win.GaldaZo;

namespace Examples
{
    /// <summary>
    /// 383_C1WinGaldaZo (with 096, 098, 099, 245, 586): the input editors. Each control (C1TextBox, C1NumericEdit,
    /// C1DateEdit, C1ComboBox, C1RangeSlider, and C1DbNavigator, whose record label and position box are licensed
    /// controls) runs its licence check first, and with no licence it refuses. Behind the check, the classes the
    /// text box joins to itself format and parse values, take typed numbers, edit dates field by field, apply edit masks and validate
    /// values against intervals.
    /// </summary>
    public static class Input
    {
        public static void Run(string[] args)
        {
            Try("C1TextBox", () => new C1TextBox());
            Try("C1NumericEdit", () => new C1NumericEdit());
            Try("C1DateEdit", () => new C1DateEdit());
            Try("C1ComboBox", () => new C1ComboBox());
            Try("C1RangeSlider", () => new C1RangeSlider());
            Try("C1DbNavigator", () => new C1DbNavigator());
            // the date editor's calendar drop-down: its month calendar's year box is a licensed numeric editor
            using (var dropDown = new DropDownCalendar())
                Try("DropDownCalendar's month calendar", () => dropDown.Calendar);

            // design time: the designer host creates the component and its designer (C1TextBoxDesigner)
            using (var surface = new System.ComponentModel.Design.DesignSurface())
            {
                surface.BeginLoad(typeof(Form));
                var designerHost = (System.ComponentModel.Design.IDesignerHost)surface.GetService(typeof(System.ComponentModel.Design.IDesignerHost));
                try
                {
                    var box = (C1TextBox)designerHost.CreateComponent(typeof(C1TextBox));
                    Console.WriteLine("designer: " + designerHost.GetDesigner(box).GetType().Name);
                }
                catch (Exception e)
                {
                    while (e.InnerException != null) e = e.InnerException;
                    Console.WriteLine("design-time C1TextBox refused by the licence check: " + e.GetType().Name);
                }
            }

            // UI Automation of the numeric drop-down (the form and its calculator are not licensed): the form's provider
            // lists the calculator's provider as its child, and is its root (read through reflection: the providers'
            // interfaces stand in the UI Automation assemblies, which this program does not reference)
            using (var dropDown = new DropDownCalculator())
            {
                NumericEditCalculator calculator = dropDown.Calculator;
                object formUia = typeof(DropDownCalculator).GetProperty("UiaElement").GetValue(dropDown);
                object calcUia = typeof(NumericEditCalculator).GetProperty("UiaElement").GetValue(calculator);
                var children = (Array)formUia.GetType().GetMethod("GetEmbeddedFragmentRoots").Invoke(formUia, null);
                Console.Write("UI Automation: " + formUia.GetType().Name + " has");
                foreach (object child in children)
                    Console.Write(" " + child.GetType().Name);
                Console.WriteLine("; the calculator's root: " + calcUia.GetType().GetProperty("FragmentRoot").GetValue(calcUia).GetType().Name);
            }

            // the ambient visual style: a button the editors create for their drop-downs takes its container's style
            using (var panel = new StyledPanel())
            using (var button = new C1Button(true))
            {
                panel.VisualStyle = VisualStyle.Office2010Blue;
                panel.Controls.Add(button);
                Console.WriteLine("ambient visual style: the panel's " + panel.VisualStyle + " -> the button's " + button.VisualStyle);
            }

            using (var host = new Host())
            {
                var format = new FormatInfo(host, FormatTargetEnum.ForDisplay, e => { }, e => { }, e => { });
                format.FormatType = FormatTypeEnum.Currency;
                Console.WriteLine("Currency: " + format.Format(1234.5m));
                format.FormatType = FormatTypeEnum.LongDate;
                Console.WriteLine("LongDate: " + format.Format(new DateTime(2024, 2, 29)));

                var errors = new ErrorInfo(host);
                var parse = new ParseInfo(host, e => { }, e => { });
                object value;
                Console.WriteLine("parse \"1,234.5\" as decimal: " + (parse.Parse("1,234.5", typeof(decimal), out value, errors) ? value : errors.ErrorMessage));
                Console.WriteLine("parse \"12x\" as int: " + (parse.Parse("12x", typeof(int), out value, errors) ? value : "refused"));

                var numbers = new NumericInputHelper(host);
                numbers.SetFormat(FormatTypeEnum.StandardNumber, null, typeof(decimal));
                numbers.SetData(0m);
                host.SelectAll();
                foreach (char c in "1234.5-")
                    numbers.OnKeyPress(new KeyPressEventArgs(c));
                Console.WriteLine("numeric input \"1234.5-\": " + host.Text + " = " + numbers.GetData());

                var dates = new DateTimeInputHelper(host);
                dates.SetFormat(FormatTypeEnum.CustomFormat, "MM/dd/yyyy");
                dates.SetData(new DateTime(2024, 1, 31), false);
                dates.UpdateText();
                string before = host.Text;
                dates.GoToFirstField(true);
                dates.Inc();
                Console.WriteLine("date input: " + before + ", month up: " + host.Text);

                host.GetMaskInfo().EditMask = "(999) 000-0000";
                Console.WriteLine("edit mask (999) 000-0000: " + host.GetMaskInfo().GetDisplayText("555", false) + " -> " + host.GetMaskInfo().GetDisplayText("5551234567", false));

                var post = new PostValidation(host, e => { }, e => { });
                post.SetItemType(typeof(int), false);   // as C1TextBox does for DataType int
                post.Intervals.Add(new ValueInterval(1, 10, true, false));
                Console.WriteLine("5 in [1,10): " + post.Validate(5, errors) + ", 10 in [1,10): " + post.Validate(10, errors));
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

        private static void Try(string name, Func<Control> create)
        {
            try
            {
                create().Dispose();
                Console.WriteLine(name + " created");
            }
            catch (LicenseException e)
            {
                Console.WriteLine(name + " refused by the licence check: " + e.Message);
            }
        }

        /// <summary>Answers the settings the format, parse and validation classes read from their control, as C1TextBox does.</summary>
        private sealed class Host : Control, IGaldaZoControl
        {
            private readonly MaskInfo _mask;

            public Host()
            {
                _mask = new MaskInfo(this, false);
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
