using System.IO;
using System.Xml.Serialization;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Imaging;
using C1.C1Zip;

namespace C1.Win.TalleRen
{
    /// <summary>
    /// Renders a report as a collection of EMF files, packaged in a ZIP file.
    /// </summary>
    /// <remarks>
    /// <para><b>MetafileFilter</b> saves each page of the report as a separate EMF (enhanced metafile)
    /// packaged in a ZIP file. The resulting files can be imported in other applications (like
    /// Microsoft Word), where the metafiles can be edited in full fidelity and with no limitations.
    /// </para>
    /// <para>Note that although the <see cref="MetafileExtensions"/> class does not contain any
    /// <b>WMF</b> specific methods or properties, it does accept and ignore references to a
    /// <b>MetafileExtension</b> object. This allows you to create custom WMF files for use
    /// within the <b>MetafileFilter</b> <see cref="ExportFilter.Extensions"/> property.
    /// </para>
    /// </remarks>
    public class MetafileFilter : ExportFilter
    {
        private TalleRen _report;
        private string _fileName = string.Empty;
        private EmfType _type = EmfType.EmfOnly;

        /// <summary>
        /// Initializes a new instance of the 
        /// <see cref="C1.Win.TalleRen.MetafileFilter"/>
        /// class and specifies the file where to save the report.
        /// </summary>
        /// <param name="fileName">
        /// The name of the file in which to save the report.
        /// </param>
        public MetafileFilter(string fileName)
        {
            // The file is created when EndReport runs.
            _fileName = fileName;
        }

        /// <summary>
        /// Gets or sets a value indicating the type of the metafile to save
        /// the report into.
        /// </summary>
        [C1Description("MetafileFilter.MetafileType")]
        public EmfType MetafileType
        {
            get { return _type; }
            set { _type = value; }
        }

        /// <summary>
        /// Called before report generation starts.
        /// </summary>
        /// <param name="report">The report that is about to be rendered.</param>
        override public void StartReport(TalleRen report)
        {
            _report = report;
        }

        /// <summary>
        /// Called at the end of report generation.
        /// </summary>
        override public void EndReport()
        {
            // open zip file
            C1ZipFile zip = new C1ZipFile();
            // The ZIP archive is created at EndReport time, after all pages are rendered.
            zip.Create(_fileName);

            // fill metafile extensions
            _report.Layout.Extensions.UpdateEmbeddedFonts();

            // save all pages in compressed format
            for (int i = 0; i < _report.PageImages.Count; i++)
            {
                // create metafile
                Image img = (Image)_report.PageImages[i];
                // Entries are numbered from 1: page1.emf, page2.emf, and so on.
                string pageName = string.Format("page{0}.emf", i + 1);
                Rectangle frameRect = new Rectangle(0, 0, img.Width, img.Height);
                using (MemoryStream ms = new MemoryStream())
                {
                    // Frame size is in pixels, so the metafile matches the page image one to one.
                    using (Metafile mf = _report.Layout.Extensions.CreateMetafile(ms, (SizeF)img.Size, MetafileFrameUnit.Pixel, _type))
                    {
                        using (Graphics g = Graphics.FromImage(mf))
                        {
                            g.PageUnit = GraphicsUnit.Pixel;
                            g.DrawImage(img, frameRect);
                        }
                    }

                    // save to zip file
                    ms.Flush();
                    using (Stream strmPage = zip.OpenWriter(pageName, true))
                    {
                        // GetBuffer may be longer than the data, so only ms.Length bytes are
                        // written.
                        byte[] bytes = ms.GetBuffer();
                        strmPage.Write(bytes, 0, (int)ms.Length);
                    }
                }
            }
        }
    }
}
