// The print document's HTML exporter (C1.C1PrintDocument.Export.HtmlExporter) and its provider. No part declares
// them: written from their callers, the exporter's styles and writer (Export/HtmlStyle.cs, HtmlWriter.cs,
// HtmlExporter_Helpers.cs: its style list, body and page styles, the current operation's name, the scaling, the
// images' folder, its image and attribute helpers, ExportData kept with each drawel) and its options (HtmlOptionsDialog,
// HtmlOptionsForm). It writes the pages of a generated document: one block a page, each drawel of the page placed at
// its position with its style (font, colours, borders, paddings, alignment) as a CSS class, its text or image inside.
// The hidden names that HtmlStyle calls stand for the members named beside them.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using Render = C1.C1PrintDocument.DocEngine.Render;
using Src = C1.C1PrintDocument.DocEngine.Src;

namespace C1.C1PrintDocument.Export
{
	/// <summary>
	/// Export provider for the HTML format.
	/// </summary>
	public class HtmlExportProvider : ExportProvider
	{
		public override IExporter NewExporter()
		{
			return new HtmlExporter();
		}

		public override FormatEnum Format
		{
			get { return FormatEnum.HTML; }
		}

		public override string FormatName
		{
			get { return C1.Util.Localization.Localizer.Localize("HTML"); }
		}

		public override string DefaultExtension
		{
			get { return "html"; }
		}

		public override bool CanExportOutline
		{
			get { return false; }
		}

		public override Type OptionsFormClass
		{
			get { return typeof(HtmlOptionsForm); }
		}
	}

	/// <summary>
	/// Exporter that writes the pages of a document (its C1DocEngine or C1PrintDocument) to an HTML file.
	/// </summary>
	public class HtmlExporter : Exporter
	{
		/// <summary>Where the links to the pages are placed.</summary>
		public enum LinksLocations
		{
			None,
			TopPage,
			TopFrame,
			LeftFrame,
			RightFrame,
			BottomFrame,
		}

		/// <summary>What the links lead through: nothing, the document's outline or the page numbers.</summary>
		public enum LinksMode
		{
			None,
			DocumentOutline,
			PageNumbers,
		}

		/// <summary>What the exporter keeps with a drawel it has written: its style, which its children inherit.</summary>
		internal class ExportData
		{
			public HtmlStyle Position;

			public ExportData(HtmlStyle position)
			{
				Position = position;
			}
		}

		private C1DocEngine document = null;
		private bool previewInBrowser = false;
		private LinksLocations linksLocation = LinksLocations.None;
		private LinksMode linksMode = LinksMode.None;
		private string imagesFolderName = null;
		private float scaling = 1f;
		private bool pagePerFile = false;
		private bool generatePageSeparators = true;
		private bool preserveExactHeight = false;

		// what the styles and the writer read while the document is written
		internal string _operationName = "";
		internal C1DocEngine _dest = null;
		internal HtmlStyle _pageAttrs = null;
		internal StyleCollection Styles = null;
		private string imagesFolder = null;

		/// <summary>The operation being done (told when an export fails): HtmlStyle's name for it.</summary>
		internal string eay { get { return _operationName; } set { _operationName = value; } }
		/// <summary>The document being written: HtmlStyle's name for it.</summary>
		internal C1DocEngine eaz { get { return _dest; } }
		/// <summary>The scaling of lengths and font sizes: HtmlStyle's name for it.</summary>
		internal float ebi { get { return scaling; } }
		/// <summary>The folder the images are written to: HtmlStyle's name for it.</summary>
		internal string eax { get { return imagesFolder; } }
		/// <summary>The images' folder as the page links to it: HtmlStyle's name for it.</summary>
		internal string dzz { get { return ImagesFolderName; } }

		public HtmlExporter()
		{
		}

		#region Options
		public bool PreviewInBrowser { get { return previewInBrowser; } set { previewInBrowser = value; } }
		public LinksLocations LinksLocation { get { return linksLocation; } set { linksLocation = value; } }
		public LinksMode Links { get { return linksMode; } set { linksMode = value; } }
		/// <summary>The folder beside the HTML file that holds its images (the file's name with "_files" when not set).</summary>
		public string ImagesFolderName
		{
			get
			{
				if (imagesFolderName != null && imagesFolderName.Length > 0)
					return imagesFolderName;
				return OutputFileName == null ? "images" : Path.GetFileNameWithoutExtension(OutputFileName) + "_files";
			}
			set { imagesFolderName = value; }
		}
		/// <summary>The factor that lengths and font sizes are multiplied by.</summary>
		public float Scaling { get { return scaling; } set { scaling = value; } }
		public bool PagePerFile { get { return pagePerFile; } set { pagePerFile = value; } }
		/// <summary>Whether a line separates the pages.</summary>
		public bool GeneratePageSeparators { get { return generatePageSeparators; } set { generatePageSeparators = value; } }
		/// <summary>Whether each drawel keeps its exact height (else a text may grow with its font).</summary>
		public bool PreserveExactHeight { get { return preserveExactHeight; } set { preserveExactHeight = value; } }
		#endregion

		public override IExportProvider ExportProvider
		{
			get { return ExportProviders.AvailableProviders[typeof(HtmlExportProvider)]; }
		}

		public override object Document
		{
			get { return document; }
			set
			{
				if (value is C1PrintDocument)
					document = ((C1PrintDocument)value).DocEngine;
				else
					document = value as C1DocEngine;
			}
		}

		protected override C1BaseExportDialog CreateOptionsDialog()
		{
			return new HtmlOptionsDialog(OptionsFormClassName);
		}

		protected override void CopyPropertiesToOptionsDialog(C1BaseExportDialog dialog)
		{
			base.CopyPropertiesToOptionsDialog(dialog);
			HtmlOptionsDialog d = (HtmlOptionsDialog)dialog;
			d.PreviewInBrowser = PreviewInBrowser;
			d.LinksLocation = LinksLocation;
			d.LinksMode = Links;
			d.ImagesFolderName = ImagesFolderName;
			d.Scaling = Scaling;
			d.PagePerFile = PagePerFile;
			d.GeneratePageSeparators = GeneratePageSeparators;
			d.PreserveExactHeight = PreserveExactHeight;
		}

		protected override void CopyPropertiesFromOptionsDialog(C1BaseExportDialog dialog)
		{
			base.CopyPropertiesFromOptionsDialog(dialog);
			HtmlOptionsDialog d = (HtmlOptionsDialog)dialog;
			PreviewInBrowser = d.PreviewInBrowser;
			LinksLocation = d.LinksLocation;
			Links = d.LinksMode;
			ImagesFolderName = d.ImagesFolderName;
			Scaling = d.Scaling;
			PagePerFile = d.PagePerFile;
			GeneratePageSeparators = d.GeneratePageSeparators;
			PreserveExactHeight = d.PreserveExactHeight;
		}

		/// <summary>
		/// Writes the document's pages (generated before) to OutputFileName, the images into ImagesFolderName beside it.
		/// </summary>
		public override void Export()
		{
			if (document == null || document.RenderTree == null)
				throw new InvalidOperationException("No document with generated pages to export.");
			if (OutputFileName == null || OutputFileName.Length == 0)
				throw new InvalidOperationException("No output file name.");

			_dest = document;
			imagesFolder = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(OutputFileName)), ImagesFolderName);
			Styles = new StyleCollection(this);
			ClearExportData(document.SourceTree);
			try
			{
				// the body's style first: every other style inherits from it
				_pageAttrs = Styles.GetElementStyle(document.SourceTree);
				document.SourceTree.InternalExportData = new ExportData(_pageAttrs);

				MarkupBuffer body = new MarkupBuffer();
				int pageNo = 0;
				foreach (Render.Page page in document.RenderTree.Pages)
				{
					_operationName = "WritePage " + pageNo;
					if (pageNo > 0 && generatePageSeparators)
					{
						body.Write2("<hr/>");
						body.WriteNewLine();
					}
					WritePage(body, page, pageNo++);
				}

				MarkupBuffer html = new MarkupBuffer();
				html.Write2("<html>");
				html.WriteNewLine();
				html.Write2("<head>");
				html.WriteNewLine();
				html.Write2("<meta http-equiv=\"Content-Type\" content=\"text/html; charset=utf-8\"/>");
				html.WriteNewLine();
				if (DocumentInfo != null && DocumentInfo.Title != null && DocumentInfo.Title.Length > 0)
				{
					html.Write2("<title>" + EncodeHtmlText(DocumentInfo.Title) + "</title>");
					html.WriteNewLine();
				}
				html.Write2("<style type=\"text/css\">");
				html.WriteNewLine();
				Styles.WriteStyles(html);
				html.Write2("</style>");
				html.WriteNewLine();
				html.Write2("</head>");
				html.WriteNewLine();
				html.Write2("<body" + Styles.BodyStyle.GetClassAttribute() + ">");
				html.WriteNewLine();
				html.Flush2();
				body.AppendTo(html);
				html.Write2("</body>");
				html.WriteNewLine();
				html.Write2("</html>");
				html.WriteNewLine();
				using (FileStream file = new FileStream(OutputFileName, FileMode.Create, FileAccess.Write))
					html.WriteTo(file);
				html.Close2();
				body.Close2();
			}
			finally
			{
				ClearExportData(document.SourceTree);
				_dest = null;
			}
			if (previewInBrowser)
				System.Diagnostics.Process.Start(OutputFileName);
		}

		private void WritePage(MarkupBuffer body, Render.Page page, int pageNo)
		{
			SizeF size = PageSize(page);
			body.Write2(string.Format(System.Globalization.CultureInfo.InvariantCulture,
				"<div id=\"page{0}\" style=\"position:relative;width:{1}pt;height:{2}pt;\">", pageNo + 1,
				Pt(size.Width), Pt(size.Height)));
			body.WriteNewLine();
			foreach (Render.Layer layer in page.Layers)
			{
				if (layer == null)
					continue;
				foreach (Render.Drawel drawel in layer.Drawels)
					WriteDrawel(body, drawel);
			}
			body.Write2("</div>");
			body.WriteNewLine();
		}

		/// <summary>
		/// The page's size in twips: its paper's; where the paper size cannot be read (no printer installed), the box
		/// of its drawels with the same margins right and below as left and above.
		/// </summary>
		private static SizeF PageSize(Render.Page page)
		{
			try
			{
				SizeF points = page.PageSizeInPoints;
				return new SizeF(points.Width * 20f, points.Height * 20f);
			}
			catch (System.Drawing.Printing.InvalidPrinterException)
			{
				RectangleF box = RectangleF.Empty;
				foreach (Render.Layer layer in page.Layers)
					if (layer != null)
						foreach (Render.Drawel d in layer.Drawels)
							box = box.IsEmpty ? d.RectAll : RectangleF.Union(box, d.RectAll);
				return new SizeF(box.Right + box.Left, box.Bottom + box.Top);
			}
		}

		private void WriteDrawel(MarkupBuffer body, Render.Drawel drawel)
		{
			if (drawel.Source == null)
				return;
			HtmlStyle style = StyleOf(drawel.Source);
			RectangleF r = drawel.RectAll;
			body.Write2(string.Format(System.Globalization.CultureInfo.InvariantCulture,
				"<div{0}style=\"position:absolute;left:{1}pt;top:{2}pt;width:{3}pt;{4}:{5}pt;\">",
				style.GetClassAttribute().Length > 0 ? style.GetClassAttribute() : " ",
				Pt(r.X), Pt(r.Y), Pt(r.Width), preserveExactHeight ? "height" : "min-height", Pt(r.Height)));
			if (drawel is Render.TextDrawel)
				body.Write2(EncodeHtmlText(((Render.TextDrawel)drawel).Text));
			else if (drawel.Source is Src.DrawelImage)
			{
				Src.DrawelImage image = (Src.DrawelImage)drawel.Source;
				string url = ebw(image.Id, image.Image, eax, dzz);
				if (url.Length > 0)
					body.Write2(string.Format(System.Globalization.CultureInfo.InvariantCulture,
						"<img src={0} style=\"width:{1}pt;height:{2}pt;\"/>", ebr(url),
						Pt(drawel.RectContent.Width), Pt(drawel.RectContent.Height)));
			}
			body.Write2("</div>");
			body.WriteNewLine();
		}

		/// <summary>The drawel's style, its parents' made first (a child's style inherits its parent's).</summary>
		private HtmlStyle StyleOf(Src.Drawel drawel)
		{
			ExportData data = drawel.InternalExportData as ExportData;
			if (data != null)
				return data.Position;
			Src.Drawel parent = drawel.Parent as Src.Drawel;
			if (parent != null)
				StyleOf(parent);
			HtmlStyle style = Styles.GetElementStyle(drawel);
			drawel.InternalExportData = new ExportData(style);
			return style;
		}

		private static void ClearExportData(Src.DrawelBase drawel)
		{
			if (drawel == null)
				return;
			if (drawel is Src.Drawel)
				((Src.Drawel)drawel).InternalExportData = null;
			foreach (object child in drawel.Children)
				ClearExportData(child as Src.DrawelBase);
		}

		/// <summary>A length in twips as points, scaled.</summary>
		private string Pt(float twips)
		{
			return Math.Round(twips / 20f * scaling, 2).ToString(System.Globalization.CultureInfo.InvariantCulture);
		}

		/// <summary>A text as HTML: the markup characters escaped, line breaks as br.</summary>
		internal static string EncodeHtmlText(string text)
		{
			if (text == null)
				return "";
			StringBuilder sb = new StringBuilder(text.Length);
			foreach (char c in text)
			{
				switch (c)
				{
					case '&': sb.Append("&amp;"); break;
					case '<': sb.Append("&lt;"); break;
					case '>': sb.Append("&gt;"); break;
					case '"': sb.Append("&quot;"); break;
					case '\r': break;
					case '\n': sb.Append("<br/>"); break;
					default: sb.Append(c); break;
				}
			}
			return sb.ToString();
		}

		/// <summary>
		/// Writes a drawel's image as a PNG file into the images' folder and gives its URL (the folder's name as the page
		/// links to it, and the file's); "" when there is no image.
		/// </summary>
		internal static string ebw(object id, Image image, string folder, string folderName)
		{
			if (image == null || folder == null)
				return "";
			Directory.CreateDirectory(folder);
			string file = "img" + id + ".png";
			image.Save(Path.Combine(folder, file), ImageFormat.Png);
			return folderName + "/" + file;
		}

		/// <summary>An attribute value in quotes.</summary>
		internal static string ebr(string value)
		{
			return "\"" + (value == null ? "" : value.Replace("\"", "&quot;")) + "\"";
		}
	}

	/// <summary>
	/// A length with its unit in the engine's units, as the HTML exporter's style reads a drawel's paddings (twips, the
	/// layout's own values) and border widths (the style's lengths).
	/// </summary>
	internal struct ExportLength
	{
		public float Length;
		public Src.LengthUnit.Units Units;

		public ExportLength(float length, Src.LengthUnit.Units units)
		{
			Length = length;
			Units = units;
		}

		public static implicit operator ExportLength(float twips)
		{
			return new ExportLength(twips, Src.LengthUnit.Units.twips);
		}

		public static implicit operator ExportLength(C1.C1PrintDocument.Util.LengthInUnits length)
		{
			return new ExportLength(C1.C1PrintDocument.Util.LengthUnit.Convert(length.Length, length.Units,
				C1.C1PrintDocument.Util.LengthUnit.Units.Tw), Src.LengthUnit.Units.twips);
		}
	}
}
