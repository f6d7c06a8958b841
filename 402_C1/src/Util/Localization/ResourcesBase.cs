using System;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Resources;
#if !WINFORMS // the Windows Forms report (476's net48 target) looks for no WPF application: Mono has no WPF
using System.Windows;
#endif
using System.Text.RegularExpressions;

namespace C1.Util.Localization
{
  /// <summary>
  /// Provides base functionality for localized Resource classes.
  /// </summary>
  /// <typeparam name="R">Type of Resource class</typeparam>
  public class ResourcesBase<R> where R : ResourcesBase<R>, new()
  {
    // NOTE: we use a "custom" implementation for the ResourceManager property here.
    // If we simply used the auto-generated implementation, complie- and runtime APIs
    // would not behave as expected: The compile-time support for the Assembly class and the runtime 
    // would use something totally different to lookup the resource sets (namely:
    // Assembly.GetManifestResourceNames). So whereas you would correctly get all cultures at the 
    // compile time for a given application using a control you wouldn't see any culture in the run
    // time.
    //
    // Furthermore we had the pb that the Runtime would try to compute the UI culture before the 
    // "Application.Current" object would have been initialized. At this moment, the control assembly
    // would already have been loaded. This resulted in invalid UICulture values. (Since the resource
    // manager instance was shared between all objects, only the first object accessing the resources
    // has the correct value!)
    //
    // Therefore we changed the implementation to use the ResourceManager class instead. Instead of 
    // using the auto-generated class we now manually look up the resource sets for the culture info
    // that is required. We try to lookup:
    // a) the resource set in the application assembly (= assembly that hosts the Application class
    // b) the resource set with the "standard" name that is located directly in the control assembly.
    //
    // Furthermore this implementation ensures that invalid cultures (e.g. "de-CH" that is not available
    // for the control assembly but exists for the hosting application) are resolved correctly. This
    // is done by traversing the Parents of the CultureInfo object.
    //
    // NOTE: The paragraph above is not true for Silverlight!
    // All resource files are compiled in the .xap; there are not any satellite assemblies (at least
    // by default). There are not any .resources.dll files available in the .xap, e.g. the
    // Assembly.GetSatelliteAssembly() method throws an exception that the satellite assembly cannot be
    // loaded (in fact, it tries to access the file de/somecontrol.resources.dll).
    // As a result, it is required to access resources from a different way:
    // 1) First, try to access resources from the user's application assembly. We get its assembly
    //    from the type of Application.Current.
    //    We then have to get the ResourceManager using the approprioate resource names then.
    // 2) Second, the resources will never be added to the application assembly (unless programmed as
    //    an application dev). The consequence is that our control will always use the en-US resources
    //    included in our just dll. Therefore, the resource names of the fallback resources, that are to
    //    be taken from the control assembly, are found using the same pattern as is used for the
    //    application resources to ensure that both resource names do not collide.
    //
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static ResourceManager ResourceManager
    {
      get
      {
        // Static fields are kept per closed generic type, so each resource class has its own
        // cached manager. It is rebuilt only when the current UI culture differs from the one it
        // was built for.
        if (object.ReferenceEquals(resourceMan, null) || (lastUsedCulture != CultureInfo.CurrentUICulture))
        {
          Assembly assembly = Assembly.GetExecutingAssembly();
          // For example MisaVia_Categories becomes MisaVia.Categories, which is the set
          // name searched in the application and control assemblies.
          string resName = typeof(R).Name.Replace("_", ".");
          ResourceManager rm = GetLocalizedResourceManager(assembly, resName);
          if (rm == null)
          {
            // Used when no localized set was found or Application.Current was null. The result is
            // cached, so it is not looked up again until the UI culture changes, even once
            // Application.Current exists.
            rm = new ResourceManager(
              "C1.Silverlight.Schedule.Resources." + resName,  // + ".Resources" is added by the ResourceManager!
              typeof(R).Assembly);
          }
          resourceMan = rm;
          lastUsedCulture = CultureInfo.CurrentUICulture;
        }
        return resourceMan;
      }
    }
    static ResourceManager resourceMan;
    /// <summary>
    /// Passed to every GetString call; while null, ResourceManager uses the current UI culture.
    /// </summary>
    protected static CultureInfo resourceCulture;
    static CultureInfo lastUsedCulture;

    [EditorBrowsable(EditorBrowsableState.Never)]
    public static CultureInfo Culture
    {
      get
      {
        return resourceCulture;
      }
      set
      {
        resourceCulture = value;
      }
    }

    #region Localized ResourceManager Helpers
    /// <summary>
    /// Returning null at the invariant culture ends the search loop, since its Parent is itself.
    /// </summary>
    private static CultureInfo GetParent(CultureInfo ci)
    {
      if (ci == null)
      {
        return null;
      }
      CultureInfo parent = ci.Parent;
      // On the InvariantCulture, Parent returns itself.
      if (ci.Equals(parent))
      {
        return null;
      }
      return parent;
    }

    private static ResourceManager GetLocalizedResourceManager(Assembly ctlAsm)
    {
      return GetLocalizedResourceManager(ctlAsm, ctlAsm.FullName.Split(',')[0]);
    }

    private static ResourceManager GetLocalizedResourceManager(Assembly ctlAsm, string resourceSetName)
    {
      // Without an Application object (or WPF) no search is made, and the caller falls back to the
      // control's own resources.
#if !WINFORMS
      if (Application.Current != null)
      {
        // we must only look for resource sets in the control assembly and the application's assembly.
        // (Resources of other assemblies would not be shard between different apps. Furthermore
        // different control versions would break the single assembly feature of .NET.)

        // (1) the Application's assembly
        Assembly appAsm = Application.Current.GetType().Assembly;

        // standard name as specified by Microsoft.
        string standardApp = string.Format("{0}.Resources.{1}", Application.Current.GetType().Namespace, resourceSetName);
        string ctlNamespace = ctlAsm.FullName.Split(',')[0];
        // Removes each dot together with the one digit after it, e.g. "A.B.5" becomes "A.B".
        ctlNamespace = Regex.Replace(ctlNamespace, @"\.\d", ""); // Silverlight Control: Remove Version
        string standardCtl = string.Format("{0}.Resources.{1}", ctlNamespace, resourceSetName);
        ResourceManager rmApp = new ResourceManager(standardApp, appAsm);
        ResourceManager rmCtl = new ResourceManager(standardCtl, ctlAsm);

        // Now finding the correct ResourceSet is a bit difficult!
        // The approach is as follows:
        // Whenever a invalid culture is passed to the GetResourceSet() method,
        // the ResourceManager will automatically fall back to the neutral culture (= Parent).
        // For this reason, we compare the parent culture names with the neutral
        // culture's name.
        // If the names are the same, we can assert that the application has NO
        // localized resources for the current UI culture.
        CultureInfo neutralUICulture = CultureInfo.CurrentUICulture;
        // From the specific culture towards the invariant one, the application's set is tried
        // before the control's at each level. For de-CH the order is app de-CH, control de-CH, app
        // de, control de. Parents are not tried here, so a more specific culture always wins over
        // a broader one.
        for (CultureInfo ci = neutralUICulture; ci != null; ci = GetParent(ci))
        {
          // did we reach the neutral culture already? Nothing would be found there
          if (ci == CultureInfo.InvariantCulture)
          {
            // last chance: the application assembly's main resource, including parent cultures
            try
            {
              // Only the application is asked with parent fallback; the control's neutral set is
              // reached through the fallback manager built by the caller instead.
              ResourceSet rs = rmApp.GetResourceSet(neutralUICulture, true, true);
              if (rs != null)
                return rmApp;
            }
            catch { }
            break;
          }

          if (rmApp != null)
          {
            // A failure to load a set counts as not found, and the search moves on to the next
            // candidate.
            try
            {
              ResourceSet rs = rmApp.GetResourceSet(ci, true, false);
              if (rs != null)
                return rmApp;
            }
            catch { }
          }

          if (rmCtl != null)
          {
            try
            {
              ResourceSet rs = rmCtl.GetResourceSet(ci, true, false);
              if (rs != null)
                return rmCtl;
            }
            catch { }
          }

          if (ci == CultureInfo.InvariantCulture)
            break;
        }
      }
#endif
      return null;
    }

    #endregion
  }
}
