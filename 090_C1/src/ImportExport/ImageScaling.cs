// Written from its caller (the exporter, which picks how a cell's image fills the cell of the sheet).
namespace C1.Win.BrateTra.Util.Enums
{
    internal enum ImageScaling
    {
        None,
        Scale,
        Stretch,
    }
}
