using System.IO;
namespace C1.Web.UI.Interfaces
{
    /// <summary>
    /// Defines an object that can serialize or deserialize itself from web control layout file.
    /// </summary>
    public interface IC1Serializable
    {
        /// <summary>
        /// Saves the layout configuration to a file.
        /// </summary>
        /// <param name="filename">Filename for saving.</param>
        /// <remarks>In this method all layout information will be saved. The following methods are valid for using C1Layer saved layout configuration:
        /// <list type="bullet">
        /// <item>void LoadLayout(string filename);</item>
        /// <item>void LoadLayout(Stream stream);</item>
        /// <item>void LoadLayout(string filename, LayoutType layoutTypes);</item>
        /// <item>void LoadLayout(Stream stream, LayoutType layoutTypes);</item>
        /// </list>
        /// </remarks>
        void SaveLayout(string filename);

        /// <summary>
        /// Saves the layout configuration to a stream.
        /// </summary>
        /// <param name="stream">Stream representing layout for saving.</param>
        void SaveLayout(Stream stream);

        /// <summary>
        /// Loads the layout configuration to a file.
        /// </summary>
        /// <param name="filename">Filename for loading.</param>
        void LoadLayout(string filename);

        /// <summary>
        /// Loads the layout configuration to a stream.
        /// </summary>
        /// <param name="stream">Stream representing layout for loading.</param>
        void LoadLayout(Stream stream);

        /// <summary>
        /// Loads the layout configuration to a file.
        /// </summary>
        /// <param name="filename">Filename for loading.</param>
        /// <param name="layoutTypes">LayoutType flag that specifies part(s) of layout should be loaded.</param>
        void LoadLayout(string filename, LayoutType layoutTypes);

        /// <summary>
        /// Loads the layout configuration to a stream.
        /// </summary>
        /// <param name="stream">Stream representing layout for loading.</param>
        /// <param name="layoutTypes">LayoutType flag that specifies part(s) of layout should be loaded.</param>
        void LoadLayout(Stream stream, LayoutType layoutTypes);
    }
}
