// FenleVelPane: the preview pane these files name is the control this part builds.
using FenleVelPane = C1.Win.C1PrintPreview.C1PrintPreview;
using System.Windows.Forms;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using C1.C1PrintDocument;
using C1.C1PrintDocument.Util;
using System.Text;

namespace C1.Win.C1PrintPreview
{
	/// <summary>
	/// Base for the saved form of one visited document; Save2 stores the pane's current content and
	/// Load puts it back into the same pane.
	/// </summary>
	internal abstract class DocumentStateBase
	{
		#region Properties

		public FenleVelPane PreviewPane
		{
			get { return _fenleVelPane; }
		}

		#endregion

		#region Members

		private FenleVelPane _fenleVelPane = null;

		#endregion

		#region Constructors

		public DocumentStateBase(FenleVelPane fenleVelPane)
		{
			this._fenleVelPane = fenleVelPane;
		}
		#endregion

		#region Current members
		
		/// <summary>
		/// Get name for temporary file used to save document
		/// It is current file name or new temporary file name
		/// </summary>
		/// <param name="fenleVelPane">Preview pane</param>
		/// <param name="fileName">File name</param>
		/// <param name="isTemp">
		/// true - if name only for temp file (file will be deleted)
		/// false - if file name is actual name of file on the disk and FenleVelPane
		/// can't delete it
		/// </param>
		protected static void ResolveFileName(FenleVelPane fenleVelPane, out string fileName, out bool isTemp)
		{
			// A temporary file is used only when the pane has no file name or that file no longer
			// exists; an existing file is reused as is and must not be deleted.
			isTemp = fenleVelPane.FileName == null || !File.Exists(fenleVelPane.FileName);
			if (isTemp)
				fileName = Path.GetTempFileName();
			else
				fileName = fenleVelPane.FileName;
		}
		#endregion

		#region Virtual members

		public virtual void Save2()
		{ }

		public virtual void Load()
		{ }

		#endregion
	}

	/// <summary>
	/// Keeps the image state of the preview pane
	/// </summary>
	internal class ObjectDocumentState : DocumentStateBase
	{
		#region Members

		private object _pageImage = null;

		#endregion

		#region Constructors

		public ObjectDocumentState(FenleVelPane fenleVelPane)
			: base(fenleVelPane)
		{
		}

		#endregion

		#region Current members

		public override void Save2()
		{
			PreviewPane.UnKeepImage(out _pageImage);
		}
		public override void Load()
		{
			PreviewPane.KeepImage(_pageImage);
		}

		#endregion
	}

	/// <summary>
	/// Saves the document to a file
	/// </summary>
	internal class TempFileDocumentState : DocumentStateBase
	{
		#region Properties

		public string TempFileName
		{
			get { return _fileName; }
		}


		#endregion

		#region Members

		private string _fileName = null;
		private bool _isTemp = false;

		#endregion

		#region Constructors

		public TempFileDocumentState(FenleVelPane fenleVelPane)
			: base(fenleVelPane)
		{
			ResolveFileName(fenleVelPane, out _fileName, out _isTemp);
		}

		/// <summary>
		/// Only the temporary file is deleted; a real document file named by the pane is left in
		/// place.
		/// </summary>
		~TempFileDocumentState()
		{
			if (_isTemp)
				File.Delete(_fileName);
		}

		#endregion

		#region Current members

		public override void Save2()
		{
			// When the pane's own file is reused nothing is written, so Load later reads whatever
			// that file holds on disk.
			if (_isTemp)
				PreviewPane.C1DocEngine.Save(_fileName);
		}
		public override void Load()
		{
			PreviewPane.GetDocEngine(true).Load(_fileName);
		}

		#endregion
	}

	/// <summary>
	/// Saves the document to a MemoryStream
	/// </summary>
	internal class MemoryStreamDocumentState : DocumentStateBase
	{
		#region Members

		private MemoryStream _memStream = null;

		#endregion

		#region Constructors

		public MemoryStreamDocumentState(FenleVelPane fenleVelPane) : base(fenleVelPane)
		{
		}

		#endregion

		#region Current members

		public override void Save2()
		{
			// Each save replaces the previous snapshot, so the old stream is closed first.
			if (_memStream != null)
				_memStream.Close();
			_memStream = new MemoryStream();
			PreviewPane.GetDocEngine(true).Save(_memStream);
		}
		public override void Load()
		{
			if (_memStream != null)
			{
				// The stream is left at its end after Save2, so it must be rewound before the
				// engine reads it.
				_memStream.Seek(0, SeekOrigin.Begin);
				PreviewPane.GetDocEngine(true).Load(_memStream);
			}
		}

		#endregion

	}

	internal class PageStreamStateBase : DocumentStateBase
	{
		public PageStreamStateBase(FenleVelPane fenleVelPane)
			: base(fenleVelPane)
		{
		}

		#region Utils

		/// <summary>
		/// Writes big-endian: 258 becomes the bytes 0, 0, 1, 2.
		/// </summary>
		static protected void WriteInt32(Stream stream, int value)
		{
			stream.WriteByte((byte)((value >> 24) & 0xff));
			stream.WriteByte((byte)((value >> 16) & 0xff));
			stream.WriteByte((byte)((value >> 8) & 0xff));
			stream.WriteByte((byte)(value & 0xff));
		}

		/// <summary>
		/// At end of stream ReadByte returns -1, which casts to 0xFF, so a truncated stream yields
		/// a wrong value rather than an error.
		/// </summary>
		static protected int ReadInt32(Stream stream)
		{
			byte b3 = (byte)stream.ReadByte();
			byte b2 = (byte)stream.ReadByte();
			byte b1 = (byte)stream.ReadByte();
			byte b0 = (byte)stream.ReadByte();
			return (b3 << 24) | (b2 << 16) | (b1 << 8) | b0;
		}

		static protected void WriteString(Stream stream, string s)
		{
			// Length is written in bytes of UTF-16, so "ab" gives a prefix of 4 followed by 4
			// bytes.
			byte[] bytes = System.Text.Encoding.Unicode.GetBytes(s);
			WriteInt32(stream, bytes.Length);
			if (bytes.Length > 0)
				stream.Write(bytes, 0, bytes.Length);
		}

		static protected string ReadString(Stream stream)
		{
			int length = ReadInt32(stream);
			if (length > 0)
			{
				byte[] buffer = new byte[length];
				// A short read returns an empty string, and the stream position has still moved
				// past the bytes read.
				if (stream.Read(buffer, 0, length) == length)
					return System.Text.Encoding.Unicode.GetString(buffer, 0, length);
				else
					return string.Empty;
			}
			else
				return string.Empty;
		}


		#endregion

		#region PageImage To Stream &Xml Metafile.ToString()

		/// <summary>
		/// Record per page: 4-byte length, image type byte (0 metafile, 1 other), image bytes,
		/// hyperlink flag byte, then the hyperlink string if the flag is 1. ReadPages must read the
		/// same order.
		/// </summary>
		protected void WritePages(Stream stream)
		{
			foreach (PreviewPage page in PreviewPane.Pages)
			{
				Image image = page.PageImage;
				byte[] pageData;
				if (image is Metafile)
					pageData = ImageUtils.WriteMetafileToMemory((Metafile)image);
				else
				{
					using (MemoryStream ms = GraphicsUtil.SaveImageToStream(image, image.RawFormat))
					{
						pageData = ms.ToArray();
					}
				}
				WriteInt32(stream, pageData.Length);
				stream.WriteByte(image is Metafile ? (byte)0 : (byte)1);	// ImageType
				stream.Write(pageData, 0, pageData.Length);
				stream.WriteByte(page.HasHyperlinksInfo ? (byte)1 : (byte)0);
				if (page.HasHyperlinksInfo)
				{
					string s = page.PageHyperlinks.Serialize();
					WriteString(stream, s);
				}
			}
		}

		protected void ReadPages(Stream stream)
		{
			// The stream may be positioned at its end after writing, so reading starts from the
			// beginning.
			stream.Seek(0, SeekOrigin.Begin);

			PreviewPane.Pages.Clear();
			// Records are read until the stream is exhausted; a record whose image bytes are short
			// is skipped and the loop continues from where the read stopped.
			while (stream.Position < stream.Length)
			{
				int nPageSize = ReadInt32(stream);
				bool isMetafile = stream.ReadByte() == 0;	// ImageType == 0
				byte[] pageContent = new byte[nPageSize];
				if (stream.Read(pageContent, 0, nPageSize) == nPageSize)
				{
					Image pageImage;
					if (isMetafile)
					{
						pageImage = ImageUtils.ReadMetafileFromMemory(pageContent);
					}
					else
					{
						// The stream is not disposed, since GDI+ keeps reading from the stream of
						// an image made with Image.FromStream.
						MemoryStream memoryStream = new MemoryStream();
						memoryStream.Write(pageContent, 0, pageContent.Length);
						memoryStream.Seek(0, SeekOrigin.Begin);
						pageImage = Image.FromStream(memoryStream);
					}

					bool hasHyperlinksInfo = stream.ReadByte() == 0x01;
					HyperlinkCollection pageHyperlinks = null;
					if (hasHyperlinksInfo)
					{
						string sPageHyperlinks = ReadString(stream);
						pageHyperlinks = HyperlinkCollection.Deserialize(sPageHyperlinks);
					}
					PreviewPane.Pages.DoAddPage(pageImage, pageHyperlinks);
				}
			}
		}

		#endregion
	}

	/// <summary>
	/// Saves page images to a temporary file
	/// </summary>
	internal class FilePageState : PageStreamStateBase
	{

		#region Members

		private string _fileName = null;
		#endregion

		#region Constructors

		public FilePageState(FenleVelPane fenleVelPane)
			: base(fenleVelPane)
		{
			_fileName = Path.GetTempFileName();
		}
		~FilePageState()
		{
			File.Delete(_fileName);
		}
		#endregion

		#region Current members

		public override void Save2()
		{
			using (FileStream fileStream = new FileStream(_fileName, FileMode.Create))
			{
				WritePages(fileStream);
			}
		}
		public override void Load()
		{
			using (FileStream fileStream = new FileStream(_fileName, FileMode.Open))
			{
				ReadPages(fileStream);
			}
		}

		public string TempFile
		{
			get { return _fileName; }
		}
		#endregion
	}

	/// <summary>
	/// Saves page images to a MemoryStream
	/// </summary>
	internal class MemoryPageState : PageStreamStateBase
	{
		#region Members

		private MemoryStream _memStream = null;
		#endregion

		#region Constructors

		public MemoryPageState(FenleVelPane fenleVelPane)
			: base(fenleVelPane)
		{
		}

		#endregion
		#region Current members

		public override void Save2()
		{
			// A new stream is made on every save, replacing the previous snapshot.
			_memStream = new MemoryStream();
			WritePages(_memStream);
		}
		public override void Load()
		{
			if (_memStream != null)
				ReadPages(_memStream);
		}

		#endregion
	}
}
