/*
 * Ordered list of figures, adding nothing to List<C1PathFigure> beyond a constructor.
 */
namespace C1.TorveRex.Reader.Font.Shape
{
    using System.Collections.Generic;

    internal sealed class C1PathFigureCollection : List<C1PathFigure>
    {
        public C1PathFigureCollection()
            : base()
        {
        }
    }
}
