// Members 371's chart model calls on the report library and that the library lacks, written from those callers
// (src/Chart, ChartField.cs) as C# 14 extension members, since the classes stand in other files of the assembly: the legacy
// reader's ReadFloat (ChartField's import of a line's miter limit), FontHolder.Clone (Chart3DView's axis fonts),
// PictureHolder.FromObject with no base path (an empty picture to read into) and the writer's three-argument
// WriteObject (an owned object written without its type).
using System.Drawing;
using C1.Win.BeldaTor.Serialization;

namespace C1.Win.FlexReport
{
    internal static class ChartLibraryMembers
    {
        extension(Legacy.Utils)
        {
            /// <summary>Reads a number as the legacy reader's ReadDouble does, as a float.</summary>
            public static float ReadFloat(XmlNodeWrapperBase node, string name, float def)
            {
                return (float)Legacy.Utils.ReadDouble(node, name, def);
            }
        }

        extension(PictureHolder)
        {
            /// <summary>A picture holder for <paramref name="value"/> with relative paths taken as they are (null: an empty holder).</summary>
            public static PictureHolder FromObject(object value)
            {
                return PictureHolder.FromObject(value, null);
            }
        }

        /// <summary>A holder of the same font, with the same parent (changing the copy leaves the original as it is).</summary>
        public static FontHolder Clone(this FontHolder holder)
        {
            return new FontHolder(holder.Parent, holder._font);
        }

        /// <summary>Writes an owned object (its type not written); <paramref name="canBeReferenced"/> as the four-argument form.</summary>
        public static void WriteObject(this C1WriterBase writer, string name, object v, bool canBeReferenced)
        {
            writer.WriteObject(name, v, canBeReferenced, false);
        }
    }
}
