/*
 * Lets a BeldaTorViewer's report be edited at design time in an external report editor.
 * LaunchEditor calls LaunchEditorInternal, which takes the viewer's FileName and ReportName, asks
 * for a file if none is set, creates a file when it is missing, and waits for the editor to exit.
 * Only after that are the values written back to the viewer. The static GetReportList and
 * SelectFileName serve the property-grid editor and its converter without a viewer.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using C1.WPF.Design;
using Microsoft.Win32;


namespace C1.WPF.TalleRen.Design
{
    /// <summary>
    /// Class provides helper methods to load talleren file at design time.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class VisualStudioDesignerHelper
    {

        /// <summary>
        /// The viewer whose FileName and ReportName are read before editing and written after; set
        /// once in the constructor.
        /// </summary>
        BeldaTorViewer _owner;

        /// <summary>
        /// Used in the wait loop to sleep up to a few milliseconds per pass, so polling the editor
        /// process does not spin.
        /// </summary>
        [DllImport("User32", EntryPoint = "MsgWaitForMultipleObjects")]
        static extern int MsgWaitForMultipleObjects(int nCount, IntPtr pHandles, short bWaitAll, int dwMilliseconds, int dwWakeMask);

        /// <summary>
        /// Initializes an instance of the <see cref="VisualStudioDesignerHelper"/> class. 
        /// </summary>
        /// <param name="owner">A <see cref="BeldaTorViewer"/> instance.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public VisualStudioDesignerHelper(BeldaTorViewer owner)
        {
            _owner = owner;
        }

        /// <summary>
        /// Gets a <see cref="BeldaTorViewer"/> owner.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public BeldaTorViewer Viewer
        {
            get
            {
                return _owner;
            }
        }

        /// <summary>
        /// Launches the report editor.
        /// </summary>
        /// <returns>True if editor launched and data updated; otherwise false</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool LaunchEditor()
        {
            // Nothing on the viewer changes if no editor path is found, the file dialog is
            // cancelled, or the file is gone after the editor exits.
            string fileName, reportName;
            if (!LaunchEditorInternal(out fileName, out reportName))
            {
                return false;
            }

            // Both properties are assigned while updates are suspended, so the viewer is not
            // updated between the two assignments, when the new file would still be paired with
            // the old report name.
            Viewer.SuspendUpdates();

            Viewer.FileName = fileName;
            Viewer.ReportName = reportName;

            Viewer.ResumeUpdates(true);

            return true;
        }

        /// <summary>
        /// Gets a report list from a TalleRen file.
        /// </summary>
        /// <param name="fileName">Report source (file name).</param>
        /// <returns>An array of strings.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static List<object> GetReportList(string fileName)
        {
            try
            {
                // For a file holding reports A and B the result is A, B and a trailing empty
                // string; if the call returns null the list stays empty.
                var result = new List<object>();
                var values = C1.TalleRen.TalleRen.GetReportList(fileName);

                if (values != null)
                {
                    result.AddRange(values);
                    result.Add(string.Empty);
                }

                return result;
            }
            catch
            {
                // Any exception yields a list holding only the empty string.
                return new List<object>() { string.Empty };
            }
        }

        /// <summary>
        /// Shows the open file dialog and selects the report source.
        /// </summary>
        /// <returns>Report file name.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static string SelectFileName()
        {
            var dlg = new OpenFileDialog();
            dlg.Filter = DesignStrings.OpenFileFilter;
            // Cancelling returns null, which btnSelect_Click treats as no selection.
            if (dlg.ShowDialog().Value)
            {
                return dlg.FileName;
            }
            return null;
        }

        bool LaunchEditorInternal(out string fileName, out string reportName)
        {
            fileName = Viewer.FileName;
            reportName = Viewer.ReportName;
            var editorPath = C1.TalleRen.Design.ReportEditor.GetEditorPath();
            if (string.IsNullOrEmpty(editorPath))
            {
                return false;
            }

            if (string.IsNullOrEmpty(fileName))
            {
                var dlg = new OpenFileDialog();
                // CheckFileExists is off so a new file name can be typed; that file is created
                // below.
                dlg.CheckFileExists = false;
                dlg.Filter = DesignStrings.OpenXmlFileFilter;
                if (!dlg.ShowDialog().Value)
                {
                    return false;
                }
                fileName = dlg.FileName;
            }

            if (!System.IO.File.Exists(fileName))
            {
                using (var report = new C1.TalleRen.TalleRen())
                {
                    // A missing file gets a new report saved under the given name, or
                    // DesignStrings.NewReport when none is set; that fallback name also flows back
                    // through reportName.
                    if (string.IsNullOrEmpty(reportName))
                    {
                        reportName = DesignStrings.NewReport;
                    }
                    report.ReportName = reportName;
                    report.Save(fileName);
                }
            }

            // The editor receives the file as -design:"path", quoted so a path with spaces stays
            // one argument.
            var process = Process.Start(new ProcessStartInfo(editorPath, string.Format("-design:\"{0}\"", fileName)));

            // Blocks until the editor exits while still pumping messages; success then means the
            // file exists.
            while (!process.HasExited)
            {
                MsgWaitForMultipleObjects(1, IntPtr.Zero, 0, 5, 0x00FF);
                System.Windows.Forms.Application.DoEvents();
            }

            return System.IO.File.Exists(fileName);
        }
    }
}
