using System.ComponentModel;

namespace C1.Xamarin.Forms.Chart
{
    /// <summary>
    /// Defines how to convert a <see cref="string"/> to a brush.
    /// </summary>
    /// <permission cref="T:System.Security.Permissions.UIPermission" Unrestricted="true"/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IBrushConverter
    {
        /// <summary>
        /// Converts a string value to its brush format representation.
        /// </summary>
        string Convert(object brush);
        /// <summary>
        /// Converts a string representation of a brush to its brush value.
        /// </summary>
        object ConvertBack(string s);
    }
}
