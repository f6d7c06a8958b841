// Members 371's chart model calls on the report library and that the library lacks, written from those callers
// (src/Chart, ChartField.cs) as C# 14 extension members, since the classes stand in other files of the assembly:
// C1Colors.White, ColorToString and TryColorFromString (Chart3DContourStyles' colour list as text), the legacy
// reader's ReadFloat (ChartField's import of a line's miter limit), FontHolder.Clone (Chart3DView's axis fonts),
// PictureHolder.FromObject with no base path (an empty picture to read into) and the writer's three-argument
// WriteObject (an owned object written without its type).
using System.Drawing;
using System.Globalization;
using C1.Win.BeldaTor.Serialization;

namespace C1.Win.FlexReport
{
    internal static class ChartLibraryMembers
    {
        extension(C1Colors)
        {
            /// <summary>Opaque white.</summary>
            public static Color White
            {
                get { return Color.FromArgb(255, 255, 255, 255); }
            }

            /// <summary>A colour as "#AARRGGBB" (read back by TryColorFromString).</summary>
            public static string ColorToString(Color c)
            {
                return string.Format(CultureInfo.InvariantCulture, "#{0:X2}{1:X2}{2:X2}{3:X2}", c.A, c.R, c.G, c.B);
            }

            /// <summary>Reads "#AARRGGBB", "#RRGGBB" (opaque) or a colour's name; false for anything else.</summary>
            public static bool TryColorFromString(string s, out Color color)
            {
                color = default(Color);
                if (string.IsNullOrEmpty(s))
                    return false;
                s = s.Trim();
                if (s.StartsWith("#"))
                {
                    uint v;
                    string hex = s.Substring(1);
                    if ((hex.Length != 8 && hex.Length != 6) || !uint.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out v))
                        return false;
                    if (hex.Length == 6)
                        v |= 0xFF000000;
                    color = Color.FromArgb((int)(v >> 24), (int)((v >> 16) & 0xFF), (int)((v >> 8) & 0xFF), (int)(v & 0xFF));
                    return true;
                }
                return C1Colors.TryGetColorByName(s, out color);
            }
        }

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
