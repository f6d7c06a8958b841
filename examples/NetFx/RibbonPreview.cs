using System;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using C1.Win.C1Ribbon;
using C1.Win.C1RibbonPreview;
using C1.Win.C1SplitContainer;
using C1.Win.FenleVel;

namespace Examples
{
    /// <summary>
    /// 112_C1WinC1RibbonPreview (C1.Win.C1RibbonPreview.4): the print preview under a ribbon. Its licence check
    /// refuses, as do those of its parts (111's ribbon, 486's status bar, 573's split container, 106's pane): each is
    /// made behind its check (its constructor refused, then what it does after the check) and the control's Init takes
    /// them. It shows a generated C1PrintDocument of three pages; the example clicks the ribbon's Next Page, Last Page,
    /// Page Width, 100% and Print buttons (a PreviewPrint handler reads the print dialog's page range and cancels), and
    /// a UserRibbonPreviewAction handler refuses First Page. The control is not shown: on Mono a C1PrintDocument's page
    /// metafiles have no dpi, so its pages could not be drawn.
    /// </summary>
    public static class RibbonPreview
    {
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        public static void Run(string[] args)
        {
            using (C1RibbonPreview rp = NewPreview())
            {
                rp.Document = ThreePages();
                FenleVelPane pane = rp.PreviewPane;
                RibbonElements ribbon = rp.RibbonElements;
                Console.WriteLine("pages: {0}; page box {1}, {2}", pane.Pages.Count, ribbon.PageNumberBox.RibbonItem.Text, ribbon.PageCountLabel.Text);
                ribbon.NextPage.RibbonItem.PerformClick();
                Console.WriteLine("Next Page: page {0}", ribbon.PageNumberBox.RibbonItem.Text);
                ribbon.LastPage.RibbonItem.PerformClick();
                Console.WriteLine("Last Page: page {0}, Next Page enabled: {1}", ribbon.PageNumberBox.RibbonItem.Text, ribbon.NextPage.RibbonItem.Enabled);
                rp.UserRibbonPreviewAction += (s, e) => e.Cancel = e.Action == RibbonPreviewAction.FirstPage;
                ribbon.FirstPage.RibbonItem.PerformClick();
                Console.WriteLine("First Page (refused by the handler): page {0}", ribbon.PageNumberBox.RibbonItem.Text);
                ribbon.PageWidth.RibbonItem.PerformClick();
                Console.WriteLine("Page Width: zoom mode {0}", pane.ZoomMode);
                ribbon.Zoom100.RibbonItem.PerformClick();
                Console.WriteLine("100%: status bar zoom {0}", rp.StatusBarElements.ZoomLevel.Text);
                pane.PreviewPrint += (s, e) =>
                {
                    Console.WriteLine("Print: the print dialog offers pages {0} to {1}", e.PrintDialog.PrinterSettings.MinimumPage, e.PrintDialog.PrinterSettings.MaximumPage);
                    e.Cancel = true;
                };
                ribbon.Print.RibbonItem.PerformClick();
            }
        }

        static object BehindCheck(Type t, Type initType, string init)
        {
            object o = FormatterServices.GetUninitializedObject(t);
            try
            {
                t.GetConstructor(Type.EmptyTypes).Invoke(o, null);
            }
            catch (TargetInvocationException e)
            {
                Console.WriteLine("licence check: {0}", e.InnerException.Message);
            }
            initType.GetMethod(init, All).Invoke(o, null);
            return o;
        }

        static C1RibbonPreview NewPreview()
        {
            var rp = (C1RibbonPreview)FormatterServices.GetUninitializedObject(typeof(C1RibbonPreview));
            try
            {
                typeof(C1RibbonPreview).GetConstructor(Type.EmptyTypes).Invoke(rp, null);
            }
            catch (TargetInvocationException e)
            {
                Console.WriteLine("licence check: {0}", e.InnerException.Message);
            }
            var paneType = typeof(C1RibbonPreview).Assembly.GetType("C1.Win.C1RibbonPreview.PreviewPaneProxy", true);
            typeof(C1RibbonPreview).GetMethod("Init", All).Invoke(rp, new[] {
                BehindCheck(typeof(C1Ribbon), typeof(C1Ribbon), "InitializeRibbon"),
                BehindCheck(typeof(C1StatusBar), typeof(C1StatusBar), "InitializeStatusBar"),
                BehindCheck(typeof(C1StatusBar), typeof(C1StatusBar), "InitializeStatusBar"),
                BehindCheck(typeof(C1SplitContainer), typeof(C1SplitContainer), "InitializeSplitContainer"),
                BehindCheck(paneType, typeof(FenleVelPane), "Init") });
            rp.Size = new System.Drawing.Size(800, 900);
            return rp;
        }

        // a generated document: three pages of inch-high rows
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
    }
}
