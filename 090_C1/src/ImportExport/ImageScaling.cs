// Written from its caller (374's exporter, which picks how a cell's image fills the cell of the sheet).
namespace C1.Win.BrateTra.Util.Enums
{
    internal enum ImageScaling
    {
        Clip,       // the image keeps its size; the cell clips it
        Scale,
        Stretch,
    }
}
