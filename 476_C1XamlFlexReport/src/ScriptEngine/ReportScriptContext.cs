using System;
#if WINFORMS
using C1.Win.BeldaTor;
#else
using C1.Xaml.Document;
#endif

#nullable enable
#pragma warning disable CS0419

#if WINFORMS
namespace C1.Win.FlexReport.ScriptEngine
#else
namespace C1.Xaml.FlexReport.ScriptEngine
#endif
{
  /// <summary>
  /// Class <c>ReportScriptContext</c> implements script context for the report.
  /// </summary>
  internal class ReportScriptContext : ReportScriptContextBase
  {
    #region Constants
    internal const string c_objPage = "page";
    internal const string c_objPages = "pages";
    internal const string c_objGroupPage = "grouppage";
    internal const string c_objGroupPages = "grouppages";
    internal const string c_objDataSources = "datasources";
    internal const string c_objGroupValue = "groupvalue";
    internal const string c_objGroupRow = "grouprow";
    internal const string c_objGroupRowCount = "grouprowcount";
    #endregion

    #region Fields
    private BraneLia _report;
    #endregion

    #region Constructors
    /// <summary>
    /// Creates an instance of the <see cref="ReportScriptContext"/>.
    /// </summary>
    /// <param name="report">Report to use.</param>
    internal ReportScriptContext(BraneLia report) : base()
    {
      _report = report;
    }
    #endregion

    #region Protected methods
    /// <summary>
    /// Gets an object by the given name.
    /// </summary>
    /// <param name="name">Name to find.</param>
    /// <returns>Value found.</returns>
    protected override object? InternalGetObjectByName(string name)
    {
      // Reserved words are checked before user names, so a field named like "page" can never be
      // reached by that name.
      if (ScriptEngine.CompareIdent(name, c_objDataSources) == 0)
      {
        return Report.DataSources;
      }
      if (ScriptEngine.CompareIdent(name, c_objPage) == 0)
      {
        // Page and pages use the master report, so inside a subreport they count pages of the
        // whole output.
        return new PageWrapper(Report.MasterReport);
      }
      if (ScriptEngine.CompareIdent(name, c_objPages) == 0)
      {
        return new PagesWrapper(Report.MasterReport);
      }
      if (ScriptEngine.CompareIdent(name, c_objGroupPage) == 0)
      {
        return new GroupPageWrapper(Report);
      }
      if (ScriptEngine.CompareIdent(name, c_objGroupPages) == 0)
      {
        return new GroupPagesWrapper(Report);
      }
      if (ScriptEngine.CompareIdent(name, c_objGroupRow) == 0)
      {
        return new GroupRowWrapper(this);
      }
      if (ScriptEngine.CompareIdent(name, c_objGroupRowCount) == 0)
      {
        return new GroupRowCountWrapper(this);
      }
      if (ScriptEngine.CompareIdent(name, c_objGroupValue) == 0)
      {
        return new GroupValueWrapper(this);
      }
      // Search order is fields, sections, groups, parameters, then data sources; on a name clash
      // the first kind wins.
      foreach (FieldBase field in _report.FieldList)
      {
        if (ScriptEngine.CompareIdent(field.Name, name) == 0)
        {
          return field;
        }
      }
      foreach (Section section in _report.Sections)
      {
        if (ScriptEngine.CompareIdent(section.Name, name) == 0)
        {
          return section;
        }
      }
      foreach (Group group in _report.Groups)
      {
        if (ScriptEngine.CompareIdent(group.Name, name) == 0)
        {
          return group;
        }
      }
      foreach (ReportParameter parameter in _report.Parameters)
      {
        if (ScriptEngine.CompareIdent(parameter.Name, name) == 0)
        {
          return parameter;
        }
      }
      foreach (DataSource dataSource in _report.DataSources)
      {
        if (ScriptEngine.CompareIdent(dataSource.Name, name) == 0)
        {
          return dataSource;
        }
      }
      return base.InternalGetObjectByName(name);
    }
    #endregion

    #region Public methods
    /// <summary>
    /// Gets the report for which script is executing.
    /// </summary>
    public override BraneLia Report
    {
      get 
      {
        return _report;
      }
    }
    #endregion
  }

  #region Two-pass handlers
  /// <summary>
  /// "page" in a script: the plain value is the current page. On the first pass the render fragment
  /// is captured, so the real page number can be read after layout.
  /// </summary>
  internal class PageWrapper : IScriptValue, IReadonlyScriptValue, ITwoPassIdentifier
  {
    private BraneLia _report;

    public PageWrapper(BraneLia report)
      : base()
    {
      _report = report;
    }

    #region ITwoPassIdentifier Members
    public object GetTag()
    {
      return "{Page}";
    }

    public object GetFirstPassValue(ScriptEngine scriptEngine, object firstPassData, params object[] parameters)
    {
      ReportFirstPassPosition data = (ReportFirstPassPosition)firstPassData;
      return new TwoPassWrapper()
      {
        RenderFragment = data.RenderFragment
      };
    }
    #endregion

    #region IScriptValue/IReadonlyScriptValue Members
    public object GetValue()
    {
      return _report.Page;
    }

    public void SetValue(object value, ScriptEngine scriptEngine)
    {
      double i;
      if (!scriptEngine.TryToDbl(value, false, out i))
      {
        throw new ArgumentException(string.Format(
          Strings.ScriptEngineInvalidValueNotNumber, ScriptEngine.FormatValue(value)));
      }
      // The number is truncated toward zero, so 2.9 sets page 2.
      _report.Page = (int)i;
    }
    #endregion

    private class TwoPassWrapper : IReadonlyScriptValue
    {
      public RenderFragment? RenderFragment;

      #region IScriptValue/IReadonlyScriptValue Members
      public object GetValue()
      {
        // -1 means the fragment was never placed on a page.
        if (RenderFragment == null || RenderFragment.Page == null)
          return -1;
        return RenderFragment.Page.PageNo;
      }
      #endregion
    }
  }

  internal class PagesWrapper : IReadonlyScriptValue, ITwoPassIdentifier
  {
    private BraneLia _report;

    public PagesWrapper(BraneLia report)
      : base()
    {
      _report = report;
    }

    #region ITwoPassIdentifier Members
    public object GetTag()
    {
      return "{Pages}";
    }

    /// <summary>
    /// The count is read only when GetValue is called, so the wrapper itself serves as the deferred
    /// value.
    /// </summary>
    public object GetFirstPassValue(ScriptEngine scriptEngine, object firstPassData, params object[] parameters)
    {
      return this;
    }
    #endregion

    #region IScriptValue/IReadonlyScriptValue Members
    public object GetValue()
    {
      return _report.RenderPages.Count;
    }
    #endregion
  }

  internal abstract class GroupPageValueWrapperBase : IReadonlyScriptValue, ITwoPassIdentifier
  {
    private BraneLia _report;

    public GroupPageValueWrapperBase(BraneLia report)
      : base()
    {
      _report = report;
    }

    /// <summary>
    /// Group id may be a Group, a group name, or a number used as an index into Groups. Any other
    /// type throws a ScriptException.
    /// </summary>
    private GroupPageInfo FindGroupPageInfo(ScriptEngine scriptEngine, GroupPageInfo rootGroupPageInfo, object? groupId)
    {
      Group? group = groupId as Group;
      if (group != null)
      {
        GroupPageInfo groupPageInfo = rootGroupPageInfo.FindGroupPageInfo(group);
        if (groupPageInfo == null)
        {
          throw new ScriptException(string.Format(Strings.ScriptEngineGroupNotFoundForGroupPageValue, group.Name));
        }
        return groupPageInfo;
      }
      string? name = groupId as string;
      if (name != null)
      {
        GroupPageInfo groupPageInfo = rootGroupPageInfo.FindGroupPageInfo(name);
        if (groupPageInfo == null)
        {
          throw new ScriptException(string.Format(Strings.ScriptEngineGroupNotFoundForGroupPageValue, name));
        }
        return groupPageInfo;
      }
      double i;
      if (ScriptEngine.TryToDbl(groupId, scriptEngine.Culture, true, out i))
      {
        // The number is truncated to an index, so 1.7 selects Groups[1]. An out-of-range index
        // fails at this indexer.
        group = _report.Groups[(int)i];
        GroupPageInfo groupPageInfo = rootGroupPageInfo.FindGroupPageInfo(group);
        if (groupPageInfo == null)
        {
          throw new ScriptException(string.Format(Strings.ScriptEngineGroupNotFoundForGroupPageValue, group.Name));
        }
        return groupPageInfo;
      }
      throw new ScriptException(string.Format(Strings.ScriptEngineInvalidGroupIdentifierUsedInGroupPageValue, groupId));
    }

    #region ITwoPassIdentifier Members
    public object GetTag()
    {
      return "";
    }

    public object GetFirstPassValue(ScriptEngine scriptEngine, object firstPassData, params object[] parameters)
    {
      ReportFirstPassPosition data = (ReportFirstPassPosition)firstPassData;
      // Group page values only work where the first pass supplied group page info, such as inside
      // a group.
      if (data.GroupPageInfo == null)
      {
        throw new ScriptException(Strings.ScriptEngineInvalidUsingOfGroupPageValue);
      }
      GroupPageInfo groupPageInfo = data.GroupPageInfo;
      // With no argument, or a null one, the current group is used.
      if (parameters != null && parameters.Length > 0)
      {
        object groupId = parameters[0];
        if (groupId != null)
        {
          groupPageInfo = FindGroupPageInfo(scriptEngine, groupPageInfo, groupId);
        }
      }

      return CreateTwoPassValue(data.RenderFragment, groupPageInfo);
    }
    #endregion

    protected abstract object CreateTwoPassValue(RenderFragment renderFragment,
      GroupPageInfo groupPageInfo);

    #region IScriptValue/IReadonlyScriptValue Members
    /// <summary>
    /// Placeholder result of 1 outside the two-pass evaluation.
    /// </summary>
    public object Value(Expression arg)
    {
      return 1;
    }

    public object GetValue()
    {
      return 1;
    }
    #endregion
  }

  internal class GroupPageWrapper : GroupPageValueWrapperBase
  {
    public GroupPageWrapper(BraneLia report)
      : base(report)
    {
    }

    protected override object CreateTwoPassValue(RenderFragment renderFragment,
      GroupPageInfo groupPageInfo)
    {
      return new TwoPassWrapper()
      {
        RenderFragment = renderFragment,
        GroupPageInfo = groupPageInfo
      };
    }

    private class TwoPassWrapper : IReadonlyScriptValue
    {
      public RenderFragment? RenderFragment;
      public GroupPageInfo? GroupPageInfo;

      #region IScriptValue/IReadonlyScriptValue Members
      public object GetValue()
      {
        return this.GroupPageInfo!.GetPageNo(RenderFragment);
      }
      #endregion
    }
  }

  internal class GroupPagesWrapper : GroupPageValueWrapperBase
  {
    public GroupPagesWrapper(BraneLia report)
      : base(report)
    {
    }

    protected override object CreateTwoPassValue(RenderFragment renderFragment,
      GroupPageInfo groupPageInfo)
    {
      return new TwoPassWrapper()
      {
        RenderFragment = renderFragment,
        GroupPageInfo = groupPageInfo
      };
    }

    private class TwoPassWrapper : IReadonlyScriptValue
    {
      public RenderFragment? RenderFragment;
      public GroupPageInfo? GroupPageInfo;

      #region IScriptValue/IReadonlyScriptValue Members
      public object GetValue()
      {
        return this.GroupPageInfo!.GetPageCount(RenderFragment);
      }
      #endregion
    }
  }

  /// <summary>
  /// Position recorded during the first pass, which two-pass identifiers use to resolve their
  /// values later.
  /// </summary>
  internal class ReportFirstPassPosition
  {
    public RenderFragment? RenderFragment;
    public GroupPageInfo? GroupPageInfo;

    public ReportFirstPassPosition(RenderFragment? renderFragment, GroupPageInfo? groupPageInfo)
    {
      RenderFragment = renderFragment;
      GroupPageInfo = groupPageInfo;
    }
  }

  /// <summary>
  /// Pairs a parsed expression with whether it needs a second pass.
  /// </summary>
  internal class ExpressionInfo
  {
    private Expression _expression;
    private bool _dependOnTwoPassIdentifiers;

    public ExpressionInfo(Expression expression, bool dependOnTwoPassIdentifiers)
    {
      _expression = expression;
      _dependOnTwoPassIdentifiers = dependOnTwoPassIdentifiers;
    }

    public Expression Expression
    {
      get { return _expression; }
    }

    public bool DependOnTwoPassIdentifiers
    {
      get { return _dependOnTwoPassIdentifiers; }
    }
  }
  #endregion
}
