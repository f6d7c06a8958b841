using System.ComponentModel;

namespace C1.Xaml.Document
{
    /// <summary>
    /// This interface provide additional methods of an owner's object.
    /// </summary>
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public interface IOwnedObject
    {
        /// <summary>
        /// Gets or sets the owner of an object.
        /// </summary>
        object Owner { get; set; }
    }
}
