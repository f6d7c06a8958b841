/*
 * Builds dotted name prefixes for the FlexSheet client resources embedded in this assembly, each
 * made by joining folder names with a dot and ending in one. It also holds a lazily filled list of
 * the assembly's types found by GetAssemblyResTypes for AssemblyScriptsAttribute, computed once on
 * first access.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using C1.Web.Mvc.Grid;
using C1.Web.Mvc.Sheet;
using C1.Web.Mvc.Serialization;
using C1.Web.Mvc.WebResources;
using Microsoft.AspNetCore.Mvc.Rendering;
using C1.Web.Mvc.Sheet.WebResources.ResourceDefinitions;

namespace C1.Web.Mvc.Sheet
{
    /// <summary>
    /// The helper placing all web resource path strings for FlexSheet.
    /// </summary>
    internal static class FlexSheetWebResourcesHelper
    {
        /// <summary>
        /// Embedded resource names use dots where the project has folder separators.
        /// </summary>
        private const string FOLDER_SEPARATOR = ".";

        public const string BASE_ROOT = "C1.AspNetCore.Mvc.FlexSheet";
        /// <summary>
        /// Evaluates to "C1.AspNetCore.Mvc.FlexSheet.ClientRelease.", so a file name appends
        /// directly, as in ROOT + "FlexSheet.js".
        /// </summary>
        public const string ROOT = FlexSheetWebResourcesHelper.BASE_ROOT + FlexSheetWebResourcesHelper.FOLDER_SEPARATOR + "ClientRelease" + FlexSheetWebResourcesHelper.FOLDER_SEPARATOR;
        public const string Shared = FlexSheetWebResourcesHelper.ROOT + "Shared" + FlexSheetWebResourcesHelper.FOLDER_SEPARATOR;
        public const string Mvc = FlexSheetWebResourcesHelper.ROOT + "Mvc" + FlexSheetWebResourcesHelper.FOLDER_SEPARATOR;

        public const string Wijmo = FlexSheetWebResourcesHelper.ROOT + "Wijmo" + FOLDER_SEPARATOR;
        /// <summary>
        /// Chains on Wijmo, giving ROOT followed by "Wijmo.controls.".
        /// </summary>
        public const string WijmoJs = FlexSheetWebResourcesHelper.Wijmo + "controls" + FOLDER_SEPARATOR;

        /// <summary>
        /// Gets All types used to defined the Scripts and Styles local resources
        /// </summary>
        public static readonly Lazy< IEnumerable< Type > > AllScriptOwnerTypes =
            new Lazy<IEnumerable< Type > >(() => WebResourcesHelper.GetAssemblyResTypes
                < AssemblyScriptsAttribute >( typeof( FlexSheetWebResourcesHelper ).Assembly) );
    }
}
