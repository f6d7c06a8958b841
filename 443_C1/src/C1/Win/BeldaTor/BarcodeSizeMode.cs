// Written for 443_C1 from its caller BarcodeSizeOptions (SizeMode, default Normal); the XAML document library
// (446's DocumentEnums.cs) declares the same enumeration in C1.Xaml.Document.
namespace C1.Win.BeldaTor
{
    /// <summary>How a barcode meets its render object's box: at its natural size, or scaled into it.</summary>
    public enum BarcodeSizeMode
    {
        Normal = 0,
        Scale = 1,
    }
}
