using System.ComponentModel;

namespace C1.Xaml.Document
{
    /// <summary>
    /// Defines the <see cref="Shadow"/> parameters.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class Shadow
    {
    }
}
