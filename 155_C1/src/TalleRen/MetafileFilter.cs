using System;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;

using C1.Zip;

namespace C1.TalleRen
{
	/// <summary>
	/// Exports a TalleRen object as a zip file containing Enhanced Metafiles.
	/// </summary>
	public class MetafileFilter : ExportFilter
	{
		/// <summary>
		/// Initializes a new instance of the MetafileFilter class.
		/// </summary>
		/// <param name="fileName">The name of the C1.C1Zip zip file to export.</param>
		public MetafileFilter(string fileName)
		{
			_fileName = fileName;
		}

		/// <summary>
		/// Gets or sets the type of EnhMetafile to generate.
		/// </summary>
		public EmfType MetafileType
		{
			get { return _emfType; }
			set { _emfType = value; }
		}
		/// <summary>
		/// Start request.
		/// </summary>
		/// <remarks>The TalleRen calls this method from its <see cref="TalleRen.ExportToFilter"/> method.</remarks>
		/// <param name="report">The report that the method is exporting.</param>
		public override void StartReport(TalleRen report)
		{
			_ownerReport = report;
		}

		/// <summary>
		/// End request.
		/// </summary>
		/// <remarks>The TalleRen calls this method from its <see cref="TalleRen.ExportToFilter"/> method.</remarks>
		public override void EndReport()
		{
			// The lock is on the type, so exports from all instances run one at a time.
			lock (typeof(MetafileFilter))
			{
				C1ZipFile zip = new C1ZipFile();

				zip.Create(_fileName);

				int pageNo = 0;
				foreach (Metafile page in _ownerReport.GetPageImages())
				{
					// Archive entries are numbered from 1: page1.emf, page2.emf, and so on.
					string fileName = string.Format("page{0}.emf", pageNo + 1);
					Rectangle rc = new Rectangle(0, 0, page.Width, page.Height);
					using (MemoryStream stream = new MemoryStream())
					{
						// The new metafile needs a reference device context from the report's
						// creation graphics; it is released in finally even if drawing fails.
						IntPtr hdc = _ownerReport.CreationGraphics.GetHdc();
						try
						{
							// Each page image is redrawn into a new metafile of the chosen EMF
							// type, in pixels, written to the memory stream.
							using (Metafile emf = new Metafile(stream, hdc, new Rectangle(Point.Empty, page.Size), MetafileFrameUnit.Pixel, _emfType))
							{
								using (Graphics g = Graphics.FromImage(emf))
								{
									g.PageUnit = GraphicsUnit.Pixel;
									g.DrawImage(page, rc);
								}
							}
						}
						finally
						{
							_ownerReport.CreationGraphics.ReleaseHdc();
						}

						stream.Flush();

						using (Stream w = zip.Entries.OpenWriter(fileName, System.DateTime.Now, true))
						{
							// GetBuffer may be longer than the data, so only stream.Length bytes
							// are written.
							byte[] buffer = stream.GetBuffer();
							w.Write(buffer, 0, (int)stream.Length);
						}
					}
					// Page images are disposed after being written; they are not reused after
					// export.
					page.Dispose();
					pageNo++;
				}
			}
		}

		// --- fields
		private TalleRen _ownerReport = null;
		private string _fileName = string.Empty;
		private EmfType _emfType = EmfType.EmfOnly;
	}
}
