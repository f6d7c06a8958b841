/*
 * Lists the actions an IApplyStyleBehaviour chooses per XmlNode through StyleApplying's ref
 * parameter and later receives in StyleApplied.
 */
using System.Windows.Forms;
using C1.Win.NormeRel;
using C1.Win.NormeRel.Internal;

namespace C1.Win.NormeRel.Internal
{
    #region Apply Style Logic
    internal enum ApplyStyleAction
    {
        Apply,
        Cancel,
        Continue,
        CreateAttribute,
        CreateElementInside,
        CreateElementOutside,
        RemoveElement,
        RemoveAttribute
    }
    #endregion
}
