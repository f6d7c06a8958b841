// Written from its callers (TalleRen.RenderToStream/RenderToFile: HTML, HTMLPaged, HTMLDrillDown): the HTML
// export. No part declares it under C1.Win.TalleRen (108's and 109's HtmlTableFilter derive from another
// generation of it, over System.Web's HtmlTable, and stay out). Each section the report prints becomes a block
// as high as the section, its fields placed in it at their positions; the paged form breaks the printed page
// where the report breaks it; the drill-down form folds each group (its header is the fold's summary). The
// document is kept until the report ends, when the page count is known, and then written out.
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;

using C1.Win.TalleRen.Util;

namespace C1.Win.TalleRen
{
	/// <summary>
	/// Renders a report into an HTML document.
	/// </summary>
	public class HtmlFilter : ExportFilter
	{
		readonly Stream _stream;
		readonly string _fileName;
		readonly bool _pagedOutput;
		readonly bool _drillDown;
		readonly string _idPrefix;
		StringWriter _writer;
		TalleRen _report;
		int _fieldCount;
		int _openGroups;
		bool _inSummary;

		/// <summary>Writes to a stream; idPrefix starts the ids of the elements written.</summary>
		public HtmlFilter(Stream stream, bool paged, bool drillDown, string idPrefix, string fileName)
		{
			_stream = stream;
			_pagedOutput = paged;
			_drillDown = drillDown;
			_idPrefix = idPrefix == null ? string.Empty : idPrefix;
			_fileName = fileName;
		}

		/// <summary>Writes to a file.</summary>
		public HtmlFilter(string fileName, bool paged, bool drillDown)
		{
			_fileName = fileName;
			_pagedOutput = paged;
			_drillDown = drillDown;
			_idPrefix = string.Empty;
		}

		public override bool IsPaged()
		{
			return _pagedOutput;
		}

		public override bool UsesImages()
		{
			return false;
		}

		static string Pt(double twips)
		{
			return (twips / 20.0).ToString("0.##", CultureInfo.InvariantCulture) + "pt";
		}

		public override void StartReport(TalleRen report)
		{
			_started = true;
			_report = report;
			_writer = new StringWriter(CultureInfo.InvariantCulture);
			string title = report.ReportInfo != null && report.ReportInfo.Title != null ? report.ReportInfo.Title : report.ReportName;
			_writer.WriteLine("<!DOCTYPE html>");
			_writer.WriteLine("<html><head><meta charset=\"utf-8\"><title>{0}</title></head>", WebUtility.HtmlEncode(title == null ? string.Empty : title));
			_writer.WriteLine("<body style=\"margin:0\">");
			_writer.WriteLine("<div class=\"page\" style=\"position:relative;width:{0}\">", Pt(report.Layout.PageSize.Width));
		}

		public override void StartSection(Section section, double x, double y)
		{
			if (_writer == null)
				return;
			int type = (int)section.Type;
			bool groupHeader = type >= (int)SectionTypeEnum.GroupHeader1 && type % 2 == 1;
			if (_drillDown && groupHeader)
			{
				_writer.WriteLine("<details open>");
				_writer.Write("<summary>");
				_openGroups++;
				_inSummary = true;
			}
			_writer.WriteLine("<div class=\"{0}\" style=\"position:relative;height:{1};{2}\">",
				WebUtility.HtmlEncode(section.Name == null ? "section" : section.Name), Pt(y - x),
				_inSummary ? "display:inline-block;width:90%;vertical-align:top" : string.Empty);
			_sectionTop = x;
		}

		double _sectionTop;

		public override void RenderField(Field field, Rectangle rc, string text, Image img)
		{
			if (_writer == null || text == null)
				return;
			StringBuilder style = new StringBuilder();
			style.AppendFormat(CultureInfo.InvariantCulture, "position:absolute;left:{0};top:{1};width:{2};height:{3};overflow:hidden;",
				Pt(rc.X), Pt(rc.Y - _sectionTop), Pt(rc.Width), Pt(rc.Height));
			FontHolder fh = field.Font;
			if (fh != null && fh.Font != null)
			{
				Font f = fh.Font;
				style.AppendFormat(CultureInfo.InvariantCulture, "font-family:'{0}';font-size:{1}pt;", f.Name, f.SizeInPoints);
				if (f.Bold) style.Append("font-weight:bold;");
				if (f.Italic) style.Append("font-style:italic;");
				if (f.Underline) style.Append("text-decoration:underline;");
			}
			if (field.ForeColor != Color.Black)
				style.Append("color:").Append(ColorTranslator.ToHtml(field.ForeColor)).Append(';');
			if (field.BackColor != Color.Transparent)
				style.Append("background-color:").Append(ColorTranslator.ToHtml(field.BackColor)).Append(';');
			if (field.BorderStyle != BorderStyleEnum.Transparent)
				style.Append("border:1px solid ").Append(ColorTranslator.ToHtml(field.BorderColor)).Append(";box-sizing:border-box;");
			switch (field.Align)
			{
				case FieldAlignEnum.CenterTop:
				case FieldAlignEnum.CenterMiddle:
				case FieldAlignEnum.CenterBottom:
					style.Append("text-align:center;");
					break;
				case FieldAlignEnum.RightTop:
				case FieldAlignEnum.RightMiddle:
				case FieldAlignEnum.RightBottom:
					style.Append("text-align:right;");
					break;
				case FieldAlignEnum.JustTop:
				case FieldAlignEnum.JustMiddle:
				case FieldAlignEnum.JustBottom:
					style.Append("text-align:justify;");
					break;
			}
			if (!field.WordWrap)
				style.Append("white-space:nowrap;");
			string html = WebUtility.HtmlEncode(field.RTF ? RtfUtil.RtfToPlainText(text) : text).Replace("\r\n", "<br>").Replace("\n", "<br>");
			_writer.WriteLine("<div id=\"{0}f{1}\" style=\"{2}\">{3}</div>", _idPrefix, ++_fieldCount, style, html);
		}

		public override void EndSection(Section section)
		{
			if (_writer == null)
				return;
			_writer.WriteLine("</div>");
			int type = (int)section.Type;
			if (_inSummary)
			{
				_writer.WriteLine("</summary>");
				_inSummary = false;
			}
			else if (_drillDown && _openGroups > 0 && type >= (int)SectionTypeEnum.GroupFooter1 && type % 2 == 0)
			{
				_writer.WriteLine("</details>");
				_openGroups--;
			}
		}

		public override void NewPage()
		{
			if (_writer != null && _pagedOutput)
				_writer.WriteLine("<div style=\"page-break-after:always\"></div>");
		}

		public override void EndReport()
		{
			if (_writer == null)
				return;
			for (; _openGroups > 0; _openGroups--)
				_writer.WriteLine("</details>");
			_writer.WriteLine("</div></body></html>");
			string html = _writer.ToString();
			_writer = null;
			foreach (System.Collections.DictionaryEntry e in _report.Layout.OverlayReplacements)
				html = html.Replace((string)e.Key, e.Value == null ? string.Empty : e.Value.ToString());
			byte[] data = new UTF8Encoding(false).GetBytes(html);
			if (_stream != null)
			{
				_stream.Write(data, 0, data.Length);
				_stream.Flush();
			}
			else
			{
				File.WriteAllBytes(_fileName, data);
			}
		}

		public override void Dispose()
		{
			EndReport();
			base.Dispose();
		}
	}
}
