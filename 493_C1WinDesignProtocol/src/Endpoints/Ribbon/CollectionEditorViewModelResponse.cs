/*
 * Carries five display strings for a collection editor: four menu item texts and a caption. The
 * full constructor rejects any null argument, the reader constructor fills the strings through
 * ReadProperties, and WriteProperties sends them under the same keys ReadProperties looks up.
 * Adding a string means touching the constructor, a property, and both read and write overrides
 * together.
 */
namespace C1.Win.Design.Protocol.Endpoints.Ribbon
{
    using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
    using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
    using System;

    public class CollectionEditorViewModelResponse : Response
    {
        /// <summary>
        /// Leaves all five strings null until something assigns them.
        /// </summary>
        public CollectionEditorViewModelResponse()
        {
        }

        /// <summary>
        /// Each argument must be non-null or ArgumentNullException names the first null one in this
        /// order; empty strings pass the check.
        /// </summary>
        public CollectionEditorViewModelResponse(string categorizedMenuItemText, string alphabeticMenuItemText, string resetValueMenuItemText, string descriptionMenuItemText, string caption)
        {
            CategorizedMenuItemText = categorizedMenuItemText ?? throw new ArgumentNullException(nameof(categorizedMenuItemText));
            AlphabeticMenuItemText = alphabeticMenuItemText ?? throw new ArgumentNullException(nameof(alphabeticMenuItemText));
            ResetValueMenuItemText = resetValueMenuItemText ?? throw new ArgumentNullException(nameof(resetValueMenuItemText));
            DescriptionMenuItemText = descriptionMenuItemText ?? throw new ArgumentNullException(nameof(descriptionMenuItemText));
            Caption = caption ?? throw new ArgumentNullException(nameof(caption));
        }

        public CollectionEditorViewModelResponse(IDataPipeReader reader) : base(reader)
        {
        }

        public string CategorizedMenuItemText { get; private set; }

        public string AlphabeticMenuItemText { get; private set; }

        public string ResetValueMenuItemText { get; private set; }

        public string DescriptionMenuItemText { get; private set; }

        public string Caption { get; private set; }

        /// <summary>
        /// Keys here pair one-to-one with those in WriteProperties; renaming a key on only one side
        /// breaks the round trip.
        /// </summary>
        protected override void ReadProperties(IDataPipeReader reader)
        {
            CategorizedMenuItemText = reader.ReadString("CategorizedMenuItemText");
            AlphabeticMenuItemText = reader.ReadString("AlphabeticMenuItemText");
            ResetValueMenuItemText = reader.ReadString("ResetValueMenuItemText");
            DescriptionMenuItemText = reader.ReadString("DescriptionMenuItemText");
            Caption = reader.ReadString("Caption");
        }

        /// <summary>
        /// Every key is written on each send, unlike the optional fields elsewhere that are omitted
        /// at their default.
        /// </summary>
        protected override void WriteProperties(IDataPipeWriter writer)
        {
            writer.Write("CategorizedMenuItemText", CategorizedMenuItemText);
            writer.Write("AlphabeticMenuItemText", AlphabeticMenuItemText);
            writer.Write("ResetValueMenuItemText", ResetValueMenuItemText);
            writer.Write("DescriptionMenuItemText", DescriptionMenuItemText);
            writer.Write("Caption", Caption);
        }
    }
}
