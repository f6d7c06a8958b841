/*
 * Bundles an array of FloatieToolStripItem entries with a glyph rectangle so that both travel as
 * one nested data-pipe object. UpdateFloatieFormNotification sends it this way as its FormData.
 */
using System.Drawing;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;

namespace C1.Win.Design.Protocol.Notifications.Common
{
    public class FloatieFormData : IDataPipeObject
    {
        public FloatieToolStripItem[] Items { get; private set; }
        public Rectangle GlyphBounds { get; private set; }

        /// <summary>
        /// Leaves Items null and GlyphBounds empty until ReadProperties fills them.
        /// </summary>
        public FloatieFormData()
        {

        }

        public FloatieFormData(FloatieToolStripItem[] items, Rectangle glyphBounds)
        {
            Items = items;
            GlyphBounds = glyphBounds;
        }

        public void ReadProperties(IDataPipeReader reader)
        {
            // Items may be null. It is written only when present, and it reads back as null when
            // absent.
            Items = reader.ReadDataPipeObjectArrayOrNull<FloatieToolStripItem>(nameof(Items));
            GlyphBounds = reader.ReadRectangle(nameof(GlyphBounds));
        }

        public void WriteProperties(IDataPipeWriter writer)
        {
            writer.WriteDataPipeObjectArrayIfNotNull(nameof(Items), Items);
            writer.Write(nameof(GlyphBounds), GlyphBounds);
        }
    }
}
