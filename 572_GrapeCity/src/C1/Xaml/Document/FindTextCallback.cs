using System.ComponentModel;

namespace C1.Xaml.Document
{
    /// <summary>
    /// Represents a method called when a text is found.
    /// </summary>
    /// <param name="fp">The position of the found text.</param>
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public delegate void FindTextCallback(C1FoundPosition fp);
}
