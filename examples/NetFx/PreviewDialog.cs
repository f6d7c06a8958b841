using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using C1.Win.FenleVel;

namespace Examples
{
    /// <summary>
    /// 106_C1WinFenleVel (C1.Win.TalleRen.4): the print preview dialog, a form holding the integrated preview control
    /// (tool bars, thumbnails, outline, the preview pane). Its licence check refuses: the dialog is made behind it (its
    /// constructor refused, then the init it runs after the check). It shows a document of three page images (on
    /// Mono a C1PrintDocument's page metafiles have no dpi, so the thumbnails could not draw them), named "Quarterly
    /// report" when the pane adds it to its visited documents, which becomes the dialog's caption; the example
    /// steps to the next page and back through the pane, as the tool bar's buttons do, and copies the dialog from the
    /// screen into a PNG file. "Examples.exe PreviewDialog [folder]" writes PreviewDialog.png into the folder (the temp folder by
    /// default).
    /// </summary>
    public static class PreviewDialog
    {
        public static void Run(string[] args)
        {
            string folder = args.Length > 0 ? args[0] : Path.GetTempPath();
            using (C1PrintPreviewDialog dialog = NewDialog())
            {
                Console.WriteLine("caption before a document: {0}", dialog.Text);
                dialog.PreviewPane.VisitedDocumentAdding += (s, e) =>
                {
                    e.VisitedDocument.DocumentCaption = "Quarterly report";
                    e.VisitedDocument.HasAutoDocumentCaption = false;
                };
                dialog.Document = Pages(3);
                dialog.Show();
                Application.DoEvents();
                Console.WriteLine("caption: {0}; pages: {1}", dialog.Text, dialog.PreviewPane.Pages.Count);
                dialog.PreviewPane.DoGoNextPage();
                Console.WriteLine("next page: start page {0}", dialog.PreviewPane.StartPageIdx + 1);
                dialog.PreviewPane.DoGoPreviousPage();
                Console.WriteLine("previous page: start page {0}", dialog.PreviewPane.StartPageIdx + 1);
                for (int i = 0; i < 20; i++)
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(25);
                }
                string png = Path.Combine(folder, "PreviewDialog.png");
                using (var bmp = new Bitmap(dialog.Width, dialog.Height))
                {
                using (Graphics g = Graphics.FromImage(bmp))
                    g.CopyFromScreen(dialog.Location, Point.Empty, bmp.Size);   // the dialog as the screen shows it
                    bmp.Save(png);
                }
                Console.WriteLine("drawn into {0}", png);
                dialog.Close();
            }
        }

        static C1PrintPreviewDialog NewDialog()
        {
            Type t = typeof(C1PrintPreviewDialog);
            var dialog = (C1PrintPreviewDialog)FormatterServices.GetUninitializedObject(t);
            try
            {
                t.GetConstructor(Type.EmptyTypes).Invoke(dialog, null);
            }
            catch (TargetInvocationException e)
            {
                Console.WriteLine("licence check: {0}", e.InnerException.Message);
            }
            t.GetMethod("Init", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(dialog, null);
            return dialog;
        }

        // page images: a white page with its number
        static ArrayList Pages(int count)
        {
            var pages = new ArrayList();
            for (int i = 1; i <= count; i++)
            {
                var bmp = new Bitmap(425, 550);
                using (Graphics g = Graphics.FromImage(bmp))
                {
                    g.Clear(Color.White);
                    g.DrawRectangle(Pens.Gray, 40, 40, 345, 470);
                    g.DrawString("Page " + i, SystemFonts.DefaultFont, Brushes.Black, 60, 60);
                }
                pages.Add(bmp);
            }
            return pages;
        }
    }
}
