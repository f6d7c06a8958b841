using System.ComponentModel;

namespace C1.Xaml.Document
{
    /// <summary>
    /// Declares dictionary style information for the page object.
    /// </summary>
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public interface IStyleOwner
    {
        /// <summary>
        /// Gets the ambient style of this object, 
        /// that does not include named style of this object.
        /// </summary>
        Style GetAmbientParentStyle();
        /// <summary>
        /// The Named Style of this object.
        /// </summary>
        Style Style { get; }
        /// <summary>
        /// The <see cref="Dictionary"/> of the object.
        /// </summary>
        Dictionary Dictionary { get; }
    }
}
