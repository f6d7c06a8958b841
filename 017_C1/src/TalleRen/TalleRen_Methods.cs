using System;
using System.IO;
using System.Xml;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using C1.TalleRen;
using C1.FenleVel;

// Include expression and statement editors
using C1.TalleRen.Design;
using System.Collections;
using System.Security.Permissions;
using System.Globalization;

namespace C1.TalleRen
{
	// public methods
	public partial class TalleRen
	{
		//-------------------------------------------------------------------
		// load/save
		/// <summary>
		/// Loads the report definition from an XML file.
		/// </summary>
		/// <param name="fileName">The name of the file to load, retrieved from.</param>
		/// <param name="reportName">The name of the report to load the definition for.
		/// <para>The <see cref="GetReportInfo"/> (<see cref="GetReportList"/> in previous versions) 
		/// method can be used to obtain a list of available report names in a 
		/// given file.</para> 
		/// </param>
		public void Load(string fileName, string reportName)
		{
			// can't load while rendering
			if (_isRendering) throw new Exception(TalleRenStrings.Busy);

			// read report file
			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
			doc.PreserveWhitespace = true;
			doc.Load(fileName);

			// search saved report definitions for this one
			Load(doc, reportName);
		}
		/// <summary>
		/// Loads the report definition from an <see cref="XmlDocument"/>. 
		/// </summary>
		/// <param name="doc">An <see cref="XmlDocument"/> to load from.</param>
		/// <param name="reportName">The name of the report to load the definition for.
		/// <para>The <see cref="GetReportInfo"/> method can be used to obtain a list
		/// of available report names in a given file.</para> 
		/// </param>
		public void Load(XmlDocument doc, string reportName)
		{
			if (_isRendering) throw new Exception(TalleRenStrings.Busy);

			// find base path for images (if found)
			string basePath = doc.BaseURI;
			if (basePath.StartsWith("file:///"))
				basePath = basePath.Substring(8);

			// get list of report names
			string[] names = GetReportInfo(doc);

			// check for null
			if (names == null || names.Length == 0)
			{
				string message = String.Format(TalleRenStrings.NoReportDefinitions, basePath);
				throw new ArgumentException(message);
			}

			// use the report name as stored in the document
			foreach (string name in names)
			{
				if (String.Compare(name, reportName, true, CultureInfo.CurrentCulture) == 0)
				{
					this.ReportName = name;
					break;
				}
			}

			// look for requested report
			XmlNode found = null;
			XmlNodeList nlist = doc.SelectNodes("Reports/Report/Name");
			foreach (XmlNode nd in nlist)
			{
				if (String.Compare(nd.InnerText, reportName, true, CultureInfo.InvariantCulture) == 0)
				{	
					found = nd.ParentNode;
					break;
				}
			}
			if (found == null)
			{
				string message = String.Format(TalleRenStrings.ReportNotFound, reportName, basePath);
				throw new ArgumentException(message);
			}

			// set path for relative image names
			if (basePath.Length > 0)
				C1.TalleRen.Util.PictureHolder.SetDefaultPath(basePath);

			// load requested report
			this.Load(found);
		}
		//-------------------------------------------------------------------
		/// <summary>
		/// Saves the report definition to an XML file.
		/// </summary>
		/// <param name="fileName">Name of the file that will be created to hold the report definition (*.xml).</param>
		public void Save(string fileName)
		{
			Save(fileName, false);
		}
		/// <summary>
		/// Saves the report definition to an XML file.
		/// </summary>
		/// <param name="fileName">Name of the file that will be created to hold the report definition (*.xml).</param>
		/// <param name="embedAll">Specifies whether to embed images as ascii or keep as references.</param>
		public void Save(string fileName, bool embedAll)
		{
			Save(fileName, embedAll, embedAll);
		}
		/// <summary>
		/// Saves the report definition to an XML file.
		/// </summary>
		/// <param name="fileName">Name of the file that will be created to hold the report definition (*.xml).</param>
		/// <param name="embedPics">Specifies whether to embed images as ascii or keep as references.</param>
		/// <param name="embedSubs">Specifies whether to embed subreports as ascii or keep as references.</param>
		public void Save(string fileName, bool embedPics, bool embedSubs)
		{
			XmlTextWriter writer = null;
			try
			{
				writer = new XmlTextWriter(fileName, GetEncoding());
				writer.Formatting = Formatting.Indented;
				writer.Indentation = 2;
				writer.WriteStartDocument();
				writer.WriteStartElement("Reports");
				Save(writer, embedPics, embedSubs);
				writer.WriteEndElement();
			}
			finally
			{
				if (writer != null) writer.Close();
			}
		}
		/// <summary>
		/// Saves the report definition to an <see cref="XmlTextWriter"/>.
		/// </summary>
		/// <param name="writer">The <see cref="XmlTextWriter"/> to use.</param>
		public void Save(XmlTextWriter writer)
		{
			Save(writer, false, false);
		}
		/// <summary>
		/// Saves the report definition to an <see cref="XmlTextWriter"/>.
		/// </summary>
		/// <param name="embed">Specifies whether to embed pictures and subreports as ascii or keep as references.</param>
		/// <param name="writer">The <see cref="XmlTextWriter"/> to use.</param>
		public void Save(XmlTextWriter writer, bool embed)
		{
			Save(writer, embed, embed);
		}
		/// <summary>
		/// Saves the report definition to an <see cref="XmlTextWriter"/>.
		/// </summary>
		/// <param name="embedPics">Specifies whether to embed pictures as ascii or keep as references.</param>
		/// <param name="embedSubs">Specifies whether to embed subreports as ascii or keep as references.</param>
		/// <param name="writer">The <see cref="XmlTextWriter"/> to use.</param>
		public void Save(XmlTextWriter writer, bool embedPics, bool embedSubs)
		{
			// get report name
			string name = this.ReportName;
			if (name == null || name.Length == 0) name = "Unnamed Report";

			// get version
			string version = this.GetType().Assembly.GetName().Version.ToString();

			// write report element
			writer.WriteComment("Report *** " + name + " ***");
			writer.WriteStartElement("Report");
			writer.WriteAttributeString("version", version);

			// report properties
			Util.TblPersister.Save(this, xszReportProps, writer, embedPics, embedSubs);

			// groups
			writer.WriteStartElement("Groups");
			foreach (Group group in this.Groups)
			{
				writer.WriteStartElement("Group");
				Util.TblPersister.Save(group, xszGroupProps, writer, embedPics, embedSubs);
				writer.WriteEndElement();
			}
			writer.WriteEndElement();

			// sections
			writer.WriteStartElement("Sections");
			foreach (Section section in this.Sections)
			{
				writer.WriteStartElement("Section");
				Util.TblPersister.Save(section, xszSectionProps, writer, embedPics, embedSubs);
				writer.WriteEndElement();
			}
			writer.WriteEndElement();

			// fields
			writer.WriteStartElement("Fields");
			foreach (Field field in this.Fields)
			{				
				writer.WriteStartElement("Field");
				Util.TblPersister.Save(field, xszFieldProps, writer, embedPics, embedSubs);	
				if ( field.GetType() != typeof(Field) ) // if the field is a CustomField
				{
					writer.WriteStartElement("CustomField");
					Type type = field.GetType();
					writer.WriteAttributeString("asm", type.Assembly.GetName().Name);
					writer.WriteAttributeString("class", type.FullName);
					Util.TblPersister.Save(field, writer, embedPics, embedSubs);
					field.Save(writer);
					writer.WriteEndElement();
				}
				writer.WriteEndElement();
			}
			writer.WriteEndElement();

			// end report element
			writer.WriteEndElement();
		}
		//-------------------------------------------------------------------
		/// <summary>
		/// Resets the component to its initial state.
		/// </summary>
		public void Clear()
		{
			// clear report data
			_name = null;
			_groups = new ArrayList();
			_sections = new ArrayList();
			_fields = new ArrayList();
			_dataSource = new DataSource(this);
			_maxPages = 0;
			_recordsPerPage = 0;
			_onOpen = null;
			_onClose = null;
			_onNoData = null;
			_onPage = null;
			_onError = null;
			_outlineRootLevel = 0;
			_labelOffset = 0;
			_font = new FontHolder(this);
			_gsMode = GrowShrinkModeEnum.TalleRen;
			_layout.Clear();
			_reportInfo.Clear();

			// reset rendering state
			_sortedFields = null;
			_cancel = false;
			_cancelSR = false;
			_isRendering = false;
			_isDirty = false;

			// add default sections
			Normalize();
		}
		//-------------------------------------------------------------------
		/// <summary>
		/// Evaluates a value-returning script in the current context.
		/// </summary>
		/// <param name="expression">Script expression to evaluate.</param>
		/// <returns>Returns a <see cref="System.Object"/> that contains the result of the evaluation.</returns>
		public object Evaluate(string expression)
		{
			return _script.Evaluate(expression);
		}
		/// <summary>
		/// Executes a statement in the current context.
		/// </summary>
		/// <param name="statement">Report statement to execute.</param>
		public void Execute(string statement)
		{
			_script.Execute(statement);
		}
		/// <summary>
		/// Checks an expression for syntax errors.
		/// </summary>
		/// <param name="expression">Script expression to parse.</param>
		/// <returns>If the expression is well formed, it returns null. If there is any syntax error, the method returns an Exception describing that error.</returns>
		public Exception ParseExpression(string expression)
		{
			try {
				_script.ParseExpression(expression);
			} catch(Exception ex) {
				return ex;
			}
			return null;
		}
		/// <summary>
		/// Checks a statement for syntax errors.
		/// </summary>
		/// <param name="statement">Report statement to execute.</param>
		/// <returns>If the statement is well formed, it returns null. If there is any syntax error, the method returns an Exception describing that error.</returns>
		public Exception ParseStatement(string statement)
		{
			try {
				_script.ParseStatement(statement);
			} catch(Exception ex) {
				return ex;
			}
			return null;
		}
		//-------------------------------------------------------------------
		/// <summary>
		/// Renders the report continuously.
		/// </summary>
		/// <seealso cref="RenderToStream(System.IO.Stream, FileFormatEnum, string, string)"/>
		/// <seealso cref="RenderToFile(string, FileFormatEnum)"/>
		public void Render()
		{
			RenderReport();
		}
		//-------------------------------------------------------------------
		/// <summary>
		/// Renders the report continuously and the page allocations into a <see cref="System.IO.Stream"/>.
		/// </summary>
		/// <param name="stream">Place to store the output.</param>
		/// <param name="fmt">Type of <see cref="C1.TalleRen.FileFormatEnum"/>.</param>
		/// <seealso cref="Render"/>
		/// <seealso cref="RenderToFile(string, FileFormatEnum)"/>
        /// <seealso cref="RenderToStream(System.IO.Stream, FileFormatEnum, string, string)"/>
		public void RenderToStream(Stream stream, FileFormatEnum fmt)
		{
            RenderToStream(stream, fmt, null, null);
		}
        //-------------------------------------------------------------------
        /// <summary>
        /// Renders the report continuously and the page allocations into a <see cref="System.IO.Stream"/>.
        /// </summary>
        /// <param name="stream">Place to store the output.</param>
        /// <param name="fmt">Type of <see cref="C1.TalleRen.FileFormatEnum"/>.</param>
        /// <param name="idPrefix">The value to be added as a prefix to the link tags names.
        /// List of forbidden symbols to be used in the prefix string (it is necessary only for HTML filters): //,\,.,",',%,&amp;,#
        /// Forbidden to use it only at the beginning of the prefix.</param>
        /// <param name="fileName">The name of the source file to be created (necessary for HTML filters).</param>
        /// <seealso cref="Render"/>
        /// <seealso cref="RenderToFile(string, FileFormatEnum)"/>
        /// <seealso cref="RenderToStream(System.IO.Stream, FileFormatEnum)"/>
        public void RenderToStream(Stream stream, FileFormatEnum fmt, string idPrefix, string fileName)
        {
            if (Directory.Exists(fileName))
                fileName = Path.Combine(fileName, "temp.xml");
            ExportFilter filter = null;

            switch (fmt)
            {
                case FileFormatEnum.HTMLDrillDown:
                    filter = new HtmlFilter(stream, false, true, idPrefix, fileName);
                    break;
                case FileFormatEnum.HTMLPaged:
                    filter = new HtmlFilter(stream, true, false, idPrefix, fileName);
                    break;
                case FileFormatEnum.HTML:
                    filter = new HtmlFilter(stream, false, false, idPrefix, fileName);
                    break;
                case FileFormatEnum.PDFEmbedFonts:
                    filter = new PdfFilter(stream, true, false);
                    break;
                case FileFormatEnum.PDF:
                    filter = new PdfFilter(stream, false, false);
                    break;
                case FileFormatEnum.PDFProtected:
                    filter = new PdfFilter(stream, true, true);
                    break;
                case FileFormatEnum.RTF:
                    filter = new RtfFilter(stream);
                    break;
                case FileFormatEnum.RTFLabels:
                    filter = new RtfLabelFilter(stream);
                    break;
                case FileFormatEnum.Text:
                    filter = new TextFilter(stream);
                    break;
                case FileFormatEnum.TextSinglePage:
                    filter = new TextFilter(stream);
                    ((TextFilter)filter).Paged = false;
                    break;
                case FileFormatEnum.TIFF:
                    filter = new TiffFilter(stream);
                    break;
                case FileFormatEnum.Excel:
                    filter = new XlsFilter(stream);
                    break;
                case FileFormatEnum.OpenXml:
                    filter = new XlsFilter(stream);
                    ((XlsFilter)filter).OpenXml = true;
                    break;

                // not supported
                default:
                    {
                        string msg = string.Format(C1.FenleVel.TalleRenStrings.CannotRenderIntoStreams, fmt);
                        throw new NotSupportedException(msg);
                    }
            }

            // do it.
            if (filter != null)
                RenderReport(filter, true);
        }
		//-------------------------------------------------------------------
		/// <summary>
		/// Renders the report continuously and the page allocations into a file in a specified file format.
		/// </summary>
		/// <param name="fileName">File to store the output.</param>
		/// <param name="fmt">Type of <see cref="C1.TalleRen.FileFormatEnum"/>.</param>
        /// <seealso cref="Render"/>
        /// <seealso cref="RenderToStream(System.IO.Stream, FileFormatEnum)"/>
        /// <seealso cref="RenderToStream(System.IO.Stream, FileFormatEnum, string, string)"/>
		public void RenderToFile(string fileName, FileFormatEnum fmt)
		{
			// create appropriate filter based on format and output file
			ExportFilter filter = null;
			switch (fmt)
			{
				case FileFormatEnum.HTMLDrillDown:
					filter = new HtmlFilter(fileName, false, true);
					break;
				case FileFormatEnum.HTMLPaged:
					filter = new HtmlFilter(fileName, true, false);
					break;
				case FileFormatEnum.HTML:
					filter = new HtmlFilter(fileName, false, false);
					break;
				case FileFormatEnum.PDFEmbedFonts:
					filter = new PdfFilter(fileName, true, false);
					break;
				case FileFormatEnum.PDF:
					filter = new PdfFilter(fileName, false, false);
					break;
				case FileFormatEnum.PDFProtected:
					filter = new PdfFilter(fileName, true, true);
					break;
				case FileFormatEnum.PDFPrintUtil:
					filter = new PdfFilter(fileName, false, false);
					break;
				case FileFormatEnum.RTF:
					filter = new RtfFilter(fileName);
					break;
				case FileFormatEnum.RTFLabels:
					filter = new RtfLabelFilter(fileName);
					break;
				case FileFormatEnum.Text:
					filter = new TextFilter(fileName);
					break;
				case FileFormatEnum.TextSinglePage:
					filter = new TextFilter(fileName);
					((TextFilter)filter).Paged = false;
					break;
				case FileFormatEnum.Metafile:
					filter = new MetafileFilter(fileName);
					break;
				case FileFormatEnum.Excel:
					filter = new XlsFilter(fileName);
					break;
				case FileFormatEnum.OpenXml:
					filter = new XlsFilter(fileName);
					((XlsFilter)filter).OpenXml = true;
					break;
				case FileFormatEnum.TIFF:
					filter = new TiffFilter(fileName);
					break;
			}

			// do it
			if (filter != null)
				RenderReport(filter, true);
		}
		//-------------------------------------------------------------------
		/// <summary>
		/// Renders the report continuously and the page allocations into a filter.
		/// The user can then export to any format using the <see cref="ExportFilter"/>'s members.
		/// </summary>
		/// <param name="filter">The export filter to use.</param>
		public void RenderToFilter(ExportFilter filter)
		{
			// exporters are one-time use only
			if (filter._disposed)
				throw new System.ApplicationException(C1.FenleVel.TalleRenStrings.FilterDisposed);

			// do it
			RenderReport(filter, false);
		}
		//-------------------------------------------------------------------
		/// <summary>
		/// Copies all the report definition from a source TalleRen.
		/// </summary>
		/// <param name="sourceReport">Report to copy definition from</param>
		public void CopyFrom(TalleRen sourceReport)
		{
			// clear this report
			this.Clear();

			// report properties
			Util.TblPersister.Copy(this, sourceReport, xszReportProps);

			// groups
			_groups = new ArrayList();
			foreach (Group sourceGroup in sourceReport.Groups)
			{
				Group newGroup = new Group(this);										
				Util.TblPersister.Copy(newGroup, sourceGroup, xszGroupProps);
				_groups.Add(newGroup);
			}

			// sections
			_sections = new ArrayList();
			foreach (Section sourceSection in sourceReport.Sections)
			{
				Section newSection = new Section(this);
				Util.TblPersister.Copy(newSection, sourceSection, xszSectionProps);
				_sections.Add(newSection);
			}

			// fields
			_fields = new ArrayList();
			foreach (Field sourceField in sourceReport.Fields)
			{				
				Field newField = (Field)sourceField.Clone();
				newField._ownerReport = this;
				_fields.Add(newField);
			}
			// copy data && link data
			this.DataSource.DataObject = sourceReport.DataSource.DataObject;
			this.DataSource.Recordset = sourceReport.DataSource.Recordset;

			// normalize everything
			Normalize();
			IsDirty = true;	// clear Cache
		}
		//-------------------------------------------------------------------
		// ** public script object API
		/// <summary>
		/// Exposes an object to be used by the scripting engine
		/// </summary>  
		public void AddScriptObject(string name, object value)
		{
			_script.AddScriptObject(name, value);
		}
		/// <summary>
		/// Exposes an object to be used by the scripting engine and add it to subreports
		/// </summary>
		public void AddScriptObject(string name, object value, bool addToSubreports)
		{
			_script.AddScriptObject(name, value);
			if (addToSubreports)
			{
				foreach (Field field in this.Fields)
				{
					if (field.Subreport != null)
						field.Subreport.AddScriptObject(name, value, true);
				}
			}
		}

		//-------------------------------------------------------------------
		// generation progress property
		/// <summary>
		/// Gets the current document generation progress (percent value between 0.00 and 1.00).
		/// </summary>
		[Browsable(false)]
		public double GeneratingComplete
		{
			get
			{
				// not rendering
				if (!IsBusy)
					return 1.00;

				switch (_progressStage)
				{
					// nothing in progress
					default:
						return 1.00;

					// we're rendering the doc - this goes from 0 to 70%
					case ProgressStageEnum.RenderDoc:
						if (_progressMax < 0) return Utils.GetVirtualProgress(_progressCur) * c_RenderDocStagePercent;
						return (_progressMax == 0 ? 0 : (double)_progressCur / _progressMax) * c_RenderDocStagePercent;

					// applying formatting base on overlays - this goes from 70% to 100%
					case ProgressStageEnum.RenderOverlays:
						return (_progressMax == 0 ? 0 : (double)_progressCur / _progressMax) * c_RenderOverlaysStagePercent + c_RenderDocStagePercent;
				}
			}
		}
		const double c_RenderDocStagePercent = 0.70;
		const double c_RenderOverlaysStagePercent = 0.30;
	}
}
