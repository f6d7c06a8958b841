/*
 * Progress parts numbered 1 to 4, each plain member followed by its Vert twin.
 */
namespace App.Util.Win
{
    internal enum ProgressParts
    {
        Bar = 1,
        BarVert,
        Chunk,
        ChunkVert
    }
}
