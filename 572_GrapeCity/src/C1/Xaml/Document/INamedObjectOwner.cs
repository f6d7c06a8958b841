using System.ComponentModel;

namespace C1.Xaml.Document
{
    /// <summary>
    /// This interface provide additional methods of an owner object containing named object.
    /// </summary>
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public interface INamedObjectOwner
    {
        /// <summary>
        /// Checks that the object name can be changed.
        /// </summary>
        /// <param name="obj">The object to change.</param>
        /// <param name="oldName">The old name of an object.</param>
        /// <param name="newName">The new name of an object.</param>
        void CheckName(INamedObject obj, string oldName, string newName);
    }
}
