/// <summary>
/// Typed list of a contour's segments, kept in drawing order.
/// </summary>
internal sealed class SegmentList : System.Collections.Generic.List<ge>
{
}
