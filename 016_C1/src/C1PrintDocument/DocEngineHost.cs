// What the print document's file utility (C1PrintDocument/FileUtil.cs) and its print and export callers start the
// engine through: C1DocEngine (a source tree and the pages rendered from it; saved to and read from a stream and
// cleared as the preview's visited documents ask, 107's BackStorage.cs), PrintHelper and PrintPageRange (print
// the pages), the document's engine and metafile settings (C1PrintDocument: DocEngine, EmfType, UsePrinterDC), and
// CancelledException. No part declares them: written from their callers (FileUtil.cs, Export/MetafileExporter.cs),
// with only the members these call; the document's body of render objects, its style and page layout, and
// Generate, which makes their drawels and lays them out, are written from the model's callers (DocumentModel.cs).
using System;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using C1.C1PrintDocument.DocEngine;
using C1.C1PrintDocument.DocEngine.Src;

namespace C1.C1PrintDocument
{
	/// <summary>
	/// A document's drawels and the pages laid out from them.
	/// </summary>
	public class C1DocEngine : C1.Util.IOnLongOpInProgressProvider, IC1DocEngine
	{
		private DrawelRoot sourceTree = null;
		private DocEngine.Render.Root renderTree = null;
		private string name = "";

		/// <summary>Raised while the pages are laid out; the handler may ask to cancel.</summary>
		public event C1.Util.LongOpInProgressHandler LongOpInProgress;

		/// <summary>The document's name.</summary>
		public string Name
		{
			get { return name; }
			set { name = value; }
		}

		/// <summary>
		/// The preview that shows the document's input controls, or null.
		/// </summary>
		public C1.C1PrintDocument.IRenderInputControlParent FormsContainer { get; set; }

		public DrawelRoot SourceTree
		{
			get { return sourceTree; }
			set
			{
				sourceTree = value;
				renderTree = null;
			}
		}

		/// <summary>
		/// The pages; null until Render is called.
		/// </summary>
		public DocEngine.Render.Root RenderTree
		{
			get { return renderTree; }
		}

		public void Render()
		{
			renderTree = new DocumentRenderer(sourceTree, this).Build();
		}

		/// <summary>
		/// Saves the document (its drawels, in the engine's XML form, C1D) to a file; true when saved.
		/// </summary>
		public bool Save(string fileName)
		{
			if (sourceTree == null)
				return false;
			string xml = new C1.Util.Xml.Serialization.Serializer().Serialize(sourceTree,
				(System.Reflection.MemberInfo)null, (System.Xml.Serialization.XmlSerializerNamespaces)null);
			System.IO.File.WriteAllText(fileName, xml, new System.Text.UTF8Encoding(false));
			return true;
		}

		/// <summary>
		/// Saves the document as Save(string) does, into the stream (the preview's visited documents kept in memory).
		/// </summary>
		public bool Save(System.IO.Stream stream)
		{
			if (sourceTree == null)
				return false;
			// the writer is flushed, not closed: the stream stays open for the caller to read back
			System.Xml.XmlTextWriter writer;
			new C1.Util.Xml.Serialization.Serializer().Serialize(stream, sourceTree,
				(System.Reflection.MemberInfo)null, (System.Xml.Serialization.XmlSerializerNamespaces)null, out writer);
			writer.Flush();
			return true;
		}

		/// <summary>Reads a document that Save(string) wrote and lays out its pages.</summary>
		public void Load(string fileName)
		{
			using (System.IO.FileStream stream = System.IO.File.OpenRead(fileName))
				Load(stream);
		}

		/// <summary>Reads a document that Save(Stream) wrote and lays out its pages.</summary>
		public void Load(System.IO.Stream stream)
		{
			SourceTree = (DrawelRoot)new C1.Util.Xml.Serialization.Serializer().Deserialize(stream, typeof(DrawelRoot));
			Render();
		}

		/// <summary>Drops the document's drawels and pages.</summary>
		public void Clear()
		{
			SourceTree = null;
		}

		void C1.Util.IOnLongOpInProgressProvider.OnLongOpInProgress(out bool cancel)
		{
			C1.Util.LongOpInProgressArgs e = new C1.Util.LongOpInProgressArgs();
			if (LongOpInProgress != null)
				LongOpInProgress(this, e);
			cancel = e.CancelIfPossible;
		}

		void C1.Util.IOnLongOpInProgressProvider.OnLongOpInProgress()
		{
			bool cancel;
			((C1.Util.IOnLongOpInProgressProvider)this).OnLongOpInProgress(out cancel);
		}
	}

	public class C1PrintDocument : IDocumentElement, IC1PrintDocument
	{
		private static EmfType emfType = EmfType.EmfPlusDual;
		private static bool usePrinterDC = false;
		private readonly C1DocEngine docEngine = new C1DocEngine();
		private readonly C1DocStyle style = new C1DocStyle();
		private readonly BodyElement body;
		private readonly PageLayout pageLayout = new PageLayout();

		private readonly PageHeader pageHeader;
		private readonly PageFooter pageFooter;

		public C1PrintDocument()
		{
			body = new BodyElement(this);
			pageHeader = new PageHeader(this);
			pageFooter = new PageFooter(this);
		}

		/// <summary>
		/// The document as CommonAgent.NewC1PrintDocument(ispName) makes it (a hidden overload). No caller says what
		/// the string holds: it is not read (as the preview's C1PrintPreview(string info)).
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public C1PrintDocument(string ispName) : this()
		{
		}

		/// <summary>
		/// What is shown at the top of each page (nothing while it holds no render objects).
		/// </summary>
		public PageHeader PageHeader
		{
			get { return pageHeader; }
		}

		/// <summary>
		/// What is shown at the bottom of each page (nothing while it holds no render objects).
		/// </summary>
		public PageFooter PageFooter
		{
			get { return pageFooter; }
		}

		/// <summary>
		/// The size of the pages less their margins, in millimetres.
		/// </summary>
		/// <summary>
		/// True for a control that prints itself through its own printer (IC1ControlPrintable).
		/// </summary>
		internal static bool CanPrintControl(System.Windows.Forms.Control control)
		{
			return control is ControlPrinters.IC1ControlPrintable;
		}

		/// <summary>
		/// The image of a control as it is drawn on the screen, at its size (clientAreaOnly: only its client area,
		/// without border and caption).
		/// </summary>
		internal static System.Drawing.Bitmap GetControlImage(System.Windows.Forms.Control control, bool clientAreaOnly)
		{
			System.Drawing.Bitmap image = new System.Drawing.Bitmap(Math.Max(1, control.Width), Math.Max(1, control.Height));
			control.DrawToBitmap(image, new System.Drawing.Rectangle(0, 0, image.Width, image.Height));
			if (!clientAreaOnly || control.ClientSize == control.Size)
				return image;
			System.Drawing.Point client = control.PointToScreen(System.Drawing.Point.Empty);
			System.Drawing.Point outer = control.Parent != null ? control.Parent.PointToScreen(control.Location) : client;
			System.Drawing.Rectangle area = new System.Drawing.Rectangle(client.X - outer.X, client.Y - outer.Y,
				Math.Max(1, control.ClientSize.Width), Math.Max(1, control.ClientSize.Height));
			area.Intersect(new System.Drawing.Rectangle(0, 0, image.Width, image.Height));
			if (area.Width <= 0 || area.Height <= 0)
				return image;
			using (image)
				return image.Clone(area, image.PixelFormat);
		}

		double IDocumentElement.GetContentWidthMm()
		{
			return GetPrintableAreaSizeMm().Width;
		}

		double IDocumentElement.GetContentHeightMm()
		{
			return GetPrintableAreaSizeMm().Height;
		}

		public System.Drawing.SizeF GetPrintableAreaSizeMm()
		{
			return pageLayout.GetPrintableAreaSizeMm();
		}

		/// <summary>
		/// The document's style: what its render objects' styles do not set is taken from it.
		/// </summary>
		public C1DocStyle Style
		{
			get { return style; }
		}

		/// <summary>
		/// The document's content.
		/// </summary>
		public BodyElement Body
		{
			get { return body; }
		}

		/// <summary>
		/// The size and margins of the document's pages.
		/// </summary>
		public PageLayout PageLayout
		{
			get { return pageLayout; }
		}

		/// <summary>
		/// Makes the drawels of the body's render objects and lays them out into pages.
		/// </summary>
		public void Generate()
		{
			DrawelRoot root = new DrawelRoot();
			root.PageSizeDrawel = pageLayout.MakePageSizeDrawel();
			if (pageHeader.RenderObjects.Count > 0)
				root.PageHeader = pageHeader.MakeDrawel();
			if (pageFooter.RenderObjects.Count > 0)
				root.PageFooter = pageFooter.MakeDrawel();
			foreach (RenderObject ro in body.Children)
				root.Children.Add(ro.MakeDrawel());
			docEngine.SourceTree = root;
			docEngine.Render();
		}

		/// <summary>
		/// The generated pages (empty before Generate).
		/// </summary>
		public System.Collections.ArrayList Pages
		{
			get { return docEngine.RenderTree == null ? new System.Collections.ArrayList() : docEngine.RenderTree.Pages; }
		}

		/// <summary>
		/// The engine that lays the document's drawels out into pages.
		/// </summary>
		public C1DocEngine DocEngine
		{
			get { return docEngine; }
		}

		private InputControls inputControls;

		/// <summary>
		/// The input controls of the generated document.
		/// </summary>
		public InputControls InputControls
		{
			get
			{
				if (inputControls == null)
					inputControls = new InputControls(docEngine);
				return inputControls;
			}
		}

		/// <summary>
		/// Whether exported pages are drawn against the best printer's resolution instead of the screen's.
		/// </summary>
		public static bool UsePrinterDC
		{
			get { return usePrinterDC; }
			set { usePrinterDC = value; }
		}

		/// <summary>
		/// The kind of the metafiles the document's pages are drawn into.
		/// </summary>
		public static EmfType EmfType
		{
			get { return emfType; }
			set { emfType = value; }
		}
	}

	/// <summary>
	/// The user cancelled a long operation.
	/// </summary>
	public class CancelledException : Exception
	{
		public CancelledException()
			: base("The operation was cancelled.")
		{
		}
	}

	/// <summary>
	/// The pages to print, numbered from 1.
	/// </summary>
	public class PrintPageRange
	{
		private int minPage = 1;
		private int maxPage = int.MaxValue;
		private int fromPage = 1;
		private int toPage = int.MaxValue;

		public PrintPageRange(PrinterSettings printerSettings)
		{
			if (printerSettings.PrintRange == PrintRange.SomePages)
			{
				fromPage = printerSettings.FromPage;
				toPage = printerSettings.ToPage;
			}
		}

		public int MaxPage { get { return maxPage; } set { maxPage = value; } }
		public int FromPage { get { return Math.Max(minPage, fromPage); } }
		public int ToPage { get { return Math.Min(maxPage, toPage); } }
	}

	/// <summary>
	/// Prints a rendered document's pages.
	/// </summary>
	public class PrintHelper : PrintHelperBase, IPrintHelper
	{
		private readonly C1DocEngine engine;
		private PageSettings defaultPageSettings = null;
		private PrinterSettings printerSettings = null;
		private PrintPageRange pageRange = null;
		// without a document: the pages' images, their count and the job's name
		private readonly GetPageImage getPageImage;
		private readonly GetMaxPageNo getMaxPageNo;
		private readonly GetDocumentName getDocumentName;

		public PrintHelper(C1DocEngine engine)
		{
			this.engine = engine;
		}

		public PrintHelper(C1PrintDocument document)
			: this(document.DocEngine)
		{
		}

		/// <summary>
		/// Prints pages given as images, each drawn over the whole paper.
		/// </summary>
		public PrintHelper(GetPageImage getPageImage, GetMaxPageNo getMaxPageNo, GetDocumentName getDocumentName)
		{
			this.getPageImage = getPageImage;
			this.getMaxPageNo = getMaxPageNo;
			this.getDocumentName = getDocumentName;
		}

		public PageSettings DefaultPageSettings { get { return defaultPageSettings; } set { defaultPageSettings = value; } }
		public PrinterSettings PrinterSettings { get { return printerSettings; } set { printerSettings = value; } }
		public PrintPageRange PageRange { get { return pageRange; } set { pageRange = value; } }

		public void Print()
		{
			System.Collections.ArrayList pages = engine != null ? engine.RenderTree.Pages : null;
			int from = pageRange == null ? 1 : pageRange.FromPage;
			int to = Math.Min(pages != null ? pages.Count : getMaxPageNo(), pageRange == null ? int.MaxValue : pageRange.ToPage);
			if (from > to)
				return;
			using (PrintDocument pd = new PrintDocument())
			{
				if (printerSettings != null)
					pd.PrinterSettings = printerSettings;
				if (defaultPageSettings != null)
					pd.DefaultPageSettings = defaultPageSettings;
				pd.OriginAtMargins = false;
				if (getDocumentName != null)
					pd.DocumentName = getDocumentName();
				int next = from - 1;
				pd.PrintPage += delegate(object sender, PrintPageEventArgs e)
				{
					if (pages == null)
					{
						// the image over the paper, whose corner lies the hard margins before the graphics' origin (in points,
						// as a document's page below)
						e.Graphics.PageUnit = System.Drawing.GraphicsUnit.Point;
						e.Graphics.TranslateTransform(-e.PageSettings.HardMarginX * 0.72f, -e.PageSettings.HardMarginY * 0.72f);
						e.Graphics.DrawImage(getPageImage(++next), 0, 0, e.PageBounds.Width * 0.72f, e.PageBounds.Height * 0.72f);
						e.HasMorePages = next < to;
						return;
					}
					// the page's drawels are placed from the paper's corner, the graphics' origin is its printable corner
					e.Graphics.PageUnit = System.Drawing.GraphicsUnit.Point;
					e.Graphics.TranslateTransform(-e.PageSettings.HardMarginX * 0.72f, -e.PageSettings.HardMarginY * 0.72f);
					DrawelFlowText.PrintingOffWin32 = Environment.OSVersion.Platform != PlatformID.Win32NT;
					try
					{
						((DocEngine.Render.Page)pages[next]).Draw(e.Graphics, true, DocumentDrawMode.Normal);
					}
					finally
					{
						DrawelFlowText.PrintingOffWin32 = false;
					}
					next++;
					e.HasMorePages = next < to;
				};
				pd.Print();
			}
		}
	}
}
