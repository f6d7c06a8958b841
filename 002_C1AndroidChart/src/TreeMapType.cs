/// <summary>
/// Names three treemap layout choices: squarified, horizontal and vertical.
/// </summary>
public enum TreeMapType
{
    Squarified,
    Horizontal,
    Vertical,
}
