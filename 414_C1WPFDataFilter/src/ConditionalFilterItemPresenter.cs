using System;
using System.ComponentModel;
using System.Dynamic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using C1.DataCollection;
using C1.WPF.Core;
using C1.WPF.DateTimeEditors;
using C1.WPF.Input;
using C1.WPF.Menu;
using C1.WPF.DataFilter.Resources;

namespace C1.WPF.DataFilter
{
  /// <summary>
  /// Represents the base presenter of inheritors of <see cref="C1.WPF.DataFilter.ConditionalFilter" /> filter.
  /// </summary>
  [C1.CodeGeneration.C1ControlAttribute]
  [System.Windows.TemplatePartAttribute(
    Name="FilterOperation", Type=typeof(C1.WPF.Menu.C1MenuItem))]
  [System.Windows.TemplatePartAttribute(
    Name="ConditionButtons", Type=typeof(System.Windows.Controls.ContentPresenter))]
  [System.Windows.TemplatePartAttribute(
    Name="Value", Type=typeof(System.Windows.Controls.Control))]
  [System.Windows.TemplatePartAttribute(
    Name="Destroy", Type=typeof(C1.WPF.Core.C1Button))]
  [C1.CodeGeneration.C1TemplatePartAttribute(
    Name="FilterOperation", Type=typeof(C1.WPF.Menu.C1MenuItem))]
  [C1.CodeGeneration.C1TemplatePartAttribute(
    Name="ConditionButtons", Type=typeof(System.Windows.Controls.ContentPresenter))]
  [C1.CodeGeneration.C1TemplatePartAttribute(
    Name="Value", Type=typeof(System.Windows.Controls.Control))]
  [C1.CodeGeneration.C1TemplatePartAttribute(
    Name="Destroy", Type=typeof(C1.WPF.Core.C1Button))]
  public class ConditionalFilterItemPresenter : System.Windows.Controls.Control, C1.WPF.DataFilter.IFilterPresenter, System.ComponentModel.IComponent, System.IDisposable
  {
    #region Language changes

    private C1.WPF.LanguageChangeNotifier _langNotifier;

    #endregion Language changes

    #region Private fields
    /// <summary>
    /// Called when item becomes loaded.
    /// </summary>
    /// <param name="sender">component</param>
    /// <param name="e">args</param>
    private void ConditionalFilterItemPresenterOnLoaded(object sender, System.Windows.RoutedEventArgs e)
    {
      // Loaded can fire after OnApplyTemplate has already initialized, and fires again each time
      // the control re-enters the tree. The flag keeps handlers from being attached twice.
      if (IsUIInitialized) return;
      IsUIInitialized = true;
      InitializeUI();
    }

    /// <summary>
    /// Called when item becomes unloaded.
    /// </summary>
    /// <param name="sender">component</param>
    /// <param name="e">args</param>
    private void ConditionalFilterItemPresenterOnUnloaded(object sender, System.Windows.RoutedEventArgs e)
    {
      // Handlers are detached on every unload. Clearing the flag lets the next Loaded attach them
      // again.
      FinalizeUI();
      IsUIInitialized = false;
    }

    private System.Windows.Controls.RadioButton _andCondition;
    private System.Windows.Controls.RadioButton _orCondition;

    /// <summary>
    /// Called when property of the expression was changed.
    /// </summary>
    /// <param name="sender">component</param>
    /// <param name="e">args</param>
    private void ExpressionsOnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      InvalidateView();
    }

    /// <summary>
    /// Gets or sets <see cref="C1DependencyProperty" /> <see cref="C1.WPF.DataFilter.ConditionalFilter" />.
    /// </summary>
    [C1.CodeGeneration.C1DependencyPropertyAttribute]
    public C1.WPF.DataFilter.ConditionalFilter _filter;

    /// <summary>
    /// Gets or sets <see cref="C1DependencyProperty" /> <see cref="CombinationExpression" />.
    /// </summary>
    [C1.CodeGeneration.C1DependencyPropertyAttribute]
    private CombinationExpression _expression;
    private C1.WPF.Menu.C1MenuItem _elementFilterOperation;
    private System.Windows.Controls.ContentPresenter _elementConditionButtons;
    private System.Windows.Controls.Control _elementValue;
    private C1.WPF.Core.C1Button _elementDestroy;
    #endregion Private fields

    #region Protected fields

    /// <summary>
    /// Gets the value input element.
    /// </summary>
    protected System.Windows.Controls.Control ElementValue
    {
      get
      {
        return _elementValue;
      }
    }

    /// <summary>
    /// Gets a value indicating whether <see cref="Expression"/> has any value.
    /// </summary>
    protected bool IsExpressionHasValue
    {
      get
      {
        // An empty row has no value. Otherwise only the first child counts, and only if it is an
        // OperationExpression whose Value is not null. An empty string still counts as a value.
        if (Expression.Expressions.Count <= 0)
          return false;

        var expression = Expression.Expressions[0] as OperationExpression;
        if (expression?.Value == null)
          return false;

        return true;
      }
    }
    #endregion Protected fields

    #region Methods

    #region Initializing/Finalizing views

    /// <summary>
    /// Gets a value indicating whether <see cref="Expression"/> has any combination expression.
    /// </summary>
    private bool IsExpressionHasCombinationExpression
    {
      get
      {
        // True when this row holds at least one nested CombinationExpression. Only then do the
        // and/or buttons show a checked state.
        return Expression.Expressions.FirstOrDefault(item => item is CombinationExpression) != null;
      }
    }

    void IFilterPresenter.FinalizeUI()
    {
      FinalizeUI();
    }

    /// <summary>
    /// Detaches all events.
    /// </summary>
    protected virtual void DetachEvents()
    {
      Expression.PropertyChanged -= ExpressionsOnPropertyChanged;
      // The direct cast means every menu item must be a C1MenuItem.
      foreach (var item in _elementFilterOperation.Items)
        ((C1MenuItem)item).Click -= OperationOnClick;
      _elementDestroy.Click -= ElementDestroyOnClick;
      _andCondition.Click -= AndConditionOnClick;
      _orCondition.Click -= OrConditionOnClick;
    }

    /// <summary>
    /// Initializes initial value of <see cref="ElementValue"/>.
    /// </summary>
    protected virtual void InitializeValueInput()
    {
    }

    /// <summary>
    /// Initializes menu button.
    /// </summary>
    private void InitializeFilterOperationMenu()
    {
      var operationExpression = Filter.FindOrCreateOperationExpression(Expression);
      // The callback sets the static Resources.Culture, which changes the culture for every user
      // of that resource class. The header is looked up by the operation's enum name, so each
      // operation name must exist as a property of the resources class. A menu item whose Name has
      // no matching property gets a null header.
      _langNotifier = new C1.WPF.LanguageChangeNotifier(this, c =>
      {
        C1.WPF.DataFilter.Resources.Resources.Culture = c;
        Type t = typeof(C1.WPF.DataFilter.Resources.Resources);
        _elementFilterOperation.Header = t.GetProperty(
          operationExpression.FilterOperation.ToString()).GetValue(null);
        foreach (C1MenuItem item in _elementFilterOperation.MenuItems)
        {
          item.Header = t.GetProperty(item.Name)?.GetValue(null);
        }
      });
      foreach (C1MenuItem item in _elementFilterOperation.Items)
        item.Click += OperationOnClick;
    }

    /// <summary>
    /// Sets defaul value.
    /// </summary>
    /// <param name="op">Parameter.</param>
    protected virtual void SetDefaultValue(OperationExpression op)
    {
    }

    /// <summary>
    /// Initializes destroy button.
    /// </summary>
    private void InitializeDestroyButtons()
    {
      InvalidateDestroyButton();
      _elementDestroy.Click += ElementDestroyOnClick;
    }

    /// <summary>
    /// Refreshes destroy button.
    /// </summary>
    private void InvalidateDestroyButton()
    {
      _elementDestroy.IsEnabled = IsExpressionHasValue;
    }

    /// <summary>
    /// Initializes group of condition buttons.
    /// </summary>
    private void InitializeConditionButtons()
    {
      // ApplyTemplate realizes the content template so FindName can reach "Conditions". The grid's
      // first two children must be the and/or radio buttons, in that order.
      _elementConditionButtons.ApplyTemplate();
      if (_elementConditionButtons.ContentTemplate.FindName("Conditions", _elementConditionButtons) is Grid conditions)
      {
        _andCondition = conditions.Children[0] as RadioButton;
        _orCondition = conditions.Children[1] as RadioButton;
        // The group name is unique per row, for example "Price" + index 2 gives "Price2". This
        // stops rows from unchecking each other's and/or choice.
        _andCondition.GroupName
          = _orCondition.GroupName
          = Filter.PropertyName + Filter.CombinationExpressions.IndexOf(Expression);
        InvalidateRadioButtons();
        _andCondition.Click += AndConditionOnClick;
        _orCondition.Click += OrConditionOnClick;
      }
    }

    /// <summary>
    /// Refreshes radio buttons.
    /// </summary>
    private void InvalidateRadioButtons()
    {
      // And/or can only be chosen once the row has a value.
      _andCondition.IsEnabled
        = _orCondition.IsEnabled
          = IsExpressionHasValue;
      // Without a nested combination, both buttons are cleared whatever FilterCombination holds.
      if (IsExpressionHasCombinationExpression)
      {
        _andCondition.IsChecked = Expression.FilterCombination == C1.DataCollection.FilterCombination.And;
        _orCondition.IsChecked = Expression.FilterCombination == C1.DataCollection.FilterCombination.Or;
      }
      else
        _andCondition.IsChecked
          = _orCondition.IsChecked = false;
    }

    /// <summary>
    /// Refreshes viewing.
    /// </summary>
    protected void InvalidateView()
    {
      InvalidateRadioButtons();
      InvalidateDestroyButton();
    }

    /// <summary>
    /// Applies filter with delay.
    /// </summary>
    /// <returns>Task.</returns>
    protected async Task ApplyFilterWithDelay()
    {
      // A zero or negative delay applies the filter synchronously. A positive delay stores the
      // task so ConditionClick can wait for it.
      if (Filter.Delay > TimeSpan.Zero)
      {
        _ongoingFilteringTask = Filter.ApplyFilterWithDelayAsync(true);
        await _ongoingFilteringTask;
      }
      else
        Filter.ApplyFilter(true);
    }
    #endregion

    #region Events PathReversion

    /// <summary>
    /// Called when 'or' condition button was clicked.
    /// </summary>
    /// <param name="sender">component</param>
    /// <param name="e">args</param>
    private void OrConditionOnClick(object sender, System.Windows.RoutedEventArgs e)
    {
      ConditionClick(C1.DataCollection.FilterCombination.Or);
    }

    /// <summary>
    /// Called when 'and' condition button was clicked.
    /// </summary>
    /// <param name="sender">component</param>
    /// <param name="e">args</param>
    private void AndConditionOnClick(object sender, System.Windows.RoutedEventArgs e)
    {
      ConditionClick(C1.DataCollection.FilterCombination.And);
    }

    /// <summary>
    /// Starts completed so the first await in ConditionClick returns at once.
    /// </summary>
    private System.Threading.Tasks.Task _ongoingFilteringTask = System.Threading.Tasks.Task.CompletedTask;

    private async System.Threading.Tasks.Task ConditionClick(C1.DataCollection.FilterCombination type)
    {
      // The combination is stored before branching, so both paths see the new value.
      Expression.FilterCombination = type;
      // Only the last row appends a new row. Earlier rows just reapply the filter with the changed
      // combination.
      if (CanAdd())
      {
        // This approach is for correct working automatic filter apply if delay is changing.
        await _ongoingFilteringTask;

        Filter.AddCombinationExpression();
      }
      else
        ApplyFilterWithDelay();
    }

    /// <summary>
    /// Gets a value indicating whether a new combination expression can be added.
    /// </summary>
    private bool CanAdd()
    {
      // Example: with 3 rows, only index 2 returns true. With an empty list, both sides are -1, so
      // this also returns true.
      return Filter.CombinationExpressions.Count - 1 ==
        Filter.CombinationExpressions.IndexOf(Expression);
    }

    /// <summary>
    /// Called when destroy button was clicked.
    /// </summary>
    /// <param name="sender">component</param>
    /// <param name="e">args</param>
    private void ElementDestroyOnClick(object sender, System.Windows.RoutedEventArgs e)
    {
      Filter.RemoveCombinationExpression(Expression);
    }

    /// <summary>
    /// Called when 'menu item' button was clicked.
    /// </summary>
    /// <param name="sender">component</param>
    /// <param name="args">args</param>
    private async void OperationOnClick(object sender, C1.WPF.Core.SourcedEventArgs args)
    {
      // The item's Name must equal a FilterOperation name, otherwise Enum.Parse throws.
      var item = sender as C1MenuItem;

      // The header is copied from the clicked item so the caption changes without waiting for the
      // language callback.
      _elementFilterOperation.Header = item.Header;
      await ApplyFilterOperation((FilterOperation)Enum.Parse(typeof(FilterOperation), item.Name));
    }

    protected async Task ApplyFilterOperation(FilterOperation operation)
    {
      var op = Filter.FindOrCreateOperationExpression(Expression);
      op.FilterOperation = operation;
      // A row without a value is seeded with Filter.DefaultValue and pushed into the editor, and
      // the filter is not applied in this branch. A row that already has a value reapplies the
      // filter with the new operation.
      if (op.Value == null)
      {
        op.Value = Filter.DefaultValue;
        SetDefaultValue(op);
        InvalidateView();
      }
      else
        await ApplyFilterWithDelay();
    }
    #endregion
    #endregion

    #region Common

    /// <summary>
    /// Gets or sets a value indicating whether the filter is initialized.
    /// </summary>
    private bool IsUIInitialized { get; set; }

    /// <summary>
    /// Gets or sets context theme.
    /// </summary>
    internal C1.WPF.Core.ThemeEx Theme { get; set; }

    #endregion Common

    #region Dependency properties

    /// <summary>
    /// Identifies Filter dependency properties.
    /// </summary>
    public static readonly System.Windows.DependencyProperty FilterProperty;
    /// <summary>
    /// Identifies Expression dependency properties.
    /// </summary>
    public static readonly System.Windows.DependencyProperty ExpressionProperty;
    static ConditionalFilterItemPresenter()
    {
      // The change callbacks for Filter and Expression are empty. Setting either property after
      // load does not rewire handlers; only template application and Loaded do.
      FilterProperty = C1.WPF.Core.DependencyPropertyEx.Register<ConditionalFilterItemPresenter, C1.WPF.DataFilter.ConditionalFilter>(
        "Filter",
        (C1.WPF.DataFilter.ConditionalFilter)null,
        null,
        (c, o, n) =>
        {
        }
        ,
        false
      );
      ExpressionProperty = C1.WPF.Core.DependencyPropertyEx.Register<ConditionalFilterItemPresenter, CombinationExpression>(
        "Expression",
        (CombinationExpression)null,
        null,
        (c, o, n) =>
        {
        }
        ,
        false
      );
      // Each subclass overrides this again, so its own default style is used.
      System.Windows.FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(ConditionalFilterItemPresenter), new System.Windows.FrameworkPropertyMetadata(typeof(ConditionalFilterItemPresenter)));
    }
    #endregion Dependency properties

    #region Constructors

    /// <summary>
    /// Main constructor.
    /// </summary>
    public ConditionalFilterItemPresenter()
    {
      // The theme is taken once here and released in Dispose.
      Theme = ThemeEx.ForContext(this);
      C1.Util.Licensing.LicenseHelper.Validate(typeof(ConditionalFilterItemPresenter), this);
      InitializeModel();
    }

    #endregion Constructors

    /// <summary>
    /// Called when the control template gets applied.
    /// </summary>
    public override void OnApplyTemplate()
    {
      // When the template is reapplied, handlers are removed from the old parts before the new
      // parts replace them.
      if (IsUIInitialized)
      {
        FinalizeUI();
      }
      base.OnApplyTemplate();
      // Set before InitializeUI so the following Loaded does not initialize a second time.
      IsUIInitialized = true;
      // A missing or mistyped template part becomes null here.
      _elementFilterOperation = this.GetTemplateChild("FilterOperation") as C1.WPF.Menu.C1MenuItem;
      _elementConditionButtons = this.GetTemplateChild("ConditionButtons") as System.Windows.Controls.ContentPresenter;
      _elementValue = this.GetTemplateChild("Value") as System.Windows.Controls.Control;
      _elementDestroy = this.GetTemplateChild("Destroy") as C1.WPF.Core.C1Button;
      InitializeUI();
    }

    #region IComponent (Site, IsDisposed, Disposed, Dispose)

    /// <summary>
    /// Gets a value indicating whether the control has been disposed.
    /// </summary>
    public bool IsDisposed { get; private set; }

    /// <summary>
    /// Gets or sets the site of this component.
    /// </summary>
    public System.ComponentModel.ISite Site { get; set; }

    /// <summary>
    /// Raised when the component is disposed.
    /// </summary>
    public event EventHandler Disposed;

    /// <summary>
    /// Releases all resources used by the component.
    /// </summary>
    public void Dispose()
    {
      // UI is finalized only if it was initialized. Disposed is raised on every call.
      if (IsUIInitialized)
      {
        FinalizeUI();
        IsUIInitialized = false;
      }

      Theme?.Dispose();
      Theme = null;

      IsDisposed = true;
      Disposed?.Invoke(this, new EventArgs());
    }

    #endregion IComponent (Site, IsDisposed, Disposed, Dispose)

    #region Initialize

    /// <summary>
    /// Initializes model.
    /// </summary>
    private void InitializeModel()
    {
      Loaded += ConditionalFilterItemPresenterOnLoaded;
      Unloaded += ConditionalFilterItemPresenterOnUnloaded;
    }

    /// <summary>
    /// Initializes details (called on Filter, Expression or template changed).
    /// </summary>
    private void InitializeUI()
    {
      // Ensures the row has an operation expression before the parts read it. Filter and
      // Expression must both be set by the time this runs.
      Filter.FindOrCreateOperationExpression(Expression);
      InitializeDestroyButtons();
      InitializeConditionButtons();
      InitializeFilterOperationMenu();
      InitializeValueInput();
      // Subscribed last, after every part has been wired, so expression changes refresh
      // initialized controls.
      Expression.PropertyChanged += ExpressionsOnPropertyChanged;
    }

    /// <summary>
    /// Deinitializes UI (called from item Presenter Collection in OnApplyTemplate, Dispose).
    /// </summary>
    private void FinalizeUI()
    {
      DetachEvents();
    }
    #endregion Initialize

    #region Public Properties
    /// <summary>
    /// Gets or sets <see cref="C1.WPF.DataFilter.ConditionalFilter" />.
    /// </summary>
    public C1.WPF.DataFilter.ConditionalFilter Filter
    {
      get { return (C1.WPF.DataFilter.ConditionalFilter)GetValue(FilterProperty); }
      set { SetValue(FilterProperty, value); }
    }

    /// <summary>
    /// Gets or sets <see cref="C1DependencyProperty" /> <see cref="CombinationExpression" />.
    /// </summary>
    public CombinationExpression Expression
    {
      get { return (CombinationExpression)GetValue(ExpressionProperty); }
      set { SetValue(ExpressionProperty, value); }
    }
    #endregion Public Properties
  }
}
