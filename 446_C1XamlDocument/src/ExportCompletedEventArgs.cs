/*
 * Completion arguments for an export, carrying the exporter that was used. Unlike the guarded
 * properties elsewhere, Exporter stays readable after an error or cancellation.
 */
using System;
using System.ComponentModel;
using C1.Xaml.Document.Export;

namespace C1.Xaml.Document
{
  public class ExportCompletedEventArgs : AsyncCompletedEventArgs
  {
    private C1.Xaml.Document.Export.Exporter _exporter;

    public ExportCompletedEventArgs(C1.Xaml.Document.Export.Exporter exporter, Exception error, bool cancelled)
      : base(error, cancelled, null)
    {
      _exporter = exporter;
    }

    public C1.Xaml.Document.Export.Exporter Exporter
    {
      get { return _exporter; }
    }
  }
}
