// In no part: members of the XLS exporter (519's XlsExporter, made partial) that its file calls and lacks, written
// from their callers: a style's border lines in a context (the four sides; the engine's styles have no diagonal
// borders, so those stay null), the choice between filling only a cell's empty sides and overwriting them (a line
// drawn in a see-through colour fills only the sides no other line holds), and which fragments are drawn as
// pictures rather than placed in cells (an image fitted to its bounds: stretched out of its proportions or tiled,
// which a cell's picture, placed at its own size or scaled keeping its proportions, cannot show).
using C1.FenleVel.Scripting;

namespace C1.FenleVel.Export
{
    public partial class XlsExporter
    {
        /// <summary>The border lines <paramref name="style"/> gives in <paramref name="sc"/>; the diagonals are
        /// null (the style has none).</summary>
        private static void GetCachedCellBorder(Style style, IScriptContext sc, out LineDef leftL, out LineDef topL,
            out LineDef rightL, out LineDef botL, out LineDef diagD, out LineDef diagU)
        {
            leftL = topL = rightL = botL = diagD = diagU = null;
            if (style == null || sc == null)
                return;
            leftL = style.GetBorderLeft(sc);
            topL = style.GetBorderTop(sc);
            rightL = style.GetBorderRight(sc);
            botL = style.GetBorderBottom(sc);
        }

        /// <summary>Whether any of the given lines has a colour that is not fully opaque: such lines fill only the
        /// sides that are still empty, not overwrite them.</summary>
        private static bool AlphaColor(params LineDef[] lines)
        {
            foreach (LineDef line in lines)
            {
                if (line != null && line.Color.A < 255)
                    return true;
            }
            return false;
        }

        /// <summary>Whether <paramref name="fr"/> shows an image fitted to its bounds (stretched out of its
        /// proportions or tiled): such a fragment is drawn as a picture.</summary>
        private static bool IsFittingObject(RenderFragment fr)
        {
            RenderImage image = fr == null ? null : fr.RenderObject as RenderImage;
            if (image == null || image.Image == null)
                return false;
            IImageAlign align = image.Style.ImageAlign;
            return ((align.StretchHorz || align.StretchVert) && !align.KeepAspectRatio) || align.TileHorz || align.TileVert;
        }
    }
}
