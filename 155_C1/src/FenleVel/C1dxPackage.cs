// In no part: the C1dx form (018's C1PrintDocument and C1MultiDocument save and load it through 155's XML
// Serializer, SerializeC1dx/DeserializeC1dx of 519's MultiDocumentSerializer), written from those callers and the
// classes' C1OpenXmlSerialization marks: a zip package (403's C1ZipFile) whose document part, named by the root
// class's mark ("/document/document.xml"), holds the object's XML as the C1d form writes it. A stream that is no
// zip fails with the zip library's error, a package without the part with ZipStructureException: the loaders
// report both as the wrong format.
using System;
using System.IO;
using C1.FenleVel.Serialization;
using C1.Zip;

namespace C1.FenleVel
{
    internal static class C1dxPackage
    {
        private const string c_DefaultPart = "document/document.xml";

        /// <summary>The package part of an object of <paramref name="type"/> (zip entry names have no leading slash).</summary>
        internal static string PartName(Type type)
        {
            C1OpenXmlSerializationAttribute mark = (C1OpenXmlSerializationAttribute)Attribute.GetCustomAttribute(type, typeof(C1OpenXmlSerializationAttribute));
            return mark != null ? mark.Name.TrimStart('/') : c_DefaultPart;
        }

        public static void Write(Serializer serializer, Stream stream, object o)
        {
            C1ZipFile zip = new C1ZipFile(stream, true);
            try
            {
                using (MemoryStream xml = new MemoryStream())
                {
                    serializer.Serialize(xml, o);
                    xml.Position = 0;
                    zip.Entries.Add(xml, PartName(o.GetType()));
                }
            }
            finally
            {
                zip.Close();
            }
        }

        public static void Read(Serializer serializer, Stream stream, object o)
        {
            C1ZipFile zip = new C1ZipFile(stream);
            try
            {
                string part = PartName(o.GetType());
                if (!zip.Entries.Contains(part))
                    throw new ZipStructureException(string.Format("The package has no part {0}.", part), null);
                using (MemoryStream xml = new MemoryStream())
                {
                    using (Stream entry = zip.Entries[part].OpenReader())
                        entry.CopyTo(xml);
                    xml.Position = 0;
                    serializer.Deserialize(xml, o);
                }
            }
            finally
            {
                zip.Close();
            }
        }
    }
}
