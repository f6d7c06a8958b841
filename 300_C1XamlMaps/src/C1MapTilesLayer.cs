using System;
using System.Globalization;

using Windows.UI.Xaml;
using Windows.UI.Xaml.Media.Animation;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Data;
using Windows.Foundation;

namespace C1.Xaml.Maps
{
  /// <summary>
  /// Control allows you to display map tiles.
  /// </summary>
  public partial class C1MapTilesLayer
  {
    #region ctor

    /// <summary>
    /// Initializes a new instance of the <see cref="C1MapTilesLayer"/> class.
    /// </summary>
    public C1MapTilesLayer()
    {
      // Selects the default template keyed by this type.
      DefaultStyleKey = typeof(C1MapTilesLayer);

      // apply defaults
      SetCustomDefaultValues();
    }
    #endregion

    #region control template

    #region  overrides
    /// <summary>
    /// Handles changes to the template.
    /// </summary>
    protected override void OnApplyTemplate()
    {
      string errors = string.Empty;

      // invokes after template is applied.
      base.OnApplyTemplate();

      // allow style changes to update visual state
      _isLoaded = true;


      _elementRoot = GetTemplateChild<Panel>(RootElementName, true, ref errors);
      if (_elementRoot != null)
      {
        // The source may have been set before the template was applied, so the tile image is built
        // here too.
        InitializeRootPart();
      }

      // if missing any required template items, throw
      if (!String.IsNullOrEmpty(errors))
      {
        _isLoaded = false;

        // Without a template there are no parts, so it returns without throwing. The designer is
        // not made to throw either.
        if (Template == null)
        {
          // missing template -- return quietly
          return;
        }
        else if (!PlatformIndependent.IsInDesignMode(this))
        {
          throw new InvalidOperationException(
            string.Format(CultureInfo.InvariantCulture, "Template cannot be applied to C1MapTilesLayer.\nDetails: {0}", errors)
            );
        }
      }

    }

    private T GetTemplateChild<T>(string childName, bool required, ref string errors) where T: class
    {
      // Problems are collected in errors instead of being thrown. A missing or wrongly typed part
      // comes back as null.
      DependencyObject child = GetTemplateChild(childName);

      // FrameworkTemplate::FindName does NOT throw an InvalidOperationException if the child was not
      // found.  It only throws an ArgumentException if there is a type mismatch.
      // VerifyTemplateChild accomodates these expectations.
      //
      ApplyTemplateHelper.VerifyTemplateChild(
        typeof(T),
        "template part",
        childName,
        child,
        required,
        ref errors
        );

      return child as T;
    }

    private static T GetTemplateChildResource<T>(FrameworkElement root, string resourceName, bool required, ref string errors) where T:class
    {
      // The resource is looked up in the root element's own resources only.
      object resource = root.Resources[resourceName];

      ApplyTemplateHelper.VerifyTemplateChild(
        typeof(T),
        "resource",
        resourceName,
        resource,
        required,
        ref errors
        );

      return resource as T;
    }
    private static Storyboard GetTemplateChildResource(FrameworkElement root, string resourceName, bool required, ref string errors)
    {
      return GetTemplateChildResource<Storyboard>(root, resourceName, required, ref errors);
    }
    #endregion

    #endregion
  }
}
