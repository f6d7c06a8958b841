/*
 * Bundles a Graphics and a Bitmap into one value that only the constructor sets.
 */
using System.Drawing;

/// <summary>
/// Copies of this struct share the same Graphics and Bitmap objects.
/// </summary>
struct RenderTarget
{
    Graphics graphics;
    Bitmap bitmap;

    public RenderTarget(Graphics graphics, Bitmap bitmap)
    {
        this.graphics = graphics;
        this.bitmap = bitmap;
    }

    public Graphics Graphics
    {
        get { return graphics; }
    }

    public Bitmap Bitmap
    {
        get { return bitmap; }
    }
}
