using System.ComponentModel;

namespace C1.Xaml.Document
{
    /// <summary>
    /// Contains information about a named object.
    /// </summary>
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public interface INamedObject
    {
		/// <summary>
		/// Gets or sets the name of this <see cref="BeldaTor"/> or <see cref="RenderArea"/>.
		/// </summary>
		string Name { get; set; }
    }
}
