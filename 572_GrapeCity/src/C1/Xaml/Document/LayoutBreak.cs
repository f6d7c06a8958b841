using System.ComponentModel;

namespace C1.Xaml.Document
{
    /// <summary>
    /// Defines alignment of object to a new page, column or output area.
    /// </summary>
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public enum LayoutBreak
    {
        /// <summary>
        /// Ordinary object position.
        /// </summary>
        None,
        /// <summary>
        /// Align to a new line.
        /// </summary>
        Before,
        /// <summary>
        /// Next line align to a new line.
        /// </summary>
        After,
        /// <summary>
        /// Align to a new line and next line align to a new line.
        /// </summary>
        BeforeAndAfter,
        /// <summary>
        /// Align to a new output area.
        /// </summary>
        PageBefore = 257,
        /// <summary>
        /// Align to a next output area.
        /// </summary>
        PageAfter = 258,
        /// <summary>
        /// Align to a new output area and next line align to a new line.
        /// </summary>
        PageBeforeAndAfter = 259
    }
}
