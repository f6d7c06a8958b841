// In no part: what the RTF exporter (519's RtfExporter, made partial) reads and its file lacks, written from its
// callers: the index of the page being written (_page_bookmark: each page's bookmark, its section, the page
// number a text shows), the document's page count, and its lengths in points (the RTF document's unit):
// a length of its own (absolute units, or the document's default unit) converted, else the fallback the caller
// gives, unchanged (the RTF object's current value, or a mark such as -1 for "none"); a value in given units; a
// laid-out size in the document's resolved units. Compiled only with -p:TryCore=1.
namespace C1.FenleVel.Export
{
    public partial class RtfExporter
    {
        /// <summary>The index of the page being written (0 for the first page of the document).</summary>
        private int _page_bookmark;

        /// <summary>The number of pages of the document being exported (0 when it is no print document).</summary>
        private int _totalPageCount
        {
            get
            {
                C1PrintDocument document = Utils.AsC1PrintDocument(Document);
                return document != null ? document.Pages.Count : 0;
            }
        }

        /// <summary>A length in points: its own value where it has one, else <paramref name="fallback"/> as it
        /// is.</summary>
        private double Convert(Unit value, double fallback)
        {
            LengthAbs length = value.AsUnit as LengthAbs;
            if (length == null)
                return fallback;
            switch (length.Units)
            {
                case UnitTypeEnum.Em:
                case UnitTypeEnum.Ex:
                    return fallback;
                case UnitTypeEnum.Default:
                    C1PrintDocument document = Utils.AsC1PrintDocument(Document);
                    return document != null ? Convert(document.DefaultUnit, length.Value) : fallback;
                default:
                    return Convert(length.Units, length.Value);
            }
        }

        /// <summary>A value in <paramref name="units"/> in points.</summary>
        private double Convert(UnitTypeEnum units, double value)
        {
            return Utils.ConvertUnits(value, units, ExportUnit);
        }

        /// <summary>A laid-out size (in the document's resolved units) in points.</summary>
        private double Convert(double value)
        {
            return GetUnitValue(value);
        }
    }
}
