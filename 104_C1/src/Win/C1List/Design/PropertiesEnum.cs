using System.Drawing.Design;
using System.Windows.Forms;

namespace C1.Win.C1List.Design
{
    /// <summary>
    /// Identifies the properties of the C1List control.
    /// </summary>
    internal enum PropertiesEnum
    {
        /// <summary>
        /// The Grid of the C1List.
        /// </summary>
        Grid        = 0xf,
        /// <summary>
        /// The DataColumns of the C1List.
        /// </summary>
        DataColumns = 0xe,
        /// <summary>
        /// The DisplayColumns of the C1List.
        /// </summary>
        DisplayColumns = 0x12,
        /// <summary>
        /// The Splits of the C1List.
        /// </summary>
        Splits      = 0x10,
        /// <summary>
        /// The Styles of the C1List.
        /// </summary>
        Styles      = 0x11,

    }
}
