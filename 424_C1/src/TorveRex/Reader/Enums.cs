/*
 * Enumerations for pen line caps, pen line joins and render mode, each member given an explicit
 * integer value.
 */
namespace C1.TorveRex.Reader
{
    internal enum PenLineCap
    {
        Flat = 0,
        Round = 1,
        Miter = 2,
        Bevel = 3,
        ProjectingSquare = 4
    }

    internal enum PenLineJoin
    {
        Miter = 0,
        Bevel = 1,
        Round = 2
    }

    internal enum RenderMode
    {
        Default = 0,
        Extended = 1
    }
}
