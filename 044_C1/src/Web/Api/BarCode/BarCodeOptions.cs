// Written for 044_C1: the service's option classes that BarCodeRequest carries and 044's Web/Api/BarCode lacks
// (it holds Code25intlv, Code49, GS1 composite and RSS expanded stacked), in no part: plain settings bound from the
// query string, with the defaults of C1.BarCode's option classes, into which BarCodeConversions copies them.
using C1.BarCode;

namespace C1.Web.Api.BarCode
{
    /// <summary>QR Code settings.</summary>
    public class QRCodeOptions
    {
        public QRCodeOptions()
        {
            Model = QRCodeModel.Model2;
            Mask = QRCodeMask.Auto;
            Version = -1;
        }

        public QRCodeErrorLevel ErrorLevel { get; set; }
        public QRCodeModel Model { get; set; }
        /// <summary>The symbol's version (1 to 40); -1 picks the smallest that holds the text.</summary>
        public int Version { get; set; }
        public QRCodeMask Mask { get; set; }
        /// <summary>Whether the symbol is one of several joined (structured append), and which.</summary>
        public bool Connection { get; set; }
        public int ConnectionNumber { get; set; }
    }

    /// <summary>PDF417 settings; -1 lets the engine choose.</summary>
    public class PDF417Options
    {
        public PDF417Options()
        {
            ErrorLevel = -1;
            Column = -1;
            Row = -1;
        }

        public int ErrorLevel { get; set; }
        public int Column { get; set; }
        public int Row { get; set; }
        public PDF417Type Type { get; set; }
    }

    /// <summary>MicroPDF417 settings.</summary>
    public class MicroPDF417Options
    {
        public MicroPDF417Options()
        {
            Version = MicroPDF417SymbolVersion.ColumnPriorAuto;
            CompactionMode = MicroPDF417SymbolCompactionMode.Auto;
        }

        public MicroPDF417SymbolVersion Version { get; set; }
        public MicroPDF417SymbolCompactionMode CompactionMode { get; set; }
        public int SegmentIndex { get; set; }
        public int SegmentCount { get; set; }
        public int FileID { get; set; }
    }

    /// <summary>GS1-128 (EAN 128 FNC1) settings.</summary>
    public class Ean128Fnc1Options
    {
        public int Dpi { get; set; }
        public int BarAdjust { get; set; }
        public int ModuleSize { get; set; }
    }

    /// <summary>Data Matrix settings.</summary>
    public class DataMatrixOptions
    {
        public DataMatrixOptions()
        {
            EccMode = DataMatrixEccMode.ECC200;
            Ecc200SymbolSize = DataMatrixEcc200SymbolSize.SquareAuto;
            Ecc200EncodingMode = DataMatrixEcc200EncodingMode.Auto;
            Ecc000_140SymbolSize = DataMatrixEcc000_140SymbolSize.Auto;
        }

        public DataMatrixEccMode EccMode { get; set; }
        public DataMatrixEcc200SymbolSize Ecc200SymbolSize { get; set; }
        public DataMatrixEcc200EncodingMode Ecc200EncodingMode { get; set; }
        public DataMatrixEcc000_140SymbolSize Ecc000_140SymbolSize { get; set; }
        public bool StructuredAppend { get; set; }
        public int StructureNumber { get; set; }
        public byte FileIdentifier { get; set; }
    }
}
