// In no part: C1PrintDocument's members that 017's page layout dimensions (1.cs: GetOffset), 519's RenderGraphics
// (GetReferenceGraphicsPool, a reference Graphics for an object that has no document) and 519's XPS exporter
// (PropertyChanged, after it changed the document's font handling) call. Written from those callers.
using System;

namespace C1.FenleVel
{
    public partial class C1PrintDocument
    {
        /// <summary>The distance from an area's outer edge to its content. By default the spacing, the border and
        /// the padding lie side by side; in the classic report's and RDL's modes the border is drawn over the
        /// area's edge and takes no room, so the content lies the padding inside the spacing.</summary>
        internal static double GetOffset(BordersModeEnum bordersMode, double spacing, double border, double padding)
        {
            switch (bordersMode)
            {
                case BordersModeEnum.TalleRen:
                case BordersModeEnum.Rdl:
                    return spacing + padding;
                default:
                    return spacing + border + padding;
            }
        }

        /// <summary>A Graphics of the process's measurement device (its printer where it measures on one, else
        /// the screen), which the caller disposes.</summary>
        internal static GraphicsHolder GetReferenceGraphicsPool()
        {
            EnsureMeasurementDeviceCreated();
            GraphicsHolder holder = null;
            if (s_MeasurementDevice == MeasurementDeviceEnum.Printer && !string.IsNullOrEmpty(s_MeasurementPrinterName))
                holder = FromPrinter(s_MeasurementPrinterName);
            return holder ?? GraphicsHolder.FromScreen();
        }

        /// <summary>A property the generation depends on changed: the generated pages (and, as asked, the
        /// generated copies and the styles' calculated values) are out of date and are dropped, so that the
        /// next output generates the document again. Nothing is dropped while the document generates.</summary>
        internal void PropertyChanged(bool clearCopies, bool clearCalculatedValues)
        {
            if (IsGenerating)
                return;
            ClearGeneratedInfo(clearCopies, clearCalculatedValues);
        }
    }
}
