using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Reflection;
using System.Runtime.Serialization;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using C1.Win.CalviNix;
using Xunit;
using Command = C1.Win.CalviNix.CalviNix;

namespace NetFx.Tests
{
    // C1.TalleRen.4 shows its internal global VisualStyleRenderer to the tests
    using VisualStyleRenderer = C1.Win.CalviNix.VisualStyleRenderer;
    public class CalviNixTests : IDisposable
    {
        // the bars' holder adds its message filter for the thread; Mono keeps one filter list for the whole process, so
        // each test takes it off again
        public void Dispose() => CalviNixHolder.UninstallMessageFilter();

        [Theory]
        [InlineData(typeof(CalviNixHolder))]
        [InlineData(typeof(C1MainMenu))]
        [InlineData(typeof(C1ToolBar))]
        [InlineData(typeof(C1ContextMenu))]
        [InlineData(typeof(C1DockingTab))]
        [InlineData(typeof(C1DockingManager))]
        [InlineData(typeof(C1OutBar))]
        [InlineData(typeof(C1NavBar))]
        [InlineData(typeof(C1TopicBar))]
        [InlineData(typeof(C1RadialMenu))]
        public void LicenceCheckRefusesTheControlsWithoutALicence(Type type)
        {
            Exception e = Record.Exception(() => Activator.CreateInstance(type));
            while (e is System.Reflection.TargetInvocationException) e = e.InnerException;
            Assert.IsType<LicenseException>(e);
        }

        [Fact]
        public void DesignerHostRefusesTheBarsAndCreatesThePagesWithTheirDesigners()
        {
            using (var surface = new DesignSurface())
            {
                surface.BeginLoad(typeof(Form));
                var host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
                Exception e = Record.Exception(() => host.CreateComponent(typeof(C1ToolBar)));
                while (e != null && e.InnerException != null) e = e.InnerException;
                Assert.IsType<LicenseException>(e);

                Assert.Equal("C1DockingTabPageDesigner", host.GetDesigner(host.CreateComponent(typeof(C1DockingTabPage))).GetType().Name);
                Assert.Equal("C1OutPageDesigner", host.GetDesigner(host.CreateComponent(typeof(C1OutPage))).GetType().Name);
                Assert.Equal("C1NavBarPanelDesigner", host.GetDesigner(host.CreateComponent(typeof(C1NavBarPanel))).GetType().Name);
            }
        }

        [Fact]
        public void PageDesignersTakeOnlyTheirOwnBarAsParent()
        {
            using (var surface = new DesignSurface())
            {
                surface.BeginLoad(typeof(Form));
                var host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
                IDesigner form = host.GetDesigner(host.RootComponent);
                foreach (Type page in new[] { typeof(C1DockingTabPage), typeof(C1OutPage), typeof(C1NavBarPanel) })
                    Assert.False(((ControlDesigner)host.GetDesigner(host.CreateComponent(page))).CanBeParentedTo(form), page.Name);
                // the bar places its pages: they can't be moved or sized
                foreach (Type page in new[] { typeof(C1DockingTabPage), typeof(C1OutPage) })
                    Assert.Equal(SelectionRules.Visible | SelectionRules.Locked, ((ControlDesigner)host.GetDesigner(host.CreateComponent(page))).SelectionRules);
            }
        }

        [Fact]
        public void DockingTabPageResetTextTakesTheNumberOfItsName()
        {
            var page = new C1DockingTabPage { Name = "c1DockingTabPage3", Text = "" };
            page.ResetText();
            Assert.Equal("Page3", page.Text);

            var unnumbered = new C1DockingTabPage { Name = "output", Text = "" };
            unnumbered.ResetText();
            Assert.Equal("PageX", unnumbered.Text);
        }

        [Fact]
        public void DockingTabPageCaptionFollowsItsTextUntilGivenOneOfItsOwn()
        {
            var page = new C1DockingTabPage { Text = "Output" };
            Assert.Equal("Output", page.CaptionText);
            page.CaptionText = "Build output";
            page.Text = "Out";
            Assert.Equal("Build output", page.CaptionText);
            page.CaptionText = "Out";
            page.Text = "Log";
            Assert.Equal("Log", page.CaptionText);
        }

        [Fact]
        public void NavBarButtonWithoutTextShowsItsPanelsDefaultName()
        {
            var panel = new C1NavBarPanel { ID = 4 };
            Assert.Equal("Panel4", panel.Button.Text);
            panel.Button.Text = "Mail";
            Assert.Equal("Mail", panel.Button.Text);
            panel.Button.Text = null;
            Assert.Equal("Panel4", panel.Button.Text);
        }

        [Fact]
        public void OutlookPageTakesControlsButNoPageInsideIt()
        {
            var page = new C1OutPage { Text = "Mail" };
            page.Controls.Add(new TextBox());
            Assert.Throws<ArgumentException>(() => page.Controls.Add(new C1OutPage()));
            Assert.Single(page.Controls);
        }

        [Fact]
        public void OutlookBarWithoutAParentChangesItsPageWithAnimationOn()
        {
            var bar = Licensed<C1OutBar>("SetMethods");
            bar.Pages.Add(new C1OutPage { Text = "Mail" });
            bar.Pages.Add(new C1OutPage { Text = "Notes" });
            bar.SelectedIndex = 0;
            Assert.True(bar.Animate);
            bar.SelectedIndex = 1;
            Assert.Equal("Notes", bar.SelectedPage.Text);
        }

        [Fact]
        public void ClickTogglesAnAutoToggleCommandBeforeItsClickHandlersRun()
        {
            var command = new Command { Text = "Bold", CheckAutoToggle = true, Shortcut = Shortcut.CtrlB };
            bool checkedInHandler = false;
            command.Click += (s, e) => checkedInHandler = command.Checked;
            command.PerformClick();
            Assert.True(checkedInHandler);
            Assert.True(command.Checked);
            Assert.Equal(Shortcut.CtrlB, command.Shortcut);
        }

        [Fact]
        public void DisabledCommandIgnoresAClick()
        {
            var command = new Command { Enabled = false };
            int clicks = 0;
            command.Click += (s, e) => clicks++;
            command.PerformClick();
            Assert.Equal(0, clicks);
        }

        [Fact]
        public void ControlGivenAnotherCommandRunsOnlyThatOneOnceAClick()
        {
            using (var form = new Form())
            {
                var holder = Licensed<CalviNixHolder>("Initialize");
                var button = new Button();
                form.Controls.Add(button);
                form.Show();
                var first = new Command();
                var second = new Command();
                int firstClicks = 0, secondClicks = 0;
                first.Click += (s, e) => firstClicks++;
                second.Click += (s, e) => secondClicks++;
                holder.SetCalviNix(button, first);
                holder.SetCalviNix(button, second);
                button.PerformClick();
                Assert.Equal(0, firstClicks);
                Assert.Equal(1, secondClicks);
            }
        }

        [Fact]
        public void LayoutGivenBetweenBeginInitAndEndInitIsAppliedWhenInitializationEnds()
        {
            string layout;
            using (var form = new Form())
            {
                var holder = Licensed<CalviNixHolder>("Initialize");
                holder.Owner = form;
                holder.RecentLinksThreshold = 7;
                layout = holder.Layout;
            }
            using (var form = new Form())
            {
                // as designer code sets it from a setting
                var holder = Licensed<CalviNixHolder>("Initialize");
                ((ISupportInitialize)holder).BeginInit();
                holder.Owner = form;
                holder.Layout = layout;
                Assert.NotEqual(7, holder.RecentLinksThreshold);
                ((ISupportInitialize)holder).EndInit();
                Assert.Equal(7, holder.RecentLinksThreshold);
            }
        }

        [Fact]
        public void HolderAddsTheNewCommandsOfARangeThatRepeatsOneItHolds()
        {
            var holder = Licensed<CalviNixHolder>("Initialize");
            var open = new Command { Text = "Open" };
            var save = new Command { Text = "Save" };
            var close = new Command { Text = "Close" };
            holder.Commands.Add(save);
            holder.Commands.AddRange(new[] { open, save });
            holder.Commands.InsertRange(0, new[] { close, save });
            Assert.Equal(new[] { close, save, open }, holder.Commands.Cast<Command>());
        }

        [Fact]
        public void EmptyCommandIsReadOnly()
        {
            Assert.Throws<CalviNixException>(() => Command.Empty.Text = "x");
        }

        [Fact]
        public void MenuCommandKeepsItsLinksInOrder()
        {
            var open = new Command { Text = "Open" };
            var close = new Command { Text = "Close" };
            var file = new CalviNixMenu { Text = "File" };
            file.CommandLinks.Add(new CalviNixLink(open));
            file.CommandLinks.Add(new CalviNixLink(close) { Delimiter = true });
            Assert.Equal(2, file.CommandLinks.Count);
            Assert.Same(open, file.CommandLinks[0].Command);
            Assert.True(file.CommandLinks[1].Delimiter);
        }

        [Fact]
        public void MenuLinkRefusesACommandThatWouldHoldItsOwnMenu()
        {
            var file = new CalviNixMenu { Text = "File" };
            var recent = new CalviNixMenu { Text = "Recent" };
            var open = new Command { Text = "Open" };
            file.CommandLinks.Add(new CalviNixLink(recent));
            var back = new CalviNixLink();
            recent.CommandLinks.Add(back);

            // each refusal shows a message box: a timer answers it
            int refusals = 0;
            var answer = new Timer { Interval = 50 };
            answer.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name.Contains("MessageBox")).ToArray())
                {
                    refusals++;
                    f.Close();
                }
            };
            answer.Start();
            back.Command = file;     // File holds Recent, which would hold File
            back.Command = recent;   // Recent would hold itself
            answer.Stop();
            Assert.Equal(2, refusals);
            Assert.Same(Command.Empty, back.Command);

            back.Command = open;
            Assert.Same(open, back.Command);
            Assert.Equal("Open", back.Text);
        }

        [Fact]
        public void TopicPageHoldsItsLinks()
        {
            var page = new C1TopicPage("Tasks");
            page.Links.Add(new C1TopicLink("New task"));
            Assert.Single(page.Links);
            Assert.Equal("New task", page.Links[0].Text);
        }

        [Fact]
        public void TopicBarLaysOutAndDrawsALinkPutInPlaceOfAnother()
        {
            using (var form = new Form { ClientSize = new Size(300, 300) })
            {
                var bar = Licensed<C1TopicBar>("Init");
                bar.Dock = DockStyle.Fill;
                form.Controls.Add(bar);
                var tasks = new C1TopicPage("Tasks");
                bar.Pages.Add(tasks);
                tasks.Links.Add(new C1TopicLink("Old task"));
                form.Show();
                Pump();

                tasks.Links[0] = new C1TopicLink("New task");
                Pump();
                using (var bmp = new Bitmap(bar.Width, bar.Height))
                    bar.DrawToBitmap(bmp, new Rectangle(Point.Empty, bar.Size));
                Assert.Equal("New task", tasks.Links[0].Text);
            }
        }

        [Fact]
        public void CommandsInsertedOrPutInPlaceOfOthersStayInTheHolderAndTheReplacedOnesLeaveIt()
        {
            var holder = Licensed<CalviNixHolder>("Initialize");
            Command open = new Command { Text = "Open" }, save = new Command { Text = "Save" }, close = new Command { Text = "Close" };
            holder.Commands.Add(open);
            holder.Commands.InsertRange(0, new[] { save, open });   // Open is already held
            Assert.Equal(new[] { save, open }, holder.Commands.Cast<Command>());

            holder.Commands[0] = close;
            Assert.Equal(new[] { close, open }, holder.Commands.Cast<Command>());
            Assert.Same(holder, close.Owner);
            Assert.Null(save.Owner);
        }

        [Fact]
        public void SelectWindowDialogListsTheMdiChildrenAndReturnsThePickedOne()
        {
            using (var parent = new Form { IsMdiContainer = true })
            {
                var first = new Form { Text = "First", MdiParent = parent };
                var second = new Form { Text = "Second", MdiParent = parent };
                parent.Show();
                first.Show();
                second.Show();
                second.Activate();
                // the activation arrives as window messages: let them land before the dialog reads the active child
                for (int i = 0; i < 50 && parent.ActiveMdiChild != second; i++) { Application.DoEvents(); System.Threading.Thread.Sleep(10); }
                using (var dialog = new C1SelectMdiChildForm { ChildForms = new[] { first, second } })
                {
                    Form preselected = null;
                    var timer = new Timer { Interval = 50 };
                    timer.Tick += (s, e) =>
                    {
                        timer.Stop();
                        preselected = dialog.SelectedForm;
                        dialog.WindowsList.SelectedIndex = 0;
                        dialog.ButtonOk.PerformClick();
                    };
                    timer.Start();
                    Assert.Equal(DialogResult.OK, dialog.ShowDialog(parent));
                    Assert.Equal(new[] { "First", "Second" }, dialog.WindowsList.Items.Cast<object>().Select(i => i.ToString()));
                    Assert.Same(second, preselected);
                    Assert.Same(first, dialog.SelectedForm);
                }
            }
        }

        [Fact]
        public void SelectWindowDialogListsAnEmptyEntryAndAFormOutsideTheMdiParent()
        {
            using (var loose = new Form { Text = "Loose" })
            using (var dialog = new C1SelectMdiChildForm { ChildForms = new[] { null, loose } })
            using (var timer = new Timer { Interval = 50 })
            {
                timer.Tick += (s, e) =>
                {
                    timer.Stop();
                    dialog.WindowsList.SelectedIndex = 1;
                    dialog.ButtonOk.PerformClick();
                };
                timer.Start();
                Assert.Equal(DialogResult.OK, dialog.ShowDialog());
                Assert.Equal(2, dialog.WindowsList.Items.Count);
                Assert.Same(loose, dialog.SelectedForm);
            }
        }

        // a form class editor of an application that lists its base form and no "(none)" entry
        sealed class BaseFormClassEditor : DropDownFormClassNameEditor
        {
            protected override string BaseFormClassName => "App.BaseForm";
            protected override bool IncludeNoneInList => false;
            protected override bool IncludeBaseFormClassInList => true;
        }

        // the drop-down of the property grid, where the user clicks the first entry
        sealed class PickFirst : IServiceProvider, IWindowsFormsEditorService
        {
            public object GetService(Type serviceType) => serviceType == typeof(IWindowsFormsEditorService) ? this : null;
            public void DropDownControl(Control control) => ((ListBox)control).SelectedIndex = 0;
            public void CloseDropDown() { }
            public DialogResult ShowDialog(Form dialog) => DialogResult.Cancel;
        }

        [Fact]
        public void FormClassEditorWithoutANoneEntryReturnsTheFirstClassPicked()
        {
            using (var form = new Form())
                Assert.Equal("App.BaseForm", new BaseFormClassEditor().EditValue(new PropertyContext(form, null), new PickFirst(), "App.OtherForm"));
        }

        [Fact]
        public void CategoryEditorOfSeveralSelectedCommandsListsTheirHoldersCategories()
        {
            // the property grid with two commands selected hands the editor both of them
            var holder = Licensed<CalviNixHolder>("Initialize");
            var open = new Command { Text = "Open", Category = "File" };
            var bold = new Command { Text = "Bold", Category = "Format" };
            holder.Commands.Add(open);
            holder.Commands.Add(bold);
            PropertyDescriptor category = TypeDescriptor.GetProperties(open)["Category"];
            var editor = (System.Drawing.Design.UITypeEditor)category.GetEditor(typeof(System.Drawing.Design.UITypeEditor));
            Assert.Equal("File", editor.EditValue(new PropertyContext(new object[] { open, bold }, category), new PickFirst(), "Format"));
        }

        [Fact]
        public void TwoPinnedLayoutItemsAtOnePlaceCompareEqual()
        {
            // the docking layout sorts its items; two pinned ones at the same place must not each come first
            Type item = typeof(Command).Assembly.GetType("DockLayoutItem", true);
            object kind = Enum.ToObject(typeof(Command).Assembly.GetType("DockKind", true), 0);
            using (var c1 = new Control())
            using (var c2 = new Control())
            {
                var a = (IComparable)Activator.CreateInstance(item, c1, new Rectangle(0, 0, 50, 20), kind, true);
                var b = (IComparable)Activator.CreateInstance(item, c2, new Rectangle(0, 0, 50, 20), kind, true);
                Assert.Equal(0, a.CompareTo(b));
                Assert.Equal(0, b.CompareTo(a));
            }
        }

        // the designer's UI service, where the user confirms each dialog
        sealed class ConfirmingUI : IUIService
        {
            public System.Collections.IDictionary Styles { get; } = new System.Collections.Hashtable();
            public DialogResult ShowDialog(Form form) => DialogResult.OK;
            public bool CanShowComponentEditor(object component) => false;
            public IWin32Window GetDialogOwnerWindow() => null;
            public void SetUIDirty() { }
            public bool ShowComponentEditor(object component, IWin32Window parent) => false;
            public void ShowError(string message) { }
            public void ShowError(Exception ex) { }
            public void ShowError(Exception ex, string message) { }
            public void ShowMessage(string message) { }
            public void ShowMessage(string message, string caption) { }
            public DialogResult ShowMessage(string message, string caption, MessageBoxButtons buttons) => DialogResult.OK;
            public bool ShowToolWindow(Guid toolWindow) => false;
        }

        [Fact]
        public void InPlaceEditOfAnImageOnlyLinkKeepsItsLook()
        {
            // the designer's edit key on a link drawn as an image only: the user confirms the caption editor
            using (var surface = new DesignSurface(typeof(Form)))
            {
                var host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
                host.AddService(typeof(IUIService), new ConfirmingUI());
                var holder = Licensed<CalviNixHolder>("Initialize");
                host.Container.Add(holder, "holder");
                var open = new Command { Text = "&Open" };
                holder.Commands.Add(open);
                host.Container.Add(open, "cmdOpen");
                var link = new CalviNixLink(open) { ButtonLook = ButtonLookFlags.Image };
                ToolBar((Form)host.RootComponent).CommandLinks.Add(link);
                host.Container.Add(link, "link");
                Type keys = typeof(Command).Assembly.GetType("C1.Win.CalviNix.Design.KeyboardService", true);
                object service = host.GetService(keys);
                keys.GetMethod("EditLink", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(service, new object[] { link });
                Assert.Equal(ButtonLookFlags.Image, link.ButtonLook);
                ((Form)host.RootComponent).Dispose();
            }
        }

        [Fact]
        public void NewCommandDialogLinksTheExistingCommandFirstPicked()
        {
            // the designer's select-command action on a link to cmdExport: the user turns to a new command, then picks
            // cmdOpen in the list of existing ones (which turns the dialog back to it) and presses OK
            using (var surface = new DesignSurface(typeof(Form)))
            {
                var host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
                var holder = Licensed<CalviNixHolder>("Initialize");
                host.Container.Add(holder, "holder");
                var open = new Command { Text = "&Open" };
                var export = new Command { Text = "&Export" };
                foreach (var command in new[] { open, export })
                    holder.Commands.Add(command);
                host.Container.Add(open, "cmdOpen");
                host.Container.Add(export, "cmdExport");
                var link = new CalviNixLink(export);
                ToolBar((Form)host.RootComponent).CommandLinks.Add(link);
                host.Container.Add(link, "link");
                var timer = new Timer { Interval = 50 };
                timer.Tick += (s, e) =>
                {
                    Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "NewCommandTypeDlg");
                    if (dialog == null)
                        return;
                    timer.Stop();
                    Func<string, Control> field = name => (Control)dialog.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dialog);
                    ((RadioButton)field("_radioNew")).PerformClick();
                    var commands = (ListBox)field("_commands");
                    Rectangle item = commands.GetItemRectangle(commands.Items.Cast<object>().Select(i => i.ToString()).ToList().IndexOf("cmdOpen"));
                    Click(commands, new Point(item.X + 5, item.Y + item.Height / 2));
                    ((Button)field("_btnOk")).PerformClick();
                };
                timer.Start();
                Type.GetType("DesignHelper, C1.Win.CalviNix.4", true).GetMethod("EditLink", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { link });
                timer.Dispose();
                Assert.Same(open, link.Command);
                // the designed form, given a window as the dialog's owner, stays open after Mono's surface: the test closes it
                ((Form)host.RootComponent).Dispose();
            }
        }

        [Fact]
        public void NewCommandDialogTurnedToANewCommandOffersANewNameUntilOneIsTyped()
        {
            // the designer's select-command action on a link to cmdExport: the user turns to a new command and cancels
            using (var surface = new DesignSurface(typeof(Form)))
            {
                // the host's naming service, which the dialog asks for a new command's name
                ((IServiceContainer)surface.GetService(typeof(IServiceContainer))).AddService(typeof(System.ComponentModel.Design.Serialization.INameCreationService), new Names());
                var host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
                var holder = Licensed<CalviNixHolder>("Initialize");
                host.Container.Add(holder, "holder");
                var export = new Command { Text = "&Export" };
                holder.Commands.Add(export);
                host.Container.Add(export, "cmdExport");
                var link = new CalviNixLink(export);
                ToolBar((Form)host.RootComponent).CommandLinks.Add(link);
                host.Container.Add(link, "link");
                string before = null, after = null;
                var timer = new Timer { Interval = 50 };
                timer.Tick += (s, e) =>
                {
                    Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "NewCommandTypeDlg");
                    if (dialog == null)
                        return;
                    timer.Stop();
                    Func<string, Control> field = name => (Control)dialog.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dialog);
                    before = field("_commandName").Text;
                    ((RadioButton)field("_radioNew")).PerformClick();
                    after = field("_commandName").Text;
                    ((Button)field("_btnCancel")).PerformClick();
                };
                timer.Start();
                Type.GetType("DesignHelper, C1.Win.CalviNix.4", true).GetMethod("EditLink", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { link });
                timer.Dispose();
                Assert.Equal("cmdExport", before);
                Assert.Equal("newCalviNix", after);
                Assert.Same(export, link.Command);
                ((Form)host.RootComponent).Dispose();
            }
        }

        sealed class Names : System.ComponentModel.Design.Serialization.INameCreationService
        {
            public string CreateName(IContainer container, Type dataType) => "new" + dataType.Name;
            public bool IsValidName(string name) => true;
            public void ValidateName(string name) { }
        }

        // a mouse click as the message loop hands it on
        static void Click(Control c, Point p)
        {
            foreach (int msg in new[] { 0x201 /* WM_LBUTTONDOWN */, 0x202 /* WM_LBUTTONUP */ })
            {
                var m = Message.Create(c.Handle, msg, (IntPtr)(msg == 0x201 ? 1 : 0), (IntPtr)((p.Y << 16) | p.X));
                typeof(Control).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(c, new object[] { m });
            }
            Application.DoEvents();
        }

        [Fact]
        public void NewToolbarDialogReturnsTheTypedName()
        {
            using (var dialog = new C1NewToolbarForm())
            {
                var timer = new Timer { Interval = 50 };
                timer.Tick += (s, e) =>
                {
                    timer.Stop();
                    dialog.ToolbarName = "Formatting";
                    ((IButtonControl)dialog.AcceptButton).PerformClick();
                };
                timer.Start();
                Assert.Equal(DialogResult.OK, dialog.ShowDialog());
                Assert.Equal("Formatting", dialog.ToolbarName);
            }
        }

        [Theory]
        [InlineData("AdaptiveTimer")]
        [InlineData("C1.Win.CalviNix.C1AutoTimer")]
        public void RepeatTimerStoppedByTheTickRaisedOnStartStaysStopped(string type)
        {
            using (var timer = (Timer)Activator.CreateInstance(typeof(Command).Assembly.GetType(type, true)))
            {
                int ticks = 0;
                timer.Tick += (s, e) => { ticks++; timer.Stop(); };
                timer.Start();
                Pump();
                Assert.Equal(1, ticks);
                Assert.False(timer.Enabled);
            }
        }

        [Fact]
        public void RadialMenuItemSpansAtLeastOneSector()
        {
            var item = new RadialMenuItem();
            Assert.Throws<ArgumentOutOfRangeException>(() => item.SectorSpan = 0);
            item.SectorSpan = 2;
            Assert.Equal(2, item.SectorSpan);
        }

        [Fact]
        public void MenuStylePicksItsDescriptorAndItsOwnColorSwitchesItToCustom()
        {
            var menu = new CalviNixMenu { VisualStyle = VisualStyle.Office2007Black };
            var styled = (IC1StyledControl)menu;
            Assert.Equal("Office2007BlackColors", styled.StyleDescriptor.GetType().Name);
            Assert.Equal(styled.StyleDescriptor.DefaultBackColor, menu.BackColor);

            menu.BackColor = System.Drawing.Color.Red;
            Assert.Equal(VisualStyle.Custom, menu.VisualStyle);
            Assert.Equal(VisualStyle.Office2007Black, menu.VisualStyleBase);

            menu.VisualStyle = VisualStyle.Office2010Silver;
            Assert.Equal("SilverOffice2010ColorScheme", styled.StyleDescriptor.GetType().Name);
            Assert.NotEqual(System.Drawing.Color.Red, menu.BackColor);
        }

        [Fact]
        public void VisualStylesKeepOneNavBarRendererAStyleAndMakeADockingTabRendererEachCall()
        {
            NavBarRenderer nav = VisualStyleRenderer.GetNavBarRenderer(VisualStyle.Office2010Silver);
            Assert.Equal("Office2010NavBarRenderer", nav.GetType().Name);
            Assert.Same(nav, VisualStyleRenderer.GetNavBarRenderer(VisualStyle.Office2010Silver));
            Assert.Equal("FlatNavBarRenderer", VisualStyleRenderer.GetNavBarRenderer(VisualStyle.Classic).GetType().Name);

            var rounded = VisualStyleRenderer.GetDockingTabRenderer(VisualStyle.Office2010Blue, TabStyleEnum.Rounded);
            Assert.Equal("RoundedTabRenderer", rounded.GetType().Name);
            Assert.NotSame(rounded, VisualStyleRenderer.GetDockingTabRenderer(VisualStyle.Office2010Blue, TabStyleEnum.Rounded));
        }

        [Fact]
        public void RadialMenuItemsTakeOnlyRadialMenuItemsThroughTheListTheCollectionEditorUses()
        {
            System.Collections.IList items = new RadialMenuItem().Items;
            var first = new RadialMenuItem();
            Assert.Equal(0, items.Add(first));
            Assert.Equal(-1, items.Add("not an item"));
            Assert.Single(items);
            Assert.Throws<ArgumentException>(() => items[0] = "not an item");
            Assert.Same(first, items[0]);
        }

        [Fact]
        public void ToolbarCustomizeOptionsDropDownListsTheTableFlagsInTheTablesOrder()
        {
            PropertyDescriptor pd = TypeDescriptor.GetProperties(typeof(C1ToolBar))["CustomizeOptions"];
            TypeConverter converter = pd.Converter;
            var context = new PropertyContext(null, pd);

            Assert.Equal(new object[] { CustomizeOptionsFlags.AllowNone, CustomizeOptionsFlags.AllowDelete, CustomizeOptionsFlags.AllowAddItem,
                CustomizeOptionsFlags.AllowRemoveItem, CustomizeOptionsFlags.AllowToggleCustomizeButton, CustomizeOptionsFlags.HideCustomizeOption,
                CustomizeOptionsFlags.AllowAll }, converter.GetStandardValues(context).Cast<object>().ToArray());
            Assert.False(converter.GetStandardValuesExclusive(context));
            // without a toolbar behind the property there are no per-flag sub-properties
            Assert.Empty(converter.GetProperties(context, CustomizeOptionsFlags.AllowAll, null).Cast<PropertyDescriptor>());
        }

        [Fact]
        public void CustomizerToolbarShowsEachCustomizeFlagAsASubPropertyThatSetsOrClearsIt()
        {
            using (var form = new C1CustomizerForm())
            {
                var toolbar = (C1ToolBar)form.Controls.Find("CommandsList", true).Single();
                PropertyDescriptor pd = TypeDescriptor.GetProperties(toolbar)["CustomizeOptions"];
                var context = new PropertyContext(toolbar, pd);
                Assert.True(pd.Converter.GetPropertiesSupported(context));
                PropertyDescriptorCollection flags = pd.Converter.GetProperties(context, toolbar.CustomizeOptions, null);

                // the special entries come first, in parentheses, then the table's flags, then the flag the table lacks
                Assert.Equal(new[] { "(AllowNone)", "(AllowAll)", "AllowDelete", "AllowAddItem", "AllowRemoveItem", "AllowToggleCustomizeButton",
                    "HideCustomizeOption", "AllowToolbarItemsCustomization" }, flags.Cast<PropertyDescriptor>().Select(f => f.DisplayName).ToArray());
                Assert.Equal(true, flags["AllowDelete"].GetValue(toolbar));
                Assert.False(flags["AllowDelete"].CanResetValue(toolbar));

                flags["AllowDelete"].SetValue(toolbar, false);
                Assert.Equal(CustomizeOptionsFlags.AllowAll & ~CustomizeOptionsFlags.AllowDelete, toolbar.CustomizeOptions);
                // the grid's echo of the value it held before the flag's write is ignored, once
                toolbar.CustomizeOptions = CustomizeOptionsFlags.AllowAll;
                Assert.Equal(CustomizeOptionsFlags.AllowAll & ~CustomizeOptionsFlags.AllowDelete, toolbar.CustomizeOptions);
                Assert.Equal(false, flags["AllowDelete"].GetValue(toolbar));
                Assert.True(flags["AllowDelete"].CanResetValue(toolbar));
                flags["AllowDelete"].ResetValue(toolbar);
                Assert.Equal(CustomizeOptionsFlags.AllowAll, toolbar.CustomizeOptions);

                // the zero flag: setting it clears every flag, clearing it sets the "all" value
                flags["AllowNone"].SetValue(toolbar, true);
                Assert.Equal(CustomizeOptionsFlags.AllowNone, toolbar.CustomizeOptions);
                Assert.Equal(true, flags["AllowNone"].GetValue(toolbar));
                flags["AllowNone"].SetValue(toolbar, false);
                Assert.Equal(CustomizeOptionsFlags.AllowAll, toolbar.CustomizeOptions);
            }
        }

        [Fact]
        public void ShortcutKeysBecomeTheCommandsShortcutAndItsTextIsTheKeysOrItsOwnWhileOneIsSet()
        {
            // the message handler turns a key message into a Shortcut, the menu and toolbar renderers draw its text
            Type helper = typeof(Command).Assembly.GetType("ShortcutHelper", true);
            Func<Keys, bool, bool, bool, Shortcut> build = (key, alt, ctrl, shift) =>
                (Shortcut)helper.GetMethod("BuildShortcut").Invoke(null, new object[] { (int)key, alt, ctrl, shift });
            Assert.Equal(Shortcut.Ctrl5, build(Keys.D5, false, true, false));
            Assert.Equal(Shortcut.ShiftDel, build(Keys.Delete, false, false, true));
            Assert.Equal(Shortcut.AltLeftArrow, build(Keys.Left, true, false, false));
            Assert.Equal(Shortcut.None, build(Keys.A, true, true, true)); // no such Shortcut member

            Func<Command, object> text = c => helper.GetMethod("GetCommandShortcutText").Invoke(null, new object[] { c });
            var save = new Command { Text = "Save", Shortcut = Shortcut.CtrlShiftS };
            Assert.Equal("Ctrl+Shift+S", text(save));
            save.ShortcutText = "Save all";
            Assert.Equal("Save all", text(save));
            save.Shortcut = Shortcut.None;
            Assert.Equal("", text(save));
        }

        [Fact]
        public void DockingGuideDocksAPageOnTheOfferedArrowUnderTheMouseAtMostHalfTheArea()
        {
            // the guide a dragged docking tab page shows: the arrow under the mouse picks the side it docks on
            Type type = typeof(Command).Assembly.GetType("DockingGuideForm", true);
            using (var guide = (Form)Activator.CreateInstance(type))
            {
                guide.Bounds = new System.Drawing.Rectangle(0, 0, 600, 400);
                type.GetMethod("SetAnchors", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                    .Invoke(guide, new object[] { Anchors.Left | Anchors.Bottom });
                Func<string, System.Drawing.Point> centre = name =>
                {
                    var r = (System.Drawing.Rectangle)type.GetProperty(name).GetValue(guide);
                    return new System.Drawing.Point(r.X + r.Width / 2, r.Y + r.Height / 2);
                };
                Func<System.Drawing.Point, DockStyle> hover = p =>
                {
                    type.GetMethod("UpdateHotZone", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                        .Invoke(guide, new object[] { new MouseEventArgs(MouseButtons.Left, 0, p.X, p.Y, 0) });
                    return (DockStyle)type.GetMethod("ZoneDockStyle", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                        .Invoke(guide, null);
                };
                Func<int, int, System.Drawing.Rectangle> target = (w, h) =>
                    (System.Drawing.Rectangle)type.GetMethod("GetTargetBounds").Invoke(guide, new object[] { w, h });

                Assert.Equal(DockStyle.Left, hover(centre("LeftRect")));
                Assert.Equal(new System.Drawing.Rectangle(0, 0, 300, 400), target(450, 100)); // capped at half the width
                Assert.Equal(new System.Drawing.Rectangle(0, 0, 120, 400), target(120, 100));
                Assert.Equal(DockStyle.Bottom, hover(centre("BottomRect")));
                Assert.Equal(new System.Drawing.Rectangle(0, 300, 600, 100), target(120, 100));
                Assert.Equal(DockStyle.None, hover(centre("RightRect"))); // an arrow the guide does not offer
                Assert.Equal(DockStyle.None, hover(new System.Drawing.Point(5, 5)));
            }
        }

        // Runs the public constructor on an object whose licence check refuses (the check stays in force): the field
        // initializers, the base constructors and what precedes the check have run; the test goes on behind it.
        static T BehindLicence<T>() where T : class
        {
            var o = (T)FormatterServices.GetUninitializedObject(typeof(T));
            var ctor = typeof(T).GetConstructor(BindingFlags.Instance | BindingFlags.Public, null, Type.EmptyTypes, null);
            var e = Assert.Throws<TargetInvocationException>(() => ctor.Invoke(o, null));
            Assert.IsType<LicenseException>(e.InnerException);
            return o;
        }

        // the control as its constructor makes it once the check has passed: the method the constructor calls after it
        static T Licensed<T>(string init) where T : class
        {
            T o = BehindLicence<T>();
            typeof(T).GetMethod(init, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(o, null);
            return o;
        }

        static void Pump(int times = 20)
        {
            for (int i = 0; i < times; i++) { Application.DoEvents(); System.Threading.Thread.Sleep(5); }
        }

        static void AddLinks(CalviNixLinks links, params string[] texts)
        {
            foreach (string text in texts)
                links.Add(new CalviNixLink(new Command { Text = text }));
        }

        // a main menu and a toolbar behind their checks, on a form
        static C1MainMenu MainMenu(Form form, params string[] texts)
        {
            var menu = Licensed<C1MainMenu>("Init");
            AddLinks(menu.CommandLinks, texts);
            form.Controls.Add(menu);
            return menu;
        }

        static C1ToolBar ToolBar(Form form, params string[] texts)
        {
            var bar = Licensed<C1ToolBar>("InitToolBar");
            AddLinks(bar.CommandLinks, texts);
            form.Controls.Add(bar);
            return bar;
        }

        [Fact]
        public void DockingTabSavesTheFormsLayoutAndRestoresIt()
        {
            using (var form = new Form { ClientSize = new Size(500, 300) })
            {
                var dock = Licensed<CalviNixDock>("Initialize");
                dock.Name = "leftDock";
                dock.Dock = DockStyle.Left;
                dock.BackColor = Color.SteelBlue;
                form.Controls.Add(dock);
                form.Show();
                Pump();
                // the layout is taken at the screen's DPI, read through the GDI stand-in where shcore is missing
                var saved = new System.IO.MemoryStream();
                C1DockingTab.SaveLayout(form, saved);
                var layout = System.Xml.Linq.XDocument.Parse(System.Text.Encoding.UTF8.GetString(saved.ToArray()));
                var docked = layout.Descendants("CalviNixDockReflector").Single();
                Assert.Equal("leftDock", (string)docked.Element("Name"));
                Assert.Equal(Color.SteelBlue.ToArgb(), (int)docked.Element("BackColor"));
                Assert.Equal(dock.Height, (int)docked.Element("Size").Element("Height"));

                dock.BackColor = Color.Orange;
                saved.Position = 0;
                C1DockingTab.RestoreLayout(form, saved);
                Assert.Equal(Color.SteelBlue.ToArgb(), dock.BackColor.ToArgb());
            }
        }

        [Fact]
        public void LayoutRestoredIntoAFreshFormSizesEachDockToItsToolbar()
        {
            // each form: a left dock with a vertical toolbar, a top dock with a horizontal one, all behind their checks
            Func<Form> make = () =>
            {
                var form = new Form { ClientSize = new Size(500, 300) };
                foreach (DockStyle side in new[] { DockStyle.Left, DockStyle.Top })
                {
                    var dock = Licensed<CalviNixDock>("Initialize");
                    dock.Name = side + "Dock";
                    dock.Dock = side;
                    form.Controls.Add(dock);
                    var bar = Licensed<C1ToolBar>("InitToolBar");
                    AddLinks(bar.CommandLinks, "Open", "Save");
                    bar.Horizontal = side == DockStyle.Top;
                    dock.Controls.Add(bar);
                }
                form.Show();
                Pump();
                return form;
            };
            string file = System.IO.Path.GetTempFileName();
            using (var form = make())
                C1DockingTab.SaveLayout(form, file);
            using (var form = make())
            {
                C1DockingTab.RestoreLayout(form, file);
                Pump();
                Control left = form.Controls["LeftDock"], top = form.Controls["TopDock"];
                Assert.Equal(left.Controls[0].Width, left.Width);
                Assert.Equal(top.Controls[0].Height, top.Height);
            }
            System.IO.File.Delete(file);
        }

        [Fact]
        public void ToolbarMovedInCodeAfterTheDockPushedItKeepsItsPlace()
        {
            using (var form = new Form { ClientSize = new Size(600, 300) })
            {
                var dock = Licensed<CalviNixDock>("Initialize");
                dock.Dock = DockStyle.Top;
                form.Controls.Add(dock);
                var bar = Licensed<C1ToolBar>("InitToolBar");
                AddLinks(bar.CommandLinks, "Cut", "Copy");
                dock.Controls.Add(bar);
                form.Show();
                Pump();
                bar.Location = new Point(400, 0);
                Pump();
                // the narrower dock pushes the toolbar in; the code then moves it, and a wider dock leaves it there
                form.ClientSize = new Size(300, 300);
                Pump();
                Assert.True(bar.Right <= dock.Width, bar.Bounds.ToString());
                bar.Location = new Point(100, 0);
                Pump();
                form.ClientSize = new Size(700, 300);
                Pump();
                Assert.Equal(new Point(100, 0), bar.Location);
            }
        }

        [Fact]
        public void DockingTabIsBuiltUpToItsPageMenusLicenceCheck()
        {
            // behind the tab's check its setup lays out its slide panel (on Mono before the tab has a parent) and
            // gives its page list a command holder; the page list's context menu meets its own licence check
            using (var form = new Form())
            {
                form.Show();
                var tab = BehindLicence<C1DockingTab>();
                var e = Assert.Throws<TargetInvocationException>(() => typeof(C1DockingTab).GetMethod("InitializeControl", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(tab, null));
                Assert.Equal(typeof(C1ContextMenu), Assert.IsType<LicenseException>(e.GetBaseException()).LicensedType);
            }
        }

        [Fact]
        public void ContextMenuRaisesPopupAndLaysOutItsLinksAtThePoint()
        {
            using (var form = new Form { ClientSize = new Size(400, 300) })
            {
                form.Show();
                Pump();
                C1ContextMenu menu = BehindLicence<C1ContextMenu>();   // the check is its constructor's last step
                AddLinks(menu.CommandLinks, "Copy", "Paste");
                int popups = 0;
                menu.Popup += (s, e) => popups++;
                // the popup window is shown through user32 ShowWindow, which Mono lacks
                Exception shown = Record.Exception(() => menu.ShowContextMenu(form, new Point(30, 40)));
                Assert.True(shown == null || shown is EntryPointNotFoundException, shown?.ToString());
                Assert.Equal(1, popups);
                Assert.Same(form, menu.SourceControl);
                Rectangle copy = menu.CommandLinks[0].Bounds, paste = menu.CommandLinks[1].Bounds;
                Assert.True(copy.Width > 0 && copy.Height > 0);
                Assert.True(paste.Top >= copy.Bottom);        // one link under the other
                Record.Exception(() => menu.CloseContextMenu());
            }
        }

        [Fact]
        public void MainMenuAndToolbarLayOutAndDrawTheirLinks()
        {
            using (var form = new Form { ClientSize = new Size(500, 300) })
            {
                C1ToolBar bar = ToolBar(form, "Open", "Save");
                C1MainMenu menu = MainMenu(form, "File", "Edit");
                form.Show();
                Pump();
                foreach (Control c in new Control[] { menu, bar })
                {
                    CalviNixLinks links = c is C1MainMenu ? menu.CommandLinks : bar.CommandLinks;
                    Assert.True(links[0].Bounds.Width > 0, c.GetType().Name);
                    Assert.True(links[1].Bounds.Left >= links[0].Bounds.Right, c.GetType().Name);
                    using (var bmp = new Bitmap(c.Width, c.Height))
                    {
                        c.DrawToBitmap(bmp, new Rectangle(Point.Empty, c.Size));
                        Assert.True(Colours(bmp) > 1, c.GetType().Name);
                    }
                }
            }
        }

        [Fact]
        public void VerticalToolbarStacksItsLinks()
        {
            using (var form = new Form { ClientSize = new Size(500, 300) })
            {
                C1ToolBar bar = ToolBar(form, "Open", "Save");
                form.Show();
                bar.Horizontal = false;
                Pump();
                Rectangle open = bar.CommandLinks[0].Bounds, save = bar.CommandLinks[1].Bounds;
                Assert.True(save.Top >= open.Bottom, open + " " + save);
                Assert.True(bar.Height > bar.Width);
            }
        }

        [Fact]
        public void NarrowMainMenuWrapsItsLinksToAnotherRow()
        {
            using (var form = new Form { ClientSize = new Size(500, 300) })
            {
                // "M" pads each link by half its width on each side: eight links fit on one row of 500 pixels
                C1MainMenu menu = MainMenu(form, "File", "Edit", "View", "Project", "Build", "Debug", "Window", "Help");
                form.Show();
                Pump();
                int oneRow = menu.Height;
                Assert.Equal(menu.CommandLinks[0].Bounds.Top, menu.CommandLinks[7].Bounds.Top);
                form.ClientSize = new Size(120, 300);
                Pump();
                Assert.True(menu.CommandLinks[7].Bounds.Top > menu.CommandLinks[0].Bounds.Top);
                Assert.True(menu.Height > oneRow);
            }
        }

        [Fact]
        public void NarrowMainMenuWithoutWrapLeavesNoOverflowedLinkOnTheBar()
        {
            using (var form = new Form { ClientSize = new Size(500, 300) })
            {
                // the links that do not fit go to the "More" menu
                C1MainMenu menu = MainMenu(form, "File", "Edit", "View", "Project", "Build");
                menu.Wrap = false;
                form.Show();
                Pump();
                form.ClientSize = new Size(100, 300);
                Pump();
                var links = menu.CommandLinks.Cast<CalviNixLink>().ToList();
                Assert.True(links.Count(l => l.Bounds.IsEmpty) >= 2);
                foreach (CalviNixLink link in links)
                    Assert.True(link.Bounds.IsEmpty || link.Bounds.Right <= menu.Width, link.Text + " " + link.Bounds);
            }
        }

        [Fact]
        public void MenuAndToolbarTakeTheFormsForeColourWithoutTurningCustom()
        {
            using (var form = new Form { ClientSize = new Size(500, 300), ForeColor = Color.Maroon })
            {
                C1MainMenu menu = MainMenu(form, "File", "Edit");
                C1ToolBar bar = ToolBar(form, "Open", "Save");
                // the colour they inherit from the form is no customization of theirs
                Assert.NotEqual(VisualStyle.Custom, menu.VisualStyle);
                Assert.NotEqual(VisualStyle.Custom, bar.VisualStyle);
                // a colour of their own is; a predefined style chosen after it takes, and its reset colour is the form's
                menu.ForeColor = bar.ForeColor = Color.Navy;
                Assert.Equal(VisualStyle.Custom, menu.VisualStyle);
                Assert.Equal(VisualStyle.Custom, bar.VisualStyle);
                menu.VisualStyle = bar.VisualStyle = VisualStyle.Office2010Blue;
                Assert.Equal(VisualStyle.Office2010Blue, menu.VisualStyle);
                Assert.Equal(VisualStyle.Office2010Blue, bar.VisualStyle);
                Assert.Equal(Color.Maroon, menu.ForeColor);
            }
        }

        static int Colours(Bitmap bmp)
        {
            var seen = new System.Collections.Generic.HashSet<int>();
            for (int x = 0; x < bmp.Width; x++)
                for (int y = 0; y < bmp.Height; y++)
                    seen.Add(bmp.GetPixel(x, y).ToArgb());
            return seen.Count;
        }

        sealed class PropertyContext : ITypeDescriptorContext
        {
            public PropertyContext(object instance, PropertyDescriptor property) { Instance = instance; PropertyDescriptor = property; }
            public object Instance { get; }
            public PropertyDescriptor PropertyDescriptor { get; }
            public IContainer Container => null;
            public object GetService(Type serviceType) => null;
            public void OnComponentChanged() { }
            public bool OnComponentChanging() => true;
        }
    }
}
