using C1.FenleVel;

internal class PageColumnInfo
{
    private PageColumn column;
    private double first;
    private double last;

    public PageColumnInfo()
    {
    }

    public PageColumnInfo(PageColumnInfo list)
    {
        this.CopyFrom(list);
    }

    public PageColumnInfo(PageColumn pageColumn, double totalFirst, double totalLast)
    {
        column = pageColumn;
        first = totalFirst;
        last = totalLast;
    }

    public void CopyFrom(PageColumnInfo list)
    {
        column = list.Column;
        first = list.OffsetX;
        last = list.OffsetY;
    }

    #region Properties
    public PageColumn Column
    {
        get { return column; }
        set { column = value; }
    }

    public double OffsetX
    {
        get { return first; }
        set { first = value; }
    }

    public double OffsetY
    {
        get { return last; }
        set { last = value; }
    }

    public double RightEdge
    {
        get { return column.Bounds.Right - first; }
    }

    public double BottomEdge
    {
        get { return column.Bounds.Bottom - last; }
    }

    public C1Page Page
    {
        get { return column.Page; }
    }
    #endregion
}
