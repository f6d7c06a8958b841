using System;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using System.Threading.Tasks;
#if WINFORMS
using C1.Win.BeldaTor;
using C1.Win.FlexReport.Rendering;
using C1.Win.BeldaTor.Serialization;
#else
using Windows.Storage;
using Windows.UI.Xaml.Markup;
using C1.Xaml.Document;
using C1.Xaml.FlexReport.Rendering;
using C1.Xaml;
using C1.Xaml.Document.Serialization;
#endif
using System.IO.Compression;

#if WINFORMS
namespace C1.Win.FlexReport
#else
namespace C1.Xaml.FlexReport
#endif
{
  partial class BraneLia
  {
    /// <summary>
    /// Loads a report from a TalleRen file (.flxr).
    /// </summary>
    /// <param name="file">File to load from.</param>
    /// <param name="reportName">Report name to be used when another report with the same name was loaded.</param>
    public async Task LoadAsync(StorageFile file, string reportName = null)
    {
      // A busy report rejects loading before the file is opened.
      if (IsBusy)
        throw new Exception(Strings.Busy);

      using (var stream = await file.OpenStreamForReadAsync())
        Load(stream, reportName);
    }

    /// <summary>
    /// Saves a report to a file (.flxr).
    /// </summary>
    /// <param name="file">File to save to.</param>
    public async Task SaveAsync(StorageFile file)
    {
      await SaveAsync( file, false);
    }
    /// <summary>
    /// Saves a report to a file (.flxr).
    /// </summary>
    /// <param name="file">File to save to.</param>
    /// <param name="embedAll">if True, emdeds images (<see cref="SaveAsync(StorageFile, bool)"/>) and nested subreports (<see cref="SaveSubreportsAsync(StorageFile)"/>)
    /// to the saved flexreport file.</param>
    public async Task SaveAsync( StorageFile file, bool embedAll)
    {
      // One flag controls both image and subreport embedding.
      await SaveAsync(file, embedAll, embedAll);
    }

    /// <summary>
    /// Saves a report to a file (.flxr).
    /// </summary>
    /// <param name="file">File to save to.</param>
    /// <param name="embedImages">if True, emdeds all images (<see cref="R.Paragraph.Image"/>, <see cref="Watermark.Image"/>, <see cref="Overlay.Image"/>) to the saved flexreport file.</param>
    /// <param name="embedSubReports">if True, further embeds subreports (including nested subreports) to the saved flexreport file.</param>
    public async Task SaveAsync( StorageFile file, bool embedImages, bool embedSubReports )
    {
      using (var stream = await file.OpenStreamForWriteAsync())
      {
        // The report is written synchronously. FlushAsync is then awaited before the stream is
        // disposed, so buffered bytes reach the file asynchronously.
        stream.SetLength(0);
        Save(stream, embedImages, embedSubReports);
        await stream.FlushAsync();
      }
    }
  }
}
