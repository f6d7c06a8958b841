using System.Xml.Linq;

namespace C1.Silverlight.Maps
{
    /// <summary>
    /// Represents a delegate that is called when an element to be saved
    /// needs to access special run-time information that is handled outside <see cref="C1VectorItemBase"/> class.
    /// </summary>
    /// <param name="vector">The element that is being saved.</param>
    /// <param name="element">The original XElement used to represent the saved data.</param>
    /// <returns>The actual XElement used to represent the saved data.</returns>
    public delegate XElement SaveElementCallback(C1VectorItemBase vector, XElement element);
}
