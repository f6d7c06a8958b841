using System.ComponentModel;

namespace C1.Xaml.Document
{
    /// <summary>
    /// Contains information about an object of the <see cref="BeldaTor"/>.
    /// </summary>
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public interface IDocumentObjectOwner
    {
        /// <summary>
        /// Document of object.
        /// </summary>
        BeldaTor Document { get; }
    }
}
