using System.ComponentModel;

namespace C1.Xaml.Document
{
    /// <summary>
    /// Provides basic interface for working with a cloneable object.
    /// </summary>
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public interface ICloneableObject
    {
        /// <summary>
        /// Creates new object with parameters identical to current one.
        /// </summary>
        /// <returns>New object.</returns>
        object CreateSame();

        /// <summary>
        /// Assigns all the properties from another object.
        /// </summary>
        /// <param name="source"> Object to copy properties from.</param>
        void AssignFrom(object source);
    }
}
