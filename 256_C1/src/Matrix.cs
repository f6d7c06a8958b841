/// <summary>
/// Mutable holder for an offset, per-axis scale and rotation. Identity is one shared instance, so
/// changing its fields affects every user.
/// </summary>
internal class Matrix {
    public float OffsetX;
    public float OffsetY;
    public float ScaleX;
    public float ScaleY;
    public float Rotation;

    internal Matrix(float offsetX, float offsetY, float scaleX, float scaleY, float rotation) {
        OffsetX = offsetX;
        OffsetY = offsetY;
        ScaleX = scaleX;
        ScaleY = scaleY;
        Rotation = rotation;
    }

    internal static readonly Matrix Identity = new Matrix(0f, 0f, 1f, 0f, 0f);
}
