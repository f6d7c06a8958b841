// The report preview's design package (106's src/Design, its PaneDesign*.cs among them, with 418's designers, built into
// C1.Win.TalleRen.4.Design by 418_C1) as a designer host joins it: the preview control, the dialog and a stand-alone
// pane dropped on a form's DesignSurface get their designers by the names their [Designer] attributes give
// ("..., C1.Win.TalleRen.4.Design", the assembly the host loads by that name), the pane's smart tag makes its tool bars through
// PreviewToolsCreator, and the forms the glyphs drop down (a tool bar item's, the pane's, the text search panel's) write
// the designed control's properties. Mono's host has no DesignerActionService (its constructor is not implemented) and
// no behavior service: the designers add no lists to it and make no glyph manager, so a test takes the list that the
// designer would have added (and runs an item as the host does: the list's method of the item's name), and the glyph
// that drops the form down, and opens the form as GlyphManager.ShowForm does (its glyph set, then Show). Mono's
// Behavior.Glyph constructor throws NotImplementedException (its SetBehavior is a MonoTODO): a glyph's constructor
// runs to that point, then its designer (and a tool bar item glyph's item) is set as the constructor sets them.
// The control and the pane are made behind their licence checks as 106's other tests make them.
//   cd tests/NetFx.Tests && xvfb-run -a dotnet test -p:Part=106_C1WinFenleVel
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using C1.Win.FenleVel;
using C1.Win.FenleVel.Design;
using Xunit;

namespace NetFx.Tests
{
    public class PreviewDesignTests
    {
        // a form's design surface
        sealed class Host : IDisposable
        {
            public readonly DesignSurface Surface = new DesignSurface();
            public readonly IDesignerHost Designers;
            public readonly Form Root;
            public readonly List<ComponentChangedEventArgs> Changes = new List<ComponentChangedEventArgs>();

            public Host()
            {
                Surface.BeginLoad(typeof(Form));
                Designers = (IDesignerHost)Surface.GetService(typeof(IDesignerHost));
                Root = (Form)Designers.RootComponent;
                ((IComponentChangeService)Surface.GetService(typeof(IComponentChangeService))).ComponentChanged += (s, e) => Changes.Add(e);
            }

            public T Add<T>(T control, string name, bool onForm = true) where T : Control
            {
                Designers.Container.Add(control, name);
                if (onForm)
                    Root.Controls.Add(control);
                return control;
            }

            public void Dispose()
            {
                Surface.Dispose();
            }
        }

        static C1PrintPreviewControl NewControl()
        {
            Type t = typeof(C1PrintPreviewControl);
            var ctl = (C1PrintPreviewControl)FormatterServices.GetUninitializedObject(t);
            var e = Assert.Throws<TargetInvocationException>(() => t.GetConstructor(Type.EmptyTypes).Invoke(ctl, null));
            Assert.IsType<LicenseException>(e.InnerException);
            t.GetMethod("Init", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(ctl, new object[] { null });
            return ctl;
        }

        static T NewGlyph<T>(FenleVelDesignerBase designer, object itemInfo = null) where T : GlyphBase
        {
            var glyph = (T)FormatterServices.GetUninitializedObject(typeof(T));
            object[] args = itemInfo == null ? new object[] { designer, null } : new object[] { designer, null, itemInfo };
            var e = Assert.Throws<TargetInvocationException>(() => typeof(T).GetConstructors()[0].Invoke(glyph, args));
            Assert.IsType<NotImplementedException>(e.InnerException);
            const BindingFlags field = BindingFlags.Instance | BindingFlags.NonPublic;
            typeof(GlyphBase).GetField("_designer", field).SetValue(glyph, designer);
            if (itemInfo != null)
                typeof(T).GetField("_itemInfo", field).SetValue(glyph, itemInfo);
            return glyph;
        }

        static void Run(DesignerActionList list, DesignerActionMethodItem item)
        {
            list.GetType().GetMethod(item.MemberName).Invoke(list, null);
        }

        // the form dropped down from a glyph, as GlyphManager.ShowForm shows it (its load fills the editors)
        static T Open<T>(T form, GlyphBase glyph) where T : ToolFormBase
        {
            form.Glyph = glyph;
            form.Show();
            return form;
        }

        static IEnumerable<T> Editors<T>(Control parent) where T : Control
        {
            foreach (Control c in parent.Controls)
            {
                if (c is T)
                    yield return (T)c;
                foreach (T inner in Editors<T>(c))
                    yield return inner;
            }
        }

        [Fact]
        public void TheHostMakesEachPreviewDesignerInTheDesignAssemblyItsAttributeNames()
        {
            using (var host = new Host())
            {
                C1PrintPreviewControl ctl = host.Add(NewControl(), "preview1");
                FenleVelPane pane = host.Add(PaneHistoryTests.NewPane(), "pane1");
                C1PrintPreviewDialog dialog = host.Add(PreviewDialogTests.NewDialog(), "dialog1", onForm: false);
                var designers = new Dictionary<IComponent, string>
                {
                    { ctl, "C1PrintPreviewControlDesigner" },
                    { dialog, "C1PrintPreviewDialogDesigner" },
                    { pane, "FenleVelPaneDesigner" },
                    { ctl.PreviewTextSearchPanel, "FenleVelTextSearchPanelDesigner" },
                    { ctl.PreviewThumbnailView, "FenleVelThumbnailViewDesigner" },
                };
                foreach (var d in designers)
                {
                    IDesigner designer = host.Designers.GetDesigner(d.Key);
                    Assert.Equal("C1.Win.FenleVel.Design." + d.Value, designer.GetType().FullName);
                    Assert.Equal("C1.Win.TalleRen.4.Design", designer.GetType().Assembly.GetName().Name);
                }
            }
        }

        [Fact]
        public void APanesSmartTagMakesTheToolBarsOnTheFormAndIntegratesThem()
        {
            using (var host = new Host())
            {
                FenleVelPane pane = host.Add(PaneHistoryTests.NewPane(), "pane1");
                var designer = Assert.IsType<FenleVelPaneDesigner>(host.Designers.GetDesigner(pane));
                var list = new PreviewPaneActionList(designer);
                var items = list.GetSortedActionItems().OfType<DesignerActionMethodItem>().ToArray();
                Assert.Equal(new[] { "CreatePreview", "CreateToolBars", "CreateStatusBar" }, items.Select(i => i.MemberName));
                Assert.All(items, i => Assert.True(i.IncludeAsDesignerVerb));
                Assert.False(pane.IntegrateExternalTools);

                Run(list, items[1]);
                var strips = host.Root.Controls.OfType<ToolStrip>().ToArray();
                Assert.Equal(new[] { "pane1FileToolStrip", "pane1NavigationToolStrip", "pane1PageToolStrip", "pane1TextToolStrip", "pane1ZoomToolStrip" },
                    strips.Select(s => s.Site.Name).OrderBy(n => n));
                var open = Assert.IsType<ToolStripButton>(host.Designers.Container.Components["pane1FileOpen"]);
                Assert.Equal("FenleVelActionEnum.FileOpen", open.Tag);
                Assert.True(pane.IntegrateExternalTools);
            }
        }

        [Fact]
        public void AParentlessPaneMakesNoPreviewToolsAndStaysUnchanged()
        {
            using (var host = new Host())
            {
                FenleVelPane pane = host.Add(PaneHistoryTests.NewPane(), "pane1", onForm: false);
                var list = new PreviewPaneActionList((FenleVelPaneDesigner)host.Designers.GetDesigner(pane));
                int count = host.Designers.Container.Components.Count;
                var e = Assert.Throws<InvalidOperationException>(() => list.CreatePreview());
                Assert.Equal("The preview pane has no parent to put its tools in.", e.Message);
                Assert.Equal(count, host.Designers.Container.Components.Count);
                Assert.False(pane.IntegrateExternalTools);
            }
        }

        [Fact]
        public void APreviewControlNestsItsPartsAndItsSmartTagSwitchesTheirDesigners()
        {
            using (var host = new Host())
            {
                C1PrintPreviewControl ctl = host.Add(NewControl(), "preview1");
                var designer = Assert.IsType<C1PrintPreviewControlDesigner>(host.Designers.GetDesigner(ctl));
                var paneDesigner = Assert.IsType<FenleVelPaneDesigner>(host.Designers.GetDesigner(ctl.PreviewPane));
                Assert.IsType<FenleVelTextSearchPanelDesigner>(host.Designers.GetDesigner(ctl.PreviewTextSearchPanel));
                Assert.Same(paneDesigner, designer.PreviewPaneDesigner);
                // the pane inside a preview control offers no integration: the control has its tool bars
                Assert.Empty(new PreviewPaneActionList(paneDesigner).GetSortedActionItems());

                var ui = new UiActionList(designer);
                Assert.True(ui.EnableUI);
                ui.EnableUI = false;
                Assert.False(paneDesigner.EnableUI);
                Assert.Contains(host.Changes, c => c.Component == ctl);
            }
        }

        [Fact]
        public void AToolBarItemsTextFormWritesTheItemsTextAsOneChangeOfTheControl()
        {
            using (var host = new Host())
            {
                C1PrintPreviewControl ctl = host.Add(NewControl(), "preview1");
                var designer = (C1PrintPreviewControlDesigner)host.Designers.GetDesigner(ctl);
                var info = ctl.ToolBars.File.ToolStripItems[0];
                using (var form = Open(new ToolBarItemTextForm(info), NewGlyph<ToolStripItemGlyph>(designer, info)))
                {
                    TextBox text = Editors<TextBox>(form).First();
                    Assert.Equal(info.Item.Text, text.Text);
                    text.Text = "Open a report";
                    Assert.Equal("Open a report", info.Item.Text);
                    Assert.Contains(host.Changes, c => c.Component == info.Item && c.Member.Name == "Text");
                    Assert.DoesNotContain(host.Changes, c => c.Component == ctl);
                    form.Close();
                }
                Assert.Contains(host.Changes, c => c.Component == ctl);   // the form's change section ends as it closes
            }
        }

        [Fact]
        public void ThePanesRulersFormShowsARulerAndTracksTheMouseOnlyWhileOneIsShown()
        {
            using (var host = new Host())
            {
                C1PrintPreviewControl ctl = host.Add(NewControl(), "preview1");
                FenleVelPane pane = ctl.PreviewPane;
                pane.ShowRulers = ShowRulersFlags.None;
                var paneDesigner = (FenleVelPaneDesigner)host.Designers.GetDesigner(pane);
                using (var form = Open(new PreviewPaneRulersForm(), NewGlyph<PreviewPaneGlyph>(paneDesigner)))
                {
                    CheckBox[] boxes = Editors<CheckBox>(form).ToArray();   // horizontal, vertical, track mouse
                    Assert.False(boxes[0].Checked);
                    Assert.False(boxes[2].Enabled);
                    boxes[0].Checked = true;
                    Assert.Equal(ShowRulersFlags.Horizontal, pane.ShowRulers);
                    Assert.True(boxes[2].Enabled);
                    Assert.Contains(host.Changes, c => c.Component == pane && c.Member.Name == "ShowRulers");
                }
            }
        }

        [Fact]
        public void TheOutlineViewsDesignerMakesItsGlyphWhoseBehaviorFormWritesTheView()
        {
            using (var host = new Host())
            {
                C1PrintPreviewControl ctl = host.Add(NewControl(), "preview1");
                FenleVelOutlineView view = ctl.PreviewOutlineView;
                IDesigner designer = host.Designers.GetDesigner(view);
                Assert.Equal("C1.Win.FenleVel.Design.FenleVelOutlineViewDesigner", designer.GetType().FullName);
                Assert.Equal("C1.Win.TalleRen.4.Design", designer.GetType().Assembly.GetName().Name);
                // its AddGlyphs makes the glyph (whose constructor stops at Mono's Behavior.Glyph) for a manager
                var manager = FormatterServices.GetUninitializedObject(typeof(GlyphManager));
                var add = designer.GetType().GetMethod("AddGlyphs", BindingFlags.Instance | BindingFlags.NonPublic);
                var e = Assert.Throws<TargetInvocationException>(() => add.Invoke(designer, new[] { manager }));
                Assert.IsType<NotImplementedException>(e.InnerException);
                Assert.Contains("OutlineViewGlyph..ctor", e.InnerException.StackTrace);
                using (var form = Open(new OutlineViewBehaviorForm(), NewGlyph<OutlineViewGlyph>((FenleVelDesignerBase)designer)))
                {
                    CheckBox follow = Editors<CheckBox>(form).First(b => b.Name == "m_chkFollowPreviewPage");
                    Assert.False(follow.Checked);
                    follow.Checked = true;
                    Assert.True(view.FollowPreviewPage);
                    Assert.Contains(host.Changes, c => c.Component == view && c.Member.Name == "FollowPreviewPage");
                }
            }
        }

        [Fact]
        public void TheTextSearchPanelsBehaviorFormWritesThePanelsSearchMode()
        {
            using (var host = new Host())
            {
                C1PrintPreviewControl ctl = host.Add(NewControl(), "preview1");
                FenleVelTextSearchPanel panel = ctl.PreviewTextSearchPanel;
                var panelDesigner = (FenleVelPartDesignerBase)host.Designers.GetDesigner(panel);
                using (var form = Open(new TextSearchPanelBehaviorForm(), NewGlyph<TextSearchPanelGlyph>(panelDesigner)))
                {
                    CheckBox listAll = Editors<CheckBox>(form).First(b => b.Text == "List all instances found");
                    bool listing = panel.UsePanelForSearch;                 // as the control's search style set it
                    Assert.Equal(listing, listAll.Checked);
                    listAll.Checked = !listing;
                    Assert.Equal(!listing, panel.UsePanelForSearch);
                    Assert.Contains(host.Changes, c => c.Component == panel && c.Member.Name == "UsePanelForSearch");
                }
            }
        }
    }
}
