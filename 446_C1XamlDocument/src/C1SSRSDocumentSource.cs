/*
 * Loads reports from an SSRS report server through a ReportSession and turns them into BeldaTor
 * pages. In paginated mode each page is a server-rendered EMF image; in non-paginated mode pages
 * are rebuilt as render objects from RPL records. Generation opens or reuses the server session,
 * syncs report parameters in both directions, then fetches pages. Other pages are fetched on
 * demand and cached in _pages, keyed by zero-based index. The nested importers write into the
 * shared _document, and every change to _document or _pages is made under _importSyncObject.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using Windows.Foundation;
using Windows.UI.Xaml;
using System.Globalization;
using Windows.Storage;
using System.ComponentModel;
using C1.Xaml.Document.Util;

namespace C1.Xaml.Document
{
    using C1.Xaml.ImportServices.ReportExecutionXaml;

    /// <summary>
    /// Represents a source document for the report via SSRS facilities.
    /// </summary>
	public class C1SSRSDocumentSource : BeldaTorSource
	{
        #region Features

        /// <summary>
        /// Feature flags returned through Features. Both paging modes are offered. A paginated page
        /// holds only one image covering the page, so text search and text selection are reported
        /// as unsupported in that mode.
        /// </summary>
        private class DocumentSourceFeatures : BeldaTorSourceFeatures
        {
            public override bool SupportsPaginated
            {
                get { return true; }
            }

            public override bool SupportsNonPaginated
            {
                get { return true; }
            }

            public override bool SupportsTextSearchInPaginatedMode
            {
                get { return false; }
            }

            public override bool SupportsTextSelectionInPaginatedMode
            {
                get { return false; }
            }
        }

        #endregion

        #region constants

        /// <summary>
        /// Prefixes on the two kinds of link target this source creates: bookmark links from report
        /// actions and document map entries. InternalGetLinkTargetPosition strips the prefix to get
        /// the server-side ID. The prefix also chooses between NavigateBookmark and
        /// NavigateDocumentMap. A bookmark with neither prefix resolves to no position.
        /// </summary>
        private const string c_BookmarkLinkPrefix = "BOOKMARK_LINK_";
        private const string c_DocumentMapPrefix = "DOCUMENT_MAP_";

        #endregion

        #region fields

        /// <summary>
        /// Shared 16×16 images for the toggle and sort buttons, keyed by the RPL toggle state and
        /// sort state. They are filled once in the static constructor. GetResImage indexes these
        /// tables directly, so a state without an entry raises KeyNotFoundException.
        /// </summary>
        private static Dictionary<C1.Xaml.Ssrs.RplReader.Recs.ByteBool, ResImage>
            s_ToggleImages = new Dictionary<C1.Xaml.Ssrs.RplReader.Recs.ByteBool, ResImage>();
        private static Dictionary<C1.Xaml.Ssrs.RplReader.Recs.SortType, ResImage>
            s_SortImages = new Dictionary<C1.Xaml.Ssrs.RplReader.Recs.SortType, ResImage>();
        /// <summary>
        /// One features object serves every instance, because its answers never change.
        /// </summary>
        private static DocumentSourceFeatures
            s_Features = new DocumentSourceFeatures();

        /// <summary>
        /// Shared provider instances, one per export format. SupportedExportProviders returns these
        /// same objects in a new array on each call.
        /// </summary>
        public readonly static C1.Xaml.Document.Export.Ssrs.PdfExportProvider PdfExportProvider = new C1.Xaml.Document.Export.Ssrs.PdfExportProvider();
        public readonly static C1.Xaml.Document.Export.Ssrs.CsvExportProvider CsvExportProvider = new C1.Xaml.Document.Export.Ssrs.CsvExportProvider();
        public readonly static C1.Xaml.Document.Export.Ssrs.BmpExportProvider BmpExportProvider = new C1.Xaml.Document.Export.Ssrs.BmpExportProvider();
        public readonly static C1.Xaml.Document.Export.Ssrs.EmfExportProvider EmfExportProvider = new C1.Xaml.Document.Export.Ssrs.EmfExportProvider();
        public readonly static C1.Xaml.Document.Export.Ssrs.GifExportProvider GifExportProvider = new C1.Xaml.Document.Export.Ssrs.GifExportProvider();
        public readonly static C1.Xaml.Document.Export.Ssrs.JpegExportProvider JpegExportProvider = new C1.Xaml.Document.Export.Ssrs.JpegExportProvider();
        public readonly static C1.Xaml.Document.Export.Ssrs.PngExportProvider PngExportProvider = new C1.Xaml.Document.Export.Ssrs.PngExportProvider();
        public readonly static C1.Xaml.Document.Export.Ssrs.TiffExportProvider TiffExportProvider = new C1.Xaml.Document.Export.Ssrs.TiffExportProvider();
        public readonly static C1.Xaml.Document.Export.Ssrs.ExcelExportProvider ExcelExportProvider = new C1.Xaml.Document.Export.Ssrs.ExcelExportProvider();
        public readonly static C1.Xaml.Document.Export.Ssrs.WordExportProvider WordExportProvider = new C1.Xaml.Document.Export.Ssrs.WordExportProvider();
        public readonly static C1.Xaml.Document.Export.Ssrs.XlsxExportProvider XlsxExportProvider = new C1.Xaml.Document.Export.Ssrs.XlsxExportProvider();
        public readonly static C1.Xaml.Document.Export.Ssrs.DocxExportProvider DocxExportProvider = new C1.Xaml.Document.Export.Ssrs.DocxExportProvider();
        public readonly static C1.Xaml.Document.Export.Ssrs.MhtmlExportProvider MhtmlExportProvider = new C1.Xaml.Document.Export.Ssrs.MhtmlExportProvider();

        /// <summary>
        /// The document being built. It is replaced rather than cleared on each generation, so the
        /// importers read it through Owner each time instead of keeping their own reference.
        /// </summary>
        private BeldaTor _document;
        /// <summary>
        /// Imported pages keyed by zero-based page index. Writes happen under _importSyncObject.
        /// </summary>
        private C1KeyedList<int, C1Page> _pages;
        /// <summary>
        /// Server session that holds the execution ID, the parameters and the rendering calls. It
        /// is created in Init and disposed in InternalDispose.
        /// </summary>
        private C1.Xaml.Ssrs.ReportSession _reportSession;

        /// <summary>
        /// Two lock objects. _importSyncObject guards _document, _pages and the document dictionary
        /// and outlines while pages are imported. _rsUseSyncObject is handed out through
        /// RsUseSyncObject.
        /// </summary>
        private object _rsUseSyncObject;
        private object _importSyncObject;

        private C1.Xaml.Ssrs.ConnectionOptions _connectionOptions;
        private C1PageSettings _pageSettings;
        private SSRSReportLocationBase _documentLocation;

        /// <summary>
        /// Page layout and DPI captured during a paginated generation and reused by
        /// InternalGetPage. Pages fetched later are then rendered with the same size and margins as
        /// the first ones. Both DPI values are reset to null on each generation.
        /// </summary>
        private C1.Xaml.Ssrs.PageLayout _generatingLayout = null;
        private int? _generatingDpiX = null;
        private int? _generatingDpiY = null;
        /// <summary>
        /// One EMF importer kept for the lifetime of the source. It holds no per-page state, only
        /// its Owner.
        /// </summary>
        private EmfImporter _emfImporterInstance;
        #endregion

        #region structs

        /// <summary>
        /// A built-in image entry: its fixed size, the name it is registered under in the document
        /// dictionary, and the image itself.
        /// </summary>
        private class ResImage
        {
            public Size Size;
            public string ImageName;
            public C1Image Image;
        }

        #endregion

        #region ctors

	    /// <summary>
	    /// Fills the toggle and sort image tables once per process, from image resources in the
	    /// assembly that defines BeldaTor. Toggle state False shows Collapsed.png and True shows
	    /// Expanded.png. Sort states None, Asc and Desc each get their own icon. All icons are
	    /// sized 16×16.
	    /// </summary>
	    static C1SSRSDocumentSource()
	    {
	        var asm = typeof(BeldaTor).GetTypeInfo().Assembly;
            s_ToggleImages.Add(C1.Xaml.Ssrs.RplReader.Recs.ByteBool.False, new ResImage
                                               {
                                                   Size = new Size(16, 16),
                                                   ImageName = "Collapsed.png",
                                                   Image = Utils.GetResourceImage(asm, "Collapsed.png")
                                               });
            s_ToggleImages.Add(C1.Xaml.Ssrs.RplReader.Recs.ByteBool.True, new ResImage
                                              {
                                                  Size = new Size(16, 16),
                                                  ImageName = "Expanded.png",
                                                  Image = Utils.GetResourceImage(asm, "Expanded.png")
                                              });
            s_SortImages.Add(
                C1.Xaml.Ssrs.RplReader.Recs.SortType.None, new ResImage
                                                             {
                                                                 Size = new Size(16, 16),
                                                                 ImageName = "SortNone.png",
                                                                 Image = Utils.GetResourceImage(asm, "SortNone.png")
                                                             });
            s_SortImages.Add(
                C1.Xaml.Ssrs.RplReader.Recs.SortType.Asc, new ResImage
                                                            {
                                                                Size = new Size(16, 16),
                                                                ImageName = "SortAscending.png",
                                                                Image = Utils.GetResourceImage(asm, "SortAscending.png")
                                                            });
            s_SortImages.Add(
                C1.Xaml.Ssrs.RplReader.Recs.SortType.Desc, new ResImage
                                                             {
                                                                 Size = new Size(16, 16),
                                                                 ImageName = "SortDescending.png",
                                                                 Image = Utils.GetResourceImage(asm, "SortDescending.png")
                                                             });
	    }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1SSRSDocumentSource"/> class.
        /// </summary>
        public C1SSRSDocumentSource()
		{

		}

		#endregion

        #region internals

        /// <summary>
        /// Creates an empty document set up for SSRS output, with RDL border handling and
        /// GDI-compatible text layout. Init, InternalClearContent and every InternalGenerate call
        /// this, so each generation starts from a fresh document.
        /// </summary>
        private BeldaTor CreateDocument()
        {
            var doc = new BeldaTor();
            doc.CompatibilityOptions.BordersMode = BordersModeEnum.Rdl;
            doc.CompatibilityOptions.UseGdiCompatibleTextLayout = true;
            return doc;
        }

        /// <summary>
        /// Marks the source dirty whenever a property of the attached page settings changes. The
        /// handler is moved by the PageSettings setter and detached around the bulk update in
        /// OpenReportSession.
        /// </summary>
        private void OnPageSettingsPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            Dirty = true;
        }

        /// <summary>
        /// Opens a new server execution only when needed and reports whether it did. Throws when no
        /// DocumentLocation is set. After a new execution opens, the parameters are rebuilt from
        /// the server. PageSettings is then overwritten with the report's default layout in
        /// millimetres. A false result means the existing execution, and the parameter values
        /// already on the server, are kept.
        /// </summary>
        private bool OpenReportSession(IExecutionContext context)
        {
            if (DocumentLocation == null)
                throw new Exception(Strings.SSRS.DocumentLocationNotSpecified);

            // An execution is reused only when it exists and still belongs to the same server and
            // report address. Changing DocumentLocation therefore forces a new execution.
            if (String.IsNullOrEmpty(_reportSession.ExecutionID) || 
                _reportSession.ReportServer != DocumentLocation.ReportServer || 
                !_reportSession.ReportAddress.Equals(DocumentLocation.GetReportAddress())
                )
            {
                // Connection options, including Credential, are handed to the session before Open,
                // so they are in place for the open call.
                _reportSession.SetConnectionOptions(DocumentLocation.ReportServer, _connectionOptions);
                _reportSession.Open(DocumentLocation.GetReportAddress(), context.CancellationToken);

                // Rebuilding the parameter list discards any values set locally. The parameters
                // come back with the server's defaults.
                UpdateParameters(_reportSession.Parameters);

                if (PageSettings == null)
                    PageSettings = new C1PageSettings();

                // The handler is detached during the six writes below, so they do not each mark
                // the source dirty. It is reattached afterwards.
                PageSettings.PropertyChanged -= OnPageSettingsPropertyChanged;

                PageSettings.Width = new Unit(_reportSession.DefaultPageLayout.PageWidth, UnitTypeEnum.Mm);
                PageSettings.Height = new Unit(_reportSession.DefaultPageLayout.PageHeight, UnitTypeEnum.Mm);
                PageSettings.LeftMargin = new Unit(_reportSession.DefaultPageLayout.MarginLeft, UnitTypeEnum.Mm);
                PageSettings.TopMargin = new Unit(_reportSession.DefaultPageLayout.MarginTop, UnitTypeEnum.Mm);
                PageSettings.RightMargin = new Unit(_reportSession.DefaultPageLayout.MarginRight, UnitTypeEnum.Mm);
                PageSettings.BottomMargin = new Unit(_reportSession.DefaultPageLayout.MarginBottom, UnitTypeEnum.Mm);

                PageSettings.PropertyChanged += OnPageSettingsPropertyChanged;

                return true;
            }

            return false;
        }

        /// <summary>
        /// Maps local parameter types to server types. A type not listed here, such as Time, throws
        /// ArgumentException, and TryParseSsrsValueString lets that escape.
        /// </summary>
        private C1.Xaml.ImportServices.ReportExecutionXaml.ParameterTypeEnum ParameterTypeToSsrsType(ParameterType parameterType)
        {
            switch (parameterType)
            {
                case ParameterType.Boolean: return C1.Xaml.ImportServices.ReportExecutionXaml.ParameterTypeEnum.Boolean; 
                case ParameterType.DateTime: return C1.Xaml.ImportServices.ReportExecutionXaml.ParameterTypeEnum.DateTime; 
                case ParameterType.Integer: return C1.Xaml.ImportServices.ReportExecutionXaml.ParameterTypeEnum.Integer; 
                case ParameterType.Float: return C1.Xaml.ImportServices.ReportExecutionXaml.ParameterTypeEnum.Float; 
                case ParameterType.String: return C1.Xaml.ImportServices.ReportExecutionXaml.ParameterTypeEnum.String;
            }
            throw new ArgumentException();
        }

        /// <summary>
        /// Parses a server value string by the session's rules for the mapped type. Both the value
        /// and the success flag come straight from the session.
        /// </summary>
        private bool TryParseSsrsValueString(String s, ParameterType parameterType, out object v)
        {
            return _reportSession.TryParameterValueFromString(s, ParameterTypeToSsrsType(parameterType), out v);
        }

        private String ValueToSsrsValueString(object v)
        {
            return _reportSession.ParameterValueToString(v);
        }

        /// <summary>
        /// Copies server parameter metadata onto a local Parameter. Hidden is the inverse of
        /// PromptUser. Any server type other than Boolean, DateTime, Integer or Float becomes
        /// String. The prompt falls back to the name when empty. This runs on first load and on
        /// every refresh, so it overwrites Value whenever the server reports defaults.
        /// </summary>
        private void FromSSRSParameter(Parameter p, C1.Xaml.ImportServices.ReportExecutionXaml.ReportParameter rp)
        {
            p.Nullable = rp.Nullable;
            p.AllowBlank = rp.AllowBlank;
            p.Hidden = !rp.PromptUser;
            p.MultiValue = rp.MultiValue;

            switch (rp.Type)
            {
                case C1.Xaml.ImportServices.ReportExecutionXaml.ParameterTypeEnum.Boolean: p.DataType = ParameterType.Boolean; break;
                case C1.Xaml.ImportServices.ReportExecutionXaml.ParameterTypeEnum.DateTime: p.DataType = ParameterType.DateTime; break;
                case C1.Xaml.ImportServices.ReportExecutionXaml.ParameterTypeEnum.Integer: p.DataType = ParameterType.Integer; break;
                case C1.Xaml.ImportServices.ReportExecutionXaml.ParameterTypeEnum.Float: p.DataType = ParameterType.Float; break;
                default: p.DataType = ParameterType.String; break;
            }

            // Defaults are parsed with the DataType assigned just above, so the type mapping must
            // run first. A multi-value parameter receives the whole parsed array. A single-value
            // parameter receives only the first default.
            if (rp.DefaultValues != null && rp.DefaultValues.Length > 0)
            {
                object[] vv = new object[rp.DefaultValues.Length];
                for (int i = 0; i < rp.DefaultValues.Length; i++)
                    TryParseSsrsValueString(rp.DefaultValues[i], p.DataType, out vv[i]);
                if (p.MultiValue)
                    p.Value = vv;
                else
                    p.Value = vv[0];
            }

            p.Prompt = !String.IsNullOrEmpty(rp.Prompt) ? rp.Prompt : rp.Name;

            // Listed valid values become label/value pairs, and values that fail to parse are
            // stored as null. A query-based list that has no values becomes LabeledValues.Empty
            // rather than null. Null is left for parameters with no restriction at all.
            if (rp.ValidValues != null && rp.ValidValues.Length > 0)
            {
                var ep = new List<LabeledValue>();
                foreach (var vv in rp.ValidValues)
                {
                    object ey;
                    if (!TryParseSsrsValueString(vv.Value, p.DataType, out ey))
                        ey = null;
                    ep.Add(new LabeledValue(ey, vv.Label));
                }
                p.AllowedValues = new LabeledValues(ep);
            }
            else if (rp.ValidValuesQueryBased)
            {
                p.AllowedValues = LabeledValues.Empty;
            }
            else
            {
                p.AllowedValues = null;
            }
        }

        /// <summary>
        /// Replaces every local parameter with a fresh one built from the server list, in server
        /// order. A null or empty list leaves Parameters empty.
        /// </summary>
        private void UpdateParameters(IList<C1.Xaml.ImportServices.ReportExecutionXaml.ReportParameter> parameters)
        {
            Parameters.Clear();

            if (parameters != null && parameters.Count > 0)
            {
                foreach (C1.Xaml.ImportServices.ReportExecutionXaml.ReportParameter rp in parameters)
                {
                    var p = new Parameter();
                    p.Name = rp.Name;
                    FromSSRSParameter(p, rp);
                    Parameters.Add(p);
                }
            }
        }

        /// <summary>
        /// Flattens local values into the server's name/value list, and the session turns every
        /// value into a string. A multi-value parameter adds one entry per array element under the
        /// same name: Region with {"A","B"} yields two Region entries. A multi-value parameter
        /// whose value is not an array adds nothing.
        /// </summary>
        private C1.Xaml.ImportServices.ReportExecutionXaml.ParameterValue[] ToParameterValues(Dictionary<Parameter, object> actualValues)
        {
            var epvl = new List<C1.Xaml.ImportServices.ReportExecutionXaml.ParameterValue>();
            foreach (var ap in actualValues)
            {
                if (ap.Key.MultiValue)
                {
                    Array epv = ap.Value as Array;
                    if (epv != null)
                    {
                        for (int i = 0; i < epv.GetLength(0); i++)
                            epvl.Add(new C1.Xaml.ImportServices.ReportExecutionXaml.ParameterValue { Name = ap.Key.Name, Value = ValueToSsrsValueString(epv.GetValue(i)) });
                    }
                }
                else
                {
                    epvl.Add(new C1.Xaml.ImportServices.ReportExecutionXaml.ParameterValue { Name = ap.Key.Name, Value = ValueToSsrsValueString(ap.Value) });
                }
            }

            return epvl.ToArray();
        }

        /// <summary>
        /// Runs after the server has evaluated the values sent to it. Each local parameter is
        /// matched to the server one by name and re-synced. A parameter the server marks
        /// MissingValidValue gets an error holding the value that was sent (null when actualValues
        /// is null). The message is the server's own, or else a formatted one naming prompt, type,
        /// value and value type. Unmatched local parameters are left untouched.
        /// </summary>
        private void RefreshParameters(Dictionary<Parameter, object> actualValues, List<ParameterValidationError> errors)
        {
            for (int i = 0; i < Parameters.Count; i++)
            {
                // Names are matched ignoring case, with a linear search of the server list for
                // each local parameter.
                ReportParameter rp = _reportSession.Parameters.FirstOrDefault(rpLocal => String.Compare(rpLocal.Name, Parameters[i].Name, StringComparison.OrdinalIgnoreCase) == 0);
                
                if (rp != null)
                {
                    if (rp.State == C1.Xaml.ImportServices.ReportExecutionXaml.ParameterStateEnum.MissingValidValue)
                    {
                        object av = null;

                        if (actualValues != null)
                            actualValues.TryGetValue(Parameters[i], out av);

                        var e = new ParameterValidationError(Parameters[i], av, !String.IsNullOrEmpty(rp.ErrorMessage) ? 
                            rp.ErrorMessage : String.Format(Strings.Parameter.InvalidValue, Parameters[i].Prompt, Parameters[i].DataType, !Utils.IsNull(av) ? av : Strings.Parameter.Null, !Utils.IsNull(av) ? av.GetType().FullName : Strings.Parameter.Null));

                        errors.Add(e);
                    }

                    // Every matched parameter is re-synced, whether flagged or not. Its metadata,
                    // defaults and allowed values then follow what the server returned for the
                    // values just sent.
                    FromSSRSParameter(Parameters[i], rp);
                }
            }
        }

        /// <summary>
        /// Gets the unique item name.
        /// </summary>
        /// <param name="pageIndex">Index of the page.</param>
        /// <param name="uniqueName">Name of the unique.</param>
        /// <returns></returns>
        internal static string GetUniqueName(Int32 pageIndex, string uniqueName)
        {
            // Prefixes the item's unique name with the page index, so equal names on different
            // pages stay distinct. For example, page 3 and "Textbox1" give "3_Textbox1". A missing
            // name returns null and leaves the render object unnamed.
            if (String.IsNullOrEmpty(uniqueName))
                return null;
            return String.Format("{0}_{1}", pageIndex, uniqueName);
        }

        /// <summary>
        /// New sources default to non-paginated mode.
        /// </summary>
        internal override bool GetDefPaginated()
        {
            return false;
        }

        /// <summary>
        /// Export and generation need the base conditions plus a report location.
        /// </summary>
        internal override bool IsExportAllowed()
        {
            if (base.IsExportAllowed())
                return DocumentLocation != null;

            return false;
        }

        internal override bool IsGenerateAllowed()
        {
            if (base.IsGenerateAllowed())
                return DocumentLocation != null;

            return false;
        }

        /// <summary>
        /// Exposes the live server execution as a context, located by server and execution ID. A
        /// source given this context through SetContext points at that same execution. Returns null
        /// when no execution is open.
        /// </summary>
        internal override BeldaTorSourceContext GetContext()
        {
            if (_reportSession == null || String.IsNullOrEmpty(_reportSession.ExecutionID))
                return null;
            else
                return new C1SSRSContext(new SSRSSessionReportLocation(_reportSession.ReportServer, _reportSession.ExecutionID));
        }

        /// <summary>
        /// Restores the location from a context, and a null context clears it. A context of any
        /// other class makes the cast throw InvalidCastException.
        /// </summary>
        internal override void SetContext(BeldaTorSourceContext context)
        {
            C1SSRSContext c = (C1SSRSContext)context;
            if (c == null) DocumentLocation = null;
            else DocumentLocation = c.Location;
        }

        /// <summary>
        /// Walks from the hit fragment up through its parents and returns the first CustomAction
        /// found in a render object's Tag. A click on a toggle or sort image, or on anything nested
        /// in it, therefore finds the action. Returns null when no ancestor carries one.
        /// </summary>
        private CustomAction GetFragmentCustomAction(RenderFragment rf)
        {
            do
            {
                CustomAction a = rf.RenderObject.Tag as CustomAction;
                if (a != null)
                    return a;
                rf = rf.ParentFragment;
            }
            while (rf != null);

            return null;
        }

        /// <summary>
        /// Runs under the import lock because an import running at the same time may be adding
        /// fragments. When the hit has no fragment, the base class decides.
        /// </summary>
        internal override CustomAction GetHitTestAction(HitTestInfo hti)
        {
            lock (_importSyncObject)
                return hti.Fragment != null ? GetFragmentCustomAction(hti.Fragment) : base.GetHitTestAction(hti);
        }

        #endregion

        /// <summary>
        /// Exposes the second lock object to other code in the assembly.
        /// </summary>
        internal object RsUseSyncObject
        {
            get { return _rsUseSyncObject; }
        }

        #region overrides

        /// <summary>
        /// Creates all per-instance state: connection options, the server session, both locks, an
        /// empty document, the page cache and the EMF importer. The public constructor does
        /// nothing, so every other member depends on this having run.
        /// </summary>
        protected override void Init()
        {
            base.Init();
            _connectionOptions = new C1.Xaml.Ssrs.ConnectionOptions();
            _reportSession = new C1.Xaml.Ssrs.ReportSession();
            _importSyncObject = new object();
            _rsUseSyncObject = new object();
            _document = CreateDocument();
            _pages = new C1KeyedList<int, C1Page>();
            _emfImporterInstance = new EmfImporter { Owner = this };
        }

        /// <summary>
        /// Drops all imported content under the lock. The server session and the parameters are
        /// kept.
        /// </summary>
        internal override void InternalClearContent()
        {
            lock (_importSyncObject)
            {
                _document = CreateDocument();
                _pages.Clear();
            }
        }

        /// <summary>
        /// Ends the server session. The document and pages are left as they are.
        /// </summary>
        internal override void InternalDispose()
        {
            _reportSession.Dispose();
        }

        /// <summary>
        /// Checks one scalar value against the parameter's type and returns the form to send.
        /// Boolean needs a bool, and DateTime or Time needs a DateTime. Integer accepts anything
        /// Utils.TryAsNumber converts and truncates it toward zero, so 3.7 becomes 3. Float keeps
        /// the double. Other types become strings, and an empty string fails unless AllowBlank is
        /// set. On failure correctedValue stays null.
        /// </summary>
        private bool CheckParameterValue2(Parameter p, object value, out object correctedValue, out string errorMessage)
        {
            correctedValue = null;
            errorMessage = null;
            double number;

            switch (p.DataType)
            {
                case ParameterType.Boolean:
                    if (value is bool)
                    {
                        correctedValue = value;
                        return true;
                    }
                    errorMessage = String.Format(Strings.Parameter.InvalidValue, p.Name, p.DataType, value, value.GetType().Name);
                    return false;
                case ParameterType.DateTime:
                case ParameterType.Time:
                    if (value is DateTime)
                    {
                        correctedValue = value;
                        return true;
                    }
                    errorMessage = String.Format(Strings.Parameter.InvalidValue, p.Name, p.DataType, value, value.GetType().Name);
                    return false;
                case ParameterType.Integer:
                    if (!Utils.TryAsNumber(value, out number))
                    {
                        errorMessage = String.Format(Strings.Parameter.InvalidValue, p.Name, p.DataType, value, value.GetType().Name);
                        return false;
                    }
                    correctedValue = (int)number;
                    return true;
                case ParameterType.Float:
                    if (!Utils.TryAsNumber(value, out number))
                    {
                        errorMessage = String.Format(Strings.Parameter.InvalidValue, p.Name, p.DataType, value, value.GetType().Name);
                        return false;
                    }
                    correctedValue = number;
                    return true;
                default:
                    correctedValue = value != null ? value.ToString() : String.Empty;
                    if (!p.AllowBlank && String.IsNullOrEmpty((string)correctedValue))
                    {
                        errorMessage = String.Format(Strings.Parameter.ParameterCanNotBeEmpty, p.Name);
                        return false;
                    }
                    return true;
            }
        }

        /// <summary>
        /// Entry point for value checks. An empty value fails unless the parameter is Nullable, and
        /// a null value that passes comes back as null. An array is checked element by element and
        /// returned as a new object[] of corrected elements. The first failing element stops the
        /// check and leaves correctedValue null, so a partly valid array is never returned.
        /// </summary>
        private bool CheckParameterValue(Parameter p, object value, out object correctedValue, out string errorMessage)
        {
            correctedValue = null;
            errorMessage = null;

            if (Utils.IsEmpty(value) && !p.Nullable)
            {
                errorMessage = String.Format(Strings.Parameter.ParameterCanNotBeNull, p.Name);
                return false;
            }

            if (value == null)
                return true;

            Array values = value as Array;
            if (values == null)
                return CheckParameterValue2(p, value, out correctedValue, out errorMessage);

            var corrected = new object[values.GetLength(0)];
            for (int i = 0; i < corrected.Length; i++)
            {
                if (!CheckParameterValue2(p, values.GetValue(i), out corrected[i], out errorMessage))
                    return false;
            }
            correctedValue = corrected;
            return true;
        }

        /// <summary>
        /// Builds the values to send for every parameter and adds an error for each one that fails
        /// its check. A failing parameter is still entered, with its null corrected value, so the
        /// dictionary holds exactly one entry per parameter.
        /// </summary>
        private void GetActualParameterValues(out Dictionary<Parameter, object> actualValues, List<ParameterValidationError> errors)
        {
            actualValues = new Dictionary<Parameter, object>();
            foreach (Parameter p in Parameters)
            {
                object v = null;
                string errorMessage;
                if (!CheckParameterValue(p, p.Value, out v, out errorMessage))
                    errors.Add(new ParameterValidationError(p, p.Value, errorMessage));
                actualValues.Add(p, v);
            }
        }

        /// <summary>
        /// The server makes the final validation decision. A freshly opened session has just
        /// reloaded its parameters, so they are refreshed without sending values. A reused session
        /// first sends the values to the server's RefreshParameters, then maps the returned states.
        /// A server SecurityException is rethrown as this library's SecurityException with the same
        /// path.
        /// </summary>
        internal override void InternalValidateParameters(List<ParameterValidationError> errors, IExecutionContext context)
        {
            try
            {
                Dictionary<Parameter, object> actualValues;
                GetActualParameterValues(out actualValues, errors);
                // Errors from the local checks are dropped here. Only the values survive, and only
                // server-reported errors are returned.
                errors.Clear();

                if (OpenReportSession(context))
                {
                    RefreshParameters(null, errors);
                }
                else
                {
                    _reportSession.RefreshParameters(ToParameterValues(actualValues), context.CancellationToken);
                    RefreshParameters(actualValues, errors);
                }
            }
            catch (C1.Xaml.Ssrs.SecurityException ex)
            {
                throw new SecurityException(ex.Path, ex);
            }
        }

        /// <summary>
        /// Rebuilds the document from the server. The old document and page cache are replaced up
        /// front under the lock. A freshly opened session runs with the server's default parameter
        /// values. The body gets Arial 10 as its base font, and the report path becomes the title,
        /// before any page is imported.
        /// </summary>
        internal override void InternalGenerate(IExecutionContext context)
        {
            lock (_importSyncObject)
            {
                _document = CreateDocument();
                _pages.Clear();
            }

            try
            {
                // The order matters. OpenReportSession always runs first, and parameter values are
                // pushed only when the session was reused and has parameters.
                if (!OpenReportSession(context) && Parameters.Count > 0)
                {
                    var errors = new List<ParameterValidationError>();
                    Dictionary<Parameter, object> actualValues;
                    GetActualParameterValues(out actualValues, errors);
                    if (errors.Count > 0)
                        throw new Exception(Strings.SSRS.InvalidParameters);

                    // ApplyParameterValues sends the locally checked values. RefreshParameters
                    // then reads back the server's states, and any value the server rejects stops
                    // generation with InvalidParameters.
                    _reportSession.ApplyParameterValues(ToParameterValues(actualValues), context.CancellationToken);
                    RefreshParameters(actualValues, errors);
                    if (errors.Count > 0)
                        throw new Exception(Strings.SSRS.InvalidParameters);
                }

                _document.Body.Style.FontName = "Arial";
                _document.Body.Style.FontSize = 10f;
                // The title, and so DocumentName, is the server's report path.
                _document.DocumentInfo.Title = _reportSession.ReportPath;

                if (Paginated)
                {
                    // Converts the page settings to millimetres for the server. When PageSettings
                    // is null, the layout from the previous generation, or null, is used instead.
                    if (PageSettings != null)
                    {
                        _generatingLayout = new C1.Xaml.Ssrs.PageLayout();
                        _generatingLayout.PageWidth = PageSettings.Width.Convert(UnitTypeEnum.Mm);
                        _generatingLayout.PageHeight = PageSettings.Height.Convert(UnitTypeEnum.Mm);
                        _generatingLayout.MarginLeft = PageSettings.LeftMargin.Convert(UnitTypeEnum.Mm);
                        _generatingLayout.MarginTop = PageSettings.TopMargin.Convert(UnitTypeEnum.Mm);
                        _generatingLayout.MarginRight = PageSettings.RightMargin.Convert(UnitTypeEnum.Mm);
                        _generatingLayout.MarginBottom = PageSettings.BottomMargin.Convert(UnitTypeEnum.Mm);
                    }
                    _generatingDpiX = null;
                    _generatingDpiY = null;

                    // the number of pages is unknown, so the page range is narrowed on a logarithmic scale
                    int low = 1;
                    // Each probe takes the geometric mean of low and high. Starting from
                    // 1..10,000,000, the first probe is page 3162. If 3162 is empty, high becomes
                    // 3161 and the next probe is 56. If 56 is empty, the next is 7. If 7 has
                    // content, low becomes 8 and the next probe is 21. The search assumes pages
                    // with content run unbroken from page 1. It stops when low passes high.
                    int high = 10000000;
                    double logLow = 0;
                    double logHigh = Math.Log(high);
                    int step = 0;
                    while (low <= high)
                    {
                        // Adding 0.1 before truncating keeps an Exp result just under a whole
                        // number from rounding down. pageNo is one-based and becomes a zero-based
                        // index for the server.
                        int pageNo = (int)(Math.Exp((logLow + logHigh) * 0.5) + 0.1);
                        byte[] content = _reportSession.GetContent(pageNo - 1, 1, C1.Xaml.Ssrs.ReportSession.ReportFormat.Emf, _generatingLayout, _generatingDpiX, _generatingDpiY, context.CancellationToken);
                        // An empty result means the page does not exist, so the upper bound drops
                        // below it. When high reaches 0, Math.Log gives negative infinity, but the
                        // loop ends right then because low is 1.
                        if (content == null || content.Length <= 0)
                        {
                            high = pageNo - 1;
                            logHigh = Math.Log(high);
                        }
                        else
                        {
                            // A page with content raises the lower bound and is imported at once,
                            // so every successful probe is cached and shown. Pages between probes
                            // are fetched later by InternalGetPage.
                            low = pageNo + 1;
                            logLow = Math.Log(low);

                            var page = _emfImporterInstance.ImportPage(content, _generatingLayout);
                            // A null page means the owner was disposed, and generation stops here.
                            if (page == null)
                                return;

                            lock (_importSyncObject)
                            {
                                page.Owner = this;
                                page.PageIndex = pageNo - 1;
                                _pages.Add(page);
                            }

                            // The count only grows here, so it ends at the highest page found with
                            // content.
                            if (pageNo > PageCount)
                            {
                                PageCount = pageNo;
                                FirePageCountChanged();
                            }
                            OnPagesLoaded(pageNo - 1, 1);
                        }
                        step++;
                        // Progress is virtual, derived from the step count, because the number of
                        // probes is only known at the end. The call also throws if the caller
                        // cancelled.
                        IExecutionContextExt.LongOperationThrowIfCancelled(context, Utils.GetVirtualProgressComplete(step));
                    }
                }
                else
                {
                    // Non-paginated mode fetches the first RPL page, then the document map, then
                    // the page count, with fixed progress marks from 0.2 to 0.9 between the steps.
                    // No content means nothing is imported and PageCount is left unchanged.
                    byte[] content = _reportSession.GetContent(0, 1, C1.Xaml.Ssrs.ReportSession.ReportFormat.Rpl, null, null, null, context.CancellationToken);
                    IExecutionContextExt.LongOperationThrowIfCancelled(context, 0.2);
                    if (content == null || content.Length <= 0)
                        return;

                    // The server and execution ID go to the importer, so drillthrough links built
                    // from report actions point at this execution.
                    string executionID = _reportSession.ExecutionID;
                    string reportServer = DocumentLocation.ReportServer;
                    C1Page page;
                    // Each import uses a fresh RplImporter, so its image cache and text
                    // measurement context last for one page only. The using block disposes the
                    // measurement context.
                    using (var importer = new RplImporter { Owner = this })
                        page = importer.ImportPage(reportServer, executionID, 0, content);
                    IExecutionContextExt.LongOperationThrowIfCancelled(context, 0.3);

                    var documentMap = _reportSession.GetDocumentMap(context.CancellationToken);
                    IExecutionContextExt.LongOperationThrowIfCancelled(context, 0.6);

                    int pageCount = _reportSession.GetPageCount(C1.Xaml.Ssrs.ReportSession.ReportFormat.Rpl, null, context.CancellationToken);
                    IExecutionContextExt.LongOperationThrowIfCancelled(context, 0.8);

                    lock (_importSyncObject)
                    {
                        page.Owner = this;
                        page.PageIndex = 0;
                        _pages.Add(page);
                    }
                    // The count is first raised by one for the page just added and announced. It
                    // is set to the server's total only when that total is above one.
                    PageCount = PageCount + 1;
                    FirePageCountChanged();
                    OnPagesLoaded(0, 1);
                    IExecutionContextExt.LongOperationThrowIfCancelled(context, 0.9);

                    if (pageCount > 1)
                    {
                        PageCount = pageCount;
                        FirePageCountChanged();
                    }

                    // The document map becomes the outline tree. A null map adds nothing.
                    RplImporter.ImportDocumentMap(this, documentMap);
                }
            }
            catch (C1.Xaml.Ssrs.SecurityException ex)
            {
                throw new SecurityException(ex.Path, ex);
            }
        }

        /// <summary>
        /// Returns a cached page, or fetches and imports a single page in the current mode.
        /// Paginated pages reuse the layout and DPI stored by the last generation. Returns null
        /// when the server has no content for the index. A negative index throws ArgumentException.
        /// A newly imported page is cached under the lock and announced through OnPagesLoaded.
        /// </summary>
        internal override C1Page InternalGetPage(int pageIndex, IExecutionContext context)
        {
            if (pageIndex < 0)
                throw new ArgumentException();

            // On a cache hit the page is returned without contacting the server.
            C1Page page;
            if (_pages.TryGetValue(pageIndex, out page))
                return page;

            if (Paginated)
            {
                byte[] content;
                try
                {
                    content = _reportSession.GetContent(pageIndex, 1, C1.Xaml.Ssrs.ReportSession.ReportFormat.Emf, _generatingLayout, _generatingDpiX, _generatingDpiY, context.CancellationToken);
                }
                catch (C1.Xaml.Ssrs.SecurityException ex)
                {
                    throw new SecurityException(ex.Path, ex);
                }

                if (content != null && content.Length > 0)
                    page = _emfImporterInstance.ImportPage(content, _generatingLayout);
            }
            else
            {
                byte[] content;
                try
                {
                    content = _reportSession.GetContent(pageIndex, 1, C1.Xaml.Ssrs.ReportSession.ReportFormat.Rpl, null, null, null, context.CancellationToken);
                }
                catch (C1.Xaml.Ssrs.SecurityException ex)
                {
                    throw new SecurityException(ex.Path, ex);
                }

                if (content != null && content.Length > 0)
                {
                    using (var importer = new RplImporter { Owner = this })
                        page = importer.ImportPage(DocumentLocation.ReportServer, _reportSession.ExecutionID, pageIndex, content);
                }
            }

            if (page != null)
            {
                lock (_importSyncObject)
                {
                    page.Owner = this;
                    page.PageIndex = pageIndex;
                    _pages.Add(page);
                }
                OnPagesLoaded(pageIndex, 1);
            }

            return page;
        }

        /// <summary>
        /// Turns a server position into a page index and a rectangle. The target page is loaded
        /// first if needed. Then the render object named from the page index and report item ID is
        /// looked up, and its first fragment supplies the bounds. When the item is not found, the
        /// result still names the page, with empty bounds. Null is returned only when the page
        /// cannot be loaded.
        /// </summary>
        private C1BookmarkPosition GetBookmarkPosition(C1.Xaml.Ssrs.ReportPosition reportPosition, IExecutionContext context)
        {
            if (reportPosition == null)
                return null;

            // The cache check is locked, but the load through InternalGetPage runs outside this
            // lock. InternalGetPage takes the lock only while it stores the page.
            C1Page page;
            lock (_importSyncObject)
                _pages.TryGetValue(reportPosition.PageIndex, out page);

            if (page == null)
                InternalGetPage(reportPosition.PageIndex, context);

            lock (_importSyncObject)
            {
                Rect bounds = Rect.Empty;
                string name = GetUniqueName(reportPosition.PageIndex, reportPosition.ReportItemID);
                _pages.TryGetValue(reportPosition.PageIndex, out page);
                if (page == null)
                    return null;

                // Looks the item up by the same page-prefixed name the importers gave it.
                RenderObject ro = _document.FindRenderObject(name);
                if (ro != null)
                {
                    var fragments = new List<RenderFragment>();
                    // Scans loaded pages in cache order and stops at the first page holding a
                    // fragment of the object. Bounds are in page coordinates.
                    foreach (var p in _pages)
                    {
                        if (p.HasFragments)
                        {
                            p.Fragments.GetRenderObjectFragments(ro, fragments);
                            if (fragments.Count > 0)
                            {
                                bounds = fragments[0].GetPageBounds();
                                break;
                            }
                        }
                    }
                }

                return new C1BookmarkPosition(reportPosition.PageIndex, bounds);
            }
        }

        /// <summary>
        /// Resolves link targets created by the RPL importer. The prefix decides whether the server
        /// navigates by bookmark or by document map ID, and any other bookmark returns null.
        /// linkTarget must be a C1LinkTarget, or the cast throws.
        /// </summary>
        internal override C1BookmarkPosition InternalGetLinkTargetPosition(C1LinkTargetBase linkTarget, IExecutionContext context)
        {
            try
            {
                C1.Xaml.Ssrs.ReportPosition position;
                string bookmark = ((C1LinkTarget)linkTarget).Bookmark;
                if (bookmark.StartsWith(c_BookmarkLinkPrefix))
                    position = _reportSession.NavigateBookmark(bookmark.Substring(c_BookmarkLinkPrefix.Length), context.CancellationToken);
                else if (bookmark.StartsWith(c_DocumentMapPrefix))
                    position = _reportSession.NavigateDocumentMap(bookmark.Substring(c_DocumentMapPrefix.Length), context.CancellationToken);
                else
                    return null;

                return GetBookmarkPosition(position, context);
            }
            catch (C1.Xaml.Ssrs.SecurityException ex)
            {
                throw new SecurityException(ex.Path, ex);
            }
        }

        /// <summary>
        /// Asks the server to sort by the column's sort ID and direction, then regenerates the
        /// whole document, because every page may change. The position the server returns is
        /// resolved afterwards against the new pages.
        /// </summary>
        private C1BookmarkPosition DoSort(string sortID, C1.Xaml.ImportServices.ReportExecutionXaml.SortDirectionEnum direction, IExecutionContext context)
        {
            try
            {
                // PageCount is reset first, because InternalGenerate builds on the current count.
                var position = _reportSession.Sort(sortID, direction, true, context.CancellationToken);
                ResetPageCount();
                InternalGenerate(context);
                return GetBookmarkPosition(position, context);
            }
            catch (C1.Xaml.Ssrs.SecurityException ex)
            {
                throw new SecurityException(ex.Path, ex);
            }
        }

        /// <summary>
        /// Toggles a collapsible item on the server. The document is regenerated only when the
        /// server reports a change. No position is ever returned.
        /// </summary>
        private C1BookmarkPosition DoToggle(string toggleID, IExecutionContext context)
        {
            try
            {
                if (_reportSession.ToggleItem(toggleID, context.CancellationToken))
                {
                    ResetPageCount();
                    InternalGenerate(context);
                }
                return null;
            }
            catch (C1.Xaml.Ssrs.SecurityException ex)
            {
                throw new SecurityException(ex.Path, ex);
            }
        }

        /// <summary>
        /// Dispatches the actions found by hit testing: ToggleItemAction goes to DoToggle and
        /// SortAction to DoSort. Any other action returns null.
        /// </summary>
        internal override C1BookmarkPosition InternalExecuteCustomAction(CustomAction action, IExecutionContext context)
        {
            var toggle = action as ToggleItemAction;
            if (toggle != null)
                return DoToggle(toggle.ID, context);

            var sort = action as SortAction;
            if (sort != null)
                return DoSort(sort.ID, sort.Direction, context);

            return null;
        }

        /// <summary>
        /// An SSRS exporter gets this source before the base setup runs. Other exporters go
        /// straight to the base.
        /// </summary>
        internal override void InternalSetupExporter(C1.Xaml.Document.Export.Exporter exporter)
        {
            var ssrsExporter = exporter as C1.Xaml.Document.Export.Ssrs.Exporter;
            if (ssrsExporter != null)
                ssrsExporter.Setup(this);
            base.InternalSetupExporter(exporter);
        }

        /// <summary>
        /// Only SSRS exporters do anything here. The source reference is cleared in finally, so the
        /// exporter does not keep it, even when the export throws.
        /// </summary>
        internal override void InternalExport(C1.Xaml.Document.Export.Exporter exporter, IExecutionContext context)
        {
            var ssrsExporter = exporter as C1.Xaml.Document.Export.Ssrs.Exporter;
            if (ssrsExporter != null)
            {
                ssrsExporter.DocumentSource = this;
                try
                {
                    ssrsExporter.Export(context);
                }
                finally
                {
                    ssrsExporter.DocumentSource = null;
                }
            }
        }

        /// <summary>
        /// Printing is not supported for this source.
        /// </summary>
        internal override void InternalPrint(C1PrintOptions options, IExecutionContext context)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Returns a page only if it is already imported. It never contacts the server.
        /// </summary>
        internal override C1Page GetLoadedPage(int pageIndex)
        {
            lock (_importSyncObject)
            {
                if (_pages == null)
                    return null;

                C1Page page;
                _pages.TryGetValue(pageIndex, out page);
                return page;
            }
        }

        #endregion

        #region sub-classes

        /// <summary>
        /// Shared base for the importers, giving them the owner's current document and import lock.
        /// GetResImage registers a built-in image in the document dictionary the first time its
        /// name is missing, so RenderImage objects can refer to it by name. The check and the add
        /// share one lock, so two imports cannot both add the same image.
        /// </summary>
        private abstract class ImporterBase
        {
            public C1SSRSDocumentSource Owner;

            protected ResImage GetResImage<T>(T key, Dictionary<T, ResImage> dict)
            {
                // The indexer throws KeyNotFoundException for a state with no image.
                var ri = dict[key];
                lock (ImportSyncObject)
                {
                    if (Document.Dictionary[ri.ImageName] == null)
                        Document.Dictionary.Add(new DictionaryImage(ri.ImageName, ri.Image));
                }
                return ri;
            }

            protected object ImportSyncObject
            {
                get { return Owner._importSyncObject; }
            }

            protected BeldaTor Document
            {
                get { return Owner._document; }
            }

        }


        /// <summary>
        /// Wraps one server-rendered EMF page as a document page: a single RenderImage covering the
        /// whole page, sized from the page layout.
        /// </summary>
        private class EmfImporter : ImporterBase
        {
            public C1Page ImportPage(Byte[] pageContent, C1.Xaml.Ssrs.PageLayout pl)
            {
                // A disposed owner yields null, which InternalGenerate treats as the signal to
                // stop.
                if (Owner.IsDisposed)
                    return null;

                var p = new C1Page(Owner.Document);
                // Page size and margins come from the layout in millimetres, converted to the
                // document's units.
                p.FullWidth = Unit.Convert(pl.PageWidth, UnitTypeEnum.Mm, Document.MeasurementUnits);
                p.FullHeight = Unit.Convert(pl.PageHeight, UnitTypeEnum.Mm, Document.MeasurementUnits);
                p.Margins = new Thickness(
                    Unit.Convert(pl.MarginLeft, UnitTypeEnum.Mm, Document.MeasurementUnits),
                    Unit.Convert(pl.MarginTop, UnitTypeEnum.Mm, Document.MeasurementUnits),
                    Unit.Convert(pl.MarginRight, UnitTypeEnum.Mm, Document.MeasurementUnits),
                    Unit.Convert(pl.MarginBottom, UnitTypeEnum.Mm, Document.MeasurementUnits)
                );

                // Every EMF page hangs its image on the same first section, which is created by
                // the first page. The lock keeps two imports from both creating a section.
                RenderSection s;
                lock (ImportSyncObject)
                {
                    if (Document.Body.Sections.Count <= 0)
                    {
                        s = new RenderSection();
                        Document.Body.Sections.Add(s);
                    }
                    else
                    {
                        s = Document.Body.Sections[0];
                    }
                }

                var sf = new RenderSectionFragment(s);
                sf.Bounds = new Rect(0, 0, p.FullWidth, p.FullHeight);
                p.Fragments.Add(sf);

                var di = new RenderImage();
                // The image position stays in millimetres, while both fragments use converted
                // document units spanning the full page.
                di.Position = new C1Position(Unit.Zero, Unit.Zero, new Unit(pl.PageWidth, UnitTypeEnum.Mm), new Unit(pl.PageHeight, UnitTypeEnum.Mm));
                di.Image = new C1Image(pageContent, C1ImageFormat.Emf);
                s.Children.Add(di);
                var dif = new RenderImageFragment(di);
                dif.Bounds = new Rect(0, 0, p.FullWidth, p.FullHeight);
                sf.Children.Add(dif);
                return p;
            }
        }


		/// <summary>
		/// Rebuilds one RPL page as a tree of render objects and fragments inside the owner's
		/// document. ImportPage reads the records, lays out header, body and footer, and recurses
		/// through report items by type. Styles, images, links and custom actions are translated
		/// along the way. Each instance measures text with its own context and must be disposed. It
		/// is meant for one page, because _pageIndex, _reportServer and _executionID are set per
		/// call.
		/// </summary>
		private class RplImporter : ImporterBase, IDisposable
		{
		    private string _reportServer;
		    private string _executionID;
		    private Int32 _pageIndex;
		    private C1DXTextMeasurementContext _textMeasurementContext;
		    /// <summary>
		    /// Maps an image's RPL offset to its registered name, so later shared references on the
		    /// same page reuse it. The map is cleared at the start and end of each page import.
		    /// </summary>
		    private Dictionary<Int64, ImageInfo> _imagesCache = new Dictionary<Int64, ImageInfo>();

		    public RplImporter()
		    {
		        _textMeasurementContext = new C1DXTextMeasurementContext();
		    }

		    /// <summary>
		    /// Finalizer fallback that releases the text measurement context when Dispose was not
		    /// called.
		    /// </summary>
		    ~RplImporter()
		    {
		        DisposeTextMeasurementContext();
		    }

		    /// <summary>
		    /// The field is cleared after disposing, so a second call, such as from Dispose and
		    /// then the finalizer, does nothing.
		    /// </summary>
		    private void DisposeTextMeasurementContext()
		    {
		        if (_textMeasurementContext != null)
		        {
		            _textMeasurementContext.Dispose();
		            _textMeasurementContext = null;
		        }
		    }

            /// <summary>
            /// Fetches a required child record. If it is missing or of another class,
            /// C1RplImportException is thrown naming both record types, which aborts the page
            /// import. The second overload does the same for report elements.
            /// </summary>
            private T GetRec<T>(C1.Xaml.Ssrs.RplReader.Recs.RplContainerRec rc, byte recType)
                where T : C1.Xaml.Ssrs.RplReader.Recs.RplRec
            {
                T c = rc.Children.FindByRecType(recType) as T;
                if (c == null)
                    throw new C1RplImportException(
                        Strings.SSRS.ChildRecNotFound,
                        rc.RecType, recType);
                return c;
            }

            private T GetRec<T>(C1.Xaml.Ssrs.RplReader.Recs.ReportElementBase re, byte recType)
                where T : C1.Xaml.Ssrs.RplReader.Recs.RplRec
            {
                T c = re.Children.FindByRecType(recType) as T;
                if (c == null)
                    throw new C1RplImportException(
                        Strings.SSRS.ChildRecNotFound,
                        re.RecType, recType);
                return c;
            }

            /// <summary>
            /// Converts an RPL measurement from millimetres to a rectangle in document units, for
            /// fragment bounds.
            /// </summary>
            private Rect GetBounds(C1.Xaml.Ssrs.RplReader.Recs.Measurement rplMeasurement)
            {
                return new Rect(
                    Unit.Convert(rplMeasurement.Left, UnitTypeEnum.Mm, Document.MeasurementUnits),
                    Unit.Convert(rplMeasurement.Top, UnitTypeEnum.Mm, Document.MeasurementUnits),
                    Unit.Convert(rplMeasurement.Width, UnitTypeEnum.Mm, Document.MeasurementUnits),
                    Unit.Convert(rplMeasurement.Height, UnitTypeEnum.Mm, Document.MeasurementUnits)
                    );
            }

            /// <summary>
            /// Fragment bounds are in document units, while the render object keeps its position in
            /// millimetres as Unit values.
            /// </summary>
            private void SetBounds(RenderObject ro, RenderFragment rf, C1.Xaml.Ssrs.RplReader.Recs.Measurement rplMeasurement)
            {
                rf.Bounds = GetBounds(rplMeasurement);
                ro.Position = new C1Position(
                    new Unit(rplMeasurement.Left, UnitTypeEnum.Mm),
                    new Unit(rplMeasurement.Top, UnitTypeEnum.Mm),
                    new Unit(rplMeasurement.Width, UnitTypeEnum.Mm),
                    new Unit(rplMeasurement.Height, UnitTypeEnum.Mm));
            }

            /// <summary>
            /// Only Italic maps to italic. Everything else is normal.
            /// </summary>
            private static C1FontStyle SSRSFontStyleToFontStyle(C1.Xaml.Ssrs.RplReader.Recs.RplFontStyle v)
            {
                switch (v)
                {
                    case C1.Xaml.Ssrs.RplReader.Recs.RplFontStyle.Italic:
                        return C1FontStyle.Italic;
                    default:
                        return C1FontStyle.Normal;
                }
            }

            /// <summary>
            /// Any style not listed becomes a solid line.
            /// </summary>
            private static DashStyle SSRSBorderStyleToLineStyle(C1.Xaml.Ssrs.RplReader.Recs.BorderStyle s)
            {
                switch (s)
                {
                    case C1.Xaml.Ssrs.RplReader.Recs.BorderStyle.None:
                        return DashStyle.None;
                    case C1.Xaml.Ssrs.RplReader.Recs.BorderStyle.Dotted:
                        return DashStyle.Dot;
                    case C1.Xaml.Ssrs.RplReader.Recs.BorderStyle.Dashed:
                        return DashStyle.Dash;
                    case C1.Xaml.Ssrs.RplReader.Recs.BorderStyle.Solid:
                        return DashStyle.Solid;
                    default:
                        return DashStyle.Solid;
                }
            }

            /// <summary>
            /// Weights map one to one, except Heavy, which becomes Black. Unknown values become
            /// Normal.
            /// </summary>
            private static C1FontWeight SSRSFontWeightToFontWeight(C1.Xaml.Ssrs.RplReader.Recs.FontWeight v)
            {
                switch (v)
                {
                    case C1.Xaml.Ssrs.RplReader.Recs.FontWeight.Thin:
                        return C1FontWeight.Thin;
                    case C1.Xaml.Ssrs.RplReader.Recs.FontWeight.ExtraLight:
                        return C1FontWeight.ExtraLight;
                    case C1.Xaml.Ssrs.RplReader.Recs.FontWeight.Light:
                        return C1FontWeight.Light;
                    case C1.Xaml.Ssrs.RplReader.Recs.FontWeight.Medium:
                        return C1FontWeight.Medium;
                    case C1.Xaml.Ssrs.RplReader.Recs.FontWeight.SemiBold:
                        return C1FontWeight.SemiBold;
                    case C1.Xaml.Ssrs.RplReader.Recs.FontWeight.Bold:
                        return C1FontWeight.Bold;
                    case C1.Xaml.Ssrs.RplReader.Recs.FontWeight.ExtraBold:
                        return C1FontWeight.ExtraBold;
                    case C1.Xaml.Ssrs.RplReader.Recs.FontWeight.Heavy:
                        return C1FontWeight.Black;
                    default:
                        return C1FontWeight.Normal;
                }
            }

            /// <summary>
            /// Overline has no counterpart here and is dropped. LineThrough becomes strikeout.
            /// </summary>
            private static C1TextDecoration SSRSTextDecorationToTextDecoration(C1.Xaml.Ssrs.RplReader.Recs.TextDecoration v)
            {
                switch (v)
                {
                    case C1.Xaml.Ssrs.RplReader.Recs.TextDecoration.Underline:
                        return C1TextDecoration.Underline;
                    case C1.Xaml.Ssrs.RplReader.Recs.TextDecoration.Overline:
                        return C1TextDecoration.None;
                    case C1.Xaml.Ssrs.RplReader.Recs.TextDecoration.LineThrough:
                        return C1TextDecoration.Strikeout;
                    default:
                        return C1TextDecoration.None;
                }
            }

            /// <summary>
            /// General alignment depends on the value type. Boolean, Char, String and TimeSpan
            /// values align near. Every other type, numbers and dates included, aligns far, so a
            /// Decimal total with General alignment ends up on the far side.
            /// </summary>
            private static AlignHorzEnum SSRSTextAlignToAlignHorzEnum(
                C1.Xaml.Ssrs.RplReader.Recs.TextAlign v, C1.Xaml.Ssrs.RplReader.Recs.TypeCode valueTypeCode)
            {
                switch (v)
                {
                    case C1.Xaml.Ssrs.RplReader.Recs.TextAlign.General:
                        switch (valueTypeCode)
                        {
                            case C1.Xaml.Ssrs.RplReader.Recs.TypeCode.Boolean:
                            case C1.Xaml.Ssrs.RplReader.Recs.TypeCode.Char:
                            case C1.Xaml.Ssrs.RplReader.Recs.TypeCode.String:
                            case C1.Xaml.Ssrs.RplReader.Recs.TypeCode.TimeSpan:
                                return AlignHorzEnum.Near;
                            default:
                                return AlignHorzEnum.Far;
                        }
                    case C1.Xaml.Ssrs.RplReader.Recs.TextAlign.Left:
                        return AlignHorzEnum.Near;
                    case C1.Xaml.Ssrs.RplReader.Recs.TextAlign.Center:
                        return AlignHorzEnum.Center;
                    case C1.Xaml.Ssrs.RplReader.Recs.TextAlign.Right:
                        return AlignHorzEnum.Far;
                    default:
                        return AlignHorzEnum.Near;
                }
            }

            /// <summary>
            /// Middle maps to center and Bottom to bottom. Everything else maps to top.
            /// </summary>
            private static AlignVertEnum SSRSVertivalAlignToAlignVertEnum(C1.Xaml.Ssrs.RplReader.Recs.VerticalAlign v)
            {
                switch (v)
                {
                    case C1.Xaml.Ssrs.RplReader.Recs.VerticalAlign.Middle:
                        return AlignVertEnum.Center;
                    case C1.Xaml.Ssrs.RplReader.Recs.VerticalAlign.Bottom:
                        return AlignVertEnum.Bottom;
                    default:
                        return AlignVertEnum.Top;
                }
            }

            /// <summary>
            /// Writing modes other than the two listed stay horizontal.
            /// </summary>
            private static WritingMode SSRSWritingModeToWritingMode(C1.Xaml.Ssrs.RplReader.Recs.WritingMode v)
            {
                switch (v)
                {
                    case C1.Xaml.Ssrs.RplReader.Recs.WritingMode.Tb_rl:
                        return WritingMode.VerticalRightToLeft;
                    case C1.Xaml.Ssrs.RplReader.Recs.WritingMode.Lr_tb:
                        return WritingMode.VerticalLeftToRight;
                    default:
                        return WritingMode.Horizontal;
                }
            }

            private static bool SSRSDirectionToRightToLeft(C1.Xaml.Ssrs.RplReader.Recs.Direction v)
            {
                return v == C1.Xaml.Ssrs.RplReader.Recs.Direction.Rtl;
            }

            /// <summary>
            /// Keeps the RPL unit as a Unit value, as used for the font size before its conversion
            /// to points. An unknown size type throws ArgumentException.
            /// </summary>
            private static Unit RplSizeToUnit(C1.Xaml.Ssrs.RplReader.Recs.RplSize s)
            {
                switch (s.Type)
                {
                    case C1.Xaml.Ssrs.RplReader.Recs.RplSizeType.Point:
                        return new Unit(s.Value, UnitTypeEnum.Point);
                    case C1.Xaml.Ssrs.RplReader.Recs.RplSizeType.Pica:
                        return new Unit(s.Value, UnitTypeEnum.Pica);
                    case C1.Xaml.Ssrs.RplReader.Recs.RplSizeType.Inch:
                        return new Unit(s.Value, UnitTypeEnum.Inch);
                    case C1.Xaml.Ssrs.RplReader.Recs.RplSizeType.Mm:
                        return new Unit(s.Value, UnitTypeEnum.Mm);
                    case C1.Xaml.Ssrs.RplReader.Recs.RplSizeType.Cm:
                        return new Unit(s.Value, UnitTypeEnum.Cm);
                    default:
                        throw new ArgumentException();
                }
            }

            /// <summary>
            /// Same cases as RplSizeToUnit, but converts straight to a number in the document's
            /// units, for border widths and padding.
            /// </summary>
            private Double RplSizeToMeasurementUnit(C1.Xaml.Ssrs.RplReader.Recs.RplSize s)
            {
                switch (s.Type)
                {
                    case C1.Xaml.Ssrs.RplReader.Recs.RplSizeType.Point:
                        return Unit.Convert(s.Value, UnitTypeEnum.Point, Document.MeasurementUnits);
                    case C1.Xaml.Ssrs.RplReader.Recs.RplSizeType.Pica:
                        return Unit.Convert(s.Value, UnitTypeEnum.Pica, Document.MeasurementUnits);
                    case C1.Xaml.Ssrs.RplReader.Recs.RplSizeType.Inch:
                        return Unit.Convert(s.Value, UnitTypeEnum.Inch, Document.MeasurementUnits);
                    case C1.Xaml.Ssrs.RplReader.Recs.RplSizeType.Mm:
                        return Unit.Convert(s.Value, UnitTypeEnum.Mm, Document.MeasurementUnits);
                    case C1.Xaml.Ssrs.RplReader.Recs.RplSizeType.Cm:
                        return Unit.Convert(s.Value, UnitTypeEnum.Cm, Document.MeasurementUnits);
                    default:
                        throw new ArgumentException();
                }
            }

            /// <summary>
            /// Builds an outline subtree recursively. A node with a unique name links to it through
            /// the document-map prefix, which InternalGetLinkTargetPosition resolves later. A node
            /// without one is a caption only.
            /// </summary>
            private static OutlineNode ImportDocumentMapNode(C1.Xaml.ImportServices.ReportExecutionXaml.DocumentMapNode dmn)
            {
                var node = new OutlineNode();
                node.Caption = dmn.Label;

                if (!String.IsNullOrEmpty(dmn.UniqueName))
                    node.LinkTarget = new C1LinkTarget(null, c_DocumentMapPrefix + dmn.UniqueName);

                if (dmn.Children != null && dmn.Children.Length > 0)
                {
                    foreach (var dmn2 in dmn.Children)
                        node.Children.Add(ImportDocumentMapNode(dmn2));
                }

                return node;
            }

            /// <summary>
            /// Fixed image alignments. The background repeat modes differ only in the last two
            /// flags: Repeat sets both, RepeatX the first, RepeatY the second. AutoSize and Clip
            /// are identical to the default top-left layout. Fit and FitProportional center the
            /// image and set the first two flags, and FitProportional also sets the third.
            /// </summary>
            private static readonly ImageAlign RepeatBackgroundImageAlign =
                new ImageAlign(ImageAlignHorzEnum.Left, ImageAlignVertEnum.Top, false, false, false, true, true);
            private static readonly ImageAlign RepeatXBackgroundImageAlign =
                new ImageAlign(ImageAlignHorzEnum.Left, ImageAlignVertEnum.Top, false, false, false, true, false);
            private static readonly ImageAlign RepeatYBackgroundImageAlign =
                new ImageAlign(ImageAlignHorzEnum.Left, ImageAlignVertEnum.Top, false, false, false, false, true);
            private static readonly ImageAlign DefaultBackgroundImageAlign =
                new ImageAlign(ImageAlignHorzEnum.Left, ImageAlignVertEnum.Top, false, false, false, false, false);
            private static readonly ImageAlign AutoSizeImageAlign =
                new ImageAlign(ImageAlignHorzEnum.Left, ImageAlignVertEnum.Top, false, false, false, false, false);
            private static readonly ImageAlign ClipImageAlign =
                new ImageAlign(ImageAlignHorzEnum.Left, ImageAlignVertEnum.Top, false, false, false, false, false);
            private static readonly ImageAlign FitImageAlign =
                new ImageAlign(ImageAlignHorzEnum.Center, ImageAlignVertEnum.Center, true, true, false, false, false);
            private static readonly ImageAlign FitProportionalImageAlign =
                new ImageAlign(ImageAlignHorzEnum.Center, ImageAlignVertEnum.Center, true, true, true, false, false);

            /// <summary>
            /// Builds an image from an inline or non-shared image record. Returns null when the
            /// record or its data is missing or empty. Only the raw bytes go into the C1Image.
            /// </summary>
            private C1Image LoadImage(C1.Xaml.Ssrs.RplReader.Recs.InlineSharedImageDataProperties isidp)
            {
                if (isidp == null)
                    return null;

                byte[] data = isidp.GetValue<byte[]>(C1.Xaml.Ssrs.RplReader.Recs.InlineSharedImageDataProperties.c_ImageData);
                if (data == null || data.Length <= 0)
                    return null;

                var name = isidp.GetValue<string>(C1.Xaml.Ssrs.RplReader.Recs.InlineSharedImageDataProperties.c_ImageName);
                var mime = isidp.GetValue<string>(C1.Xaml.Ssrs.RplReader.Recs.InlineSharedImageDataProperties.c_ImageMimeType);
                var width = isidp.GetValue<Int32>(C1.Xaml.Ssrs.RplReader.Recs.InlineSharedImageDataProperties.c_Width);
                var height = isidp.GetValue<Int32>(C1.Xaml.Ssrs.RplReader.Recs.InlineSharedImageDataProperties.c_Height);
                var hResolution = isidp.GetValue<Single>(C1.Xaml.Ssrs.RplReader.Recs.InlineSharedImageDataProperties.c_HorizontalResolution);
                var vResolution = isidp.GetValue<Single>(C1.Xaml.Ssrs.RplReader.Recs.InlineSharedImageDataProperties.c_VerticalResolution);
                var imageFormat = isidp.GetValue<C1.Xaml.Ssrs.RplReader.Recs.ImageRawFormat>(C1.Xaml.Ssrs.RplReader.Recs.InlineSharedImageDataProperties.c_RawFormat);

                return new C1Image(data);
            }

            class ImageInfo
            {
                public String Name;
                public C1Image Image;
            }

            /// <summary>
            /// Registers an image under a name built from the page index and record offset in
            /// hexadecimal. For example, page 2 at offset 0x1A3 gives IMG_0002_000001A3. The cache
            /// entry lets later references on this page reuse the name. The dictionary add is
            /// locked because the document dictionary is shared with other imports.
            /// </summary>
            private ImageInfo AddImage(C1.Xaml.Ssrs.RplReader.Recs.InlineSharedImageDataProperties isidp, Int64 offset)
            {
                var image = LoadImage(isidp);
                if (image == null)
                    return null;

                var ii = new ImageInfo();
                ii.Image = image;
                ii.Name = String.Format("IMG_{0:X4}_{1:X8}", _pageIndex, offset);

                _imagesCache.Add(offset, ii);

                lock(ImportSyncObject)
                    Document.Dictionary.Add(new DictionaryImage(ii.Name, ii.Image));

                return ii;
            }

            /// <summary>
            /// Resolves image data into either an image object or a dictionary name, never both.
            /// Inline images are registered and used by name. Non-shared images are used directly.
            /// Shared references use the cached name, or register the shared data on first use. Any
            /// other kind leaves both outputs null.
            /// </summary>
            private void GetImage(C1.Xaml.Ssrs.RplReader.Recs.ImageDataProperties idp, out C1Image image, out String imageName)
            {
                image = null;
                imageName = null;

                switch (idp.ImagePropertiesType)
                {
                    case C1.Xaml.Ssrs.RplReader.Recs.ImagePropertiesType.Inline:
                        {
                            // Inline data is registered under its own offset and referenced by
                            // name.
                            ImageInfo ii = AddImage(idp.InlineSharedImageDataProperties, idp.Offset);
                            if (ii == null)
                                return;

                            imageName = ii.Name;
                        }
                        return;
                    case C1.Xaml.Ssrs.RplReader.Recs.ImagePropertiesType.NonShared:
                        image = LoadImage(idp.NonSharedImageDataProperties);
                        return;
                    case C1.Xaml.Ssrs.RplReader.Recs.ImagePropertiesType.SharedReference:
                        {
                            ImageInfo ii;
                            // A shared reference already seen on this page reuses the registered
                            // name.
                            if (_imagesCache.TryGetValue(idp.UseSharedImageDataProperties.Offset, out ii))
                            {
                                imageName = ii.Name;
                            }
                            else
                            {
                                // The shared record may hold its data inline or as non-shared
                                // properties, and whichever is present is registered.
                                ii = AddImage(
                                    (idp.SharedImageDataProperties.InlineSharedImageDataProperties != null)
                                        ? idp.SharedImageDataProperties.InlineSharedImageDataProperties
                                        : idp.SharedImageDataProperties.NonSharedImageDataProperties,
                                    idp.SharedImageDataProperties.Offset);
                                if (ii == null)
                                    return;

                                imageName = ii.Name;
                            }
                        }
                        return;
                }
            }

            /// <summary>
            /// Sets one border side: the style, the width converted to document units, and the
            /// color.
            /// </summary>
            private void ImportLine(Line line, C1.Xaml.Ssrs.RplReader.Recs.BorderStyle s, C1.Xaml.Ssrs.RplReader.Recs.RplSize w, Windows.UI.Color c)
            {
                line.Style = SSRSBorderStyleToLineStyle(s);
                line.Width = RplSizeToMeasurementUnit(w);
                line.Color = c;
            }

            /// <summary>
            /// Reads the overall border style, width and color as defaults, then lets per-side
            /// values override them. For example, style Solid with the top set to None gives solid
            /// left, right and bottom lines and no top line. Widths and colors follow the same
            /// override pattern.
            /// </summary>
            private void ImportBorders(C1.Xaml.Ssrs.RplReader.Recs.StyleProps sp, Style style)
            {
                C1.Xaml.Ssrs.RplReader.Recs.BorderStyle
                    bsL = sp.GetValue<C1.Xaml.Ssrs.RplReader.Recs.BorderStyle>(C1.Xaml.Ssrs.RplReader.Recs.StyleProps.c_BorderStyle),
                    bsR = bsL,
                    bsT = bsL,
                    bsB = bsL;
                bsL = sp.GetValue<C1.Xaml.Ssrs.RplReader.Recs.BorderStyle>(C1.Xaml.Ssrs.RplReader.Recs.StyleProps.c_BorderStyleLeft, bsL);
                bsT = sp.GetValue<C1.Xaml.Ssrs.RplReader.Recs.BorderStyle>(C1.Xaml.Ssrs.RplReader.Recs.StyleProps.c_BorderStyleTop, bsT);
                bsR = sp.GetValue<C1.Xaml.Ssrs.RplReader.Recs.BorderStyle>(C1.Xaml.Ssrs.RplReader.Recs.StyleProps.c_BorderStyleRight, bsR);
                bsB = sp.GetValue<C1.Xaml.Ssrs.RplReader.Recs.BorderStyle>(C1.Xaml.Ssrs.RplReader.Recs.StyleProps.c_BorderStyleBottom, bsB);
                // do nothing if all borders are empty
                if (bsL == C1.Xaml.Ssrs.RplReader.Recs.BorderStyle.None && bsT == C1.Xaml.Ssrs.RplReader.Recs.BorderStyle.None && bsR == C1.Xaml.Ssrs.RplReader.Recs.BorderStyle.None && bsB == C1.Xaml.Ssrs.RplReader.Recs.BorderStyle.None)
                    return;

                C1.Xaml.Ssrs.RplReader.Recs.RplSize
                    wL = sp.GetValue<C1.Xaml.Ssrs.RplReader.Recs.RplSize>(C1.Xaml.Ssrs.RplReader.Recs.StyleProps.c_BorderWidth),
                    wR = wL,
                    wT = wL,
                    wB = wL;
                wL = sp.GetValue<C1.Xaml.Ssrs.RplReader.Recs.RplSize>(C1.Xaml.Ssrs.RplReader.Recs.StyleProps.c_BorderWidthLeft, wL);
                wT = sp.GetValue<C1.Xaml.Ssrs.RplReader.Recs.RplSize>(C1.Xaml.Ssrs.RplReader.Recs.StyleProps.c_BorderWidthTop, wT);
                wR = sp.GetValue<C1.Xaml.Ssrs.RplReader.Recs.RplSize>(C1.Xaml.Ssrs.RplReader.Recs.StyleProps.c_BorderWidthRight, wR);
                wB = sp.GetValue<C1.Xaml.Ssrs.RplReader.Recs.RplSize>(C1.Xaml.Ssrs.RplReader.Recs.StyleProps.c_BorderWidthBottom, wB);
                // do nothing if all width are empty
                if (wL.IsZero() && wR.IsZero() && wT.IsZero() && wB.IsZero())
                    return;

                Windows.UI.Color
                    cL = sp.GetValue<Windows.UI.Color>(C1.Xaml.Ssrs.RplReader.Recs.StyleProps.c_BorderColor),
                    cR = cL,
                    cT = cL,
                    cB = cL;
                cL = sp.GetValue<Windows.UI.Color>(C1.Xaml.Ssrs.RplReader.Recs.StyleProps.c_BorderColorLeft, cL);
                cR = sp.GetValue<Windows.UI.Color>(C1.Xaml.Ssrs.RplReader.Recs.StyleProps.c_BorderColorRight, cR);
                cT = sp.GetValue<Windows.UI.Color>(C1.Xaml.Ssrs.RplReader.Recs.StyleProps.c_BorderColorTop, cT);
                cB = sp.GetValue<Windows.UI.Color>(C1.Xaml.Ssrs.RplReader.Recs.StyleProps.c_BorderColorBottom, cB);

                var br = new Border();
                ImportLine(br.Left, bsL, wL, cL);
                ImportLine(br.Top, bsT, wT, cT);
                ImportLine(br.Right, bsR, wR, cR);
                ImportLine(br.Bottom, bsB, wB, cB);

                style.Borders = br;
            }

            /// <summary>
            /// Sets a padding property only for a nonzero size, keeping the RPL unit.
            /// </summary>
            private void ImportPadding(Style style, int stylePropKey, C1.Xaml.Ssrs.RplReader.Recs.RplSize v)
            {
                if (v.IsZero())
                    return;
                style.SetPropValue(stylePropKey, RplSizeToUnit(v));
            }

            /// <summary>
            /// Copies RPL style properties onto a document style. Borders and padding are always
            /// evaluated. Other properties are written only when the record actually carries them
            /// (GetValueNoDef). Applying the shared style and then the non-shared one therefore
            /// lets the second override only the properties it contains. valueTypeCode feeds
            /// General text alignment.
            /// </summary>
            private void ImportStyle(C1.Xaml.Ssrs.RplReader.Recs.StyleProps sp, Style style, C1.Xaml.Ssrs.RplReader.Recs.TypeCode valueTypeCode, bool importParagraph)
            {
                if (sp == null)
                    return;

                ImportBorders(sp, style);

                // padding
                C1.Xaml.Ssrs.RplReader.Recs.RplSize
                    psL = sp.GetValue<C1.Xaml.Ssrs.RplReader.Recs.RplSize>(C1.Xaml.Ssrs.RplReader.Recs.StyleProps.c_PaddingLeft),
                    psR = sp.GetValue<C1.Xaml.Ssrs.RplReader.Recs.RplSize>(C1.Xaml.Ssrs.RplReader.Recs.StyleProps.c_PaddingRight),
                    psT = sp.GetValue<C1.Xaml.Ssrs.RplReader.Recs.RplSize>(C1.Xaml.Ssrs.RplReader.Recs.StyleProps.c_PaddingTop),
                    psB = sp.GetValue<C1.Xaml.Ssrs.RplReader.Recs.RplSize>(C1.Xaml.Ssrs.RplReader.Recs.StyleProps.c_PaddingBottom);                    
                // Padding is set as a whole only when some side is nonzero. The Thickness order is
                // left, top, right, bottom.
                if (!(psL.IsZero() && psR.IsZero() && psT.IsZero() && psB.IsZero()))
                    style.Padding = new Thickness(RplSizeToMeasurementUnit(psL), RplSizeToMeasurementUnit(psT), RplSizeToMeasurementUnit(psR), RplSizeToMeasurementUnit(psB));

                // font properties
                C1.Xaml.Ssrs.RplReader.Recs.RplFontStyle fs;
                if (sp.GetValueNoDef<C1.Xaml.Ssrs.RplReader.Recs.RplFontStyle>(C1.Xaml.Ssrs.RplReader.Recs.StyleProps.c_FontStyle, out fs))
                    style.FontStyle = SSRSFontStyleToFontStyle(fs);
                string fn;
                if (sp.GetValueNoDef<String>(C1.Xaml.Ssrs.RplReader.Recs.StyleProps.c_FontFamily, out fn) && !String.IsNullOrEmpty(fn))
                    style.FontName = fn;
                C1.Xaml.Ssrs.RplReader.Recs.RplSize fsz;
                // The font size is stored in points whatever RPL unit it came in. For example, 0.5
                // cm gives about 14.17 points.
                if (sp.GetValueNoDef<C1.Xaml.Ssrs.RplReader.Recs.RplSize>(C1.Xaml.Ssrs.RplReader.Recs.StyleProps.c_FontSize, out fsz))
                    style.FontSize = (float)(RplSizeToUnit(fsz).Convert(UnitTypeEnum.Point));
                C1.Xaml.Ssrs.RplReader.Recs.FontWeight fw;
                if (sp.GetValueNoDef<C1.Xaml.Ssrs.RplReader.Recs.FontWeight>(C1.Xaml.Ssrs.RplReader.Recs.StyleProps.c_FontWeight, out fw))
                    style.FontWeight = SSRSFontWeightToFontWeight(fw);
                C1.Xaml.Ssrs.RplReader.Recs.TextDecoration td;
                if (sp.GetValueNoDef<C1.Xaml.Ssrs.RplReader.Recs.TextDecoration>(C1.Xaml.Ssrs.RplReader.Recs.StyleProps.c_TextDecoration, out td))
                    style.TextDecoration = SSRSTextDecorationToTextDecoration(td);

                // text align props
                C1.Xaml.Ssrs.RplReader.Recs.TextAlign ta;
                if (sp.GetValueNoDef<C1.Xaml.Ssrs.RplReader.Recs.TextAlign>(C1.Xaml.Ssrs.RplReader.Recs.StyleProps.c_TextAlign, out ta))
                    style.TextAlignHorz = SSRSTextAlignToAlignHorzEnum(ta, valueTypeCode);

                C1.Xaml.Ssrs.RplReader.Recs.VerticalAlign va;
                if (sp.GetValueNoDef<C1.Xaml.Ssrs.RplReader.Recs.VerticalAlign>(C1.Xaml.Ssrs.RplReader.Recs.StyleProps.c_VerticalAlign, out va))
                    style.TextAlignVert = SSRSVertivalAlignToAlignVertEnum(va);

                // misc
                Windows.UI.Color fc;
                if (sp.GetValueNoDef<Windows.UI.Color>(C1.Xaml.Ssrs.RplReader.Recs.StyleProps.c_Color, out fc))
                    style.ForeColor = fc;

                C1.Xaml.Ssrs.RplReader.Recs.Direction d;
                if (sp.GetValueNoDef<C1.Xaml.Ssrs.RplReader.Recs.Direction>(C1.Xaml.Ssrs.RplReader.Recs.StyleProps.c_Direction, out d))
                    style.RightToLeft = SSRSDirectionToRightToLeft(d);

                C1.Xaml.Ssrs.RplReader.Recs.WritingMode wm;
                if (sp.GetValueNoDef<C1.Xaml.Ssrs.RplReader.Recs.WritingMode>(C1.Xaml.Ssrs.RplReader.Recs.StyleProps.c_WritingMode, out wm))
                    style.WritingMode = SSRSWritingModeToWritingMode(wm);

                String l;
                // The language string builds a CultureInfo, and a name the platform does not
                // recognise makes that constructor throw.
                if (sp.GetValueNoDef<String>(C1.Xaml.Ssrs.RplReader.Recs.StyleProps.c_Language, out l))
                    style.Culture = new CultureInfo(l);

                // background
                C1.Xaml.Ssrs.RplReader.Recs.BackgroundImage bi = sp.Children.FindByRecType(
                    C1.Xaml.Ssrs.RplReader.Recs.StyleProps.c_BackgroundImage
                    ) as  C1.Xaml.Ssrs.RplReader.Recs.BackgroundImage;
                // The background image goes in as an image object or a dictionary name. The repeat
                // mode then picks one of the fixed alignments, with no repeat as the default.
                if (bi != null && bi.ImageDataProperties != null)
                {
                    C1Image img;
                    String imgName;
                    GetImage(bi.ImageDataProperties, out img, out imgName);
                    if (img != null)
                        style.BackgroundImage = img;
                    else if (!String.IsNullOrEmpty(imgName))
                        style.BackgroundImageName = imgName;
                        
                    var compat = sp.GetValue<C1.Xaml.Ssrs.RplReader.Recs.BackgroundRepeatType>(C1.Xaml.Ssrs.RplReader.Recs.StyleProps.c_BackgroundRepeat);
                    switch (compat)
                    {
                        case C1.Xaml.Ssrs.RplReader.Recs.BackgroundRepeatType.Repeat:
                            style.BackgroundImageAlign = RepeatBackgroundImageAlign;
                            break;
                        case C1.Xaml.Ssrs.RplReader.Recs.BackgroundRepeatType.RepeatX:
                            style.BackgroundImageAlign = RepeatXBackgroundImageAlign;
                            break;
                        case C1.Xaml.Ssrs.RplReader.Recs.BackgroundRepeatType.RepeatY:
                            style.BackgroundImageAlign = RepeatYBackgroundImageAlign;
                            break;
                        default:
                            style.BackgroundImageAlign = DefaultBackgroundImageAlign;
                            break;
                    }
                }

                // The background color is independent of the image and is applied last.
                Windows.UI.Color bc;
                if (sp.GetValueNoDef<Windows.UI.Color>(C1.Xaml.Ssrs.RplReader.Recs.StyleProps.c_BackgroundColor, out bc))
                    style.BackColor = bc;
            }

            /// <summary>
            /// Convenience overloads: the value type defaults to string, and an ElementStyle
            /// contributes its Props. A null element style is ignored.
            /// </summary>
            private void ImportStyle(C1.Xaml.Ssrs.RplReader.Recs.StyleProps sp, Style style)
            {
                ImportStyle(sp, style, C1.Xaml.Ssrs.RplReader.Recs.TypeCode.String, false);
            }

            private void ImportStyle(C1.Xaml.Ssrs.RplReader.Recs.ElementStyle elementStyle, Style style)
            {
                ImportStyle(elementStyle, style, C1.Xaml.Ssrs.RplReader.Recs.TypeCode.String);
            }

            private void ImportStyle(C1.Xaml.Ssrs.RplReader.Recs.ElementStyle elementStyle, Style style, C1.Xaml.Ssrs.RplReader.Recs.TypeCode valueTypeCode)
            {
                if (elementStyle == null)
                    return;

                ImportStyle(elementStyle.Props, style, valueTypeCode, false);
            }

            /// <summary>
            /// Imports a rectangle as an area that holds its children. The area is placed by its
            /// measurement within the parent and named for bookmark lookup. Each child report item
            /// is imported recursively into this fragment with its own measurement.
            /// </summary>
            private RenderFragment ImportRectangle(C1.Xaml.Ssrs.RplReader.Recs.Rectangle rplReportItem, C1.Xaml.Ssrs.RplReader.Recs.Measurement rplMeasurement, RenderContainerFragment parent)
            {
                var area = new RenderArea();
                var frag = new RenderAreaFragment(area);
                SetBounds(area, frag, rplMeasurement);

                parent.RenderObject.ChildObjects.Add(area);
                parent.Children.Add(frag);

                // general element style
                if (rplReportItem.Properties != null)
                {
                    // Shared style goes first, then non-shared, so per-instance values win.
                    ImportStyle(rplReportItem.Properties.GetSharedStyle(), area.Style);
                    ImportStyle(rplReportItem.Properties.GetNonSharedStyle(), area.Style);
                    area.ToolTip = rplReportItem.Properties.GetToolTip();
                    area.Name = GetUniqueName(_pageIndex, rplReportItem.Properties.UniqueName);
                }

                // items
                foreach (var chinf in rplReportItem.GetChildren(C1.Xaml.Ssrs.RplReader.Recs.RplRec.c_ReportItems))
                {
                    // Children that are not report items are skipped.
                    var ri = chinf.Child as C1.Xaml.Ssrs.RplReader.Recs.ReportItem;
                    if (ri != null)
                        ImportReportItem(ri, chinf.Measurement, frag);
                }

                return frag;
            }

            /// <summary>
            /// Turns an item's action into a link target. A drillthrough report name wins, linking
            /// to that report through the same server and execution. Otherwise a bookmark links
            /// through the bookmark prefix. Returns null when there is no action or neither value
            /// is set.
            /// </summary>
            private C1LinkTarget ImportActionInfo(C1.Xaml.Ssrs.RplReader.Recs.ActionInfo ai)
            {
                if (ai == null)
                    return null;
                // Only the first action in the list is used.
                var aic = ai.Children.FindByRecType(C1.Xaml.Ssrs.RplReader.Recs.ActionInfo.c_Actions) as C1.Xaml.Ssrs.RplReader.Recs.ActionInfoContent;
                if (aic == null || aic.Items == null || aic.Items.Length <= 0)
                    return null;
                var a = aic.Items[0];
                var rn = a.GetValue<String>(C1.Xaml.Ssrs.RplReader.Recs.Action.c_ReportName);
                if (!String.IsNullOrEmpty(rn))
                    return new C1LinkTarget(new SSRSDrillthroughReportLocation(_reportServer, _executionID, rn), null);
                var bm = a.GetValue<String>(C1.Xaml.Ssrs.RplReader.Recs.Action.c_Bookmark);
                if (!String.IsNullOrEmpty(bm))
                    return new C1LinkTarget(null, c_BookmarkLinkPrefix + bm);
                return null;
            }

            /// <summary>
            /// Adds one paragraph with the given bounds, then fills it with text runs. Runs are
            /// found through the paragraph's offsets in the runs collected from the text box, so
            /// their order follows the offsets. Each run gets its own shared and non-shared style,
            /// tooltip and optional hyperlink on top of the paragraph style.
            /// </summary>
            private RenderParagraphFragment ImportParagraph(C1.Xaml.Ssrs.RplReader.Recs.Paragraph paragraph, Dictionary<Int64, C1.Xaml.Ssrs.RplReader.Recs.TextRun> textRuns, RenderAreaFragment parent, Rect paragraphBounds)
            {
                var para = new RenderParagraph();
                parent.RenderObject.ChildObjects.Add(para);
                var paraFrag = new RenderParagraphFragment(para);
                paraFrag.Bounds = paragraphBounds;
                parent.Children.Add(paraFrag);

                // set name
                var pp_un = paragraph.Properties.GetChild(C1.Xaml.Ssrs.RplReader.Recs.Paragraph.c_UniqueName);
                if (pp_un != null)
                    para.Name = GetUniqueName(_pageIndex, ((C1.Xaml.Ssrs.RplReader.Recs.StringRec)pp_un).Value);

                // style props
                C1.Xaml.Ssrs.RplReader.Recs.ElementStyle es;
                es = paragraph.Properties.GetSharedStyle();
                if (es != null)
                    ImportStyle(es.Props, para.Style, C1.Xaml.Ssrs.RplReader.Recs.TypeCode.String, true);
                es = paragraph.Properties.GetNonSharedStyle();
                if (es != null)
                    ImportStyle(es.Props, para.Style, C1.Xaml.Ssrs.RplReader.Recs.TypeCode.String, true);

                // text runs
                if (paragraph.Offsets != null)
                {
                    for(var i = 0; i < paragraph.Offsets.Length; i++)
                    {
                        C1.Xaml.Ssrs.RplReader.Recs.TextRun tr;
                        // Offsets with no matching run are skipped.
                        if (textRuns.TryGetValue(paragraph.Offsets[i], out tr))
                        {
                            C1.Xaml.Ssrs.RplReader.Recs.TextRunProperties trp = tr.Children.FindByRecType(C1.Xaml.Ssrs.RplReader.Recs.TextRun.c_Properties) as C1.Xaml.Ssrs.RplReader.Recs.TextRunProperties;
                            if (trp != null)
                            {
                                var val = trp.GetValue<String>(C1.Xaml.Ssrs.RplReader.Recs.TextRunProperties.c_Value);
                                // A paragraph whose only run is empty still gets a single space
                                // styled like that run, so it is not left without content. The
                                // loop ends after it, with or without a hyperlink.
                                if (String.IsNullOrEmpty(val) && paragraph.Offsets.Length == 1)
                                {
                                    var prt = new RenderParagraphText();
                                    prt.Text = " ";
                                    para.Content.Add(prt);

                                    ImportStyle(trp.GetSharedStyle(C1.Xaml.Ssrs.RplReader.Recs.TextRunProperties.c_Style), prt.Style);
                                    ImportStyle(trp.GetNonSharedStyle(C1.Xaml.Ssrs.RplReader.Recs.TextRunProperties.c_Style), prt.Style);
                                    prt.ToolTip = trp.GetValue<String>(C1.Xaml.Ssrs.RplReader.Recs.TextRunProperties.c_ToolTip);
                                    var ai = trp.GetChild(C1.Xaml.Ssrs.RplReader.Recs.TextRunProperties.c_Action) as C1.Xaml.Ssrs.RplReader.Recs.ActionInfo;
                                    var ahl = ImportActionInfo(ai);
                                    if (ahl == null)
                                        break;
                                    prt.Hyperlink = new C1Hyperlink(ahl);
                                    break;
                                }

                                // In a paragraph with several runs, empty runs are skipped.
                                if (!String.IsNullOrEmpty(val))
                                {
                                    var prt = new RenderParagraphText();
                                    prt.Text = val;
                                    para.Content.Add(prt);

                                    es = trp.GetSharedStyle(C1.Xaml.Ssrs.RplReader.Recs.TextRunProperties.c_Style);
                                    if (es != null)
                                        ImportStyle(es.Props, prt.Style, C1.Xaml.Ssrs.RplReader.Recs.TypeCode.String, true);
                                    es = trp.GetNonSharedStyle(C1.Xaml.Ssrs.RplReader.Recs.TextRunProperties.c_Style);
                                    if (es != null)
                                        ImportStyle(es.Props, prt.Style, C1.Xaml.Ssrs.RplReader.Recs.TypeCode.String, true);

                                    prt.ToolTip = trp.GetValue<String>(C1.Xaml.Ssrs.RplReader.Recs.TextRunProperties.c_ToolTip);

                                    var ai = trp.GetChild(C1.Xaml.Ssrs.RplReader.Recs.TextRunProperties.c_Action) as C1.Xaml.Ssrs.RplReader.Recs.ActionInfo;
                                    var ahl = ImportActionInfo(ai);
                                    if (ahl != null)
                                        prt.Hyperlink = new C1Hyperlink(ahl);
                                }
                            }
                        }
                    }
                }

                return paraFrag;
            }

		    /// <summary>
		    /// Measures the paragraph's height at a fixed width. The width is converted to pixels,
		    /// the height is unbounded, and the measured pixel height is converted back to document
		    /// units. Returns 0 when no text layout can be built.
		    /// </summary>
		    private double GetParagraphHeight(RenderParagraphFragment rpf, double width)
		    {
                using (var tl = rpf.CreateTextLayout(_textMeasurementContext, _textMeasurementContext.ToPixelsX(width, Document.MeasurementUnits), double.PositiveInfinity, null, 
                    true, true))
                {
                    if (tl == null)
                        return 0;

                    var m = tl.Measure();
                    return _textMeasurementContext.FromPixelsY(m.Height, Document.MeasurementUnits);
                }
            }

            /// <summary>
            /// The counterpart for vertical text: height fixed, width unbounded, and the measured
            /// width returned in document units.
            /// </summary>
            private double GetParagraphWidth(RenderParagraphFragment rpf, double height)
            {
                using (var tl = rpf.CreateTextLayout(_textMeasurementContext, double.PositiveInfinity, _textMeasurementContext.ToPixelsY(height, Document.MeasurementUnits), null, 
                    true, true))
                {
                    if (tl == null)
                        return 0;

                    var m = tl.Measure();
                    return _textMeasurementContext.FromPixelsX(m.Width, Document.MeasurementUnits);
                }
            }

            /// <summary>
            /// Returns the fragment's content box at the origin, its size minus padding. For
            /// example, a 50×10 fragment with padding 2 left, 2 right, 1 top and 1 bottom gives
            /// 46×8.
            /// </summary>
            private Rect GetInnerArea(RenderFragment rf)
            {
                var pad = rf.RenderObject.Style.Padding;
                return new Rect(0, 0, rf.Bounds.Width - pad.Left - pad.Right, rf.Bounds.Height - pad.Top - pad.Bottom);
            }

            /// <summary>
            /// Imports a text box as an area holding optional toggle and sort buttons and then
            /// either a label paragraph or its own paragraphs. The value type code read from the
            /// properties drives General alignment in both styles.
            /// </summary>
            private RenderFragment ImportRichTextBox(C1.Xaml.Ssrs.RplReader.Recs.RichTextBox rplReportItem, C1.Xaml.Ssrs.RplReader.Recs.Measurement rplMeasurement, RenderContainerFragment parent)
            {
                var ract = new RenderArea();
                parent.RenderObject.ChildObjects.Add(ract);
                var raft = new RenderAreaFragment(ract);
                SetBounds(ract, raft, rplMeasurement);
                parent.Children.Add(raft);

                String lbl = null;
                C1.Xaml.Ssrs.RplReader.Recs.TypeCode vt = C1.Xaml.Ssrs.RplReader.Recs.TypeCode.String;

                if (rplReportItem.Properties != null)
                {
                    lbl = rplReportItem.Properties.GetValue<String>(
                        C1.Xaml.Ssrs.RplReader.Recs.ReportItemProperties.c_Label);
                    vt = rplReportItem.Properties.GetValue<C1.Xaml.Ssrs.RplReader.Recs.TypeCode>(
                        C1.Xaml.Ssrs.RplReader.Recs.ReportItemProperties.c_ValueTypeCode, C1.Xaml.Ssrs.RplReader.Recs.TypeCode.String);

                    ImportStyle(rplReportItem.Properties.GetSharedStyle(), ract.Style, vt);
                    ImportStyle(rplReportItem.Properties.GetNonSharedStyle(), ract.Style, vt);
                    ract.ToolTip = rplReportItem.Properties.GetToolTip();

                    ract.Name = GetUniqueName(_pageIndex, rplReportItem.Properties.UniqueName);
                }

                // The content box starts as the inner area. It shrinks as buttons are added, so
                // the text is laid out beside them.
                var r = GetInnerArea(raft);

                // toggle
                if (rplReportItem.Properties.GetValue<C1.Xaml.Ssrs.RplReader.Recs.ByteBool>(C1.Xaml.Ssrs.RplReader.Recs.ReportItemProperties.c_IsToggle, C1.Xaml.Ssrs.RplReader.Recs.ByteBool.False) == C1.Xaml.Ssrs.RplReader.Recs.ByteBool.True)
                {
                    // Toggle button: the 16×16 expanded or collapsed icon at the left edge,
                    // registered through GetResImage so it can be referenced by name. It is tagged
                    // with a ToggleItemAction carrying the item's unique name, which hit testing
                    // finds on a click. The content box then moves right by the icon's width.
                    var expanded = rplReportItem.Properties.GetValue(C1.Xaml.Ssrs.RplReader.Recs.ReportItemProperties.c_IsToggleExpanded, C1.Xaml.Ssrs.RplReader.Recs.ByteBool.False);
                    var ri = GetResImage(expanded, s_ToggleImages);
                    var rim = new RenderImage();
                    rim.ImageName = ri.ImageName;
                    rim.Style.ImageAlign = ImageAlign.CenterImage;
                    rim.Position = new C1Position(Unit.Zero, Unit.Zero, new Unit(ri.Size.Width, UnitTypeEnum.Dip), new Unit(ri.Size.Height, UnitTypeEnum.Dip));
                    rim.Tag = new ToggleItemAction { ID = rplReportItem.Properties.UniqueName };
                    ract.ChildObjects.Add(rim);
                    var rimf = new RenderImageFragment(rim);
                    rimf.Bounds = new Rect(0, 0, ri.Size.Width, ri.Size.Height);
                    raft.Children.Add(rimf);

                    r.X += ri.Size.Width;
                    r.Width -= ri.Size.Width;
                }

                // sorting
                if (rplReportItem.Properties.GetValue(C1.Xaml.Ssrs.RplReader.Recs.ReportItemProperties.c_CanSort, C1.Xaml.Ssrs.RplReader.Recs.ByteBool.False) == C1.Xaml.Ssrs.RplReader.Recs.ByteBool.True)
                {
                    // Sort button at the right edge, showing the current sort state. Its action
                    // asks for the next direction: ascending when unsorted or descending,
                    // descending when already ascending.
                    var st = rplReportItem.Properties.GetValue(C1.Xaml.Ssrs.RplReader.Recs.ReportItemProperties.c_SortState, C1.Xaml.Ssrs.RplReader.Recs.SortType.None);
                    var ri = GetResImage(st, s_SortImages);
                    var rim = new RenderImage();
                    rim.ImageName = ri.ImageName;
                    rim.Style.ImageAlign = ImageAlign.CenterImage;
                    // Placed at the right edge of the content box, in Dip.
                    rim.Position = new C1Position(new Unit(r.Width - ri.Size.Width, UnitTypeEnum.Dip), Unit.Zero, new Unit(ri.Size.Width, UnitTypeEnum.Dip), new Unit(ri.Size.Height, UnitTypeEnum.Dip));
                    SortDirectionEnum dir;
                    switch (st)
                    {
                        case C1.Xaml.Ssrs.RplReader.Recs.SortType.Asc:
                            dir = SortDirectionEnum.Descending;
                            break;
                        case C1.Xaml.Ssrs.RplReader.Recs.SortType.Desc:
                            dir = SortDirectionEnum.Ascending;
                            break;
                        default:
                            dir = SortDirectionEnum.Ascending;
                            break;
                    }
                    rim.Tag = new SortAction { ID = rplReportItem.Properties.UniqueName, Direction = dir };
                    ract.ChildObjects.Add(rim);
                    var rimf = new RenderImageFragment(rim);
                    rimf.Bounds = new Rect(r.Width - ri.Size.Width, 0, ri.Size.Width, ri.Size.Height);
                    raft.Children.Add(rimf);

                    r.Width -= ri.Size.Height;
                }

                // Without a label, paragraphs and text runs are collected from the children. Runs
                // are keyed by their record offset so paragraphs can find them. With a label, the
                // label's text replaces that content.
                if (String.IsNullOrEmpty(lbl))
                {
                    Dictionary<Int64, C1.Xaml.Ssrs.RplReader.Recs.TextRun> textRuns = new Dictionary<long, C1.Xaml.Ssrs.RplReader.Recs.TextRun>();
                    List<C1.Xaml.Ssrs.RplReader.Recs.Paragraph> pl = new List<C1.Xaml.Ssrs.RplReader.Recs.Paragraph>();
                    foreach (var c in rplReportItem.Children)
                    {
                        var tr = c as C1.Xaml.Ssrs.RplReader.Recs.TextRun;
                        if (tr != null)
                            textRuns.Add(tr.Offset, tr);
                        var pa = c as C1.Xaml.Ssrs.RplReader.Recs.Paragraph;
                        if (pa != null)
                            pl.Add(pa);
                    }

                    if (pl.Count > 0)
                    {
                        // special case: single paragraph are just an inline element
                        if (pl.Count == 1)
                        {
                            // The single paragraph takes the whole content box, and no measuring
                            // is needed.
                            ImportParagraph(pl[0], textRuns, raft, r);
                        }
                        else
                        {
                            // Several paragraphs are measured and stacked: top to bottom in
                            // horizontal text, right to left otherwise.
                            var wm = ract.Style.WritingMode;
                            switch (wm)
                            {
                                case WritingMode.Horizontal:
                                {
                                    // Each paragraph starts below the previous one. For example,
                                    // heights 4.2 and 3.1 starting at y 0 place the second
                                    // paragraph at 4.2, and the stack ends at 7.3.
                                    double y = r.Y;
                                    foreach (var p in pl)
                                    {
                                        // The bounds start with zero height. The measured height
                                        // replaces it once the runs are in place, because
                                        // measuring needs the content.
                                        var pf = ImportParagraph(p, textRuns, raft, new Rect(r.X, y, r.Width, 0));
                                        pf.Bounds = new Rect(pf.Bounds.X, pf.Bounds.Y, pf.Bounds.Width, GetParagraphHeight(pf, pf.Bounds.Width));
                                        y += pf.Bounds.Height;
                                    }
                                } break;
                                default:
                                {
                                    // Vertical text starts at the right edge, and each paragraph's
                                    // measured width moves the next one left.
                                    double x = r.Right;
                                    foreach (var p in pl)
                                    {
                                        // Starts with zero width at x. The measured width then
                                        // moves the paragraph to x minus that width.
                                        var pf = ImportParagraph(p, textRuns, raft, new Rect(x, r.Y, 0, r.Height));
                                        var pw = GetParagraphWidth(pf, pf.Bounds.Height);
                                        pf.Bounds = new Rect(x - pw, pf.Bounds.Y, pw, r.Height);
                                        x -= pw;
                                    }
                                } break;

                            }
                        }
                    }
                }
                else
                {
                    // The label text goes in one paragraph covering the content box, with the
                    // item's action as its hyperlink.
                    var p = new RenderParagraph();
                    var pt = new RenderParagraphText();
                    pt.Text = lbl;
                    p.Content.Add(pt);

                    if (rplReportItem.Properties != null)
                    {
                        C1.Xaml.Ssrs.RplReader.Recs.ActionInfo ai = rplReportItem.Properties.GetChild(C1.Xaml.Ssrs.RplReader.Recs.ReportItemProperties.c_Action) as C1.Xaml.Ssrs.RplReader.Recs.ActionInfo;
                        var ahl = ImportActionInfo(ai);
                        if (ahl != null)
                            p.Hyperlink = new C1Hyperlink(ahl);
                    }

                    raft.RenderObject.ChildObjects.Add(p);
                    var pf = new RenderParagraphFragment(p);
                    pf.Bounds = r;
                    raft.Children.Add(pf);
                }

                return raft;
            }

            /// <summary>
            /// Imports an image item, styled like the other items and filled with an image object
            /// or a dictionary name. It is then aligned by its sizing mode, with AutoSize used when
            /// none is given. A sizing value not listed leaves the style's alignment unchanged.
            /// </summary>
            private RenderFragment ImportImage(C1.Xaml.Ssrs.RplReader.Recs.Image rplReportItem, C1.Xaml.Ssrs.RplReader.Recs.Measurement rplMeasurement, RenderContainerFragment parent)
            {
                var img = new RenderImage();
                parent.RenderObject.ChildObjects.Add(img);
                var imgf = new RenderImageFragment(img);
                SetBounds(img, imgf, rplMeasurement);
                parent.Children.Add(imgf);

                if (rplReportItem.Properties != null)
                {
                    ImportStyle(rplReportItem.Properties.GetSharedStyle(), img.Style);
                    ImportStyle(rplReportItem.Properties.GetNonSharedStyle(), img.Style);
                    img.ToolTip = rplReportItem.Properties.GetToolTip();
                    img.Name = GetUniqueName(_pageIndex, rplReportItem.Properties.UniqueName);

                    C1.Xaml.Ssrs.RplReader.Recs.ImageDataProperties idp = rplReportItem.Properties.GetChild(C1.Xaml.Ssrs.RplReader.Recs.Image.c_ImageData) as C1.Xaml.Ssrs.RplReader.Recs.ImageDataProperties;
                    if (idp != null)
                    {
                        C1Image image;
                        String imageName;
                        GetImage(idp, out image, out imageName);
                        if (image != null)
                            img.Image = image;
                        else if (!String.IsNullOrEmpty(imageName))
                            img.ImageName = imageName;
                    }

                    C1.Xaml.Ssrs.RplReader.Recs.SizingType st = rplReportItem.Properties.GetValue(C1.Xaml.Ssrs.RplReader.Recs.Image.c_ImageSizing, C1.Xaml.Ssrs.RplReader.Recs.SizingType.AutoSize);
                    switch (st)
                    {
                        case C1.Xaml.Ssrs.RplReader.Recs.SizingType.AutoSize:
                            img.Style.ImageAlign = AutoSizeImageAlign;
                            break;
                        case C1.Xaml.Ssrs.RplReader.Recs.SizingType.Fit:
                            img.Style.ImageAlign = FitImageAlign;
                            break;
                        case C1.Xaml.Ssrs.RplReader.Recs.SizingType.FitProportional:
                            img.Style.ImageAlign = FitProportionalImageAlign;
                            break;
                        case C1.Xaml.Ssrs.RplReader.Recs.SizingType.Clip:
                            img.Style.ImageAlign = ClipImageAlign;
                            break;
                    }
                }

                return imgf;
            }

            /// <summary>
            /// Charts, maps and gauges arrive as ready-rendered images in the item's dynamic image
            /// record. They become plain images with the same style, tooltip and name handling. No
            /// data leaves the image empty.
            /// </summary>
            private RenderImageFragment ImportDynamicImage(C1.Xaml.Ssrs.RplReader.Recs.ReportItem rplReportItem, C1.Xaml.Ssrs.RplReader.Recs.Measurement rplMeasurement, RenderContainerFragment parent)
            {
                var img = new RenderImage();
                parent.RenderObject.ChildObjects.Add(img);
                var imgf = new RenderImageFragment(img);
                SetBounds(img, imgf, rplMeasurement);
                parent.Children.Add(imgf);

                if (rplReportItem.Properties != null)
                {
                    ImportStyle(rplReportItem.Properties.GetSharedStyle(), img.Style);
                    ImportStyle(rplReportItem.Properties.GetNonSharedStyle(), img.Style);
                    img.ToolTip = rplReportItem.Properties.GetToolTip();
                    img.Name = GetUniqueName(_pageIndex, rplReportItem.Properties.UniqueName);

                    C1.Xaml.Ssrs.RplReader.Recs.DynamicImageData ddi = rplReportItem.Properties.GetChild(C1.Xaml.Ssrs.RplReader.Recs.RichTextBox.c_DynamicImage) as C1.Xaml.Ssrs.RplReader.Recs.DynamicImageData;
                    if (ddi != null && ddi.Data != null && ddi.Data.Length > 0)
                    {
                        C1Image i = new C1Image(ddi.Data);
                        img.Image = i;
                    }
                }

                return imgf;
            }

            /// <summary>
            /// Per-table state passed to each cell import: the table fragment, the tablix record,
            /// and column and row offsets and sizes in millimetres. RowWidths holds row heights.
            /// </summary>
            struct TablixImportContext
            {
                public RenderAreaFragment TableFragment;
                public C1.Xaml.Ssrs.RplReader.Recs.Tablix Tablix;
                public float[] ColOffsets, ColWidths, RowOffsets, RowWidths;
            }

            /// <summary>
            /// Places one cell's report item on the table grid. The position is the column and row
            /// offsets, and the size sums the spanned widths and heights. For example, widths 20,
            /// 30 and 25 with column 1 and span 2 give left 20 and width 55. A row index of -1
            /// means the cell carries its own.
            /// </summary>
            private RenderFragment ImportTablixCell(C1.Xaml.Ssrs.RplReader.Recs.TablixCellBase tc, int rowIndex, TablixImportContext ctx)
            {
                // A content offset of zero or less means an empty cell. A missing item, a negative
                // index or a span below one also returns null, and nothing is imported.
                var ri = tc.GetValue<Int64>(C1.Xaml.Ssrs.RplReader.Recs.TablixCellBase.c_CellContent);
                if (ri <= 0)
                    return null;

                C1.Xaml.Ssrs.RplReader.Recs.ReportItem rip;
                if (!ctx.Tablix.ReportItems.TryGetValue(ri, out rip))
                    return null;

                var ci = tc.GetValue<Int32>(C1.Xaml.Ssrs.RplReader.Recs.TablixCellBase.c_ColIndex);
                if (ci < 0)
                    return null;

                if (rowIndex < 0)
                {
                    rowIndex = tc.GetValue<Int32>(C1.Xaml.Ssrs.RplReader.Recs.TablixCellBase.c_RowIndex);
                    if (rowIndex < 0)
                        return null;
                }

                var cs = tc.GetValue<Int32>(C1.Xaml.Ssrs.RplReader.Recs.TablixCellBase.c_ColSpan);
                if (cs <= 0)
                    return null;
                var rs = tc.GetValue<Int32>(C1.Xaml.Ssrs.RplReader.Recs.TablixCellBase.c_RowSpan);
                if (rs <= 0)
                    return null;

                // The measurement is in millimetres, relative to the table area.
                var m = new C1.Xaml.Ssrs.RplReader.Recs.Measurement();
                m.Left = ctx.ColOffsets[ci];
                m.Top = ctx.RowOffsets[rowIndex];
                m.Width = 0;
                m.Height = 0;

                for (var i = 0; i < cs; i++)
                    m.Width += ctx.ColWidths[ci + i];
                for (var i = 0; i < rs; i++)
                    m.Height += ctx.RowWidths[rowIndex + i];

                // The content item is imported straight into the table fragment, with no per-cell
                // container.
                var r = ImportReportItem(rip, m, ctx.TableFragment);
                if (r == null)
                    return null;

                // Each edge flag is true when the cell state lacks the matching NotEmpty bit.
                var st = tc.GetValue<C1.Xaml.Ssrs.RplReader.Recs.ItemState>(C1.Xaml.Ssrs.RplReader.Recs.TablixCellBase.c_CellState);
                r.IsLeftEdge = (st & C1.Xaml.Ssrs.RplReader.Recs.ItemState.LeftEdgeNotEmpty) == 0;
                r.IsTopEdge = (st & C1.Xaml.Ssrs.RplReader.Recs.ItemState.TopEdgeNotEmpty) == 0;
                r.IsRightEdge = (st & C1.Xaml.Ssrs.RplReader.Recs.ItemState.RightEdgeNotEmpty) == 0;
                r.IsBottomEdge = (st & C1.Xaml.Ssrs.RplReader.Recs.ItemState.BottomEdgeNotEmpty) == 0;

                return r;
            }

            /// <summary>
            /// Headers carry their own row index, so -1 is passed.
            /// </summary>
            private RenderFragment ImportTablixRowColHeader(C1.Xaml.Ssrs.RplReader.Recs.TablixRowColumnHeader tc, TablixImportContext ctx)
            {
                var r = ImportTablixCell(tc, -1, ctx);
                if (r == null)
                    return null;

                return r;
            }

            /// <summary>
            /// Body cells take the row index supplied by their body row.
            /// </summary>
            private RenderFragment ImportBodyCell(C1.Xaml.Ssrs.RplReader.Recs.TablixBodyCell tc, int rowIndex, TablixImportContext ctx)
            {
                var r = ImportTablixCell(tc, rowIndex, ctx);
                if (r == null)
                    return null;

                return r;
            }

            /// <summary>
            /// Imports a tablix as a styled area whose cells are placed on a grid built from its
            /// structure. Without a structure, only the empty styled area is returned.
            /// </summary>
            private RenderFragment ImportTablix(C1.Xaml.Ssrs.RplReader.Recs.ReportItem rplReportItem, C1.Xaml.Ssrs.RplReader.Recs.Measurement rplMeasurement, RenderContainerFragment parent)
            {
                var ctx = new TablixImportContext();
                ctx.Tablix = (C1.Xaml.Ssrs.RplReader.Recs.Tablix)rplReportItem;

                var a = new RenderArea();
                parent.RenderObject.ChildObjects.Add(a);
                ctx.TableFragment = new RenderAreaFragment(a);
                SetBounds(a, ctx.TableFragment, rplMeasurement);

                parent.Children.Add(ctx.TableFragment);

                if (rplReportItem.Properties != null)
                {
                    ImportStyle(((C1.Xaml.Ssrs.RplReader.Recs.ReportItem)ctx.Tablix).Properties.GetSharedStyle(), a.Style);
                    ImportStyle(((C1.Xaml.Ssrs.RplReader.Recs.ReportItem)ctx.Tablix).Properties.GetNonSharedStyle(), a.Style);
                    a.ToolTip = rplReportItem.Properties.GetToolTip();
                    a.Name = GetUniqueName(_pageIndex, rplReportItem.Properties.UniqueName);
                }

                if (ctx.Tablix.Structure == null)
                    return ctx.TableFragment;

                // Offsets start at 0 and add the previous size each time. For example, widths 20,
                // 30 and 25 give offsets 0, 20 and 50. Row offsets are built the same way from the
                // heights.
                ctx.ColWidths = new float[ctx.Tablix.Structure.ColumnsWidths.Items.Length];
                ctx.ColOffsets = new float[ctx.Tablix.Structure.ColumnsWidths.Items.Length];
                for (var i = 0; i < ctx.ColWidths.Length; i++)
                {
                    ctx.ColWidths[i] = ctx.Tablix.Structure.ColumnsWidths.Items[i].Width;
                    if (i > 0)
                        ctx.ColOffsets[i] = ctx.ColOffsets[i - 1] + ctx.ColWidths[i - 1];
                }
                ctx.RowWidths = new float[ctx.Tablix.Structure.RowHeights.Items.Length];
                ctx.RowOffsets = new float[ctx.Tablix.Structure.RowHeights.Items.Length];
                for (var i = 0; i < ctx.RowWidths.Length; i++)
                {
                    ctx.RowWidths[i] = ctx.Tablix.Structure.RowHeights.Items[i].Height;
                    if (i > 0)
                        ctx.RowOffsets[i] = ctx.RowOffsets[i - 1] + ctx.RowWidths[i - 1];
                }

                GetInnerArea(ctx.TableFragment);

                String uniqueHeaderName = null;

                // header rows
                for (var i = 0; i < ctx.Tablix.Structure.Rows.Count; i++)
                {
                    // Each structure row mixes corner cells, row or column headers, and references
                    // to body rows. They are told apart by record class and imported in order.
                    C1.Xaml.Ssrs.RplReader.Recs.TablixRow tr = ctx.Tablix.Structure.Rows[i];

                    for (var j = 0; j < tr.Children.Count; j++)
                    {
                        C1.Xaml.Ssrs.RplReader.Recs.TablixCorner tc = tr.Children[j] as C1.Xaml.Ssrs.RplReader.Recs.TablixCorner;
                        if (tc != null)
                        {
                            ImportTablixCell(tc, -1, ctx);
                            continue;
                        }

                        C1.Xaml.Ssrs.RplReader.Recs.TablixRowColumnHeader trch = tr.Children[j] as C1.Xaml.Ssrs.RplReader.Recs.TablixRowColumnHeader;
                        if (trch != null)
                        {
                            ImportTablixRowColHeader(trch, ctx);

                            // A header's row-order string is held until the next body cell that
                            // imports. That cell is named with it for this page, and the string is
                            // cleared, so one header names at most one cell.
                            var ai = trch.Children.FindByRecType(C1.Xaml.Ssrs.RplReader.Recs.TablixRowColumnHeader.c_RowHeaderRowOrder) as C1.Xaml.Ssrs.RplReader.Recs.StringRec;
                            if (ai != null)
                                uniqueHeaderName = ai.Value;

                            continue;
                        }

                        C1.Xaml.Ssrs.RplReader.Recs.TablixBodyRowCells trc = tr.Children[j] as C1.Xaml.Ssrs.RplReader.Recs.TablixBodyRowCells;
                        if (trc != null)
                        {
                            C1.Xaml.Ssrs.RplReader.Recs.TablixBodyRow br;
                            // Body rows are stored by record offset, and a reference with no
                            // matching row is skipped.
                            if (ctx.Tablix.BodyRows.TryGetValue(trc.Offset, out br))
                            {
                                foreach (var bc in br.Cells)
                                {
                                    var f = ImportTablixCell(bc, br.RowIndex, ctx);
                                    if (f != null && uniqueHeaderName != null)
                                    {
                                        f.RenderObject.Name = GetUniqueName(_pageIndex, uniqueHeaderName);
                                        uniqueHeaderName = null;
                                    }
                                }
                            }

                            continue;
                        }
                    }
                }

                return ctx.TableFragment;
            }

            /// <summary>
            /// Imports a subreport as a styled area holding its body elements, each placed by its
            /// own measurement.
            /// </summary>
            private RenderFragment ImportSubReport(C1.Xaml.Ssrs.RplReader.Recs.ReportItem rplReportItem, C1.Xaml.Ssrs.RplReader.Recs.Measurement rplMeasurement, RenderContainerFragment parent)
            {
                var a = new RenderArea();
                parent.RenderObject.ChildObjects.Add(a);
                var f = new RenderAreaFragment(a);
                SetBounds(a, f, rplMeasurement);
                parent.Children.Add(f);

                if (rplReportItem.Properties != null)
                {
                    ImportStyle(rplReportItem.Properties.GetSharedStyle(), a.Style);
                    ImportStyle(rplReportItem.Properties.GetNonSharedStyle(), a.Style);
                    a.ToolTip = rplReportItem.Properties.GetToolTip();
                    a.Name = GetUniqueName(_pageIndex, rplReportItem.Properties.UniqueName);
                }

                // ImportReportItem routes only SubReport records here, so the cast holds.
                var subReport = (C1.Xaml.Ssrs.RplReader.Recs.SubReport)rplReportItem;
                foreach (var c in subReport.GetChildren(C1.Xaml.Ssrs.RplReader.Recs.SubReport.c_Body))
                {
                    var be = c.Child as C1.Xaml.Ssrs.RplReader.Recs.BodyElement;
                    if (be != null)
                        ImportBodyElement(be, c.Measurement, f);
                }

                return f;
            }

            // import RPL element that we have no converter for.
            private RenderFragment ImportFallback(C1.Xaml.Ssrs.RplReader.Recs.ReportItem rplReportItem, C1.Xaml.Ssrs.RplReader.Recs.Measurement rplMeasurement, RenderContainerFragment parent)
            {
                // Only the tooltip is kept. Style and child items are not imported.
                var a = new RenderArea();
                parent.RenderObject.ChildObjects.Add(a);
                var f = new RenderAreaFragment(a);
                SetBounds(a, f, rplMeasurement);
                parent.Children.Add(f);

                if (rplReportItem.Properties != null)
                    a.ToolTip = rplReportItem.Properties.GetToolTip();

                return f;
            }

            /// <summary>
            /// Chooses the importer by record class. Charts, maps and gauge panels share the
            /// dynamic image path. Anything else becomes an empty area.
            /// </summary>
            private RenderFragment ImportReportItem(C1.Xaml.Ssrs.RplReader.Recs.ReportItem rplReportItem, C1.Xaml.Ssrs.RplReader.Recs.Measurement rplMeasurement, RenderAreaFragment parent)
            {
                if (rplReportItem is C1.Xaml.Ssrs.RplReader.Recs.Rectangle)
                    return ImportRectangle((C1.Xaml.Ssrs.RplReader.Recs.Rectangle)rplReportItem, rplMeasurement, parent);
                else if (rplReportItem is C1.Xaml.Ssrs.RplReader.Recs.RichTextBox)
                    return ImportRichTextBox((C1.Xaml.Ssrs.RplReader.Recs.RichTextBox)rplReportItem, rplMeasurement, parent);
                else if (rplReportItem is C1.Xaml.Ssrs.RplReader.Recs.Image)
                    return ImportImage((C1.Xaml.Ssrs.RplReader.Recs.Image)rplReportItem, rplMeasurement, parent);
                else if (rplReportItem is C1.Xaml.Ssrs.RplReader.Recs.Map)
                    return ImportDynamicImage(rplReportItem, rplMeasurement, parent);
                else if (rplReportItem is C1.Xaml.Ssrs.RplReader.Recs.Chart)
                    return ImportDynamicImage(rplReportItem, rplMeasurement, parent);
                else if (rplReportItem is C1.Xaml.Ssrs.RplReader.Recs.GaugePanel)
                    return ImportDynamicImage(rplReportItem, rplMeasurement, parent);
                else if (rplReportItem is C1.Xaml.Ssrs.RplReader.Recs.Tablix)
                    return ImportTablix((C1.Xaml.Ssrs.RplReader.Recs.Tablix)rplReportItem, rplMeasurement, parent);
                else if (rplReportItem is C1.Xaml.Ssrs.RplReader.Recs.SubReport)
                    return ImportSubReport((C1.Xaml.Ssrs.RplReader.Recs.SubReport)rplReportItem, rplMeasurement, parent);
                else
                    return ImportFallback(rplReportItem, rplMeasurement, parent);
            }

            /// <summary>
            /// Imports a body element as an area placed by its measurement and styled from its
            /// section properties, then imports its report items inside it.
            /// </summary>
            private void ImportBodyElement(C1.Xaml.Ssrs.RplReader.Recs.BodyElement rplBodyElement, C1.Xaml.Ssrs.RplReader.Recs.Measurement rplMeasurement, RenderContainerFragment parent)
            {
                var a = new RenderArea();
                parent.RenderObject.ChildObjects.Add(a);
                var f = new RenderAreaFragment(a);
                SetBounds(a, f, rplMeasurement);
                parent.Children.Add(f);

                var bep = rplBodyElement.GetProperties();
                if (bep != null)
                {
                    ImportStyle(bep.GetSharedStyle(C1.Xaml.Ssrs.RplReader.Recs.SectionElementProperties.c_Style), f.RenderObject.Style);
                    ImportStyle(bep.GetNonSharedStyle(C1.Xaml.Ssrs.RplReader.Recs.SectionElementProperties.c_Style), f.RenderObject.Style);
                }

                foreach (var c in rplBodyElement.GetChildren(C1.Xaml.Ssrs.RplReader.Recs.RplRec.c_ReportItems))
                {
                    var ri = c.Child as C1.Xaml.Ssrs.RplReader.Recs.ReportItem;
                    if (ri != null)
                        ImportReportItem(ri, c.Measurement, f);
                }
            }

            /// <summary>
            /// Styles an existing header or footer fragment and imports its report items into it.
            /// </summary>
            private void ImportPageHeaderFooter(C1.Xaml.Ssrs.RplReader.Recs.SectionElementBase rplRec, RenderAreaFragment raf)
            {
                var ep = rplRec.GetProperties();
                if (ep != null)
                {
                    ImportStyle(ep.GetSharedStyle(C1.Xaml.Ssrs.RplReader.Recs.SectionElementProperties.c_Style), raf.RenderObject.Style);
                    ImportStyle(ep.GetNonSharedStyle(C1.Xaml.Ssrs.RplReader.Recs.SectionElementProperties.c_Style), raf.RenderObject.Style);
                }

                foreach (var c in rplRec.GetChildren(C1.Xaml.Ssrs.RplReader.Recs.RplRec.c_ReportItems))
                {
                    var ri = c.Child as C1.Xaml.Ssrs.RplReader.Recs.ReportItem;
                    if (ri != null)
                        ImportReportItem(ri, c.Measurement, raf);
                }
            }

            /// <summary>
            /// Builds a page from RPL records. The page definition and body area are required and
            /// throw when missing. Header, body and footer are stacked top to bottom in a new
            /// section for this page. An optional watermark covers the whole page.
            /// </summary>
            private C1Page ImportPage(C1.Xaml.Ssrs.RplReader.Recs.PageContent_10_3 pageContent)
            {
                // Image names are reused only within one page.
                _imagesCache.Clear();

                C1.Xaml.Ssrs.RplReader.Recs.Page p = GetRec<C1.Xaml.Ssrs.RplReader.Recs.Page>(
                    pageContent,
                    C1.Xaml.Ssrs.RplReader.Recs.PageContent_10_3.c_PageDef
                    );

                // The measurement list holds entries in the order body area, header, footer, one
                // for each element present. mli advances only past elements that exist.
                C1.Xaml.Ssrs.RplReader.Recs.Measurements ms = pageContent.Children.FindByRecType(
                    C1.Xaml.Ssrs.RplReader.Recs.PageContent_10_3.c_Measurements) as C1.Xaml.Ssrs.RplReader.Recs.Measurements;
                int mli = 0;
                C1.Xaml.Ssrs.RplReader.Recs.BodyAreaElement bae = GetRec<C1.Xaml.Ssrs.RplReader.Recs.BodyAreaElement>(pageContent, C1.Xaml.Ssrs.RplReader.Recs.PageContent_10_3.c_BodyArea);
                C1.Xaml.Ssrs.RplReader.Recs.Measurement baem = C1.Xaml.Ssrs.RplReader.Recs.Measurement.Empty;
                if (bae != null)
                {
                    baem = ms.Items[mli];
                    ++mli;
                }
                C1.Xaml.Ssrs.RplReader.Recs.PageHeaderElement ph = p.Children.FindByRecType(
                    C1.Xaml.Ssrs.RplReader.Recs.Page.c_PageHeader) as C1.Xaml.Ssrs.RplReader.Recs.PageHeaderElement;
                C1.Xaml.Ssrs.RplReader.Recs.Measurement phm = C1.Xaml.Ssrs.RplReader.Recs.Measurement.Empty;
                if (ph != null)
                {                    
                    phm = ms.Items[mli];
                    ++mli;
                }
                C1.Xaml.Ssrs.RplReader.Recs.PageFooterElement pf = p.Children.FindByRecType(
                    C1.Xaml.Ssrs.RplReader.Recs.Page.c_PageFooter) as C1.Xaml.Ssrs.RplReader.Recs.PageFooterElement;
                C1.Xaml.Ssrs.RplReader.Recs.Measurement pfm = C1.Xaml.Ssrs.RplReader.Recs.Measurement.Empty;                
                if (pf != null)
                {
                    pfm = ms.Items[mli];
                    ++mli;                    
                }

                // The width is the largest right edge of the three, and the height is their sum.
                // For example, a body 200 high with a 15 header and a 10 footer gives 225 mm.
                var pageWidth = Math.Max(Math.Max(baem.Left + baem.Width, phm.Left + phm.Width), pfm.Left + pfm.Width);
                var pageHeight = baem.Height + phm.Height + pfm.Height;

                var page = new C1Page(Owner.Document);
                page.FullWidth = Unit.Convert(pageWidth, UnitTypeEnum.Mm, Document.MeasurementUnits);
                page.FullHeight = Unit.Convert(pageHeight, UnitTypeEnum.Mm, Document.MeasurementUnits);

                var r = new RenderSection();
                var rf = new RenderSectionFragment(r);
                // Each RPL page adds its own section to the document, unlike EMF pages, which
                // share one.
                Document.Body.Sections.Add(r);

                C1.Xaml.Ssrs.RplReader.Recs.PageProperties pp = p.Children.FindByRecType(
                    C1.Xaml.Ssrs.RplReader.Recs.PageContent_10_3.c_Page) as C1.Xaml.Ssrs.RplReader.Recs.PageProperties;
                if (pp != null)
                {
                    // A watermark style becomes an area covering the whole page. It is set as the
                    // section's watermark and added as the page's first fragment.
                    C1.Xaml.Ssrs.RplReader.Recs.Style wms = pp.Children.FindByRecType(C1.Xaml.Ssrs.RplReader.Recs.PageProperties.c_WatermarkStyle) as C1.Xaml.Ssrs.RplReader.Recs.Style;
                    if (wms != null)
                    {
                        var wm = new RenderArea();
                        wm.Position = new C1Position(Unit.Zero, Unit.Zero, new Unit(pageWidth, UnitTypeEnum.Mm), new Unit(pageHeight, UnitTypeEnum.Mm));
                        r.PageLayouts.Default.Watermark = wm;
                        var wmf = new RenderAreaFragment(wm);
                        wmf.Bounds = new Rect(0, 0, 
                            Unit.Convert(pageWidth, UnitTypeEnum.Mm, Document.MeasurementUnits),
                            Unit.Convert(pageHeight, UnitTypeEnum.Mm, Document.MeasurementUnits));
                        page.Fragments.Add(wmf);

                        ImportStyle(wms.GetProps(), wm.Style);
                    }
                }

                // Running vertical offset in millimetres. Header, body and footer each start where
                // the previous one ended, while keeping their own left offsets.
                double y = 0;

                if (ph != null)
                {
                    // The header goes at the top. Its render object keeps millimetre units, while
                    // its fragment uses document units.
                    var phb = new Rect(phm.Left, y, phm.Width, phm.Height);

                    var pha = new RenderArea();
                    pha.Position = new C1Position(new Unit(phb.X, UnitTypeEnum.Mm), new Unit(phb.Y, UnitTypeEnum.Mm),
                        new Unit(phb.Width, UnitTypeEnum.Mm), new Unit(phb.Height, UnitTypeEnum.Mm));
                    r.PageLayouts.Default.PageHeader = pha;

                    var phaf = new RenderAreaFragment(pha);
                    phaf.Bounds = new Rect(Unit.Convert(phb.Left, UnitTypeEnum.Mm, Document.MeasurementUnits),
                                           Unit.Convert(phb.Top, UnitTypeEnum.Mm, Document.MeasurementUnits),
                                           Unit.Convert(phb.Width, UnitTypeEnum.Mm, Document.MeasurementUnits),
                                           Unit.Convert(phb.Height, UnitTypeEnum.Mm, Document.MeasurementUnits)
                                          );
                    page.Fragments.Add(phaf);

                    ImportPageHeaderFooter(ph, phaf);

                    y += phm.Height;
                }

                if (bae != null)
                {
                    // The body area follows the header, and its body elements are imported into
                    // the section fragment.
                    rf.Bounds = new Rect(
                        Unit.Convert(baem.Left, UnitTypeEnum.Mm, Document.MeasurementUnits),
                        Unit.Convert(y, UnitTypeEnum.Mm, Document.MeasurementUnits),
                        Unit.Convert(baem.Width, UnitTypeEnum.Mm, Document.MeasurementUnits),
                        Unit.Convert(baem.Height, UnitTypeEnum.Mm, Document.MeasurementUnits)
                        );

                    foreach (var c in bae.GetChildren(C1.Xaml.Ssrs.RplReader.Recs.SubReport.c_Body))
                    {
                        var be = c.Child as C1.Xaml.Ssrs.RplReader.Recs.BodyElement;
                        if (be != null)
                            ImportBodyElement(be, c.Measurement, rf);
                    }

                    // The fragments are added in the order header, body, footer, matching their
                    // vertical order.
                    page.Fragments.Add(rf);
                    y += baem.Height;
                }

                if (pf != null)
                {
                    // The footer goes below the body.
                    var pfb = new Rect(pfm.Left, y, pfm.Width, pfm.Height);

                    var pfa = new RenderArea();
                    pfa.Position = new C1Position(new Unit(pfb.X, UnitTypeEnum.Mm), new Unit(pfb.Y, UnitTypeEnum.Mm),
                        new Unit(pfb.Width, UnitTypeEnum.Mm), new Unit(pfb.Height, UnitTypeEnum.Mm));
                    r.PageLayouts.Default.PageFooter = pfa;

                    var pfaf = new RenderAreaFragment(pfa);
                    pfaf.Bounds = new Rect(Unit.Convert(pfb.Left, UnitTypeEnum.Mm, Document.MeasurementUnits),
                                           Unit.Convert(pfb.Top, UnitTypeEnum.Mm, Document.MeasurementUnits),
                                           Unit.Convert(pfb.Width, UnitTypeEnum.Mm, Document.MeasurementUnits),
                                           Unit.Convert(pfb.Height, UnitTypeEnum.Mm, Document.MeasurementUnits)
                                          );
                    page.Fragments.Add(pfaf);

                    ImportPageHeaderFooter(pf, pfaf);
                }

                // Cleared again, so cached names do not carry into another page if the importer is
                // reused.
                _imagesCache.Clear();

                return page;
            }

            /// <summary>
            /// Releases the text measurement context. The finalizer does the same when this is
            /// skipped.
            /// </summary>
            public void Dispose()
            {
                DisposeTextMeasurementContext();
            }

            /// <param name="reportServer">Report server.</param>
            /// <param name="executionID">Execution ID.</param>
            /// <param name="pageIndex">Zero-relative page index.</param>
            /// <param name="data">RPL data.</param>
            /// <returns></returns>
            public C1Page ImportPage(string reportServer, string executionID, Int32 pageIndex, Byte[] data)
            {
                // Stores the server and execution ID for drillthrough links before anything is
                // read.
                _reportServer = reportServer;
                _executionID = executionID;

                C1.Xaml.Ssrs.RplReader.Recs.PageContentBase pc;
                using (var mem = new MemoryStream(data))
                {
                    // The reader parses the page records from the in-memory copy of the data, and
                    // the stream is disposed afterwards.
                    C1.Xaml.Ssrs.RplReader.RplReader reader = new C1.Xaml.Ssrs.RplReader.RplReader(mem, null);
                    pc = reader.ReadPage();
                }

                // No page content throws ArgumentException. Only PageContent_10_3 records are
                // imported, and other page content throws NotSupportedException.
                if (pc == null)
                    throw new ArgumentException();

                _pageIndex = pageIndex;

                if (pc is C1.Xaml.Ssrs.RplReader.Recs.PageContent_10_3)
                    return ImportPage((C1.Xaml.Ssrs.RplReader.Recs.PageContent_10_3)pc);
                else
                    throw new NotSupportedException();
            }

            /// <summary>
            /// Adds the document map as one outline root with its whole subtree. A null map adds
            /// nothing.
            /// </summary>
            public static void ImportDocumentMap(C1SSRSDocumentSource owner, C1.Xaml.ImportServices.ReportExecutionXaml.DocumentMapNode dmn)
            {
                if (dmn == null)
                    return;

                // The outline change is made under the same lock that guards page imports.
                lock (owner._importSyncObject)
                    owner.Document.Outlines.Add(ImportDocumentMapNode(dmn));
            }
		}

	    #endregion

        /// <summary>
        /// Tagged on toggle images. ID is the unique name of the text box to toggle on the server.
        /// </summary>
        internal class ToggleItemAction : CustomAction
        {
            [EditorBrowsable(EditorBrowsableState.Never)]
            public string ID { get; internal set; }
        }

        /// <summary>
        /// Tagged on sort images. ID is the sortable item's unique name, and Direction is the
        /// direction to request next.
        /// </summary>
        internal class SortAction : CustomAction
        {
            [EditorBrowsable(EditorBrowsableState.Never)]
            public string ID { get; internal set; }

            [EditorBrowsable(EditorBrowsableState.Never)]
            public C1.Xaml.ImportServices.ReportExecutionXaml.SortDirectionEnum Direction { get; internal set; }
        }

        #region public

        /// <summary>Gets a list of supported export providers.</summary>
        public override Export.ExportProvider[] SupportedExportProviders
        {
            // Returns a new array on each call, listing the shared provider instances.
            get { return new Export.ExportProvider[] { PdfExportProvider, DocxExportProvider, XlsxExportProvider, WordExportProvider, ExcelExportProvider, MhtmlExportProvider, 
                CsvExportProvider, TiffExportProvider, BmpExportProvider, EmfExportProvider, GifExportProvider, JpegExportProvider, PngExportProvider }; ; }
        }

        /// <summary>
        /// Synchronously generates document without paginating.
        /// </summary>
        public new void Generate()
        {
            // This and the following public members hide the base ones with new and forward to
            // them unchanged.
            base.Generate();
        }

        /// <summary>
        /// Asynchronously generates document without paginating.
        /// </summary>
        public new IAsyncActionWithProgress<double> GenerateAsyncEx()
        {
            return base.GenerateAsyncEx();
        }

        /// <summary>
        /// Asynchronously generates document without paginating.
        /// </summary>
        public new Task GenerateAsync()
        {
            return base.GenerateAsync();
        }

        /// <summary>
        /// Synchronously validates report parameters
        /// </summary>
        /// <returns>List of <see cref="ParameterValidationError" /> objects.</returns>
        public new List<ParameterValidationError> ValidateParameters()
        {
            return base.ValidateParameters();
        }

        /// <summary>
        /// Asynchronously validates report parameters.
        /// </summary>
        public new IAsyncOperationWithProgress<List<ParameterValidationError>, double> ValidateParametersAsyncEx()
        {
            return base.ValidateParametersAsyncEx();
        }

        /// <summary>
        /// Asynchronously validates report parameters.
        /// </summary>
        /// <returns>List of <see cref="ParameterValidationError" /> objects.</returns>        
        public new Task<List<ParameterValidationError>> ValidateParametersAsync()
        {
            return base.ValidateParametersAsync();
        }

        /// <summary>
        /// Synchronously exports <see cref="BeldaTorSource"/> to storage using <see cref="Export.Exporter"/>.
        /// </summary>
        /// <param name="exporter">
        /// The <see cref="Export.Exporter"/> used to export.
        /// </param>
        public new void Export(C1.Xaml.Document.Export.Exporter exporter)
        {
            base.Export(exporter);
        }

        /// <summary>
        /// Asynchronously exports <see cref="BeldaTorSource"/> to storage using <see cref="Export.Exporter"/>.
        /// </summary>
        /// <param name="exporter">
        /// The <see cref="Export.Exporter"/> used to export.
        /// </param>
        public new IAsyncActionWithProgress<double> ExportAsyncEx(C1.Xaml.Document.Export.Exporter exporter)
        {
            return base.ExportAsyncEx(exporter);
        }

        /// <summary>
        /// Asynchronously exports <see cref="BeldaTorSource"/> to storage using <see cref="Export.Exporter"/>.
        /// </summary>
        /// <param name="exporter">
        /// The <see cref="Export.Exporter"/> used to export.
        /// </param>
        public new Task ExportAsync(C1.Xaml.Document.Export.Exporter exporter)
        {
            return base.ExportAsync(exporter);
        }

        /// <summary>
        /// Synchronously print <see cref="BeldaTorSource"/>.
        /// </summary>
        /// <param name="options"><see cref="C1PrintOptions"/> object to use for printing.</param>
        /// <exception cref="NotSupportedException">Use <see cref="BeldaTor"/> object passed to <see cref="BeldaTorSource.Document"/>.</exception>
        public new void Print(C1PrintOptions options)
        {
            base.Print(options);
        }

        /// <summary>
        /// Synchronously print <see cref="BeldaTorSource"/>.
        /// </summary>
        public new void Print()
        {
            // Prints with default options.
            this.Print(new C1PrintOptions());
        }

        /// <summary>
        /// Asynchronously gets all or some pages of the report based on pageLayout parameter
        /// </summary>
        /// <param name="format"><see cref="C1.Xaml.Ssrs.ReportSession.ReportFormat"/>. Specifies the format of the report server to use when generating the report.</param>
        /// <param name="startPageIndex">Start page index.</param>
        /// <param name="count">Count page of pages</param>
        /// <param name="pageLayout">If not null - any details of a page layout specified by a user for getting pages.</param>
        /// <returns>
        /// Array of content bytes. Null if there is no data and 0 data length if there is no such region of pages.
        /// </returns>
        public async Task<Byte[]> GetReportContentAsync(C1.Xaml.Ssrs.ReportSession.ReportFormat format, Int32 startPageIndex, Int32 count, C1.Xaml.Ssrs.PageLayout pageLayout)
        {
            // Goes straight to the server session. Layout and paging come from the arguments, not
            // from this source's PageSettings.
            return await _reportSession.GetContentAsync(startPageIndex, count, format, pageLayout);
        }

        /// <summary>
        /// Asynchronously gets the report in a specified <see cref="C1.Xaml.Ssrs.ReportSession.ReportFormat"/> directly from report server.
        /// </summary>
        /// <param name="format"><see cref="C1.Xaml.Ssrs.ReportSession.ReportFormat">Report format</see>. </param>
        /// <param name="pageLayout">Page size settings for the pages within the generated report. If specified, this parameter overrides the default paper size and margin settings for the report, which are part of the report definition and stored in the report server.</param>
        /// <returns>
        /// Array of content bytes.
        /// </returns>
        public async Task<Byte[]> GetReportContentAsync(C1.Xaml.Ssrs.ReportSession.ReportFormat format, C1.Xaml.Ssrs.PageLayout pageLayout)
        {
            // A start index and count of -1 ask the session for the whole report.
            return await _reportSession.GetContentAsync(-1, -1, format, pageLayout);
        }

        /// <summary>
        /// Gets or sets the localization language to be used for this report.
        /// </summary>
        public System.Globalization.CultureInfo Language
        {
			// Stored on the session, so it applies to later server calls.
			get { return _reportSession.Language; }
		    set { _reportSession.Language = value; }
        }

        /// <summary>
        /// Gets the source document structure.
        /// </summary>
        public override BeldaTorSourceFeatures Features
        {
            // Every instance returns the same shared features object.
            get { return s_Features; }
        }

        /// <summary>
        /// Gets the source document name.
        /// </summary>
        public override string DocumentName
        {
            // Null before Init has created a document.
            get { return _document?.DocumentInfo.Title; }
        }

        /// <summary>
        /// Gets the generated BeldaTor instance.
        /// </summary>
        public override BeldaTor Document
        {
            // Replaced on every generation, so a reference taken earlier does not see pages
            // imported later.
            get { return _document; }
        }

        /// <summary>
        /// Gets the <see cref="C1.Xaml.Ssrs.ReportSession">SSRS Report session</see> to work with SSRS reports.
        /// </summary>
        public C1.Xaml.Ssrs.ReportSession ReportSession
        {
      	// The live session. Calls made through it share the execution with this source.
      	get { return this._reportSession; }
        }

        /// <summary>
        /// Gets or sets the network credentials that are sent to the host and used in authentication.
        /// </summary>
        public override NetworkCredential Credential
        {
            // Credentials live in the connection options, which OpenReportSession hands to the
            // session before opening.
            get { return _connectionOptions.Credential; }
            set { _connectionOptions.Credential = value; }
        }

        /// <summary>
        /// Represents common page settings
        /// </summary>
        public override C1PageSettings PageSettings
        {
            get { return _pageSettings; }
            // Moves the change handler from the old settings object to the new one and marks the
            // source dirty. Assigning the same instance does nothing.
            set
            {
                if (_pageSettings == value)
                    return;
                if (_pageSettings != null)
                    _pageSettings.PropertyChanged -= OnPageSettingsPropertyChanged;
                _pageSettings = value;
                if (_pageSettings != null)
                    _pageSettings.PropertyChanged += OnPageSettingsPropertyChanged;
                Dirty = true;
            }
        }

        /// <summary>
        /// Gets the report location.
        /// </summary>
        public SSRSReportLocationBase DocumentLocation
        {
            get { return _documentLocation; }
            // A location equal by BeldaTorLocation.Equals is ignored, and any real change marks
            // the source dirty. OpenReportSession compares it with the open session and reopens
            // when the server or address differs.
            set
            {
                if (BeldaTorLocation.Equals(_documentLocation, value))
                    return;

                _documentLocation = value;
                Dirty = true;
            }
        }

        /// <summary>
        /// Represents special connection options
        /// </summary>
        public C1.Xaml.Ssrs.ConnectionOptions ConnectionOptions
        {
            // Returns the live options object, so changes to it affect the next session open.
            get { return _connectionOptions; }
        }

        /// <summary>
        /// Occurs when an asynchronous generation operation has completed.
        /// </summary>
        public new event EventHandler<AsyncCompletedEventArgs> GenerateCompleted
        {
            // These event accessors forward subscriptions to the base events, so the events can be
            // declared on this type.
            add { base.GenerateCompleted += value; }
            remove { base.GenerateCompleted -= value; }
        }


        /// <summary>
        /// Occurs when an asynchronous parameters validation operation has completed.
        /// </summary>
        public new event EventHandler<ValidateParametersCompletedEventArgs> ValidateParametersCompleted
        {            
            add { base.ValidateParametersCompleted += value; }
            remove { base.ValidateParametersCompleted -= value; }
        }

        /// <summary>
        /// Occurs when an asynchronous export operation has completed.
        /// </summary>
        public new event EventHandler<ExportCompletedEventArgs> ExportCompleted
        {
            add { base.ExportCompleted += value; }
            remove { base.ExportCompleted -= value; }
        }

        #endregion
    }
}
