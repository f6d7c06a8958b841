/*
 * Bundles a collection editor's display texts and its duplicate-button image into one object that
 * the data pipe can carry as a nested value. The eight strings and one object travel together
 * under their property names. They are read and written in one fixed sequence, which differs from
 * the order of declaration.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;

namespace C1.Win.Design.Protocol.Endpoints.Tile
{
    public class BaseCollectionEditorViewModel : IDataPipeObject
    {
        public string ResetValueMenuItemText { get; set; }
        public string CategorizedMenuItemText { get; set; }
        public string AlphabeticMenuItemText { get; set; }
        public string DescriptionMenuItemText { get; set; }
        public string MoveItemUp { get; set; }
        public string MoveItemDown { get; set; }
        public string DuplicateItem { get; set; }
        /// <summary>
        /// Typed as object rather than string, so it goes through ReadObject and WriteObject
        /// instead of the string overloads.
        /// </summary>
        public object DuplicateButtonImage { get; set; }
        public string CollectionEditor { get; set; }

        /// <summary>
        /// Reads in exactly the sequence WriteProperties uses, from CollectionEditor first to
        /// DuplicateButtonImage last. A property added to the class must be added to both methods,
        /// or it will not cross the pipe.
        /// </summary>
        public void ReadProperties(IDataPipeReader reader)
        {
            CollectionEditor = reader.ReadString(nameof(CollectionEditor));
            DescriptionMenuItemText = reader.ReadString(nameof(DescriptionMenuItemText));
            AlphabeticMenuItemText = reader.ReadString(nameof(AlphabeticMenuItemText));
            CategorizedMenuItemText = reader.ReadString(nameof(CategorizedMenuItemText));
            ResetValueMenuItemText = reader.ReadString(nameof(ResetValueMenuItemText));
            MoveItemUp = reader.ReadString(nameof(MoveItemUp));
            MoveItemDown = reader.ReadString(nameof(MoveItemDown));
            DuplicateItem = reader.ReadString(nameof(DuplicateItem));
            DuplicateButtonImage = reader.ReadObject(nameof(DuplicateButtonImage));
        }

        /// <summary>
        /// Writes the strings with the plain Write overload and the image with WriteObject,
        /// matching the read calls one for one.
        /// </summary>
        public void WriteProperties(IDataPipeWriter writer)
        {
            writer.Write(nameof(CollectionEditor), CollectionEditor);
            writer.Write(nameof(DescriptionMenuItemText), DescriptionMenuItemText);
            writer.Write(nameof(AlphabeticMenuItemText), AlphabeticMenuItemText);
            writer.Write(nameof(CategorizedMenuItemText), CategorizedMenuItemText);
            writer.Write(nameof(ResetValueMenuItemText), ResetValueMenuItemText);
            writer.Write(nameof(MoveItemUp), MoveItemUp);
            writer.Write(nameof(MoveItemDown), MoveItemDown);
            writer.Write(nameof(DuplicateItem), DuplicateItem);
            writer.WriteObject(nameof(DuplicateButtonImage), DuplicateButtonImage);
        }
    }
}
