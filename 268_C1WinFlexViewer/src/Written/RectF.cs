// Written from its callers (no part holds it; stubs/C1UtilDX has a net10.0 one for UWP's DirectX stand-in):
// C1.Util.DX.RectF, the toolkit's rectangle in float pixels, as the element toolkit (DxStackPanel, DxToolkit.cs, the grid, scroll viewer and flow panel) uses it.
namespace C1.Util.DX
{
    internal struct RectF
    {
        public float Left;
        public float Top;
        public float Right;
        public float Bottom;

        // a rectangle of the given size at the origin (the layout places it after)
        public RectF(float width, float height)
        {
            Left = 0f;
            Top = 0f;
            Right = width;
            Bottom = height;
        }

        public RectF(float x, float y, float width, float height)
        {
            Left = x;
            Top = y;
            Right = x + width;
            Bottom = y + height;
        }

        public static readonly RectF Empty = new RectF();

        // moving the left or top edge keeps the size
        public float X { get { return Left; } set { Right += value - Left; Left = value; } }

        public float Y { get { return Top; } set { Bottom += value - Top; Top = value; } }

        public float Width { get { return Right - Left; } }

        public float Height { get { return Bottom - Top; } }

        public bool Contains(float x, float y)
        {
            return x >= Left && x < Right && y >= Top && y < Bottom;
        }

        // an area is left (the right edge past the left and the bottom past the top)
        public bool HasSpace { get { return Right > Left && Bottom > Top; } }

        public void Offset(float dx, float dy)
        {
            Left += dx;
            Right += dx;
            Top += dy;
            Bottom += dy;
        }

        // clips to the other rectangle; no overlap leaves no space
        public void IntersectFast(ref RectF other)
        {
            if (other.Left > Left) Left = other.Left;
            if (other.Top > Top) Top = other.Top;
            if (other.Right < Right) Right = other.Right;
            if (other.Bottom < Bottom) Bottom = other.Bottom;
        }
    }
}
