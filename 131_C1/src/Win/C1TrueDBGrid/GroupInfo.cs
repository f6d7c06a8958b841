namespace C1.Win.C1TrueDBGrid
{
  using System;
  using System.ComponentModel;
  using System.Drawing.Design;
  using C1.Util.Localization;

  /// <summary>
  /// Optional class that just serves the design-time support for the DataColumns GroupInfo property.
  /// </summary>
	/// <example>
	/// The following code sets grouping options for the "Category" column:
	/// <code lang="vb">
	/// ' group rows by category
	/// With c1TrueDBGrid1.Columns("Category").GroupInfo
	///    ' show header and footer for each group
	///    .Position = GroupPositionEnum.HeaderAndFooter
	///    ' start with collapsed group headers
	///    .OutlineMode = OutlineModeEnum.StartCollapsed
	///    ' define custom text for headers
	///    .HeaderText = "Category: {0}, Total of Amount = {1}"
	///    ' define custom text for footers
	///    .FooterText = "Total of Amount = {1}, average = {2}"
	///    ' define custom text for aggregates
	///    .AggregatesText = """"
	/// End With
	/// </code>
	/// </example>
  [TypeConverter(typeof(GenericTypeConverter))]
  public class GroupInfo
  {
    // Member variables
    private C1DataColumn _owner;
    /// <summary>
    /// Position and outline mode start at the enums' zero values, which need not match the
    /// DefaultValue attributes shown.
    /// </summary>
    private GroupPositionEnum _position;
    private OutlineModeEnum _outlinemode;
    /// <summary>
    /// In the header template {0} and {1} are filled in by the grid when it builds the group rows.
    /// </summary>
    private string _headerText = "{1}: {0}";
    private string _footerText = string.Empty;
    private string _aggregatesText = "{0}";
    private GroupIntervalEnum _interval;
	  private bool _colvisible;

    // Constructors/Destructors
    public GroupInfo(C1DataColumn owner){_owner = owner;}

    // Properties
    /// <summary>
    /// Determines whether the grid should insert
    /// header and/or footer rows for the column being grouped.
    /// </summary>
    [DefaultValue(GroupPositionEnum.Header)]
    [C1Description("Determines whether the grid should insert header and/or footer rows for the column being grouped.")]
    public GroupPositionEnum Position
    {
      get{return _position;}
      set
      {
        if(_position!=value)
        {
          _position=value;
          // Changing the position regroups the owning grid at once, but only when the column is
          // attached to one; an unchanged value does nothing.
          if(_owner.m_owner!=null)((C1TrueDBGrid)_owner.m_owner).regroup();
        }
      }
    }
    
    /// <summary>
    /// Sets or retrieves the initial state of the 
    /// grouped rows (expanded or collapsed).
    /// </summary>
    [DefaultValue(OutlineModeEnum.StartCollapsed)]
    [C1Description("Sets or retrieves the initial state of the grouped rows (expanded or collapsed).")]
    public OutlineModeEnum OutlineMode
    {
      get{return _outlinemode;}
      set
      {
        if(_outlinemode!=value)
        {
          // Unlike Position, the new outline mode does not trigger a regroup, so it takes effect
          // the next time groups are built.
          _outlinemode=value;
        }
      }
    }
    
    /// <summary>
    /// Sets or retrieves the text that is displayed in the group header's Caption and 
    /// Aggregates cells.
    /// </summary>
    [DefaultValue("{1}: {0}")]
	  [TypeConverter(typeof(GroupTextConverter))]
    [C1Description("Sets or retrieves the text that is displayed in the group header rows.")]
    public string HeaderText
    {
      get { return _headerText; }
      // The text setters take any string without checks or change notification.
      set {  _headerText = value; }
    }

    /// <summary>
    /// Sets or retrieves the text that is displayed in the group footer's Caption and 
    /// Aggregates cells.
    /// </summary>
    [DefaultValue("")]
	  [TypeConverter(typeof(GroupTextConverter))]
		[C1Description("Sets or retrieves the text that is displayed in the group footer rows.")]
    public string FooterText
    {
      get { return _footerText; }
      set { _footerText = value; }
    }

    /// <summary>
    /// Sets or retrieves the text that is displayed in the group's Aggregates cells.
    /// </summary>
    [DefaultValue("{0}")]
	  [TypeConverter(typeof(GroupTextConverter))]
    [C1Description("Sets or retrieves the text that is displayed near the aggregates value.")]
    public string AggregatesText
    {
      get { return  _aggregatesText; }
      set { _aggregatesText = value; }
    }
    
    /// <summary>
    /// Gets or sets the way rows are grouped.
    /// Default value is "Default", which means that grouping is performed in accordance 
    /// with Data Sources native grouping rules.
    /// </summary>
    [DefaultValue(GroupIntervalEnum.Default)]
    [C1Description("Sets or retrieves the way rows are grouped.")]
    public GroupIntervalEnum Interval
    {
      get { return _interval; }
      set { _interval = value; }
    }

	/// <summary>
	/// Gets or sets visibility of a Column when the column is grouped.
	/// </summary>
    [DefaultValue(false)]
    [C1Description("Sets or retrieves the visibility of a Column when it's grouped.")]
    public bool ColumnVisible
	  {
		get 
		{ 
			return _colvisible; 
		}
		set 
		{ 
			// Listeners are told only when visibility really changes, so setting the same value
			// again raises nothing.
			if (_colvisible != value)
			{	
				_colvisible = value;

				OnChanged();
			}
		}
	}

    internal delegate void GroupInfoChangedEventHandler(object sender, EventArgs e);

    internal event GroupInfoChangedEventHandler GroupInfoChanged;

    /// <summary>
    /// Any subscriber to GroupInfoChanged is invoked synchronously on the caller's thread; with
    /// none attached this does nothing.
    /// </summary>
    internal void OnChanged()
    {
		  if (GroupInfoChanged != null) GroupInfoChanged(this, EventArgs.Empty);
    }

    // Overrides of system objects
    public override string ToString(){return Position.ToString();}
  }
}
