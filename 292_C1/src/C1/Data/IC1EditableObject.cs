using System.ComponentModel;

namespace C1.Data
{
    /// <summary>
    /// The IC1EditableObject is an public interface for data-binding in the ASP.NET/ActiveReports environment.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IC1EditableObject
    {
        /// <summary>
        /// This is a single call with no arguments, so the object itself decides what a
        /// modification request means.
        /// </summary>
        void RequestModification();
    }
}
