/// <summary>
/// Names three paint layers: above, middle and below.
/// </summary>
internal enum PaintingLayer
{
    Above,

    Middle,

    Below
}
