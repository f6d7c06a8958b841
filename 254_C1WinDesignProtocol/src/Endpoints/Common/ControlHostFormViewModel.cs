/*
 * Carries a class name, nine further strings and a string array across the design-time data pipe,
 * implementing IDataPipeObject so the pipe can rebuild the object in the other process.
 * WriteProperties and ReadProperties form a matched pair keyed by nameof of each property, so
 * renaming a property changes its key on the wire and both sides must agree. Strings are written
 * only when non-empty and read back as null when absent, so an empty string and null arrive the
 * same way.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;

namespace C1.Win.Design.Protocol.Endpoints.Common
{
    public class ControlHostFormViewModel : IDataPipeObject
    {
        public string ClassName { get; set; }
        public string OK { get; set; }
        public string Cancel { get; set; }
        public string AddingInputControlHost { get; set; }
        public string ClassNameIsEmpty { get; set; }
        public string ClassNameMustIncludeNamespace { get; set; }
        public string TypeResolutionServiceNotAvailable { get; set; }
        public string NotDerivedFromControlHost { get; set; }
        public string TypeNotFound { get; set; }
        public string NoPublicConstructor { get; set; }
        public string[] Items { get; set; }

        /// <summary>
        /// Reads each string with a null default, so a key the writer skipped leaves the property
        /// null instead of failing; the reads follow the same keys WriteProperties uses.
        /// </summary>
        public void ReadProperties(IDataPipeReader reader)
        {
            ClassName = reader.ReadStringOrDefault(nameof(ClassName), null);
            OK = reader.ReadStringOrDefault(nameof(OK), null);
            Cancel = reader.ReadStringOrDefault(nameof(Cancel), null);
            AddingInputControlHost = reader.ReadStringOrDefault(nameof(AddingInputControlHost), null);
            ClassNameIsEmpty = reader.ReadStringOrDefault(nameof(ClassNameIsEmpty), null);
            ClassNameMustIncludeNamespace = reader.ReadStringOrDefault(nameof(ClassNameMustIncludeNamespace), null);
            TypeResolutionServiceNotAvailable = reader.ReadStringOrDefault(nameof(TypeResolutionServiceNotAvailable), null);
            NotDerivedFromControlHost = reader.ReadStringOrDefault(nameof(NotDerivedFromControlHost), null);
            TypeNotFound = reader.ReadStringOrDefault(nameof(TypeNotFound), null);
            NoPublicConstructor = reader.ReadStringOrDefault(nameof(NoPublicConstructor), null);
            // Unlike the strings, Items is read without a default, so it relies on WriteProperties
            // always emitting the Items key; each element is read back as a plain string.
            Items = reader.ReadArray<string>(nameof(Items), x => x.ReadString());
        }

        public void WriteProperties(IDataPipeWriter writer)
        {
            // Null and empty strings are both skipped, so for example ClassName = "" is not
            // written at all and comes back as null after ReadProperties on the other side.
            if (!string.IsNullOrEmpty(ClassName)) { writer.Write(nameof(ClassName), ClassName); }
            if (!string.IsNullOrEmpty(OK)) { writer.Write(nameof(OK), OK); }
            if (!string.IsNullOrEmpty(Cancel)) { writer.Write(nameof(Cancel), Cancel); }
            if (!string.IsNullOrEmpty(AddingInputControlHost)) { writer.Write(nameof(AddingInputControlHost), AddingInputControlHost); }
            if (!string.IsNullOrEmpty(ClassNameIsEmpty)) { writer.Write(nameof(ClassNameIsEmpty), ClassNameIsEmpty); }
            if (!string.IsNullOrEmpty(ClassNameMustIncludeNamespace)) { writer.Write(nameof(ClassNameMustIncludeNamespace), ClassNameMustIncludeNamespace); }
            if (!string.IsNullOrEmpty(TypeResolutionServiceNotAvailable)) { writer.Write(nameof(TypeResolutionServiceNotAvailable), TypeResolutionServiceNotAvailable); }
            if (!string.IsNullOrEmpty(NotDerivedFromControlHost)) { writer.Write(nameof(NotDerivedFromControlHost), NotDerivedFromControlHost); }
            if (!string.IsNullOrEmpty(TypeNotFound)) { writer.Write(nameof(TypeNotFound), TypeNotFound); }
            if (!string.IsNullOrEmpty(NoPublicConstructor)) { writer.Write(nameof(NoPublicConstructor), NoPublicConstructor); }
            // Items is written unconditionally, which matches the ReadArray in ReadProperties that
            // has no fallback for a missing key.
            writer.WriteArray<string>(nameof(Items), Items, (w, s) => w.Write(s));
        }
    }
}
