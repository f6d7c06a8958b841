#region Imports

using System;
using System.ComponentModel;
using System.Xml.Serialization;
#if !PRINT_CORE
using C1.WPF.TalleRen;
#endif
using C1.FenleVel;
using C1.FenleVel.Serialization;
using C1.FenleVel.Localization;
using System.Collections.Generic;
using C1.FendaRio.Rdl2008;
using C1.FendaRio.Rdl2008.Scripting;
using C1.Util.Licensing;

using FC = C1.FendaRio.FixedConverter;
using CC = C1.FenleVel.Utils;
using System.Windows.Documents;
using System.Reflection;

using Strings = C1.FenleVel.Localization.Strings;
#endregion

#pragma warning disable 1591

namespace C1.FendaRio.Rdl2008
{
	[System.ComponentModel.Designer("C1.FendaRio.Rdl2008.Design.FendaRioReportDesigner, C1.TalleRen.4.Design, Version=4.5.20212.513")]
	[C1ClassSerialization(true)]
	[System.Drawing.ToolboxBitmap(typeof(C1PrintDocument), "RDL.RDL2008.FendaRioReport.png")]
	[LicenseProvider]
	public class FendaRioReport : FendaRioReportBase, IReportElementOwner, ICollectionOwner, IScriptHostOwner, IProgressNotify
	{
		private static readonly ReportSize c_DefWidth = new ReportSize(ReportSizeType.Point, 432);

		private const int c_DefAutoRefresh = 0;

		private const bool c_DefDeferVariableEvaluation = false;

		private const bool c_DefConsumeContainerWhitespace = false;

		private const DataElementStyle c_DefDataElementStyle = DataElementStyle.Attribute;

		private const bool c_DefShowParametersInputDialog = true;

		private const int c_DefMaxRecords = 0;

		#region Process stages
		/// <summary>
		/// Each stage owns a slice of overall progress from 0 to 1, and the slices follow each
		/// other without gaps. Creating the document takes the largest share, 0.4 to 0.8. If a
		/// stage is added or reordered, the neighbouring bounds must be shifted so the slices still
		/// chain up to 1.
		/// </summary>
		private static readonly ProgressStage s_CreatingReportRuntime = new ProgressStage("Creating report runtime", 0, 0.05);
		private static readonly ProgressStage s_ResolveReportParameters = new ProgressStage("Resolve report parameters", 0.05, 0.1);
		private static readonly ProgressStage s_CreatingDataRuntime = new ProgressStage("Creating data runtime", 0.1, 0.25);
		private static readonly ProgressStage s_CreatingBodyContext = new ProgressStage("Creating BodyContext", 0.25, 0.3);
		private static readonly ProgressStage s_UpdatingDataVisibility = new ProgressStage("Updating data visibility", 0.3, 0.4);
		private static readonly ProgressStage s_CreatingDocument = new ProgressStage("Creating document", 0.4, 0.8);
		private static readonly ProgressStage s_GeneratingDocument = new ProgressStage("Generating document", 0.8, 1);
		#endregion

		/// <summary>
		/// Serialization wrapper used only for the RDL2010 layout. It has no state of its own and
		/// forwards to its owner report.
		/// </summary>
		[C1ClassSerialization(true)]
		private class ReportSections
		{
			public FendaRioReport Owner;

			public ReportSections(FendaRioReport owner)
			{
				Owner = owner;
			}

			[XmlElement("ReportSection")]
			[C1TypeSerialization(C1TypeSerializationEnum.Content)]
			public ReportSection ReportSection
			{
				// A new wrapper is built on every get. It reads and writes straight through to the
				// owner's fields, so nothing is ever stored in it.
				get { return new ReportSection(Owner); }
			}
		}

		/// <summary>
		/// Maps the RDL2010 ReportSection element onto the report's own body, page, width and data
		/// element name fields. Both file layouts therefore share one set of fields.
		/// </summary>
		[C1ClassSerialization(true)]
		private class ReportSection
		{
			public FendaRioReport Owner;

			public ReportSection(FendaRioReport owner)
			{
				Owner = owner;
			}

			[XmlElement("Body")]
			[C1TypeSerialization(C1TypeSerializationEnum.Content)]
			public Body Body
			{
				get { return Owner._body; }
				set { Owner._body = value; }
			}

			[XmlElement("Page")]
			[C1TypeSerialization(C1TypeSerializationEnum.Content)]
			public Page Page
			{
				get { return Owner._page; }
				set { Owner._page = value; }
			}

			[XmlElement("Width")]
			public ReportSize Width
			{
				get { return Owner._width; }
				set { Owner._width = value; }
			}

			[XmlElement("DataElementName")]
			public string DataElementName
			{
				get { return Owner._dataElementName; }
				set { Owner._dataElementName = value; }
			}
		}

		#region Type serialization stuff

		private struct Alias
		{
			public Type Type;

			public string Name;

			public Alias(Type type, string name)
			{
				Type = type;
				Name = name;
			}
		}

		/// <summary>
		/// Maps each element type to the XML element name the serializer uses. A type that is
		/// missing here cannot be read or written under its element name.
		/// </summary>
		private static readonly Alias[] s_Aliases = new Alias[]
																		{
																			new Alias(typeof(FendaRioReport), "Report"),
																			new Alias(typeof(Drillthrough), "Drillthrough"),
																			new Alias(typeof(Action), "Action"),
																			new Alias(typeof(Actions), "Actions"),
																			new Alias(typeof(ActionInfo), "ActionInfo"),
                                                                                                new Alias(typeof(Body), "Body"),
																			new Alias(typeof(Class), "Class"),
																			new Alias(typeof(Classes), "Classes"),
																			new Alias(typeof(CodeModule), "CodeModule"),
																			new Alias(typeof(CodeModules), "CodeModules"),
																			new Alias(typeof(CustomPropertyData), "CustomProperty"),
																			new Alias(typeof(CustomPropertiesData), "CustomProperties"),
                                                                                                new Alias(typeof(QueryParameter), "QueryParameter"),
																			new Alias(typeof(QueryParameters), "QueryParameters"),
																			new Alias(typeof(Query), "Query"),
																			new Alias(typeof(Field), "Field"),
																			new Alias(typeof(Fields), "Fields"),
																			new Alias(typeof(Filter), "Filter"),
																			new Alias(typeof(Filters), "Filters"),
																			new Alias(typeof(DataSet), "DataSet"),
																			new Alias(typeof(DataSets), "DataSets"),
																			new Alias(typeof(ConnectionProperties), "ConnectionProperties"),
																			new Alias(typeof(DataSource), "DataSource"),
																			new Alias(typeof(DataSources), "DataSources"),
																			new Alias(typeof(Group), "Group"),
																			new Alias(typeof(PageHeader), "PageHeader"),
																			new Alias(typeof(PageFooter), "PageFooter"),
																			new Alias(typeof(Page), "Page"),
																			new Alias(typeof(PageBreak), "PageBreak"),
																			new Alias(typeof(Parameter), "Parameter"),
																			new Alias(typeof(Parameters), "Parameters"),
																			new Alias(typeof(DataSetReference), "DataSetReference"),
																			new Alias(typeof(DefaultValue), "DefaultValue"),
																			new Alias(typeof(ParameterValue), "ParameterValue"),
																			new Alias(typeof(ParameterValues), "ParameterValues"),
																			new Alias(typeof(ValidValues), "ValidValues"),
																			new Alias(typeof(ReportParameter), "ReportParameter"),
																			new Alias(typeof(ReportParameters), "ReportParameters"),
																			new Alias(typeof(SortExpression), "SortExpression"),
																			new Alias(typeof(SortExpressions), "SortExpressions"),
																			new Alias(typeof(Style), "Style"),
																			new Alias(typeof(Variable), "Variable"),
																			new Alias(typeof(Variables), "Variables"),
																			new Alias(typeof(Visibility), "Visibility"),
																			new Alias(typeof(EmbeddedImage), "EmbeddedImage"),
																			new Alias(typeof(EmbeddedImages), "EmbeddedImages"),
																			new Alias(typeof(Image), "Image"),
																			new Alias(typeof(Line), "Line"),
																			new Alias(typeof(Rectangle), "Rectangle"),
																			new Alias(typeof(Subreport), "Subreport"),
																			new Alias(typeof(Tablix), "Tablix"),
																			new Alias(typeof(CellContents), "CellContents"),
																			new Alias(typeof(TablixCornerCell), "TablixCornerCell"),
																			new Alias(typeof(TablixCornerRow), "TablixCornerRow"),
																			new Alias(typeof(TablixCornerRows), "TablixCornerRows"),
																			new Alias(typeof(TablixCorner), "TablixCorner"),
																			new Alias(typeof(TablixColumn), "TablixColumn"),
																			new Alias(typeof(TablixColumns), "TablixColumns"),
																			new Alias(typeof(TablixRow), "TablixRow"),
																			new Alias(typeof(TablixRows), "TablixRows"),
																			new Alias(typeof(TablixCell), "TablixCell"),
																			new Alias(typeof(TablixCells), "TablixCells"),
																			new Alias(typeof(TablixBody), "TablixBody"),
																			new Alias(typeof(TablixHeader), "TablixHeader"),
																			new Alias(typeof(TablixMember), "TablixMember"),
																			new Alias(typeof(TablixMembers), "TablixMembers"),
																			new Alias(typeof(TablixHierarchy), "TablixHierarchy"),
																			new Alias(typeof(Textbox), "Textbox"),
																			new Alias(typeof(ToggleImage), "ToggleImage"),
																			new Alias(typeof(UserSort), "UserSort"),


																			new Alias(typeof(TextRun), "TextRun"),
																			new Alias(typeof(TextRuns), "TextRuns"),
																			new Alias(typeof(Paragraph), "Paragraph"),
																			new Alias(typeof(Paragraphs), "Paragraphs"),

																			new Alias(typeof(ChartAxisTitle), "ChartAxisTitle"),
																			new Alias(typeof(ChartAxisScaleBreak), "ChartAxisScaleBreak"),
																			new Alias(typeof(ChartGridLines), "ChartGridLines"),
																			new Alias(typeof(ChartTickMarks), "ChartTickMarks"),
																			new Alias(typeof(ChartStripLine), "ChartStripLine"),
																			new Alias(typeof(ChartStripLines), "ChartStripLines"),
																			new Alias(typeof(ChartAxis), "ChartAxis"),
																			new Alias(typeof(ChartAxes), "ChartAxes"),
																			new Alias(typeof(ChartThreeDProperties), "ChartThreeDProperties"),
																			new Alias(typeof(ChartElementPosition), "ChartElementPosition"),
																			new Alias(typeof(ChartAlignType), "ChartAlignType"),
																			new Alias(typeof(ChartBorderSkin), "ChartBorderSkin"),
																			new Alias(typeof(ChartTitle), "ChartTitle"),
																			new Alias(typeof(ChartTitles), "ChartTitles"),
																			new Alias(typeof(ChartNoDataMessage), "ChartNoDataMessage"),
																			new Alias(typeof(ChartLegendTitle), "ChartLegendTitle"),
																			new Alias(typeof(ChartLegend), "ChartLegend"),
																			new Alias(typeof(ChartLegends), "ChartLegends"),
																			new Alias(typeof(ChartArea), "ChartArea"),
																			new Alias(typeof(ChartAreas), "ChartAreas"),
																			new Alias(typeof(ChartMember), "ChartMember"),
																			new Alias(typeof(ChartMembers), "ChartMembers"),
																			new Alias(typeof(ChartHierarchy), "ChartHierarchy"),
				
																			new Alias(typeof(ChartDataPointValues), "ChartDataPointValues"),
																			new Alias(typeof(ChartDataLabel), "ChartDataLabel"),
																			new Alias(typeof(ChartMarker), "ChartMarker"),
																			new Alias(typeof(ChartItemInLegend), "ChartItemInLegend"),
																			new Alias(typeof(ChartDataPoint), "ChartDataPoint"),
																			new Alias(typeof(ChartDataPoints), "ChartDataPoints"),
																			new Alias(typeof(ChartEmptyPoints), "ChartEmptyPoints"),
																			new Alias(typeof(ChartNoMoveDirections), "ChartNoMoveDirections"),
																			new Alias(typeof(ChartSmartLabel), "ChartSmartLabel"),

																			new Alias(typeof(ChartSeries), "ChartSeries"),
																			new Alias(typeof(ChartSeriesCollection), "ChartSeriesCollection"),

																			new Alias(typeof(ChartFormulaParameter), "ChartFormulaParameter"),
																			new Alias(typeof(ChartFormulaParameters), "ChartFormulaParameters"),
																			new Alias(typeof(ChartDerivedSeries), "ChartDerivedSeries"),
																			new Alias(typeof(ChartDerivedSeriesCollection), "ChartDerivedSeriesCollection"),
																			new Alias(typeof(ChartData), "ChartData"),
																			new Alias(typeof(Chart), "Chart"),

																			new Alias(typeof (ChartCustomPaletteColor), "ChartCustomPaletteColor"),
																		};
		#endregion

		#region Private data fields

		[XmlElement("Description")]
		private string _description;

		[XmlElement("Author")]
		private string _author;

		/// <summary>
		/// DefaultValue lets the serializer leave the element out when it holds the default.
		/// </summary>
		[XmlElement("AutoRefresh")]
		[DefaultValue(c_DefAutoRefresh)]
		private int _autoRefresh;

		[XmlElement("DataSources")]
		[C1TypeSerialization(C1TypeSerializationEnum.Content)]
		private DataSources _dataSources;

		[XmlElement("DataSets")]
		[C1TypeSerialization(C1TypeSerializationEnum.Content)]
		private DataSets _dataSets;

		[XmlElement("Body")]
		[C1TypeSerialization(C1TypeSerializationEnum.Content)]
		private Body _body;

		[XmlElement("ReportParameters")]
		[C1TypeSerialization(C1TypeSerializationEnum.Content)]
		private ReportParameters _reportParameters;

		private CustomProperties _customProperties;

		[XmlElement("Code")]
		private string _code;

		[XmlElement("Width")]
		private ReportSize _width;

		[XmlElement("Page")]
		[C1TypeSerialization(C1TypeSerializationEnum.Content)]
		private Page _page;

		[XmlElement("EmbeddedImages")]
		[C1TypeSerialization(C1TypeSerializationEnum.Content)]
		private EmbeddedImages _embeddedImages;

		[XmlElement("Language")]
		private RdlString _language;

		[XmlElement("CodeModules")]
		[C1TypeSerialization(C1TypeSerializationEnum.Content)]
		private CodeModules _codeModules;

		[XmlElement("Classes")]
		[C1TypeSerialization(C1TypeSerializationEnum.Content)]
		private Classes _classes;

		[XmlElement("Variables")]
		[C1TypeSerialization(C1TypeSerializationEnum.Content)]
		private Variables _variables;

		[XmlElement("DeferVariableEvaluation")]
		[DefaultValue(c_DefDeferVariableEvaluation)]
		private bool _deferVariableEvaluation;

		[XmlElement("ConsumeContainerWhitespace")]
		[DefaultValue(c_DefConsumeContainerWhitespace)]
		private bool _consumeContainerWhitespace;

		[XmlElement("DataTransform")]
		private string _dataTransform;

		[XmlElement("DataSchema")]
		private string _dataSchema;

		[XmlElement("DataElementName")]
		private string _dataElementName;

		[XmlElement("DataElementStyle")]
		[DefaultValue(c_DefDataElementStyle)]
		private DataElementStyle _dataElementStyle;

		/// <summary>
		/// This field and _maxRecords carry no XmlElement, so they are not written to the report
		/// file.
		/// </summary>
		private bool _showParametersInputDialog;

		private int _maxRecords;
		#endregion

		#region Private runtime fields

		private ReportItemList _reportItems;

		private RdlReportScriptEngine _scriptEngine;

		private ReportRuntimeBase _runtime;

		private StyleCache _styleCache;

		private EmbeddedImagesCache _embeddedImagesCache;

		private DataRuntime _dataRuntime;

		private BodyContext _bodyContext;

		private PageContext _pageContext;

		private ResolvedParameters _resolvedParameters;

		private Subreport _subreport;

		private bool _renderPageHeadersFooters;

		/// <summary>
		/// Adds embedded images to the document dictionary once per (report, image name) pair. Only
		/// the master report creates one, so a subreport's images land in the master's document.
		/// </summary>
		private class EmbeddedImagesCache
		{
			private FendaRioReport _owner;

			/// <summary>
			/// Keyed first by the report that holds the image. Two reports, say a master and its
			/// subreport, can then each have an image with the same name without clashing.
			/// </summary>
			private Dictionary<FendaRioReport, Dictionary<string, DictionaryImage>> _data = new Dictionary<FendaRioReport, Dictionary<string, DictionaryImage>>();

			public EmbeddedImagesCache(FendaRioReport owner)
			{
				_owner = owner;
			}

			public void Clear()
			{
				_data.Clear();
			}

			public string Add(FendaRioReport imageContainer, string imageName)
			{
				// An unknown name returns null and caches nothing, so the next call looks the name
				// up again.
				EmbeddedImage data = (EmbeddedImage)imageContainer.EmbeddedImages.FindByName(imageName);

				if (data == null)
				{
					return null;
				}

				Dictionary<string, DictionaryImage> reportData;

				if (!_data.TryGetValue(imageContainer, out reportData))
				{
					reportData = new Dictionary<string, DictionaryImage>();
					_data.Add(imageContainer, reportData);
				}

				DictionaryImage dimg;

				// On a cache hit the dictionary name found earlier is returned, and the image is
				// not added to the document a second time.
				if (!(reportData.TryGetValue(imageName, out dimg)))
				{
					System.Drawing.Image image = data.GetImage();

					// An image that cannot be loaded is not cached, so it is tried again on every
					// call.
					if (image == null)
					{
						return null;
					}

					// The document dictionary needs unique names, and names can collide across
					// reports. A number is appended until the name is free. For example, with
					// "Logo" and "Logo1" already taken, the image is stored as "Logo2".
					int postfix = 1;

					string dictName = imageName;

					while (_owner.Doc.Dictionary.ContainsItemName(dictName))
					{
						dictName = imageName + postfix.ToString();
						++postfix;
					}

					dimg = new DictionaryImage(dictName, image);
					_owner.Doc.Dictionary.Add(dimg);
					// Cached under the original report-level name, not the uniquified one, because
					// callers look images up by their report name.
					reportData.Add(imageName, dimg);
				}

				return dimg.Name;
			}
		}
		#endregion

		public FendaRioReport()
			: this(false)
		{
			// The parameterless constructor checks the license against the WPF provider.
#if PRINT_CORE // the WPF provider (src/WPF/TalleRen/ProviderInfoWPF.cs) retries against the WPF viewer BeldaTorViewer, out of the engine
			ProviderInfo.Validate(typeof(FendaRioReport), this); // as 018's TalleRen() checks
#else
			ProviderInfoWPF.Validate(typeof(FendaRioReport), this);
#endif
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public FendaRioReport(string runtimeKey)
			: this(false)
		{
			// When the key check fails or asks for a nag, the document is flagged to draw a
			// watermark. Nothing is flagged if the internal document does not exist yet.
			LicenseInfo li = ProviderInfo.Validate(typeof(C1PrintDocument), this, Assembly.GetExecutingAssembly(), runtimeKey);
			if (li == null || !li.IsValid || li.ShouldNag)
			{
				if (BeldaTorInternal != null)
				{
					BeldaTorInternal._addNagWatermark = true;
				}
			}
		}

		#region Serialize related stuff

		[XmlElement("CustomProperties")]
		[C1TypeSerialization(C1TypeSerializationEnum.None)]
		private CustomPropertiesData SerializeCustomProperties
		{
			// Custom properties are serialized through a data snapshot, not the live collection.
			get { return _customProperties.GetSerializeData(); }
			set { _customProperties.SetSerializeData(value); }
		}

		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private bool ShouldSerializeCustomProperties()
		{
			return _customProperties.ShouldSerialize();
		}

		[XmlElement("ReportSections")]
		[C1TypeSerialization(C1TypeSerializationEnum.Content)]
		private ReportSections SerializeReportSections
		{
			get { return new ReportSections(this); }
		}

		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private bool ShouldSerializeReportSections()
		{
			// In RDL2010 the body, page, width and data element name are written inside
			// ReportSections. In RDL2008 they are written as top-level elements, as the methods
			// below show. Exactly one of the two forms is written for a given version.
			return RdlVersion == RdlFormatVersion.RDL2010;
		}

		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private bool ShouldSerializeBody()
		{
			return RdlVersion == RdlFormatVersion.RDL2008;
		}

		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private bool ShouldSerializePage()
		{
			return RdlVersion == RdlFormatVersion.RDL2008;
		}

		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private bool ShouldSerializeWidth()
		{
			return RdlVersion == RdlFormatVersion.RDL2008;
		}

		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private bool ShouldSerializeDataElementName()
		{
			return RdlVersion == RdlFormatVersion.RDL2008;
		}
		#endregion

		#region Helpers
		/// <summary>
		/// Returns the predefined paper whose size matches within the FixedConverter tolerance, or
		/// null when none matches. A page of 8.5 x 11 in maps to a named kind, while an odd size
		/// falls through to Custom.
		/// </summary>
		private C1.FenleVel.C1PageSettings.Paper FindPredefinedPaperSize(ReportSize width, ReportSize height)
		{
			double w = width.ToDoc();
			double h = height.ToDoc();

			foreach (C1PageSettings.Paper p in C1PageSettings.PaperSizes)
			{
				// Both sides are converted to document units before comparing, so a match does not
				// depend on the units the report used.
				if (FC.EQ(w, p.Width.ConvertUnit(UnitTypeEnum.Document)) && FC.EQ(h, p.Height.ConvertUnit(UnitTypeEnum.Document)))
				{
					return p;
				}
			}

			return null;
		}

		/// <summary>
		/// Builds page settings from the report's Page definition and applies them to the document.
		/// </summary>
		private void InitDocumentPageLayout()
		{
			C1PageSettings pgs = new C1PageSettings();

			C1PageSettings.Paper p = FindPredefinedPaperSize(Page.PageWidth, Page.PageHeight);

			if (p != null)
			{
				pgs.PaperKind = p.Kind;
			}
			else
			{
				pgs.PaperKind = System.Drawing.Printing.PaperKind.Custom;
				// Width and height are set explicitly only for Custom paper. A known PaperKind
				// already implies them.
				pgs.Width = (Unit)Page.PageWidth;
				pgs.Height = (Unit)Page.PageHeight;
			}

			pgs.LeftMargin = (Unit)Page.LeftMargin;
			pgs.TopMargin = (Unit)Page.TopMargin;
			pgs.RightMargin = (Unit)Page.RightMargin;
			pgs.BottomMargin = (Unit)Page.BottomMargin;

			Doc.PageLayout.PageSettings = pgs;

			// The first and last page header flags are copied only when a header height is set.
			// Otherwise the document keeps its own defaults.
			if (!ReportSize.IsNullOrEmpty(Page.PageHeader.Height))
			{
				Doc.PageLayouts.PrintHeaderOnFirstPage = Page.PageHeader.PrintOnFirstPage;
				Doc.PageLayouts.PrintHeaderOnLastPage = Page.PageHeader.PrintOnLastPage;
			}

			if (!ReportSize.IsNullOrEmpty(Page.PageFooter.Height))
			{
				Doc.PageLayouts.PrintFooterOnFirstPage = Page.PageFooter.PrintOnFirstPage;
				Doc.PageLayouts.PrintFooterOnLastPage = Page.PageFooter.PrintOnLastPage;
			}
		}

		/// <summary>
		/// Returns the position of the first entry equal under CC.CompareObjects, or -1 when there
		/// is none. An empty array also gives -1.
		/// </summary>
		private int GetValueIndex(object value, object[] values)
		{
			for (int i = 0; i < values.Length; ++i)
			{
				if (CC.CompareObjects(values[i], value) == 0)
				{
					return i;
				}
			}

			return -1;
		}

		private object ConvertReportParameterValue(ReportParameter reportParameter, object v)
		{
			return Utils.ObjToDataType(v, reportParameter.DataType);
		}

		/// <summary>
		/// Minimal script context that exposes only the report. It is used to evaluate parameter
		/// values, labels and prompts outside any data or page context.
		/// </summary>
		private class ReportParameterContext : ScriptContextBase
		{
			private FendaRioReport _report;

			protected ReportParameterContext(FendaRioReport report)
			{
				_report = report;
			}

			public static ReportParameterContext Create(FendaRioReport report)
			{
				ReportParameterContext context = new ReportParameterContext(report);
				context.Init();
				return context;
			}

			public override FendaRioReport Report
			{
				get { return _report; }
			}
		}

		/// <summary>
		/// Resolves the valid values, the default values and the prompt for one report parameter.
		/// The entry is added to _resolvedParameters before any work is done. If a referenced
		/// dataset is missing, a warning is logged and null is returned, but the partly filled
		/// entry stays registered.
		/// </summary>
		internal ResolvedParameter ResolveReportParameter(ReportParameter rp)
		{
			ReportParameterContext context = ReportParameterContext.Create(this);

			// AddIfNotExists keeps any value already supplied, for example one passed in by a
			// parent subreport. That value is then not overwritten by the defaults below.
			ResolvedParameter result = _resolvedParameters.AddIfNotExists(rp);

			object[] values;
			string[] labels;

			if (rp.ValidValues.DataSetReference.Defined)
			{
				DataSetRuntimeBase dataSet = DataRuntime.DataSets.FindByName(rp.ValidValues.DataSetReference.DataSetName);

				if (dataSet == null)
				{
					AddWarning(rp, Strings.FendaRioReportStrings.DataSetNotFound, rp.ValidValues.DataSetReference.DataSetName);
					return null;
				}
				DataRuntime.DataRecordsContext dataSetContext = DataRuntime.DataRecordsContext.Create(dataSet);

				// One valid value and one label are produced per dataset record. An empty dataset
				// gives empty lists.
				values = new object[dataSet.Records.Count];
				labels = new string[dataSet.Records.Count];

				for (int i = 0; i < dataSet.Records.Count; ++i)
				{
					dataSetContext.Position = i;

					object v = dataSetContext.GetFieldValue(rp.ValidValues.DataSetReference.ValueField);

					values[i] = ConvertReportParameterValue(rp, v);
					v = dataSetContext.GetFieldValue(rp.ValidValues.DataSetReference.LabelField);
					// A null label field stays null and is not turned into an empty string.
					labels[i] = v == null ? null : v.ToString();
				}
			}
			else
			{
				values = new object[rp.ValidValues.ParameterValues.Count];
				labels = new string[rp.ValidValues.ParameterValues.Count];

				for (int i = 0; i < rp.ValidValues.ParameterValues.Count; ++i)
				{
					object v;

					// A value that fails to evaluate becomes null but still takes its slot, so
					// values and labels stay index-aligned.
					if (!rp.ValidValues.ParameterValues[i].GetValue(context, out v))
					{
						v = null;
					}

					values[i] = ConvertReportParameterValue(rp, v);

					if (!rp.ValidValues.ParameterValues[i].GetLabel(context, out labels[i]))
					{
						labels[i] = null;
					}
				}
			}

			// The values and labels arrays must have equal length, because each label belongs to
			// the value at the same index.
			result.SetValidValues(values, labels);

			if (rp.DefaultValue.DataSetReference.Defined)
			{
				DataSetRuntimeBase dataSet = DataRuntime.DataSets.FindByName(rp.DefaultValue.DataSetReference.DataSetName);

				if (dataSet == null)
				{
					AddWarning(rp, Strings.FendaRioReportStrings.DataSetNotFound, rp.DefaultValue.DataSetReference.DataSetName);
					return null;
				}
				DataRuntime.DataRecordsContext dataSetContext = DataRuntime.DataRecordsContext.Create(dataSet);

				values = new object[dataSet.Records.Count];

				for (int i = 0; i < dataSet.Records.Count; ++i)
				{
					dataSetContext.Position = i;

					object v = dataSetContext.GetFieldValue(rp.DefaultValue.DataSetReference.ValueField);

					values[i] = ConvertReportParameterValue(rp, v);
				}
			}
			else
			{
				values = new object[rp.DefaultValue.Values.Count];

				for (int i = 0; i < rp.DefaultValue.Values.Count; ++i)
				{
					object v;

					// A default that fails to evaluate is stored as null, not converted, so it
					// keeps its position in the list.
					if (rp.DefaultValue.Values[i].GetV(context, out v))
					{
						values[i] = ConvertReportParameterValue(rp, v);
					}
					else
					{
						values[i] = null;
					}
				}
			}

			result.DefaultValues = values;

			// Defaults are applied only when no value has been set yet. Values supplied earlier
			// take precedence.
			if (result.IsNull)
			{
				result.SetValue(result.DefaultValues);
			}

			string prompt = rp.GetPrompt(context, null);
			// When no prompt is defined, the parameter name is shown instead.
			result.UserPrompt = prompt == null ? rp.Name : prompt;

			return result;
		}

		/// <summary>
		/// Keyed by page ID. It records where each page's header and footer areas sit in
		/// Doc.AdditionalObjects, and a negative index means the page has no such area.
		/// </summary>
		private Dictionary<long, PageRec> _pageRecs = new Dictionary<long, PageRec>();

		internal struct PageRec
		{
			public int HeaderIndex;
			public int FooterIndex;
		}
		#endregion

		#region Constructors

		/// <summary>
		/// The asSubreport flag decides whether this instance owns the style and image caches. A
		/// subreport has neither and reaches the master's through MasterReport.
		/// </summary>
		internal FendaRioReport(bool asSubreport)
			: base(asSubreport)
		{
			_dataSources = new DataSources(this);
			_dataSets = new DataSets(this);
			_body = new Body(this);
			_reportParameters = new ReportParameters(this);
			_customProperties = new CustomProperties();
			_page = new Page(this);
			_embeddedImages = new EmbeddedImages(this);
			_codeModules = new CodeModules(this);
			_classes = new Classes(this);
			_variables = new Variables(this);

			_reportItems = new ReportItemList();
			_scriptEngine = new RdlReportScriptEngine(this);
			_resolvedParameters = new ResolvedParameters();

			if (asSubreport)
			{
				_styleCache = null;
				_embeddedImagesCache = null;
			}
			else
			{
				_embeddedImagesCache = new EmbeddedImagesCache(this);
				_styleCache = new StyleCache(this);
			}
			// Clear resets the definition but leaves the dialog flag and the record limit alone,
			// so they are set here after it.
			Clear();
			_showParametersInputDialog = true;
			_maxRecords = c_DefMaxRecords;
		}
		#endregion

		#region Runtime base stuff
		/// <summary>
		/// Drops all per-run state so the definition can be rendered again. The data runtime is
		/// disposed, not just dropped. Caches are cleared only when this instance owns them.
		/// </summary>
		protected override void ClearTemporaryInfo()
		{
			base.ClearTemporaryInfo();

			foreach (DataSource ds in _dataSources)
			{
				ds.ClearTemporaryInfo();
			}

			foreach (DataSet ds in _dataSets)
			{
				ds.ClearTemporaryInfo();
			}

			_runtime = null;

			if (_dataRuntime != null)
			{
				_dataRuntime.Dispose();
				_dataRuntime = null;
			}

			_bodyContext = null;

			if (_styleCache != null)
			{
				_styleCache.Clear();
			}

			if (_embeddedImagesCache != null)
			{
				_embeddedImagesCache.Clear();
			}

			_subreport = null;

			_resolvedParameters.Clear();

			_pageRecs.Clear();
		}

		private void DocumentLongOperation(object sender, LongOperationEventArgs e)
		{
			GenerateProgressEvent(e.Complete);
		}

		private void DocumentPageAdded(C1PrintDocument sender, PageEventArgs e)
		{
			OnReportPagesAdded(e.Page.Index, 1);
		}

		/// <summary>
		/// The count is one unit per top-level item plus each item's own iteration count. For
		/// example, 3 items reporting 10, 0 and 5 give 18.
		/// </summary>
		private int GetProgressMax()
		{
			int count = Body.ReportItems.Count;

			foreach (ReportItem ri in Body.ReportItems)
			{
				count += ri.GetProgressIterationCount();
			}

			return count;
		}

		/// <summary>
		/// Lays out the body items at the given size. SizeD.Empty is used for the top-level body.
		/// The body context state is restored even if the layout throws.
		/// </summary>
		private RenderResult RenderBody(SizeD bodySize)
		{
			BodyContext.SaveState();

			try
			{
				// With exactly one dataset, that dataset is bound as the default data scope. With
				// several, or with none, no default is set.
				if (_dataRuntime.DataSets.Count == 1)
				{
					_bodyContext.SetDataNode1(_dataRuntime.DataSets[0]);
				}

				FreeLayoutRenderer renderer = new FreeLayoutRenderer(Body.ReportItems, bodySize, this);
				return renderer.Build();
			}
			finally
			{
				BodyContext.RestoreState();
			}
		}

		internal override bool HasDialogParameters()
		{
			return _showParametersInputDialog;
		}

		/// <summary>
		/// Creates the script runtime, then the data runtime, and resolves the parameters. False
		/// means rendering must stop. The data runtime created here is reused by the first pass.
		/// </summary>
		internal override bool InternalPrepareParameters()
		{
			InitProgressStage(s_CreatingReportRuntime, 1);

			_runtime = _scriptEngine.CreateReportRuntime();

			if (_runtime == null)
			{
				return false;
			}

			GenerateProgressEvent();
			InitProgressStage(s_ResolveReportParameters, ReportParameters.Count);

			_dataRuntime = new DataRuntime(this);

			return _dataRuntime.ResolveParameters();
		}

		/// <summary>
		/// Builds the data, lays out the body and generates the document. When releaseDocument is
		/// false, _renderPageHeadersFooters becomes true and the second pass returns early. When it
		/// is true, the caches and body context are dropped after generation.
		/// </summary>
		internal override bool InternalRenderFirstPass(bool releaseDocument)
		{
			_renderPageHeadersFooters = !releaseDocument;

			InitProgressStage(s_CreatingDataRuntime, DataSets.Count + Body.ReportItems.Count);

			// This depends on InternalPrepareParameters having created _dataRuntime first.
			if (!_dataRuntime.Build())
			{
				return false;
			}

			InitProgressStage(s_CreatingBodyContext, 1);
			_bodyContext = BodyContext.Create(this);

			if (_bodyContext == null)
			{
				return false;
			}

			BodyContext.Reset();

			GenerateProgressEvent();

			// A custom start number is applied only when it is positive. Zero or less keeps the
			// default numbering.
			if (CustomStartPageNo > 0)
			{
				Doc.PageNumberingChange = new PageNumberingChange(PageNumberingChangeModeEnum.Set, CustomStartPageNo);
			}

			// The default font is set before any item is rendered, so items that do not set a font
			// inherit this one.
			Doc.Style.Font = Style.c_DefFont;
			InitDocumentPageLayout();

			InitProgressStage(s_UpdatingDataVisibility, Body.ReportItems.Count);

			foreach (ReportItem ri in Body.ReportItems)
			{
				if (!ri.UpdateDataVisibility())
				{
					return false;
				}

				GenerateProgressEvent();
			}

			// The stage is sized before layout starts, so progress events raised during RenderBody
			// fall inside this slice.
			InitProgressStage(s_CreatingDocument, GetProgressMax());

			RenderResult body = RenderBody(SizeD.Empty);

            if(body.RenderObject != null)
            {
                Doc.Body.Children.Add(body.RenderObject);
            }

			// A count of -1 is passed because progress in this stage is driven by
			// Doc.LongOperation completion values, not by counting steps.
			InitProgressStage(s_GeneratingDocument, -1);

			// The handlers are attached only around Generate and are removed in finally. Otherwise
			// a later run would raise duplicate progress and page events.
			Doc.LongOperation += DocumentLongOperation;
			Doc.PageAdded += DocumentPageAdded;

			try
			{
				Doc.Generate();

				if (releaseDocument)
				{
					if (StyleCache != null)
					{
						StyleCache.Clear();
					}

					// Images are cached on the master report even when this is a subreport, so
					// that is the cache cleared here.
					if (MasterReport._embeddedImagesCache != null)
					{
						MasterReport._embeddedImagesCache.Clear();
					}

					_bodyContext = null;
				}

				return true;
			}
			finally
			{
				Doc.PageAdded -= DocumentPageAdded;
				Doc.LongOperation -= DocumentLongOperation;
			}
		}

		/// <summary>
		/// Fills in page headers and footers once the page count is known. It runs only when the
		/// first pass left _renderPageHeadersFooters false.
		/// </summary>
		internal override void InternalRenderSecondPass()
		{
			if (_renderPageHeadersFooters)
			{
				return;
			}

			// The document is reopened for changes. EndDoc in finally closes it again even if
			// resolving fails.
			Doc.ResumeDoc();

			try
			{
				ResolvePagesHeaderFooter();
			}
			finally
			{
				Doc.EndDoc();
			}
		}

		/// <summary>
		/// Renders a page section's items into one page's header or footer area. Nothing is done
		/// when the area is missing, has no fragments, or the section has no items.
		/// </summary>
		private void ResolvePageSection(RenderArea container, PageSection pageSection, PageSectionBase documentPart, PageArea pageArea)
		{
			if (container == null)
			{
				return;
			}

			if (!container.HasFragments)
			{
				return;
			}

			if (pageSection.ReportItems.Count <= 0)
			{
				return;
			}


			// The section background is resolved in CurrentContext, which is the page context at
			// this point.
			ReportItemBackgroundStyleRec sr = new ReportItemBackgroundStyleRec(pageSection.Style, CurrentContext);
			C1.FenleVel.Style resolvedStyle = StyleCache.GetStyle(sr);

			container.Style.Parents = resolvedStyle;

			ReportItemList sortedList = pageSection.ReportItems.Sort();

			foreach (ReportItem value in sortedList)
			{
				RenderResult r = value.Render(null);

				if (r.RenderObject != null)
				{
					// Page section items must have an explicit size here, because they are placed
					// by absolute width and height.
					if (value.Width == null || value.Height == null)
						throw new ShouldNeverBeHereException();

					r.RenderObject.Width = (Unit)value.Width.Abs;
					r.RenderObject.Height = (Unit)value.Height.Abs;

					Utils.SetObjectCoords(value, r.RenderObject, sortedList);
					container.Children.Add(r.RenderObject);
				}
			}

			// Must run after all children have been added, so the page area picks up the new
			// content.
			container.ReresolvePageHeaderFooter(documentPart, pageArea);
		}

		/// <summary>
		/// Every page has to know the total count before any header or footer expression is
		/// evaluated, so the count is set on all pages first. A positive CustomPageCount replaces
		/// the real number of pages.
		/// </summary>
		internal void ResolvePagesHeaderFooter()
		{
			if (_dataRuntime == null)
			{
				return;
			}

			int pageCount = CustomPageCount <= 0 ? Doc.Pages.Count : CustomPageCount;

			foreach (C1Page page in Doc.Pages)
			{
				page.PageCountInt = pageCount;
			}

			// While _pageContext is set, CurrentContext returns it instead of the body context. It
			// is reset in finally so later body rendering does not see a stale page.
			_pageContext = PageContext.Create(this);

			try
			{
				foreach (C1Page page in Doc.Pages)
				{
					PageRec pr;

					// Pages without a record get no header or footer content.
					if (PageRecs.TryGetValue(page.ID, out pr))
					{
						_pageContext.SetPage(page);

						ResolvePageSection(pr.HeaderIndex < 0 ? null : (RenderArea)Doc.AdditionalObjects[pr.HeaderIndex], Page.PageHeader, Doc.Header, page.ResolvedPage.Header);
						ResolvePageSection(pr.FooterIndex < 0 ? null : (RenderArea)Doc.AdditionalObjects[pr.FooterIndex], Page.PageFooter, Doc.Footer, page.ResolvedPage.Footer);

						BeldaTorInternal.OnPageChanged(page);
					}
				}
			}

			finally
			{
				_pageContext = null;
			}
		}

		internal override FendaRioPrintDocumentBase CreatePrintDocument()
		{
			return new FendaRioPrintDocument(this);
		}

		/// <summary>
		/// A null size counts as 0 document units.
		/// </summary>
		internal double ToRU(ReportSize size)
		{
			if (size == null)
			{
				return 0;
			}

			return size.Convert(UnitTypeEnum.Document);
		}

		internal override void InitSerializer(RdlSerializer serializer)
		{
			base.InitSerializer(serializer);

			foreach (Alias alias in s_Aliases)
			{
				serializer.RegisterTypeAlias(alias.Type, alias.Name);
			}
		}
		#endregion

		#region PageInfo stuff

		/// <summary>
		/// An item may be registered only once, and its name must be non-empty and unique within
		/// the report. Its children are registered after it.
		/// </summary>
		internal void AddReportItem(ReportItem ri)
		{
			if (_reportItems.IndexOf(ri) >= 0)
			{
				throw new ArgumentException();
			}

			CheckReportItemName(ri, ri.Name);

			_reportItems.Add(ri);

			ri.AddChildrenToReport(this);
		}

		internal void RemoveReportItem(ReportItem ri)
		{
			if (_reportItems.IndexOf(ri) < 0)
			{
				throw new ArgumentException();
			}

			_reportItems.Remove(ri);

			ri.RemoveChildrenFromReport(this);
		}

		internal void CheckReportItemName(ReportItem ri, string newName)
		{
			if (string.IsNullOrEmpty(newName))
			{
				throw new Exception(Strings.FendaRioReportStrings.EmptyName);
			}

			if (_reportItems.IndexByName(newName) >= 0)
			{
				throw new Exception(string.Format(Strings.NamedCollection.Errors.NameAlreadyExists, newName));
			}
		}

		internal bool RenderPageHeadersFooters
		{
			get { return _renderPageHeadersFooters; }
		}
		#endregion

		#region Internal properties
		internal ResolvedParameters ResolvedParameters
		{
			get { return _resolvedParameters; }
		}

		/// <summary>
		/// Non-null only while a subreport render is in progress.
		/// </summary>
		internal override FendaRioReportBase ParentReport
		{
			get
			{
				if (_subreport != null)
				{
					return _subreport.Report;
				}

				return null;
			}
		}

		internal FendaRioReport MasterReport
		{
			get { return (FendaRioReport)base.MasterReport; }
		}

		/// <summary>
		/// Always the master's cache. A subreport's own _styleCache is null.
		/// </summary>
		internal StyleCache StyleCache
		{
			get { return MasterReport._styleCache; }
		}

		internal RdlReportScriptEngine ScriptEngine
		{
			get { return _scriptEngine; }
		}

		internal ReportRuntimeBase Runtime
		{
			get { return _runtime; }
		}

		internal DataRuntime DataRuntime
		{
			get { return _dataRuntime; }
		}

		internal BodyContext BodyContext
		{
			get { return _bodyContext; }
		}

		internal PageContext PageContext
		{
			get { return _pageContext; }
		}

		/// <summary>
		/// The page context takes precedence, so header and footer expressions use page scope and
		/// not body scope.
		/// </summary>
		internal ReportContextBase CurrentContext
		{
			get
			{
				if (_pageContext != null)
				{
					return _pageContext;
				}

				return _bodyContext;
			}
		}

		internal ReportItemList ReportItems
		{
			get { return _reportItems; }
		}

		internal new FendaRioPrintDocument Doc
		{
			get { return (FendaRioPrintDocument)base.Doc; }
		}

		internal Subreport Subreport
		{
			get { return _subreport; }
		}

		internal Dictionary<long, PageRec> PageRecs
		{
			get { return _pageRecs; }
		}

		internal string AddEmbeddedImage(FendaRioReport imageContainer, string imageName)
		{
			return _embeddedImagesCache.Add(imageContainer, imageName);
		}
		#endregion

		#region Public members

		/// <summary>
		/// _subreport must be set before rendering, because parameter and size resolution read it.
		/// The finally block clears all run state, so the same definition can be rendered again for
		/// the next instance.
		/// </summary>
		internal RenderResult RenderSubreport(Subreport subreport)
		{
			_subreport = subreport;

			try
			{
				return InternalRenderSubreport();
			}
			finally
			{
				ClearTemporaryInfo();
				_subreport = null;
			}
		}

		private RenderResult InternalRenderSubreport()
		{
			// Parent values are set with Add, before ResolveParameters runs. AddIfNotExists there
			// then keeps them instead of the defaults. If any parent value fails to evaluate, the
			// whole subreport renders empty.
			foreach (Parameter p in _subreport.Parameters)
			{
				object v;

				if (!p.GetValue(_subreport.CurrentContext, out v))
				{
					return RenderResult.Empty;
				}

				ReportParameter rp = _reportParameters.FindByName(p.Name);

				if (rp == null)
				{
					// A parameter with no matching name in this report only raises a warning, and
					// rendering carries on.
					AddWarning(this, Strings.FendaRioReportStrings.Subreport.Errors.ReportParameterNotFound, p.Name);
				}
				else
				{
					_resolvedParameters.Add(rp).SetValue(v);
				}
			}

			_runtime = _scriptEngine.CreateReportRuntime();

			if (_runtime == null)
			{
				return RenderResult.Empty;
			}

			_dataRuntime = new DataRuntime(this);

			if (!_dataRuntime.ResolveParameters())
			{
				return RenderResult.Empty;
			}

			if (!_dataRuntime.Build())
			{
				return RenderResult.Empty;
			}

			_bodyContext = BodyContext.Create(this);

			if (_bodyContext == null)
			{
				return RenderResult.Empty;
			}

			BodyContext.Reset();

			foreach (ReportItem ri in Body.ReportItems)
			{
				if (!ri.UpdateDataVisibility())
				{
					return RenderResult.Empty;
				}
			}

			SizeD bodySize;

			// Both the width and height must be set to size the body explicitly. Otherwise a
			// subreport inside a tablix cell takes the cell's size, and in any other place it is
			// left unsized.
			if (_subreport.Width != null && _subreport.Height != null)
			{
				bodySize = new SizeD(ToRU(_subreport.Width), ToRU(_subreport.Height));
			}
			else
			{
				CellContents cc = _subreport.Owner as CellContents;

				if (cc != null)
				{
					bodySize = cc.Tablix.GetChildSize(_subreport);
				}
				else
				{
					bodySize = SizeD.Empty;
				}
			}

			RenderResult result = RenderBody(bodySize);

			if (result.RenderObject == null)
			{
				return result;
			}

			C1.FenleVel.Style resolvedStyle;

			// The subreport item's background style is evaluated in the parent's current context.
			resolvedStyle = StyleCache.GetStyle(new ReportItemBackgroundStyleRec(_subreport.Style, _subreport.CurrentContext));
			result.RenderObject.Style.Parents = resolvedStyle;

			Utils.SetKeepTogether(result.RenderObject, _subreport.KeepTogether);

			return result;
		}
		#endregion

		#region Documentation improvement helpers
		/// <summary>
		/// Copies the definition from another report. Collections are copied through their own
		/// AssignFrom. Scalar fields and _width are assigned directly. A source that is not a
		/// FendaRioReport copies only the base part.
		/// </summary>
		public override void AssignFrom(FendaRioReportBase source)
		{
			base.AssignFrom(source);

			FendaRioReport report = source as FendaRioReport;

			if (report != null)
			{
				_description = report._description;
				_author = report._author;
				_autoRefresh = report._autoRefresh;
				_dataSources.AssignFrom(report._dataSources);
				_dataSets.AssignFrom(report._dataSets);
				_body.AssignFrom(report._body);
				_reportParameters.AssignFrom(report._reportParameters);
				_customProperties.AssignFrom(report._customProperties);
				_code = report._code;
				_width = report._width;
				_page.AssignFrom(report._page);
				_embeddedImages.AssignFrom(report._embeddedImages);
				_language = report._language;
				_codeModules.AssignFrom(report._codeModules);
				_classes.AssignFrom(report._classes);
				_variables.AssignFrom(report._variables);
				_deferVariableEvaluation = report._deferVariableEvaluation;
				_consumeContainerWhitespace = report._consumeContainerWhitespace;
				_dataTransform = report._dataTransform;
				_dataSchema = report._dataSchema;
				_dataElementName = report._dataElementName;
				_dataElementStyle = report._dataElementStyle;
				_showParametersInputDialog = report._showParametersInputDialog;
				_maxRecords = report._maxRecords;
			}
		}

		/// <summary>
		/// Collects ReportName from every subreport at any depth. Duplicates are kept and the order
		/// follows the item tree.
		/// </summary>
		public List<string> GetSubreports()
		{
			List<string> subreports = new List<string>();
			EnumerateReportItemDelegate dlg = delegate(ReportItem ri, object data)
			{
				if (ri is Subreport)
					subreports.Add(((Subreport)ri).ReportName);
			};

			foreach (ReportItem ri in Body.ReportItems)
			{
				dlg(ri, null);
				ri.EnumerateChildren(dlg, null);
			}
			return subreports;
		}

		/// <summary>
		/// Resets the definition to an empty RDL2008 report. Runtime state is not touched here.
		/// </summary>
		public override void Clear()
		{
			base.Clear();

			RdlVersion = RdlFormatVersion.RDL2008;

			_description = null;
			_author = null;
			_autoRefresh = c_DefAutoRefresh;
			_dataSources.Clear();
			_dataSets.Clear();
			_body.Clear();
			_reportParameters.Clear();
			_customProperties.Clear();
			_code = null;
			_width = c_DefWidth;
			_page.Clear();
			_embeddedImages.Clear();
			// Language is reset to an empty string rather than null.
			_language = "";
			_codeModules.Clear();
			_classes.Clear();
			_variables.Clear();
			_deferVariableEvaluation = c_DefDeferVariableEvaluation;
			_consumeContainerWhitespace = c_DefConsumeContainerWhitespace;
			_dataTransform = null;
			_dataSchema = null;
			_dataElementName = null;
			_dataElementStyle = c_DefDataElementStyle;
		}
		#endregion

		#region Public properties
		public override string DocumentName
		{
			get { return _description; }
		}

		[DefaultValue(c_DefMaxRecords)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public int MaxRecords
		{
			get { return _maxRecords; }
			set { _maxRecords = value; }
		}

		[Browsable(true)]
		[DefaultValue(c_DefShowParametersInputDialog)]
		[C1Category("Behavior")]
		[C1Description("FendaRioReport.ShowParametersInputDialog", "Indicates whether a dialog allowing to input values for report parameters should be shown to the user before the report generates.")]
		public bool ShowParametersInputDialog
		{
			get { return _showParametersInputDialog; }
			set { _showParametersInputDialog = value; }
		}

		[Browsable(true)]
		[DefaultValue(false)]
		[C1Category("Behavior")]
		[C1Description("FendaRioReport.UseGdiPlusTextRendering", "Indicates whether text in the current report should be rendered using the GDI+ text API.")]
		public bool UseGdiPlusTextRendering
		{
			get
			{
				return Doc.UseGdiPlusTextRendering;
			}
			set
			{
				Doc.UseGdiPlusTextRendering = value;
			}
		}

		[Browsable(true)]
		[DefaultValue(System.Drawing.Imaging.EmfType.EmfPlusOnly)]
		[C1Category("Behavior")]
		[C1Description("FendaRioReport.EmfType", "The type of metafiles created by the current report.")]
		public System.Drawing.Imaging.EmfType EmfType
		{
			get
			{
				return Doc.EmfType;
			}
			set
			{
				Doc.EmfType = value;
			}
		}

		[DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public FixedDocumentSequence FixedDocumentSequence
		{
			get
			{
				return BeldaTor.FixedDocumentSequence;
			}
		}

		[Browsable(true)]
		[C1Category("Behavior")]
		[C1Description("FendaRioReport.Description", "The description of the report.")]
		public string Description
		{
			get { return _description; }
			set { _description = value; }
		}

		[Browsable(true)]
		[C1Category("Behavior")]
		[C1Description("FendaRioReport.Author", "The author of the report.")]
		public string Author
		{
			get { return _author; }
			set { _author = value; }
		}

		[Browsable(false)]
		public int AutoRefresh
		{
			get { return _autoRefresh; }
			set { _autoRefresh = value; }
		}

		[Browsable(false)]
		public DataSources DataSources
		{
			get { return _dataSources; }
		}

		[Browsable(false)]
		public DataSets DataSets
		{
			get { return _dataSets; }
		}

		[Browsable(false)]
		public Body Body
		{
			get { return _body; }
		}

		[Browsable(false)]
		[C1Category("Behavior")]
		[C1Description("FendaRioReport.ReportParameters", "The collection of parameters for the report.")]
		public ReportParameters ReportParameters
		{
			get { return _reportParameters; }
		}

		[Browsable(false)]
		public CustomProperties CustomProperties
		{
			get { return _customProperties; }
		}

		[Browsable(false)]
		public string Code
		{
			get { return _code; }
			set { _code = value; }
		}

		[Browsable(false)]
		public ReportSize Width
		{
			get { return _width; }
			set { _width = value; }
		}

		[Browsable(false)]
		public Page Page
		{
			get { return _page; }
		}

		[Browsable(false)]
		public EmbeddedImages EmbeddedImages
		{
			get { return _embeddedImages; }
		}

		[Browsable(false)]
		public RdlString Language
		{
			get { return _language; }
			set { _language = value; }
		}

		[Browsable(false)]
		public CodeModules CodeModules
		{
			get { return _codeModules; }
		}

		[Browsable(false)]
		public Classes Classes
		{
			get { return _classes; }
		}

		[Browsable(false)]
		public Variables Variables
		{
			get { return _variables; }
		}

		[Browsable(false)]
		public bool DeferVariableEvaluation
		{
			get { return _deferVariableEvaluation; }
			set { _deferVariableEvaluation = value; }
		}

		[Browsable(false)]
		public bool ConsumeContainerWhitespace
		{
			get { return _consumeContainerWhitespace; }
			set { _consumeContainerWhitespace = value; }
		}

		[Browsable(false)]
		public string DataTransform
		{
			get { return _dataTransform; }
			set { _dataTransform = value; }
		}

		[Browsable(false)]
		public string DataSchema
		{
			get { return _dataSchema; }
			set { _dataSchema = value; }
		}

		[Browsable(false)]
		public string DataElementName
		{
			get { return _dataElementName; }
			set { _dataElementName = value; }
		}

		[Browsable(false)]
		public DataElementStyle DataElementStyle
		{
			get { return _dataElementStyle; }
			set { _dataElementStyle = value; }
		}

		/// <summary>
		/// Stops at the first subreport found. The top-level item is checked before its children
		/// are enumerated.
		/// </summary>
		[Browsable(false)]
		public bool HasSubreports
		{
			get
			{
				bool has = false;
				EnumerateReportItemDelegate dlg = delegate(ReportItem ri, object data)
				{
					if (ri is Subreport)
						has = true;
				};

				foreach (ReportItem ri in Body.ReportItems)
				{
					dlg(ri, null);
					if (has)
						return true;
					ri.EnumerateChildren(dlg, null);
					if (has)
						return true;
				}
				return false;
			}
		}
		#endregion

		#region ICollectionOwner

		void ICollectionOwner.OnClear(object sender)
		{
		}

		void ICollectionOwner.OnClearComplete(object sender)
		{
		}

		void ICollectionOwner.OnInsert(object sender, int index, object item)
		{
		}

		void ICollectionOwner.OnInsertComplete(object sender, int index, object item)
		{
		}

		void ICollectionOwner.OnRemove(object sender, int index, object item)
		{
		}

		void ICollectionOwner.OnRemoveComplete(object sender, int index, object item)
		{
		}

		void ICollectionOwner.OnSet(object sender, int index, object oldValue, object newValue)
		{
		}

		void ICollectionOwner.OnSetComplete(object sender, int index, object oldValue, object newValue)
		{
		}
		#endregion

		#region IReportElementOwner

		FendaRioReport IReportElementOwner.Report
		{
			get { return this; }
		}
		#endregion

		#region IScriptHostOwner
		/// <summary>
		/// The report itself has no script host. Its children are listed in GetChildren.
		/// </summary>
		Type IScriptHostOwner.HostType
		{
			get
			{
				return null;
			}
		}

		void IScriptHostOwner.SetHost(ExpressionHostBase host)
		{
		}

		/// <summary>
		/// Gathers every element that owns script expressions: page, body, datasets, parameters and
		/// custom properties. The script engine works only with what this list returns.
		/// </summary>
		IEnumerable<IScriptHostOwner> IScriptHostOwner.GetChildren()
		{
			List<IScriptHostOwner> result = new List<IScriptHostOwner>();

			result.Add(_page);
			result.Add(_body);

			foreach (DataSet ds in _dataSets)
			{
				ds.GetScriptHostOwners(result);
			}

			foreach (ReportParameter rp in _reportParameters)
			{
				result.Add(rp);
			}

			_customProperties.GetScriptHostOwners(result);

			return result;
		}
		#endregion

		#region IProgressNotify
		void IProgressNotify.GenerateProgressEvent()
		{
			GenerateProgressEvent();
		}
		#endregion
	}
}
