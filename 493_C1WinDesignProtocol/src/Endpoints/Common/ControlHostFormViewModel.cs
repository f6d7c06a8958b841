namespace C1.Win.Design.Protocol.Endpoints.Common
{
    using Microsoft.DotNet.DesignTools.Protocol.DataPipe;

    /// <summary>
    /// Represent control host designer form model.
    /// </summary>
    public class ControlHostFormViewModel : IDataPipeObject
    {
        /// <summary>
        /// Gets or sets Class name.
        /// </summary>
        public string ClassName { get; set; }

        /// <summary>
        /// Gets or sets OK button text.
        /// </summary>
        public string OK { get; set; }

        /// <summary>
        /// Gets or sets Cancel button text.
        /// </summary>
        public string Cancel { get; set; }

        /// <summary>
        /// Gets or sets message text indicating whether input User control was successfully added.
        /// </summary>
        public string AddingInputControlHost { get; set; }

        /// <summary>
        /// Gets or sets message text indicating that class name is empty  or loading from empty file name.
        /// </summary>
        public string ClassNameIsEmpty { get; set; }

        /// <summary>
        /// Gets or sets message text indicating that class name must include namespace.
        /// </summary>
        public string ClassNameMustIncludeNamespace { get; set; }

        /// <summary>
        /// Gets or sets message text indicating that type resolution service is not available.
        /// </summary>
        public string TypeResolutionServiceNotAvailable { get; set; }

        /// <summary>
        /// Gets or sets message text indicating that type is not derived from ControlHost class.
        /// </summary>
        public string NotDerivedFromControlHost { get; set; }

        /// <summary>
        /// Gets or sets message text indicating that type was not found using the specified class name and configuration document.
        /// </summary>
        public string TypeNotFound { get; set; }

        /// <summary>
        /// Gets or sets message text indicating that type does not have a public constructor.
        /// </summary>
        public string NoPublicConstructor { get; set; }


        /// <summary>
        /// Gets or sets project code file text.
        /// </summary>
        public string[] Items { get; set; }

        /// <inheritdoc/>
        public void ReadProperties(IDataPipeReader reader)
        {
            // Each text is optional because WriteProperties skips null or empty values; the
            // default is read back when a key is absent.
            ClassName = reader.ReadStringOrDefault(nameof(ClassName));
            OK = reader.ReadStringOrDefault(nameof(OK));
            Cancel = reader.ReadStringOrDefault(nameof(Cancel));
            AddingInputControlHost = reader.ReadStringOrDefault(nameof(AddingInputControlHost));
            ClassNameIsEmpty = reader.ReadStringOrDefault(nameof(ClassNameIsEmpty));
            ClassNameMustIncludeNamespace = reader.ReadStringOrDefault(nameof(ClassNameMustIncludeNamespace));
            TypeResolutionServiceNotAvailable = reader.ReadStringOrDefault(nameof(TypeResolutionServiceNotAvailable));
            NotDerivedFromControlHost = reader.ReadStringOrDefault(nameof(NotDerivedFromControlHost));
            TypeNotFound = reader.ReadStringOrDefault(nameof(TypeNotFound));
            NoPublicConstructor = reader.ReadStringOrDefault(nameof(NoPublicConstructor));
            // Unlike the texts, Items is read with no default, and WriteProperties always writes
            // it.
            Items = reader.ReadArray(nameof(Items), x => x.ReadString());

        }

        /// <inheritdoc/>
        public void WriteProperties(IDataPipeWriter writer)
        {
            // Null and empty texts are left out of the stream, so after a round trip an empty
            // string comes back as the reader's default rather than as an empty string.
            if (!string.IsNullOrEmpty(ClassName))
            {
                writer.Write(nameof(ClassName), ClassName);
            }

            if (!string.IsNullOrEmpty(OK))
            {
                writer.Write(nameof(OK), OK);
            }

            if (!string.IsNullOrEmpty(Cancel))
            {
                writer.Write(nameof(Cancel), Cancel);
            }

            if (!string.IsNullOrEmpty(AddingInputControlHost))
            {
                writer.Write(nameof(AddingInputControlHost), AddingInputControlHost);
            }

            if (!string.IsNullOrEmpty(ClassNameIsEmpty))
            {
                writer.Write(nameof(ClassNameIsEmpty), ClassNameIsEmpty);
            }

            if (!string.IsNullOrEmpty(ClassNameMustIncludeNamespace))
            {
                writer.Write(nameof(ClassNameMustIncludeNamespace), ClassNameMustIncludeNamespace);
            }

            if (!string.IsNullOrEmpty(TypeResolutionServiceNotAvailable))
            {
                writer.Write(nameof(TypeResolutionServiceNotAvailable), TypeResolutionServiceNotAvailable);
            }

            if (!string.IsNullOrEmpty(NotDerivedFromControlHost))
            {
                writer.Write(nameof(NotDerivedFromControlHost), NotDerivedFromControlHost);
            }

            if (!string.IsNullOrEmpty(TypeNotFound))
            {
                writer.Write(nameof(TypeNotFound), TypeNotFound);
            }

            if (!string.IsNullOrEmpty(NoPublicConstructor))
            {
                writer.Write(nameof(NoPublicConstructor), NoPublicConstructor);
            }
             
            // Written even when null or empty, which keeps this key present for the unconditional
            // read above.
            writer.WriteArray(nameof(Items), Items, (w, s) => w.Write(s));
        }
    }
}
