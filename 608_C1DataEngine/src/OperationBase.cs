/*
 * Computes a result column from input columns over a row range or a sample column, as a base that
 * subclasses fill in through preprocess and process. Exec sets the range and row count, then asks
 * the metadata for an existing result column to reuse; failing that, it creates a new one sized
 * for the count. It then registers the operation, locks the columns and opens inputs for reading
 * and the result for writing. Next it runs process and closes the files, and it unlocks in a
 * finally block. Cancel only raises a flag that Exec reads after process, emptying the result.
 * CreateOperation rebuilds an operation from stored column info by reflection.
 */
using System;
using System.Collections.Generic;
using C1.DataEngine;

abstract class OperationBase : IOperation, ICancelable  
{
  protected ColumnImpl[] _cols;
  protected string _name;
  protected string _resultName;
  protected ColumnImpl _result;
  protected Range _range;
  protected ColumnImpl _sample;
  protected long _count;
  protected bool _AllowNull;
  protected bool _cancel;
  private ColumnImpl[] _locked;

  public OperationBase()
  {

  }
  /// <summary>
  /// Rejects a null array, though an empty one passes; the name stays "noop" unless a subclass
  /// replaces it.
  /// </summary>
  public OperationBase(ColumnImpl[] columns, string resultColumnName)
  {
    if (columns == null)
    {
      throw new Exception("Parameter columns cannot be null");
    }
    _name = "noop";
    _cols = columns;
    _resultName = resultColumnName;
  }

  /// <summary>
  /// Metadata comes from the first input column, so with no columns this is null and Exec would
  /// fail on it.
  /// </summary>
  public Metadata Meta
  {
	  get 
	  { 
      if (_cols != null && _cols.Length > 0)
      {
        return _cols[0].Meta;
      }
      return null;
    }
  }

  public ColumnImpl[] Columns
  {
    get { return _cols; }
    set { _cols = value; }
  }

  public string ResultColumnName
  {
    get { return _resultName; }
    set { _resultName = value; }
  }

  /// <summary>
  /// Decimal outranks float, which outranks integer: a long plus a double input gives double, but
  /// any decimal input gives decimal. With no inputs the result is long.
  /// </summary>
  public virtual Type GetResultDisplayType()
  {
    for (int i = 0; i < _cols.Length; i++)
    {
      if (_cols[i].DisplayType == typeof(decimal))
      {
        return typeof(decimal);
      }
    }
    for (int i = 0; i < _cols.Length; i++)
    {
      if (_cols[i].IsFloatType)
      {
        return typeof(double);
      }
    }
    return typeof(long);
  }

  internal virtual void process()
  {

  }


  internal virtual void preprocess()
  {

  }

  /// <summary>
  /// Returns a result table name, or empty if no table juin must be created.
  /// </summary>
  /// <returns>String</returns>
  public string GetResultTable()
  {
    // Picks the first input with a non-empty Table, in column order.
    for (int i = 0; i < _cols.Length; i++)
    {
      if (!string.IsNullOrEmpty(_cols[i].Table))
      {
        return _cols[i].Table;
      }
    }
    return "";
  }

  public virtual ColumnImpl Exec(Range r = null, ColumnImpl sample = null)
  {
    OperationTracker.Start(this);
    _cancel = false;
    // A sample overrides any range, and the row count becomes the sample's count; with neither,
    // the range covers rows 0 to Count-1 of the first column.
    if (sample != null)
    {
      r = null;
    }
    _range = r ?? new Range(0, _cols[0].Count - 1);
    _sample = sample;
    _count = sample != null ? sample.Count : _range.Length;
    ColumnImpl res = Meta.PrepareOperation(this); //first check if computed column already exists given input vars
    // A reused column whose count matches is returned without recomputing. One with count zero is
    // dropped and recreated, and any other count is refilled, growing first if too small.
    if (res != null)
    {
      _result = res;
      if (res.Count == _count)
      {//use existing results column
        OperationTracker.Stop(this);
        return res;
      }
      if (res.Count == 0)
      {
        _result = null;
      }
    }
    bool createNew = _result == null;
    if (createNew)
    {//create new result colum
      // The requested name is kept only when KeepFiles is Results; otherwise a name is generated
      // from its column part.
      bool different = Meta.KeepFiles == KeepFileType.Results;
      string newname = _resultName;
      if (!different)
      {
        QualifiedName j = new QualifiedName(_resultName);
        newname = ColumnImpl.GenerateName(null, j.ColumnName);
      }
      // Initial size is the row count times the byte size of the display type.
      _result = ColumnImpl.Get(Meta, newname, GetResultDisplayType(), _count * Utils.GetTypeSize(GetResultDisplayType()), _cols[0].Source);
      preprocess();
    }
    Meta.Add(this); //register operation //must be after result creation to properly copy view values
    try
    {
      LockColumns();
      if (createNew)
      {
        // A new column starts empty so process writes from the first row.
        _result.Count = 0; //clear result column if it is new
      }
      else if (_result.Capacity < _result.ItemSize * _count)
      {
        _result.Resize(_result.ItemSize * _count);
      }
      // A single nullable input makes the result nullable, with its null value taken from the
      // type's default.
      for (int i = 0; i < _cols.Length; i++)
      {
        if (_cols[i].AllowNull)
        {
          _AllowNull = true;
        }
        _cols[i].BeginRead(); //open read files
      }
      if (_AllowNull)
      {
        _result.AllowNull = true;
        _result.NullValue = Utils.GetDefaultValue(_result);
      }
      _result.BeginWrite(); //open result file
      if (_sample != null)
      {
        _sample.BeginRead(); //open sample file
      }
      //110616: calling calc after files are opened to allow it to know everything about neighboring columns
      //act
      process();
      //close files
      if (_sample != null)
      {
        _sample.EndRead();
      }
      for (int i = 0; i < _cols.Length; i++)
      {
        _cols[i].EndRead();
      }
      if (_cancel)
      {
        _result.Count = 0; //clear result column if operation was canceled
      }
      _result.EndWrite();
      OperationTracker.Stop(this);
    }
    finally
    {
      // Runs even if process throws, so the locked columns are always released.
      UnlockColumns();
    }
    return _result;
  }

  public virtual string GetName()
  {
    return _name;
  }

  public virtual string[] GetColumns()
  {
    ColumnImpl[] c = _cols;
    string[] _c = new string[c.Length];
    for (int i = 0; i < _c.Length; i++)
    {
      _c[i] = c[i].FullName;
    }
    return _c;
  }

  public virtual string GetSource()
  {
    if (_cols.Length > 0)
    {
      return _cols[0].Info.Source;
    }
    return "";
  }

  public virtual string GetResultColumn()
  {
    if (_result == null)
    {
      return _resultName;
    }
    return _result.FullName;
  }

  /// <summary>
  /// Gives the sample's stored operation properties, else the range as text, else null.
  /// </summary>
  public virtual string GetProperties()
  {
    string props = null;
    if (_sample != null)
    {
      Metadata.ColumnInfo ci = _sample.Info;
      if (ci != null)
      {
        props = ci.OperationProperties;
      }
    }
    else if (_range != null)
    {
      props = _range.ToString();
    }
    return props;
  }

  public static IOperation CreateOperation(Metadata.ColumnInfo info)
  {
    object[] inits = new object[2];
    // Input columns are resolved from the stored operation column list; the full column name
    // becomes the result name.
    inits[0] = Utils.GetColumns(info.Meta, info.OperationColumns);
    inits[1] = info.FullName;
    Type[] ts = new Type[inits.Length];
    ts[0] = typeof(ColumnImpl[]);
    ts[1] = typeof(string);
    // The operation type is found by name in the C1.DataEngine namespace and must have a
    // (ColumnImpl[], string) constructor.
    return Type.GetType("C1.DataEngine." + info.Operation).GetConstructor(ts).Invoke(inits) as IOperation;
  }

  /// <summary>
  /// Locks the sample first, then each input, then the result; subclasses can override this to lock
  /// more columns.
  /// </summary>
  protected virtual ColumnImpl[] GetColumnsForLock()
  {
    List<ColumnImpl> cs = new List<ColumnImpl>();
    //add source
    if (_sample != null)
    {
      cs.Add(_sample);
    }
    //columns
    for (int i = 0; i < _cols.Length; i++)
    {
      cs.Add(_cols[i]);
    }
    //add result
    cs.Add(_result);
    return cs.ToArray();
  }

  protected void LockColumns()
  {
    _locked = GetColumnsForLock();
    ColumnLocker.Lock(_locked);
  }

  protected void UnlockColumns()
  {
    ColumnLocker.Unlock(_locked);
    _locked = null;
  }

  #region ICancelable Members

  public void Cancel()
  {
    _cancel = true;
  }

  #endregion
}
