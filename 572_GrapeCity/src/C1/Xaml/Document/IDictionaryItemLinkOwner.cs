using System.ComponentModel;

namespace C1.Xaml.Document
{
    /// <summary>
    /// Contains information about a dictonary items link owner.
    /// </summary>
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public interface IDictionaryItemLinkOwner
    {
        /// <summary>
        /// Returns <see cref="Dictionary"/> of the owner.
        /// </summary>
        Dictionary Dictionary { get; }
    }
}
