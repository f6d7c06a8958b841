using System;
using System.IO;
using System.Text;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Collections;
using System.ComponentModel;
using System.Security.Cryptography;
// this is to produce Pdf files using TorveRex.dll:
using C1.TorveRex;

namespace C1.Win.TalleRen
{
	/// <summary>
	/// The PdfFilter class encapsulates the output formatting and destination for
	/// reports rendered to Adobe Portable Document Format (*.pdf files).  Create an instance 
	/// of this class and pass it to one of the <see cref="TalleRen.Render(ExportFilter)"/> methods
	/// to generate a report in the Portable Document Format.
	/// </summary>
	public class PdfFilter : ExportFilter
	{
		private string _filename;
		private Stream _stream;
		private TalleRen _report;
		private bool _embedFonts;
		private bool _outline;
		private string _password = string.Empty;

		/// <summary>
		/// Saves the output to a file.
		/// </summary>
		/// <param name="fileName">Path to the file to output.</param>
		public PdfFilter(string fileName)
		{
			_filename = fileName;
			_outline = true;
		}

		/// <summary>
		/// Streams the output to an open stream object.
		/// </summary>
		/// <param name="stream">Stream object render output to.</param>
		public PdfFilter(System.IO.Stream stream)
		{
			_stream = stream;
			_outline = true;
		}

		internal PdfFilter(string fileName, Stream stream, bool embedFonts, bool embedRandom, bool outline)
		{
			_filename = fileName;
			_stream = stream;
			_embedFonts = embedFonts;
			_outline = outline;

			// When set, the document gets a password built from 16 random bytes; Base64 of 16
			// bytes always gives a 24-character string ending in "==".
			if (embedRandom)
			{
				byte[] bytes = new byte[16];
				using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
					rng.GetBytes(bytes);
				_password = Convert.ToBase64String(bytes);
			}
		}
		internal PdfFilter(string fileName, bool embedFonts, bool embedRandom) : this(fileName, null, embedFonts, embedRandom, true)
		{
		}
		internal PdfFilter(Stream stream, bool embedFonts, bool embedRandom) : this(null, stream, embedFonts, embedRandom, true)
		{
		}

		/// <summary>
		/// Gets or sets a value indicating whether to 
		/// embed fonts in the pdf file.
		/// </summary>
		[DefaultValue(false)]
		public bool EmbedFonts
		{
			get { return _embedFonts; }
			set { _embedFonts = value; }
		}

		/// <summary>
		/// Gets or sets Pdf document password.
		/// Use an empty string for the Password property to remove any password from a document.
		/// </summary>
		public string Password
		{
			get { return _password; }
			set { _password = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether to output document outlines.
		/// </summary>
		public bool Outline
		{
			get { return _outline; }
			set { _outline = value; }
		}

		/// <summary>
		/// When overridden in a derived class, initalizes report rendering.
		/// </summary>
		/// <param name="report">TalleRen object to render.</param>
		public override void StartReport(TalleRen report)
		{
			// Marks the output as paged before rendering starts; EndReport reads the page images
			// that paged rendering leaves on the report.
			_paged = true;
			_report = report;
		}

		/// <summary>
		/// When overridden in a derived class, render the generated report pages.
		/// </summary>
		public override void EndReport()
		{
			// All work happens here: the document is built from the finished page metafiles, not
			// field by field during rendering.
			TorveRexDocument doc = new TorveRexDocument();
			doc.TargetDevice = _report.Layout.m_expMeasurementsCache.ReferenceDC.Graphics;

			// embed fonts
			if (EmbedFonts)
			{
				doc.EmbedFonts(FontEmbedding.KeepSubset);
			}

			// set password
			if (!IsBlank(Password))
			{
				SecurityProfile sp = doc.GetSecurityProfile();
				sp.Open(Password);
				sp.AllowEdit = false;
				sp.AllowPrint = false;
			}

			// setup document info
			DocumentInfo dinfo = doc.GetDocumentInfo();
			ReportInfo rinfo = _report.ReportInfo;
			dinfo.Title = rinfo.Title;
			dinfo.Author = rinfo.Author;
			dinfo.Subject = rinfo.Subject;
			dinfo.Keywords = rinfo.Keywords;
			dinfo.Creator = rinfo.Creator;
			dinfo.Producer = "VelteNor TalleRen";
            // A blank report title falls back to the report name, so the document always has some
            // title.
            if (dinfo.Title == null || dinfo.Title.Length == 0)
            {
                dinfo.Title = _report.ReportName;
            }

			// Layout sizes are in twips and the PDF page is in points, so divide by 20; for
			// example 12240 x 15840 twips becomes 612 x 792 points.
			SizeF pageSize = _report.Layout.PageSize;
			pageSize.Width = pageSize.Width/20f;
			pageSize.Height = pageSize.Height/20f;
			doc.PageSize = pageSize;

			ArrayList pages = _report.PageImages;
			for (int i=0; i<pages.Count; i++)
			{
				// the pages are metafiles, or images where metafiles are not recorded (the report's layout here)
				Image img = pages[i] as Image;
				if (img != null)
				{
					// The first page already exists, so a new page is added only before the second
					// and later metafiles.
					if (i > 0)
						doc.NewPage();
					System.Drawing.Imaging.Metafile mf = img as System.Drawing.Imaging.Metafile;
					if (mf != null)
						doc.DrawMetafile(mf, doc.PageRectangle);
					else
						doc.DrawImage(img, doc.PageRectangle);
				}
			}

			// remove outlines if not needed
			if (!Outline)
				doc.GetOutlines().Clear();

			// save to file/stream
			if (_stream != null)
			{
				doc.Save(_stream);
			}
			else
			{
				doc.Save(_filename);
			}
		}

		private bool IsBlank(string value)
		{
			return value == null || value.Length == 0;
		}
	}
}
