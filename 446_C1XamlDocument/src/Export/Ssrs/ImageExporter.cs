using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices.WindowsRuntime;
using System.Text;

namespace C1.Xaml.Document.Export.Ssrs
{
    /// <summary>
    /// Abstract class for exporters that export to an image format.
    /// </summary>
    public abstract class ImageExporter : PaginatedExporter
    {
        /// <summary>
        /// Format template for one page: {0} takes the other DeviceInfo elements, and {1} fills
        /// both StartPage and EndPage, so each request asks for exactly one page.
        /// </summary>
        private const string c_DevInfo = "<DeviceInfo>{0}"                          // Other DeviceInfo 
                                        + "<StartPage>{1}</StartPage>"              // Start page to render
                                        + "<EndPage>{1}</EndPage>"                  // End page to render
                                        + "<Toolbar>False</Toolbar>"
                                        + "<ErrorResponsiveAsXml>true</ErrorResponsiveAsXml>"
                                        + "<AllowNewSessions>false</AllowNewSessions>"
                                        + "<PageCountMode>Actual</PageCountMode>"
                                        + "<PersistStreams>True</PersistStreams>"
                                        + "</DeviceInfo>";
        /// <summary>
        /// Initializes a new instance of the ImageExporter class.
        /// </summary>
        protected ImageExporter()
        {
        }
        /// <summary>
        /// Gets the format (image type) for this ImageExporter.
        /// </summary>
        /// <returns>String representing the expected image output format.</returns>
        /// <remarks>
        /// GetFormat is expected to return the type of image to be returned by the 
        /// SSRS server, which is "IMAGE".
        /// </remarks>
        protected override string GetFormat()
        {
            // Every image type uses the server's IMAGE renderer; the concrete type is chosen by
            // OutputFormat.
            return "IMAGE";
        }
        /// <summary>
        /// Gets the DeviceInfo to be sent to the server to export to the desired image format.
        /// </summary>
        /// <returns>String representing the server device information.</returns>
        /// <remarks>
        /// This method is used to setup the SSRS server API. The base implementation
        /// has the the standard server info and adds dpi and output information to the 
        /// server info.
        /// </remarks>
        protected override string GetDevInfo()
        {
            // The image settings are appended to the base DeviceInfo, so every image exporter
            // sends DPI and output format along with the standard settings.
            StringBuilder devInfo = new StringBuilder(base.GetDevInfo());

            AddValue(devInfo, "DpiX", _dpiX.ToString());
            AddValue(devInfo, "DpiY", _dpiY.ToString());
            AddValue(devInfo, "OutputFormat", GetOutputFormat());
            return devInfo.ToString();
        }
        /// <summary>
        /// Gets a string describing the output image format to be exported by SSRS for 
        /// this ImageExporter.
        /// </summary>
        /// <returns>
        /// Should return a string that matches one of the supported image formats by SSRS: BMP, 
        /// EMF, GIF, JPEG, and PNG.
        /// </returns>
        protected abstract string GetOutputFormat();
        /// <summary>
        /// Indicates whether this ImageExporter can export the specified rangeType.
        /// </summary>
        /// <param name="rangeType">Type of Output Range desired.</param>
        /// <returns>Boolean indicating whether or not the specified OutputRangeType is supported.</returns>
        public override bool CanExportRange(OutputRangeType rangeType)
        {
            // Image output is paged, so page lists are accepted as well as ranges, unlike PDF.
            if (rangeType == OutputRangeType.All || rangeType == OutputRangeType.PageRange || rangeType == OutputRangeType.PageList)
                return true;
            return false;
        }
        /// <summary>
        /// Gets the DeviceInfo to be sent to the server to export to the desired image format 
        /// for a specific page number.
        /// </summary>
        /// <param name="pageNumber">Page number to get the DeviceInfo for.</param>
        /// <returns>String representing the server device information for the specified page.</returns>
        private string GetDevInfo(int pageNumber)
        {
            // Adds a one-page range on top of the general DeviceInfo.
            StringBuilder devInfo = new StringBuilder(GetDevInfo());

            AddValue(devInfo, "StartPage", pageNumber.ToString());
            AddValue(devInfo, "EndPage", pageNumber.ToString());
            return devInfo.ToString();
        }
        /// <summary>
        /// Renders and exports the report using the server.
        /// </summary>
        /// <param name="context">Execution Context for exporting.</param>
        internal override void InternalExport(IExecutionContext context)
        {
            int totalPageCount;
            // Pages fetched while counting the total are kept here so that they are not requested
            // from the server a second time.
            Dictionary<int, byte[]> cachedPages = new Dictionary<int, byte[]>();
            // Get the total page count
            if (MaxPageNumber != null)
                totalPageCount = MaxPageNumber.Value;
            else
                totalPageCount = GetTotalPageCount(c_DevInfo, context, cachedPages);
            // A single rendered page is held in memory, not written, because a one-page export
            // goes to the main stream while a multi-page export goes to one file per page.
            byte[] firstPage = null;
            int firstPageIndex = 0;
            int progress = 1;
            for (var pages = Range.GetEnumerator(1, totalPageCount); pages.MoveNext();)
            {
                int pageNumber = pages.Current;
                // retrieve the content from the server.
                if (!cachedPages.TryGetValue(pageNumber, out byte[] content))
                {
                    // The third argument goes unused because the template only references {0} and
                    // {1}; StartPage and EndPage both come from {1}.
                    string devInfo = string.Format(c_DevInfo, GetDevInfo(), pageNumber, pageNumber);
                    content = DocumentSource.ReportSession.GetContent("IMAGE", devInfo, context.CancellationToken);
                }
                // An empty or null response ends the loop early, so a MaxPageNumber larger than
                // the real page count simply stops at the last page the server returns.
                if (content == null || content.Length <= 0)
                    break;
                // firstPageIndex stays 0 until the first page is seen, because page numbers start
                // at 1.
                if (firstPageIndex == 0)
                {
                    firstPage = content;
                    firstPageIndex = pageNumber;
                }
                else
                {
                    // On the second page the export becomes multi-file, so the held first page is
                    // written out as its own file, named after its original page number.
                    if (firstPage != null)
                    {
                        m_MultiFile = true;
                        // Per-page files are named "page{n}.{ext}", for example "page3.png" for
                        // page 3 of a PNG export.
                        string filename = string.Format("page{0}.{1}",
                                                        firstPageIndex,
                                                        ExportProvider.DefaultExtension);
                        Windows.Storage.Streams.IOutputStream outStream = GetStream(filename);
                        using (outStream)
                        {
                            outStream.WriteAsync(firstPage.AsBuffer()).WaitResult();
                        }
                        // Clearing the held page keeps it from being written twice and tells the
                        // final check that output went to separate files.
                        firstPage = null;
                    }

                    string otherPageFilename = string.Format("page{0}.{1}",
                                                                  pageNumber,
                                                                  ExportProvider.DefaultExtension);
                    Windows.Storage.Streams.IOutputStream newStream = GetStream(otherPageFilename);
                    using (newStream)
                    {
                        newStream.WriteAsync(content.AsBuffer()).WaitResult();
                    }
                }
                // Report progress
                context.LongOperationThrowIfCancelled((double)progress / totalPageCount);
                // Progress is the fraction of the total page count finished; with 4 pages, after
                // the second page the value is 2/4 = 0.5.
                progress++;
            }
            // if the first page is still in byte array form, we know we're not multifile
            if (firstPage != null)
            {
                GetMainStream().WriteAsync(firstPage.AsBuffer()).AsTask().Wait();
            }
        }
        // Store Dpi
        private int _dpiX = 96;
        /// <summary>
        /// Both resolutions default to 96 and are sent to the server as DpiX and DpiY.
        /// </summary>
        private int _dpiY = 96;
    }
}
