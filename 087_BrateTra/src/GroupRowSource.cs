/*
 * Evaluates a group expression over one slice of the grid's rows. RenderGroup stores the slice
 * bounds in fields and then runs the engine, which reads DataSource lazily. The bounds therefore
 * have to be set before the engine enumerates rows. While rangeFrom is -1 the whole Rows
 * collection is used.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using C1.Win.BrateTra;

internal class GroupRowSource : EngineBase
{
    private DataBinder _owner;
    private const string GroupName = "Group";
    private int rangeFrom = -1, rangeTo = -1;

    public string Name { get; private set; } = GroupName;

    public GroupRowSource(DataBinder owner)
    {
        _owner = owner;
    }

    protected override object DataSource
    {
        get
        { 
            // Returns a lazy sequence, so the current range is read when the engine enumerates,
            // not when this getter runs.
            return (rangeFrom != -1) ? EnumerateGroupRows(_owner.Rows) : _owner.Rows; 
        }
    }

    protected override string DataMember => null;

    public override void SetDataSource(object dataSource)
    {
        Name = _owner == null || _owner.Grid == null? GroupName: _owner.Grid.Name + GroupName;
         base.SetDataSource(dataSource);
    }


    /// <summary>
    /// Both bounds are inclusive: from 2 to 4 yields the items at positions 2, 3 and 4. Bound rows
    /// are replaced by their source objects; other items pass through as they are.
    /// </summary>
    internal IEnumerable EnumerateGroupRows(object source)
    {
        var DataSource = source as IEnumerable;
        if (DataSource == null)
        {
            // A source that is not enumerable still produces one item, null.
            yield return null;
        }
        else
        { 
            int cur = 0;
            foreach (var row in DataSource)
            {
                if (cur >= rangeFrom && cur <= rangeTo)
                {
                    if (row is Row && (row as Row).DataIndex > -1)
                    { 
                        yield return (row as Row).DataSource;
                    }
                    else
                    {
                        yield return row;
                    }
                }

                cur++;
            }
        }
    }

    /// <summary>
    /// The range stays stored after the call, so later reads of DataSource keep using this slice.
    /// </summary>
    public object RenderGroup(object row, string expression, int from, int to)
    {
        this.rangeFrom = from;
        this.rangeTo = to;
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

}
