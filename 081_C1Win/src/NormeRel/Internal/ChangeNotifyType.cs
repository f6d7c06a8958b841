/*
 * Enumerates four change kinds: a generic one, and those for cut, paste and drop.
 */
using System.Windows.Forms;
using C1.Win.NormeRel;
using C1.Win.NormeRel.Internal;

namespace C1.Win.NormeRel.Internal
{
    #region ChangeNotifyTypes
    internal enum ChangeNotifyType
    {
        Generic,
        Cut,
        Paste,
        Drop
    }
    #endregion
}
