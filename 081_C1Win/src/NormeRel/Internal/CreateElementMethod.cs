/*
 * Places for a new element: inside or beside, on either side, replacing content, or undefined.
 */
using C1.Win.NormeRel;
using C1.Win.NormeRel.Internal;
using System.Windows.Forms;

namespace C1.Win.NormeRel.Internal
{
    internal enum CreateElementMethod
    {
        LeftInside,
        RightInside,
        LeftNeighbour,
        RightNeighbour,
        ReplaceContent,
        Undefined
    }
}
