// Written from its callers: the shorter reader and writer calls the report's files make (a collection with its
// items' default handling, an object read without a target), over the overloads the document library's reader
// and writer have. Like C1WriterReaderExt in Serialization/TalleRenSerializer.cs, they extend the library's classes.
using System.Collections;
#if WINFORMS
using C1.Win.BeldaTor.Serialization;
#else
using C1.Xaml.Document.Serialization;
#endif

#if WINFORMS
namespace C1.Win.FlexReport
#else
namespace C1.Xaml.FlexReport
#endif
{
    internal static class C1WriterReaderDefaults
    {
        /// <summary>Reads an object of the type its element names.</summary>
        public static object ReadObject(this C1ReaderBase reader)
        {
            return reader.ReadObject(null);
        }

        /// <summary>Writes a collection whose items are written with their types and are not referenced.</summary>
        public static void WriteCollection(this C1WriterBase writer, string name, ICollection collection)
        {
            writer.WriteCollection(name, collection, false, false, false, true);
        }

        /// <summary>Writes a collection with the given referencing and type writing of the collection itself.</summary>
        public static void WriteCollection(this C1WriterBase writer, string name, ICollection collection, bool canBeReferenced, bool writeType)
        {
            writer.WriteCollection(name, collection, canBeReferenced, writeType, false, true);
        }
    }
}
