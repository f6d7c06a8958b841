#region Using directives
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Drawing.Design;
#endregion

namespace C1.Framework
{
    /// <summary>
    /// Determines which edges of element to auto size.
    /// </summary>
    internal enum AutoSizeElement
    {
        /// <summary>
        /// No specified edges.
        /// </summary>
        None = 0,

        /// <summary>
        /// Width edge.
        /// </summary>
        Width = 1,

        /// <summary>
        /// Height edge.
        /// </summary>
        Height = 2,

        /// <summary>
        /// Both edges.
        /// </summary>
        Both = 3,
    }

    /// <summary>
    /// Number of rows and columns a grid cell covers; 1 means no spanning.
    /// </summary>
    struct CellSpanInfo
    {
        internal int RowSpan;
        internal int ColSpan;
    }

    /// <summary>
    /// An element that hosts a Windows Forms control and repositions it when its bounds change.
    /// </summary>
    interface IControlHostElement
    {
        Control Control { get; }
        void UpdateControlBounds();
    }
}
