// In no part: the report engine's bar code size mode (519's BarcodeOptions); the engine C1.BarCode's enums are 382's.
namespace C1.FenleVel
{
    /// <summary>How a barcode meets its box: at its natural size, or scaled into it.</summary>
    public enum BarcodeSizeMode
    {
        Normal = 0,
        Scale = 1,
    }
}

