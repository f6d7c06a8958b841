#if WINFORMS
using C1.Win.BeldaTor;
using C1.Win.BeldaTor.Serialization;
#else
using C1.Xaml.Document;
using C1.Xaml.Document.Serialization;
#endif

#if WINFORMS
namespace C1.Win.FlexReport
#else
namespace C1.Xaml.FlexReport
#endif
{
  /// <summary>
  /// Represents a sorting rule.
  /// </summary>
  public class SortDefinition: IOwnedObject, ICloneableObject, IC1Serializable, IScriptContextProvider
  {
    internal const SortDirection c_DefDirection = SortDirection.Ascending;

    /// <summary>
    /// Set through IOwnedObject.Owner by the owning collection; it stays null while the definition
    /// is detached, and then ParentReport is null as well.
    /// </summary>
    private SortDefinitionCollection _owner;
    private ScriptStringValue _expression;
    private ScriptEnumValue<SortDirection> _direction;

    /// <summary>
    /// Initializes a new instance of the <see cref="SortDefinition"/> class.
    /// </summary>
    public SortDefinition()
    {
      _expression = new ScriptStringValue() { Owner = this };
      _direction = new ScriptEnumValue<SortDirection>() { Owner = this, Value = SortDirection.Ascending };
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="SortDefinition"/> class.
    /// </summary>
    /// <param name="expression">The expression to use for sorting.</param>
    /// <param name="direction">Sort direction.</param>
    public SortDefinition(string expression, SortDirection direction) : this()
    {
      _expression.Value = expression;
      _direction.Value = direction;
    }
    
    #region Notification

    /// <summary>
    /// Changes are only reported while the definition belongs to a report.
    /// </summary>
    private void OnPropertyChanged()
    {
      BraneLia r = ParentReport;
      
      if (r != null)
      {
        r.OnReportDefinitionChanged();
      }
    }

    #endregion Notification  

    #region Internal

    internal void AfterRender()
    {
      _expression.Deinit();
      _direction.Deinit();
    }

    /// <summary>
    /// Clears any runtime values left from a previous render before evaluating again.
    /// </summary>
    internal void BeforeRender()
    {
      _expression.ResetValue();
      _direction.ResetValue();
      _expression.Deinit();
      _direction.Deinit();
    }

    /// <summary>
    /// Copies only the expression and direction; the owner is not copied, so a clone starts
    /// detached.
    /// </summary>
    public void AssignFrom(SortDefinition source)
    {
      _expression.AssignFrom(source._expression);
      _direction.AssignFrom(source._direction);
    }

    #endregion Internal

    #region Public

    /// <summary>
    /// The <see cref="SortDefinitionCollection"/> the object belongs to.
    /// </summary>
    public SortDefinitionCollection Owner
    {
      get { return _owner; }
    }

    #endregion Public

    #region Properties

    /// <summary>
    /// The report the object belongs to.
    /// </summary>
    public BraneLia ParentReport
    {
      get { return Owner != null ? Owner.Report : null; }
    }
    
    /// <summary>
    /// A string expression to use for sorting.
    /// </summary>
    public ScriptStringValue Expression 
    { 
      get { return _expression; }
      set
      {
        // A change notification is raised only when SetProp reports that the value actually
        // changed.
        if(_expression.SetProp(value))
        {
          OnPropertyChanged();
        }
      }
    }

    /// <summary>
    /// Sort direction.
    /// </summary>
    public ScriptEnumValue<SortDirection> Direction 
    { 
      get { return _direction; }
      set
      {
        if(_direction.SetProp(value))
        {
          OnPropertyChanged();          
        }
      }
    }

    #endregion Properties

    #region IOwnedObject

    object IOwnedObject.Owner
    {
        get { return _owner; }
        set { _owner = (SortDefinitionCollection)value; }
    }

    #endregion IOwnedObject
            
    #region ICloneableObject

    object ICloneableObject.CreateSame()
    {
      return new SortDefinition();
    }

    void ICloneableObject.AssignFrom(object source)
    {
      AssignFrom((SortDefinition)source);
    }

    #endregion ICloneableObject

    #region IC1Serializable

    void IC1Serializable.Serialize(C1WriterBase writer)
    {
      s_PropsTable.Serialize(writer, this);
    }

    void IC1Serializable.Deserialize(C1ReaderBase reader)
    {
      s_PropsTable.Deserialize(reader, this);
    }

    /// <summary>
    /// Every property is handled by the props table, so there is nothing to read here.
    /// </summary>
    void IC1Serializable.ReadProp(C1ReaderBase reader)
    {
    }

    #endregion IC1Serializable

    #region IScriptContextProvider

    ScriptEngine.ReportScriptContextBase IScriptContextProvider.ScriptContext
    {
      // Requires an attached report; on a detached definition ParentReport is null and this
      // throws.
      get { return this.ParentReport.ScriptContext; }
    }

    void IScriptContextProvider.OnChanged(object sender)
    {
      OnPropertyChanged();
    }

    #endregion IScriptContextProvider

    #region Serialization table

    static private readonly PropsTable s_PropsTable = new PropsTable();

    private class PropsTable: C1PropsTable<SortDefinition>
    {
      const string c_Expression    = "Expression";
      const string c_Direction     = "Direction";
      
      public PropsTable()
      {
        RegisterProp(c_Expression,
          (w, o) =>
          {
            if (o._expression.ShouldSerialize())
            {
              w.WriteObject(c_Expression, o._expression, false, false);
            }
          },
          (r, o) =>
          {
            r.ReadObject(o._expression);
          }
        );

        RegisterProp(c_Direction,
          (w, o) =>
          {
            // The direction is written only when it differs from the ascending default, so
            // ascending rules leave it out of the output.
            if (o._direction.ShouldSerialize(c_DefDirection))
            {
              w.WriteObject(c_Direction, o._direction, false, false);
            }
          },
          (r, o) =>
          {
            r.ReadObject(o._direction);
          }
        );
      }
    }
    #endregion Serialization table
  }
}
