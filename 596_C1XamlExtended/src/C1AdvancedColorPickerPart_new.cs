/*
 * Builds the control from its template: each named part is fetched and checked, the parts that
 * were found are wired up, and then either the post-template sync runs or the collected errors
 * disable the control and, outside design mode, are thrown. Small helpers look up template
 * children and resources and pass each through the shared error check.
 */
using System;
using Windows.Foundation;
using Windows.Foundation.Collections;
using Windows.UI;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Automation.Peers;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Animation;
using System.Globalization;

namespace C1.Xaml.Extended
{
  public partial class C1AdvancedColorPickerPart : Control
  {
    #region Template handling

    /// <summary>
    /// Invoked whenever application code or internal processes (such as a rebuilding layout pass) call ApplyTemplate. In simplest terms, this means the method is called just before a UI element displays in an application.
    /// </summary>
    protected override void OnApplyTemplate()
    {
      // Get parts

      string errors = string.Empty;

      base.OnApplyTemplate();

      // Marked loaded before the lookups and cleared again below if any error was recorded, which
      // keeps UpdatePad away from parts that were not found.
      _isLoaded = true;

      // Every part is required; each lookup passes errors to the helper and the check below runs
      // only after all four, so a single message can cover every part that failed.
      _elementPreview = GetTemplateChild<C1CheckeredBorder>(C1AdvancedColorPickerPart.PreviewElementName, true, ref errors);
      _elementInputWeb = GetTemplateChild<C1HexColorBox>(C1AdvancedColorPickerPart.InputWebElementName, true, ref errors);
      if (_elementInputWeb != null)
      {
        this.InitializeInputWebPart();
      }
      _elementSpectrum = GetTemplateChild<C1SpectrumColorPicker>(C1AdvancedColorPickerPart.SpectrumElementName, true, ref errors);
      if (_elementSpectrum != null)
      {
        this.InitializeSpectrumPart();
      }
      _elementOkButton = GetTemplateChild<Button>(C1AdvancedColorPickerPart.OkButtonElementName, true, ref errors);
      if (_elementOkButton != null)
      {
        this.InitializeOkButtonPart();
      }

      // Any recorded error disables the control; without a template, or in design mode, it returns
      // quietly, and otherwise it throws with the collected details.
      if (!string.IsNullOrEmpty(errors))
      {
        _isLoaded = false;
        if (Template == null)
          // design-time
          return;

        if (!PlatformIndependent.IsInDesignMode(this))
          throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture,
          "Template cannot be applied to C1AdvancedColorPickerPart.\nDetails: {0}", errors));
      }
      else
      {
        this.OnAfterApplyTemplate();
      }
    }


    /// <summary>
    /// Wraps the framework lookup: the helper checks the child against T and required, and the cast
    /// yields null if the child is absent or of another type.
    /// </summary>
    private T GetTemplateChild<T>(string childName, bool required, ref string errors)
            where T : class
    {
      DependencyObject obj = base.GetTemplateChild(childName);
      ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, obj, required, ref errors);
      return obj as T;
    }

    /// <summary>
    /// Same check for an entry in a root element's Resources dictionary, looked up by key.
    /// </summary>
    private static T GetTemplateChildResource<T>(FrameworkElement root, string resourceName, bool required, ref string errors)
        where T : class
    {
      object resource = root.Resources[resourceName];
      ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource", resourceName, resource, required, ref errors);
      return resource as T;
    }

    /// <summary>
    /// Storyboard-typed shortcut for the generic resource lookup.
    /// </summary>
    private static Storyboard GetTemplateChildResource(FrameworkElement root, string resourceName, bool required, ref string errors)
    {
      return C1AdvancedColorPickerPart.GetTemplateChildResource<Storyboard>(root, resourceName, required, ref errors);
    }
    #endregion Template handling
  }
}
