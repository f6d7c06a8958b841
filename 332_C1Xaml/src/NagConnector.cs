using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Linq;
using System.Reflection;
using Microsoft.Windows.Design.Features;
using Microsoft.Windows.Design.Metadata;
using Microsoft.Windows.Design.Model;
using Microsoft.Windows.Design.Services;
using C1.Util.Licensing;

namespace C1.Xaml
{
    /// <summary>
    /// Connects to model service to determine whether we should apply the "nag" property to a control so that
    /// Visual Studio shows an unlicensed logo.
    /// </summary>
    public class NagConnector : FeatureConnector<FeatureProvider>
    {
        ModelService modelService;

        public NagConnector(FeatureManager manager)
            : base(manager)
        {
            // get the model service
            // NOTE: cheap way to protect against being used with SketchFlow, which doesn't have a data model
            try
            {
                // GetRequiredService throws NotSupportedException when the host has no model
                // service; the field then stays null and no handler is attached.
                this.modelService = manager.Context.Services.GetRequiredService<ModelService>();
            }
            catch (NotSupportedException)
            {
                // keep going
            }

            // connect to the model service model changed event
            if (this.modelService != null)
            {
                this.modelService.ModelChanged += new EventHandler<ModelChangedEventArgs>(this.modelService_ModelChanged);
            }
        }

        /// <summary>
        /// disposes of unmanaged resource
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // release the model service before disposing of ourselves
            if (disposing)
            {
                if (this.modelService != null)
                {
                    // A new delegate removes the earlier one because delegates compare equal by
                    // target and method.
                    this.modelService.ModelChanged -= new EventHandler<ModelChangedEventArgs>(this.modelService_ModelChanged);
                    // Clearing the field makes a second Dispose skip the unsubscribe.
                    this.modelService = null;
                }
            }

            // always call the base
            base.Dispose(disposing);
        }

        /// <summary>
        /// Determines whether the specified type is licensable and returns the type with the license info, null if not.
        /// </summary>
        static Type LicensedBaseType(Type t)
        {
            // Types outside FrameworkElement are rejected before any assembly scanning.
            if (!typeof(Windows.UI.Xaml.FrameworkElement).IsAssignableFrom(t))
            {
                return null;
            }

            // Walks from the given type up through its base types and returns the first, most
            // derived, type whose assembly qualifies; an Object base ends the loop with null.
            while (t != null)
            {
                Assembly assembly = t.Assembly;

                // only consider assemblies that are or reference C1.Xaml
                if (!new[] { assembly.GetName() }.Concat(assembly.GetReferencedAssemblies()).All(x => x.Name != "C1.Xaml"))
                {
                    foreach (var attr in assembly.GetCustomAttributes(false))
                    {
                        // Matching by type name lets the attribute count no matter which assembly
                        // or version defines it.
                        if (attr.GetType().Name == "C1ProductInfoAttribute")
                        {
                            return t;
                        }
                    }
                }

                t = t.BaseType;
            }

            return null;
        }

        private void modelService_ModelChanged(object sender, ModelChangedEventArgs e)
        {
            // switch to DesignTimeLicenseContext so validation does not prompt for runtime licenses
            LicenseManager.CurrentContext = new DesigntimeLicenseContext();

            // to make sure the assembly that has the Nag property gets loaded and registered in VS
            C1NagScreen.NagProperty.GetType();

            // if new items were added to the model, deal with any that are licensed controls
            if (e.ItemsAdded.Count() > 0)
            {
                // get the ModelItems for the newly created objects
                IList<ModelItem> controls = e.ItemsAdded.ToList();

                // special case a collection
                if (controls.Count == 1 && typeof(Windows.UI.Xaml.Controls.UIElementCollection).IsAssignableFrom(controls[0].ItemType))
                {
                    // A lone collection item stands for its contents; with no source, controls
                    // becomes null and nothing is processed.
                    controls = controls[0].Source != null ? controls[0].Source.Collection : null;
                }

                // go through any new ModelItems and for licensed controls, apply the nag
                if (controls != null)
                {
                    foreach (var control in controls.Where(x => LicensedBaseType(x.ItemType) != null))
                    {
                        SetNagIfRequired(control);
                    }
                }
            }
            // if properties were changed try to get back ModelItems and see if they are licensed controls, and if so apply nag
            else if (e.PropertiesChanged.Count() > 0)
            {
                // Reached only when nothing was added, so property changes arriving with additions
                // in the same event are not examined here. Distinct makes several changed
                // properties on one item trigger a single check.
                foreach (var control in e.PropertiesChanged.Select(mp => mp.Parent).Distinct().Where(x => LicensedBaseType(x.ItemType) != null))
                {
                    SetNagIfRequired(control);
                }
            }
        }

        /// <summary>
        /// If control's Nag property is not set, or is not equal to true, and we are not licensed, set
        /// the Nag property to true.
        /// </summary>
        internal static void SetNagIfRequired(ModelItem control)
        {
            // The Nag property is attached from C1NagScreen, so it is looked up by owner type and
            // name rather than on the control's own type.
            var nagProperty = control.Properties[new PropertyIdentifier(typeof(C1NagScreen), "Nag")];
            var nagValueOld = nagProperty.Value;
            // Skips only when Nag is set and currently true; an unset, null or false value goes on
            // to the license check.
            if (!nagProperty.IsSet || nagValueOld == null || !object.Equals(true, nagValueOld.GetCurrentValue()))
            {
                // Recomputed here because this method is internal and can be called without the
                // caller's filter.
                var t = LicensedBaseType(control.ItemType);
                if (t != null)
                {
                    // check whether the user has a valid license
                    var lic = ProviderInfo.Validate(t, null);

                    // if not valid, then set the Nag property to true
                    if (!lic.IsValid)
                    {
                        try
                        {
                            // try setting the property
                            nagProperty.SetValue(true);
                        }
                        catch (Exception)
                        {
                            // avoid any exceptions escaping to the VS host, which crashes VS
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Attaches the connector to our class to determine when nag properties should be applied
    /// </summary>
    [FeatureConnector(typeof(NagConnector))]
    public class NagProvider : FeatureProvider
    {
        public NagProvider()
        {
        }
    }
}
