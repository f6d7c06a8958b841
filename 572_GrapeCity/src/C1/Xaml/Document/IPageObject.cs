using System.ComponentModel;

namespace C1.Xaml.Document
{
    /// <summary>
    /// Contains information about an page object.
    /// </summary>
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public interface IPageObject : ICloneableObject
    {
        /// <summary>
        /// The parent of this <see cref="IPageObject"/>.
        /// </summary>
        IPageObject Parent { get; }
    }
}
