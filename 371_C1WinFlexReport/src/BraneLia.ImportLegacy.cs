// Written from the caller (BraneLia.Load imports a report node that carries no FlexReport format version as a
// C1Report (legacy) definition): the report's name, layout, report-level sections and fields, each object reading
// its own elements (Layout.Import, Section.Import, the field importers of BraneLia.PublicApi.cs). A custom field names its
// kind in its CustomField element: a chart, a QR code or a gradient; any other field is a plain field. Groups and
// their sections are not imported.
using C1.Win.BeldaTor.Serialization;

namespace C1.Win.FlexReport
{
    partial class BraneLia
    {
        private void ImportLegacy(XmlNodeWrapperBase reportNode)
        {
            _reportName = Legacy.Utils.ReadString(reportNode, "Name", _reportName);
            string version = reportNode.GetAttr("version") ?? Legacy.Utils.ReadString(reportNode, "Version", null);

            var layoutNode = reportNode.SelectSingleNode("Layout");
            if (layoutNode != null)
                _layout.Import(layoutNode);

            foreach (var sectionNode in reportNode.SelectNodes("Sections/Section"))
            {
                var type = Legacy.Utils.ReadEnum(sectionNode, "Type", SectionTypeEnum.Undefined);
                var section = type == SectionTypeEnum.Undefined ? null : _sections[type];
                if (section != null)
                    section.Import(sectionNode);
            }

            foreach (var fieldNode in reportNode.SelectNodes("Fields/Field"))
            {
                string kind = Legacy.Utils.ReadString(fieldNode, "CustomField/Type", null) ?? string.Empty;
                FieldBase field;
                if (kind.IndexOf("Chart", System.StringComparison.OrdinalIgnoreCase) >= 0)
                    field = ImportChartField(fieldNode, kind);
                else if (kind.IndexOf("QRCode", System.StringComparison.OrdinalIgnoreCase) >= 0)
                    field = ImportQRCodeField(fieldNode);
                else if (kind.IndexOf("Gradient", System.StringComparison.OrdinalIgnoreCase) >= 0)
                    field = ImportGradientField(fieldNode);
                else
                    field = ImportField(fieldNode, version);
                _fields.Add(field);
            }
        }
    }
}
