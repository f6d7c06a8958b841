// Written from its callers (C1InsertImageTool implements it; C1InsertImageAction binds the image dialog to it). No
// part holds it.
namespace C1.WPF.RichTextBox.Ribbon
{
    /// <summary>
    /// A tool that inserts images: whether its dialog offers a URL and a file.
    /// </summary>
    internal interface IImageTool
    {
        /// <summary>Gets whether the user may insert an image from a URL.</summary>
        bool CanUserInsertUrl { get; }

        /// <summary>Gets whether the user may insert an image from a file.</summary>
        bool CanUserInsertFile { get; }
    }
}
