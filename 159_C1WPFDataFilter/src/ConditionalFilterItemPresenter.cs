/*
 * A WPF control that edits one combination expression of a ConditionalFilter. It offers an
 * operation menu, And/Or buttons, a value editor and a destroy button. OnApplyTemplate fetches the
 * template parts and InitializeUI subscribes to their events. FinalizeUI removes those
 * subscriptions; it runs when the template is applied again and on Dispose. Choosing an operation
 * writes it into the operation expression that Filter finds or creates. It then either seeds a
 * default value or re-runs filtering, with a delay when Filter.Delay is positive. Filter and
 * Expression must be set before the template is applied, because InitializeUI dereferences both.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using C1.CodeGeneration;
using C1.DataCollection;
using C1.WPF.Core;
using C1.WPF.DataFilter.Resources;
using C1.WPF.Input;
using C1.WPF.Menu;

namespace C1.WPF.DataFilter
{
  /// <summary>
  /// Presents <see cref="ConditionalFilter"/> control to the UI.
  /// </summary>
  [C1Control]
  [C1TemplatePart(Name = "FilterOperation", Type = typeof(C1MenuItem))]
  [C1TemplatePart(Name = "ConditionButtons", Type = typeof(ConditionButtonsControl))]
  [C1TemplatePart(Name = "Value", Type = typeof(Control))]
  [C1TemplatePart(Name = "Destroy", Type = typeof(C1Button))]
  public class ConditionalFilterItemPresenter : Control, IFilterPresenter, IDisposable
  {
    #region fields

    /// <summary>
    /// Holds the latest delayed filtering task so ConditionClick can wait for it before adding an
    /// expression; it starts completed, so awaiting it before any filtering returns at once.
    /// </summary>
    private Task _ongoingFilteringTask = Task.CompletedTask;

    /// <summary>
    /// Created in InitializeUI; its callback refreshes the localized menu headers whenever the
    /// culture changes.
    /// </summary>
    private LanguageChangeNotifier _langNotifier;

    #endregion

    #region Constructors and Destructor

    /// <summary>
    /// Initializes a new instance of the <see cref="ConditionalFilterItemPresenter" /> class.
    /// </summary>
    public ConditionalFilterItemPresenter()
    {
      C1.Util.Licensing.LicenseHelper.Validate(typeof(ConditionalFilterItemPresenter), this);
    }

    #endregion

    #region Proeprties

    protected Control ElementValue => this._elementValue;

    /// <summary>
    /// True only when the first child of Expression is an OperationExpression with a non-null
    /// Value; an empty child list or another first child gives false.
    /// </summary>
    protected bool IsExpressionHasValue
    {
      get
      {
        if (this.Expression.Expressions.Count > 0 && this.Expression.Expressions[0] is OperationExpression operation)
          return operation.Value != null;
        return false;
      }
    }

    /// <summary>
    /// True when any child of Expression is a nested CombinationExpression, which decides whether
    /// the And/Or buttons show a checked state.
    /// </summary>
    private bool IsExpressionHasCombinationExpression 
    {
      get
      {
        return this.Expression.Expressions.FirstOrDefault(item => item is CombinationExpression) != null;
      }
    }

    #endregion

    #region Helper functions

    private void ExpressionsOnPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      this.InvalidateView();
    }

    void IFilterPresenter.FinalizeUI() => this.FinalizeUI();

    /// <summary>
    /// Hook for derived presenters, called right after ApplyFilterOperation assigns
    /// Filter.DefaultValue; the base version leaves op unchanged.
    /// </summary>
    protected virtual void SetDefaultValue(OperationExpression op)
    {
    }

    private void UpateDestroyButton()
    {
      // The destroy button is enabled only once the expression holds a value.
      this._elementDestroy.IsEnabled = this.IsExpressionHasValue;
    }

    private void UpdateConditionButtons()
    {
      // Both buttons are enabled only with a value; without a nested combination neither is
      // checked, even if FilterCombination is set.
      this._elementConditionButtons.IsOrEnabled = this._elementConditionButtons.IsAndEnabled = IsExpressionHasValue;
      if (IsExpressionHasCombinationExpression)
      {
        this._elementConditionButtons.IsAndChecked = this.Expression.FilterCombination == FilterCombination.And;
        this._elementConditionButtons.IsOrChecked = this.Expression.FilterCombination == FilterCombination.Or;
      }
      else
      {
        this._elementConditionButtons.IsOrChecked = this._elementConditionButtons.IsAndChecked = false;
      }
    }

    protected void InvalidateView()
    {
      this.UpdateConditionButtons();
      this.UpateDestroyButton();
    }

    /// <summary>
    /// With a positive Delay the task is stored before being awaited so a pending And/Or click can
    /// wait on it; zero or a negative delay filters at once.
    /// </summary>
    protected async Task ApplyFilterWithDelay()
    {
      if (this.Filter.Delay>TimeSpan.Zero)
      {
        this._ongoingFilteringTask = Filter.ApplyFilterWithDelayAsync(true);
        await _ongoingFilteringTask;
      }
      else
      {
        Filter.ApplyFilter(true);
      }
    }

    #endregion

    #region Events overrides

    private void OrConditionOnClick(object sender, EventArgs e)
    {
      ConditionClick(FilterCombination.Or);
    }

    private void AndConditionOnClick(object sender, EventArgs e)
    {
      ConditionClick(FilterCombination.And);
    }

    /// <summary>
    /// The combination is set before branching so both paths use it. Only the last expression in
    /// the list appends a new one, after pending delayed filtering ends; an earlier expression just
    /// re-applies the filter.
    /// </summary>
    private async Task ConditionClick(FilterCombination type)
    {
      this.Expression.FilterCombination = type;
      if (this.CanAdd())
      {
        await _ongoingFilteringTask;
        Filter.AddCombinationExpression();
      }
      else
      {
        ApplyFilterWithDelay();
      }

    }

    private bool CanAdd()
    {
      // With three expressions only the one at index 2 passes; an Expression missing from the list
      // gives IndexOf -1, which matches only when the list is empty.
      return Filter.CombinationExpressions.Count - 1 == Filter.CombinationExpressions.IndexOf(this.Expression);
    }

    private void ElementDestroyOnClick(object sender, RoutedEventArgs e)
    {
      Filter.RemoveCombinationExpression(this.Expression);
    }

    private async void OperationOnClick(object sender, SourcedEventArgs e)
    {
      var selectedItem = sender as C1MenuItem;
      this._elementFilterOperation.Header = selectedItem.Header;
      // Each menu item's Name must be a FilterOperation member name, or Enum.Parse throws; the
      // chosen Header is copied to the top item so it shows the current operation.
      await ApplyFilterOperation((FilterOperation)Enum.Parse(typeof(FilterOperation), selectedItem.Name));
    }

    protected async Task ApplyFilterOperation(FilterOperation operation)
    {
      var op = Filter.FindOrCreateOperationExpression(Expression);
      op.FilterOperation = operation;
      // A fresh operation gets Filter.DefaultValue and a button refresh without filtering; an
      // operation that already has a value re-runs the filter.
      if (op.Value == null)
      {
        op.Value = Filter.DefaultValue;
        SetDefaultValue(op);
        this.InvalidateView();
      }
      else
      {
        await ApplyFilterWithDelay();
      }
    }

    #endregion

    #region DependencyProperties

    /// <summary>
    /// Gets / sets the filter for presenter.
    /// </summary>
    public ConditionalFilter Filter
    {
      get { return (ConditionalFilter)GetValue(FilterProperty); }
      set { SetValue(FilterProperty, value); }
    }

    /// <summary>
    /// Backing field for `Filter` dependency property.
    /// </summary>
    [C1DependencyProperty]
    public ConditionalFilter _filter;

    /// <summary>
    /// Gets / sets the expression for presenter.
    /// </summary>
    public CombinationExpression Expression
    {
      get { return (CombinationExpression)GetValue(ExpressionProperty); }
      set { SetValue(ExpressionProperty, value); }
    }

    /// <summary>
    /// Backing field for `Expression` dependency property.
    /// </summary>
    [C1DependencyProperty]
    private CombinationExpression _expression;

    /// <summary>
    /// Identifies the <see cref="Filter"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty FilterProperty = DependencyPropertyEx.Register<ConditionalFilterItemPresenter, ConditionalFilter>(nameof(Filter), null);

    /// <summary>
    /// Identifies the <see cref="Expression"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty ExpressionProperty = DependencyPropertyEx.Register<ConditionalFilterItemPresenter, CombinationExpression>(nameof(Expression), null);

    #endregion

    #region Elements

    /// <summary>
    /// ElementFilterOperation for C1MenuItem
    /// </summary>
    private C1MenuItem _elementFilterOperation;

    /// <summary>
    /// ElementConditionButtons for ConditionButtonsControl
    /// </summary>
    private ConditionButtonsControl _elementConditionButtons;

    /// <summary>
    /// ElementValue for Control
    /// </summary>
    private Control _elementValue;

    /// <summary>
    /// ElementDestroy for C1Button
    /// </summary>
    private C1Button _elementDestroy;
    private bool IsUIInitialized
    {
      get;
      set;
    }

    #endregion

    #region Initialization

    static ConditionalFilterItemPresenter()
    {
      // Points the control at its default style, which supplies the template holding the four
      // named parts.
      DefaultStyleKeyProperty.OverrideMetadata(typeof(ConditionalFilterItemPresenter), new FrameworkPropertyMetadata(typeof(ConditionalFilterItemPresenter)));
    }

    /// <inheritdoc />
    /// <summary>
    /// Release unmanaged resources before reclaiming memory.
    /// </summary>
    ~ConditionalFilterItemPresenter()
    {
      // false skips managed cleanup, because other objects may already be finalized.
      this.Dispose(false);
    }

    /// <inheritdoc />
    public override void OnApplyTemplate()
    {
      // On a repeated template application, handlers are detached from the old parts first, so
      // none stay attached to parts that are no longer shown.
      if (IsUIInitialized)
        FinalizeUI();
      base.OnApplyTemplate();
      IsUIInitialized = true;

      // These as-casts yield null for a missing or mismatched part, and InitializeUI then
      // dereferences them.
      _elementFilterOperation = GetTemplateChild("FilterOperation") as C1MenuItem;
      _elementConditionButtons = GetTemplateChild("ConditionButtons") as ConditionButtonsControl;
      _elementValue = GetTemplateChild("Value") as Control;
      _elementDestroy = GetTemplateChild("Destroy") as C1Button;

      InitializeUI();
    }
    #endregion Initialization

    #region IDisposable

    public bool IsDisposed { get; private set; }

    public void Dispose()
    {
      this.Dispose(true);
      GC.SuppressFinalize(this);
    }

    /// <summary>
    ///  Dispose-pattern implementation.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
      // The IsDisposed guard turns repeated Dispose calls into no-ops.
      if (!this.IsDisposed)
      {
        if(disposing)
        {
        // free managed resources
        if (IsUIInitialized)
        {
          // Handlers are detached before the parts are disposed and cleared.
          FinalizeUI();
          IsUIInitialized = false;
        }

        _elementFilterOperation?.Dispose();
              _elementConditionButtons?.Dispose();
              _elementDestroy?.Dispose();
              _elementFilterOperation = null;
              _elementConditionButtons = null;
              _elementValue = null;
              _elementDestroy = null;
              
        }

        this.IsDisposed = true;
      }
    }

    #endregion

    #region Internal logic

    private void InitializeUI()
    {
      // Ensures an operation expression exists before UpateDestroyButton inspects the first child.
      Filter.FindOrCreateOperationExpression(this.Expression);

      this.UpateDestroyButton();

      // Click on Button event
      this._elementDestroy.Click += this.ElementDestroyOnClick;
      this._elementConditionButtons.AndClicked += this.AndConditionOnClick;
      this._elementConditionButtons.OrClicked += this.OrConditionOnClick;

      var op = Filter.FindOrCreateOperationExpression(Expression);
      // The callback switches the resource culture and reads each header by reflection from the
      // resource property named after the current operation or menu item; an item without a
      // matching property gets a null header.
      _langNotifier = new LanguageChangeNotifier(this, (c) =>
      {
        C1.WPF.DataFilter.Resources.Resources.Culture = c;
        var type = typeof(C1.WPF.DataFilter.Resources.Resources);
        this._elementFilterOperation.Header = (string)type.GetProperty(op.FilterOperation.ToString()).GetValue(null);
        foreach (C1MenuItem m in this._elementFilterOperation.MenuItems)
        {
          m.Header = (string)type.GetProperty(m.Name)?.GetValue(null);
        }
      });

      // Only the top-level items of the operation menu get the click handler.
      foreach (C1MenuItem item in this._elementFilterOperation.Items)
      {
        item.Click += OperationOnClick;
      }

      // Any property change on Expression re-syncs the And/Or and destroy buttons.
      this.Expression.PropertyChanged += ExpressionsOnPropertyChanged;

      this.UpdateConditionButtons();
    }

    /// <summary>
    /// Mirrors InitializeUI and must run while the same parts and Expression are still in place, or
    /// the handlers stay attached.
    /// </summary>
    private void FinalizeUI()
    {
      this.Expression.PropertyChanged -= ExpressionsOnPropertyChanged;

      foreach (C1MenuItem item in this._elementFilterOperation.Items)
      {
        item.Click -= OperationOnClick;
      }

      this._elementDestroy.Click -= ElementDestroyOnClick;
      this._elementConditionButtons.AndClicked -= AndConditionOnClick;
      this._elementConditionButtons.OrClicked -= OrConditionOnClick;
    }

    #endregion Internal logic
  }
}
