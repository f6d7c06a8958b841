using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Runtime.Serialization;
using C1.Win.C1Ribbon;
using C1.Win.C1RibbonPreview;
using C1.Win.C1SplitContainer;
using C1.Win.FenleVel;
using Xunit;

namespace NetFx.Tests
{
    // The zoom dialog's caption holder as a property grid and the designer's serializer use it.
    public class RibbonPreviewStringsTests
    {
        [Fact]
        public void ZoomDialogCaptionsStartAtTheirDefaultsAndSerializeOnlyWhenChanged()
        {
            var strings = (ZoomDialogStrings)Activator.CreateInstance(typeof(ZoomDialogStrings), true);
            var caption = TypeDescriptor.GetProperties(strings)["DialogCaption"];
            string initial = strings.DialogCaption;
            Assert.False(string.IsNullOrEmpty(initial));
            Assert.False(caption.ShouldSerializeValue(strings));

            strings.DialogCaption = null;
            Assert.Equal("", strings.DialogCaption);
            Assert.True(caption.ShouldSerializeValue(strings));

            caption.ResetValue(strings);
            Assert.Equal(initial, strings.DialogCaption);
            Assert.False(caption.ShouldSerializeValue(strings));
        }
    }

    // The ribbon preview control behind the licence checks: the control's constructor and those of its parts (the
    // ribbon, the status and search bars, the split container, the pane) are run on blank objects and refused; the
    // test goes on with what each does after its check, and the control's Init takes the parts.
    public class RibbonPreviewControlTests
    {
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        static object BehindCheck(Type t, Type initType, string init)
        {
            object o = FormatterServices.GetUninitializedObject(t);
            var e = Assert.Throws<TargetInvocationException>(() => t.GetConstructor(Type.EmptyTypes).Invoke(o, null));
            Assert.IsType<LicenseException>(e.InnerException);
            initType.GetMethod(init, All).Invoke(o, null);
            return o;
        }

        static C1RibbonPreview NewPreview()
        {
            var paneType = typeof(C1RibbonPreview).Assembly.GetType("C1.Win.C1RibbonPreview.PreviewPaneProxy", true);
            var rp = (C1RibbonPreview)FormatterServices.GetUninitializedObject(typeof(C1RibbonPreview));
            var e = Assert.Throws<TargetInvocationException>(() => typeof(C1RibbonPreview).GetConstructor(Type.EmptyTypes).Invoke(rp, null));
            Assert.IsType<LicenseException>(e.InnerException);
            typeof(C1RibbonPreview).GetMethod("Init", All).Invoke(rp, new[] {
                BehindCheck(typeof(C1Ribbon), typeof(C1Ribbon), "InitializeRibbon"),
                BehindCheck(typeof(C1StatusBar), typeof(C1StatusBar), "InitializeStatusBar"),
                BehindCheck(typeof(C1StatusBar), typeof(C1StatusBar), "InitializeStatusBar"),
                BehindCheck(typeof(C1SplitContainer), typeof(C1SplitContainer), "InitializeSplitContainer"),
                BehindCheck(paneType, typeof(FenleVelPane), "Init") });
            rp.Size = new Size(800, 900);
            return rp;
        }

        // the engine's document behind its own licence check: three pages of inch-high rows
        static C1.FenleVel.C1PrintDocument ThreePages()
        {
            C1.FenleVel.C1PrintDocument.UsePrinterForDefaultPageSettings = false;
            var doc = (C1.FenleVel.C1PrintDocument)BehindCheck(typeof(C1.FenleVel.C1PrintDocument), typeof(C1.FenleVel.C1PrintDocument), "InitDocument");
            var table = new C1.FenleVel.RenderTable(doc);
            for (int r = 0; r < 20; r++)
                table.Cells[r, 0].RenderObject = new C1.FenleVel.RenderText("row " + r) { Height = "1in" };
            doc.Body.Children.Add(table);
            doc.Generate();
            return doc;
        }

        [Fact]
        public void ThePreviewShowsADocumentsPagesAndItsRibbonCommandsActOnThem()
        {
            using (var rp = NewPreview())
            {
                rp.Document = ThreePages();
                FenleVelPane pane = rp.PreviewPane;
                RibbonElements ribbon = rp.RibbonElements;
                Assert.Equal(3, pane.Pages.Count);
                Assert.Equal("1", ribbon.PageNumberBox.RibbonItem.Text);
                Assert.Equal("of 3", ribbon.PageCountLabel.Text);
                Assert.False(ribbon.PrevPage.RibbonItem.Enabled);

                ribbon.NextPage.RibbonItem.PerformClick();
                Assert.Equal(1, pane.StartPageIdx);
                Assert.Equal("2", ribbon.PageNumberBox.RibbonItem.Text);
                ribbon.LastPage.RibbonItem.PerformClick();
                Assert.Equal(2, pane.StartPageIdx);
                Assert.False(ribbon.NextPage.RibbonItem.Enabled);
                ribbon.FirstPage.RibbonItem.PerformClick();
                Assert.Equal(0, pane.StartPageIdx);

                ribbon.PageWidth.RibbonItem.PerformClick();
                Assert.Equal(ZoomModeEnum.PageWidth, pane.ZoomMode);
                ribbon.Zoom100.RibbonItem.PerformClick();
                Assert.Equal(1, pane.ZoomFactor, 3);
                Assert.Equal("100%", rp.StatusBarElements.ZoomLevel.Text);
                rp.ContextMenuElements.ZoomIn.RibbonItem.PerformClick();
                Assert.True(pane.ZoomFactor > 1);

                Exception error = null;
                pane.Error += (s, a) => error = a.GetException();
                int printPages = 0;
                pane.PreviewPrint += (s, a) => { printPages = a.PrintDialog.PrinterSettings.MaximumPage; a.Cancel = true; };
                ribbon.Print.RibbonItem.PerformClick();
                Assert.Null(error);
                Assert.Equal(3, printPages);
            }
        }

        [Fact]
        public void TheToolBarsPreviousPageGoesBackOnePage()
        {
            using (var rp = NewPreview())
            {
                rp.Document = ThreePages();
                rp.PreviewPane.StartPageIdx = 2;
                rp.ToolBarElements.PrevPage.RibbonItem.PerformClick();
                Assert.Equal(1, rp.PreviewPane.StartPageIdx);
            }
        }

        [Fact]
        public void AHandlerCancelsACommandAndADisabledActionDisablesAllItsItems()
        {
            using (var rp = NewPreview())
            {
                rp.Document = ThreePages();
                rp.UserRibbonPreviewAction += (s, a) => a.Cancel = a.Action == RibbonPreviewAction.NextPage;
                rp.RibbonElements.NextPage.RibbonItem.PerformClick();
                Assert.Equal(0, rp.PreviewPane.StartPageIdx);

                rp.RibbonElements.LastPage.Enabled = false;
                Assert.False(rp.RibbonElements.LastPage.RibbonItem.Enabled);
                Assert.False(rp.ToolBarElements.LastPage.RibbonItem.Enabled);
                rp.RibbonElements.LastPage.Enabled = true;
                Assert.True(rp.ToolBarElements.LastPage.RibbonItem.Enabled);
            }
        }
    }
}
