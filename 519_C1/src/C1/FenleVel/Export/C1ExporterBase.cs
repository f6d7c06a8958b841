/*
 * Adds a fallback preview for exported files. When the base Exporter cannot preview, it loads a
 * preview dialog type by assembly and class name at run time and drives it only through
 * reflection, so there is no compile-time reference to that assembly.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Drawing.Imaging;
using System.Drawing.Printing;

namespace C1.FenleVel.Export
{
  public abstract class C1ExporterBase : Exporter
  {
    private static readonly string PreviewDialogAssembly = "C1.Win.PrintPreview.4.8";
    private static readonly string PreviewDialogClass = "C1.Win.FenleVel.C1PrintPreviewDialog";

    /// <summary>
    /// Returns true if the base can preview, or if an instance of the dialog type can be created.
    /// Any load or creation failure is swallowed and gives false.
    /// </summary>
    protected override bool CanPreviewOutputFile()
    {
      if (base.CanPreviewOutputFile())
        return true;
      try
      {
        return AppDomain.CurrentDomain.CreateInstance(PreviewDialogAssembly, PreviewDialogClass) != null;
      }
      catch { }
      return false;
    }

    protected override void PreviewOutputFile()
    {
      if (base.CanPreviewOutputFile())
      {
        base.PreviewOutputFile();
        return;
      }
      // Try to find the preview dialog and show the result.
      try
      {
        // The base preview wins when available. Otherwise the dialog's PreviewPane opens the full
        // path of OutputFileName, the title is set only if a Text property exists, and the form is
        // shown modeless. Any reflection failure is swallowed, so nothing is shown.
        object pd = AppDomain.CurrentDomain.CreateInstanceAndUnwrap(PreviewDialogAssembly, PreviewDialogClass);
        if (pd == null)
          return;
        string fileName = Path.GetFullPath(OutputFileName);
        // set the file to preview
        object fenleVel = pd.GetType().GetProperty("PreviewPane").GetValue(pd, null);
        fenleVel.GetType().GetMethod("FileOpen", new Type[] { typeof(string) }).Invoke(fenleVel, new object[] { fileName });
        // set the form title
        System.Reflection.PropertyInfo textProperty = pd.GetType().GetProperty("Text");
        if (textProperty != null)
          textProperty.SetValue(pd, fileName, null);
        // show the form
        pd.GetType().GetMethod("Show", Type.EmptyTypes).Invoke(pd, null);
      }
      catch { }
    }

  }
}
