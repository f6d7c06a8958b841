using System;
using System.Collections.Generic;
using C1.Web.Mvc.WebResources;
using SmartAssembly.Attributes;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Contains a fluent API to set <see cref="Scripts"/> properties.
    /// </summary>
    public class ScriptsBuilder : ComponentBuilder<Component, ScriptsBuilder>
    {
        /// <summary>
        /// The attribute keeps this member's name unchanged in the built assembly, so other code
        /// that looks up OwnerTypes by name can still find it.
        /// </summary>
        [DoNotObfuscate]
        internal List<Type> OwnerTypes => Scripts.OwnerTypes;
        /// <summary>
        /// This keeps a typed reference to the same Scripts instance given to the base constructor,
        /// so OwnerTypes and Culture can be reached without a cast.
        /// </summary>
        private Scripts Scripts { get; set; }

        /// <summary>
        /// Internal, so only code in this assembly can create the builder around a Scripts
        /// component.
        /// </summary>
        internal ScriptsBuilder(Scripts scripts) : base(scripts)
        {
            Scripts = scripts;
        }

        /// <summary>
        /// Allows registering basic and extension scripts
        /// required by both MVC and ASP.NET Core.
        /// </summary>
        /// <returns>The current <see cref="ScriptsBuilder"/> object.</returns>
        public ScriptsBuilder Basic()
        {
            // AddRange does not check for duplicates. Calling Basic() twice, or alongside
            // Basic(build), adds the same types more than once.
            OwnerTypes.AddRange(WebResourcesHelper.BasicOwnerTypes);
            return this;
        }

        /// <summary>
        /// Allows registering basic and extension scripts
        /// with building logic handled in a delegate.
        /// </summary>
        /// <param name="build">Delegate for setting which 
        /// extension scripts should be registered.</param>
        /// <returns>The current <see cref="ScriptsBuilder"/> object.</returns>
        public ScriptsBuilder Basic(Action<BasicBundlesBuilder> build)
        {
            // The nested builder shares this Scripts instance, so every type it registers goes
            // into the same OwnerTypes list. Unlike Basic(), this overload adds nothing by itself.
            build.Invoke(new BasicBundlesBuilder(Scripts));
            return this;
        }

        /// <summary>
        /// Sets the culture for localization.
        /// </summary>
        /// <param name="culture">Culture expression</param>
        /// <returns>The current <see cref="ScriptsBuilder"/> object.</returns>
        public ScriptsBuilder Culture(string culture)
        {
            // The culture string is stored without validation, and a later call replaces it.
            Scripts.Culture = culture;
            return this;
        }
    }
}
