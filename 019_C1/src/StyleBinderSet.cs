/// <summary>
/// Turns resolved report style values into attributes of a C1.FenleVel.Style. BorderSet evaluates
/// the four side borders of an Rdl2008 Style once, at construction, compares instances by those
/// four values, and in ApplyTo writes each side as a line definition.
/// </summary>
internal abstract class StyleApplierBase
{
    public abstract void ApplyTo(C1.FenleVel.Style source);
}

internal class BorderSet : StyleApplierBase
{
    public BorderValue LeftValues, TopValues, RightValues, BottomValues;

    public BorderSet(C1.FendaRio.Rdl2008.Style source, RenderContext reportInfo)
    {
        source.GetSideBorderValues(reportInfo, out this.LeftValues, out this.TopValues, out this.RightValues, out this.BottomValues);
    }

    public override int GetHashCode()
    {
        return LeftValues.GetHashCode() ^ TopValues.GetHashCode() & RightValues.GetHashCode() ^ BottomValues.GetHashCode();
    }

    public override bool Equals(object obj)
    {
        if (!(obj is BorderSet))
            return false;
        BorderSet binder = (BorderSet)obj;
        // Two sets are equal only when all four sides match, which is consistent with GetHashCode
        // combining the same four values.
        return LeftValues.Equals(binder.LeftValues) && TopValues.Equals(binder.TopValues) && RightValues.Equals(binder.RightValues) && BottomValues.Equals(binder.BottomValues);
    }

    public override void ApplyTo(C1.FenleVel.Style source)
    {
        // Left, top, right and bottom go to attribute indices 4 through 7 in that order, each
        // converted by ToLineDef with false.
        AttributeWriter.SetAttribute(source, 4, AttributeWriter.ToLineDef(LeftValues, false));
        AttributeWriter.SetAttribute(source, 5, AttributeWriter.ToLineDef(TopValues, false));
        AttributeWriter.SetAttribute(source, 6, AttributeWriter.ToLineDef(RightValues, false));
        AttributeWriter.SetAttribute(source, 7, AttributeWriter.ToLineDef(BottomValues, false));
    }
}
