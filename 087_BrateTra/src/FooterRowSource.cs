/*
 * Evaluates a footer expression against the grid's rows. When the binder gives no data source, the
 * visible data rows are used instead. Each RenderFooter call prepares the table, stores the
 * expression under Name, sets the given row as item context and reads back the result.
 */
using System.Collections.Generic;
using System.Collections;
using C1.Win.BrateTra;

internal class FooterRowSource : EngineBase
{
    private DataBinder _owner;
    private const string FooterName = "Footer";

    public string Name { get; private set; } = FooterName;

    public FooterRowSource(DataBinder owner)
    {
        _owner = owner;
    }

    protected override object DataSource
    {
        get { return _owner.GetDataSource() ?? GetFooterRows(); }
    }

    protected override string DataMember
    {
        get { return _owner.GetTableName(); }
    }

    public override void SetDataSource(object dataSource)
    {
        // The name is prefixed with the grid's name, for example "grid1" gives "grid1Footer".
        Name = _owner?.Grid == null ? FooterName : _owner.Grid.Name + FooterName;
        base.SetDataSource(dataSource);
    }

    /// <summary>
    /// Get footer expression's value
    /// </summary>
    public object RenderFooter(object row, string expression)
    {
        // The first call adds the table; later calls rebuild the table relation instead.
        if (Source == null)
            AddTable();
        else 
        {
            RemoveTableRelation();
            AddTableRelation();
        }

        UpdateValue(Name, expression);

        // set item row expression property, to calculate specifically for the given row
        SetSettings("ItemContext", row);

        return GetValue(Name); 
    }

    /// <summary>
    /// Get all the footer rows 
    /// </summary>
    private IEnumerable GetFooterRows()
    {
        int fixedRowsCount = 0;
        foreach (Row item in _owner.Rows)
        {
            // Rows before the grid's fixed-row count, node rows and IsNearTouch rows are left out.
            // The counter still advances for every row, so it tracks the position in _owner.Rows.
            if (fixedRowsCount >= _owner.Grid.Rows.Fixed && !item.IsNode && !item.IsNearTouch)
                yield return item;
            fixedRowsCount++;
        }
    }

}
