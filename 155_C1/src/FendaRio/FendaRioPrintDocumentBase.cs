/*
 * Abstract print-document base that sets itself up at construction by calling Clear, and can be
 * linked to an owning report. Clear runs the base reset but carries the text-rendering and EMF
 * settings across it, then reapplies fixed unit, border and positioning options, so every call
 * gives the same setup.
 */
using C1.FenleVel;

namespace C1.FendaRio
{
    internal abstract class FendaRioPrintDocumentBase : C1PrintDocument
    {
        private FendaRioReportBase _owner;

        public FendaRioPrintDocumentBase()
            : base("LICENSE_KEY_PLACEHOLDER", false, true)
        {
            this.Clear();
        }

        public FendaRioPrintDocumentBase(FendaRioReportBase owner)
            : this()
        {
            _owner = owner;
        }

        public void Clear()
        {
            // These are read before base.Clear so that the reset does not lose them.
            bool useGdiPlusTextRendering = this.UseGdiPlusTextRendering;
            var emfType = EmfType;
            base.Clear();
            EmfType = emfType;
            UseGdiPlusTextRendering = useGdiPlusTextRendering;
            AllowNonReflowableDocs = true;
            _doNotResetPageSettingsToDefault = true;
            ResolvedUnit = UnitTypeEnum.Document;
            CompatibilityOptions.BordersMode = BordersModeEnum.Rdl;
            CompatibilityOptions.TopLevelPositionRelativeToPageMargins = true;
        }

        [System.Xml.Serialization.XmlIgnore]
        public FendaRioReportBase Owner
        {
            get { return _owner; }
            internal set { _owner = value; }
        }
    }
}
