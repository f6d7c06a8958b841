// Written for 044_C1: the conversions BarCodeGenerator calls on the request (ToBarCodeEnum, ToBarCodeOptions), in
// no part. The query string binds any number into an enumeration, so ToBarCodeEnum refuses a value the enumeration
// does not name with the engine's BarCodeException (which the generator draws as its error image); ToBarCodeOptions
// copies the service's plain options into new options of C1.BarCode, whose setters check them in turn. A missing
// options object gives null, which C1BarCode replaces by default options.
// The service's GS1CompositeOptions (044's Web/Api/BarCode) names the engine's composite type unqualified.
global using GS1CompositeType = C1.BarCode.GS1CompositeType;
using System;
using C1.BarCode;

namespace C1.Web.Api.BarCode
{
    internal static class BarCodeConversions
    {
        internal static T ToBarCodeEnum<T>(this T value) where T : struct, Enum
        {
            if (!Enum.IsDefined(typeof(T), value))
                throw new BarCodeException(string.Format("{0} is no {1}.", value, typeof(T).Name));
            return value;
        }

        internal static C1.BarCode.QuietZone ToBarCodeOptions(this QuietZone zone)
        {
            return zone == null ? null : new C1.BarCode.QuietZone(zone.Left, zone.Top, zone.Right, zone.Bottom);
        }

        internal static C1.BarCode.QRCodeOptions ToBarCodeOptions(this QRCodeOptions options)
        {
            if (options == null)
                return null;
            // the model first: it bounds the version (1-14 for model 1, 1-40 for model 2)
            return new C1.BarCode.QRCodeOptions
            {
                Model = options.Model.ToBarCodeEnum(),
                ErrorLevel = options.ErrorLevel.ToBarCodeEnum(),
                Version = options.Version,
                Mask = options.Mask.ToBarCodeEnum(),
                Connection = options.Connection,
                ConnectionNumber = options.ConnectionNumber,
            };
        }

        internal static C1.BarCode.PDF417Options ToBarCodeOptions(this PDF417Options options)
        {
            return options == null ? null : new C1.BarCode.PDF417Options
            {
                ErrorLevel = options.ErrorLevel,
                Column = options.Column,
                Row = options.Row,
                Type = options.Type.ToBarCodeEnum(),
            };
        }

        internal static C1.BarCode.Code49Options ToBarCodeOptions(this Code49Options options)
        {
            return options == null ? null : new C1.BarCode.Code49Options { Grouping = options.Grouping, Group = options.Group };
        }

        internal static C1.BarCode.RssExpandedStackedOptions ToBarCodeOptions(this RssExpandedStackedOptions options)
        {
            return options == null ? null : new C1.BarCode.RssExpandedStackedOptions { RowCount = options.RowCount };
        }

        internal static C1.BarCode.MicroPDF417Options ToBarCodeOptions(this MicroPDF417Options options)
        {
            return options == null ? null : new C1.BarCode.MicroPDF417Options
            {
                Version = options.Version.ToBarCodeEnum(),
                CompactionMode = options.CompactionMode.ToBarCodeEnum(),
                SegmentIndex = options.SegmentIndex,
                SegmentCount = options.SegmentCount,
                FileID = options.FileID,
            };
        }

        internal static C1.BarCode.Code25intlvOptions ToBarCodeOptions(this Code25intlvOptions options)
        {
            return options == null ? null : new C1.BarCode.Code25intlvOptions
            {
                BearBar = options.BearBar,
                LineStrokeThickness = options.LineStrokeThickness,
                LineStroke = options.LineStroke,
            };
        }

        internal static C1.BarCode.GS1CompositeOptions ToBarCodeOptions(this GS1CompositeOptions options)
        {
            return options == null ? null : new C1.BarCode.GS1CompositeOptions { Type = options.Type.ToBarCodeEnum(), Value = options.Value };
        }

        internal static C1.BarCode.Ean128Fnc1Options ToBarCodeOptions(this Ean128Fnc1Options options)
        {
            return options == null ? null : new C1.BarCode.Ean128Fnc1Options
            {
                Dpi = options.Dpi,
                BarAdjust = options.BarAdjust,
                ModuleSize = options.ModuleSize,
            };
        }

        internal static C1.BarCode.DataMatrixOptions ToBarCodeOptions(this DataMatrixOptions options)
        {
            return options == null ? null : new C1.BarCode.DataMatrixOptions
            {
                EccMode = options.EccMode.ToBarCodeEnum(),
                Ecc200SymbolSize = options.Ecc200SymbolSize.ToBarCodeEnum(),
                Ecc200EncodingMode = options.Ecc200EncodingMode.ToBarCodeEnum(),
                Ecc000_140SymbolSize = options.Ecc000_140SymbolSize.ToBarCodeEnum(),
                StructuredAppend = options.StructuredAppend,
                StructureNumber = options.StructureNumber,
                FileIdentifier = options.FileIdentifier,
            };
        }
    }
}
