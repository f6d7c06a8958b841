/*
 * Holds a fixed set of fifteen named strings and copies them across the design-time data pipe as
 * an IDataPipeObject. Each property is written and read under a key equal to its own name, in the
 * same order in both methods. No value is checked, so any property may be null.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;

namespace C1.Win.Design.Protocol.Endpoints.Ribbon
{
    /// <summary>
    /// The properties have public setters, so the sending side fills them before serializing and
    /// the receiving side gets them back through ReadProperties.
    /// </summary>
    public class IconSetEditorFormViewModel : IDataPipeObject
    {
        public string OK { get; set; }
        public string Cancel { get; set; }
        public string ChangeImage { get; set; }
        public string SelectImage { get; set; }
        public string IconSetContainsThisSize { get; set; }
        public string Bitmap { get; set; }
        public string Path { get; set; }
        public string Font { get; set; }
        public string PresetSize { get; set; }
        public string IconsPreset { get; set; }
        public string NewIcon { get; set; }
        public string None { get; set; }
        public string Size16 { get; set; }
        public string Size20 { get; set; }
        public string Size32 { get; set; }

        /// <summary>
        /// Each key must match the one used in WriteProperties. A property added to only one of the
        /// two methods never arrives on the other side.
        /// </summary>
        public void ReadProperties(IDataPipeReader reader)
        {
            OK = reader.ReadString("OK");
            Cancel = reader.ReadString("Cancel");
            ChangeImage = reader.ReadString("ChangeImage");
            SelectImage = reader.ReadString("SelectImage");
            IconSetContainsThisSize = reader.ReadString("IconSetContainsThisSize");
            Bitmap = reader.ReadString("Bitmap");
            Path = reader.ReadString("Path");
            Font = reader.ReadString("Font");
            PresetSize = reader.ReadString("PresetSize");
            IconsPreset = reader.ReadString("IconsPreset");
            NewIcon = reader.ReadString("NewIcon");
            None = reader.ReadString("None");
            Size16 = reader.ReadString("Size16");
            Size20 = reader.ReadString("Size20");
            Size32 = reader.ReadString("Size32");
        }

        /// <summary>
        /// Writes the values in the same order ReadProperties reads them, which keeps the two lists
        /// easy to compare when a property is added.
        /// </summary>
        public void WriteProperties(IDataPipeWriter writer)
        {
            writer.Write("OK", OK);
            writer.Write("Cancel", Cancel);
            writer.Write("ChangeImage", ChangeImage);
            writer.Write("SelectImage", SelectImage);
            writer.Write("IconSetContainsThisSize", IconSetContainsThisSize);
            writer.Write("Bitmap", Bitmap);
            writer.Write("Path", Path);
            writer.Write("Font", Font);
            writer.Write("PresetSize", PresetSize);
            writer.Write("IconsPreset", IconsPreset);
            writer.Write("NewIcon", NewIcon);
            writer.Write("None", None);
            writer.Write("Size16", Size16);
            writer.Write("Size20", Size20);
            writer.Write("Size32", Size32);
        }
    }
}
