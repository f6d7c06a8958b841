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
    // the preview's design assembly (C1.Win.TalleRen.4.Design): the designers' captions and tooltips, each looked up
    // by its getter through the localization's StringsManager, with its English text where no translation stands
    public class PreviewDesignStringsTests
    {
        [Fact]
        public void EachDesignTextIsLookedUpByItsGetterAndFallsBackToEnglish()
        {
            Assert.Equal("Outline view", DesignStrings.Outline.Design.StatusText);
            Assert.Equal("Outline view appearance", DesignStrings.Outline.Design.AppearanceToolTip);
            Assert.Equal("Thumbnail view", DesignStrings.Thumbnails.Design.StatusText);
        }
    }

    // 418's property forms dropped down from a glyph on a form's DesignSurface, opened as GlyphManager.ShowForm opens
    // them (as in 106_C1WinFenleVelDesignTests.cs: Mono's Behavior.Glyph constructor throws, so the glyph gets its
    // designer as its constructor sets it): their editors show the designed control's values.
    public class PreviewPaneFormsTests
    {
        static T NewGlyph<T>(FenleVelDesignerBase designer) where T : GlyphBase
        {
            var glyph = (T)FormatterServices.GetUninitializedObject(typeof(T));
            var e = Assert.Throws<TargetInvocationException>(() => typeof(T).GetConstructors()[0].Invoke(glyph, new object[] { designer, null }));
            Assert.IsType<NotImplementedException>(e.InnerException);
            typeof(GlyphBase).GetField("_designer", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(glyph, designer);
            return glyph;
        }

        // the pane behind its licence check, as 106's tests make it
        static FenleVelPane NewPane()
        {
            Type t = typeof(FenleVelPane);
            var pane = (FenleVelPane)FormatterServices.GetUninitializedObject(t);
            var e = Assert.Throws<TargetInvocationException>(() => t.GetConstructor(Type.EmptyTypes).Invoke(pane, null));
            Assert.IsType<LicenseException>(e.InnerException);
            t.GetMethod("Init", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(pane, null);
            return pane;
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

        static IDesignerHost Host(DesignSurface surface, Control control)
        {
            surface.BeginLoad(typeof(Form));
            var host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
            host.Container.Add(control, "control1");
            ((Form)host.RootComponent).Controls.Add(control);
            return host;
        }

        [Fact]
        public void ThePanesBehaviorFormShowsAHistoryLongerThanAHundred()
        {
            using (var surface = new DesignSurface())
            {
                FenleVelPane pane = NewPane();
                IDesignerHost host = Host(surface, pane);
                pane.HistoryOptions.MaxHistoryLength = 150;
                pane.HistoryOptions.MaxVisitedDocuments = 120;
                var designer = (FenleVelDesignerBase)host.GetDesigner(pane);
                using (var form = new PreviewPaneBehaviorForm())
                {
                    NumericUpDown[] boxes = Editors<NumericUpDown>(form).ToArray();
                    NumericUpDown length = boxes.Single(b => b.Name == "m_numMaxHistoryLength");
                    NumericUpDown visited = boxes.Single(b => b.Name == "m_numMaxVisitedDocuments");
                    form.Glyph = NewGlyph<PreviewPaneGlyph>(designer);
                    form.Show();
                    Assert.False(form.IsDisposed);
                    Assert.Equal(150m, length.Value);
                    Assert.Equal(120m, visited.Value);
                    Assert.Equal(150, pane.HistoryOptions.MaxHistoryLength);
                }
            }
        }

        [Fact]
        public void TheOutlineViewsAppearanceFormShowsExpandTreeWithoutNodes()
        {
            using (var surface = new DesignSurface())
            {
                var view = new FenleVelOutlineView();
                IDesignerHost host = Host(surface, view);
                view.ExpandTree = true;
                Assert.Equal(0, view.Nodes.Count);
                var designer = (FenleVelDesignerBase)host.GetDesigner(view);
                using (var form = new OutlineViewAppearanceForm())
                {
                    form.Glyph = NewGlyph<OutlineViewGlyph>(designer);
                    form.Show();
                    CheckBox expand = Editors<CheckBox>(form).Single(b => b.Name == "m_chkExpandTree");
                    Assert.True(expand.Checked);
                    Assert.True(view.ExpandTree);
                }
            }
        }
    }
}
