/*
 * Holds the display strings for a generic collection editor as eleven string properties that
 * travel across the data pipe. Each property is read and written with its own name as the key. The
 * read and write methods list the properties in the same order as each other, but not in
 * declaration order. Help comes last in both, after CustomPlaceholderAddingBlocked, though it is
 * declared before MoveItemUp.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;

namespace C1.Win.Design.Protocol.Endpoints.Input
{
    public class GenericCollectionEditorViewModel : IDataPipeObject
    {
        public string CollectionEditorFormat { get; set; }
        public string Description { get; set; }
        public string Alphabetic { get; set; }
        public string Categorized { get; set; }
        public string Reset { get; set; }
        public string DuplicationDetected { get; set; }
        public string Warning { get; set; }
        public string Help { get; set; }
        public string MoveItemUp { get; set; }
        public string MoveItemDown { get; set; }
        public string CustomPlaceholderAddingBlocked { get; set; }

        /// <summary>
        /// When adding a property, put it at the same position here and in WriteProperties so both
        /// methods keep one order and one set of keys.
        /// </summary>
        public void ReadProperties(IDataPipeReader reader)
        {
            CollectionEditorFormat = reader.ReadString(nameof(CollectionEditorFormat));
            Description = reader.ReadString(nameof(Description));
            Alphabetic = reader.ReadString(nameof(Alphabetic));
            Categorized = reader.ReadString(nameof(Categorized));
            Reset = reader.ReadString(nameof(Reset));
            DuplicationDetected = reader.ReadString(nameof(DuplicationDetected));
            Warning = reader.ReadString(nameof(Warning));
            MoveItemUp = reader.ReadString(nameof(MoveItemUp));
            MoveItemDown = reader.ReadString(nameof(MoveItemDown));
            CustomPlaceholderAddingBlocked = reader.ReadString(nameof(CustomPlaceholderAddingBlocked));
            Help = reader.ReadString(nameof(Help));
        }

        /// <summary>
        /// Writes the eleven keys in the order ReadProperties reads them.
        /// </summary>
        public void WriteProperties(IDataPipeWriter writer)
        {
            writer.Write(nameof(CollectionEditorFormat), CollectionEditorFormat);
            writer.Write(nameof(Description), Description);
            writer.Write(nameof(Alphabetic), Alphabetic);
            writer.Write(nameof(Categorized), Categorized);
            writer.Write(nameof(Reset), Reset);
            writer.Write(nameof(DuplicationDetected), DuplicationDetected);
            writer.Write(nameof(Warning), Warning);
            writer.Write(nameof(MoveItemUp), MoveItemUp);
            writer.Write(nameof(MoveItemDown), MoveItemDown);
            writer.Write(nameof(CustomPlaceholderAddingBlocked), CustomPlaceholderAddingBlocked);
            writer.Write(nameof(Help), Help);
        }
    }
}
