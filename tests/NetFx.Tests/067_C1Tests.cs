using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using C1.Win.Design.Client.Editors.Themes;
using System.Collections.Generic;
using C1.Win.Design.Protocol.Endpoints.Calendar;
using C1.Win.Design.Protocol.Endpoints.DataFilter;
using C1.Win.Design.Protocol.Endpoints.GanttView;
using C1.Win.Design.Protocol.Endpoints.Sizer;
using C1.Win.Design.Protocol.Notifications.DataFilter;
using C1.Win.Design.Protocol.Endpoints.Themes;
using C1.Win.Design.Protocol.Notifications.Sizer;
using Microsoft.DotNet.DesignTools.Client;
using Microsoft.DotNet.DesignTools.Client.Proxies;
using Microsoft.DotNet.DesignTools.Protocol;
using Xunit;
using RibbonEndpoints = C1.Win.Design.Protocol.Endpoints.Ribbon;
using SuperTooltipEndpoints = C1.Win.Design.Protocol.Endpoints.SuperTooltip;
using InputPanelEndpoints = C1.Win.Design.Protocol.Endpoints.InputPanel;
using CommandEndpoints = C1.Win.Design.Protocol.Endpoints.Command;
using ExpressionEndpoints = C1.Win.Design.Protocol.Endpoints.ExpressionEditor;
using RibbonNotifications = C1.Win.Design.Protocol.Notifications.Ribbon;

namespace NetFx.Tests
{
    public class DesignClientTests
    {
        // Plays the drop-down host of Visual Studio's property grid: it records what the editor shows and picks a theme.
        sealed class EditorService : IWindowsFormsEditorService, IServiceProvider
        {
            public string[] Shown;
            public string Preselected;
            public string Pick;
            public void CloseDropDown() { }
            public void DropDownControl(Control control)
            {
                var list = (ThemeListBox)control;
                Shown = list.Items.Cast<object>().Select(i => i.GetType().GetProperty("ThemeName").GetValue(i) as string).ToArray();
                Preselected = list.SelectedThemeName;
                list.SelectedThemeName = Pick;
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

        // The theme property editor asks the design server for the theme names through the protocol, shows them in
        // its list and returns the one picked.
        [Fact]
        public void The_theme_editor_shows_the_server_answer_and_returns_the_pick()
        {
            var connection = new InProcessConnection(new[] { typeof(GetThemeNamesEndpoint).Assembly });
            var controller = new Component();
            object asked = null;
            connection.RegisterHandler<GetThemeNamesRequest, GetThemeNamesResponse>("Themes/GetThemeNames", r =>
            {
                asked = r.Instance;
                return new GetThemeNamesResponse(new[] { "Office2016Black", "VS2013Dark" }, new[] { "Mine" },
                    "(none)", "(default)", "Built-in themes", "Custom themes");
            });
            var client = new InProcessClient(connection);
            using (var surface = new DesignSurface(typeof(Form)))
            {
                var context = new Context
                {
                    Host = (IDesignerHost)surface.GetService(typeof(IDesignerHost)),
                    Instance = new ObjectProxy(client, controller),
                    PropertyDescriptor = TypeDescriptor.GetProperties(typeof(Control))["Name"],
                };
                var service = new EditorService { Pick = "Mine" };
                var result = new ThemePropertyEditor().EditValue(context, service, "VS2013Dark");

                Assert.Same(controller, asked);
                Assert.Equal(new[] { "(none)", "(default)", "Office2016Black", "VS2013Dark", "Mine" }, service.Shown);
                Assert.Equal("VS2013Dark", service.Preselected);
                Assert.Equal("Mine", result);

                // without a proxy of a server object the editor sends nothing and keeps the value
                context.Instance = controller;
                Assert.Equal("VS2013Dark", new ThemePropertyEditor().EditValue(context, service, "VS2013Dark"));
            }
        }

        // The server asks for the sizer's grid editor: the control's aspect opens the editor, which reads the grid's
        // rows and columns from the server through the protocol, lists them, and inserts a row through it.
        [Fact]
        public void The_sizer_grid_editor_opens_on_the_server_notice_and_edits_the_grid_through_the_protocol()
        {
            var connection = new InProcessConnection(new[] { typeof(GetRowsEndpoint).Assembly });
            var rows = new List<Band> { new Band { Size = 30 }, new Band { Size = 50, IsFixedSize = true } };
            var cols = new List<Band> { new Band { Size = 100 } };
            var selected = new List<int>();
            connection.RegisterHandler<GetRowsRequest, GetRowsResponse>("Sizer/GetRows", r => new GetRowsResponse(rows.ToArray()));
            connection.RegisterHandler<GetColsRequest, GetColsResponse>("Sizer/GetCols", r => new GetColsResponse(cols.ToArray()));
            connection.RegisterHandler<SetSelectedObjectsRequest, SetSelectedObjectsResponse>("Sizer/SetSelectedObjects", r =>
            {
                selected.Clear();
                if (r.IsRows) selected.AddRange(r.SelectedIndexes);
                return SetSelectedObjectsResponse.Empty;
            });
            connection.RegisterHandler<InsertRowRequest, InsertRowResponse>("Sizer/InsertRow", r =>
            {
                rows.Insert(r.Param, new Band { Size = rows[r.Param].Size });
                return InsertRowResponse.Empty;
            });
            object updated = null;
            connection.RegisterHandler<UpdateGridRequest, UpdateGridResponse>("Sizer/UpdateGrid", r =>
            {
                updated = r.Instance;
                return UpdateGridResponse.Empty;
            });
            var client = new InProcessClient(connection, typeof(ThemePropertyEditor).Assembly);
            using (var sizer = new Panel())
            {
                client.GetProxy(sizer);
                string[] before = null, after = null;
                var timer = new Timer { Interval = 200 };
                timer.Tick += (s, e) =>
                {
                    var form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "GridEditorForm");
                    if (form == null) return;
                    timer.Stop();
                    var list = (ListBox)form.Controls.Find("_listRows", true).Single();
                    before = list.Items.Cast<object>().Select(i => i.ToString()).ToArray();
                    list.ClearSelected();
                    list.SelectedIndex = 1;
                    ((Button)form.Controls.Find("_btnInsert", true).Single()).PerformClick();
                    after = list.Items.Cast<object>().Select(i => i.ToString()).ToArray();
                    form.Close();
                };
                timer.Start();
                connection.SendNotification(sizer, new GridEditorNotification(), new GridEditorNotification.Data(
                    "Insert", "Delete", "Even", "Clear", "Auto", "Add", "", "", "", "", "", "", "OK",
                    "Row", "Rows", "Column", "Columns", "Grid editor", "Clear all?"));
                timer.Dispose();

                Assert.Equal(2, before.Length);
                Assert.Equal(3, after.Length);
                Assert.Equal(new[] { 30, 50, 50 }, rows.Select(b => b.Size));
                Assert.Contains(1, selected);
                // closing the editor asks the server to lay out the grid anew
                Assert.Same(sizer, updated);
            }
        }

        // The server asks the data filter's client to generate filters: the user confirms in a message box, and the
        // client's request goes back to the server's endpoint for the control; "No" sends nothing.
        [Fact]
        public void The_data_filter_asks_before_it_has_the_server_generate_filters()
        {
            var connection = new InProcessConnection(new[] { typeof(GenerateFiltersEndpoint).Assembly });
            var generated = new List<object>();
            connection.RegisterHandler<GenerateFiltersRequest, GenerateFiltersResponse>("DataFilter/GenerateFilters", r =>
            {
                generated.Add(r.Component);
                return GenerateFiltersResponse.Empty;
            });
            var client = new InProcessClient(connection, typeof(ThemePropertyEditor).Assembly);
            using (var filter = new Panel())
            {
                client.GetProxy(filter);
                foreach (var answer in new[] { "Yes", "No" })
                {
                    string shown = null;
                    var timer = new Timer { Interval = 200 };
                    timer.Tick += (s, e) =>
                    {
                        var box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == "Data filter");
                        if (box == null) return;
                        timer.Stop();
                        shown = string.Join("|", box.Controls.Cast<Control>().Select(c => c.Text));
                        box.Controls.OfType<Button>().Single(b => b.Text.Replace("&", "") == answer).PerformClick();
                    };
                    timer.Start();
                    connection.SendNotification(filter, new GenerateFiltersNotification(),
                        new GenerateFiltersNotification.Data("Generate the filters from the data source?", "Data filter", true));
                    timer.Dispose();
                    Assert.NotNull(shown);
                }
                Assert.Equal(new object[] { filter }, generated);
            }
        }

        sealed class CheckListHost : IWindowsFormsEditorService, IServiceProvider
        {
            public string[] Shown;
            public int[] Checked;
            public void CloseDropDown() { }
            public void DropDownControl(Control control)
            {
                var list = (CheckedListBox)control;
                Shown = list.Items.Cast<object>().Select(i => i.ToString()).ToArray();
                Checked = list.CheckedIndices.Cast<int>().ToArray();
                list.SetItemChecked(6, true);
            }
            public DialogResult ShowDialog(Form dialog) => DialogResult.Cancel;
            public object GetService(Type serviceType) => serviceType == typeof(IWindowsFormsEditorService) ? this : null;
        }

        // The calendar's work days editor lists the server's week days with the work days checked, and the server
        // makes the new value from the days checked in the list.
        [Fact]
        public void The_work_days_editor_lists_the_server_days_and_has_it_make_the_new_value()
        {
            var connection = new InProcessConnection(new[] { typeof(GetWorkDaysEndpoint).Assembly });
            var week = Enum.GetValues(typeof(DayOfWeek)).Cast<DayOfWeek>().ToArray();
            connection.RegisterHandler<GetWorkDaysRequest, GetWorkDaysResponse>("Calendar/GetWorkDays", r =>
            {
                var days = (DayOfWeek[])r.Value;
                return new GetWorkDaysResponse(week.Select(d => (object)d.ToString()).ToArray(),
                    Enumerable.Range(0, 7).Where(i => days.Contains(week[i])).ToArray());
            });
            connection.RegisterHandler<CreateWorkDaysRequest, CreateWorkDaysResponse>("Calendar/CreateWorkDays",
                r => new CreateWorkDaysResponse(r.CheckedIndices.Select(i => week[i]).ToArray()));
            var client = new InProcessClient(connection);
            var calendar = new Panel();
            var context = new Context { Instance = client.GetProxy(calendar) };
            var host = new CheckListHost();
            var weekdays = new[] { DayOfWeek.Monday, DayOfWeek.Tuesday, DayOfWeek.Wednesday, DayOfWeek.Thursday, DayOfWeek.Friday };

            // the editor is internal: Visual Studio makes it by the name its routing gives
            var editor = (System.Drawing.Design.UITypeEditor)Activator.CreateInstance(
                typeof(ThemePropertyEditor).Assembly.GetType("C1.Win.Design.Client.Editors.Calendar.WorkDaysEditor"), true);
            var result = editor.EditValue(context, host, weekdays);

            Assert.Equal(week.Select(d => d.ToString()), host.Shown);
            Assert.Equal(new[] { 1, 2, 3, 4, 5 }, host.Checked);
            // the new value stays on the server; the client holds its proxy
            Assert.Equal(new[] { DayOfWeek.Monday, DayOfWeek.Tuesday, DayOfWeek.Wednesday, DayOfWeek.Thursday, DayOfWeek.Friday, DayOfWeek.Saturday },
                (DayOfWeek[])((ObjectProxy)result).Target);
        }

        // Plays the property grid's dialog host for a collection editor: it adds an item and closes with OK.
        sealed class CollectionDialogHost : IWindowsFormsEditorService, IServiceProvider
        {
            public string Caption;
            public IDesignerHost Host;
            public void CloseDropDown() { }
            public void DropDownControl(Control control) { }
            public DialogResult ShowDialog(Form dialog)
            {
                Caption = dialog.Text;
                // as the dialog's Add button does (the client's duplicate button calls the same method)
                dialog.GetType().GetMethod("PerformAdd", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .Invoke(dialog, new object[] { typeof(Component) });
                return DialogResult.OK;
            }
            public object GetService(Type serviceType) =>
                serviceType == typeof(IWindowsFormsEditorService) ? this : serviceType == typeof(IDesignerHost) ? (object)Host : null;
        }

        // The edited collection property as the client's context names it: read from the proxy's target.
        sealed class ListProperty : PropertyDescriptor
        {
            readonly System.Collections.IList _list;
            public ListProperty(System.Collections.IList list) : base("BarStyles", null) { _list = list; }
            public override Type ComponentType => typeof(ObjectProxy);
            public override bool IsReadOnly => true;
            public override Type PropertyType => _list.GetType();
            public override bool CanResetValue(object component) => false;
            public override object GetValue(object component) => _list;
            public override void ResetValue(object component) { }
            public override void SetValue(object component, object value) { }
            public override bool ShouldSerializeValue(object component) => false;
        }

        // A Gantt view collection editor, made from its type name as an Editor attribute names it, asks the server
        // for its view model through the protocol, captions its dialog with it, and after the dialog asks whether the
        // edit was cancelled and lets the server drop the previous items; the item added in the dialog is written back.
        [Fact]
        public void A_gantt_collection_editor_round_trips_its_view_model_and_writes_back_the_items()
        {
            var connection = new InProcessConnection(new[] { typeof(GetThemeNamesEndpoint).Assembly });
            var sent = new List<string>();
            var styles = new List<Component> { new Component() };
            connection.RegisterHandler<C1.Win.Design.Protocol.Endpoints.GanttView.BaseCollectionEditorViewModelRequest, C1.Win.Design.Protocol.Endpoints.GanttView.BaseCollectionEditorViewModelResponse>(
                "GanttView/BaseCollectionEditorViewModel", r =>
                {
                    sent.Add("view model of " + r.Collection.GetType().Name);
                    return new C1.Win.Design.Protocol.Endpoints.GanttView.BaseCollectionEditorViewModelResponse(
                        new C1.Win.Design.Protocol.Endpoints.GanttView.BaseCollectionEditorViewModel { CollectionEditorFormat = "{0}.{1} Collection Editor" });
                });
            connection.RegisterHandler<C1.Win.Design.Protocol.Endpoints.GanttView.GetIsCanceledStateRequest, C1.Win.Design.Protocol.Endpoints.GanttView.GetIsCanceledStateResponse>(
                "GanttView/GetIsCanceledState", r => { sent.Add("canceled?"); return new C1.Win.Design.Protocol.Endpoints.GanttView.GetIsCanceledStateResponse(false); });
            connection.RegisterHandler<C1.Win.Design.Protocol.Endpoints.GanttView.DestroyPrevItemsRequest, C1.Win.Design.Protocol.Endpoints.GanttView.DestroyPrevItemsResponse>(
                "GanttView/DestroyPrevItems", r => { sent.Add("destroy previous"); return C1.Win.Design.Protocol.Endpoints.GanttView.DestroyPrevItemsResponse.Empty; });
            var client = new InProcessClient(connection, typeof(ThemePropertyEditor).Assembly);
            using (var surface = new DesignSurface(typeof(Form)))
            {
                var host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
                var context = new Context { Host = host, Instance = client.GetProxy(new Component()), PropertyDescriptor = new ListProperty(styles) };
                var editor = (System.Drawing.Design.UITypeEditor)Activator.CreateInstance(
                    Type.GetType("C1.Win.Design.Client.Editors.GanttView.BarStyleCollectionEditor, C1.Win.Design.Client", true),
                    typeof(List<Component>));
                var dialogHost = new CollectionDialogHost { Host = host };

                editor.EditValue(context, dialogHost, styles);

                Assert.Equal("Component.BarStyles Collection Editor", dialogHost.Caption);
                Assert.Equal(new[] { "view model of List`1", "canceled?", "destroy previous" }, sent);
                Assert.Equal(2, styles.Count);
            }
        }

        // Plays the dialog host for a ribbon collection editor: it records the caption and the property grid's menu,
        // opens the menu on a category row, then on a button's changed Text row, and resets it from the menu, then picks
        // "Alphabetical".
        sealed class RibbonDialogHost : IWindowsFormsEditorService, IServiceProvider
        {
            public IServiceProvider Changes;
            public string Caption, Reset;
            public string[] Menu;
            public PropertySort Sort;
            public void CloseDropDown() { }
            public void DropDownControl(Control control) { }
            public DialogResult ShowDialog(Form dialog)
            {
                Caption = dialog.Text;
                var grid = (PropertyGrid)dialog.Controls.Find("propertyBrowser", true).Single();
                var menu = grid.ContextMenuStrip;
                Menu = menu.Items.OfType<ToolStripMenuItem>().Select(i => i.Text).ToArray();
                var button = new Button { Text = "Go" };
                grid.SelectedObject = button;
                GridItem root = grid.SelectedGridItem;
                while (root.Parent != null) root = root.Parent;
                var opening = menu.GetType().GetMethod("OnOpening", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
                var category = root.GridItems.Cast<GridItem>().First(c => c.GridItems.Cast<GridItem>().Any(i => i.Label == "Text"));
                grid.SelectedGridItem = category;
                opening.Invoke(menu, new object[] { new CancelEventArgs() });
                Reset = menu.Items[0].Enabled + " ";
                grid.SelectedGridItem = category.GridItems.Cast<GridItem>().First(i => i.Label == "Text");
                opening.Invoke(menu, new object[] { new CancelEventArgs() });
                Reset += menu.Items[0].Enabled + " ";
                menu.Items[0].PerformClick();
                Reset += "'" + button.Text + "'";
                menu.Items.OfType<ToolStripMenuItem>().Single(i => i.Text == "Alphabetical").PerformClick();
                Sort = grid.PropertySort;
                return DialogResult.Cancel;
            }
            public object GetService(Type serviceType) =>
                serviceType == typeof(IWindowsFormsEditorService) ? this : Changes.GetService(serviceType);
        }

        // The ribbon's tab collection editor (made from its type name) asks the server for the view model of the edited
        // collection, captions its dialog with it and gives the property grid a menu of the server's
        // captions; Reset is on only for a row that can be reset, and resets it through the change service;
        // "Alphabetical" sorts the grid.
        [Fact]
        public void A_ribbon_collection_editor_takes_its_caption_and_grid_menu_from_the_server()
        {
            var connection = new InProcessConnection(new[] { typeof(RibbonEndpoints.CollectionEditorViewModelRequest).Assembly });
            var tabs = new List<Component> { new Component() };
            object asked = null;
            connection.RegisterHandler<RibbonEndpoints.CollectionEditorViewModelRequest, RibbonEndpoints.CollectionEditorViewModelResponse>(
                "Ribbon/CollectionEditorViewModel", r =>
                {
                    asked = r.Instance;
                    return new RibbonEndpoints.CollectionEditorViewModelResponse("Categorized", "Alphabetical", "Reset", "Description", "Tabs Collection Editor");
                });
            var client = new InProcessClient(connection, typeof(ThemePropertyEditor).Assembly);
            var editor = (System.Drawing.Design.UITypeEditor)Activator.CreateInstance(
                Type.GetType("C1.Win.Design.Client.Editors.Ribbon.RibbonTabCollectionEditor, C1.Win.Design.Client", true),
                typeof(List<Component>));
            using (var surface = new DesignSurface(typeof(Form)))
            {
                var host = new RibbonDialogHost { Changes = surface };

                editor.EditValue(new Context { Instance = client.GetProxy(new Component()), PropertyDescriptor = new ListProperty(tabs) }, host, tabs);

                Assert.Same(tabs, asked);
                Assert.Equal("Tabs Collection Editor", host.Caption);
                Assert.Equal(new[] { "Reset", "Categorized", "Alphabetical", "Description" }, host.Menu);
                Assert.Equal("False True ''", host.Reset);
                Assert.Equal(PropertySort.Alphabetical, host.Sort);
            }
        }

        // The server asks for the in-place text editor over a ribbon or status bar item: the control's aspect opens it
        // at the given bounds with the item's text read through its proxy, and the edited text (or the cancel) goes
        // back to the server's endpoint through the form's holder. Mono's forms lack Control.DeviceDpi, which the
        // form's OnVisibleChanged reads, so the hide that hands the text on is played by calling the holder as it does.
        [Fact]
        public void The_inplace_text_editor_opens_on_the_server_notice_and_sends_the_text_back()
        {
            var connection = new InProcessConnection(new[] { typeof(RibbonEndpoints.UpdateComponentTextEndpoint).Assembly });
            var sent = new List<string>();
            connection.RegisterHandler<RibbonEndpoints.UpdateComponentTextRequest, RibbonEndpoints.UpdateComponentTextResponse>(
                "Ribbon/UpdateComponentText", r =>
                {
                    sent.Add(((Label)r.Instance).Name + "." + r.PropertyName + "=" + r.Text + (r.Cancel ? " (cancelled)" : ""));
                    return RibbonEndpoints.UpdateComponentTextResponse.Empty;
                });
            var client = new InProcessClient(connection, typeof(ThemePropertyEditor).Assembly);
            using (var bar = NewStatusBar())
            using (var item = new Label { Name = "home", Text = "Home" })
            using (var font = new System.Drawing.Font("DejaVu Sans", 9f))
            {
                var proxy = client.GetProxy(bar);
                connection.SendNotification(bar, new RibbonNotifications.ShowInplaceTextFormNotification(),
                    new RibbonNotifications.ShowInplaceTextFormNotification.Data("Text", item,
                        new System.Drawing.Rectangle(10, 20, 120, 18), font));
                var form = Application.OpenForms.Cast<Form>().Single(f => f.GetType().Name == "InplaceTextForm");
                const System.Reflection.BindingFlags inner = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
                Assert.Equal(new System.Drawing.Rectangle(10, 20, 120, 18), form.Bounds);
                Assert.Equal("Home", ((TextBox)form.GetType().GetField("_textBox", inner).GetValue(form)).Text);
                var holder = form.GetType().GetField("_holder", inner).GetValue(form);
                var component = form.GetType().GetField("_component", inner).GetValue(form);
                var update = holder.GetType().GetInterfaces().Single(i => i.Name == "IInplaceTextFormHolder").GetMethod("UpdateComponentText");
                update.Invoke(holder, new[] { "Start", component, "Text", (object)false });
                update.Invoke(holder, new[] { "Start", component, "Text", (object)true });
                Assert.Equal(new[] { "home.Text=Start", "home.Text=Start (cancelled)" }, sent);

                // the aspect lets its editor go with the proxy
                proxy.Dispose();
                Assert.True(form.IsDisposed);
                Application.DoEvents();
            }
        }

        // Plays Visual Studio's drop-down host for the Gantt view's date editors: it gives the designer session and
        // lets the test work the picker the editor drops down.
        sealed class DateHost : IWindowsFormsEditorService, IServiceProvider
        {
            public DesignerSession Session;
            public Action<Control> Work;
            public void CloseDropDown() { }
            public void DropDownControl(Control control) => Work(control);
            public DialogResult ShowDialog(Form dialog) => DialogResult.Cancel;
            public object GetService(Type serviceType)
                => serviceType == typeof(IWindowsFormsEditorService) ? this : serviceType == typeof(DesignerSession) ? Session : (object)null;
        }

        // The Gantt view's date-and-time editor (made from its type name, as an Editor attribute names it) captions
        // its picker with the server's strings, asked once, and returns the day and time picked; the date-only editor
        // returns no date when "default" is checked, and Escape keeps the value.
        [Fact]
        public void The_gantt_date_editors_caption_their_picker_from_the_server_and_return_the_pick()
        {
            var connection = new InProcessConnection(new[] { typeof(GetNullableDateEditUIStringsEndpoint).Assembly });
            var asked = 0;
            connection.RegisterHandler<GetNullableDateEditUIStringsRequest, GetNullableDateEditUIStringsResponse>(
                "GanttView/GetNullableDateEditUIStrings", r => { asked++; return new GetNullableDateEditUIStringsResponse("(Default)", "Time:"); });
            var host = new DateHost { Session = new DesignerSession(new InProcessClient(connection)) };
            var context = new Context { Instance = new object() };
            System.Drawing.Design.UITypeEditor Make(string name)
                => (System.Drawing.Design.UITypeEditor)Activator.CreateInstance(
                    Type.GetType("C1.Win.Design.Client.Editors.GanttView." + name + ", C1.Win.Design.Client", true), true);
            Control Find(Control ui, string name) => ui.Controls.Find(name, true).Single();

            var dateTime = Make("NullableDateTimeEditor");
            string caption = null;
            host.Work = ui =>
            {
                caption = Find(ui, "chkDefault").Text + " " + Find(ui, "labTime").Text;
                ((CheckBox)Find(ui, "chkDefault")).Checked = false;
                ((MonthCalendar)Find(ui, "mcDate")).SelectionStart = new DateTime(2024, 5, 17);
                ((VScrollBar)Find(ui, "sbHour")).Value = 24 - 9;
                ((VScrollBar)Find(ui, "sbMinute")).Value = 60 - 30;
            };
            Assert.Equal(new DateTime(2024, 5, 17, 9, 30, 0), dateTime.EditValue(context, host, null));
            Assert.Equal("(Default) Time:", caption);
            host.Work = ui => ((VScrollBar)Find(ui, "sbHour")).Value = 24 - 11;
            Assert.Equal(new DateTime(2024, 5, 17, 11, 30, 0), dateTime.EditValue(context, host, new DateTime(2024, 5, 17, 9, 30, 0)));
            Assert.Equal(1, asked);

            var dateOnly = Make("NullableDateEditor");
            host.Work = ui => ((CheckBox)Find(ui, "chkDefault")).Checked = true;
            Assert.Null(dateOnly.EditValue(context, host, new DateTime(2024, 5, 17)));
            host.Work = ui =>
            {
                ((CheckBox)Find(ui, "chkDefault")).Checked = true;
                typeof(Control).GetMethod("OnPreviewKeyDown", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                    .Invoke(Find(ui, "mcDate"), new object[] { new PreviewKeyDownEventArgs(Keys.Escape) });
            };
            Assert.Equal(new DateTime(2024, 5, 17), dateOnly.EditValue(context, host, new DateTime(2024, 5, 17)));
            Assert.Equal(2, asked);
        }

        // Plays the dialog host for the editor's tool options: it reports which of the dialog's controls show and ends
        // the dialog with Cancel (clicking it) or OK.
        sealed class OptionsDialogHost : IWindowsFormsEditorService, IServiceProvider
        {
            public bool Cancel;
            public string Hidden;
            public void CloseDropDown() { }
            public void DropDownControl(Control control) { }
            public DialogResult ShowDialog(Form dialog)
            {
                var names = new[] { "upButton", "downButton", "addRemoveTableLayoutPanel", "listbox" };
                dialog.Show();
                Hidden = string.Join(",", names.Where(n => !dialog.Controls.Find(n, true).Single().Visible));
                if (Cancel)
                    ((Button)dialog.Controls.Find("cancelButton", true).Single()).PerformClick();
                dialog.Hide();
                return Cancel ? DialogResult.Cancel : DialogResult.OK;
            }
            public object GetService(Type serviceType) => serviceType == typeof(IWindowsFormsEditorService) ? this : null;
        }

        // The rich text editor's tool options editor (made from its type name) hides the dialog's add, remove and
        // order controls, and brackets the dialog with the server's start and end of the options edit through the
        // editor ribbon's aspect: Cancel tells the server to drop the changes, OK to keep them.
        [Fact]
        public void The_tool_options_editor_brackets_its_dialog_with_the_server_options_edit()
        {
            var connection = new InProcessConnection(new[] { typeof(C1.Win.Design.Protocol.Endpoints.Editor.StartEditingOptionsRequest).Assembly });
            var sent = new List<string>();
            connection.RegisterHandler<C1.Win.Design.Protocol.Endpoints.Editor.StartEditingOptionsRequest, C1.Win.Design.Protocol.Endpoints.Editor.StartEditingOptionsResponse>(
                "Editor/StartEditingOptions", r => { sent.Add("start " + ((Control)r.Instance).Name); return C1.Win.Design.Protocol.Endpoints.Editor.StartEditingOptionsResponse.Empty; });
            connection.RegisterHandler<C1.Win.Design.Protocol.Endpoints.Editor.EndEditingOptionsRequest, C1.Win.Design.Protocol.Endpoints.Editor.EndEditingOptionsResponse>(
                "Editor/EndEditingOptions", r => { sent.Add("end " + (r.Cancel ? "cancelled" : "kept")); return C1.Win.Design.Protocol.Endpoints.Editor.EndEditingOptionsResponse.Empty; });
            var client = new InProcessClient(connection, typeof(ThemePropertyEditor).Assembly);
            using (var ribbon = new Panel { Name = "editorRibbon" })
            {
                var options = new List<Component> { new Component() };
                var context = new Context { Instance = client.GetProxy(ribbon) };
                var editor = (System.Drawing.Design.UITypeEditor)Activator.CreateInstance(
                    Type.GetType("C1.Win.Design.Client.Editors.Editor.ToolOptionsCollectionEditor, C1.Win.Design.Client", true),
                    typeof(List<Component>));
                var host = new OptionsDialogHost { Cancel = true };
                editor.EditValue(context, host, options);
                Assert.Equal("upButton,downButton,addRemoveTableLayoutPanel", host.Hidden);
                host.Cancel = false;
                editor.EditValue(context, host, options);
                Assert.Equal(new[] { "start editorRibbon", "end cancelled", "start editorRibbon", "end kept" }, sent);
            }
        }

        // The ribbon's icon set editor works on the server's icon set through its aspect: the icons (copies, so the
        // edit can be dropped) come back as proxies whose icon aspects read size and key, and the edited list is
        // written back to the set on the server.
        [Fact]
        public void The_icon_set_aspect_reads_the_server_icons_and_writes_the_edited_list_back()
        {
            var connection = new InProcessConnection(new[] { typeof(RibbonEndpoints.GetC1IconsRequest).Assembly });
            var set = new C1.Framework.IconSet
            {
                new C1.Framework.C1BitmapIcon("cut", new System.Drawing.Size(16, 16), System.Drawing.Color.Empty, (System.Drawing.Image)null),
                new C1.Framework.C1BitmapIcon("cut", new System.Drawing.Size(32, 32), System.Drawing.Color.Empty, (System.Drawing.Image)null),
            };
            connection.RegisterHandler<RibbonEndpoints.GetC1IconsRequest, RibbonEndpoints.GetC1IconsResponse>("Ribbon/GetC1Icons", r =>
                new RibbonEndpoints.GetC1IconsResponse(((C1.Framework.IconSet)r.Instance).Select(i => r.UseClone ? i.Clone() : i).ToArray()));
            connection.RegisterHandler<RibbonEndpoints.SetC1IconsRequest, RibbonEndpoints.SetC1IconsResponse>("Ribbon/SetC1Icons", r =>
            {
                var target = (C1.Framework.IconSet)r.IconSet;
                target.Clear();
                foreach (C1.Framework.C1Icon icon in r.Icons) target.Add(icon);
                return RibbonEndpoints.SetC1IconsResponse.Empty;
            });
            var client = new InProcessClient(connection, typeof(ThemePropertyEditor).Assembly);
            var aspect = client.GetProxy(set).GetAspect<C1.Win.Design.Client.Proxies.Ribbon.IconSetAspect>();

            Assert.Equal(2, aspect.GetCount());
            var icons = aspect.GetIcons(true);
            Assert.Equal(new[] { "cut 16", "cut 32" }, icons.Select(i => i.GetKey() + " " + i.GetSize().Width));
            Assert.DoesNotContain(set, icon => icons.Any(i => i.Proxy.Target == icon));

            // as the icon set form does when it closes with OK (SetIcons is internal to the client)
            aspect.GetType().GetMethod("SetIcons", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .Invoke(aspect, new object[] { icons.Skip(1) });
            Assert.Same(icons[1].Proxy.Target, set.Single());
        }

        // Plays the drop-down host for the timescale format editor: it records the captions listed and the row
        // preselected, then picks a row, or presses Escape first.
        sealed class FormatHost : IWindowsFormsEditorService, IServiceProvider
        {
            public string[] Shown;
            public int Preselected;
            public int Pick;
            public bool Escape;
            public void CloseDropDown() { }
            public void DropDownControl(Control control)
            {
                var list = (ListBox)control;
                Shown = list.Items.Cast<object>().Select(i => (string)i.GetType().GetProperty("Caption").GetValue(i)).ToArray();
                Preselected = list.SelectedIndex;
                if (Escape)
                    typeof(Control).GetMethod("IsInputKey", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                        .Invoke(list, new object[] { Keys.Escape });
                list.SelectedIndex = Pick;
            }
            public DialogResult ShowDialog(Form dialog) => DialogResult.Cancel;
            public object GetService(Type serviceType) => serviceType == typeof(IWindowsFormsEditorService) ? this : null;
        }

        // The Gantt view's timescale format editor asks the server for the tier's units, lists the formats of those
        // units captioned by the server, preselects the current format and returns the one picked; Escape keeps it.
        [Fact]
        public void The_timescale_format_editor_lists_the_server_captions_of_the_tier_formats()
        {
            var connection = new InProcessConnection(new[] { typeof(GetUnitsNameEndpoint).Assembly });
            var tier = new Component();
            connection.RegisterHandler<GetUnitsNameRequest, GetUnitsNameResponse>("GanttView/GetUnitsName",
                r => new GetUnitsNameResponse(r.ScaleTier == tier ? "Minutes" : "?"));
            connection.RegisterHandler<GetCaptionRequest, GetCaptionResponse>("GanttView/GetCaption",
                r => new GetCaptionResponse("<" + r.Format + ">"));
            new InProcessClient(connection, typeof(ThemePropertyEditor).Assembly);
            var editor = (System.Drawing.Design.UITypeEditor)Activator.CreateInstance(
                Type.GetType("C1.Win.Design.Client.Editors.GanttView.TimescaleFormatEditor, C1.Win.Design.Client", true), true);
            var host = new FormatHost { Pick = 2 };

            Assert.Equal("uu:ii", editor.EditValue(new Context { Instance = tier }, host, "i"));
            Assert.Equal(new[] { "<>", "<a:ii tt>", "<uu:ii> (00...23)", "<i>" }, host.Shown);
            Assert.Equal(3, host.Preselected);
            host.Escape = true;
            Assert.Equal("i", editor.EditValue(new Context { Instance = tier }, host, "i"));
        }
    
        // The super label's aspect copies the server label's images into a detached collection (a count, then one
        // request an entry) and adds an image through the protocol, keeping the key the server stored it under.
        [Fact]
        public void The_super_label_aspect_reads_the_server_images_and_adds_one_under_the_server_key()
        {
            var connection = new InProcessConnection(new[] { typeof(SuperTooltipEndpoints.GetLabelImagesCountRequest).Assembly });
            var label = new C1.Win.SuperTooltip.C1SuperLabelBase();
            label.Images.Add("logo", new System.Drawing.Bitmap(4, 4));
            connection.RegisterHandler<SuperTooltipEndpoints.GetLabelImagesCountRequest, SuperTooltipEndpoints.GetLabelImagesCountResponse>(
                "SuperTooltip/GetLabelImagesCount", r => new SuperTooltipEndpoints.GetLabelImagesCountResponse(((C1.Win.SuperTooltip.C1SuperLabelBase)r.Instance).Images.Count));
            connection.RegisterHandler<SuperTooltipEndpoints.GetLabelImageEntryRequest, SuperTooltipEndpoints.GetLabelImageEntryResponse>(
                "SuperTooltip/GetLabelImageEntry", r =>
                {
                    var entry = ((C1.Win.SuperTooltip.C1SuperLabelBase)r.Instance).Images[r.Index];
                    return new SuperTooltipEndpoints.GetLabelImageEntryResponse(entry.Key, entry.Image);
                });
            connection.RegisterHandler<SuperTooltipEndpoints.TryAddImageToLabelRequest, SuperTooltipEndpoints.TryAddImageToLabelResponse>(
                "SuperTooltip/TryAddImageToLabel", r =>
                {
                    var images = ((C1.Win.SuperTooltip.C1SuperLabelBase)r.Instance).Images;
                    var key = images.Contains(r.Key) ? r.Key + "1" : r.Key;
                    var image = r.Image.ToImage();
                    images.Add(key, image);
                    return new SuperTooltipEndpoints.TryAddImageToLabelResponse(key, image);
                });
            var client = new InProcessClient(connection, typeof(ThemePropertyEditor).Assembly);
            var aspect = client.GetProxy(label).GetAspect<C1.Win.Design.Client.Proxies.C1SuperLabelAspect>();

            var copy = aspect.GetImageCollection();
            Assert.Equal("logo", copy.Cast<C1.Win.SuperTooltip.ImageEntry>().Single().Key);
            Assert.Same(label.Images[0].Image, copy[0].Image);

            // as the label editor does when an image is added (TryAddImage is internal to the client)
            var added = (C1.Win.SuperTooltip.ImageEntry)aspect.GetType().GetMethod("TryAddImage", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .Invoke(aspect, new object[] { new C1.Win.SuperTooltip.ImageEntry("logo", new System.Drawing.Bitmap(8, 8)) });
            Assert.Equal("logo1", added.Key);
            Assert.Equal(2, label.Images.Count);
            Assert.Same(label.Images["logo1"].Image, added.Image);
            Assert.Equal(8, added.Image.Width);
        }

        // Plays the drop-down host for the flag editor: it records the names listed with their checks, then checks
        // one more name (the list's own check handler runs), or presses Escape.
        sealed class FlagHost : IWindowsFormsEditorService, IServiceProvider
        {
            public string[] Shown;
            public string Check;
            public void CloseDropDown() { }
            public void DropDownControl(Control control)
            {
                var list = (CheckedListBox)control;
                Shown = list.Items.Cast<string>().Select((n, i) => list.GetItemChecked(i) ? n + "+" : n).ToArray();
                if (Check != null)
                    list.SetItemChecked(list.Items.IndexOf(Check), true);
                else
                    list.GetType().GetMethod("OnKeyPress", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                        .Invoke(list, new object[] { new KeyPressEventArgs((char)27) });
            }
            public DialogResult ShowDialog(Form dialog) => DialogResult.Cancel;
            public object GetService(Type serviceType) => serviceType == typeof(IWindowsFormsEditorService) ? this : null;
        }

        // The flag editor lists the names of the server's enum (its value as an enum proxy) with the set ones
        // checked, and turns the checked names back into the value through the property's converter; Escape keeps it.
        [Fact]
        public void The_flag_editor_checks_the_set_names_and_returns_the_checked_flags()
        {
            var editor = (System.Drawing.Design.UITypeEditor)Activator.CreateInstance(
                typeof(ThemePropertyEditor).Assembly.GetType("C1.Win.Design.Client.Editors.Generic.FlagEditor"), true);
            var context = new Context { PropertyDescriptor = TypeDescriptor.GetProperties(typeof(Control))["Anchor"] };
            var value = new EnumProxy(AnchorStyles.Top | AnchorStyles.Left);

            var host = new FlagHost { Check = "Right" };
            Assert.Equal(AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right, editor.EditValue(context, host, value));
            Assert.Equal(new[] { "Top+", "Bottom", "Left+", "Right" }, host.Shown);

            Assert.Same(value, editor.EditValue(context, new FlagHost(), value));
        }

        // A thickness that a request carries as an object crosses the pipe by value through the client's value
        // serializer (its invariant text), not as a handle to the sender's object, as it must between two processes.
        [Fact]
        public void A_thickness_in_a_request_crosses_the_pipe_by_value_through_its_serializer()
        {
            var connection = new InProcessConnection(new[] { typeof(UpdateSelectedBandsRequest).Assembly });
            new InProcessClient(connection, typeof(ThemePropertyEditor).Assembly);
            object received = null;
            connection.RegisterHandler<UpdateSelectedBandsRequest, UpdateSelectedBandsResponse>("Sizer/UpdateSelectedBands", r =>
            {
                received = r.Value;
                return UpdateSelectedBandsResponse.Empty;
            });
            object sent = new C1.Framework.Thickness(1, 2, 3, 4);

            connection.SendRequest<UpdateSelectedBandsRequest, UpdateSelectedBandsResponse>("Sizer/UpdateSelectedBands",
                new UpdateSelectedBandsRequest(new Component(), "Padding", sent));

            Assert.Equal(sent, received);
            Assert.NotSame(sent, received);
        }

        // Plays the dialog host for the categories editor: it records the dialog's caption and its button row, then
        // clicks the reset button the editor added.
        sealed class ResetHost : IWindowsFormsEditorService, IServiceProvider
        {
            public string Caption;
            public string[] Row;
            public void CloseDropDown() { }
            public void DropDownControl(Control control) { }
            public DialogResult ShowDialog(Form dialog)
            {
                Caption = dialog.Text;
                var reset = (Button)dialog.Controls.Find("btnResetCategories", true).Single();
                var row = (TableLayoutPanel)reset.Parent;
                Row = row.Controls.Cast<Control>().OrderBy(c => row.GetColumn(c)).Select(c => c.Text).ToArray();
                reset.GetType().GetMethod("OnClick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                    .Invoke(reset, new object[] { EventArgs.Empty });
                return DialogResult.Cancel;
            }
            public object GetService(Type serviceType) => serviceType == typeof(IWindowsFormsEditorService) ? this : null;
        }

        // The expression editor's categories collection editor captions its dialog and adds a reset button with the
        // server's strings; the button has the server reset the panel's categories.
        [Fact]
        public void The_categories_editor_adds_the_server_reset_button_that_resets_the_panel_on_the_server()
        {
            var connection = new InProcessConnection(new[] { typeof(ExpressionEndpoints.ResetCategoriesRequest).Assembly });
            connection.RegisterHandler<ExpressionEndpoints.GetExpressionItemCategoriesCollectionEditorStringsRequest, ExpressionEndpoints.GetExpressionItemCategoriesCollectionEditorStringsResponse>(
                "ExpressionEditor/GetExpressionItemCategoriesCollectionEditorStrings", r =>
                    new ExpressionEndpoints.GetExpressionItemCategoriesCollectionEditorStringsResponse("Reset categories", "Categories editor"));
            object reset = null;
            connection.RegisterHandler<ExpressionEndpoints.ResetCategoriesRequest, ExpressionEndpoints.ResetCategoriesResponse>(
                "ExpressionEditor/ResetCategories", r => { reset = r.Instance; return ExpressionEndpoints.ResetCategoriesResponse.Empty; });
            var client = new InProcessClient(connection, typeof(ThemePropertyEditor).Assembly);
            var panel = new Control();
            var editor = (System.Drawing.Design.UITypeEditor)Activator.CreateInstance(
                typeof(ThemePropertyEditor).Assembly.GetType("C1.Win.Design.Client.Editors.ExpressionEditor.ExpressionItemCategoriesCollectionEditor"),
                System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic,
                null, new object[] { typeof(List<string>) }, null);
            var host = new ResetHost();

            editor.EditValue(new Context { Instance = client.GetProxy(panel) }, host, new List<string> { "Math" });

            Assert.Equal("Categories editor", host.Caption);
            Assert.Equal(new[] { "Reset categories", "OK", "Cancel" }, host.Row);
            Assert.Same(panel, reset);
        }

        // Plays the drop-down host for the image alignment editor: it records the cell checked, then clicks another.
        sealed class AlignHost : IWindowsFormsEditorService, IServiceProvider
        {
            public string Shown;
            public bool Closed;
            public void CloseDropDown() => Closed = true;
            public void DropDownControl(Control control)
            {
                Shown = control.Controls.OfType<RadioButton>().Single(r => r.Checked).Name;
                ((RadioButton)control.Controls.Find("BottomRight", true).Single()).Checked = true;
            }
            public DialogResult ShowDialog(Form dialog) => DialogResult.Cancel;
            public object GetService(Type serviceType) => serviceType == typeof(IWindowsFormsEditorService) ? this : null;
        }

        // The input panel's image alignment editor checks the cell of the server enum's value (an enum proxy) in its
        // 3x3 grid, and a click on another cell closes the drop-down with that cell's value.
        [Fact]
        public void The_image_alignment_editor_checks_the_current_cell_and_returns_the_one_clicked()
        {
            var editor = (System.Drawing.Design.UITypeEditor)Activator.CreateInstance(
                typeof(ThemePropertyEditor).Assembly.GetType("C1.Win.Design.Client.Editors.InputPanel.ImageAlignmentEditor"), true);
            var host = new AlignHost();

            var value = editor.EditValue(new Context(), host, new EnumProxy((System.Drawing.ContentAlignment)4));

            Assert.Equal("MiddleCenter", host.Shown);
            Assert.True(host.Closed);
            Assert.Equal(8, value);
        }

        // Plays the modal host for the super tooltip editor: it records the wizard's text and preview images, types
        // the new text and presses OK (or Cancel).
        sealed class WizardHost : IWindowsFormsEditorService, IServiceProvider
        {
            public DesignerSession Session;
            public string Typed;
            public string Shown;
            public string[] Images;
            public System.Drawing.Font PreviewFont;
            public void CloseDropDown() { }
            public void DropDownControl(Control control) { }
            public DialogResult ShowDialog(Form dialog)
            {
                var edit = dialog.GetType().GetProperty("EditValue");
                Shown = (string)edit.GetValue(dialog);
                var preview = (C1.Win.SuperTooltip.C1SuperLabelBase)dialog.GetType().GetProperty("PreviewLabel").GetValue(dialog);
                Images = preview.Images.Cast<C1.Win.SuperTooltip.ImageEntry>().Select(e => e.Key).ToArray();
                PreviewFont = preview.Font;
                if (Typed == null)
                    return DialogResult.Cancel;
                edit.SetValue(dialog, Typed);
                return DialogResult.OK;
            }
            public object GetService(Type serviceType)
                => serviceType == typeof(IWindowsFormsEditorService) ? this : serviceType == typeof(DesignerSession) ? Session : (object)null;
        }

        // The super tooltip editor asks the server for the tooltip of the edited control, opens its wizard with the
        // tooltip's font and images read through the protocol, and returns the text typed on OK; Cancel, or a control
        // without a tooltip, keeps the value.
        [Fact]
        public void The_super_tooltip_editor_opens_the_server_tooltip_in_its_wizard_and_returns_the_text()
        {
            var connection = new InProcessConnection(new[] { typeof(SuperTooltipEndpoints.GetSuperTooltipRequest).Assembly });
            var tooltip = new C1.Win.SuperTooltip.C1SuperTooltipBase();
            var logo = new System.Drawing.Bitmap(4, 4);
            using (var font = new System.Drawing.Font("DejaVu Sans", 11f))
            using (var surface = new DesignSurface(typeof(Form)))
            {
                var host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
                var button = (Button)host.CreateComponent(typeof(Button), "okButton");
                var plain = (Button)host.CreateComponent(typeof(Button), "plainButton");
                connection.RegisterHandler<SuperTooltipEndpoints.GetSuperTooltipRequest, SuperTooltipEndpoints.GetSuperTooltipResponse>(
                    "SuperTooltip/GetSuperTooltip", r => new SuperTooltipEndpoints.GetSuperTooltipResponse("ToolTip", r.SuperTooltip == button ? tooltip : null));
                connection.RegisterHandler<C1.Win.Design.Protocol.Endpoints.SuperTooltipBase.GetFontRequest, C1.Win.Design.Protocol.Endpoints.SuperTooltipBase.GetFontResponse>(
                    "SuperTooltipBase/GetFont", r => new C1.Win.Design.Protocol.Endpoints.SuperTooltipBase.GetFontResponse(r.Instance == tooltip ? font : null));
                connection.RegisterHandler<C1.Win.Design.Protocol.Endpoints.SuperTooltipBase.GetImagesCountRequest, C1.Win.Design.Protocol.Endpoints.SuperTooltipBase.GetImagesCountResponse>(
                    "SuperTooltipBase/GetImagesCount", r => new C1.Win.Design.Protocol.Endpoints.SuperTooltipBase.GetImagesCountResponse(r.Instance == tooltip ? 1 : 0));
                connection.RegisterHandler<C1.Win.Design.Protocol.Endpoints.SuperTooltipBase.GetImageEntryRequest, C1.Win.Design.Protocol.Endpoints.SuperTooltipBase.GetImageEntryResponse>(
                    "SuperTooltipBase/GetImageEntry", r => new C1.Win.Design.Protocol.Endpoints.SuperTooltipBase.GetImageEntryResponse("logo", logo));
                var client = new InProcessClient(connection, typeof(ThemePropertyEditor).Assembly);
                var editor = (System.Drawing.Design.UITypeEditor)Activator.CreateInstance(
                    Type.GetType("C1.Win.Design.Client.Editors.SuperTooltip.SuperTooltipEditor, C1.Win.Design.Client", true), true);
                var wizard = new WizardHost { Session = new DesignerSession(client), Typed = "<b>Save</b> <img src='res://logo'>" };
                var context = new Context { Host = host, Instance = client.GetProxy(button) };

                Assert.Equal(wizard.Typed, editor.EditValue(context, wizard, "Save"));
                Assert.Equal("Save", wizard.Shown);
                Assert.Equal(new[] { "logo" }, wizard.Images);
                Assert.Equal(11f, wizard.PreviewFont.Size);

                wizard.Typed = null;
                Assert.Equal("Save", editor.EditValue(context, wizard, "Save"));
                wizard.Shown = null;
                context.Instance = client.GetProxy(plain);
                Assert.Equal("Keep", editor.EditValue(context, wizard, "Keep"));
                Assert.Null(wizard.Shown);
            }
        }

        // Plays the property grid's modal host for the input panel's tooltip editor: it shows the form modally, and a
        // timer types the new text and presses OK once the form is up.
        sealed class ModalHost : IWindowsFormsEditorService, IServiceProvider
        {
            public string Typed;
            public string Shown;
            public void CloseDropDown() { }
            public void DropDownControl(Control control) { }
            public DialogResult ShowDialog(Form dialog)
            {
                var timer = new Timer { Interval = 50 };
                timer.Tick += (s, e) =>
                {
                    timer.Stop();
                    var edit = dialog.GetType().GetProperty("EditValue");
                    Shown = (string)edit.GetValue(dialog);
                    edit.SetValue(dialog, Typed);
                    dialog.DialogResult = DialogResult.OK;
                };
                timer.Start();
                return dialog.ShowDialog();
            }
            public object GetService(Type serviceType) => serviceType == typeof(IWindowsFormsEditorService) ? this : null;
        }

        // The input panel's tooltip editor asks the server whether the control is an input control on a panel, opens
        // the panel's effective tooltip in its form, has the server put the tooltip's settings aside while the form is
        // open and restore them after, and returns the text typed; a control off a panel keeps its value.
        [Fact]
        public void The_input_tooltip_editor_brackets_its_form_with_the_server_settings_and_returns_the_text()
        {
            var connection = new InProcessConnection(new[] { typeof(InputPanelEndpoints.GetInputComponentInfoRequest).Assembly });
            var tooltip = new C1.Win.SuperTooltip.C1SuperTooltipBase();
            var calls = new List<string>();
            using (var font = new System.Drawing.Font("DejaVu Sans", 9f))
            using (var surface = new DesignSurface(typeof(Form)))
            {
                var host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
                var input = host.CreateComponent(typeof(Button), "inputButton");
                var other = host.CreateComponent(typeof(Button), "otherButton");
                connection.RegisterHandler<InputPanelEndpoints.GetInputComponentInfoRequest, InputPanelEndpoints.GetInputComponentInfoResponse>(
                    "InputPanel/GetInputComponentInfo", r => new InputPanelEndpoints.GetInputComponentInfoResponse(true, r.Instance == input));
                connection.RegisterHandler<InputPanelEndpoints.GetEffectiveTooltipRequest, InputPanelEndpoints.GetEffectiveTooltipResponse>(
                    "InputPanel/GetEffectiveTooltip", r => new InputPanelEndpoints.GetEffectiveTooltipResponse(tooltip));
                connection.RegisterHandler<InputPanelEndpoints.SaveTooltipSettingsRequest, InputPanelEndpoints.SaveTooltipSettingsResponse>(
                    "InputPanel/SaveTooltipSettings", r => { calls.Add("save"); return new InputPanelEndpoints.SaveTooltipSettingsResponse(new byte[] { 7, 9 }); });
                connection.RegisterHandler<InputPanelEndpoints.LoadTooltipSettingsRequest, InputPanelEndpoints.LoadTooltipSettingsResponse>(
                    "InputPanel/LoadTooltipSettings", r => { calls.Add("load " + string.Join(",", r.StoredSettings)); return InputPanelEndpoints.LoadTooltipSettingsResponse.Empty; });
                connection.RegisterHandler<C1.Win.Design.Protocol.Endpoints.SuperTooltipBase.GetFontRequest, C1.Win.Design.Protocol.Endpoints.SuperTooltipBase.GetFontResponse>(
                    "SuperTooltipBase/GetFont", r => new C1.Win.Design.Protocol.Endpoints.SuperTooltipBase.GetFontResponse(font));
                connection.RegisterHandler<C1.Win.Design.Protocol.Endpoints.SuperTooltipBase.GetImagesCountRequest, C1.Win.Design.Protocol.Endpoints.SuperTooltipBase.GetImagesCountResponse>(
                    "SuperTooltipBase/GetImagesCount", r => new C1.Win.Design.Protocol.Endpoints.SuperTooltipBase.GetImagesCountResponse(0));
                var client = new InProcessClient(connection, typeof(ThemePropertyEditor).Assembly);
                var editor = (System.Drawing.Design.UITypeEditor)Activator.CreateInstance(
                    Type.GetType("C1.Win.Design.Client.Editors.InputPanel.ToolTipEditor, C1.Win.Design.Client", true), true);
                var modal = new ModalHost { Typed = "Enter the <b>name</b>" };

                Assert.Equal(modal.Typed, editor.EditValue(new Context { Host = host, Instance = client.GetProxy(input) }, modal, "Name"));
                Assert.Equal("Name", modal.Shown);
                Assert.Equal(new[] { "save", "load 7,9" }, calls);

                modal.Shown = null;
                Assert.Equal("Keep", editor.EditValue(new Context { Host = host, Instance = client.GetProxy(other) }, modal, "Keep"));
                Assert.Null(modal.Shown);
            }
        }

        // The command holder's aspect lists the server holder's commands as proxies, reads a command's text (asked with
        // no new type) and has the server name a new command for a link.
        [Fact]
        public void The_command_holder_aspect_reads_the_server_commands_and_has_a_name_made()
        {
            var connection = new InProcessConnection(new[] { typeof(CommandEndpoints.GetCommandsRequest).Assembly });
            var holder = new Component();
            var open = new Component();
            var save = new Component();
            var link = new Component();
            connection.RegisterHandler<CommandEndpoints.GetCommandsRequest, CommandEndpoints.GetCommandsResponse>(
                "Command/GetCommands", r => new CommandEndpoints.GetCommandsResponse(r.Instance == holder ? new object[] { open, save } : new object[0]));
            connection.RegisterHandler<CommandEndpoints.GetCommandTextRequest, CommandEndpoints.GetCommandTextResponse>(
                "Command/GetCommandText", r => new CommandEndpoints.GetCommandTextResponse(r.Instance == save ? "&Save" : "?", r.NewTypeName != null));
            connection.RegisterHandler<CommandEndpoints.CreateCommandNameRequest, CommandEndpoints.CreateCommandNameResponse>(
                "Command/CreateCommandName", r => new CommandEndpoints.CreateCommandNameResponse(
                    r.Instance == holder && r.CommandLink == link ? r.CommandTypeName + "1" : "?"));
            var client = new InProcessClient(connection, typeof(ThemePropertyEditor).Assembly);
            var proxy = client.GetProxy(holder);
            var aspect = proxy.GetType().GetMethod("GetAspect").MakeGenericMethod(
                Type.GetType("C1.Win.Design.Client.CalviNixHolderAspect, C1.Win.Design.Client", true)).Invoke(proxy, null);
            object Call(string name, params object[] args) => aspect.GetType().GetMethod(name).Invoke(aspect, args);
            var commands = ((IEnumerable<ComponentProxy>)Call("GetCommands")).ToList();

            Assert.Equal(new object[] { open, save }, commands.Select(c => c.Target));
            Assert.Equal(("&Save", false), ((string, bool))Call("GetCommandText", commands[1]));
            Assert.Equal("C1CommandMenu1", Call("CreateCommandName", client.GetProxy(link), "C1CommandMenu"));
        }

        // The ribbon and the status bar behind their licence check, which refuses here (as 486's tests make them).
        static T BehindLicence<T>(string initialize) where T : Control
        {
            var control = (T)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(T));
            var e = Assert.Throws<System.Reflection.TargetInvocationException>(() => typeof(T).GetConstructor(Type.EmptyTypes).Invoke(control, null));
            Assert.IsType<LicenseException>(e.InnerException);
            typeof(T).GetMethod(initialize, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).Invoke(control, null);
            return control;
        }

        static C1.Win.Ribbon.C1StatusBar NewStatusBar() => BehindLicence<C1.Win.Ribbon.C1StatusBar>("InitializeStatusBar");

        // The ribbon's aspect (its proxies only; the status bar's aspect takes the status bar's) answers the server's
        // template notice by the notification's name: the file picked goes back to the server. It reads the server
        // ribbon's tabs; the QAT's aspect finds its ribbon's aspect and reads the toolbar's and its menu's items, which
        // the QAT editors' form lists (the form overrides Form.OnDpiChanged, which Mono lacks: it does not load here,
        // and the client composes without it).
        [Fact]
        public void The_ribbon_aspect_loads_the_template_picked_and_the_qat_aspect_reads_the_toolbar_items()
        {
            var connection = new InProcessConnection(new[] { typeof(RibbonEndpoints.GetQatItemsRequest).Assembly });
            var ribbon = BehindLicence<C1.Win.Ribbon.C1Ribbon>("InitializeRibbon");
            var bar = NewStatusBar();
            var tab = new Component();
            var save = new Component();
            var undo = new Component();
            var loaded = new List<string>();
            connection.RegisterHandler<RibbonEndpoints.GetRibbonTabsRequest, RibbonEndpoints.GetRibbonTabsResponse>("Ribbon/GetRibbonTabs", r => new RibbonEndpoints.GetRibbonTabsResponse(r.Instance == ribbon ? new object[] { tab } : new object[0]));
            connection.RegisterHandler<RibbonEndpoints.GetQatItemsRequest, RibbonEndpoints.GetQatItemsResponse>("Ribbon/GetQatItems", r => new RibbonEndpoints.GetQatItemsResponse(new object[] { save, undo }));
            connection.RegisterHandler<RibbonEndpoints.GetQatMenuItemsRequest, RibbonEndpoints.GetQatMenuItemsResponse>("Ribbon/GetQatMenuItems", r => new RibbonEndpoints.GetQatMenuItemsResponse(new object[] { undo }));
            connection.RegisterHandler<RibbonEndpoints.LoadTemplateRequest, RibbonEndpoints.LoadTemplateResponse>("Ribbon/LoadTemplate", r => { loaded.Add(((Control)r.Component).GetType().Name + " " + System.IO.Path.GetFileName(r.FileName)); return RibbonEndpoints.LoadTemplateResponse.Empty; });
            var client = new InProcessClient(connection, typeof(ThemePropertyEditor).Assembly);
            var aspectType = Type.GetType("C1.Win.Design.Client.C1RibbonAspect, C1.Win.Design.Client", true);
            object Aspect(ObjectProxy proxy, Type type) => proxy.GetType().GetMethod("GetAspect").MakeGenericMethod(type).Invoke(proxy, null);
            object Call(object o, string name) => o.GetType().GetMethod(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).Invoke(o, null);
            IEnumerable<object> Targets(object aspects) => ((System.Collections.IEnumerable)aspects).Cast<object>().Select(a => ((ObjectProxy)a.GetType().GetProperty("Proxy").GetValue(a)).Target);

            var ribbonAspect = Aspect(client.GetProxy(ribbon), aspectType);
            Assert.NotNull(ribbonAspect);
            Assert.Null(Aspect(client.GetProxy(bar), aspectType));
            Assert.Equal(new object[] { tab }, Targets(Call(ribbonAspect, "GetTabs")));

            var file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "k75_ribbon.xml");
            System.IO.File.WriteAllText(file, "<ribbon/>");
            using (var user = new FileDialogUser { File = file })
                connection.SendNotification(ribbon, new RibbonNotifications.LoadTemplateNotification(), new RibbonNotifications.LoadTemplateNotification.Data("XML files (*.xml)|*.xml", "Load Template"));
            Assert.Equal(new[] { "C1Ribbon k75_ribbon.xml" }, loaded);

            var qatProxy = client.GetProxy(ribbon.Qat);
            var qat = Aspect(qatProxy, Type.GetType("C1.Win.Design.Client.Proxies.Ribbon.RibbonQatAspect, C1.Win.Design.Client", true));
            Assert.Same(ribbonAspect, Call(qat, "GetOwnerControl"));
            Assert.Equal(new object[] { save, undo }, Targets(Call(qat, "GetItems")));
            Assert.Equal(new object[] { undo }, Targets(Call(qat, "GetMenuItems")));

        }

        // The SDK's proxy shows the server object's properties (stubs/DesignTools' proxy shows its own): the part the
        // new-command dialog reads of the link's command (whether its Text can be set).
        sealed class ServerProperties : TypeDescriptionProvider
        {
            public override ICustomTypeDescriptor GetTypeDescriptor(Type objectType, object instance)
                => TypeDescriptor.GetProvider(((ObjectProxy)instance).Target).GetTypeDescriptor(((ObjectProxy)instance).Target);
        }

        // The server asks for the new-command dialog (Command/ShowNewCommandForm): the link's aspect opens it over the
        // link's and the holder's aspects; it shows the link's sited command as linked, with its
        // name and text, lists the holder's commands and the standard ones; picking another type asks the server for
        // its description and the holder's name for it; OK sends the link's update with the text typed, Cancel deletes the link.
        [Fact]
        public void The_command_link_aspect_opens_the_new_command_dialog_which_updates_the_link()
        {
            var connection = new InProcessConnection(new[] { typeof(CommandEndpoints.GetCommandsRequest).Assembly });
            using (var surface = new DesignSurface(typeof(Form)))
            {
                var host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
                var holder = host.CreateComponent(typeof(Component), "holder");
                var link = host.CreateComponent(typeof(Component), "link");
                var open = (Label)host.CreateComponent(typeof(Label), "calviNix1");
                open.Text = "&Open";
                var sent = new List<object>();
                connection.RegisterHandler<CommandEndpoints.GetCommandRequest, CommandEndpoints.GetCommandResponse>("Command/GetCommand", r => new CommandEndpoints.GetCommandResponse(open));
                connection.RegisterHandler<CommandEndpoints.GetCommandTypeNameRequest, CommandEndpoints.GetCommandTypeNameResponse>("Command/GetCommandTypeName", r => new CommandEndpoints.GetCommandTypeNameResponse("CalviNix"));
                connection.RegisterHandler<CommandEndpoints.GetCommandTypeNamesRequest, CommandEndpoints.GetCommandTypeNamesResponse>("Command/GetCommandTypeNames", r => new CommandEndpoints.GetCommandTypeNamesResponse(new[] { "CalviNix", "CalviNixMenu" }));
                connection.RegisterHandler<CommandEndpoints.GetCommandsRequest, CommandEndpoints.GetCommandsResponse>("Command/GetCommands", r => new CommandEndpoints.GetCommandsResponse(new object[] { open }));
                connection.RegisterHandler<CommandEndpoints.GetCommandTextRequest, CommandEndpoints.GetCommandTextResponse>("Command/GetCommandText", r => new CommandEndpoints.GetCommandTextResponse(r.NewTypeName == null ? open.Text : "&Menu", false));
                connection.RegisterHandler<CommandEndpoints.GetImageRequest, CommandEndpoints.GetImageResponse>("Command/GetImage", r => new CommandEndpoints.GetImageResponse((object)null));
                connection.RegisterHandler<CommandEndpoints.GetImageFromResourceRequest, CommandEndpoints.GetImageFromResourceResponse>("Command/GetImageFromResource", r => new CommandEndpoints.GetImageFromResourceResponse((object)null));
                connection.RegisterHandler<CommandEndpoints.CreateCommandNameRequest, CommandEndpoints.CreateCommandNameResponse>("Command/CreateCommandName", r => new CommandEndpoints.CreateCommandNameResponse("?"));
                connection.RegisterHandler<CommandEndpoints.GetCommandTypeDescriptionRequest, CommandEndpoints.GetCommandTypeDescriptionResponse>("Command/GetCommandTypeDescription", r => new CommandEndpoints.GetCommandTypeDescriptionResponse("A menu of " + r.NewTypeName));
                connection.RegisterHandler<CommandEndpoints.UpdateLinkRequest, CommandEndpoints.UpdateLinkResponse>("Command/UpdateLink", r => { sent.Add((r.Instance, r.TypeName, r.Name, r.Text, r.IsNew)); return CommandEndpoints.UpdateLinkResponse.Empty; });
                connection.RegisterHandler<CommandEndpoints.DeleteLinkRequest, CommandEndpoints.DeleteLinkResponse>("Command/DeleteLink", r => { sent.Add(r.Instance); return CommandEndpoints.DeleteLinkResponse.Empty; });
                var client = new InProcessClient(connection, typeof(ThemePropertyEditor).Assembly);
                client.GetProxy(link);
                client.GetProxy(holder);
                TypeDescriptor.AddProvider(new ServerProperties(), client.GetProxy(open));
                var strings = new C1.Win.Design.Protocol.Notifications.Command.CommandLinkLocalizationStrings { NewCommandFormCaption = "New Command", DialogOK = "OK", StandardCommandItemFile = "File" };

                string Show(Action<Form, Func<string, Control>> act)
                {
                    string caption = null;
                    var timer = new Timer { Interval = 50 };
                    timer.Tick += (s, e) =>
                    {
                        Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "NewCommandTypeDlg");
                        if (dialog == null)
                            return;
                        timer.Stop();
                        caption = dialog.Text;
                        act(dialog, name => (Control)dialog.GetType().GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(dialog));
                    };
                    timer.Start();
                    connection.SendNotification(link, new C1.Win.Design.Protocol.Notifications.Command.ShowNewCommandFormNotification(),
                        new C1.Win.Design.Protocol.Notifications.Command.ShowNewCommandFormNotification.Data(strings, link, holder));
                    timer.Dispose();
                    return caption;
                }

                Assert.Equal("New Command", Show((dialog, field) =>
                {
                    Assert.True(((RadioButton)field("_radioExist")).Checked);   // a sited command starts linked
                    Assert.Equal("calviNix1", field("_commandName").Text);
                    Assert.Equal("&Open", field("_commandText").Text);
                    Assert.Equal(new[] { "calviNix1" }, ((ListBox)field("_commands")).Items.Cast<object>().Select(i => i.ToString()));
                    Assert.Equal("File", ((ListBox)field("_standard")).Items[0].ToString());
                    Assert.Equal("CalviNix", ((ListBox)field("_commandType")).SelectedItem.ToString());
                    field("_commandText").Text = "&Open file";
                    ((ListBox)field("_commandType")).SelectedIndex = 1;
                    Assert.Equal("A menu of CalviNixMenu", field("_helpText").Text);
                    Assert.Equal("?", field("_commandName").Text);     // a new command: the holder's name, the text typed kept
                    Assert.Equal("&Open file", field("_commandText").Text);
                    ((Button)field("_btnOk")).PerformClick();
                }));
                Assert.Equal(new object[] { ((object)link, "CalviNixMenu", "?", "&Open file", true) }, sent);

                sent.Clear();
                Show((dialog, field) => ((Button)field("_btnCancel")).PerformClick());
                Assert.Equal(new object[] { link }, sent);
            }
        }

        // The link's command is cmdExport; the user picks cmdOpen in the list of existing commands (the pick turns the
        // dialog to "link to existing") and presses OK: the server is asked to link cmdOpen.
        [Fact]
        public void The_new_command_dialog_links_the_existing_command_first_picked()
        {
            var connection = new InProcessConnection(new[] { typeof(CommandEndpoints.GetCommandsRequest).Assembly });
            using (var surface = new DesignSurface(typeof(Form)))
            {
                var host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
                var holder = host.CreateComponent(typeof(Component), "holder");
                var link = host.CreateComponent(typeof(Component), "link");
                var open = host.CreateComponent(typeof(Label), "cmdOpen");
                var export = host.CreateComponent(typeof(Label), "cmdExport");
                var sent = new List<object>();
                connection.RegisterHandler<CommandEndpoints.GetCommandRequest, CommandEndpoints.GetCommandResponse>("Command/GetCommand", r => new CommandEndpoints.GetCommandResponse(export));
                connection.RegisterHandler<CommandEndpoints.GetCommandTypeNameRequest, CommandEndpoints.GetCommandTypeNameResponse>("Command/GetCommandTypeName", r => new CommandEndpoints.GetCommandTypeNameResponse("CalviNix"));
                connection.RegisterHandler<CommandEndpoints.GetCommandTypeNamesRequest, CommandEndpoints.GetCommandTypeNamesResponse>("Command/GetCommandTypeNames", r => new CommandEndpoints.GetCommandTypeNamesResponse(new[] { "CalviNix" }));
                connection.RegisterHandler<CommandEndpoints.GetCommandsRequest, CommandEndpoints.GetCommandsResponse>("Command/GetCommands", r => new CommandEndpoints.GetCommandsResponse(new object[] { open, export }));
                connection.RegisterHandler<CommandEndpoints.GetCommandTextRequest, CommandEndpoints.GetCommandTextResponse>("Command/GetCommandText", r => new CommandEndpoints.GetCommandTextResponse((r.Instance as Control)?.Name ?? "", false));
                connection.RegisterHandler<CommandEndpoints.GetImageRequest, CommandEndpoints.GetImageResponse>("Command/GetImage", r => new CommandEndpoints.GetImageResponse((object)null));
                connection.RegisterHandler<CommandEndpoints.GetImageFromResourceRequest, CommandEndpoints.GetImageFromResourceResponse>("Command/GetImageFromResource", r => new CommandEndpoints.GetImageFromResourceResponse((object)null));
                connection.RegisterHandler<CommandEndpoints.CreateCommandNameRequest, CommandEndpoints.CreateCommandNameResponse>("Command/CreateCommandName", r => new CommandEndpoints.CreateCommandNameResponse("?"));
                connection.RegisterHandler<CommandEndpoints.GetCommandTypeDescriptionRequest, CommandEndpoints.GetCommandTypeDescriptionResponse>("Command/GetCommandTypeDescription", r => new CommandEndpoints.GetCommandTypeDescriptionResponse(""));
                connection.RegisterHandler<CommandEndpoints.UpdateLinkRequest, CommandEndpoints.UpdateLinkResponse>("Command/UpdateLink", r => { sent.Add((r.IsNew, r.ExistingCommand)); return CommandEndpoints.UpdateLinkResponse.Empty; });
                var client = new InProcessClient(connection, typeof(ThemePropertyEditor).Assembly);
                client.GetProxy(link);
                client.GetProxy(holder);
                TypeDescriptor.AddProvider(new ServerProperties(), client.GetProxy(export));

                var timer = new Timer { Interval = 50 };
                timer.Tick += (s, e) =>
                {
                    Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "NewCommandTypeDlg");
                    if (dialog == null)
                        return;
                    timer.Stop();
                    Func<string, Control> field = name => (Control)dialog.GetType().GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(dialog);
                    var commands = (ListBox)field("_commands");
                    var item = commands.GetItemRectangle(commands.Items.Cast<object>().Select(i => i.ToString()).ToList().IndexOf("cmdOpen"));
                    foreach (int msg in new[] { 0x201 /* WM_LBUTTONDOWN */, 0x202 /* WM_LBUTTONUP */ })
                        typeof(Control).GetMethod("WndProc", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(commands,
                            new object[] { Message.Create(commands.Handle, msg, (IntPtr)(msg == 0x201 ? 1 : 0), (IntPtr)(((item.Y + item.Height / 2) << 16) | (item.X + 5))) });
                    ((Button)field("_btnOk")).PerformClick();
                };
                timer.Start();
                connection.SendNotification(link, new C1.Win.Design.Protocol.Notifications.Command.ShowNewCommandFormNotification(),
                    new C1.Win.Design.Protocol.Notifications.Command.ShowNewCommandFormNotification.Data(new C1.Win.Design.Protocol.Notifications.Command.CommandLinkLocalizationStrings { StandardCommandItemFile = "File" }, link, holder));
                timer.Dispose();
                Assert.Equal(new object[] { (false, (object)open) }, sent);
            }
        }

        // Plays the designer's UI service: the window that owns its dialogs.
        sealed class UIService : IUIService
        {
            public IWin32Window Owner;
            public System.Collections.IDictionary Styles { get; } = new System.Collections.Hashtable();
            public bool CanShowComponentEditor(object component) => false;
            public IWin32Window GetDialogOwnerWindow() => Owner;
            public void SetUIDirty() { }
            public bool ShowComponentEditor(object component, IWin32Window parent) => false;
            public DialogResult ShowDialog(Form form) => DialogResult.Cancel;
            public void ShowError(string message) { }
            public void ShowError(Exception ex) { }
            public void ShowError(Exception ex, string message) { }
            public void ShowMessage(string message) { }
            public void ShowMessage(string message, string caption) { }
            public DialogResult ShowMessage(string message, string caption, MessageBoxButtons buttons) => DialogResult.None;
            public bool ShowToolWindow(Guid toolWindow) => false;
        }

        // A proxy's dialog helper shows a form above the IDE, owned by the designer's window where the proxy's component
        // is sited in a designer, and unowned where it is not sited.
        [Fact]
        public void A_proxy_dialog_is_owned_by_the_designer_window_where_its_component_is_sited()
        {
            var client = new InProcessClient(new InProcessConnection(new[] { typeof(GetThemeNamesEndpoint).Assembly }));
            using (var surface = new DesignSurface(typeof(Form)))
            using (var owner = new Form())
            {
                var host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
                host.AddService(typeof(IUIService), new UIService { Owner = owner });
                DialogResult Show(IComponent component, out Form shownOwner, out bool topMost)
                {
                    using (var dialog = new Form())
                    {
                        Form seen = null;
                        bool top = false;
                        dialog.Shown += (s, e) => { seen = dialog.Owner; top = dialog.TopMost; dialog.DialogResult = DialogResult.OK; };
                        var result = C1.Win.Design.Client.ComponentProxyEx.ShowDialog((ComponentProxy)client.GetProxy(component), dialog);
                        shownOwner = seen;
                        topMost = top;
                        return result;
                    }
                }

                Assert.Equal(DialogResult.OK, Show(host.CreateComponent(typeof(Component)), out Form sitedOwner, out bool sitedTop));
                Assert.Same(owner, sitedOwner);
                Assert.True(sitedTop);
                Assert.Equal(DialogResult.OK, Show(new Component(), out Form unsitedOwner, out _));
                Assert.Null(unsitedOwner);
            }
        }
        // Plays Visual Studio's dialog host and UI service for the super tooltip's image collection editor: the
        // collection dialog's Add button, and the user who picks files in the editor's file dialog.
        sealed class ImageDialogHost : IWindowsFormsEditorService, IServiceProvider
        {
            public string Caption;
            public string[] Files;
            public bool WithUIService = true;
            public void CloseDropDown() { }
            public void DropDownControl(Control control) { }
            public DialogResult ShowDialog(Form dialog)
            {
                Caption = dialog.Text;
                var timer = new Timer { Interval = 50 };
                timer.Tick += (s, e) => PickFiles(timer);
                timer.Start();
                try
                {
                    dialog.GetType().GetMethod("PerformAdd", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                        .Invoke(dialog, new object[] { typeof(Component) });
                }
                finally { timer.Dispose(); }
                return DialogResult.OK;
            }
            // the open file dialog's form (Mono's): its file name box shows the editor's pattern; type the files, press Open
            int ticks;
            void PickFiles(Timer timer)
            {
                // no dialog found within 20 s (or a message box over it): close what is open, so the test fails, not hangs
                if (GaveUp(ref ticks, timer))
                    return;
                foreach (Form form in Application.OpenForms.Cast<Form>().ToArray())
                {
                    var controls = All(form).ToList();
                    var name = controls.OfType<ComboBox>().FirstOrDefault(c => c.Text.Contains("*.bmp"));
                    var open = controls.OfType<Button>().FirstOrDefault(b => b.Text.Replace("&", "") == "Open");
                    if (name == null || open == null)
                        continue;
                    if (!ThumbnailsStopped(controls))
                        return;
                    timer.Stop();
                    name.Text = string.Join(" ", Files.Select(f => "\"" + f + "\""));
                    open.PerformClick();
                }
            }
            public object GetService(Type serviceType) =>
                serviceType == typeof(IWindowsFormsEditorService) ? this
                : serviceType == typeof(IUIService) && WithUIService ? (object)new UIService() : null;
        }

        static System.Drawing.Design.UITypeEditor ImageCollectionEditor() => (System.Drawing.Design.UITypeEditor)Activator.CreateInstance(
            Type.GetType("C1.Win.Design.Client.Editors.SuperTooltip.ImageCollectionEditor, C1.Win.Design.Client", true),
            typeof(List<Component>));

        // The super tooltip's image collection editor captions its dialog, offers the image files in its file dialog
        // (the UI service Visual Studio gives the editor as its service provider owns it), sends the files picked to the
        // server, which makes one entry a file, and the dialog adds every entry: the server's list gets them.
        [Fact]
        public void The_image_collection_editor_has_the_server_make_an_entry_for_each_file_picked()
        {
            var connection = new InProcessConnection(new[] { typeof(GetThemeNamesEndpoint).Assembly });
            string[] sentFiles = null;
            connection.RegisterHandler<C1.Win.Design.Protocol.Endpoints.Common.GetNewEntriesRequest, C1.Win.Design.Protocol.Endpoints.Common.GetNewEntriesResponse>(
                "Common/GetNewEntries", r =>
                {
                    sentFiles = r.FileNames;
                    return new C1.Win.Design.Protocol.Endpoints.Common.GetNewEntriesResponse(
                        r.FileNames.Select(f => (object)new Component()).ToArray());
                });
            var client = new InProcessClient(connection, typeof(ThemePropertyEditor).Assembly);
            var dir = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "dt28_images_" + Guid.NewGuid().ToString("N"));
            System.IO.Directory.CreateDirectory(dir);
            try
            {
                var files = new[] { "a.png", "b.png" }.Select(n => System.IO.Path.Combine(dir, n)).ToArray();
                foreach (var f in files)
                    using (var bitmap = new System.Drawing.Bitmap(4, 4))
                        bitmap.Save(f, System.Drawing.Imaging.ImageFormat.Png);
                var images = new List<Component> { new Component() };
                using (var surface = new DesignSurface(typeof(Form)))
                {
                    var host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
                    var context = new Context { Host = host, Instance = client.GetProxy(new Component()), PropertyDescriptor = new ListProperty(images) };
                    var dialogHost = new ImageDialogHost { Files = files };

                    ImageCollectionEditor().EditValue(context, dialogHost, images);

                    Assert.Equal(C1.Win.Localization.DesignStrings.EditImageCollection, dialogHost.Caption);
                    Assert.Equal(files.Select(System.IO.Path.GetFileName), sentFiles.Select(System.IO.Path.GetFileName).OrderBy(n => n));
                    Assert.Equal(3, images.Count);
                }
            }
            finally
            {
                System.IO.Directory.Delete(dir, true);
            }
        }

        // Without the UI service the editor cannot own its file dialog: the SDK's required service look-up refuses
        // before any dialog opens, and nothing reaches the server.
        [Fact]
        public void The_image_collection_editor_refuses_without_the_ui_service()
        {
            var connection = new InProcessConnection(new[] { typeof(GetThemeNamesEndpoint).Assembly });
            bool sent = false;
            connection.RegisterHandler<C1.Win.Design.Protocol.Endpoints.Common.GetNewEntriesRequest, C1.Win.Design.Protocol.Endpoints.Common.GetNewEntriesResponse>(
                "Common/GetNewEntries", r => { sent = true; return new C1.Win.Design.Protocol.Endpoints.Common.GetNewEntriesResponse(new object[0]); });
            var client = new InProcessClient(connection, typeof(ThemePropertyEditor).Assembly);
            var images = new List<Component>();
            using (var surface = new DesignSurface(typeof(Form)))
            {
                var host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
                var context = new Context { Host = host, Instance = client.GetProxy(new Component()), PropertyDescriptor = new ListProperty(images) };
                var dialogHost = new ImageDialogHost { WithUIService = false, Files = new string[0] };

                var e = Assert.Throws<System.Reflection.TargetInvocationException>(() => ImageCollectionEditor().EditValue(context, dialogHost, images));

                Assert.IsType<InvalidOperationException>(e.InnerException);
                Assert.False(sent);
                Assert.Empty(images);
            }
        }
        // Plays the user at the file dialogs and message boxes that the grid and map aspects open on Mono: types the
        // file name into the dialog titled as the server asked and presses the button (or Cancel), and records the
        // caption of an error box and closes it. Gives up after 20 s, closing what is open, so a test fails, not hangs.
        sealed class FileDialogUser : IDisposable
        {
            readonly Timer _timer = new Timer { Interval = 50 };
            int _ticks;
            public string File, Button = "Open", ErrorCaption;
            public FileDialogUser()
            {
                _timer.Tick += (s, e) => Act();
                _timer.Start();
            }
            void Act()
            {
                if (GaveUp(ref _ticks, _timer))
                    return;
                foreach (Form form in Application.OpenForms.Cast<Form>().ToArray())
                {
                    var controls = All(form).ToList();
                    var name = controls.OfType<ComboBox>().FirstOrDefault(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown);
                    var button = controls.OfType<Button>().FirstOrDefault(b => b.Text.Replace("&", "") == Button);
                    if (form.GetType().Name == "MessageBoxForm")
                    {
                        ErrorCaption = form.Text;
                        form.Close();
                        return;
                    }
                    if (name == null || button == null)
                        continue;
                    if (!ThumbnailsStopped(controls))
                        return;
                    if (File != null)
                        name.Text = File;
                    File = null;
                    button.PerformClick();
                    return;
                }
            }
            public void Dispose() => _timer.Dispose();
        }

        static IEnumerable<Control> All(Control c) => c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(All(x)));

        // Mono's file dialog makes thumbnails of the image files that it lists on a thread that holds a lock while it
        // invokes onto the dialog's thread, and its Open button takes that lock: a click while a thumbnail is made hangs
        // (seen with an image in the folder listed). So before a click the thumbnails are stopped from another thread,
        // which may wait for the dialog's thread; true once that is done and an invoke sent meanwhile has run.
        static readonly System.Runtime.CompilerServices.ConditionalWeakTable<object, System.Threading.Tasks.Task> ThumbnailStops =
            new System.Runtime.CompilerServices.ConditionalWeakTable<object, System.Threading.Tasks.Task>();
        static bool ThumbnailsStopped(IEnumerable<Control> controls)
        {
            var view = controls.FirstOrDefault(c => c.GetType().Name == "MWFFileView");
            var creator = view?.GetType().GetField("thumbCreator", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)?.GetValue(view);
            return creator == null || ThumbnailStops.GetValue(creator, c => System.Threading.Tasks.Task.Run(() =>
            {
                c.GetType().GetMethod("Stop").Invoke(c, null);
                System.Threading.Thread.Sleep(200);
            })).IsCompleted;
        }

        // After 400 ticks of a 50 ms timer (20 s) with nothing found: stop and close the open dialogs, so that a test
        // fails instead of hanging.
        static bool GaveUp(ref int ticks, Timer timer)
        {
            if (++ticks <= 400)
                return false;
            timer.Stop();
            foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToArray())
                form.Close();
            return true;
        }

        // The server asks the grid's client to load a layout: the aspect's file dialog (.xml) gives the file picked,
        // which goes back to the grid's endpoint with OK; a cancelled save sends nothing.
        [Fact]
        public void The_grid_aspect_sends_the_layout_file_picked_and_nothing_when_cancelled()
        {
            var connection = new InProcessConnection(new[] { typeof(GetThemeNamesEndpoint).Assembly });
            var loads = new List<string>();
            var saves = new List<string>();
            connection.RegisterHandler<C1.Win.Design.Protocol.Endpoints.TrueDBGrid.LoadLayoutRequest, C1.Win.Design.Protocol.Endpoints.TrueDBGrid.LoadLayoutResponse>(
                "TrueDBGrid/LoadLayout", r => { loads.Add(r.DialogResult + " " + System.IO.Path.GetFileName(r.FileName)); return C1.Win.Design.Protocol.Endpoints.TrueDBGrid.LoadLayoutResponse.Empty; });
            connection.RegisterHandler<C1.Win.Design.Protocol.Endpoints.TrueDBGrid.SaveLayoutRequest, C1.Win.Design.Protocol.Endpoints.TrueDBGrid.SaveLayoutResponse>(
                "TrueDBGrid/SaveLayout", r => { saves.Add(r.FileName); return C1.Win.Design.Protocol.Endpoints.TrueDBGrid.SaveLayoutResponse.Empty; });
            var client = new InProcessClient(connection, typeof(ThemePropertyEditor).Assembly);
            var file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "dt28_layout_" + Guid.NewGuid().ToString("N") + ".xml");
            System.IO.File.WriteAllText(file, "<Layout/>");
            try
            {
                using (var grid = new Panel())
                {
                    client.GetProxy(grid);
                    using (new FileDialogUser { File = file })
                        connection.SendNotification(grid, new C1.Win.Design.Protocol.Notifications.TrueDBGrid.LoadLayoutNotification(),
                            new C1.Win.Design.Protocol.Notifications.TrueDBGrid.LoadLayoutNotification.Data("Layout files (*.xml)|*.xml", "Load layout"));
                    using (new FileDialogUser { Button = "Cancel" })
                        connection.SendNotification(grid, new C1.Win.Design.Protocol.Notifications.TrueDBGrid.SaveLayoutNotification(),
                            new C1.Win.Design.Protocol.Notifications.TrueDBGrid.SaveLayoutNotification.Data("Layout files (*.xml)|*.xml", "Save layout"));
                }
                Assert.Equal(new[] { "OK " + System.IO.Path.GetFileName(file) }, loads);
                Assert.Empty(saves);
            }
            finally { System.IO.File.Delete(file); }
        }

        // The server asks the map's client for a vector file: the file picked goes to the map's endpoint, and when
        // the server reports that it could not load it, the client shows the server's message under its caption.
        [Fact]
        public void The_map_aspect_sends_the_vector_file_and_shows_the_server_failure()
        {
            var connection = new InProcessConnection(new[] { typeof(GetThemeNamesEndpoint).Assembly });
            string sent = null;
            connection.RegisterHandler<C1.Win.Design.Protocol.Endpoints.Map.LoadVectorFileRequest, C1.Win.Design.Protocol.Endpoints.Map.LoadVectorFileResponse>(
                "Map/LoadVectorFile", r =>
                {
                    sent = System.IO.Path.GetFileName(r.FileName);
                    return new C1.Win.Design.Protocol.Endpoints.Map.LoadVectorFileResponse("The file has no shapes.", "Map loader", false);
                });
            var client = new InProcessClient(connection, typeof(ThemePropertyEditor).Assembly);
            var file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "dt28_map_" + Guid.NewGuid().ToString("N") + ".shp");
            System.IO.File.WriteAllText(file, "");
            try
            {
                using (var map = new Panel())
                using (var user = new FileDialogUser { File = file })
                {
                    client.GetProxy(map);
                    connection.SendNotification(map, new C1.Win.Design.Protocol.Notifications.Map.LoadVectorFileNotification(),
                        new C1.Win.Design.Protocol.Notifications.Map.LoadVectorFileNotification.Data("Shape files (*.shp)|*.shp"));
                    Assert.Equal(System.IO.Path.GetFileName(file), sent);
                    Assert.Equal("Map loader", user.ErrorCaption);
                }
            }
            finally { System.IO.File.Delete(file); }
        }
        // The input panel's new-item editor lists the item kinds the server names for the panel and, on Enter over
        // the one selected, asks the server to add it (a plain item needs no host class); the list is asked for once,
        // and Escape adds nothing. The value edited comes back as it was.
        [Fact]
        public void The_new_item_editor_lists_the_server_item_kinds_and_has_the_picked_one_added()
        {
            var connection = new InProcessConnection(new[] { typeof(GetThemeNamesEndpoint).Assembly });
            var panel = new Component();
            var asked = 0;
            var added = new List<string>();
            connection.RegisterHandler<InputPanelEndpoints.GetItemRequest, InputPanelEndpoints.GetItemResponse>("InputPanel/GetItem", r =>
            {
                asked++;
                return new InputPanelEndpoints.GetItemResponse(new InputPanelEndpoints.ItemViewModel { ItemNames = new[] { "InputButton", "InputLabel", "InputCheckBox" } });
            });
            connection.RegisterHandler<InputPanelEndpoints.AddNewItemRequest, InputPanelEndpoints.AddNewItemResponse>("InputPanel/AddNewItem", r =>
            {
                added.Add(r.TypeName + "|" + r.HostClassName + "|" + (r.Instance == panel));
                return InputPanelEndpoints.AddNewItemResponse.Empty;
            });
            var client = new InProcessClient(connection);
            var host = new DateHost { Session = new DesignerSession(client) };
            var context = new Context { Instance = new ObjectProxy(client, panel) };
            var editor = (System.Drawing.Design.UITypeEditor)Activator.CreateInstance(
                Type.GetType("C1.Win.Design.Client.Editors.InputPanel.NewItemEditor, C1.Win.Design.Client", true));
            void Press(Control list, Keys key) => typeof(Control).GetMethod("OnKeyDown", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .Invoke(list, new object[] { new KeyEventArgs(key) });

            string[] shown = null;
            host.Work = ui =>
            {
                var list = (ListBox)ui;
                shown = list.Items.Cast<object>().Select(i => (string)i.GetType().GetProperty("Name").GetValue(i)).ToArray();
                list.SelectedIndex = 1;
                Press(list, Keys.Enter);
            };
            Assert.Equal("value", editor.EditValue(context, host, "value"));
            Assert.Equal(new[] { "InputButton", "InputLabel", "InputCheckBox" }, shown);
            Assert.Equal(new[] { "InputLabel||True" }, added);

            host.Work = ui => { ((ListBox)ui).SelectedIndex = 2; Press(ui, Keys.Escape); };
            editor.EditValue(context, host, "value");
            Assert.Single(added);
            Assert.Equal(1, asked);
        }
        // The server asks the Gantt view's client where to save the project as XML: the save dialog's file name goes
        // to the view's endpoint with the view.
        [Fact]
        public void The_gantt_aspect_sends_the_file_named_in_the_save_dialog()
        {
            var connection = new InProcessConnection(new[] { typeof(GetThemeNamesEndpoint).Assembly });
            var saved = new List<string>();
            using (var gantt = new Panel())
            {
                connection.RegisterHandler<SaveXmlRequest, SaveXmlResponse>("GanttView/SaveXml", r =>
                {
                    saved.Add(System.IO.Path.GetFileName(r.FileName) + "|" + (r.Component == gantt));
                    return SaveXmlResponse.Empty;
                });
                var client = new InProcessClient(connection, typeof(ThemePropertyEditor).Assembly);
                client.GetProxy(gantt);
                var file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "dt28_gantt_" + Guid.NewGuid().ToString("N") + ".xml");
                using (new FileDialogUser { File = file, Button = "Save" })
                    connection.SendNotification(gantt, new C1.Win.Design.Protocol.Notifications.GanttView.SaveXmlNotification(),
                        new C1.Win.Design.Protocol.Notifications.GanttView.SaveXmlNotification.Data("XML files (*.xml)|*.xml", "Save project"));
                Assert.Equal(new[] { System.IO.Path.GetFileName(file) + "|True" }, saved);
            }
        }

        // The server asks a C1 component's proxy for its about box ("product;licence;state;days", or with ";BetaLicense;"
        // after the product): the component aspect opens the licence dialog with the state and days the server sent,
        // or the beta dialog with the beta's days left.
        [Fact]
        public void The_component_aspect_shows_the_about_box_with_the_state_the_server_sent()
        {
            var connection = new InProcessConnection(new[] { typeof(GetThemeNamesEndpoint).Assembly });
            var client = new InProcessClient(connection, typeof(ThemePropertyEditor).Assembly);
            using (var tooltip = new C1.Win.SuperTooltip.C1SuperTooltipBase())
            {
                client.GetProxy(tooltip);
                var cases = new[]
                {
                    new[] { "C1SuperTooltip;ComponentOne Studio;TrialActivated;12", "ComponentOne Studio 4.8.20241.1|Activation state: TrialActivated|Days left: 12" },
                    new[] { "C1SuperTooltip;BetaLicense;ComponentOne Studio;TrialActivated;0", "C1SuperTooltip|ComponentOne Studio 4.8.20241.1|Beta expired" },
                };
                foreach (var c in cases)
                {
                    var shown = new List<string>();
                    var timer = new Timer { Interval = 100 };
                    timer.Tick += (s, e) =>
                    {
                        var box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == "License information");
                        if (box == null) return;
                        timer.Stop();
                        shown.Add(string.Join("|", All(box).OfType<Label>().Select(l => l.Text)));
                        All(box).OfType<Button>().Single(b => b.Text == "OK").PerformClick();
                    };
                    timer.Start();
                    connection.SendNotification(tooltip, new C1.Win.Design.Protocol.Notifications.Common.ShowAboutBoxNotification(),
                        new C1.Win.Design.Protocol.Notifications.Common.ShowAboutBoxNotification.Data(c[0], "4.8.20241.1"));
                    timer.Dispose();
                    Assert.Equal(new[] { c[1] }, shown);
                }
            }
        }

        // Plays the property grid's modal host for the editors below: it records the dialog and what it shows, then
        // runs the given work on it and answers Cancel (or the answer given).
        sealed class WorkHost : IWindowsFormsEditorService, IServiceProvider
        {
            public DesignerSession Session;
            public Func<Form, string> Work;
            public string Seen;
            public DialogResult Answer = DialogResult.Cancel;
            public void CloseDropDown() { }
            public void DropDownControl(Control control) { }
            public DialogResult ShowDialog(Form dialog) { Seen = Work(dialog); return Answer; }
            public object GetService(Type serviceType)
                => serviceType == typeof(IWindowsFormsEditorService) ? this : serviceType == typeof(DesignerSession) ? Session : (object)null;
        }

        // The sizer's grid editor asks the server for the editor's captions and opens its grid form on the sizer's
        // rows read through the protocol.
        [Fact]
        public void The_sizer_grid_editor_captions_its_form_from_the_server_and_lists_the_rows()
        {
            var connection = new InProcessConnection(new[] { typeof(GetRowsEndpoint).Assembly });
            object asked = null;
            connection.RegisterHandler<GridEditorRequest, GridEditorResponse>("Sizer/GridEditor", r =>
            {
                asked = r.Instance;
                return new GridEditorResponse(new GridEditorFormViewModel("Insert", "Delete", "Even", "Clear", "Auto", "Add",
                    "", "", "", "", "", "", "OK", "Row", "Rows", "Column", "Columns", "Sizer grid", "Clear all?"));
            });
            connection.RegisterHandler<GetRowsRequest, GetRowsResponse>("Sizer/GetRows", r => new GetRowsResponse(new[] { new Band { Size = 30 }, new Band { Size = 50 } }));
            connection.RegisterHandler<GetColsRequest, GetColsResponse>("Sizer/GetCols", r => new GetColsResponse(new[] { new Band { Size = 100 } }));
            connection.RegisterHandler<SetSelectedObjectsRequest, SetSelectedObjectsResponse>("Sizer/SetSelectedObjects", r => SetSelectedObjectsResponse.Empty);
            var client = new InProcessClient(connection, typeof(ThemePropertyEditor).Assembly);
            using (var sizer = new Panel())
            {
                var host = new WorkHost
                {
                    Session = new DesignerSession(client),
                    Work = f => f.Text + ": " + ((ListBox)f.Controls.Find("_listRows", true).Single()).Items.Count + " rows",
                };
                var editor = new C1.Win.Design.Client.Editors.Sizer.GridEditor();
                Assert.Equal("grid", editor.EditValue(new Context { Instance = client.GetProxy(sizer) }, host, "grid"));
                Assert.Same(sizer, asked);
                Assert.Equal("Sizer grid: 2 rows", host.Seen);
            }
        }

        // The split container's panel collection editor captions its dialog with the server's format (component type
        // and property) and gives the property grid the server's menu.
        [Fact]
        public void The_panel_collection_editor_takes_its_caption_and_menu_from_the_server()
        {
            var connection = new InProcessConnection(new[] { typeof(C1.Win.Design.Protocol.Endpoints.SplitContainer.BaseCollectionEditorViewModelRequest).Assembly });
            var panels = new List<Component> { new Component() };
            connection.RegisterHandler<C1.Win.Design.Protocol.Endpoints.SplitContainer.BaseCollectionEditorViewModelRequest, C1.Win.Design.Protocol.Endpoints.SplitContainer.BaseCollectionEditorViewModelResponse>(
                "SplitContainer/BaseCollectionEditorViewModel", r => new C1.Win.Design.Protocol.Endpoints.SplitContainer.BaseCollectionEditorViewModelResponse(
                    new C1.Win.Design.Protocol.Endpoints.SplitContainer.BaseCollectionEditorViewModel
                    {
                        CollectionEditor = "{0}.{1} Collection Editor", ResetValueMenuItemText = "Reset", CategorizedMenuItemText = "Categorized",
                        AlphabeticMenuItemText = "Alphabetical", DescriptionMenuItemText = "Description",
                    }));
            var client = new InProcessClient(connection, typeof(ThemePropertyEditor).Assembly);
            var editor = (System.Drawing.Design.UITypeEditor)Activator.CreateInstance(
                Type.GetType("C1.Win.Design.Client.Editors.SplitContainer.PanelCollectionEditor, C1.Win.Design.Client", true), typeof(List<Component>));
            var host = new WorkHost
            {
                Work = f =>
                {
                    var grid = (PropertyGrid)f.Controls.Find("propertyBrowser", true).Single();
                    return f.Text + " | " + string.Join(",", grid.ContextMenuStrip.Items.OfType<ToolStripMenuItem>().Select(i => i.Text));
                },
            };
            editor.EditValue(new Context { Instance = client.GetProxy(new Panel()), PropertyDescriptor = new ListProperty(panels) }, host, panels);
            Assert.Equal("Panel.BarStyles Collection Editor | Reset,Categorized,Alphabetical,Description", host.Seen);
        }

        // The map's vector items collection editor opens the collection dialog with the property grid's description
        // pane shown, and writes the item added there back to the server's list.
        [Fact]
        public void The_map_vector_items_editor_shows_descriptions_and_writes_back_the_added_item()
        {
            var client = new InProcessClient(new InProcessConnection(new[] { typeof(GetRowsEndpoint).Assembly }), typeof(ThemePropertyEditor).Assembly);
            var items = new List<Component> { new Component() };
            var editor = (System.Drawing.Design.UITypeEditor)Activator.CreateInstance(
                Type.GetType("C1.Win.Design.Client.Editors.Map.VectorItemsCollectionEditor, C1.Win.Design.Client", true), typeof(List<Component>));
            var host = new WorkHost
            {
                Work = f =>
                {
                    f.GetType().GetMethod("PerformAdd", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                        .Invoke(f, new object[] { typeof(Component) });
                    // Mono's grid tells its panes' visibility only on a shown form
                    f.Show();
                    var help = ((PropertyGrid)f.Controls.Find("propertyBrowser", true).Single()).HelpVisible.ToString();
                    f.Hide();
                    return help;
                },
                Answer = DialogResult.OK,
            };
            editor.EditValue(new Context { Instance = client.GetProxy(new Component()) }, host, items);
            Assert.Equal("True", host.Seen);
            Assert.Equal(2, items.Count);
        }

        // The Gantt view's style file editor opens a file dialog on the current path, filtered to style documents,
        // and returns the file opened there.
        [Fact]
        public void The_style_file_editor_returns_the_file_opened_in_its_dialog()
        {
            var file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "k28_styles.c1d");
            System.IO.File.WriteAllText(file, "<styles/>");
            var editor = (System.Drawing.Design.UITypeEditor)Activator.CreateInstance(
                Type.GetType("C1.Win.Design.Client.Editors.GanttView.StyleSourceEditor, C1.Win.Design.Client", true));
            string seen = null;
            var timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                var dialog = Application.OpenForms.Cast<Form>().LastOrDefault();
                if (dialog == null) return;
                timer.Stop();
                seen = string.Join("|", All(dialog).OfType<ComboBox>().Select(c => c.Text));
                All(dialog).OfType<Button>().First(b => b.Text.Replace("&", "") == "Open").PerformClick();
            };
            timer.Start();
            var value = editor.EditValue(null, new DropDownPick(), file);
            timer.Dispose();
            Assert.Contains("C1D files (*.c1d;*.c1dx)", seen);
            Assert.Equal(file, value);
            Assert.Equal("other", editor.EditValue(null, null, "other"));
        }

        // The calendar type editor lists "Default" and the server's calendar types with the server's current one
        // selected, and returns the number of the type picked; a value not on a design proxy passes through.
        [Fact]
        public void The_calendar_type_editor_lists_the_server_types_and_returns_the_pick()
        {
            var connection = new InProcessConnection(new[] { typeof(GetCalendarTypesRequest).Assembly });
            connection.RegisterHandler<GetCalendarTypesRequest, GetCalendarTypesResponse>("Calendar/GetCalendarTypes",
                r => new GetCalendarTypesResponse(1, new object[] { "GregorianCalendar", "JapaneseCalendar", "KoreanCalendar" }));
            var client = new InProcessClient(connection, typeof(ThemePropertyEditor).Assembly);
            var editor = (System.Drawing.Design.UITypeEditor)Activator.CreateInstance(
                Type.GetType("C1.Win.Design.Client.Editors.Calendar.CalendarTypeEditor, C1.Win.Design.Client", true));
            string shown = null;
            var host = new DropDownPick
            {
                Work = list =>
                {
                    shown = string.Join(",", list.Items.Cast<object>()) + " @" + list.SelectedIndex;
                    list.SelectedIndex = 3;
                },
            };
            var value = editor.EditValue(new Context { Instance = client.GetProxy(new Component()) }, host, 0);
            Assert.Equal("Default,GregorianCalendar,JapaneseCalendar,KoreanCalendar @2", shown);
            Assert.Equal((int)C1.Win.Calendar.CalendarType.KoreanCalendar, value);
            Assert.Equal(5, editor.EditValue(new Context { Instance = new Component() }, host, 5));
        }

        // Picking a theme below the shown rows, far below or the first row below, scrolls the list so that the picked
        // row is shown whole at the bottom.
        [Fact]
        public void The_theme_list_scrolls_a_pick_below_the_view_fully_into_view()
        {
            var names = Enumerable.Range(1, 30).Select(i => "Theme" + i).ToArray();
            var response = new GetThemeNamesResponse(names, null, "(none)", "(default)", "Built-in themes", "Custom themes");
            using (var form = new Form())
            using (var list = new ThemeListBox(new EditorService(), response, true))
            {
                list.Dock = DockStyle.Fill;
                form.ClientSize = new System.Drawing.Size(200, 100);
                form.Controls.Add(list);
                form.Show();

                int below = 0;
                for (int top = 0; top <= list.ClientSize.Height; below++)
                    top += list.GetItemHeight(below);
                foreach (var index in new[] { 21, below })
                {
                    // the second pick of the same row leaves the selection as it is, so only the list scrolls
                    list.SelectedIndex = index;
                    list.TopIndex = 0;
                    list.SelectedThemeName = (string)list.Items[index].GetType().GetProperty("ThemeName").GetValue(list.Items[index]);
                    int height = 0;
                    for (int i = list.TopIndex; i <= index; i++)
                        height += list.GetItemHeight(i);
                    Assert.True(list.TopIndex <= index && height <= list.ClientSize.Height, index + ": top " + list.TopIndex + ", rows to the pick " + height);
                    Assert.True(height + list.GetItemHeight(list.TopIndex - 1) > list.ClientSize.Height, index + ": top " + list.TopIndex + " could be higher");
                }
                form.Close();
            }
        }

        sealed class DropDownPick : IWindowsFormsEditorService, IServiceProvider
        {
            public Action<ListBox> Work;
            public void CloseDropDown() { }
            public void DropDownControl(Control control) => Work((ListBox)control);
            public DialogResult ShowDialog(Form dialog) => DialogResult.Cancel;
            public object GetService(Type serviceType) => serviceType == typeof(IWindowsFormsEditorService) ? this : null;
        }
    }
}
