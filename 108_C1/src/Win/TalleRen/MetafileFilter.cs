using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using C1.C1Zip;

namespace C1.Win.TalleRen
{
	/// <summary>
	/// Filter for exporting the report pages as metafiles stored in a zip file.
	/// </summary>
	public class MetafileFilter : ExportFilter
	{
		#region constructor/props

		private string _outputFile = string.Empty;
		private TalleRen _report = null;
		/// <summary>
		/// EmfOnly is the default record type.
		/// </summary>
		private EmfType _metaFileType = EmfType.EmfOnly;

		/// <summary>
		/// Initializes a new instance of the <see cref="C1.Win.TalleRen.MetafileFilter"/> class.
		/// </summary>
		/// <param name="fileName">A <see cref="string"/> to pass.</param>
		public MetafileFilter(string fileName)
		{
			_outputFile = fileName;
		}

		/// <summary>
		/// Specifies an EMF type when metafiles are exported to a stream. 
		/// </summary>
		public EmfType MetafileType
		{
			get { return _metaFileType; }
			set { _metaFileType = value; }
		}
		#endregion

		#region extensibility
		/// <summary>
		/// Prepares TalleRen object for export.
		/// </summary>
		/// <param name="report">A <see cref="TalleRen"/> value representing the report.</param>
		/// <remarks>The StartReport method is called when the export process starts.
		/// This method should perform all initialization tasks that are required
		/// before the report is exported, like opening the output file or
		/// allocating memory for the exported document.</remarks>
		/// 
		public override void StartReport(TalleRen report)
		{
			// remember report
			_report = report;
		}

		/// <summary>
		/// Cleans up resources used when exporting the file.
		/// </summary>
		/// <remarks>
		/// The EndReport method is called after all the pages in the
		/// document have been exported. This method should perform all
		/// cleanup and finalization tasks that need to be done when
		/// the export process is complete, like closing the output file.
		/// </remarks>
		public override void EndReport()
		{
			// save pages
			C1.Zip.C1ZipFile zip = new C1.Zip.C1ZipFile();
			zip.Create(_outputFile);
			// The reference device context must exist before metafiles are recorded against it.
			_report.Layout.m_expMeasurementsCache.ReferenceDC.CreateDC();
			for (int i = 0; i < _report.PageImages.Count; i++)
			{
				// load page
				Image img = (Image)_report.PageImages[i];

				// set up output
				string fileName = string.Format("page{0}.emf", i + 1);
				Rectangle rect = new Rectangle(0, 0, img.Width, img.Height);

				// copy page image to metafile
				using (MemoryStream ms = new MemoryStream())
				{
					// The metafile is sized in pixels of the page image. With pixel page units,
					// DrawImage fills it 1:1 without rescaling.
					using (System.Drawing.Imaging.Metafile tmp = _report.Layout.m_expMeasurementsCache.ReferenceDC.GetHenhmetafile(ms, img.Size, MetafileFrameUnit.Pixel, _metaFileType))
					{
						using (Graphics g = System.Drawing.Graphics.FromImage(tmp))
						{
							g.PageUnit = GraphicsUnit.Pixel;
							g.DrawImage(img, rect);
						}
					}
					// The metafile and its Graphics are disposed before the buffer is read, so the
					// recorded data is complete in the stream.
					ms.Flush();

					// save metafile to zip
					using (System.IO.Stream tmpStream = zip.Entries.OpenWriter(fileName, true))
					{
						byte[] imgBuf = ms.GetBuffer();
						tmpStream.Write(imgBuf, 0, imgBuf.Length);
					}
				}
			}
		}
		#endregion
	}
}
