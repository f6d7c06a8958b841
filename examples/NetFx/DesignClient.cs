using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using C1.Win.Design.Client.Editors.Themes;
using C1.Win.Design.Protocol.Endpoints.GanttView;
using C1.Win.Design.Protocol.Endpoints.Themes;
using C1.Win.Design.Protocol.Endpoints.SuperTooltip;
using C1.Win.Design.Protocol.Endpoints.SuperTooltipBase;
using Microsoft.DotNet.DesignTools.Client;
using Microsoft.DotNet.DesignTools.Client.Proxies;
using Microsoft.DotNet.DesignTools.Protocol;

namespace Examples
{
    /// <summary>
    /// 067_C1: the design client's theme property editor edits a component's theme: it asks the design server (a
    /// handler in this process) for the theme names through the protocol, shows them in its drop-down list, and the
    /// example, playing the property grid's drop-down host, picks one. Then the Gantt view's date-and-time editor,
    /// made from its type name, captions its picker with the server's strings and returns the day and time picked.
    /// Last the flag editor lists a server enum's names (the value as the property grid hands it, an enum proxy) with
    /// the set ones checked, and returns the flags checked. Then the super tooltip editor asks the server for a button's
    /// tooltip and opens its wizard with the tooltip's font and images; the example types the new text and presses OK.
    /// Last the calendar type editor lists the server's calendar types with the current one selected and returns the
    /// one picked.
    /// </summary>
    public static class DesignClient
    {
        sealed class DropDownHost : IWindowsFormsEditorService, IServiceProvider
        {
            public void CloseDropDown() { }
            public void DropDownControl(Control control)
            {
                var list = (ThemeListBox)control;
                Console.WriteLine("the drop-down shows: " + string.Join(" | ", list.Items.Cast<object>().Select(i => i.GetType().GetProperty("ThemeName").GetValue(i))));
                Console.WriteLine("selected: " + list.SelectedThemeName);
                list.SelectedIndex = list.Items.Count - 1;
            }
            public DialogResult ShowDialog(Form dialog) => DialogResult.Cancel;
            public object GetService(Type serviceType) => serviceType == typeof(IWindowsFormsEditorService) ? this : null;
        }

        sealed class DateHost : IWindowsFormsEditorService, IServiceProvider
        {
            public DesignerSession Session;
            public void CloseDropDown() { }
            public void DropDownControl(Control control)
            {
                Control find(string name) => control.Controls.Find(name, true).Single();
                Console.WriteLine("the picker shows: " + find("chkDefault").Text + " | " + find("labTime").Text);
                ((CheckBox)find("chkDefault")).Checked = false;
                ((MonthCalendar)find("mcDate")).SelectionStart = new DateTime(2025, 3, 14);
                ((VScrollBar)find("sbHour")).Value = 24 - 8;
                ((VScrollBar)find("sbMinute")).Value = 60 - 15;
            }
            public DialogResult ShowDialog(Form dialog) => DialogResult.Cancel;
            public object GetService(Type serviceType)
                => serviceType == typeof(IWindowsFormsEditorService) ? this : serviceType == typeof(DesignerSession) ? Session : (object)null;
        }

        sealed class FlagHost : IWindowsFormsEditorService, IServiceProvider
        {
            public void CloseDropDown() { }
            public void DropDownControl(Control control)
            {
                var list = (CheckedListBox)control;
                Console.WriteLine("the flags listed: " + string.Join(" | ", list.Items.Cast<string>().Select((n, i) => list.GetItemChecked(i) ? "[x] " + n : "[ ] " + n)));
                list.SetItemChecked(list.Items.IndexOf("Bottom"), true);
            }
            public DialogResult ShowDialog(Form dialog) => DialogResult.Cancel;
            public object GetService(Type serviceType) => serviceType == typeof(IWindowsFormsEditorService) ? this : null;
        }

        sealed class WizardHost : IWindowsFormsEditorService, IServiceProvider
        {
            public DesignerSession Session;
            public void CloseDropDown() { }
            public void DropDownControl(Control control) { }
            public DialogResult ShowDialog(Form dialog)
            {
                var preview = (C1.Win.SuperTooltip.C1SuperLabelBase)dialog.GetType().GetProperty("PreviewLabel").GetValue(dialog);
                Console.WriteLine(dialog.Text + " shows: " + dialog.GetType().GetProperty("EditValue").GetValue(dialog)
                    + " | images: " + string.Join(", ", preview.Images.Cast<C1.Win.SuperTooltip.ImageEntry>().Select(e => e.Key))
                    + " | font: " + preview.Font.Name + " " + preview.Font.SizeInPoints);
                dialog.GetType().GetProperty("EditValue").SetValue(dialog, "<b>Save</b> the file <img src='res://disk'>");
                return DialogResult.OK;
            }
            public object GetService(Type serviceType)
                => serviceType == typeof(IWindowsFormsEditorService) ? this : serviceType == typeof(DesignerSession) ? Session : (object)null;
        }

        sealed class CalendarHost : IWindowsFormsEditorService, IServiceProvider
        {
            public void CloseDropDown() { }
            public void DropDownControl(Control control)
            {
                var list = (System.Windows.Forms.ListBox)control;
                Console.WriteLine("the calendar types listed: " + string.Join(" | ", list.Items.Cast<object>()) + "; selected: " + list.SelectedItem);
                list.SelectedItem = "JapaneseCalendar";
            }
            public DialogResult ShowDialog(Form dialog) => DialogResult.Cancel;
            public object GetService(Type serviceType) => serviceType == typeof(IWindowsFormsEditorService) ? this : null;
        }

        sealed class Context : ITypeDescriptorContext
        {
            public IDesignerHost Host;
            public object Instance { get; set; }
            public PropertyDescriptor PropertyDescriptor { get; set; }
            public IContainer Container => Host.Container;
            public object GetService(Type serviceType) => serviceType == typeof(IDesignerHost) ? Host : null;
            public void OnComponentChanged() { }
            public bool OnComponentChanging() => true;
        }

        public static void Run(string[] args)
        {
            var connection = new InProcessConnection(new[] { typeof(GetThemeNamesEndpoint).Assembly });
            connection.RegisterHandler<GetThemeNamesRequest, GetThemeNamesResponse>("Themes/GetThemeNames", r =>
            {
                Console.WriteLine("server: theme names asked for " + r.Instance.GetType().Name);
                return new GetThemeNamesResponse(new[] { "Office2016Colorful", "VS2013Light" }, new[] { "Corporate" },
                    "(none)", "(default)", "Built-in themes", "Custom themes");
            });
            using (var surface = new DesignSurface(typeof(Form)))
            {
                var host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
                var button = host.CreateComponent(typeof(Button), "button1");
                var context = new Context { Host = host, Instance = new ObjectProxy(new InProcessClient(connection), button) };
                var value = new ThemePropertyEditor().EditValue(context, new DropDownHost(), "VS2013Light");
                Console.WriteLine("the editor returns: " + value);
            }

            connection = new InProcessConnection(new[] { typeof(GetNullableDateEditUIStringsEndpoint).Assembly });
            connection.RegisterHandler<GetNullableDateEditUIStringsRequest, GetNullableDateEditUIStringsResponse>(
                "GanttView/GetNullableDateEditUIStrings", r => new GetNullableDateEditUIStringsResponse("(Default)", "Time:"));
            var dateEditor = (System.Drawing.Design.UITypeEditor)Activator.CreateInstance(Type.GetType(
                "C1.Win.Design.Client.Editors.GanttView.NullableDateTimeEditor, C1.Win.Design.Client", true), true);
            var start = dateEditor.EditValue(new Context { Instance = new object() },
                new DateHost { Session = new DesignerSession(new InProcessClient(connection)) }, null);
            Console.WriteLine("the Gantt date editor returns: " + ((DateTime)start).ToString("yyyy-MM-dd HH:mm"));

            var flagEditor = (System.Drawing.Design.UITypeEditor)Activator.CreateInstance(Type.GetType(
                "C1.Win.Design.Client.Editors.Generic.FlagEditor, C1.Win.Design.Client", true), true);
            var anchor = flagEditor.EditValue(new Context { PropertyDescriptor = TypeDescriptor.GetProperties(typeof(Control))["Anchor"] },
                new FlagHost(), new EnumProxy(AnchorStyles.Top | AnchorStyles.Left));
            Console.WriteLine("the flag editor returns: " + anchor);

            connection = new InProcessConnection(new[] { typeof(GetSuperTooltipRequest).Assembly });
            var tooltip = new C1.Win.SuperTooltip.C1SuperTooltipBase();
            tooltip.Images.Add("disk", new System.Drawing.Bitmap(16, 16));
            using (var font = new System.Drawing.Font("DejaVu Sans", 10f))
            using (var surface = new DesignSurface(typeof(Form)))
            {
                var host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
                var button = host.CreateComponent(typeof(Button), "saveButton");
                connection.RegisterHandler<GetSuperTooltipRequest, GetSuperTooltipResponse>("SuperTooltip/GetSuperTooltip", r =>
                {
                    Console.WriteLine("server: the tooltip of " + ((Component)r.SuperTooltip).Site.Name + " asked for");
                    return new GetSuperTooltipResponse("ToolTip", tooltip);
                });
                connection.RegisterHandler<GetFontRequest, GetFontResponse>("SuperTooltipBase/GetFont", r => new GetFontResponse(font));
                connection.RegisterHandler<GetImagesCountRequest, GetImagesCountResponse>("SuperTooltipBase/GetImagesCount",
                    r => new GetImagesCountResponse(((C1.Win.SuperTooltip.C1SuperTooltipBase)r.Instance).Images.Count));
                connection.RegisterHandler<GetImageEntryRequest, GetImageEntryResponse>("SuperTooltipBase/GetImageEntry", r =>
                {
                    var entry = ((C1.Win.SuperTooltip.C1SuperTooltipBase)r.Instance).Images[r.Index];
                    return new GetImageEntryResponse(entry.Key, entry.Image);
                });
                var client = new InProcessClient(connection, typeof(ThemePropertyEditor).Assembly);
                var tooltipEditor = (System.Drawing.Design.UITypeEditor)Activator.CreateInstance(Type.GetType(
                    "C1.Win.Design.Client.Editors.SuperTooltip.SuperTooltipEditor, C1.Win.Design.Client", true), true);
                var text = tooltipEditor.EditValue(new Context { Host = host, Instance = client.GetProxy(button) },
                    new WizardHost { Session = new DesignerSession(client) }, "Save");
                Console.WriteLine("the super tooltip editor returns: " + text);
            }

            connection = new InProcessConnection(new[] { typeof(GetSuperTooltipRequest).Assembly });
            connection.RegisterHandler<C1.Win.Design.Protocol.Endpoints.Calendar.GetCalendarTypesRequest, C1.Win.Design.Protocol.Endpoints.Calendar.GetCalendarTypesResponse>(
                "Calendar/GetCalendarTypes", r => new C1.Win.Design.Protocol.Endpoints.Calendar.GetCalendarTypesResponse(0,
                    new object[] { "GregorianCalendar", "JapaneseCalendar", "TaiwanCalendar" }));
            var calendarClient = new InProcessClient(connection, typeof(ThemePropertyEditor).Assembly);
            var calendarEditor = (System.Drawing.Design.UITypeEditor)Activator.CreateInstance(Type.GetType(
                "C1.Win.Design.Client.Editors.Calendar.CalendarTypeEditor, C1.Win.Design.Client", true), true);
            var calendarType = calendarEditor.EditValue(new Context { Instance = calendarClient.GetProxy(new Component()) }, new CalendarHost(), 1);
            Console.WriteLine("the calendar type editor returns: " + calendarType + " (" + (C1.Win.Calendar.CalendarType)(int)calendarType + ")");
        }
    }
}
