using System;
using System.Globalization;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;

namespace C1.Xaml
{
  /// <summary>
  /// Represents the items of <see cref="C1ListViewer"/>.
  /// </summary>
  [TemplateVisualState(Name = "Preview", GroupName = "PreviewStates")]
  [TemplateVisualState(Name = "Full", GroupName = "PreviewStates")]
  [TemplateVisualState(Name = "Normal", GroupName = "CommonStates")]
  [TemplateVisualState(Name = "Disabled", GroupName = "CommonStates")]
  public class C1ListViewerItem : ContentControl
  {
    /// <summary>
    /// Gets the state of this item.
    /// </summary>
    public static readonly DependencyProperty StateProperty;

    /// <summary>
    /// Gets the C1ListViewerItem.PreviewContent dependency property.
    /// </summary>
    public static readonly DependencyProperty PreviewContentProperty;

    /// <summary>
    /// Gets the C1ListViewerItem.PreviewContentTemplate dependency property.
    /// </summary>
    public static readonly DependencyProperty PreviewContentTemplateProperty;

    internal bool _isLoaded;

    static C1ListViewerItem()
    {
      // Default is Full. An item whose State is never set shows its full content, and the State
      // callback does not run for that default value.
      StateProperty = DependencyProperty.Register(
          "State", typeof(C1ListBoxItemState), typeof(C1ListViewerItem),
          new PropertyMetadata(C1ListBoxItemState.Full, OnStatePropertyChanged));

      PreviewContentProperty = DependencyProperty.Register(
          "PreviewContent", typeof(object), typeof(C1ListViewerItem), null);

      PreviewContentTemplateProperty = DependencyProperty.Register(
          "PreviewContentTemplate", typeof(DataTemplate), typeof(C1ListViewerItem), null);
    }

    /// <summary>
    /// Changes the visual state of the C1ListViewerItem
    /// when the State property changes.
    /// </summary>
    protected void ChangeVisualStatePreview(bool useTransitions)
    {
      // Any State other than Preview maps to the Full visual state.
      if (this.State == C1ListBoxItemState.Preview)
      {
        VisualStateHelper.GoToState(this, "Preview", useTransitions);
      }
      else
      {
        VisualStateHelper.GoToState(this, "Full", useTransitions);
      }
    }

    /// <summary>
    /// Changes the visual state of the C1ListViewerItem
    /// based on the transition logic contained in it.
    /// Currently visual states (Normal and Disabled)
    /// of C1ListViewerItem are based on IsEnabled property changed event handler.
    /// </summary>
    protected void ChangeVisualStateCommon(bool useTransitions)
    {
      // IsEnabled
      if (this.IsEnabled)
      {
        VisualStateHelper.GoToState(this, "Normal", useTransitions);
      }
      else
      {
        VisualStateHelper.GoToState(this, "Disabled", useTransitions);
      }
    }

    /// <summary>
    /// Gets a value indicating whether the C1ListViewerItem has been prepared.
    /// </summary>
    internal bool IsPrepared
    {
      get;
      set;
    }

    /// <summary>
    /// Gets or sets a value indicating whether the item is in the preview or full state.
    /// </summary>
    public C1ListBoxItemState State
    {
      get
      {
        return(C1ListBoxItemState)GetValue(StateProperty);
      }

      set
      {
        SetValue(StateProperty, value);
      }
    }

    /// <summary>
    /// Property-changed callback for State. Always replays the transition (useTransitions true), so
    /// a State change after load animates between Preview and Full. The cast assumes d is a
    /// C1ListViewerItem, which the registration in the static constructor guarantees.
    /// </summary>
    private static void OnStatePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      (d as C1ListViewerItem).ChangeVisualStatePreview(true);
    }

    /// <summary>
    /// Gets or sets the content of the PreviewContentPresenter.
    /// </summary>
    public object PreviewContent
    {
      get
      {
        return GetValue(PreviewContentProperty);
      }

      set
      {
        SetValue(PreviewContentProperty, value);
      }
    }

    /// <summary>
    /// Gets or sets the template that is used to display the PreviewContent portion of the control.
    /// </summary>
    public DataTemplate PreviewContentTemplate
    {
      get
      {
        return (DataTemplate)GetValue(PreviewContentTemplateProperty);
      }

      set
      {
        SetValue(PreviewContentTemplateProperty, value);
      }
    }

    /// <summary>
    /// When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass)
    /// call ApplyTemplate. In simplest terms, this means the method is called just before a UI element displays in an application.
    /// For more information, see Remarks.
    /// </summary>
    protected override void OnApplyTemplate()
    {
      string invalidTemplateErrorString = string.Empty;

      base.OnApplyTemplate();

      this.IsEnabledChanged -= OnIsEnabledChanged;
      this.IsEnabledChanged += OnIsEnabledChanged;

      // _isLoaded is set before validation and cleared again on failure, so it ends true only when
      // the template applied without errors.
      this._isLoaded = true;

      if (!string.IsNullOrEmpty(invalidTemplateErrorString))
      {
        this._isLoaded = false;

        // With no template there are no visual states to validate against, so return quietly with
        // _isLoaded left false.
        if (this.Template == null)
        {
          return;
        }

        // At design time the designer must still render, so an invalid template leaves the item
        // unloaded instead of throwing.
        if (!PlatformIndependent.IsInDesignMode(this))
        {
          throw new InvalidOperationException(
            string.Format(
            CultureInfo.InvariantCulture,
            "Template cannot be applied to C1ListViewerItem.\nDetails: {0}",
            invalidTemplateErrorString));
        }
      }
      else
      {
        // Initial states are applied without transitions, so a freshly templated item appears
        // directly in its current State and enabled look instead of animating from the template
        // defaults. Preview runs before Common, but they belong to separate state groups, so the
        // order does not change the result.
        ChangeVisualStatePreview(false);
        ChangeVisualStateCommon(false);
      }
    }

    /// <summary>
    /// Handler for IsEnabled changes. Switches between Normal and Disabled with transitions, after
    /// the template has set the initial look without them.
    /// </summary>
    private void OnIsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
      ChangeVisualStateCommon(true);
    }
  }
}
