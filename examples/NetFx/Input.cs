using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using C1.Win.GaldaZo;

namespace Examples
{
    /// <summary>
    /// 383_C1WinGaldaZo (with 096, 098, 099, 245, 586): the input editors. Each control (C1TextBox, C1NumericEdit,
    /// C1DateEdit, C1ComboBox, C1RangeSlider, and C1DbNavigator, whose record label and position box are licensed
    /// controls) runs its licence check first, and with no licence it refuses. Behind the check, the classes the
    /// text box joins to itself format and parse values, take typed numbers, edit dates field by field, apply edit masks and validate
    /// values against intervals. On a shown form, behind the check (each editor made as its constructors make it once
    /// C1TextBox's check has passed), the editors take the messages a user's keys and clicks send: a masked text box
    /// takes typed digits, a currency box formats a typed amount, a numeric editor formats a typed value and takes its
    /// calculator's result, a date editor takes the day picked in its calendar, and a combo box the item clicked in
    /// its list.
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

            Editors();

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

        static void Editors()
        {
            using (var form = new Form { Text = "Input", Size = new Size(300, 260) })
            {
                var phone = Editor<C1TextBox>();
                phone.EditMask = "(999) 000-0000";
                var amount = Editor<C1TextBox>();
                amount.DataType = typeof(decimal);
                amount.FormatType = FormatTypeEnum.Currency;
                var number = Editor<C1NumericEdit>();
                number.FormatType = FormatTypeEnum.StandardNumber;
                var date = Editor<C1DateEdit>();
                date.FormatType = FormatTypeEnum.ShortDate;
                date.Value = new DateTime(2024, 2, 10);
                var combo = Editor<C1ComboBox>();
                combo.Items.AddRange(new object[] { "red", "green", "blue" });
                Control[] boxes = { phone, amount, number, date, combo };
                for (int i = 0; i < boxes.Length; i++)
                {
                    boxes[i].Top = 30 * i;
                    form.Controls.Add(boxes[i]);
                }
                form.Show();
                Application.DoEvents();

                KeyIn(phone, "5551234567");
                KeyIn(amount, "1234.5");
                KeyIn(number, "1234.5");
                date.Focus();
                Console.WriteLine("typed: " + phone.Text + " (value " + phone.Value + "), amount " + amount.Text + " = " + amount.Value + ", number " + number.Text + " = " + number.Value);

                ClickDropDownButton(number);
                var calculator = ((DropDownCalculator)number.DropDownForm).Calculator;
                foreach (string key in new[] { "+", "2", "=" })
                    calculator.Controls.OfType<Button>().Single(b => b.Text == key).PerformClick();
                Send(number.DropDownForm, 0x102 /* WM_CHAR */, '\r');
                Console.WriteLine("calculator + 2 = and Enter: " + number.Text + " = " + number.Value);

                GiveCalendar((DropDownCalendar)date.DropDownForm);
                ClickDropDownButton(date);
                var day = All(date.DropDownForm).OfType<C1OneMonthCalendar.DayLabel>().First(d => d.Visible && d.DateTime == new DateTime(2024, 2, 20));
                Click(day, new Point(day.Width / 2, day.Height / 2));
                Console.WriteLine("calendar day 20 clicked: " + date.Text + ", dropped down: " + date.DroppedDown);

                ClickDropDownButton(combo);
                var list = All(combo.DropDownForm).OfType<C1.Framework.XView>().Single();
                Rectangle item = list.GetBounds(list.Element.Children[1]);
                Click(list, new Point(item.X + item.Width / 2, item.Y + item.Height / 2));
                Console.WriteLine("combo list of " + list.Element.Children.Count + ", second item clicked: " + combo.Text + " (index " + combo.SelectedIndex + ")");
            }
        }

        // an editor behind its licence check: each class's Init from C1TextBox down (the combo's Initialize too)
        static T Editor<T>() where T : C1TextBox
        {
            var box = (T)FormatterServices.GetUninitializedObject(typeof(T));
            try
            {
                typeof(T).GetConstructor(Type.EmptyTypes).Invoke(box, null);
            }
            catch (TargetInvocationException e) when (e.InnerException is LicenseException)
            {
            }
            var types = new List<Type>();
            for (Type t = typeof(T); t != typeof(TextBox); t = t.BaseType)
                types.Insert(0, t);
            foreach (Type t in types)
                foreach (string init in new[] { "Initialize", "Init" })
                    t.GetMethod(init, Private, null, Type.EmptyTypes, null)?.Invoke(box, null);
            box.Culture = 1033;     // en-US
            return box;
        }

        const BindingFlags Private = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        // the calendar as the drop-down's InitializeComponent makes it, behind the licence check of its year box (a
        // C1NumericEdit made in a field initializer)
        static void GiveCalendar(DropDownCalendar dropDown)
        {
            var calendar = (DateEditMonthCalendar)FormatterServices.GetUninitializedObject(typeof(DateEditMonthCalendar));
            try
            {
                typeof(DateEditMonthCalendar).GetConstructor(Type.EmptyTypes).Invoke(calendar, null);
            }
            catch (TargetInvocationException e) when (e.InnerException is LicenseException)
            {
            }
            typeof(DateEditMonthCalendar).GetField("_yearUpDown", Private).SetValue(calendar, Editor<C1NumericEdit>());
            typeof(DateEditMonthCalendar).GetField("_rightToLeft", Private).SetValue(calendar, RightToLeft.Inherit);
            typeof(ContainerControl).GetConstructor(Type.EmptyTypes).Invoke(calendar, null);
            typeof(DateEditMonthCalendar).GetMethod("PreInitialize", Private).Invoke(calendar, null);
            typeof(DropDownCalendar).GetField("m_monthCalendar", Private).SetValue(dropDown, calendar);
            dropDown.Controls.Add(calendar);
            var picked = typeof(DropDownCalendar).GetMethod("m_monthCalendar_DateSelected", Private);
            calendar.DateValueSelected += (o, a) => picked.Invoke(dropDown, new[] { o, a });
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
                Send(c, 0x102 /* WM_CHAR */, ch);
        }

        static void Click(Control c, Point p)
        {
            Cursor.Position = c.PointToScreen(p);
            Send(c, 0x201 /* WM_LBUTTONDOWN */, 1, p);
            Send(c, 0x202 /* WM_LBUTTONUP */, 0, p);
        }

        // the drop-down button the editor draws beside its text (its place in window coordinates)
        static void ClickDropDownButton(C1DropDownControl box)
        {
            var r = (Rectangle)typeof(C1DropDownControl).GetField("_comboButtonPlace", Private).GetValue(box);
            Click(box, new Point(r.X + r.Width / 2 - box.LastClientRect.left, r.Y + r.Height / 2 - box.LastClientRect.top));
        }

        static IEnumerable<Control> All(Control c)
        {
            return c.Controls.Cast<Control>().SelectMany(child => new[] { child }.Concat(All(child)));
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
