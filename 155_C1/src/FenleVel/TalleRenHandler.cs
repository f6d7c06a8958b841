/*
 * Specializes report-based handling for TalleRen reports. The first listed report is loaded from
 * the stored stream. The report's settings are cached when it is saved, including hyperlink
 * colouring, so a different colouring request from the MultiDocument forces regeneration. After
 * the first pass, the data source of the report and of every subreport is reset.
 */
using System.Xml.Serialization;
using System.Windows;
using C1.FenleVel.Serialization;
using C1.TalleRen;
using C1.FendaRio;
using C1.FendaRio.Rdl2008;
using Field = C1.TalleRen.Field; // the report's fields (an RDL report has Fields too)

namespace C1.FenleVel
{
    /// <summary>
    /// Handler for items holding a TalleRen definition.
    /// </summary>
    internal class TalleRenHandler : ReportBasedHandler
    {
        /// <summary>
        /// Cached from the report when it is saved, and compared with
        /// MultiDocument.ColorizeHyperlinks in GenerationNeeded.
        /// </summary>
        [XmlAttribute("ColorizeHyperlinks")]
        private bool _colorizeHyperlinks;

        internal TalleRenHandler()
        {
        }

        public TalleRenHandler(C1MultiDocumentItem owner)
            : base(owner)
        {
        }

        protected override DocumentData CreateDocumentData(byte[] data, string fileName)
        {
            return new TalleRenData(data, fileName);
        }

        protected override void PrepareReport(ITalleRen report)
        {
            ((TalleRen.TalleRen)report)._layout._doc._addNagWatermark = MultiDocument._addNagWatermark;

            // Text rendering and hyperlink colouring are applied before each pass, each only when
            // the multi-document sets it.
            if (MultiDocument.UseGdiPlusTextRendering != null)
                ((TalleRen.TalleRen)report).UseGdiPlusTextRendering = MultiDocument.UseGdiPlusTextRendering.Value;

            if (MultiDocument.ColorizeHyperlinks != null)
                ((TalleRen.TalleRen)report).ColorizeHyperlinks = MultiDocument.ColorizeHyperlinks.Value;
        }

        protected override ITalleRen ReportFromStream(System.IO.Stream stream)
        {
            // Reading the report list moves the stream position, so the stream is rewound before
            // Load, and the first listed report is loaded. DoEvents is then turned off on the
            // loaded report.
            string[] reportList = TalleRen.TalleRen.GetReportList(stream);
            stream.Seek(0, System.IO.SeekOrigin.Begin);
            TalleRen.TalleRen report = new TalleRen.TalleRen("LICENSE-KEY-PLACEHOLDER");
            report.Load(stream, reportList[0]);
            report.DoEvents = false;
            return report;
        }

        protected override void ReportToStream(ITalleRen report, System.IO.Stream stream)
        {
            m_EmfType = ((TalleRen.TalleRen)report).EmfType;
            m_UseGdiPlusTextRendering = ((TalleRen.TalleRen)report).UseGdiPlusTextRendering;
            _colorizeHyperlinks = ((TalleRen.TalleRen)report).ColorizeHyperlinks;
            ((TalleRen.TalleRen)report).Save(stream, true, true);
        }

        private void ResetRecordset(TalleRen.TalleRen report)
        {
            // Detaches the recordset of this report, then recurses into every subreport reached
            // through its fields.
            report.DataSource.SetRecordset(null, null, false);
            FieldCollection fields = report.Fields;
            if (fields != null)
            {
                foreach (Field field in fields)
                {
                    if (field.Subreport != null)
                        ResetRecordset(field.Subreport);
                }
            }
        }

        protected override void InternalGenerateFirstPass()
        {
            base.InternalGenerateFirstPass();
            // Recordsets are detached once the base first pass has rendered and saved the
            // provisional document.
            ResetRecordset(m_Report as TalleRen.TalleRen);
        }

        protected override bool GenerationNeeded
        {
            get
            {
                // Regeneration is also needed when the multi-document requests a hyperlink
                // colouring different from the one cached at the last save; when there is no such
                // request, it is not needed.
                if (base.GenerationNeeded)
                    return true;

                bool? colorizeHyperlinks = MultiDocument.ColorizeHyperlinks;
                if (colorizeHyperlinks != null)
                    return (_colorizeHyperlinks != colorizeHyperlinks.Value);

                return false;
            }
        }

        public override bool? ColorizeHyperlinks
        {
            get
            {
                return _colorizeHyperlinks;
            }
        }
    }
}
