// The print preview dialog (plan106 P5): the dialog shows a document's pages in its control's pane and takes a
// named document's caption for its own; an unnamed document keeps the default caption, a caption the user set stays;
// a control inside the dialog finds it (378's Util.GetParentPreviewDialog). The dialog is made behind its licence
// check as the pane is (PaneHistoryTests.NewPane): its constructor, run on an uninitialized dialog, sets Form's
// fields, is refused by the licence, then the init it runs after the check (Init) is called. The document is a list
// of page images, as in the pane's history tests: on Mono a C1PrintDocument's page metafiles have no dpi, and the
// dialog's thumbnails draw every page. A document is named as a titled C1PrintDocument names itself, through the
// pane's VisitedDocumentAdding.
//   cd tests/NetFx.Tests && xvfb-run -a dotnet test -p:Part=106_C1WinFenleVel
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Runtime.Serialization;
using C1.Win.FenleVel;
using Xunit;

namespace NetFx.Tests
{
    public class PreviewDialogTests
    {
        internal static C1PrintPreviewDialog NewDialog()
        {
            Type t = typeof(C1PrintPreviewDialog);
            var dialog = (C1PrintPreviewDialog)FormatterServices.GetUninitializedObject(t);
            var e = Assert.Throws<TargetInvocationException>(() => t.GetConstructor(Type.EmptyTypes).Invoke(dialog, null));
            Assert.IsType<LicenseException>(e.InnerException);
            t.GetMethod("Init", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(dialog, null);
            return dialog;
        }

        static ArrayList ThreePages()
        {
            var pages = new ArrayList();
            for (int i = 0; i < 3; i++)
            {
                var bmp = new Bitmap(85, 110);
                using (Graphics g = Graphics.FromImage(bmp))
                    g.Clear(Color.White);
                pages.Add(bmp);
            }
            return pages;
        }

        static void Name(C1PrintPreviewDialog dialog, string caption)
        {
            dialog.PreviewPane.VisitedDocumentAdding += (s, e) =>
            {
                e.VisitedDocument.DocumentCaption = caption;
                e.VisitedDocument.HasAutoDocumentCaption = false;
            };
        }

        [Fact]
        public void TheDialogShowsADocumentsPagesUnderItsName()
        {
            using (var dialog = NewDialog())
            {
                Assert.Equal("Print Preview", dialog.Text);
                Name(dialog, "Sales 2026");
                dialog.Document = ThreePages();
                Assert.Equal(3, dialog.PreviewPane.Pages.Count);
                Assert.Same(dialog.PrintPreviewControl.PreviewPane, dialog.PreviewPane);
                Assert.Equal("Sales 2026", dialog.Text);
                Assert.Same(dialog, C1.Win.FenleVel.Util.GetParentPreviewDialog(dialog.PreviewPane));
            }
        }

        [Fact]
        public void AnUnnamedDocumentKeepsTheDefaultCaptionAndTheUsersCaptionStays()
        {
            using (var dialog = NewDialog())
            {
                dialog.Document = ThreePages();
                Assert.Equal("Print Preview", dialog.Text);
                dialog.Text = "My report";
                Name(dialog, "Sales 2026");
                dialog.Document = ThreePages();
                Assert.Equal("My report", dialog.Text);
            }
        }
    }
}
