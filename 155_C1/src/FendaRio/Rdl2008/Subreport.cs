/*
 * Renders a subreport by loading another report file named by ReportName and rendering it within
 * this item. The name is normalized to the platform's path separator and resolved against the
 * directory of the host report's file, then tried as given, with .rdl, and with .rdlc. The loaded
 * report is cached together with its resolved path and reused on later renders until the path
 * changes or ClearTemporaryInfo disposes it. A missing name, a load error or an empty render
 * result produces a fixed error text and, in the first two cases, a report warning.
 */
using System;
using System.Xml.Serialization;
using C1.FenleVel;
using C1.FenleVel.Serialization;
using C1.FenleVel.Localization;
using System.ComponentModel;
using StringTable = C1.FenleVel.Localization.Strings.FendaRioReportStrings;

namespace C1.FendaRio.Rdl2008
{
    public class Subreport : ReportItem, ICollectionOwner
    {
        #region Constants
        private const bool c_DefMergeTransactions = false;

        private const bool c_DefKeepTogether = false;

        private const bool c_DefOmitBorderOnPageBreak = false;
        #endregion

        [XmlElement("ReportName")]
        private string _reportName;

        [XmlElement("Parameters"), C1TypeSerialization(C1TypeSerializationEnum.Content)]
        private Parameters _parameters;
        
        [XmlElement("NoRowsMessage")]
        private RdlString _noRowsMessage;

        [XmlElement("MergeTransactions"), DefaultValue(false)]
        private bool _mergeTransactions;

        [XmlElement("KeepTogether"), DefaultValue(false)]
        private bool _keepTogether;

        [XmlElement("OmitBorderOnPageBreak"), DefaultValue(false)]
        private bool _omitBorderOnPageBreak;
        
        /// <summary>
        /// The loaded report and the resolved path it came from act as a cache; a null
        /// _lastLoadedReportName means no loaded report is available.
        /// </summary>
        private FendaRioReport _subreport;
        private string _lastLoadedReportName;

        #region ** ctor
        public Subreport()
        {
            _parameters = new Parameters(this);
        }
        #endregion

        #region ** internal utilities

        /// <summary>
        /// Shows the localized error text in the item's no-rows style and keeps it together
        /// according to the KeepTogether setting.
        /// </summary>
        RenderResult RenderAsError()
        {
            RenderText ro = new RenderText(Doc);
            ro.Text = StringTable.Subreport.RenderSubreportErrorText;
            NoRowsStyleRec r = new NoRowsStyleRec(Style, CurrentContext);
            ro.Style.Parents = StyleCache.GetStyle(r);
            Utils.SetKeepTogether(ro, _keepTogether);

            return new RenderResult(ro, SizingFlags.CanGrowShrink, TablixBehavior.Textbox, FLRBehavior.Textbox);
        }

        #endregion

        #region ReportElement overrides
        /// <summary>
        /// Each parameter is exposed as a script host child so its expressions are reached.
        /// </summary>
        protected override void ScriptHostOwnerGetChildren(System.Collections.Generic.List<Scripting.IScriptHostOwner> children)
        {
            base.ScriptHostOwnerGetChildren(children);
            foreach(Parameter i in _parameters)
            {
                children.Add(i);
            }
        }

        /// <summary>
        /// Disposing the cached report and clearing its path forces the next render to load the
        /// file again.
        /// </summary>
        internal override void ClearTemporaryInfo()
        {
            base.ClearTemporaryInfo();
            _lastLoadedReportName = null;
            if (_subreport != null)
            {
                _subreport.Dispose();
                _subreport = null;
            }
        }

        internal override RenderResult InternalRender(IProgressNotify progressNotify)
        {
            if (string.IsNullOrEmpty(_reportName))
            {
                Report.AddWarning(this, StringTable.Subreport.Errors.ReportNameIsEmpty);
                return RenderAsError();
            }

            // Both '/' and '\' become the platform separator; for example "sub/a\b" becomes
            // "sub\a\b" on Windows.
            string fileName = _reportName.Replace('/', System.IO.Path.DirectorySeparatorChar);
            fileName = fileName.Replace('\\', System.IO.Path.DirectorySeparatorChar);
            // A relative name is resolved against the host report's directory. If the host report
            // has no file name, the path stays relative.
            if (!System.IO.Path.IsPathRooted(fileName) && !string.IsNullOrEmpty(Report.FileName))
            {
                fileName = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Report.FileName), fileName);
            }
            // The exact name is tried first, then with .rdl, then with .rdlc. If none of them
            // exists, the name is left unchanged and the load below reports the failure.
            if (!System.IO.File.Exists(fileName))
            {
                if (System.IO.File.Exists(fileName + ".rdl"))
                {
                    fileName = fileName + ".rdl";
                }
                else if (System.IO.File.Exists(fileName + ".rdlc"))
                {
                    fileName = fileName + ".rdlc";
                }
            }

            RenderResult result;
            // The file is reloaded only when the resolved path differs from the cached one; a null
            // cached path always differs, so the first render always loads.
            if (string.Compare(_lastLoadedReportName, fileName) != 0)
            {
                if (_subreport != null)
                {
                    _subreport.Dispose();
                    _subreport = null;
                }
                // The cache is reset before loading, so a failed load leaves nothing stale and the
                // next render tries again.
                _lastLoadedReportName = null;

                try
                {
                    _subreport = (FendaRioReport)FendaRioReport.SubreportFromFile(fileName);
                    _lastLoadedReportName = fileName;
                }
                catch (Exception ex)
                {
                    Report.AddWarning(this, StringTable.Subreport.Errors.ErrorLoadingSubreport, fileName, ex.Message);
                    return RenderAsError();
                }
            }
            // On a cache hit the same report instance is rendered again with this item as its
            // host.
            result = _subreport.RenderSubreport(this);
            if (result.RenderObject == null)
            {
                return RenderAsError();
            }

            return result;
        }

        /// <summary>
        /// The loaded report and its cached path are not copied, so each instance loads its own
        /// subreport.
        /// </summary>
        public override void AssignFrom(ReportElement source)
        {
            base.AssignFrom(source);
            Subreport o = source as Subreport;
            if (o != null)
            {
                _reportName = o._reportName;
                _parameters.AssignFrom(o._parameters);
                _noRowsMessage = o._noRowsMessage;
                _mergeTransactions = o._mergeTransactions;
                _keepTogether = o._keepTogether;
                _omitBorderOnPageBreak = o._omitBorderOnPageBreak;
            }
        }
        #endregion

        #region Public properties

        public string ReportName
        {
            get { return _reportName; }
            set { _reportName = value; }
        }

        public Parameters Parameters
        {
            get { return _parameters; }
        }

        public RdlString NoRowsMessage
        {
            get { return _noRowsMessage; }
            set { _noRowsMessage = value; }
        }

        public bool MergeTransactions
        {
            get { return _mergeTransactions; }
            set { _mergeTransactions = value; }
        }

        public bool KeepTogether
        {
            get { return _keepTogether; }
            set { _keepTogether = value; }
        }

        public bool OmitBorderOnPageBreak
        {
            get { return _omitBorderOnPageBreak; }
            set { _omitBorderOnPageBreak = value; }
        }
        #endregion
    }
}
