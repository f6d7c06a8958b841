/*
 * Converts an RDL report definition into this library's document model. It puts data sources and
 * data sets into the data schema, embedded images into the dictionary, and page size and margins
 * into the default page layout. Page header and footer rules become first-page and last-page
 * layouts, report parameters become tags, and body report items become render objects.
 * InternalXmlImport checks the root element and its namespace, then calls the loaders in a fixed
 * order. Data sources load before data sets, because each query resolves its data source by name
 * through _dataSources. Geometry and grow/shrink flags read from the XML go into _objects, which
 * LoadBody and LoadTablixBody read back after item sizes have been rewritten. Bad or unsupported
 * input is mostly reported through AddWarning, and the importer carries on; the fatal warnings for
 * a missing root or an unsupported namespace stop the import.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.IO;
using System.Xml;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Globalization;
using System.ComponentModel;
using System.Reflection;
using C1.FenleVel;
using C1.FenleVel.DataBinding;

namespace C1.FenleVel.Import
{
	internal class RdlImporter : XmlImporterBase
	{
		#region Constants
		/// <summary>
		/// Height given to a PageHeader or PageFooter area that has no Height element.
		/// </summary>
		static readonly LengthAbs s_DefaultPageSectionHeight		= new LengthAbs(10, UnitTypeEnum.Mm);
		/// <summary>
		/// One shared instance returned by GetRenderObjectProps for any object that was never
		/// registered: all four lengths Auto, and CanGrow and CanShrink false. Callers only read
		/// it; writing to it would change the answer for every unregistered object.
		/// </summary>
		static readonly RenderObjectProps s_DefRenderObjectProps	= new RenderObjectProps();
		/// <summary>
		/// Two-operand functions that BuildSize uses to combine a fixed length with Auto.
		/// </summary>
		static readonly LengthExp.OpFunction s_Max					= new LengthExp.OpFunction(LengthExp.Max, 2);
		static readonly LengthExp.OpFunction s_Min					= new LengthExp.OpFunction(LengthExp.Min, 2);
		/// <summary>
		/// Shadow colour used when a style gives a ShadowOffset but no ShadowColor.
		/// </summary>
		static readonly Color s_DefShadowColor						= Color.FromArgb(0, 0, 127);
		static readonly LengthAbs s_DefColumnWidth					= new LengthAbs(25, UnitTypeEnum.Mm);
		static readonly LengthAbs s_DefRowHeight					= new LengthAbs(15, UnitTypeEnum.Mm);

		/// <summary>
		/// Integer style-property ids that LoadImage passes straight to SetStyleProp.
		/// </summary>
		const int c_SP_ImageAlignHorz								= 12;
		const int c_SP_ImageAlignVert								= 13;
		const int c_SP_ImageTileHorz								= 17;
		const int c_SP_ImageTileVert								= 18;
		#endregion

		#region Subclasses
		/// <summary>
		/// Orders items by their Y before LoadBody chains them. Items whose Y is not an absolute
		/// length compare equal to each other and sort before every absolute one. Two absolute
		/// values are converted to inches, so mixed units compare correctly: 30mm (about 1.18in)
		/// sorts after 1in. List.Sort is not stable, so the relative order of equal items is not
		/// preserved.
		/// </summary>
		private class SortComparer : IComparer<RenderObject>
		{
			/// <summary>
			/// Stateless, so one shared instance serves every sort.
			/// </summary>
			public static readonly SortComparer s_Instance = new SortComparer();
			int IComparer<RenderObject>.Compare(RenderObject x, RenderObject y)
			{
				if (!x.Y.IsAbs && !y.Y.IsAbs)
					return 0;
				if (!x.Y.IsAbs)
					return -1;
				if (!y.Y.IsAbs)
					return 1;
				// Each value is converted through its own object's Document; 2.54cm and 1in give a
				// difference of 0 and compare equal.
				double dx = x.Document.ConvertUnit(x.Y, UnitTypeEnum.Inch);
				double dy = y.Document.ConvertUnit(y.Y, UnitTypeEnum.Inch);
				return Math.Sign(dx - dy);
			}
		}

		/// <summary>
		/// Keeps the position, size and grow/shrink flags as they were read from the XML. This copy
		/// stays the same even when the object's own X, Y, Width or Height are later replaced by
		/// Auto, BuildSize expressions or PrevBottom offsets.
		/// </summary>
		private class RenderObjectProps
		{
			public bool CanGrow;
			public bool CanShrink;
			public LengthBase X			= LengthBase.Auto;
			public LengthBase Y			= LengthBase.Auto;
			public LengthBase Width		= LengthBase.Auto;
			public LengthBase Height	= LengthBase.Auto;
		}

		/// <summary>
		/// Raw Color, Style and Width strings of one RDL border element; CreateBorder interprets
		/// them. A null field means the element did not give that value.
		/// </summary>
		private class Border
		{
			public string Color;
			public string Style;
			public string Width;
		}
		#endregion

		#region Fields
		/// <summary>
		/// Maps RDL data source names to the created sources so that LoadQuery can resolve
		/// DataSourceName. The key comparison is case-sensitive. A second source with the same name
		/// makes Dictionary.Add throw, after that source has already been added to the schema.
		/// </summary>
		private Dictionary<string, C1.FenleVel.DataBinding.DataSource> _dataSources = new Dictionary<string,C1.FenleVel.DataBinding.DataSource>();
		/// <summary>
		/// Side table filled by both SetRenderObjectProps overloads and read through
		/// GetRenderObjectProps.
		/// </summary>
		private Dictionary<RenderObject, RenderObjectProps> _objects = new Dictionary<RenderObject,RenderObjectProps>();
		#endregion

		#region Methods
		#region Common Methods
		/// <summary>
		/// Returns the recorded props for ro, or the shared default instance for null or
		/// unregistered objects; the result must be treated as read-only.
		/// </summary>
		private RenderObjectProps GetRenderObjectProps(RenderObject ro)
		{
			if (ro == null)
				return s_DefRenderObjectProps;
			RenderObjectProps props;
			if (_objects.TryGetValue(ro, out props))
				return props;
			return s_DefRenderObjectProps;
		}

		/// <summary>
		/// Creates the entry on first use. This overload touches only the flags and the other one
		/// only the lengths, so the two can be called in either order without losing data.
		/// </summary>
		private void SetRenderObjectProps(RenderObject ro, bool canGrow, bool canShrink)
		{
			RenderObjectProps props;
			if (!_objects.TryGetValue(ro, out props))
			{
				props = new RenderObjectProps();
				_objects[ro] = props;
			}
			props.CanGrow = canGrow;
			props.CanShrink = canShrink;
		}

		/// <summary>
		/// Records the geometry as read. Lines pass the values from before CorrectSizes runs, so a
		/// negative Width or Height is stored as given.
		/// </summary>
		private void SetRenderObjectProps(RenderObject ro, LengthBase x, LengthBase y, LengthBase width, LengthBase height)
		{
			RenderObjectProps props;
			if (!_objects.TryGetValue(ro, out props))
			{
				props = new RenderObjectProps();
				_objects[ro] = props;
			}
			props.X = x;
			props.Y = y;
			props.Width = width;
			props.Height = height;
		}

		/// <summary>
		/// Turns a fixed size into a length that follows the RDL grow and shrink flags. Both flags
		/// give plain Auto. Grow only combines the size with Auto through s_Max, and shrink only
		/// does so through s_Min. Neither flag keeps the size fixed. Example: a 0.25in text box
		/// with CanGrow true and CanShrink false gets LengthExp(0.25in, Auto, Max).
		/// </summary>
		private LengthBase BuildSize(LengthBase size, bool canGrow, bool canShrink)
		{
			if (canGrow && canShrink)
				return LengthBase.Auto;
			if (canGrow)
				return new LengthExp(size, LengthBase.Auto, s_Max);
			if (canShrink)
				return new LengthExp(size, LengthBase.Auto, s_Min);
			return size;
		}

		/// <summary>
		/// Drops the data source name map together with the base importer state.
		/// </summary>
		protected override void Clear()
		{
			base.Clear();
			_dataSources = null;
		}

		/// <summary>
		/// The prefix returned here is the one InternalXmlImport binds to the root element's xmlns
		/// value.
		/// </summary>
		protected override string GetDefaultNamespace()
		{
			return "a";
		}

		/// <summary>
		/// Entry point of the import. It searches only the document's direct children for the
		/// Report element.
		/// </summary>
		protected override void InternalXmlImport()
		{
			XmlNode nodeReport = null;
			foreach(XmlNode node in m_xmlDocument.ChildNodes)
			{
				if (node.Name == "Report")
				{
					nodeReport = node;
					break;
				}
			}

			if (nodeReport == null)
			{
				AddWarning(WarningLevel.Fatal, Strings.RdlImporter.RootNodeNotExists);
				return;
			}

			// Only one report-definition namespace is accepted, compared after lowercasing. A
			// missing xmlns or any other value raises a fatal warning, and nothing is imported.
			XmlAttribute attr = nodeReport.Attributes["xmlns"];
			if (attr == null || attr.Value.ToLower() != "http://schemas.microsoft.com/sqlserver/reporting/2008/01/reportdefinition")
			{
				AddWarning(WarningLevel.Fatal, Strings.RdlImporter.UnsupportedRdlVersion, attr == null ? null : attr.Value);
				return;
			}

			// Binds prefix "a" to the report's own namespace, so later element lookups resolve in
			// it.
			m_xmlNamespaceManager.AddNamespace("a", attr.Value);

			// These compatibility options are set before any item is created, so every object is
			// built under RDL positioning and border rules.
			Document.CompatibilityOptions.TopLevelPositionRelativeToPageMargins = true;
			Document.CompatibilityOptions.BordersMode = BordersModeEnum.Rdl;

			Document.DocumentInfo.Comment	= GetString(nodeReport, "Description", null);
			Document.DocumentInfo.Author	= GetString(nodeReport, "Author", null);

			// Order matters: data sets need the named data sources, and Tablix items in the body
			// look up data sets by name in the schema.
			LoadDataSources(nodeReport, "DataSources");
			LoadDataSets(nodeReport, "DataSets");
			LoadEmbeddedImages(nodeReport);
			LoadPage(nodeReport, "Page");
			LoadReportParameters(nodeReport, "ReportParameters");
			LoadBody(nodeReport, "Body");
		}
		#endregion

		#region Load Datasource / Dataset / Field
		/// <summary>
		/// Builds a source either from inline ConnectionProperties or from a DataSourceReference to
		/// a shared .rds file next to the report. A missing name, missing connection node, missing
		/// or unreadable file, or a file without ConnectionProperties each raises a warning and
		/// skips the source. Queries that name a skipped source then warn with ObjectNotFound.
		/// </summary>
		private void LoadDataSource(XmlNode prop)
		{
			string name = GetName(prop);
			if (name == null)
			{
				AddWarning(WarningLevel.Medium, Strings.RdlImporter.NameNotSpecified, GetNodePath(prop));
				return;
			}

			DataSource source = null;

			string dataSourceReference = GetString(prop, "DataSourceReference", null);
			if (string.IsNullOrEmpty(dataSourceReference))
			{
				XmlNode nodeConnection = SelectSingleNode(prop, "ConnectionProperties");
				if (nodeConnection == null)
				{
					AddWarning(WarningLevel.Medium, Strings.XmlImporterBase.ChildNodeNotFound, "ConnectionProperties", GetNodePath(prop));
					return;
				}

				source = new DataSource();
				source.Transaction = GetBool(prop, "Transaction", false);
				LoadConnectionProperties(source.ConnectionProperties, nodeConnection);
			}
			else
			{
				// The reference is resolved against the report's own folder, and ".rds" is
				// appended. Example: report C:\R\a.rdl with reference Shared\Sales gives
				// C:\R\Shared\Sales.rds.
				string reportFolder = Path.GetDirectoryName(FileName);
				string rdsFile = Path.Combine(reportFolder, dataSourceReference) + ".rds";
				// The combined path must stay under the report folder and must exist; otherwise a
				// warning is raised and nothing is registered.
				if (!IsInsideFolder(reportFolder, rdsFile) || !File.Exists(rdsFile))
				{
					AddWarning(WarningLevel.Medium, Strings.RdlImporter.RdsFileNotFound, rdsFile);
					return;
				}

				try
				{
					XmlDocument doc = new XmlDocument();
					// With no resolver, loading the .rds does not fetch external DTDs or entities.
					doc.XmlResolver = null;
					doc.PreserveWhitespace = false;
					doc.Load(rdsFile);
					XmlNode rdsProp = null;
					// Takes the first ConnectionProperties child of the first top-level
					// RptDataSource element that has one.
					foreach (XmlNode node in doc.ChildNodes)
					{
						if (node.Name == "RptDataSource")
						{
							foreach (XmlNode node2 in node.ChildNodes)
							{
								if (node2.Name == "ConnectionProperties")
								{
									rdsProp = node2;
									break;
								}
							}
							if (rdsProp != null)
								break;
						}
					}
					if (rdsProp == null)
					{
						AddWarning(WarningLevel.Medium, Strings.RdlImporter.InvalidRdsFile, rdsFile);
						return;
					}

					source = new DataSource();
					LoadConnectionPropertiesRds(source.ConnectionProperties, rdsProp);
				}
				catch(Exception ex)
				{
					AddWarning(WarningLevel.Medium, Strings.RdlImporter.CantOpenRdsFile, rdsFile, ex.Message);
					return;
				}
			}

			// Reached only on success, so the schema and the name map always hold the same
			// sources.
			Document.DataSchema.DataSources.Add(source);
			_dataSources.Add(name, source);
		}

		/// <summary>
		/// Returns true when path, after full-path resolution, starts with folder plus a trailing
		/// separator, compared without regard to case. An empty folder means the current directory.
		/// Any exception from path resolution gives false. Example: folder C:\R and path
		/// C:\R\..\x.rds resolve to C:\x.rds, which fails the check.
		/// </summary>
		private static bool IsInsideFolder(string folder, string path)
		{
			try
			{
				string root = Path.GetFullPath(string.IsNullOrEmpty(folder) ? "." : folder);
				// Without the trailing separator, C:\R would also match C:\Reports\x.rds.
				if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
					root += Path.DirectorySeparatorChar;
				return Path.GetFullPath(path).StartsWith(root, StringComparison.OrdinalIgnoreCase);
			}
			catch (Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// Loads every DataSource child; a report without a DataSources element adds none.
		/// </summary>
		private void LoadDataSources(XmlNode parentNode, string propName)
		{
			XmlNode nodeDataSources = SelectSingleNode(parentNode, propName);
			if (nodeDataSources == null)
				return;

			XmlNodeList nodeDataSourceList = SelectNodes(nodeDataSources, "DataSource");
			foreach (XmlNode node in nodeDataSourceList)
				LoadDataSource(node);
		}

		/// <summary>
		/// Inline connection: IntegratedSecurity is true when absent. DataProvider matches SQL or
		/// OLEDB without regard to case; a missing element warns and gives OLEDB, and an unknown
		/// value warns through GetEnum and also gives OLEDB.
		/// </summary>
		private void LoadConnectionProperties(C1.FenleVel.DataBinding.ConnectionProperties connectionProperties, XmlNode prop)
		{
			connectionProperties.IntegratedSecurity = GetBool(prop, "IntegratedSecurity", true);
			connectionProperties.DataProvider = (DataProviderEnum)GetEnum(prop, "DataProvider", DataProviderEnum.OLEDB, true,
				"SQL", DataProviderEnum.SQL,
				"OLEDB", DataProviderEnum.OLEDB);
			connectionProperties.ConnectString = GetString(prop, "ConnectString", null);
		}

		/// <summary>
		/// Resets all three settings to their defaults, then overwrites them from direct children
		/// matched by exact element name; a repeated element wins with its last occurrence.
		/// IntegratedSecurity is true only for the text "true" in any case.
		/// </summary>
		private void LoadConnectionPropertiesRds(C1.FenleVel.DataBinding.ConnectionProperties connectionProperties, XmlNode prop)
		{
			connectionProperties.IntegratedSecurity = true;
			connectionProperties.DataProvider = DataProviderEnum.OLEDB;
			connectionProperties.ConnectString = string.Empty;
			foreach(XmlNode node in prop.ChildNodes)
			{
				if (node.Name == "IntegratedSecurity")
					connectionProperties.IntegratedSecurity = GetBool(node.InnerText, true);
				if (node.Name == "Extension")
					connectionProperties.DataProvider = (DataProviderEnum)GetEnum(node.InnerText, DataProviderEnum.OLEDB,
						"SQL", DataProviderEnum.SQL,
						"OLEDB", DataProviderEnum.OLEDB);
				if (node.Name == "ConnectString")
					connectionProperties.ConnectString = node.InnerText;
			}
		}

		/// <summary>
		/// Fields without a name attribute are skipped with a warning. DataField and Value are
		/// stored as given and may be null; Value keeps any leading '='.
		/// </summary>
		private void LoadField(DataSetFieldCollection fields, XmlNode prop)
		{
			string name = GetName(prop);
			if (name == null)
			{
				AddWarning(WarningLevel.Medium, Strings.RdlImporter.NameNotSpecified, GetNodePath(prop));
				return;
			}

			DataSetField field = new DataSetField();
			field.Name = name;
			field.DataField = GetString(prop, "DataField", null);
			field.ExpressionText = GetString(prop, "Value", null);
			fields.Add(field);
		}

		private void LoadFields(C1.FenleVel.DataBinding.DataSetFieldCollection fields, XmlNode parentNode, string propName)
		{
			XmlNode nodeFields = SelectSingleNode(parentNode, propName);
			if (nodeFields == null)
				return;
			XmlNodeList nodeFieldList = SelectNodes(nodeFields, "Field");
			foreach (XmlNode node in nodeFieldList)
				LoadField(fields, node);
		}

		/// <summary>
		/// The parameter value is kept as raw text, so an expression keeps its leading '='.
		/// </summary>
		private void LoadQueryParameter(C1.FenleVel.DataBinding.QueryParameterCollection parameters, XmlNode prop)
		{
			string name = GetName(prop);
			if (name == null)
			{
				AddWarning(WarningLevel.Medium, Strings.RdlImporter.NameNotSpecified, GetNodePath(prop));
				return;
			}

			QueryParameter param = new QueryParameter();
			param.Name = name;
			param.Value = GetString(prop, "Value", null);
			parameters.Add(param);
		}

		private void LoadQueryParameters(C1.FenleVel.DataBinding.QueryParameterCollection parameters, XmlNode parentNode, string propName)
		{
			XmlNode nodeParams = SelectSingleNode(parentNode, propName);
			if (nodeParams == null)
				return;
			XmlNodeList nodeParamList = SelectNodes(nodeParams, "QueryParameter");
			foreach (XmlNode node in nodeParamList)
				LoadQueryParameter(parameters, node);
		}

		/// <summary>
		/// A missing or unresolved DataSourceName only warns; the query is still filled and keeps
		/// whatever DataSource it already had. A missing CommandType silently gives Text, and a
		/// missing Timeout keeps the query's current timeout.
		/// </summary>
		private void LoadQuery(C1.FenleVel.DataBinding.Query query, XmlNode parentNode, string propName)
		{
			XmlNode nodeQuery = SelectSingleNode(parentNode, propName);
			if (nodeQuery == null)
				return;

			string dataSourceName = GetString(nodeQuery, "DataSourceName", null);
			if (!string.IsNullOrEmpty(dataSourceName))
			{
				DataSource source;
				if (_dataSources.TryGetValue(dataSourceName, out source))
				{
					query.DataSource = source;
				}
				else
				{
					AddWarning(WarningLevel.Medium, Strings.RdlImporter.ObjectNotFound, dataSourceName);
				}
			}
			else
			{
				AddWarning(WarningLevel.Medium, Strings.XmlImporterBase.ChildNodeNotFound, "DataSourceName", GetNodePath(parentNode));
			}
			query.CommandType = (C1.FenleVel.DataBinding.CommandTypeEnum)GetEnum(nodeQuery, "CommandType", C1.FenleVel.DataBinding.CommandTypeEnum.Text, false,
				"Text", CommandTypeEnum.Text,
				"StoredProcedure", CommandTypeEnum.StoredProcedure,
				"TableDirect", CommandTypeEnum.TableDirect);
			query.CommandText = GetString(nodeQuery, "CommandText", null);
			query.Timeout = GetInt(nodeQuery, "Timeout", query.Timeout);
			LoadQueryParameters(query.Parameters, nodeQuery, "QueryParameters");
		}

		private void LoadFilters(ExpressionCollection filters, XmlNode parentNode, string propName)
		{
			XmlNode nodeFilters = SelectSingleNode(parentNode, "Filters");
			if (nodeFilters == null)
				return;
			throw new NotImplementedException("Filters not supported");
		}

		/// <summary>
		/// Data sets without a name are skipped with a warning; otherwise query, fields and filters
		/// are filled before the set is added to the schema.
		/// </summary>
		private void LoadDataSet(XmlNode prop)
		{
			string name = GetName(prop);
			if (name == null)
			{
				AddWarning(WarningLevel.Medium, Strings.RdlImporter.NameNotSpecified, GetNodePath(prop));
				return;
			}

			C1.FenleVel.DataBinding.DataSet dataSet = new C1.FenleVel.DataBinding.DataSet();
			dataSet.Name = name;
			LoadQuery(dataSet.Query, prop, "Query");
			LoadFields(dataSet.Fields, prop, "Fields");
			LoadFilters(dataSet.Filters, prop, "Filters");
			
			Document.DataSchema.DataSets.Add(dataSet);
		}

		private void LoadDataSets(XmlNode parentNode, string propName)
		{
			XmlNode nodeDataSet = SelectSingleNode(parentNode, propName);
			if (nodeDataSet == null)
				return;
			XmlNodeList nodeDataSetList = SelectNodes(nodeDataSet, "DataSet");
			foreach (XmlNode node in nodeDataSetList)
				LoadDataSet(node);
		}
		#endregion

		#region Load Page
		/// <summary>
		/// Returns null when the section element is absent; LoadPage reads null as "no section".
		/// The section's items go straight into its children and are not chained by Y the way the
		/// body's items are.
		/// </summary>
		private RenderObject LoadPageSection(XmlNode parentNode, string propName)
		{
			XmlNode nodeSection = SelectSingleNode(parentNode, propName);
			if (nodeSection == null)
				return null;

			RenderArea section		= new RenderArea(Document);
			section.Height			= (Unit)GetSize(nodeSection, "Height", s_DefaultPageSectionHeight);

			LoadStyle(section.Style, nodeSection, "Style");

			LoadReportItems(nodeSection, "ReportItems", section.Children);

			return section;
		}

		/// <summary>
		/// Page size defaults to 8.5in by 11in and margins default to zero. Columns greater than 1
		/// adds that many auto-width columns, with ColumnSpacing defaulting to 0.5in. A value of 1
		/// or less adds no columns.
		/// </summary>
		private void LoadPage(XmlNode parentNode, string propName)
		{
			XmlNode nodePage = SelectSingleNode(parentNode, propName);
			if (nodePage == null)
				return;

			C1PageSettings ps	= new C1PageSettings();
			ps.Height			= (Unit)GetSize(nodePage, "PageHeight", new LengthAbs(11, UnitTypeEnum.Inch));
			ps.Width			= (Unit)GetSize(nodePage, "PageWidth", new LengthAbs(8.5, UnitTypeEnum.Inch));
			ps.LeftMargin		= (Unit)GetSize(nodePage, "LeftMargin", new LengthAbs(0, UnitTypeEnum.Inch));
			ps.TopMargin		= (Unit)GetSize(nodePage, "TopMargin", new LengthAbs(0, UnitTypeEnum.Inch));
			ps.RightMargin		= (Unit)GetSize(nodePage, "RightMargin", new LengthAbs(0, UnitTypeEnum.Inch));
			ps.BottomMargin		= (Unit)GetSize(nodePage, "BottomMargin", new LengthAbs(0, UnitTypeEnum.Inch));

			Document.PageLayouts.Default.PageSettings = ps;

			int colCount		= GetInt(nodePage, "Columns", 1);
			if (colCount > 1)
			{
				Unit colSpacing	= (Unit)GetSize(nodePage, "ColumnSpacing", new LengthAbs(0.5, UnitTypeEnum.Inch));
				for (int i = 0; i < colCount; i++)
					Document.PageLayout.Columns.Add(Unit.Auto, colSpacing);
			}

			RenderObject pageHeader		= LoadPageSection(nodePage, "PageHeader");
			RenderObject pageFooter		= LoadPageSection(nodePage, "PageFooter");
			if (pageHeader != null || pageFooter != null)
			{
				Document.PageLayouts.Default.PageHeader = pageHeader;
				Document.PageLayouts.Default.PageFooter = pageFooter;

				// A missing PrintOnFirstPage or PrintOnLastPage element reads as false, so a
				// section is left off the first and last pages unless the flag is explicitly true.
				bool printHeaderOnFirstPage	= GetBool(nodePage, "PageHeader\\PrintOnFirstPage", false);
				bool printHeaderOnLastPage		= GetBool(nodePage, "PageHeader\\PrintOnLastPage", false);
				bool printFooterOnFirstPage	= GetBool(nodePage, "PageFooter\\PrintOnFirstPage", false);
				bool printFooterOnLastPage		= GetBool(nodePage, "PageFooter\\PrintOnLastPage", false);
				
				// A first-page layout is built only when some existing section is suppressed
				// there. A suppressed section becomes an empty object that takes no space, and a
				// kept section is cloned so that each layout owns its own object. Example: header
				// PrintOnFirstPage false and footer true give an empty header and a cloned footer.
				// A null section is left unset in the new layout.
				if (!printHeaderOnFirstPage && pageHeader != null || !printFooterOnFirstPage && pageFooter != null)
				{
					PageLayout pageLayoutFirst		= new PageLayout();
					if (pageHeader != null)
					{
						if (printHeaderOnFirstPage)
							pageLayoutFirst.PageHeader	= pageHeader.Clone();
						else
							pageLayoutFirst.PageHeader	= new RenderEmpty(Unit.Empty);
					}
					if (pageFooter != null)
					{
						if (printFooterOnFirstPage)
							pageLayoutFirst.PageFooter	= pageFooter.Clone();
						else
							pageLayoutFirst.PageFooter	= new RenderEmpty(Unit.Empty);
					}
					Document.PageLayouts.FirstPage	= pageLayoutFirst;
				}

				// Same rule for the last page, driven by the PrintOnLastPage flags.
				if (!printHeaderOnLastPage && pageHeader != null || !printFooterOnLastPage && pageFooter != null)
				{
					PageLayout pageLayoutLast		= new PageLayout();
					if (pageHeader != null)
					{
						if (printHeaderOnLastPage)
							pageLayoutLast.PageHeader	= pageHeader.Clone();
						else
							pageLayoutLast.PageHeader	= new RenderEmpty(Unit.Empty);
					}
					if (pageFooter != null)
					{
						if (printFooterOnLastPage)
							pageLayoutLast.PageFooter	= pageFooter.Clone();
						else
							pageLayoutLast.PageFooter	= new RenderEmpty(Unit.Empty);
					}
					Document.PageLayouts.LastPage	= pageLayoutLast;
				}
			}
		}
		#endregion

		#region Load ReportParameter
		/// <summary>
		/// Reads the first DefaultValue/Values/Value unless it carries the nil marker; with no
		/// default the text is empty. Boolean is true only for "true" in any case, so an empty
		/// default gives false. DateTime, Integer and Float are parsed with the current culture,
		/// and a value that fails to parse is kept as a string, for example "" for a missing
		/// default. An unknown DataType warns and leaves tag.Value untouched.
		/// </summary>
		private void ParseReportParameterDataType(Tag tag, XmlNode paramNode)
		{
			string dataType = GetString(paramNode, "DataType", null);
			if (string.IsNullOrEmpty(dataType))
			{
				AddWarning(WarningLevel.Medium, Strings.XmlImporterBase.ChildNodeNotFound, "DataType", GetNodePath(paramNode));
				return;
			}

			XmlNode valueNode = SelectSingleNode(paramNode, "DefaultValue/Values/Value");
			string strValue = string.Empty;
			if (valueNode != null && !IsNull(valueNode))
				strValue = valueNode.InnerText;
			switch (dataType.ToLower())
			{
				case "boolean":
					tag.Value = (string.Compare(strValue, "true", true) == 0);
					break;
				case "datetime":
					DateTime dtValue;
					if (DateTime.TryParse(strValue, out dtValue))
						tag.Value = dtValue;
					else
						tag.Value = strValue;
					break;
				case "integer":
					int intValue;
					if (int.TryParse(strValue, out intValue))
						tag.Value = intValue;
					else
						tag.Value = strValue;
					break;
				case "float":
					double dblValue;
					if (double.TryParse(strValue, out dblValue))
						tag.Value = dblValue;
					else
						tag.Value = strValue;
					break;
				case "string":
					tag.Value = strValue;
					break;
				default:
					AddWarning(WarningLevel.Medium, Strings.RdlImporter.UnknownElementValue, dataType, "DataType", GetNodePath(paramNode));
					break;
			}
		}

		/// <summary>
		/// Nameless parameters are skipped. A missing DataType warns inside
		/// ParseReportParameterDataType, but the tag is still added.
		/// </summary>
		private void LoadReportParameter(XmlNode prop)
		{
			string name = GetName(prop);
			if (name == null)
			{
				AddWarning(WarningLevel.Medium, Strings.RdlImporter.NameNotSpecified, GetNodePath(prop));
				return;
			}

			Tag tag = new Tag();
			tag.Name = name;
			ParseReportParameterDataType(tag, prop);
			// A parameter appears in the dialog unless Hidden is present and "true".
			tag.ShowInDialog = !GetBool(prop, "Hidden", false);
			// Without a Prompt element, the description falls back to the tag's current LabelText.
			tag.Description = GetString(prop, "Prompt", tag.LabelText);
			Document.Tags.Add(tag);
		}

		private void LoadReportParameters(XmlNode parentNode, string propName)
		{
			XmlNode nodeParams = SelectSingleNode(parentNode, propName);
			if (nodeParams == null)
				return;
			XmlNodeList nodeParamList = SelectNodes(nodeParams, "ReportParameter");
			foreach (XmlNode node in nodeParamList)
				LoadReportParameter(node);
		}
		#endregion

		#region Load Report Items
		/// <summary>
		/// Each child of ReportItems goes through LoadReportItem; unsupported element kinds and
		/// non-element nodes give null and are dropped.
		/// </summary>
		private void LoadReportItems(XmlNode parentNode, string reportItemsNodeName, RenderObjectCollection roc)
		{
			XmlNode nodeReportItems = SelectSingleNode(parentNode, "ReportItems");
			if (nodeReportItems == null)
				return;

			foreach (XmlNode node in nodeReportItems)
			{
				RenderObject ro = LoadReportItem(node);
				if (ro != null)
					roc.Add(ro);
			}
		}
		/// <summary>
		/// Converts only absolute lengths to millimetres and returns true; Auto and expression
		/// lengths give false with v = 0.
		/// </summary>
		private bool GetSize(LengthBase l, out double v)
		{
			if (l is LengthAbs)
			{
				v = Document.ConvertUnit((LengthAbs)l, UnitTypeEnum.Mm);
				return true;
			}
			v = 0;
			return false;
		}
		/// <summary>
		/// Wraps all top-level body items in one auto-sized area that may split in both directions.
		/// Items are sorted by Y. Then each absolute Y that lies at or below the previous item's
		/// recorded bottom is rewritten as an offset from that bottom, so content flows down when
		/// an earlier item grows. Example: previous Y 10mm and Height 20mm, next Y 40mm gives
		/// PrevBottom + 10mm. Overlapping items, such as one at 25mm, keep their absolute Y. A body
		/// with no loadable items adds nothing.
		/// </summary>
		private void LoadBody(XmlNode parentNode, string propName)
		{
			XmlNode nodeBody = SelectSingleNode(parentNode, propName);
			if (nodeBody == null)
				return;
			XmlNode nodeReportItems = SelectSingleNode(nodeBody, "ReportItems");
			if (nodeReportItems != null)
			{
				List<RenderObject> listROs = new List<RenderObject>();
				foreach (XmlNode node in nodeReportItems)
				{
					RenderObject ro = LoadReportItem(node);
					if (ro != null)
						listROs.Add(ro);
				}
				if (listROs.Count > 0)
				{
					RenderArea section				= new RenderArea(Document);
					section.SplitHorzBehavior		= SplitBehaviorEnum.SplitIfNeeded;
					section.SplitVertBehavior		= SplitBehaviorEnum.SplitIfNeeded;
					section.Width					= Unit.Auto;
					section.Height					= Unit.Auto;

					listROs.Sort(SortComparer.s_Instance);
					for (int i = 1; i < listROs.Count; i++)
					{
						// The recorded props are used, not the objects' current sizes, because
						// text boxes and images may already have Auto or BuildSize heights that
						// cannot be converted to millimetres.
						RenderObjectProps prevProps = GetRenderObjectProps(listROs[i - 1]);
						RenderObjectProps currProps = GetRenderObjectProps(listROs[i]);

						double itemPos, itemSize, nextPos;
						if (GetSize(prevProps.Y, out itemPos) &&
							GetSize(prevProps.Height, out itemSize) &&
							GetSize(currProps.Y, out nextPos) &&
							nextPos >= itemPos + itemSize)
						{
							listROs[i].Y			= new LengthExp(LengthRef.Predefined.PrevBottom, new LengthAbs(nextPos - itemPos - itemSize, UnitTypeEnum.Mm), LengthExp.Add);
						}
					}

					foreach (RenderObject ro in listROs)
						section.Children.Add(ro);

					Document.Body.Children.Add(section);
				}
			}
		}
		/// <summary>
		/// Decodes the base64 ImageData and adds the image to the document dictionary under the RDL
		/// name. An empty name or empty data warns and skips the image, and any decode or
		/// image-format error warns with the data text.
		/// </summary>
		private void LoadEmbeddedImage(XmlNode node)
		{
			string name = GetName(node);
			if (string.IsNullOrEmpty(name))
			{
				AddWarning(WarningLevel.Medium, Strings.RdlImporter.NameNotSpecified, GetNodePath(node));
				return;
			}
			GetString(node, "MIMEType", null);

			string imageData = GetString(node, "ImageData", null);
			if (string.IsNullOrEmpty(imageData))
			{
				AddWarning(WarningLevel.Medium, Strings.XmlImporterBase.ChildNodeNotFound, "ImageData", GetNodePath(node));
				return;
			}

			try
			{
				byte[] imageBytes = Convert.FromBase64String(imageData);
				// The stream is left open, since an image created by Image.FromStream needs its
				// stream to stay open for the image's lifetime.
				Image image = Image.FromStream(new MemoryStream(imageBytes));
				Document.Dictionary.Add(new DictionaryImage(name, image));
			}
			catch
			{
				AddWarning(WarningLevel.Medium, Strings.RdlImporter.UnknownElementValue, imageData, "ImageData", GetNodePath(node));
			}
		}

		private void LoadEmbeddedImages(XmlNode parentNode)
		{
			XmlNodeList nodes = SelectNodes(parentNode, @"EmbeddedImages\EmbeddedImage");
			foreach (XmlNode node in nodes)
				LoadEmbeddedImage(node);
		}

		/// <summary>
		/// Returns the BreakLocation text, or null when there is no PageBreak element or it has no
		/// BreakLocation.
		/// </summary>
		private string GetPageBreak(XmlNode parentNode, string propName)
		{
			XmlNode nodePageBreak = SelectSingleNode(parentNode, propName);
			if (nodePageBreak == null)
				return null;
			return GetString(nodePageBreak, "BreakLocation", null);
		}

		/// <summary>
		/// Maps Start, End and StartAndEnd to column breaks before, after, or on both sides of the
		/// object. Between is accepted and changes nothing, and any other value warns.
		/// </summary>
		private void LoadPageBreak(XmlNode parentNode, string propName, RenderObject ro)
		{
			string before = GetPageBreak(parentNode, propName);
			if (string.IsNullOrEmpty(before))
				return;

			switch (before)
			{
				case "Between":
					break;
				case "Start":
					ro.BreakBefore = BreakEnum.Column;
					break;
				case "End":
					ro.BreakAfter = BreakEnum.Column;
					break;
				case "StartAndEnd":
					ro.BreakBefore = BreakEnum.Column;
					ro.BreakAfter = BreakEnum.Column;
					break;
				default:
					AddWarning(WarningLevel.Medium, string.Format(Strings.RdlImporter.UnknownElementValue, before, "PageBreak", GetNodePath(parentNode)));
					break;
			}
		}
		#endregion

		#region Basic Property Loaders
		/// <summary>
		/// Returns the inner text with one leading '=' removed, whether or not the text was meant
		/// as an expression.
		/// </summary>
		private string GetExpr(XmlNode node)
		{
			string s = node.InnerText;
			IsExpr(ref s);
			return s;
		}

		private string GetExpr(XmlNode parentNode, string propName)
		{
			XmlNode node = SelectSingleNode(parentNode, propName);
			if (node == null)
				return null;
			return GetExpr(node);
		}

		/// <summary>
		/// Turns an RDL expression into the document's tag syntax: "=Fields!A.Value" becomes
		/// TagOpenParen + "Fields!A.Value" + TagCloseParen. Constants come back unchanged, and null
		/// stays null.
		/// </summary>
		internal string GetExprText(string s)
		{
			if (IsExpr(ref s))
				return Document.TagOpenParen + s + Document.TagCloseParen;
			return s;
		}

		/// <summary>
		/// Only the first character is checked, and only one '=' is removed: "==x" becomes "=x" and
		/// returns true. Null or empty input returns false and stays unchanged.
		/// </summary>
		internal bool IsExpr(ref string s)
		{
			if (string.IsNullOrEmpty(s))
				return false;
			if (s[0] != '=')
				return false;
			s = s.Substring(1);
			return true;
		}

		/// <summary>
		/// True when an attribute has NamespaceURI "xsi", the name "nil" and the value "true", all
		/// compared without regard to case.
		/// </summary>
		internal bool IsNull(XmlNode node)
		{
			foreach (XmlAttribute attr in node.Attributes)
			{
				if (string.Compare(attr.NamespaceURI, "xsi", true) == 0 && string.Compare(attr.Name, "nil", true) == 0 && string.Compare(attr.Value, "true", true) == 0)
					return true;
			}
			return false;
		}

		internal bool GetBool(string s, bool defaultValue)
		{
			return string.Compare(s, "true", true) == 0;
		}

		/// <summary>
		/// A missing element gives defaultValue. A present one is true only when its untrimmed text
		/// equals "true" in any case, so "1" or "true " give false.
		/// </summary>
		internal bool GetBool(XmlNode parentNode, string propName, bool defaultValue)
		{
			XmlNode node = SelectSingleNode(parentNode, propName);
			if (node == null)
				return defaultValue;
			return string.Compare(node.InnerText, "true", true) == 0;
		}

		/// <summary>
		/// Returns the value of the first attribute named "name" in any case, or null. An empty
		/// value comes back as "", which only LoadEmbeddedImage treats as missing.
		/// </summary>
		internal string GetName(XmlNode node)
		{
			foreach (XmlAttribute attr in node.Attributes)
			{
				if (string.Compare(attr.Name, "name", true) == 0)
					return attr.Value;
			}
			return null;
		}

		/// <summary>
		/// The table alternates a key string and its result value, so it must be non-empty and of
		/// even length. Keys are matched without regard to case, and the first match wins: "sql"
		/// gives DataProviderEnum.SQL. No match, including a null s, raises an UnknownValue warning
		/// and returns defaultValue.
		/// </summary>
		internal object GetEnum(string s, object defaultValue, params object[] table)
		{
			if (table == null || table.Length <= 0 || table.Length % 2 != 0)
				throw new ArgumentException();
			for (int i = 0; i < table.Length; i += 2)
			{
				if (string.Compare(s, (string)table[i], true) == 0)
					return table[i + 1];
			}
			AddWarning(WarningLevel.Medium, Strings.RdlImporter.UnknownValue, s);
			return defaultValue;
		}

		/// <summary>
		/// A missing element returns defaultValue, with a warning only when addWarningIfNotFound is
		/// set; a present but unknown value always warns through the string overload.
		/// </summary>
		internal object GetEnum(XmlNode parentNode, string propName, object defaultValue, bool addWarningIfNotFound, params object[] table)
		{
			string s = GetString(parentNode, propName, null);
			if (s == null)
			{
				if (addWarningIfNotFound)
					AddWarning(WarningLevel.Medium, Strings.XmlImporterBase.ChildNodeNotFound, propName, GetNodePath(parentNode));
				return defaultValue;
			}
			return GetEnum(s, defaultValue, table);
		}

		/// <summary>
		/// Splits the text into a leading run of digits and the characters . , - + and a unit
		/// suffix. The number is parsed with the invariant culture and NumberStyles.Any, and the
		/// suffix is lowercased. Example: "1.5in" gives 1.5 inches and "10pt" gives 10 points. "2
		/// cm" keeps the space in the suffix, matches no unit, warns and returns the default, as
		/// does "cm" with no number.
		/// </summary>
		internal LengthBase GetSize(string s, LengthBase defaultValue)
		{
			if (string.IsNullOrEmpty(s))
				return defaultValue;
			int i = 0;
			while (i < s.Length && (s[i] >= '0' && s[i] <= '9' || s[i] == '.' || s[i] == ',' || s[i] == '-' || s[i] == '+'))
				i++;
			double dblValue;
			if (!double.TryParse(s.Substring(0, i), NumberStyles.Any, CultureInfo.InvariantCulture, out dblValue))
			{
				AddWarning(WarningLevel.Medium, Strings.RdlImporter.UnknownValue, s);
				return defaultValue;
			}
			switch (s.Substring(i).ToLower())
			{
				case "cm":
					return new LengthAbs(dblValue, UnitTypeEnum.Cm);
				case "mm":
					return new LengthAbs(dblValue, UnitTypeEnum.Mm);
				case "in":
					return new LengthAbs(dblValue, UnitTypeEnum.Inch);
				case "pt":
					return new LengthAbs(dblValue, UnitTypeEnum.Point);
				case "pc":
					return new LengthAbs(dblValue, UnitTypeEnum.Pixel);
				default:
					AddWarning(WarningLevel.Medium, Strings.RdlImporter.UnknownValue, s);
					return defaultValue;
			}
		}

		/// <summary>
		/// Returns a plain number in the requested units, for example "12pt" with Point gives 12.
		/// The default is built as a LengthAbs, so the cast holds whenever parsing falls back.
		/// </summary>
		internal double GetSize(string s, UnitTypeEnum units, double defaultValue)
		{
			LengthAbs lengthNew = (LengthAbs)GetSize(s, new LengthAbs(defaultValue, units));
			return Utils.ConvertUnits(lengthNew.Value, lengthNew.Units, units, GraphicsUtils.ScreenDpiY, GraphicsUtils.ScreenDpiY);
		}

		internal LengthBase GetSize(XmlNode parentNode, string propName, LengthBase defaultValue)
		{
			return GetSize(GetString(parentNode, propName, null), defaultValue);
		}

		/// <summary>
		/// Accepts "#RRGGBB" and "#AARRGGBB" hex forms, such as "#FF0000" for opaque red. Any other
		/// text is looked up as a public static Color property by exact, case-sensitive name, so
		/// "Red" works and "red" does not. Bad hex, other lengths after '#', or unknown names warn
		/// and return defaultValue.
		/// </summary>
		internal Color GetColor(string s, Color defaultValue)
		{
			if (string.IsNullOrEmpty(s))
				return defaultValue;
			if (s[0] == '#')
			{
				if (s.Length == 7)
				{
					byte r, g, b;
					if (byte.TryParse(s.Substring(1, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out r) &&
						byte.TryParse(s.Substring(3, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out g) &&
						byte.TryParse(s.Substring(5, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out b))
					{
						return Color.FromArgb(r, g, b);
					}
				}
				else if (s.Length == 9)
				{
					byte a, r, g, b;
					if (byte.TryParse(s.Substring(1, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out a) &&
						byte.TryParse(s.Substring(3, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out r) &&
						byte.TryParse(s.Substring(5, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out g) &&
						byte.TryParse(s.Substring(7, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out b))
					{
						return Color.FromArgb(a, r, g, b);
					}
				}
				AddWarning(WarningLevel.Medium, Strings.RdlImporter.UnknownValue, s);
				return defaultValue;
			}
			else
			{
				System.Reflection.PropertyInfo p = typeof(Color).GetProperty(s, BindingFlags.Static | BindingFlags.Public);
				if (p != null)
					return (Color)p.GetValue(null, null);
				AddWarning(WarningLevel.Medium, Strings.RdlImporter.UnknownValue, s);
				return defaultValue;
			}
		}

		internal Color GetColor(XmlNode parentNode, string propName, Color defaultValue)
		{
			return GetColor(GetString(parentNode, propName, null), defaultValue);
		}

		/// <summary>
		/// Loads an external image file; any failure warns and returns null.
		/// </summary>
		internal Image GetImage(string imageUrl)
		{
			try
			{
				return Image.FromFile(imageUrl);
			}
			catch
			{
				AddWarning(WarningLevel.Medium, Strings.RdlImporter.UnknownValue, imageUrl);
				return null;
			}
		}
		#endregion

		#region Load Items
		/// <summary>
		/// Missing Source or Value only warns, and loading continues. Embedded makes an image that
		/// refers to the named dictionary entry. Database makes a field whose Picture is set only
		/// when Value starts with '='. Any other Source, including a missing one, gives an empty
		/// area that still takes the item's position, size and style.
		/// </summary>
		internal RenderObject LoadImage(XmlNode node)
		{
			string source = GetString(node, "Source", null);
			if (string.IsNullOrEmpty(source))
			{
				AddWarning(WarningLevel.Medium, Strings.XmlImporterBase.ChildNodeNotFound, "Source", GetNodePath(node));
			}
			string value = GetString(node, "Value", null);
			if (string.IsNullOrEmpty(value))
			{
				AddWarning(WarningLevel.Medium, Strings.XmlImporterBase.ChildNodeNotFound, "Value", GetNodePath(node));
			}

			RenderObject ro = null;
			switch (source)
			{
				case "Embedded":
					ro = new RenderImage(Document, value);
					break;
				case "Database":
					ro = new RenderField(Document);
					if (IsExpr(ref value))
						((RenderField)ro).Picture = value;
					break;
				default:
					AddWarning(WarningLevel.Medium, Strings.RdlImporter.UnknownElementValue, source, "Source", GetNodePath(node));
					ro = new RenderArea(Document);
					break;
			}

			LoadReportItemCommonProps(ro, node);
			// Image alignment and tiling are fixed for every image, whatever Sizing is.
			SetStyleProp(ro.Style, c_SP_ImageAlignHorz, ImageAlignHorzEnum.Center);
			SetStyleProp(ro.Style, c_SP_ImageAlignVert, ImageAlignVertEnum.Center);
			SetStyleProp(ro.Style, c_SP_ImageTileHorz, false);
			SetStyleProp(ro.Style, c_SP_ImageTileVert, false);

			// Sizing defaults to AutoSize. An unknown value matches no case and keeps the style
			// defaults and the RDL width and height.
			string sizing = GetString(node, "Sizing", "AutoSize");
			switch (sizing)
			{
				case "AutoSize":
					// AutoSize marks the image as both growing and shrinking, so a Tablix row
					// height later becomes Auto through BuildSize. It also replaces the loaded
					// width and height with Auto, while the recorded props keep the RDL values.
					SetRenderObjectProps(ro, true, true);
					ro.Width = Unit.Auto;
					ro.Height = Unit.Auto;
					SetStyleProp(ro.Style, BaseStyle.SP_RatioLock, true);
					SetStyleProp(ro.Style, BaseStyle.SP_Stretch, true);
					SetStyleProp(ro.Style, BaseStyle.SP_Zoom, true);
					break;
				case "Fit":
					SetStyleProp(ro.Style, BaseStyle.SP_RatioLock, true);
					SetStyleProp(ro.Style, BaseStyle.SP_Stretch, true);
					SetStyleProp(ro.Style, BaseStyle.SP_Zoom, false);
					break;
				case "FitProportional":
					SetStyleProp(ro.Style, BaseStyle.SP_RatioLock, true);
					SetStyleProp(ro.Style, BaseStyle.SP_Stretch, true);
					SetStyleProp(ro.Style, BaseStyle.SP_Zoom, true);
					break;
				case "Clip":
					SetStyleProp(ro.Style, BaseStyle.SP_RatioLock, false);
					SetStyleProp(ro.Style, BaseStyle.SP_Stretch, false);
					SetStyleProp(ro.Style, BaseStyle.SP_Zoom, true);
					break;
			}

			return ro;
		}

		/// <summary>
		/// Normalises a negative extent. When both lengths are absolute and s is negative, c moves
		/// by s (converted to c's units), s is negated and n becomes true. Example: left 5cm and
		/// width -2cm give left 3cm, width 2cm and n true. If either length is not absolute,
		/// nothing changes and n keeps its value.
		/// </summary>
		private void CorrectSizes(ref LengthBase c, ref LengthBase s, ref bool n)
		{
			LengthAbs lc = c as LengthAbs;
			if (lc == null)
				return;
			LengthAbs ls = s as LengthAbs;
			if (ls == null)
				return;
			n = ls.Value < 0;
			if (n)
			{
				c = new LengthAbs(lc.Value + Utils.ConvertUnits(ls.Value, ls.Units, lc.Units, 1, 1), lc.Units);
				s = new LengthAbs(-ls.Value, ls.Units);
			}
		}

		/// <summary>
		/// Lines skip LoadReportItemCommonProps, so they get no name, hyperlink, visibility,
		/// bookmark or general style. Missing coordinates default to Empty rather than Auto, and
		/// only the Border of the Style element is used, to build the line definition.
		/// </summary>
		internal RenderObject LoadLine(XmlNode node)
		{
			RenderLine ro = new RenderLine(Document);

			LengthBase left		= GetSize(node, "Left", LengthAbs.Predefined.Empty);
			LengthBase top		= GetSize(node, "Top", LengthAbs.Predefined.Empty);
			LengthBase width	= GetSize(node, "Width", LengthAbs.Predefined.Empty);
			LengthBase height	= GetSize(node, "Height", LengthAbs.Predefined.Empty);

			// Recorded before CorrectSizes, so LoadBody sees the RDL values, including a negative
			// height.
			SetRenderObjectProps(ro, left, top, width, height);

			bool cx		= false;
			bool cy		= false;
			CorrectSizes(ref left, ref width, ref cx);
			CorrectSizes(ref top, ref height, ref cy);

			ro.X		= (Unit)left;
			ro.Width	= (Unit)width;
			ro.Y		= (Unit)top;
			ro.Height	= (Unit)height;
			ro.ZOrder	= GetInt(node, "ZIndex", 0);

			// The line runs from the top-left corner to the bottom-right one, except that when the
			// width was negative it starts at the right edge and ends at the left, and when the height
			// was negative it starts at the bottom edge and ends at the top.
			if (cx)
			{
				ro.Line.X1 = (Unit)LengthRef.Predefined.SelfWidth;
				ro.Line.X2 = (Unit)LengthAbs.Predefined.Empty;
			}
			else
			{
				ro.Line.X1 = (Unit)LengthAbs.Predefined.Empty;
				ro.Line.X2 = (Unit)LengthRef.Predefined.SelfWidth;
			}
			if (cy)
			{
				ro.Line.Y1 = (Unit)LengthRef.Predefined.SelfHeight;
				ro.Line.Y2 = (Unit)LengthAbs.Predefined.Empty;
			}
			else
			{
				ro.Line.Y1 = (Unit)LengthAbs.Predefined.Empty;
				ro.Line.Y2 = (Unit)LengthRef.Predefined.SelfHeight;
			}

			XmlNode nodeStyle = SelectSingleNode(node, "Style");
			if (nodeStyle != null)
			{
				Border border = LoadBorder(nodeStyle, "Border", null);
				LineDef lineDef = CreateBorder(border);
				if (lineDef != null)
					SetStyleProp(ro.Style, RenderLine.SP_Line, lineDef);
			}

			return ro;
		}

		/// <summary>
		/// A rectangle without a height is marked as growing and shrinking. Its children are loaded
		/// recursively through LoadReportItems, and their positions stay relative to the rectangle,
		/// without the Y chaining that LoadBody applies.
		/// </summary>
		internal RenderObject LoadRectangle(XmlNode node)
		{
			RenderArea ro			= new RenderArea(Document);

			LoadReportItemCommonProps(ro, node);

			if (ro.Height.IsAuto)
				SetRenderObjectProps(ro, true, true);
			LoadReportItems(node, "ReportItems", ro.Children);
			LoadPageBreak(node, "PageBreak", ro);

			bool keptogether	= GetBool(node, "KeepTogether", false);
			ro.SplitVertBehavior= keptogether ? SplitBehaviorEnum.KeepTogether : SplitBehaviorEnum.SplitIfNeeded;

			// When OmitBorderOnPageBreak is true the rectangle uses SpecificBordersPerRender;
			// otherwise SingleBordersPerCell.
			ro.BordersSplitVertMode = GetBool(node, "OmitBorderOnPageBreak", false) ? BordersSplitMode.SpecificBordersPerRender : BordersSplitMode.SingleBordersPerCell;
			
			return ro;
		}

		/// <summary>
		/// Only the first Action is used. Hyperlink takes precedence over BookmarkLink, and both
		/// pass through GetExprText. Any other action kind warns and gives no link.
		/// </summary>
		private C1LinkTarget LoadLinkTarget(XmlNode parentNode)
		{
			XmlNode nodeActionInfo = SelectSingleNode(parentNode, @"ActionInfo\Actions\Action");
			if (nodeActionInfo == null)
				return null;

			XmlNode node = SelectSingleNode(nodeActionInfo, "Hyperlink");
			if (node != null)
				return new C1LinkTargetFile(GetExprText(node.InnerText));
			node = SelectSingleNode(nodeActionInfo, "BookmarkLink");
			if (node != null)
				return new C1LinkTargetAnchor(GetExprText(node.InnerText));

			AddWarning(WarningLevel.Medium, Strings.RdlImporter.UnknownElementContent, GetNodePath(nodeActionInfo));
			return null;
		}

		private VisibilityEnum LoadVisibility(XmlNode parentNode, string propName)
		{
			XmlNode nodeVisibility = SelectSingleNode(parentNode, propName);
			if (nodeVisibility == null)
				return VisibilityEnum.Visible;
			// Hidden is read with GetBool, so an expression such as "=Parameters!X.Value" reads as
			// false and leaves the item visible.
			return GetBool(nodeVisibility, "Hidden", false) ? VisibilityEnum.Collapse : VisibilityEnum.Visible;
		}

		private C1Anchor LoadAnchor(XmlNode parentNode)
		{
			// An empty Bookmark adds no anchor; an expression becomes tag syntax through
			// GetExprText.
			string bookmark = GetString(parentNode, "Bookmark", null);
			if (string.IsNullOrEmpty(bookmark))
				return null;
			return new C1Anchor(GetExprText(bookmark));
		}

		/// <summary>
		/// Absent Left, Top, Width or Height become Auto. The values assigned here are also
		/// recorded in _objects at the end. Later changes to the object's sizes, such as text box
		/// BuildSize heights, Tablix Auto sizes or image AutoSize, do not touch that record;
		/// LoadBody and LoadTablixBody rely on this.
		/// </summary>
		private void LoadReportItemCommonProps(RenderObject ro, XmlNode node)
		{
			string name = GetName(node);
			if (name != null)
				ro.Name = name;

			C1LinkTarget linkTarget = LoadLinkTarget(node);
			if (linkTarget != null)
				ro.Hyperlink = new C1Hyperlink(linkTarget);

			ro.X = (Unit)GetSize(node, "Left", LengthBase.Auto);
			ro.Y = (Unit)GetSize(node, "Top", LengthBase.Auto);
			ro.Width = (Unit)GetSize(node, "Width", LengthBase.Auto);
			ro.Height = (Unit)GetSize(node, "Height", LengthBase.Auto);
			ro.ZOrder = GetInt(node, "ZIndex", 0);
			ro.Visibility = LoadVisibility(node, "Visibility");

			C1Anchor anchor = LoadAnchor(node);
			if (anchor != null)
				ro.Anchors.Add(anchor);

			LoadStyle(ro, node, "Style");

			SetRenderObjectProps(ro, ro.X.AsUnit, ro.Y.AsUnit, ro.Width.AsUnit, ro.Height.AsUnit);
		}

		/// <summary>
		/// Only these five element kinds are converted; any other element or node gives null, and
		/// callers drop it.
		/// </summary>
		internal RenderObject LoadReportItem(XmlNode node)
		{
			switch (node.Name)
			{
				case "Textbox":
					return LoadTextBox(node);
				case "Rectangle":
					return LoadRectangle(node);
				case "Line":
					return LoadLine(node);
				case "Image":
					return LoadImage(node);
				case "Tablix":
					return LoadTablix(node);
				default:
					return null;
			}
		}
		#endregion

		#region Load Styles
		/// <summary>
		/// A null value resets the property only when its default is non-null. A string that starts
		/// with '=' becomes an expression, and any other string is always set. Other values are set
		/// only when they differ from the default, so SetStyleProp(style, SP_FontItalic, false)
		/// does nothing while italic defaults to false.
		/// </summary>
		private void SetStyleProp(Style style, int styleProp, object value)
		{
			if (value == null)
			{
				if (style.GetDefaultPropValue(styleProp) != null)
					style.SetPropValue(styleProp, null);
				return;
			}
			string sValue = value as string;
			if (sValue != null)
			{
				if (IsExpr(ref sValue))
					style.SetPropExpr(styleProp, sValue);
				else
					style.SetPropValue(styleProp, sValue);
				return;
			}
			if (!value.Equals(style.GetDefaultPropValue(styleProp)))
				style.SetPropValue(styleProp, value);
		}

		/// <summary>
		/// Each field of the element overrides the matching field of parent, and missing fields
		/// inherit it. Example: Border Style Solid with a LeftBorder giving only Color Red gives a
		/// red, solid left border with the common width. With no element, the parent object itself
		/// is returned, not a copy.
		/// </summary>
		private Border LoadBorder(XmlNode styleNode, string propName, Border parent)
		{
			XmlNode borderNode = SelectSingleNode(styleNode, propName);
			if (borderNode != null)
			{
				Border border = new Border();
				border.Color	= GetString(borderNode, "Color", (parent == null) ? null : parent.Color);
				border.Style	= GetString(borderNode, "Style", (parent == null) ? null : parent.Style);
				border.Width	= GetString(borderNode, "Width", (parent == null) ? null : parent.Width);
				return border;
			}
			return parent;
		}

		/// <summary>
		/// No line for a null, None or Default style. Colour defaults to black and width to 1pt.
		/// Double is drawn as solid, and an unknown style warns and also becomes solid.
		/// </summary>
		private LineDef CreateBorder(Border border)
		{
			if (border == null || border.Style == null || border.Style == "None" || border.Style == "Default")
				return null;
			Color color = GetColor(border.Color, Utils.BlackColor);
			DashStyle dashStyle = (DashStyle)GetEnum(border.Style, DashStyle.Solid,
				"Dotted", DashStyle.Dot,
				"Dashed", DashStyle.Dash,
				"Solid", DashStyle.Solid,
				"Double", DashStyle.Solid,
				"DashDot", DashStyle.DashDot,
				"DashDotDot", DashStyle.DashDotDot);
			Unit width = (Unit)GetSize(border.Width, new LengthAbs(1, UnitTypeEnum.Point));
			return new LineDef(width, color, dashStyle);
		}

		/// <summary>
		/// A border that yields no line leaves the property untouched rather than clearing it.
		/// </summary>
		private void SetBorder(Style style, int styleProp, Border border)
		{
			LineDef lineDef = CreateBorder(border);
			if (lineDef != null)
				style.SetPropValue(styleProp, lineDef);
		}

		/// <summary>
		/// The common Border is read first so that each side can inherit its fields.
		/// </summary>
		private void LoadBorders(Style style, XmlNode styleNode)
		{
			Border borderCommon		= LoadBorder(styleNode, "Border", null);
			Border borderLeft		= LoadBorder(styleNode, "LeftBorder", borderCommon);
			Border borderTop		= LoadBorder(styleNode, "TopBorder", borderCommon);
			Border borderRight		= LoadBorder(styleNode, "RightBorder", borderCommon);
			Border borderBottom		= LoadBorder(styleNode, "BottomBorder", borderCommon);

			SetBorder(style, BaseStyle.SP_BorderLeft, borderLeft);
			SetBorder(style, BaseStyle.SP_BorderTop, borderTop);
			SetBorder(style, BaseStyle.SP_BorderRight, borderRight);
			SetBorder(style, BaseStyle.SP_BorderBottom, borderBottom);
		}

		/// <summary>
		/// An expression is stored as-is. Otherwise the colour is parsed, a missing element giving
		/// defaultValue, and it goes through SetStyleProp, so a value equal to the style default is
		/// not written.
		/// </summary>
		private void SetStyleColor(Style style, int styleProp, XmlNode styleNode, string colorProp, Color defaultValue)
		{
			string s = GetString(styleNode, colorProp, null);
			if (IsExpr(ref s))
				style.SetPropExpr(styleProp, s);
			else
				SetStyleProp(style, styleProp, GetColor(s, defaultValue));
		}

		/// <summary>
		/// Precedence is hatch, then gradient, then plain BackgroundColor. The hatch name must
		/// match a HatchStyle member exactly; on failure the plain back colour is used and a
		/// warning raised. A gradient whose two colours are both transparent sets nothing, not even
		/// a plain colour. LeftRight gives angle 0 and TopBottom 90; other gradient types warn and
		/// use 0.
		/// </summary>
		private void LoadBackground(Style style, XmlNode styleNode)
		{
			string hatchType = GetString(styleNode, "BackgroundHatchType", null);
			if (hatchType != null && hatchType != "Default" && hatchType != "None")
			{
				try
				{
					HatchStyle hatchStyle = (HatchStyle)Enum.Parse(typeof(HatchStyle), hatchType);
					Color foreColor		= GetColor(styleNode, "Color", Utils.BlackColor);
					Color backColor		= GetColor(styleNode, "BackgroundColor", Utils.TransparentColor);
					SetStyleProp(style, BaseStyle.SP_Background, new HatchBrush(hatchStyle, foreColor, backColor));
				}
				catch
				{
					SetStyleColor(style, BaseStyle.SP_BackColor, styleNode, "BackgroundColor", Utils.TransparentColor);
					AddWarning(WarningLevel.Medium, Strings.RdlImporter.UnknownElementValue, hatchType, "BackgroundHatchType", GetNodePath(styleNode));
				}
				return;
			}

			string gradientType = GetString(styleNode, "BackgroundGradientType", null);
			if (gradientType != null && gradientType != "Default" && gradientType != "None")
			{
				Color c1 = GetColor(styleNode, "BackgroundColor", Utils.TransparentColor);
				Color c2 = GetColor(styleNode, "BackgroundGradientEndColor", Utils.TransparentColor);
				if (c1 == Utils.TransparentColor && c2 == Utils.TransparentColor)
					return;
				float angle = (float)GetEnum(gradientType, 0.0F, "LeftRight", 0.0F, "TopBottom", 90.0F);
				SetStyleProp(style, BaseStyle.SP_Background, new LinearGradientBrush(new Rectangle(0, 0, 1, 1), c1, c2, angle));
				return;
			}

			SetStyleColor(style, BaseStyle.SP_BackColor, styleNode, "BackgroundColor", System.Drawing.Color.Empty);
		}

		/// <summary>
		/// Needs both Source and Value, or it warns and stops. An External non-expression value is
		/// loaded from file now, and a failed load passes null to SetStyleProp. An Embedded value
		/// is stored by name. An unknown source warns and skips the repeat and position settings.
		/// </summary>
		private void LoadBackgroundImage(Style style, XmlNode styleNode)
		{
			XmlNode backImage = SelectSingleNode(styleNode, "BackgroundImage");
			if (backImage == null)
				return;

			string source = GetString(backImage, "Source", null);
			if (string.IsNullOrEmpty(source))
			{
				AddWarning(WarningLevel.Medium, Strings.XmlImporterBase.ChildNodeNotFound, "Source", GetNodePath(backImage));
				return;
			}
			string n = GetString(backImage, "Value", null);
			if (string.IsNullOrEmpty(n))
			{
				AddWarning(WarningLevel.Medium, Strings.XmlImporterBase.ChildNodeNotFound, "Value", GetNodePath(backImage));
				return;
			}

			switch (source)
			{
				case "External":
					if (IsExpr(ref n))
						style.BackgroundImageExpr = n;
					else
						SetStyleProp(style, BaseStyle.SP_BackImage, GetImage(n));
					break;
				case "Embedded":
					if (IsExpr(ref n))
						style.BackgroundImageExpr = n;
					else
						style.BackgroundImageName = n;
					break;
				default:
					AddWarning(WarningLevel.Medium, Strings.RdlImporter.UnknownElementValue, source, "Source", GetNodePath(backImage));
					return;
			}

			// A missing BackgroundRepeat counts as Repeat; each case writes the same five style
			// properties, so every repeat mode fully replaces the previous settings.
			string repeat = GetString(backImage, "BackgroundRepeat", "Repeat");
			switch (repeat)
			{
				case "Default":
				case "Repeat":
					SetStyleProp(style, BaseStyle.SP_ImageAlignHorz, true);
					SetStyleProp(style, BaseStyle.SP_ImageAlignVert, true);
					SetStyleProp(style, BaseStyle.SP_ImageShrinkHorz, false);
					SetStyleProp(style, BaseStyle.SP_ImageShrinkVert, false);
					SetStyleProp(style, BaseStyle.SP_ImageCellCrop, false);
					break;
				case "RepeatX":
					SetStyleProp(style, BaseStyle.SP_ImageAlignHorz, true);
					SetStyleProp(style, BaseStyle.SP_ImageAlignVert, false);
					SetStyleProp(style, BaseStyle.SP_ImageShrinkHorz, false);
					SetStyleProp(style, BaseStyle.SP_ImageShrinkVert, false);
					SetStyleProp(style, BaseStyle.SP_ImageCellCrop, false);
					break;
				case "RepeatY":
					SetStyleProp(style, BaseStyle.SP_ImageAlignHorz, false);
					SetStyleProp(style, BaseStyle.SP_ImageAlignVert, true);
					SetStyleProp(style, BaseStyle.SP_ImageShrinkHorz, false);
					SetStyleProp(style, BaseStyle.SP_ImageShrinkVert, false);
					SetStyleProp(style, BaseStyle.SP_ImageCellCrop, false);
					break;
				case "Fit":
					SetStyleProp(style, BaseStyle.SP_ImageAlignHorz, false);
					SetStyleProp(style, BaseStyle.SP_ImageAlignVert, false);
					SetStyleProp(style, BaseStyle.SP_ImageShrinkHorz, true);
					SetStyleProp(style, BaseStyle.SP_ImageShrinkVert, true);
					SetStyleProp(style, BaseStyle.SP_ImageCellCrop, false);
					break;
				case "Clip":
					SetStyleProp(style, BaseStyle.SP_ImageAlignHorz, false);
					SetStyleProp(style, BaseStyle.SP_ImageAlignVert, false);
					SetStyleProp(style, BaseStyle.SP_ImageShrinkHorz, true);
					SetStyleProp(style, BaseStyle.SP_ImageShrinkVert, true);
					SetStyleProp(style, BaseStyle.SP_ImageCellCrop, true);
					break;
				default:
					AddWarning(WarningLevel.Medium, Strings.RdlImporter.UnknownElementValue, repeat, "BackgroundRepeat", GetNodePath(backImage));
					// Unknown values are reported and then treated as Default.
					goto case "Default";
			}

			// A missing Position counts as Center; an unknown one warns and is treated as Default,
			// which is centred.
			string position = GetString(backImage, "Position", "Center");
			switch (position)
			{
				case "Left":
					SetStyleProp(style, BaseStyle.SP_BackAlignHorz, ImageAlignHorzEnum.Left);
					SetStyleProp(style, BaseStyle.SP_BackAlignVert, ImageAlignVertEnum.Center);
					break;
				case "Default":
				case "Center":
					SetStyleProp(style, BaseStyle.SP_BackAlignHorz, ImageAlignHorzEnum.Center);
					SetStyleProp(style, BaseStyle.SP_BackAlignVert, ImageAlignVertEnum.Center);
					break;
				case "Right":
					SetStyleProp(style, BaseStyle.SP_BackAlignHorz, ImageAlignHorzEnum.Right);
					SetStyleProp(style, BaseStyle.SP_BackAlignVert, ImageAlignVertEnum.Center);
					break;
				case "Top":
					SetStyleProp(style, BaseStyle.SP_BackAlignHorz, ImageAlignHorzEnum.Center);
					SetStyleProp(style, BaseStyle.SP_BackAlignVert, ImageAlignVertEnum.Top);
					break;
				case "TopLeft":
					SetStyleProp(style, BaseStyle.SP_BackAlignHorz, ImageAlignHorzEnum.Left);
					SetStyleProp(style, BaseStyle.SP_BackAlignVert, ImageAlignVertEnum.Top);
					break;
				case "TopRight":
					SetStyleProp(style, BaseStyle.SP_BackAlignHorz, ImageAlignHorzEnum.Right);
					SetStyleProp(style, BaseStyle.SP_BackAlignVert, ImageAlignVertEnum.Top);
					break;
				case "Bottom":
					SetStyleProp(style, BaseStyle.SP_BackAlignHorz, ImageAlignHorzEnum.Center);
					SetStyleProp(style, BaseStyle.SP_BackAlignVert, ImageAlignVertEnum.Bottom);
					break;
				case "BottomLeft":
					SetStyleProp(style, BaseStyle.SP_BackAlignHorz, ImageAlignHorzEnum.Left);
					SetStyleProp(style, BaseStyle.SP_BackAlignVert, ImageAlignVertEnum.Bottom);
					break;
				case "BottomRight":
					SetStyleProp(style, BaseStyle.SP_BackAlignHorz, ImageAlignHorzEnum.Right);
					SetStyleProp(style, BaseStyle.SP_BackAlignVert, ImageAlignVertEnum.Bottom);
					break;
				default:
					AddWarning(WarningLevel.Medium, Strings.RdlImporter.UnknownElementValue, position, "Position", GetNodePath(backImage));
					goto case "Default";
			}
		}

		/// <summary>
		/// Only italic, bold, underline and strikeout are ever switched on; Normal and the lighter
		/// weights leave the style default. FontFamily defaults to Arial and, as a string, is
		/// always written. FontSize defaults to 10pt and is converted to points, so "12pt" gives
		/// 12; an expression goes to FontSizeExpr.
		/// </summary>
		private void LoadFont(Style style, XmlNode styleNode)
		{
			string fontStyle = GetString(styleNode, "FontStyle", "Default");
			switch (fontStyle)
			{
				case "Default":
				case "Normal":
					break;
				case "Italic":
					SetStyleProp(style, BaseStyle.SP_FontItalic, true);
					break;
				default:
					AddWarning(WarningLevel.Medium, Strings.RdlImporter.UnknownElementValue, fontStyle, "FontStyle", GetNodePath(styleNode));
					break;
			}

			SetStyleProp(style, BaseStyle.SP_FontName, GetString(styleNode, "FontFamily", "Arial"));

			string fontSize = GetString(styleNode, "FontSize", "10pt");
			if (IsExpr(ref fontSize))
				style.FontSizeExpr = fontSize;
			else
				SetStyleProp(style, BaseStyle.SP_FontSize, (float)GetSize(fontSize, UnitTypeEnum.Point, 10));

			// SemiBold and heavier map to bold, Medium and lighter to regular; unknown weights
			// warn.
			string fontWeight = GetString(styleNode, "FontWeight", "Default");
			switch (fontWeight)
			{
				case "Default":
				case "Thin":
				case "ExtraLight":
				case "Normal":
				case "Medium":
					break;
				case "SemiBold":
				case "Bold":
				case "ExtraBold":
				case "Heavy":
					SetStyleProp(style, BaseStyle.SP_FontBold, true);
					break;
				default:
					AddWarning(WarningLevel.Medium, Strings.RdlImporter.UnknownElementValue, fontWeight, "FontWeight", GetNodePath(styleNode));
					break;
			}

			string textDecoration = GetString(styleNode, "TextDecoration", "Default");
			switch (textDecoration)
			{
				case "Default":
				case "None":
					break;
				case "Underline":
					SetStyleProp(style, BaseStyle.SP_FontUnderscore, true);
					break;
				case "LineThrough":
					SetStyleProp(style, BaseStyle.SP_FontStrikeout, true);
					break;
				default:
					AddWarning(WarningLevel.Medium, Strings.RdlImporter.UnknownElementValue, textDecoration, "TextDecoration", GetNodePath(styleNode));
					break;
			}
		}

		private void LoadShadow(Style style, XmlNode prop)
		{
			// The cast holds because GetSize returns either a LengthAbs or the Empty default. An
			// empty offset means no shadow and no shadow colour.
			LengthAbs	shadowOffset = (LengthAbs)GetSize(prop, "ShadowOffset", LengthAbs.Predefined.Empty);
			if (!shadowOffset.IsEmpty)
			{
				SetStyleProp(style, BaseStyle.SP_ShadowLength, shadowOffset);
				SetStyleColor(style, BaseStyle.SP_ShadowColor, prop, "ShadowColor", s_DefShadowColor);
			}
		}

		/// <summary>
		/// Applies a Style element in a fixed order: borders, background, background image, font,
		/// foreground colour, padding, alignment, shadow. Missing padding passes null, which resets
		/// a non-null default. TextAlign defaults to Left and VerticalAlign to Top. In Vertical
		/// writing mode the text is turned by 270 degrees and Top and Bottom swap, so Vertical with
		/// Top gives Bottom.
		/// </summary>
		private void LoadStyle(Style style, XmlNode prop)
		{
			LoadBorders(style, prop);
			LoadBackground(style, prop);
			LoadBackgroundImage(style, prop);
			LoadFont(style, prop);

			SetStyleColor(style, BaseStyle.SP_FgColor, prop, "Color", Utils.BlackColor);

			SetStyleProp(style, BaseStyle.SP_PaddingLeft, GetSize(prop, "PaddingLeft", null));
			SetStyleProp(style, BaseStyle.SP_PaddingTop, GetSize(prop, "PaddingTop", null));
			SetStyleProp(style, BaseStyle.SP_PaddingRight, GetSize(prop, "PaddingRight", null));
			SetStyleProp(style, BaseStyle.SP_PaddingBottom, GetSize(prop, "PaddingBottom", null));

			AlignHorzEnum horz = (AlignHorzEnum)GetEnum(prop, "TextAlign", AlignHorzEnum.Left, false,
				"Default", AlignHorzEnum.Left, "General", AlignHorzEnum.Left, "Left", AlignHorzEnum.Left, "Center", AlignHorzEnum.Center, "Right", AlignHorzEnum.Right);
			AlignVertEnum vert = (AlignVertEnum)GetEnum(prop, "VerticalAlign", AlignVertEnum.Top, false,
				"Default", AlignVertEnum.Top, "Top", AlignVertEnum.Top, "Middle", AlignVertEnum.Center, "Bottom", AlignVertEnum.Bottom);
			string writingMode = GetString(prop, "WritingMode", "Default");
			switch (writingMode)
			{
				case "Default":
				case "Horizontal":
					break;

				case "Vertical":
					SetStyleProp(style, BaseStyle.SP_HorzAlign, horz);
					switch (vert)
					{
						case AlignVertEnum.Bottom:
							vert = AlignVertEnum.Top;
							break;
						case AlignVertEnum.Top:
							vert = AlignVertEnum.Bottom;
							break;
					}
					style.TextAngle = 270;
					break;
			}
			SetStyleProp(style, BaseStyle.SP_HorzAlign, horz);
			SetStyleProp(style, BaseStyle.SP_VertAlign, vert);

			LoadShadow(style, prop);
		}

		/// <summary>
		/// All three overloads do nothing when the element is absent and always return true.
		/// </summary>
		private bool LoadStyle(RenderObject ro, XmlNode parentNode, string propName)
		{
			XmlNode node = SelectSingleNode(parentNode, propName);
			if (node != null)
				LoadStyle(ro.Style, node);
			return true;
		}

		private bool LoadStyle(ParagraphObject po, XmlNode parentNode, string propName)
		{
			XmlNode node = SelectSingleNode(parentNode, propName);
			if (node != null)
				LoadStyle(po.Style, node);
			return true;
		}

		private bool LoadStyle(Style style, XmlNode parentNode, string propName)
		{
			XmlNode node = SelectSingleNode(parentNode, propName);
			if (node != null)
				LoadStyle(style, node);
			return true;
		}
		#endregion

		/// <summary>
		/// Each SortExpression Value loses its leading '='. An empty Value is skipped with a
		/// warning, and Direction defaults to Ascending without a warning.
		/// </summary>
		private void LoadSorting(C1.FenleVel.DataBinding.C1DataBinding dataBinding, XmlNode parentNode, string propName)
		{
			XmlNode nodeSortItems = SelectSingleNode(parentNode, propName);
			if (nodeSortItems == null)
				return;
			XmlNodeList nodeSortItemList = SelectNodes(nodeSortItems, "SortExpression");
			foreach (XmlNode node in nodeSortItemList)
			{
				string value = GetExpr(node, "Value");
				if (string.IsNullOrEmpty(value))
				{
					AddWarning(WarningLevel.Medium, Strings.XmlImporterBase.ChildNodeNotFound, "Value", GetNodePath(node));
					continue;
				}
				SortDirectionEnum d = (C1.FenleVel.DataBinding.SortDirectionEnum)GetEnum(node, "Direction", SortDirectionEnum.Ascending, false,
					"Ascending", SortDirectionEnum.Ascending,
					"Descending", SortDirectionEnum.Descending);
				dataBinding.Sorting.Expressions.Add(value, d);
			}
		}

		#region Load Tablix
		/// <summary>
		/// Group page breaks only raise a warning; the group is left unchanged.
		/// </summary>
		private void LoadTablixPageBreak(XmlNode parentNode, string propName, C1.FenleVel.TableVectorGroup tvg)
		{
			string before = GetPageBreak(parentNode, propName);
			if (string.IsNullOrEmpty(before))
				return;
			AddWarning(WarningLevel.Medium, "PageBreaks for groups are not supported");
		}

		/// <summary>
		/// Walks one member of a row or column hierarchy recursively. curPos advances over vector
		/// positions along the hierarchy, one per leaf. curHeaderPos is the index across the other
		/// axis where this level's header cell goes, and each TablixHeader moves it on by one.
		/// After the children, the member's group covers startPos to curPos.
		/// </summary>
		private void LoadTablixMember(XmlNode memberNode, TableVectorCollection vectors, ref int curPos, int curHeaderPos, int curLevel, C1.FenleVel.DataBinding.DataSet dataSet)
		{
			// A member element with no children (a static member) takes one position but produces
			// no group.
			if (memberNode.ChildNodes.Count <= 0)
			{
				curPos++;
				return;
			}
			int startPos = curPos;
			XmlNode nodeTablixHeader = SelectSingleNode(memberNode, "TablixHeader");
			if (nodeTablixHeader != null)
			{
				XmlNodeList contentList = SelectNodes(nodeTablixHeader, @"CellContents\*");
				if (contentList != null && contentList.Count > 0)
				{
					RenderObject content = LoadReportItem(contentList[0]);
					if (content != null)
						vectors.FindOrCreateVector(curPos).GetCell(curHeaderPos).RenderObject = content;
				}
				curHeaderPos++;
			}

			// A member without nested members is a leaf and takes exactly one position.
			XmlNodeList memberList = SelectNodes(memberNode, @"TablixMembers\TablixMember");
			if (memberList.Count > 0)
			{
				foreach (XmlNode node in memberList)
					LoadTablixMember(node, vectors, ref curPos, curHeaderPos, curLevel + 1, dataSet);
			}
			else
				curPos++;

			TableVectorGroup tvg;
			// A group of the same range already exists when a member has a single child covering
			// the same positions. A hidden vector is then inserted at curPos so the outer group
			// gets a distinct range. Example: a child group at [2,1] makes the parent insert a
			// hidden vector at 3 and become [2,2]. Insert is used only inside the collection; at
			// the end, FindOrCreateVector extends it.
			if (vectors.Groups.FindGroup(startPos, curPos - startPos) == null)
			{
				tvg = vectors.Groups[startPos, curPos - startPos];
			}
			else
			{
				if (curPos < vectors.Count)
					vectors.Insert(curPos);
				vectors.FindOrCreateVector(curPos).Visible = false;
				curPos++;
				tvg = vectors.Groups[startPos, curPos - startPos];
			}

			XmlNode nodeGroup = SelectSingleNode(memberNode, "Group");
			if (nodeGroup != null)
			{
				// Binds the group to the Tablix data set, which may be null when DataSetName was
				// missing or not found.
				tvg.DataBinding.DataSource = dataSet;
				tvg.DataBinding.Name = GetName(nodeGroup);

				XmlNodeList nodeGroupingItems = SelectNodes(nodeGroup, @"GroupExpressions\GroupExpression");
				if (nodeGroupingItems != null && nodeGroupingItems.Count > 0)
				{
					foreach (XmlNode node in nodeGroupingItems)
						tvg.DataBinding.Grouping.Expressions.Add(GetExpr(node));

					if (nodeTablixHeader != null)
					{
						// The header cell sits one index before the current header position,
						// because that position was already advanced past this member's header.
						int curHeaderPos2 = curHeaderPos - 1;
						tvg.SpanVectors = new int[] { curHeaderPos2 };
						// Cells are addressed as row then column. For row groups the header cell
						// is at (group row, header column); for column groups at (header row,
						// group column). The first non-empty one found is marked
						// CellSplitBehaviorEnum.Copy.
						if (vectors == vectors.Owner.Rows)
						{
							for (int i = 0; i < tvg.Count; i++)
							{
								TableCell tc = vectors.Owner.Cells.FindCell(tvg.Position + i, curHeaderPos2);
								if (tc != null && tc.RenderObject != null)
								{
									tc.VertSplitBehavior = CellSplitBehaviorEnum.Copy;
									break;
								}
							}
						}
						else
						{
							for (int i = 0; i < tvg.Count; i++)
							{
								TableCell tc = vectors.Owner.Cells.FindCell(curHeaderPos2, tvg.Position + i);
								if (tc != null && tc.RenderObject != null)
								{
									tc.HorzSplitBehavior = CellSplitBehaviorEnum.Copy;
									break;
								}
							}
						}
					}
				}

				LoadTablixPageBreak(nodeGroup, "PageBreak", tvg);
				// Sort expressions are read from the member element, not from its Group.
				LoadSorting(tvg.DataBinding, memberNode, "SortExpressions");

				string mapLabel = GetString(nodeGroup, "DocumentMapLabel", null);
				if (!string.IsNullOrEmpty(mapLabel))
					tvg.DataBinding.OutlineText = GetExprText(mapLabel);
			}
		}

		/// <summary>
		/// Column positions start after the header columns produced by the row hierarchy, so
		/// headerCount here is the row-header count.
		/// </summary>
		private void LoadColumnTablixMembers(RenderTable table, XmlNode tableNode, C1.FenleVel.DataBinding.DataSet dataSet, int headerCount)
		{
			XmlNodeList columnMemberListItems = SelectNodes(tableNode, @"TablixColumnHierarchy\TablixMembers\TablixMember");
			int curPos = headerCount;
			foreach (XmlNode node in columnMemberListItems)
				LoadTablixMember(node, table.Cols, ref curPos, 0, 1, dataSet);
		}

		/// <summary>
		/// Row positions start after the header rows produced by the column hierarchy.
		/// </summary>
		private void LoadRowTablixMembers(RenderTable table, XmlNode tableNode, C1.FenleVel.DataBinding.DataSet dataSet, int headerCount)
		{
			XmlNodeList rowMemberListItems = SelectNodes(tableNode, @"TablixRowHierarchy\TablixMembers\TablixMember");
			int curPos = headerCount;
			foreach (XmlNode node in rowMemberListItems)
				LoadTablixMember(node, table.Rows, ref curPos, 0, 1, dataSet);
		}

		/// <summary>
		/// Body column i maps to table column rowHeaderCount + i, and body row i to table row
		/// colHeaderCount + i. A cell is created only when it has content or a span other than 1.
		/// If CellContents holds several items, the last one wins. Row heights are not put on the
		/// rows; each item in an absolute-height row gets that height through BuildSize with its
		/// recorded flags. Example: a 0.25in row with a text box that can grow gives Max(0.25in,
		/// Auto).
		/// </summary>
		private void LoadTablixBody(RenderTable table, XmlNode parentNode, string propName, int rowHeaderCount, int colHeaderCount)
		{
			XmlNode nodeBody = SelectSingleNode(parentNode, propName);
			if (nodeBody == null)
				return;

			XmlNodeList nodeColumns		= SelectNodes(nodeBody, @"TablixColumns\TablixColumn");
			int columnCount				= nodeColumns.Count;
			for (int i = 0; i < columnCount; i++)
				table.Cols[rowHeaderCount + i].Width = (Unit)GetSize(nodeColumns[i], "Width", LengthBase.Auto);

			XmlNodeList nodeRows		= SelectNodes(nodeBody, @"TablixRows\TablixRow");
			int rowCount				= nodeRows.Count;

			for (int i = 0; i < rowCount; i++)
			{
				XmlNodeList nodeCells	= SelectNodes(nodeRows[i], @"TablixCells\TablixCell");

				RenderObject ro			= null;
				for (int j = 0; j < nodeCells.Count; j++)
				{
					int colSpan			= 1;
					int rowSpan			= 1;
					ro					= null;

					XmlNodeList nodeContents = SelectNodes(nodeCells[j], @"CellContents\*");
					foreach (XmlNode node in nodeContents)
					{
						switch (node.Name)
						{
							case "ColSpan":
								colSpan	= GetInt(node, 1);
								break;
							case "RowSpan":
								rowSpan	= GetInt(node, 1);
								break;
							default:
								ro = LoadReportItem(node);
								break;
						}
					}

					if (ro != null || colSpan != 1 || rowSpan != 1)
					{
						TableCell cell = table.Cells[colHeaderCount + i, rowHeaderCount + j];
						cell.RenderObject = ro;
						cell.SpanCols = colSpan;
						cell.SpanRows = rowSpan;
					}
				}
			}

			for (int i = 0; i < rowCount; i++)
			{
				LengthBase height = GetSize(nodeRows[i], "Height", LengthBase.Auto);
				if (height.IsAbs)
				{
					for (int j = 0; j < columnCount; j++)
					{
						TableCell tc = table.Cells.FindCell(colHeaderCount + i, rowHeaderCount + j);
						if (tc != null && tc.RenderObject != null)
						{
							RenderObjectProps rop = GetRenderObjectProps(tc.RenderObject);
							tc.RenderObject.Height = (Unit)BuildSize(height, rop.CanGrow, rop.CanShrink);
						}
					}
				}
			}
		}

		/// <summary>
		/// Follows only the first member at each level of the column hierarchy. Each level with a
		/// TablixHeader takes one table row, whose height comes from the header Size. Example: two
		/// nested header levels set rows 0 and 1 and return 2.
		/// </summary>
		private int LoadHeaderCols(RenderTable table, XmlNode tableNode)
		{
			int count = 0;
			for (XmlNode node = SelectSingleNode(tableNode, @"TablixColumnHierarchy\TablixMembers\TablixMember"); node != null; node = SelectSingleNode(node, @"TablixMembers\TablixMember"))
			{
				XmlNode nodeTablixHeader = SelectSingleNode(node, "TablixHeader");
				if (nodeTablixHeader != null)
				{
					table.Rows[count].Height = (Unit)GetSize(nodeTablixHeader, "Size", LengthBase.Auto);
					count++;
				}
			}
			return count;
		}

		/// <summary>
		/// Same walk over the row hierarchy: each header level takes one table column, sized by its
		/// Size.
		/// </summary>
		private int LoadHeaderRows(RenderTable table, XmlNode tableNode)
		{
			int count = 0;
			for (XmlNode node = SelectSingleNode(tableNode, @"TablixRowHierarchy\TablixMembers\TablixMember"); node != null; node = SelectSingleNode(node, @"TablixMembers\TablixMember"))
			{
				XmlNode nodeTablixHeader = SelectSingleNode(node, "TablixHeader");
				if (nodeTablixHeader != null)
				{
					table.Cols[count].Width = (Unit)GetSize(nodeTablixHeader, "Size", LengthBase.Auto);
					count++;
				}
			}
			return count;
		}

		/// <summary>
		/// The table is forced to Auto size after the common props have recorded the RDL size.
		/// Header counts are computed first because the body and member loaders offset their
		/// indexes by them. Members load last, after the data set lookup, so every group can be
		/// bound to it.
		/// </summary>
		internal RenderObject LoadTablix(XmlNode node)
		{
			RenderTable ro			= new RenderTable(Document);
			LoadReportItemCommonProps(ro, node);
			ro.Width				= Unit.Auto;
			ro.Height				= Unit.Auto;

			// load headers		
			int headerCols			= LoadHeaderCols(ro, node);
			int headerRows			= LoadHeaderRows(ro, node);

			// load body
			LoadTablixBody(ro, node, "TablixBody", headerRows, headerCols);

			// load datasourcename
			C1.FenleVel.DataBinding.DataSet dataSet = null;
			string dataSetName		= GetString(node, "DataSetName", null);
			if (!string.IsNullOrEmpty(dataSetName))
			{
				dataSet				= Document.DataSchema.DataSets.FindByName(dataSetName);
				if (dataSet == null)
					AddWarning(WarningLevel.Medium, Strings.RdlImporter.ObjectNotFound, dataSetName);
			}
			else
				AddWarning(WarningLevel.Medium, Strings.XmlImporterBase.ChildNodeNotFound, "DataSetName", GetNodePath(node));

			// load column members		
			LoadColumnTablixMembers(ro, node, dataSet, headerRows);

			// load row members
			LoadRowTablixMembers(ro, node, dataSet, headerCols);

			return ro;
		}
		#endregion

		#region Text Box
		/// <summary>
		/// CanGrow defaults to true and CanShrink to false, so a text box without these elements
		/// keeps at least its RDL height. The height is rewritten through BuildSize, while _objects
		/// keeps the original.
		/// </summary>
		private void LoadTextBoxCommonProps(RenderObject ro, XmlNode node)
		{
			LoadReportItemCommonProps(ro, node);
			
			bool canGrow = GetBool(node, "CanGrow", true);
			bool canShrink = GetBool(node, "CanShrink", false);
			SetRenderObjectProps(ro, canGrow, canShrink);

			ro.Height = (Unit)BuildSize(ro.Height.AsUnit, canGrow, canShrink);

			bool keptogether = GetBool(node, "KeepTogether", false);
			ro.SplitVertBehavior = keptogether ? SplitBehaviorEnum.KeepTogether : SplitBehaviorEnum.SplitIfNeeded;
		}

		/// <summary>
		/// Left and right indents replace the padding that the text box style may already have set.
		/// The hanging indent becomes the text indent, and paragraph spacing sets the top and
		/// bottom spacing. The paragraph's own Style is applied last.
		/// </summary>
		private void LoadTextBoxParagraphProps(RenderTextBase rt, XmlNode node)
		{
			LengthBase left			= GetSize(node, "LeftIndent", LengthAbs.Predefined.Empty);
			if (!left.IsEmpty)
				rt.Style.Padding.Left = (Unit)left;
			LengthBase right		= GetSize(node, "RightIndent", LengthAbs.Predefined.Empty);
			if (!right.IsEmpty)
				rt.Style.Padding.Right = (Unit)right;
			LengthBase hanging		= GetSize(node, "HangingIndent", LengthAbs.Predefined.Empty);
			if (!hanging.IsEmpty)
				rt.Style.TextIndent = (Unit)hanging;
			LengthBase before		= GetSize(node, "SpaceBefore", LengthAbs.Predefined.Empty);
			if (!before.IsEmpty)
				rt.Style.Spacing.Top = (Unit)before;
			LengthBase after		= GetSize(node, "SpaceAfter", LengthAbs.Predefined.Empty);
			if (!after.IsEmpty)
				rt.Style.Spacing.Bottom = (Unit)after;

			LoadStyle(rt, node, "Style");
		}

		/// <summary>
		/// EvaluationMode Expression wraps the whole Value in tag brackets without removing any
		/// '='. Constant keeps the text literally, even when it starts with '='. Without the
		/// attribute, GetExprText decides from the leading '='. A null Value gives null, or just
		/// the brackets in Expression mode.
		/// </summary>
		private void LoadTextBoxTextRunProps(XmlNode node, out string text, out C1LinkTarget linkTarget)
		{
			linkTarget	= LoadLinkTarget(node);

			string value = GetString(node, "Value", null);
			XmlAttribute attrEval = node.Attributes["EvaluationMode"];
			string eval = attrEval == null ? null : attrEval.Value;
			if (eval == "Expression")
				text = Document.TagOpenParen + value + Document.TagCloseParen;
			else if (eval == "Constant")
				text = value;
			else
				text = GetExprText(value);
		}

		/// <summary>
		/// The run's style is applied after the box and paragraph styles, so its font and colour
		/// win. A run hyperlink replaces any hyperlink taken from the text box.
		/// </summary>
		private RenderObject LoadTextBoxAsRenderText(XmlNode node, XmlNode paragraphNode, XmlNode textRunNode)
		{
			RenderText ro	= new RenderText(Document);

			LoadTextBoxCommonProps(ro, node);

			if (paragraphNode != null)
				LoadTextBoxParagraphProps(ro, paragraphNode);
			if (textRunNode != null)
			{
				string text;
				C1LinkTarget linkTarget;
				LoadTextBoxTextRunProps(textRunNode, out text, out linkTarget);
				ro.Text = text;
				if (linkTarget != null)
					ro.Hyperlink = new C1Hyperlink(linkTarget);
				LoadStyle(ro, textRunNode, "Style");
			}

			return ro;
		}

		/// <summary>
		/// Each run becomes its own ParagraphText with its own style and hyperlink inside one
		/// paragraph.
		/// </summary>
		private RenderObject LoadTextBoxAsRenderParagraph(XmlNode node, XmlNode paragraphNode, XmlNodeList textRuns)
		{
			RenderParagraph ro	= new RenderParagraph(Document);

			LoadTextBoxCommonProps(ro, node);
			if (paragraphNode != null)
				LoadTextBoxParagraphProps(ro, paragraphNode);
			if (textRuns != null)
			{
				foreach (XmlNode textRunNode in textRuns)
				{
					ParagraphText text = new ParagraphText();
					string s;
					C1LinkTarget linkTarget;
					LoadTextBoxTextRunProps(textRunNode, out s, out linkTarget);
					text.Text = s;
					if (linkTarget != null)
						text.Hyperlink = new C1Hyperlink(linkTarget);
					LoadStyle(text, textRunNode, "Style");
					ro.Content.Add(text);
				}
			}
			return ro;
		}

		/// <summary>
		/// Each paragraph becomes a child paragraph that may split. Paragraph props are applied to
		/// that child, not to the enclosing area.
		/// </summary>
		private RenderObject LoadTextBoxAsRenderArea(XmlNode node, XmlNodeList paragraphs)
		{
			RenderArea ro = new RenderArea(Document);

			LoadTextBoxCommonProps(ro, node);

			foreach (XmlNode paragraphNode in paragraphs)
			{
				RenderParagraph rp		= new RenderParagraph(Document);
				rp.SplitVertBehavior	= SplitBehaviorEnum.SplitIfNeeded;

				LoadTextBoxParagraphProps(rp, paragraphNode);

				XmlNodeList textRuns = SelectNodes(paragraphNode, @"TextRuns\TextRun");
				if (textRuns != null)
				{
					foreach (XmlNode textRunNode in textRuns)
					{
						ParagraphText t = new ParagraphText();
						string s;
						C1LinkTarget linkTarget;
						LoadTextBoxTextRunProps(textRunNode, out s, out linkTarget);
						t.Text = s;
						if (linkTarget != null)
							t.Hyperlink = new C1Hyperlink(linkTarget);
						LoadStyle(t, textRunNode, "Style");
						rp.Content.Add(t);
					}
				}
				
				ro.Children.Add(rp);
			}

			return ro;
		}

		/// <summary>
		/// More than one paragraph gives an area of paragraphs. No paragraph gives an empty text
		/// object with the box props only. One paragraph with several runs gives a single rich
		/// paragraph. Otherwise a plain text object is built from the single run, or from none.
		/// </summary>
		internal RenderObject LoadTextBox(XmlNode node)
		{
			XmlNodeList paragraphs = SelectNodes(node, @"Paragraphs\Paragraph");
			if (paragraphs.Count > 1)
				return LoadTextBoxAsRenderArea(node, paragraphs);

			if (paragraphs.Count <= 0)
				return LoadTextBoxAsRenderText(node, null, null);

			XmlNodeList textRuns = SelectNodes(paragraphs[0], @"TextRuns\TextRun");
			if (textRuns.Count > 1)
				return LoadTextBoxAsRenderParagraph(node, paragraphs[0], textRuns);

			return LoadTextBoxAsRenderText(node, paragraphs[0], textRuns.Count > 0 ? textRuns[0] : null);
		}
		#endregion
		#endregion
	}
}
