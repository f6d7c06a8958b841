// Written from its callers: what the report class owes the document source it derives from (the document
// library's BeldaTorSource, as the document project builds it: 446's, with CustomAction and Exporter), the report
// footer as the last repeated footer, the report's own serialization (the property table's names and
// registrations, over the read and write helpers of C1.FlexReport.cs), and loading and saving a report definition
// (an XML file with one or more reports). No file of this part holds them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Xml;
#if WINFORMS
using C1.Win.BeldaTor;
using C1.Win.BeldaTor.Export;
using C1.Win.BeldaTor.Serialization;
using C1.Win.FlexReport.Serialization;
#else
using C1.Xaml.Document;
using C1.Xaml.Document.Export;
using C1.Xaml.Document.Serialization;
using C1.Xaml.FlexReport.Serialization;
#endif

#if WINFORMS
namespace C1.Win.FlexReport
#else
namespace C1.Xaml.FlexReport
#endif
{
    public partial class BraneLia
    {
        private C1PageSettings _pageSettings;

#if !WINFORMS // Windows Forms: 371's BraneLia.cs and BraneLia.PaginatedRendering.cs hold these; only the props table is shared
        #region document source

        /// <summary>Gets what the report supports (paginated and non-paginated output, text search).</summary>
        public override BeldaTorSourceFeatures Features
        {
            get { return s_Features; }
        }

        /// <summary>Gets the report's name as the document's name.</summary>
        public override string DocumentName
        {
            get { return _reportName; }
        }

        /// <summary>Gets the generated document.</summary>
        public override BeldaTor Document
        {
            get { return _renderContent == null ? null : _renderContent.Document; }
        }

        /// <summary>Gets or sets the page settings: the report's layout in document units.</summary>
        public override C1PageSettings PageSettings
        {
            get
            {
                var ps = _pageSettings ?? new C1PageSettings();
                var size = _layout.PageSize;
                ps.Width = new Unit(size.Width, MeasurementUnits);
                ps.Height = new Unit(size.Height, MeasurementUnits);
                ps.LeftMargin = new Unit(_layout.MarginLeft, MeasurementUnits);
                ps.TopMargin = new Unit(_layout.MarginTop, MeasurementUnits);
                ps.RightMargin = new Unit(_layout.MarginRight, MeasurementUnits);
                ps.BottomMargin = new Unit(_layout.MarginBottom, MeasurementUnits);
                return _pageSettings = ps;
            }
            set
            {
                if (value == null)
                    return;
                _layout.CustomWidth = value.Width.Convert(MeasurementUnits);
                _layout.CustomHeight = value.Height.Convert(MeasurementUnits);
                _layout.MarginLeft = value.LeftMargin.Convert(MeasurementUnits);
                _layout.MarginTop = value.TopMargin.Convert(MeasurementUnits);
                _layout.MarginRight = value.RightMargin.Convert(MeasurementUnits);
                _layout.MarginBottom = value.BottomMargin.Convert(MeasurementUnits);
                _layout.Orientation = value.Landscape ? OrientationEnum.Landscape : OrientationEnum.Portrait;
            }
        }

        /// <summary>Gets or sets the credential the data sources connect with.</summary>
        public override NetworkCredential Credential
        {
            get { return _credential; }
            set { _credential = value; }
        }

        /// <summary>The report keeps no context apart from its definition.</summary>
        internal override BeldaTorSourceContext GetContext()
        {
            return null;
        }

        internal override void SetContext(BeldaTorSourceContext context)
        {
        }

        /// <summary>Renders the report: paginated or as one long page.</summary>
        internal override void InternalGenerate(IExecutionContext context)
        {
            BeginGenerate();
            if (Paginated)
                InternalRender(context);
            else
                InternalRenderNonPaginated(context);
        }

        /// <summary>The report's actions are the document library's actions, run through ExecuteAction.</summary>
        internal override C1BookmarkPosition InternalExecuteCustomAction(CustomAction action, IExecutionContext context)
        {
            return null;
        }

        internal override void InternalExport(Exporter exporter, IExecutionContext context)
        {
            exporter.DocumentInfo = _reportInfo.ToDocumentInfo();
            exporter.Export(new ExportExecutionContext(context) { Min = 0, Max = 1 });
        }

        internal override void InternalPrint(C1PrintOptions options, IExecutionContext context)
        {
            throw new NotSupportedException();
        }

        #endregion

        #region the report footer as a repeated footer

        Section IRepeatedFooter.Section
        {
            get { return _sections.Footer; }
        }

        DataScope IRepeatedFooter.DataScope
        {
            get { return _reportDataScope; }
        }

        #endregion

#endif
        #region serialization

#if !WINFORMS
        void IC1Serializable.Serialize(C1WriterBase writer)
        {
            GetPropsTable().Serialize(writer, this);
            Write(writer);
        }

        void IC1Serializable.Deserialize(C1ReaderBase reader)
        {
            GetPropsTable().Deserialize(reader, this);
            _sections.Normalize(_groups.Count);
        }

        void IC1Serializable.ReadProp(C1ReaderBase reader)
        {
            ReadProp(reader);
        }

#endif
        internal partial class PropsTable<T>
        {
            private const string c_Name = "Name";
            private const string c_DataSourceName = "DataSourceName";
            private const string c_MaxPages = "MaxPages";
            internal const string c_Font = "Font";
            internal const string c_DataSources = "DataSources";
            internal const string c_ReportParameters = "Parameters";
            internal const string c_ExposeScriptObjects = "ExposeScriptObjects";
            internal const string c_Watermark = "Watermark";
            internal const string c_Overlay = "Overlay";
            internal const string c_Layout = "Layout";
            internal const string c_BehaviorOptions = "BehaviorOptions";
            internal const string c_Sections = "Sections";
            internal const string c_Fields = "Fields";
            internal const string c_Groups = "Groups";
            internal const string c_Culture = "Culture";
            internal const string c_RightToLeft = "RightToLeft";
            internal const string c_OnOpen = "OnOpen";
            internal const string c_OnError = "OnError";
            internal const string c_OnClose = "OnClose";
            internal const string c_OnPage = "OnPage";
            internal const string c_OnNoData = "OnNoData";
            internal const string c_OnGlobalScripts = "GlobalScripts";
            internal const string c_Tag = "Tag";
            internal const string c_LabelOffset = "LabelOffset";
            internal const string c_GrowShrinkMode = "GrowShrinkMode";
            internal const string c_RecordsPerPage = "RecordsPerPage";
            internal const string c_ReportInfo = "ReportInfo";

            public PropsTable()
            {
                RegisterProp(c_Name, (w, o) => w.WriteIfNotNullOrEmpty(c_Name, o._reportName), (r, o) => o._reportName = r.ReadString());
                RegisterProp(c_ReportInfo, WriteReportInfo, ReadReportInfo);
                RegisterProp(c_DataSourceName, (w, o) => w.WriteIfNotNullOrEmpty(c_DataSourceName, o._dataSourceName), (r, o) => o._dataSourceName = r.ReadString());
                RegisterProp(c_DataSources, WriteDataSources, ReadDataSources);
                RegisterProp(c_ReportParameters, WriteParameters, ReadParameters);
                RegisterProp(c_Culture, WriteCulture, ReadCulture);
                RegisterProp(c_RightToLeft, WriteRightToLeft, ReadRightToLeft);
                RegisterProp(c_MaxPages, (w, o) => w.WriteInt(c_MaxPages, o._maxPages, c_DefMaxPages), (r, o) => o._maxPages = r.ReadInt());
                RegisterProp(c_GrowShrinkMode, WriteGrowShrinkMode, ReadGrowShrinkMode);
                RegisterProp(c_RecordsPerPage, WriteRecordsPerPage, ReadRecordsPerPage);
                RegisterProp(c_LabelOffset, WriteLabelOffset, ReadLabelOffset);
                RegisterProp(c_ExposeScriptObjects, WriteExposeScriptObjects, ReadExposeScriptObjects);
                RegisterProp(c_OnOpen, WriteOnOpen, ReadOnOpen);
                RegisterProp(c_OnClose, WriteOnClose, ReadOnClose);
                RegisterProp(c_OnNoData, WriteOnNoData, ReadOnNoData);
                RegisterProp(c_OnPage, WriteOnPage, ReadOnPage);
                RegisterProp(c_OnError, WriteOnError, ReadOnError);
                RegisterProp(c_OnGlobalScripts, WriteGlobalScripts, ReadGlobalScripts);
                RegisterProp(c_Tag, WriteTag, ReadTag);
                RegisterProp(c_Font, WriteFont, ReadFont);
                RegisterProp(c_Layout, WriteLayout, ReadLayout);
                RegisterProp(c_BehaviorOptions, WriteBehaviorOptions, ReadBehaviorOptions);
                RegisterProp(c_Watermark, WriteWatermark, ReadWatermark);
                RegisterProp(c_Overlay, WriteOverlay, ReadOverlay);
                RegisterProp(c_Groups, WriteGroups, ReadGroups);
                RegisterProp(c_Sections, WriteSections, ReadSections);
                RegisterProp(c_Fields, WriteFields, ReadFields);
            }
        }

        #endregion

#if !WINFORMS
        #region loading and saving

        private const string c_ReportElement = "Report";
        private const string c_ReportsElement = "Reports";

        /// <summary>
        /// Loads a report from a definition (an XML document holding one report, or several in a "Reports"
        /// element): the one named <paramref name="reportName"/>, or the first.
        /// </summary>
        public void Load(Stream stream, string reportName)
        {
            if (IsBusy)
                throw new Exception(Strings.Busy);
            InternalLoad(XDocumentWrapper.FromStream(stream), reportName);
        }

        /// <summary>Loads a report from a definition held in a string.</summary>
        public void LoadFromString(string definition, string reportName = null)
        {
            if (IsBusy)
                throw new Exception(Strings.Busy);
            InternalLoad(XDocumentWrapper.FromString(definition), reportName);
        }

        /// <summary>The names of the reports in a definition.</summary>
        public static string[] GetReportList(Stream stream)
        {
            var names = new List<string>();
            foreach (var node in ReportNodes(XDocumentWrapper.FromStream(stream)))
                names.Add(ReportNodeName(node));
            return names.ToArray();
        }

        private static IList<XmlNodeWrapperBase> ReportNodes(XmlDocumentWrapperBase doc)
        {
            var root = doc.Root;
            if (root != null && root.Name == c_ReportElement)
                return new List<XmlNodeWrapperBase> { root };
            var result = new List<XmlNodeWrapperBase>();
            foreach (var n in doc.GetElementsByTagName(c_ReportElement))
                if (n.GetParent() != null && n.GetParent().Name == c_ReportsElement)
                    result.Add(n);
            return result;
        }

        private static string ReportNodeName(XmlNodeWrapperBase node)
        {
            foreach (var child in node.GetChildren())
                if (child.Name == "Name")
                    return child.GetInnerText();
            return null;
        }

        private void InternalLoad(XmlDocumentWrapperBase doc, string reportName)
        {
            var nodes = ReportNodes(doc);
            XmlNodeWrapperBase node = null;
            foreach (var n in nodes)
            {
                if (string.IsNullOrEmpty(reportName) || string.Compare(ReportNodeName(n), reportName, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    node = n;
                    break;
                }
            }
            if (node == null)
                throw new ArgumentException(string.Format(Strings.ReportNotFound, reportName));
            var nameNodes = new List<XmlNodeWrapperBase>();
            foreach (var n in nodes)
                foreach (var child in n.GetChildren())
                    if (child.Name == "Name")
                        nameNodes.Add(child);
            Clear();
            C1FormatVersion version = null;
            foreach (var child in node.GetChildren())
                if (child.Name == c_FormatVersionElementName)
                    version = C1FormatVersion.Parse(child.GetInnerText(), false);
            Load(node, BasePath, version ?? s_FormatVersion, nameNodes);
            OnReportDefinitionChanged();
        }

        /// <summary>Empties the definition before another is read into it (the reader adds the sections, fields,
        /// groups and data sources the definition holds).</summary>
        internal void Clear()
        {
            _fields.ClearInt();
            _groups.ClearInt();
            _sections.ClearInt();
            _dataSources.ClearInt();
            _dataSourceName = null;
            Parameters.Clear();
            _layout.Reset();
            _behaviorOptions.Reset();
            _font.Reset();
            _watermark.Reset();
            _overlay.Reset();
            _reportInfo.Clear();
            _reportName = null;
            _onOpen = _onClose = _onNoData = _onPage = _onError = _globalScripts = null;
            _isGlobalScriptDirty = true;
        }

        internal void InternalLoadFromBytes(byte[] definition)
        {
            using (var ms = new MemoryStream(definition))
                InternalLoad(XDocumentWrapper.FromStream(ms), null);
        }

        /// <summary>Saves the report's definition.</summary>
        public void Save(Stream stream, bool embedImages, bool embedSubReports)
        {
            var settings = new XmlWriterSettings { Indent = true, Encoding = new UTF8Encoding(false) };
            using (var xw = XmlWriter.Create(stream, settings))
            {
                var serializer = new TalleRenSerializer { EmbedImages = embedImages, EmbedSubReports = embedSubReports, BasePath = BasePath };
                serializer.FormatVersion = s_FormatVersion;
                serializer.Serialize(xw, this, c_ReportElement);
            }
        }

        #endregion
#endif
    }
}
