using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;

namespace C1.WPF
{
  public partial class C1NumericBox
  {
    #region Template elements
    /// <summary>
    /// Text element name.
    /// </summary>
    [SuppressMessage("Microsoft.Usage", "CA2211:NonConstantFieldsShouldNotBeVisible")]
    internal const string TextElementName = "Text";

    /// <summary>
    /// Text element.
    /// </summary>
    [SuppressMessage("Microsoft.Usage", "CA2211:NonConstantFieldsShouldNotBeVisible")]
    internal C1TextBoxBase _elementText;

    /// <summary>
    /// Increase element name.
    /// </summary>
    [SuppressMessage("Microsoft.Usage", "CA2211:NonConstantFieldsShouldNotBeVisible")]
    internal const string IncreaseElementName = "Increase";

    /// <summary>
    /// Increase element.
    /// </summary>
    [SuppressMessage("Microsoft.Usage", "CA2211:NonConstantFieldsShouldNotBeVisible")]
    internal RepeatButton _elementIncrease;

    /// <summary>
    /// Decrease element name.
    /// </summary>
    [SuppressMessage("Microsoft.Usage", "CA2211:NonConstantFieldsShouldNotBeVisible")]
    internal const string DecreaseElementName = "Decrease";

    /// <summary>
    /// Decrease element.
    /// </summary>
    [SuppressMessage("Microsoft.Usage", "CA2211:NonConstantFieldsShouldNotBeVisible")]
    internal RepeatButton _elementDecrease;
    #endregion Template elements


    #region Template

    /// <summary>
    /// Invoked whenever application code or internal processes (such as a rebuilding layout pass) call ApplyTemplate.
    /// </summary>
    public override void OnApplyTemplate()
    {
      // GetTemplateChild appends a message here for every required part that is missing.
      string errors = string.Empty;
      base.OnApplyTemplate();

      // Get parts...
      _elementText = GetTemplateChild<C1TextBoxBase>(TextElementName, true, ref errors);
      if (_elementText != null)
        InitializeTextPart();

      _elementIncrease = GetTemplateChild<RepeatButton>(IncreaseElementName, false, ref errors);
      if (_elementIncrease != null)
        InitializeIncreasePart();

      _elementDecrease = GetTemplateChild<RepeatButton>(DecreaseElementName, false, ref errors);
      if (_elementDecrease != null)
        InitializeDecreasePart();

      // Check for missing parts and update visual states...
      if (!string.IsNullOrEmpty(errors))
      {
        // A missing part with no template is tolerated. At runtime it throws, but not in the
        // designer.
        if (Template == null)
          //We are inside style
          return;

        if (!PlatformIndependent.IsInDesignMode(this))
        {
          // Only check for parts at runtime (when not in DesignMode).
          throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture,
            "Template cannot be applied to C1NumericBox.\nDetails: {0}", errors));
        }
      }
      else
      {
        // If there are no errors, the parts exist for sure and visual states should be ok.
        ChangeVisualStateButtonsVisibility(false);
        ChangeVisualStateCommon(false);
        ChangeVisualStateFocus(false);

        OnAfterApplyTemplate();
      }
    }

    /// <summary>
    /// Returns null when the part is missing or of the wrong type, after recording the problem.
    /// </summary>
    [SuppressMessage("Microsoft.Reliability", "CA2000")]
    private T GetTemplateChild<T>(string childName, bool required, ref string errors)
      where T : class
    {
      DependencyObject obj = GetTemplateChild(childName);
      ApplyTemplateHelper.VerifyTemplateChild(
        typeof(T),
        "template part",
        childName,
        obj,
        required,
        ref errors);
      return obj as T;
    }

    private static T GetTemplateChildResource<T>(FrameworkElement root, string resourceName, bool required, ref string errors) where T : class
    {
      object resource = root.Resources[resourceName];
      ApplyTemplateHelper.VerifyTemplateChild(
        typeof(T),
        "resource",
        resourceName,
        resource,
        required,
        ref errors);
      return resource as T;
    }

    private static Storyboard GetTemplateChildResource(FrameworkElement root, string resourceName, bool required, ref string errors)
    {
      return GetTemplateChildResource<Storyboard>(root, resourceName, required, ref errors);
    }
    #endregion Template

    #region Overrides

#pragma warning disable RCS1213 // Remove unused member declaration.
    /// <summary>
    /// Invoked whenever the value of a dependency property on this control changes.
    /// </summary>
    protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
    {
      base.OnPropertyChanged(e);
      if (e.Property == IsMouseOverProperty)
        OnIsMouseOverPropertyChanged(this, e);
    }
#pragma warning restore RCS1213 // Remove unused member declaration.

    #endregion Overrides
  }
}
