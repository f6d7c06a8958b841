// ComplexExporter's other half (src/Ex/ComplexExporter.cs is the first), written from 519's XlsExporter and
// RtfExporter and 155's XlsxExportProvider: the Open XML switch (XLSX for the Excel exporter, DOCX for the RTF one)
// and the unit conversions to twips (the Excel book's unit) from a given unit, from the document's resolved unit,
// or from a Unit (its own length when absolute, else where the layout put it). Compiled only with -p:TryCore=1.
using System;

namespace C1.FenleVel.Export
{
    public abstract partial class ComplexExporter
    {
        private bool _openXmlDocument;

        /// <summary>Whether the output is the Open XML form of the format (XLSX, DOCX) rather than the older one
        /// (XLS, RTF); the exporter's ExportProvider follows it.</summary>
        public bool OpenXmlDocument
        {
            get { return _openXmlDocument; }
            set { _openXmlDocument = value; }
        }

        /// <summary>A length in <paramref name="from"/> units converted to <paramref name="to"/> units (pixels
        /// at the screen's resolution).</summary>
        internal static double CorrectUnit(UnitTypeEnum from, UnitTypeEnum to, double value)
        {
            return Utils.ConvertUnits(value, from, to);
        }

        /// <summary>A length in <paramref name="unit"/> units, in twips.</summary>
        internal static double W2Twips(UnitTypeEnum unit, double value)
        {
            return CorrectUnit(unit, UnitTypeEnum.Twip, value);
        }

        /// <summary>A length of the document (in its resolved unit), in twips.</summary>
        internal double W2Twips(double value)
        {
            return W2Twips(_printDocument != null ? _printDocument.ResolvedUnit : UnitTypeEnum.Twip, value);
        }

        /// <summary>A Unit in twips: its own length when it is absolute, else <paramref name="resolvedValue"/>
        /// (in the document's resolved unit).</summary>
        internal double W2Twips(Unit value, double resolvedValue)
        {
            LengthAbs length = value.AsUnit as LengthAbs;
            if (length != null && length.Units != UnitTypeEnum.Pixel && length.Units != UnitTypeEnum.Default
                && length.Units != UnitTypeEnum.Em && length.Units != UnitTypeEnum.Ex)
                return W2Twips(length.Units, length.Value);
            return W2Twips(resolvedValue);
        }
    }
}
