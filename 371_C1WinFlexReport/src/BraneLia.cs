/*
 * Implements the report's parameter validation, generation, export, printing, template loading and
 * its public definition properties. Generation picks the paginated or non-paginated content
 * object, publishes it under _contentSyncObject as both active and render content, and renders
 * into it. Export reuses that content unless it is dirty; in that case it renders into a throwaway
 * Content object and leaves the control's own content untouched. Loading reads a Reports XML
 * document, picks one Report node, clears the current definition, and then either loads the node
 * with a parsed format version or imports it as legacy markup. Several definition setters skip
 * equal values and otherwise call OnReportDefinitionChanged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Linq;
using System.Text;
using C1.Win.BeldaTor;
using C1.Win.Localization;
using C1.Win.BeldaTor.Serialization;
using C1.Win.BeldaTor.Export;
using System.Globalization;
using System.IO;
using System.Xml.Linq;
using System.Net;
using C1.Win.FlexReport.ScriptEngine;

namespace C1.Win.FlexReport
{
	public partial class BraneLia : BeldaTorSource, IC1Serializable, IRepeatedFooter
	{
		/// <summary>
		/// Validates every parameter and appends problems to errors instead of throwing; each
		/// parameter's DisplayText and AllowedValues are rebuilt along the way. The first pass
		/// builds the work list so that the parameters returned by GetDependentParameters come
		/// before the parameter itself. When the second pass reaches a parameter, any errors of
		/// those parameters are therefore already in the list.
		/// </summary>
		internal override void InternalValidateParameters(List<ParameterValidationError> errors, IExecutionContext context)
		{
			//1. prepare the list of parameters that should be updated
			List<ReportParameter> paramsToUpdate = new List<ReportParameter>();
			foreach (ReportParameter rp in Parameters)
			{
				foreach (ReportParameter drp in rp.GetDependentParameters())
				{
					// A dependent parameter that is already queued is not queued again here.
					if (paramsToUpdate.IndexOf(drp) == -1)
					{
						paramsToUpdate.Add(drp);
					}
				}

				paramsToUpdate.Add(rp);
			}

			//2. validate each parameter from the list
			foreach (ReportParameter rp in paramsToUpdate)
			{
				// Any exception from resolving or formatting becomes a validation error for this
				// parameter, and the loop moves on to the next one.
				try
				{
					//we will fill DisplayValue properties again and again, so its better
					//  to clear it for now to avoid duplication
					rp.DisplayText = String.Empty;

					// A non-null valueArr marks a multi-value parameter, and each element is then
					// checked and labeled separately below.
					Array valueArr = (rp.Value as Array);

					// Set when any of this parameter's dependent parameters already has an entry
					// in errors; given the work-list order, those parameters were validated
					// earlier in this pass.
					bool hasParentError = false;
					List<ReportParameter> dependentParameters = rp.GetDependentParameters();
					if (dependentParameters.Count > 0)
					{
						foreach (ReportParameter drp in dependentParameters)
						{
							if (errors.FirstOrDefault(pve => pve.Parameter == drp) != null)
							{
								hasParentError = true;
								break;
							}
						}
					}

					if (hasParentError)
					{
						//If a parameter is dependent on another parameter and its parent 
						//   parameter have some error, clear the Available Parameter Values
						//   List of the child parameter. This gives user a feedback that the
						//   Available Parameter Values List of the child parameter are not 
						//   current with those of its parent parameter.                    

						if (rp.AllowedValuesDefinition.Empty)
						{
							//if this parameter doesn't have hardcoded allowed values (through AllowedValuesDefinition
							//   set to null - only through the ParameterCollection editor
							rp.AllowedValues = null;
						}
						else
						{
							//if the parameter had hardcoded allowed values (through AllowedValuesDefinition) clear 
							//   the list of available values (by setting an Empty LabeledValues object to it)
							rp.AllowedValues = LabeledValues.Empty;
						}
					}
					else
					{
						// Resolve may return null; that null is kept, so the later allowed-values
						// test is skipped and the no-list branch formats the value instead.
						IList<LabeledValue> resolvedList = rp.AllowedValuesDefinition.Resolve();
						rp.AllowedValues = (resolvedList == null) ? null : new LabeledValues(resolvedList);
					}

					//check for null/empty values
					if (Utils.IsEmpty(rp.Value) && !rp.Nullable)
					{
						// A missing value on a non-nullable parameter is reported, the remaining
						// checks are skipped, and DisplayText stays empty.
						ParameterValidationError pve = new ParameterValidationError(
							rp, rp.Value, String.Format(C1.Win.BeldaTor.Strings.ParameterCanNotBeNull, rp.Name));
						errors.Add(pve);

						continue;
					}

					//check if the parameter can be empty (but not null)
					if (rp.DataType == ParameterType.String
						&& !rp.AllowBlank
						&& valueArr == null
						&& !Utils.IsEmpty(rp.Value)
						&& String.IsNullOrEmpty(GetReportParameterDisplayText(rp.Value, rp.DataType, false)))
					{
						// Reached only for a single, non-empty string value whose formatted text
						// is empty while AllowBlank is false; array values skip this test.
						ParameterValidationError pve = new ParameterValidationError(
							rp, rp.Value, String.Format(C1.Win.BeldaTor.Strings.ParameterCanNotBeEmpty, rp.Name));
						errors.Add(pve);

						continue;
					}

					//check if the current value is inside the list of Available Parameter Values
					if (rp.AllowedValues != null)
					{
						if (valueArr == null)
						{
							LabeledValue lv = FindAllowedValue(rp.AllowedValues, rp.Value);
							if (lv == null)
							{
								// A missing value is not in the list, but it is still accepted for
								// a nullable parameter and shown with the Null label instead of
								// raising an error.
								if (Utils.IsEmpty(rp.Value) && rp.Nullable)
								{
									rp.DisplayText = C1.Win.BeldaTor.Strings.Null;
								}
								else
								{
									ParameterValidationError pve = new ParameterValidationError(
										rp, rp.Value, String.Format(
										Strings.InvalidValueForReportParameter, ScriptContext.ValueToStringCheckNull(rp.Value)));
									errors.Add(pve);
								}
							}
							else
							{
								rp.DisplayText = lv.Label;
							}
						}
						else
						{
							StringBuilder sb = new StringBuilder();
							bool valid = true;
							// Each element must match an allowed value, and the labels are joined
							// with ", ". The first unmatched element reports one error and stops
							// the loop. For example, values 1 and 9 with only 1 allowed give a
							// single error for 9.
							for (int i = 0; i < valueArr.GetLength(0); i++)
							{
								Object v = valueArr.GetValue(i);
								LabeledValue lv = FindAllowedValue(rp.AllowedValues, v);
								if (lv == null)
								{
									valid = false;
									ParameterValidationError pve = new ParameterValidationError(
										rp, v, String.Format(
										Strings.InvalidValueForReportParameter, ScriptContext.ValueToStringCheckNull(v)));
									errors.Add(pve);

									break;
								}

								sb.Append(lv.Label);
								sb.Append(',');
								sb.Append(' ');
							}

							// On failure DisplayText stays empty, as it was cleared at the start
							// of this iteration.
							if (!valid)
							{
								continue;
							}

							// Guarded because an empty array appends no labels; otherwise the
							// trailing ", " is cut, so "A, B, " becomes "A, B".
							if (sb.Length > 0)
							{
								sb.Remove(sb.Length - 2, 2);
							}
							rp.DisplayText = sb.ToString();
						}
					}
					else
					{
						//no list of available parameter values

						if (valueArr == null)
						{
							// Without an allowed-values list, the value is simply formatted with
							// the parameter's data type.
							rp.DisplayText = GetReportParameterDisplayText(rp.Value, rp.DataType, true);
						}
						else
						{
							// An empty array gives empty text, which also keeps the Remove below
							// from running on an empty builder.
							if (valueArr.GetLength(0) <= 0)
							{
								rp.DisplayText = String.Empty;
							}
							else
							{
								StringBuilder sb = new StringBuilder();
								for (int i = 0; i < valueArr.GetLength(0); i++)
								{
									sb.Append(
										GetReportParameterDisplayText(valueArr.GetValue(i), rp.DataType, true));
									sb.Append(',');
									sb.Append(' ');
								}
								// Cuts the final separator; at least one element was appended
								// because the array is non-empty here.
								sb.Remove(sb.Length - 2, 2);
								rp.DisplayText = sb.ToString();
							}
						}
					}
				}
				catch (Exception ex)
				{
					// A failure leaves the parameter with an empty allowed-values list rather than
					// the one from before.
					rp.AllowedValues = LabeledValues.Empty;

					ParameterValidationError pve = new ParameterValidationError(
						rp, rp.Value, String.Format(DevStrings.ExceptionWhileBuildingListOfAllowedValues, ex.Message));
					errors.Add(pve);
				}
			}
		}

		/// <summary>
		/// Clears any cancel request left from a previous run before generation starts.
		/// </summary>
		internal override void BeginGenerate()
		{
			base.BeginGenerate();

			_cancel = false;
		}

		/// <summary>
		/// Renders into the content object that matches Paginated. It sets that object as both
		/// active and render content under _contentSyncObject, the same lock the Document getter
		/// uses.
		/// </summary>
		internal override void InternalGenerate(IExecutionContext context)
		{
			Content content = Paginated ? _paginatedContent : _nonPaginatedContent;

			lock (_contentSyncObject)
			{
				_activeContent = content;
				_renderContent = content;
			}

			try
			{
				// Unlike the export path, regular generation lets document-source events fire.
				_fireDocumentSourceEvents = true;

				if (Paginated)
				{
					InternalRender(context);
				}
				else
				{
					InternalRenderNonPaginated(context);
				}

				// Dirty is cleared only after a render that did not throw; an exception skips this
				// line, so Dirty keeps its prior value.
				content.Dirty = false;
			}
			finally
			{
				// Only _renderContent is cleared after the run, so _activeContent keeps pointing
				// at the finished content for the Document getter.
				lock (_contentSyncObject)
				{
					_renderContent = null;
				}
			}
		}

		internal override void InternalSetupExporter(ExportFilter exporter)
		{
			base.InternalSetupExporter(exporter);

			ExportFilter filter = (ExportFilter)exporter;
			// The exporter gets the page count only when paginated content exists and is not
			// dirty; otherwise MaxPageNumber is null.
			if (_paginatedContent != null && !_paginatedContent.Dirty)
			{
				filter.MaxPageNumber = _paginatedContent.Pages.Count;
			}
			else
			{
				filter.MaxPageNumber = null;
			}
		}

		/// <summary>
		/// Exports from the content that matches the filter's pagination mode. If that content is
		/// dirty, it first regenerates into a private Content object.
		/// </summary>
		internal override void InternalExport(ExportFilter exporter, IExecutionContext context)
		{
			ExportFilter filter = (ExportFilter)exporter;

			ExportExecutionContext exportContext = new ExportExecutionContext(context);

			// Min/Max are set to 0.0–0.5 for the rendering step and to 0.5–1.0 for the export step
			// below, splitting one range between the two phases.
			exportContext.Min = 0.0;
			exportContext.Max = 0.5;

			// The filter, not the Paginated property, decides which content is used, so a
			// non-paginated export works from _nonPaginatedContent even if the report last
			// generated paginated output.
			bool paginated = filter.IsPaginated();

			Content content = paginated ? _paginatedContent : _nonPaginatedContent;

			if (content.Dirty)
			{
				//If the content is dirty then we need to regenerate the document.
				//However, the result of this regeneration is only needed by the
				//current exporter, so we should avoid displaying the rendered pages,
				//updating preview editor etc.
				//To achieve this we render the report into a new temporary Content object,
				//that will not be used by the control itself:
				_renderContent = new Content();

				try
				{
					_fireDocumentSourceEvents = false;

					if (paginated)
					{
						InternalRender(exportContext);
					}
					else
					{
						InternalRenderNonPaginated(exportContext);
					}

					// The temporary content replaces the dirty one only for this export;
					// _paginatedContent and _nonPaginatedContent are not touched, so their Dirty
					// flags stay set.
					content = _renderContent;
				}
				finally
				{
					_renderContent = null;
				}
			}

			filter.Pages = (IList<C1Page>)content.Pages;
			filter.Document = content.Document;
			filter.PageSettings = this.PageSettings;

			try
			{
				exportContext.Min = 0.5;
				exportContext.Max = 1.0;
				filter.Export(exportContext);
			}
			finally
			{
				// Document and Pages are detached whether or not Export threw, so the filter holds
				// no reference to the content afterwards.
				filter.Document = null;
				filter.Pages = null;
			}
		}

		/// <summary>
		/// Printing goes through a new print manager that uses this object as its document source
		/// and the given options.
		/// </summary>
		internal override void InternalPrint(C1PrintOptions options, IExecutionContext context)
		{
			C1DXPrintManager manager = new C1DXPrintManager();
			manager.DocumentSource = this;
			manager.Options = options;
			manager.Print();
		}

		/// <summary>
		/// Loads one report definition from a Reports XML document. converted is true when the
		/// legacy import path was taken and false when a format version was found. A missing
		/// Reports node or an unmatched name throws before Clear runs, so the current definition
		/// stays intact in those cases.
		/// </summary>
		internal void Load(XmlDocumentWrapperBase doc, string reportName, out bool converted)
		{
			if (IsBusy)
			{
				throw new Exception(DevStrings.Busy);
			}

			//prepare the document:
			string fileName = doc.FileName;

			//selecto the Reports node:
			XmlNodeWrapperBase reportsNode = doc.Root.SelectSingleNode("Reports");

			if (reportsNode == null)
			{
				throw new ArgumentException(String.Format(DevStrings.NoReportDefinitions, doc.BaseURI));
			}

			//select the list of reports:
			IList<XmlNodeWrapperBase> names = reportsNode.SelectNodes("Report/Name");

			XmlNodeWrapperBase reportNode = null;

			// With no name given, the first Report element of Reports is loaded. With a name, the
			// Report/Name elements are matched without regard to case, and the first match wins.
			if (String.IsNullOrEmpty(reportName))
			{
				reportNode = reportsNode.SelectSingleNode("Report");

				if (reportNode == null)
				{
					throw new ArgumentException(
						String.Format(DevStrings.NoReportDefinitions, doc.BaseURI));
				}
			}
			else
			{
				if (names == null || names.Count <= 0)
				{
					throw new ArgumentException(
						String.Format(DevStrings.NoReportDefinitions, doc.BaseURI));
				}

				//select the report with the appropriate name:
				foreach (XmlNodeWrapperBase nameNode in names)
				{
					if (String.Compare(nameNode.GetInnerText(), reportName, StringComparison.OrdinalIgnoreCase) == 0)
					{
						// The Name element's parent is the Report element itself.
						reportNode = nameNode.GetParent();
						break;
					}
				}

				if (reportNode == null)
				{
					throw new ArgumentException(String.Format(DevStrings.ReportNotFound, reportName, doc.BaseURI));
				}
			}

			//Clear everything before loading
			Clear();

			// BasePath is taken from the file's directory only when the document has a file name.
			_fileName = fileName;
			if (!String.IsNullOrEmpty(fileName))
			{
				_basePath = Path.GetDirectoryName(fileName);
			}

			// The format-version element under Reports decides the path: when present it must
			// parse. An unparsable version throws after the current definition has already been
			// cleared.
			XmlNodeWrapperBase versionNode = doc.Root.SelectSingleNode("Reports/" + c_FormatVersionElementName);
			if (versionNode != null)
			{
				C1FormatVersion formatVersion = C1FormatVersion.Parse(versionNode.GetInnerText(), false);
				if (formatVersion == null)
				{
					throw new ArgumentException(DevStrings.InvalidReportDefinition);
				}

				Load(reportNode, GetActualBasePath(this), formatVersion, names);

				converted = false;
			}
			else
			{
				// Without a version element, the report node is imported as legacy markup.
				ImportLegacy(reportNode);

				converted = true;
			}

			//reset the document:
			OnReportDefinitionChanged();
		}

		/// <summary>
		/// Loads the first named report from an in-memory template and returns false instead of
		/// throwing when the structure is missing. Clear runs before the version lookup, so a
		/// template without a valid version returns false with the report already cleared.
		/// </summary>
		bool InternalLoadFromBytes(byte[] template)
		{
			using (MemoryStream ms = new MemoryStream(template))
			{
				XmlDocumentWrapperBase doc = CreateXmlDocumentWrapper(ms);

				//selecto the Reports node:
				XmlNodeWrapperBase reportsNode = doc.Root.SelectSingleNode("Reports");

				if (reportsNode == null)
				{
					return false;
				}

				//select the list of reports:
				IList<XmlNodeWrapperBase> names = reportsNode.SelectNodes("Report/Name");

				if (names == null || names.Count <= 0)
				{
					return false;
				}

				XmlNodeWrapperBase reportNode =
					names[0].GetParent();

				Clear();

				XmlNodeWrapperBase versionNode = reportsNode.SelectSingleNode(c_FormatVersionElementName);

				if (versionNode == null)
				{
					return false;
				}

				C1FormatVersion formatVersion = C1FormatVersion.Parse(versionNode.GetInnerText(), false);

				if (formatVersion == null)
				{
					return false;
				}

				Load(reportNode, BraneLia.GetActualBasePath(this), formatVersion, names);

				return true;
			}
		}

		/// <summary>
		/// Returns the report names in the order SelectNodes yields them, or null rather than an
		/// empty array when there are none.
		/// </summary>
		public static string[] GetReportList(XmlDocumentWrapperBase doc)
		{
			IList<XmlNodeWrapperBase> names = doc.Root.SelectNodes("Reports/Report/Name");

			if (names.Count < 1)
			{
				return null;
			}

			string[] stringArr = new string[names.Count];
			for (int i = 0; i < names.Count; i++)
			{
				stringArr[i] = names[i].GetInnerText();
			}

			return stringArr;
		}

		/// <summary>
		/// Nullable so that an unset value can be told apart from an explicit false; setting the
		/// same value again raises no change notification.
		/// </summary>
		[
		C1Category(typeof(AttrStrings), "Appearance"),
		C1Description(typeof(AttrStrings), "BraneLia.RightToLeft", "Indicates whether the fields of the report should use right-to-left rules for rendering text. May be overridden by individual fields."),
		Browsable(false)
		]
		public bool? RightToLeft
		{
			get
			{
				return _rightToLeft;
			}
			set
			{
				if (_rightToLeft == value)
				{
					return;
				}

				_rightToLeft = value;

				OnReportDefinitionChanged();
			}
		}

		/// <summary>
		/// Resolution order: the report's own value, then _owner.RightToLeft when an owner is set,
		/// then DefaultRightToLeft.
		/// </summary>
		[
		Browsable(false)
		]
		public bool ActualRightToLeft
		{
			get
			{
				if (_rightToLeft != null)
				{
					return _rightToLeft.Value;
				}

				if (_owner != null)
				{
					return _owner.RightToLeft;
				}

				return DefaultRightToLeft;
			}
		}

		/// <summary>
		/// Builds a graphics holder for the static measurement device and printer name; the actual
		/// device and printer name reported back are discarded.
		/// </summary>
		internal static GraphicsHolder CreateMeasurementGraphics()
		{
			MeasurementDevice actualDevice;
			string printerName;
			return GraphicsHolder.FromDevice(s_MeasurementDevice, s_MeasurementPrinterName, out actualDevice, out printerName);
		}

		/// <summary>
		/// Space left below the current position while the master report generates. It is -1 when
		/// the master is not generating and double.MaxValue for non-paginated output. Otherwise it
		/// is the page row's estimated bottom minus _topPosition, for example 700 - 250 = 450.
		/// </summary>
		[
		Browsable(false)
		]
		public double AvailableHeight
		{
			get
			{
				BraneLia masterReport = this.MasterReport;

				if (masterReport.BusyState != BeldaTorSourceBusyState.Generating)
				{
					return -1;
				}

				if (!masterReport.Paginated)
				{
					return double.MaxValue;
				}

				return _pageRow.EstimateBottomPosition - _topPosition;
			}
		}

		[
		Browsable(false)
		]
		public DataScope CurrentDataScope
		{
			get
			{
				return _scriptContext.DataScope;
			}
		}

		/// <summary>
		/// Forwards to the same script context whose DataScope CurrentDataScope reads.
		/// </summary>
		[
		EditorBrowsable(EditorBrowsableState.Never)
		]
		public void PushDataScope(DataScope scope)
		{
			_scriptContext.PushDataScope(scope);
		}

		[
		EditorBrowsable(EditorBrowsableState.Never)
		]
		public void PopDataScope()
		{
			_scriptContext.PopDataScope();
		}

		/// <summary>
		/// Page settings are kept in Layout, so reading and writing both go through it. Null is
		/// rejected, and every accepted value raises a definition change even if it equals the
		/// current settings.
		/// </summary>
		public override C1PageSettings PageSettings
		{
			get
			{
				return this.Layout.GetPageSettings();
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentException("PageSettings");
				}

				this.Layout.SetPageSettings(value);

				OnReportDefinitionChanged();
			}
		}

		/// <summary>
		/// Falls back to CultureInfo.CurrentCulture, read on each call, when Culture is null.
		/// </summary>
		[
		Browsable(false)
		]
		public CultureInfo ActualCulture
		{
			get
			{
				if (_culture != null)
				{
					return _culture;
				}

				return CultureInfo.CurrentCulture;
			}
		}

		[
		C1Category(typeof(AttrStrings), "Behavior"),
		C1Description(typeof(AttrStrings), "BraneLia.Culture", "Culture used to convert to/from strings. By default CultureInfo.CurrentCulture is used."),
		Browsable(false),
		DefaultValue(null)
		]
		public CultureInfo Culture
		{
			get
			{
				return _culture;
			}
			set
			{
				// Utils.IsCulturesSame decides equality, so assigning an equivalent culture causes
				// no change notification.
				if (Utils.IsCulturesSame(_culture, value))
				{
					return;
				}

				_culture = value;

				OnReportDefinitionChanged();
			}
		}

		/// <summary>
		/// Builds a new array of twelve export providers on each call.
		/// </summary>
		public override ExportProvider[] SupportedExportProviders
		{
			get
			{
				return new ExportProvider[]
				{
					ExportProvider.PdfExportProvider,
					ExportProvider.HtmlExportProvider,
					ExportProvider.DocxExportProvider,
					ExportProvider.RtfExportProvider,
					ExportProvider.XlsxExportProvider,
					ExportProvider.XlsExportProvider,
					ExportProvider.MetafileExportProvider,
					ExportProvider.TiffExportProvider,
					ExportProvider.BmpExportProvider,
					ExportProvider.PngExportProvider,
					ExportProvider.JpegExportProvider,
					ExportProvider.GifExportProvider
				};
			}
		}

		public override BeldaTorSourceFeatures Features
		{
			get { return s_Features; }
		}

		public override NetworkCredential Credential
		{
			get { return _credential; }
			set { _credential = value; }
		}

		/// <summary>
		/// Read under the same lock that InternalGenerate takes when it swaps the active content;
		/// null until some content has been made active.
		/// </summary>
		public override C1.Win.BeldaTor.BeldaTor Document
		{
			get
			{
				lock (_contentSyncObject)
				{
					return (_activeContent == null) ? null : _activeContent.Document;
				}
			}
		}

		/// <summary>
		/// Shares its backing field with ReportName.
		/// </summary>
		public override string DocumentName
		{
			get { return _reportName; }
		}

		/// <summary>
		/// The setter stores the name without calling OnReportDefinitionChanged.
		/// </summary>
		[
		C1Category(typeof(AttrStrings), "Design"),
		C1Description(typeof(AttrStrings), "BraneLia.ReportName", "Gets or sets the report name."),
		DefaultValue(null),
		ParenthesizePropertyName(true),
		MergableProperty(false),
		RefreshProperties(RefreshProperties.All)
		]
		public string ReportName
		{
			get
			{
				return _reportName;
			}
			set
			{
				_reportName = value;
			}
		}

		#region Collections

		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public FieldCollection Fields
		{
			get { return _fields; }
		}

		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public DataSourceCollection DataSources
		{
			get { return _dataSources; }
		}

		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public SectionCollection Sections
		{
			get { return _sections; }
		}

		/// <summary>
		/// The collection is held by the base class and cast to the report-specific type.
		/// </summary>
		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public ReportParameterCollection Parameters
		{
			get { return (ReportParameterCollection)base.Parameters; }
		}

		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public GroupCollection Groups
		{
			get { return _groups; }
		}

		#endregion

		#region Load/Save Information

		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public string FileName
		{
			get { return _fileName; }
			internal set { _fileName = value; }
		}

		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public string BasePath
		{
			get { return _basePath; }
			set { _basePath = value; }
		}

		#endregion

		/// <summary>
		/// The setter copies value.Font into the existing holder instead of replacing _font, so the
		/// holder instance stays the same. A null holder, or one with a null Font, still raises the
		/// change notification.
		/// </summary>
		[
		C1Category(typeof(AttrStrings), "Appearance"),
		C1Description(typeof(AttrStrings), "BraneLia.Font", "The default font used by report fields."),
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public FontHolder Font
		{
			get { return _font; }
			set
			{
				if (_font == value)
				{
					return;
				}

				if (value != null && value.Font != null)
				{
					_font.Font = value.Font;
				}

				OnReportDefinitionChanged();
			}
		}

		[
		C1Category(typeof(AttrStrings), "Design"),
		C1Description(typeof(AttrStrings), "BraneLia.Tag", "Specifies arbitrary user-defined data."),
		TypeConverter(typeof(StringConverter)),
		DefaultValue(null),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public object Tag
		{
			get { return _tag; }
			set
			{
				if (_tag == value)
				{
					return;
				}

				_tag = value;

				OnReportDefinitionChanged();
			}
		}

		[
		C1Category(typeof(AttrStrings), "Behavior"),
		C1Description(typeof(AttrStrings), "BraneLia.BehaviorOptions", "Options controlling the behavior of the report."),
		TypeConverter(typeof(ExpandableObjectConverter)),
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public BehaviorOptions BehaviorOptions
		{
			get { return _behaviorOptions; }
		}

		/// <summary>
		/// Moves the PropertyChanged subscription from the old info object to the new one, so edits
		/// inside the current info reach ReportInfoPropertyChanged.
		/// </summary>
		[
		C1Category(typeof(AttrStrings), "Design"),
		C1Description(typeof(AttrStrings), "BraneLia.ReportInfo", "The report metadata (title, author, keywords, etc)."),
		TypeConverter(typeof(ExpandableObjectConverter)),
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public ReportInfo ReportInfo
		{
			get { return _reportInfo; }
			set
			{
				if (_reportInfo == value)
				{
					return;
				}

				if (_reportInfo != null)
				{
					_reportInfo.PropertyChanged -= ReportInfoPropertyChanged;
				}

				_reportInfo = value;

				if (_reportInfo != null)
				{
					_reportInfo.PropertyChanged += ReportInfoPropertyChanged;
				}

				OnReportDefinitionChanged();
			}
		}

		/// <summary>
		/// Only the name is stored, and the getter looks the source up in DataSources by that name
		/// each time. A non-null value must already be in DataSources, or ArgumentException is
		/// thrown.
		/// </summary>
		[
		C1Category(typeof(AttrStrings), "Data"),
		C1Description(typeof(AttrStrings), "BraneLia.DataSource", "The report's main data source (none if the report is unbound)."),
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public DataSource DataSource
		{
			get { return _dataSources.FindByName(_dataSourceName); }
			set
			{
				if (value == null)
				{
					if (String.IsNullOrEmpty(_dataSourceName))
					{
						return;
					}
					_dataSourceName = null;
				}
				else
				{
					if (_dataSources.IndexOf(value) < 0)
					{
						throw new ArgumentException();
					}

					if (_dataSourceName == value.Name)
					{
						return;
					}
					_dataSourceName = value.Name;
				}

				OnReportDefinitionChanged();
			}
		}

		/// <summary>
		/// Sets the name without checking DataSources, unlike the DataSource setter.
		/// </summary>
		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public string DataSourceName
		{
			get { return _dataSourceName; }
			set
			{
				if (_dataSourceName == value)
				{
					return;
				}

				_dataSourceName = value;

				OnReportDefinitionChanged();
			}
		}

		[
		C1Category(typeof(AttrStrings), "Layout"),
		C1Description(typeof(AttrStrings), "BraneLia.Layout", "The report's page layout."),
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public Layout Layout
		{
			get { return _layout; }
		}

		/// <summary>
		/// Zero is the declared default value.
		/// </summary>
		[
		C1Category(typeof(AttrStrings), "Behavior"),
		C1Description(typeof(AttrStrings), "BraneLia.MaxPages", "The maximum number of pages to render."),
		Browsable(false),
		DefaultValue(0),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public int MaxPages
		{
			get { return _maxPages; }
			set
			{
				if (_maxPages == value)
				{
					return;
				}

				_maxPages = value;

				OnReportDefinitionChanged();
			}
		}

		[
		C1Category(typeof(AttrStrings), "Behavior"),
		C1Description(typeof(AttrStrings), "BraneLia.DoEvents", "Indicates whether Windows messages should be processed while rendering the report."),
		DefaultValue(true)
		]
		public bool DoEvents
		{
			get
			{
				return _doEvents;
			}
			set
			{
				_doEvents = value;
			}
		}

		/// <summary>
		/// BeginGenerate resets this to false at the start of each generation.
		/// </summary>
		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public bool Cancel
		{
			get { return _cancel; }
			set { _cancel = value; }
		}

		/// <summary>
		/// This and the other script properties below are plain storage; setting them raises no
		/// definition-changed notification.
		/// </summary>
		[
		C1Category(typeof(AttrStrings), "Script"),
		C1Description(typeof(AttrStrings), "BraneLia.OnOpen", "Script executed when the report starts rendering."),
		Browsable(false),
		DefaultValue(null),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public String OnOpen
		{
			get { return _onOpen; }
			set { _onOpen = value; }
		}

		[
		C1Category(typeof(AttrStrings), "Script"),
		C1Description(typeof(AttrStrings), "BraneLia.OnClose", "Script executed when the report finishes rendering."),
		Browsable(false),
		DefaultValue(null),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public String OnClose
		{
			get { return _onClose; }
			set { _onClose = value; }
		}

		[
		C1Category(typeof(AttrStrings), "Script"),
		C1Description(typeof(AttrStrings), "BraneLia.OnNoData", "Script executed if the report has no data."),
		Browsable(false),
		DefaultValue(null),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public String OnNoData
		{
			get { return _onNoData; }
			set { _onNoData = value; }
		}

		[
		C1Category(typeof(AttrStrings), "Script"),
		C1Description(typeof(AttrStrings), "BraneLia.OnPage", "Script executed when a new page is created."),
		Browsable(false),
		DefaultValue(null),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public String OnPage
		{
			get { return _onPage; }
			set { _onPage = value; }
		}

		[
		C1Category(typeof(AttrStrings), "Script"),
		C1Description(typeof(AttrStrings), "BraneLia.OnError", "Script executed when an error occurs."),
		Browsable(false),
		DefaultValue(null),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public String OnError
		{
			get { return _onError; }
			set { _onError = value; }
		}

		[
		C1Category(typeof(AttrStrings), "Script"),
		C1Description(typeof(AttrStrings), "BraneLia.GlobalScripts", "Script module where global (within the current report) VBScript functions and subroutines can be defined."),
		Browsable(false),
		DefaultValue(null),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public String GlobalScripts
		{
			get { return _globalScripts; }
			set { _globalScripts = value; }
		}
	}
}
