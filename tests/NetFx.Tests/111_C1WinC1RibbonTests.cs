using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Reflection;
using System.Windows.Forms.Design;
using System.Linq;
using System.Windows.Forms;
using C1.Win.C1Ribbon;
using Xunit;

namespace NetFx.Tests
{
    // The older ribbon (C1.Win.C1Ribbon.4): the ribbon and the status bar check their licence first, and it
    // refuses; behind it runs the item model, with the item collection of 393_C1WinC1Ribbon.
    public class OlderRibbonTests
    {
        [Fact]
        public void LicenceCheckRefusesTheRibbonAndTheStatusBar()
        {
            Assert.Throws<LicenseException>(() => new C1Ribbon());
            Assert.Throws<LicenseException>(() => new C1StatusBar());
        }

        [Fact]
        public void GroupItemsFoundByTextAndNameAndClicked()
        {
            var tab = new RibbonTab("Home");
            var group = tab.Groups.Add("Clipboard");
            var cut = group.Items.Add("Cut");
            var copy = group.Items.Add("Copy");
            copy.Name = "copy";
            Assert.IsType<RibbonButton>(cut);
            Assert.Equal(1, group.Items.IndexOf("Copy"));
            Assert.Same(copy, group.Items["copy"]);
            var e = Assert.Throws<ArgumentOutOfRangeException>(() => group.Items["paste"]);
            Assert.Contains("paste", e.Message);
            group.Items.Remove("Cut");
            Assert.Equal(-1, group.Items.IndexOf("Cut"));
            int clicks = 0;
            copy.Click += (s, a) => clicks++;
            copy.PerformClick();
            Assert.Equal(1, clicks);
        }

        [Fact]
        public void ItemDesignersCarryTheirSitedChildrenAndTheQatFlag()
        {
            using (var surface = new DesignSurface())
            {
                surface.BeginLoad(typeof(Form));
                var host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
                var tabGroup = (RibbonContextualTabGroup)host.CreateComponent(typeof(RibbonContextualTabGroup));
                var tab = (RibbonTab)host.CreateComponent(typeof(RibbonTab));
                var group = (RibbonGroup)host.CreateComponent(typeof(RibbonGroup));
                tabGroup.Tabs.Add(tab);
                tab.Groups.Add(group);
                tab.Groups.Add(new RibbonGroup("not sited"));
                Assert.Equal(new object[] { group }, ((ComponentDesigner)host.GetDesigner(tab)).AssociatedComponents.Cast<object>());
                Assert.Equal(new object[] { tab }, ((ComponentDesigner)host.GetDesigner(tabGroup)).AssociatedComponents.Cast<object>());

                var menu = (RibbonMenu)host.CreateComponent(typeof(RibbonMenu));
                var open = (RibbonButton)host.CreateComponent(typeof(RibbonButton));
                group.Items.Add(menu);
                menu.Items.Add(open);
                Assert.Equal(new object[] { menu }, ((ComponentDesigner)host.GetDesigner(group)).AssociatedComponents.Cast<object>());
                Assert.Equal(new object[] { open }, ((ComponentDesigner)host.GetDesigner(menu)).AssociatedComponents.Cast<object>());
                var flag = TypeDescriptor.GetProperties(open)["CanBeAddedToQat"];
                flag.SetValue(open, false);
                Assert.False((bool)flag.GetValue(open));
                Assert.True(TypeDescriptor.GetProperties(open)["ShowInQat"].DesignTimeOnly);
            }
        }

        [Fact]
        public void ToggleButtonsShareTheirGroupNameAndKeepTheirStateWhenTheyCannotDepress()
        {
            var group = new RibbonGroup("Align");
            var left = new RibbonToggleButton("Left") { ToggleGroupName = "align" };
            var right = new RibbonToggleButton("Right") { ToggleGroupName = "align" };
            var bold = new RibbonToggleButton("Bold");
            group.Items.Add(left);
            group.Items.Add(right);
            group.Items.Add(bold);
            bold.Pressed = true;
            left.PerformClick();
            right.PerformClick();
            Assert.False(left.Pressed);
            Assert.True(right.Pressed);
            Assert.True(bold.Pressed);
            bold.CanDepress = false;
            bold.PerformClick();
            Assert.True(bold.Pressed);
        }

        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        static Form Floatie(string name, object component)
        {
            var type = typeof(RibbonItem).Assembly.GetType("C1.Win.C1Ribbon.Design." + name, true);
            var form = (Form)Activator.CreateInstance(type, All, null, new[] { component }, null);
            form.Show();
            return form;
        }

        static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true).Single();
        }

        [Fact]
        public void FloatieEditorsLoadTheItemAndWriteItsPropertiesThroughTheDesigner()
        {
            using (var surface = new DesignSurface())
            {
                surface.BeginLoad(typeof(Form));
                var host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
                var changes = (IComponentChangeService)host.GetService(typeof(IComponentChangeService));
                var changed = new System.Collections.Generic.List<string>();
                changes.ComponentChanged += (s, e) => changed.Add(e.Member.Name);

                var box = (RibbonTextBox)host.CreateComponent(typeof(RibbonTextBox));
                box.Label = "Find:";
                box.CueBanner = "search";
                box.ToolTip = "Find text";
                using (var text = Floatie("TextFloatieEditor", box))
                {
                    Assert.Equal("Find:", Find<TextBox>(text, "txtItemLabel").Text);
                    Assert.Equal("search", Find<TextBox>(text, "txtItemCue").Text);
                    Assert.Equal("Find text", Find<TextBox>(text, "txtItemToolTip").Text);
                    // typing a label and pressing Enter writes the four texts through their descriptors
                    var label = Find<TextBox>(text, "txtItemLabel");
                    label.Text = "Search:";
                    typeof(Control).GetMethod("OnKeyPress", All).Invoke(label, new object[] { new KeyPressEventArgs('\r') });
                }
                Assert.Equal("Search:", box.Label);
                Assert.Equal(new[] { "Label", "Text", "ToolTip", "CueBanner" }, changed);
                changed.Clear();

                var button = (RibbonToggleButton)host.CreateComponent(typeof(RibbonToggleButton));
                using (var toggle = Floatie("ToggleButtonFloatieForm", button))
                {
                    Assert.True(Find<CheckBox>(toggle, "chkCanDepress").Checked);
                    Find<CheckBox>(toggle, "chkPressed").Checked = true;
                }
                Assert.True(button.Pressed);

                var combo = (RibbonComboBox)host.CreateComponent(typeof(RibbonComboBox));
                combo.DropDownStyle = RibbonComboBoxStyle.DropDownList;
                using (var misc = Floatie("ComboEditMiscFloatieForm", combo))
                {
                    Assert.False(Find<CheckBox>(misc, "chkEditable").Checked);
                    Find<NumericUpDown>(misc, "numTextAreaWidth").Value = 120;
                    Find<ComboBox>(misc, "cbAlignment").SelectedIndex = 2;
                    Find<CheckBox>(misc, "chkEditable").Checked = true;
                }
                Assert.Equal(120, combo.TextAreaWidth);
                Assert.Equal(HorizontalAlignment.Center, combo.TextAlign);
                Assert.Equal(RibbonComboBoxStyle.DropDown, combo.DropDownStyle);

                var track = (RibbonTrackBar)host.CreateComponent(typeof(RibbonTrackBar));
                track.Width = 150;
                using (var edit = Floatie("TrackBarFloatieForm", track))
                {
                    Assert.Equal(150, Find<NumericUpDown>(edit, "widthUpDown").Value);
                    Find<CheckBox>(edit, "chkEnabled").Checked = false;
                }
                Assert.False(track.Enabled);
                Assert.Equal(new[] { "Pressed", "TextAreaWidth", "TextAlign", "DropDownStyle", "Enabled" }, changed);
            }
        }

        class ErrorUI : IUIService
        {
            public Exception Shown;
            public void ShowError(Exception ex) { Shown = ex; }
            public System.Collections.IDictionary Styles { get { return new System.Collections.Hashtable(); } }
            public bool CanShowComponentEditor(object component) { return false; }
            public IWin32Window GetDialogOwnerWindow() { return null; }
            public void SetUIDirty() { }
            public bool ShowComponentEditor(object component, IWin32Window parent) { return false; }
            public DialogResult ShowDialog(Form form) { return DialogResult.Cancel; }
            public void ShowError(string message) { }
            public void ShowError(Exception ex, string message) { Shown = ex; }
            public void ShowMessage(string message) { }
            public void ShowMessage(string message, string caption) { }
            public DialogResult ShowMessage(string message, string caption, MessageBoxButtons buttons) { return DialogResult.OK; }
            public bool ShowToolWindow(Guid toolWindow) { return false; }
        }

        [Fact]
        public void FloatieEditorShowsARejectedChangeThroughTheDesignersUIService()
        {
            var ui = new ErrorUI();
            var services = new ServiceContainer();
            services.AddService(typeof(IUIService), ui);
            using (var surface = new DesignSurface(services))
            {
                surface.BeginLoad(typeof(Form));
                var host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
                var item = (RibbonButton)host.CreateComponent(typeof(RibbonButton));
                var misc = Floatie("MiscFloatieEditor", item);
                Find<CheckBox>(misc, "chkEnabled").Checked = false;
                Assert.False(item.Enabled);

                var changes = (IComponentChangeService)host.GetService(typeof(IComponentChangeService));
                changes.ComponentChanging += (s, e) => { throw new InvalidOperationException("locked"); };
                Find<CheckBox>(misc, "chkEnabled").Checked = true;
                misc.Dispose();
                Assert.False(item.Enabled);
                Assert.Equal("locked", ui.Shown.Message);
            }
        }
    }
}
