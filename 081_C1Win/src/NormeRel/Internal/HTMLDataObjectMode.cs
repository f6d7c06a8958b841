/*
 * Selects one of three data object modes: HTML, Text or Clipboard.
 */
using System.Collections;
using System.Windows.Forms;
using C1.Util;
using Hashtable = System.Collections.Specialized.StringDictionary;

namespace C1.Win.NormeRel.Internal
{
    #region enum HTMLDataObjectMode
    internal enum HTMLDataObjectMode { HTML, Text, Clipboard }
    #endregion
}
