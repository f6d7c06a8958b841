/*
 * Declares which client script and style resources each server-side feature needs, using
 * attributes on nested abstract classes and on the assembly. A Scripts or Styles attribute holds
 * an ordered list whose entries are either resource name strings or Type objects that point at
 * another nested class, so the classes form a dependency graph rooted at Definitions.All.
 * ResLocation pairs a resource name with the assembly that holds it. Its shared comparer treats
 * two locations as equal when their names match ignoring case, whatever their assemblies.
 * AssemblyScripts and AssemblyStyles list Type objects at assembly level.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace C1.Web.Mvc.WebResources
{
    /// <summary>
    /// Identifies one resource by name plus the assembly it lives in; both properties are set once
    /// in the constructor and have private setters, so an instance does not change after creation.
    /// </summary>
    internal class ResLocation
    {
        /// <summary>
        /// Shared comparer for sets or dictionaries keyed by ResLocation; it compares Resource
        /// only, so "Mvc.Grid" in one assembly and "mvc.grid" in another count as the same entry.
        /// </summary>
        public static readonly IEqualityComparer<ResLocation> IgnoreResNameCase = new ResLocationComparor();

        /// <summary>
        /// A null name is rejected at once, and a null assembly is replaced by
        /// WebResourcesHelper.Assembly, so callers may omit the assembly for resources held there.
        /// </summary>
        public ResLocation(string res, Assembly location = null) 
        {
            if (res == null)
            {
                throw new ArgumentNullException("res");
            }

            Resource = res;
            Location = location ?? WebResourcesHelper.Assembly;
        }
        
        public string Resource { get; private set; }

        public Assembly Location { get; private set; }

        /// <summary>
        /// Equality for ResLocation that looks at the resource name alone and ignores Location.
        /// </summary>
        private class ResLocationComparor : IEqualityComparer<ResLocation>
        {
            public bool Equals(ResLocation x, ResLocation y)
            {
                // Covers the same instance and two nulls; == is reference equality here because
                // ResLocation defines no operator of its own.
                if (x == y)
                {
                    return true;
                }

                // At this point exactly one side is null, and a null never equals a real location.
                if (x == null || y == null)
                {
                    return false;
                }

                // Ordinal and case-insensitive: "A.Chart" and "a.CHART" are equal, while "A.Chart"
                // and "A.Chart.Map" are not.
                return string.Equals(x.Resource, y.Resource, StringComparison.OrdinalIgnoreCase);
            }

            public int GetHashCode(ResLocation obj)
            {
                // Null instances hash to 0, in line with Equals treating two nulls as equal.
                if (obj == null || obj.Resource == null)
                {
                    return 0;
                }

                // Lowercasing before hashing gives names that differ only in case the same hash,
                // which Equals requires because it ignores case.
                return obj.Resource.ToLower().GetHashCode();
            }
        }
    }

    /// <summary>
    /// Base for assembly-level attributes whose dependency list holds Type objects rather than
    /// names.
    /// </summary>
    [SmartAssembly.Attributes.DoNotObfuscate]
    internal abstract class AssemblyResAttribute : Attribute
    {
        protected AssemblyResAttribute(params Type[] dependencies)
        {
            // An explicit null argument becomes an empty array, so Dependencies can be enumerated
            // without a null check; a call with no arguments already yields an empty array through
            // params.
            Dependencies = dependencies ?? new Type[0];
        }

        public IEnumerable<Type> Dependencies { get; private set; }
    }

    /// <summary>
    /// Assembly-level list of types tagged as script dependencies; AttributeUsage limits it to
    /// assemblies and, since AllowMultiple defaults to false, to one instance per assembly.
    /// </summary>
    [SmartAssembly.Attributes.DoNotObfuscate]
    [AttributeUsage(AttributeTargets.Assembly)]
    internal class AssemblyScriptsAttribute : AssemblyResAttribute
    {
        public AssemblyScriptsAttribute(params Type[] dependencies)
            : base(dependencies)
        {
        }
    }

    /// <summary>
    /// Style counterpart of AssemblyScriptsAttribute, with the same assembly-only, single-instance
    /// usage.
    /// </summary>
    [SmartAssembly.Attributes.DoNotObfuscate]
    [AttributeUsage(AttributeTargets.Assembly)]
    internal class AssemblyStylesAttribute : AssemblyResAttribute
    {
        public AssemblyStylesAttribute(params Type[] dependencies)
            : base(dependencies)
        {
        }
    }

    /// <summary>
    /// Base for the class-level Scripts and Styles attributes. Entries keep the order in which they
    /// are written and may be strings naming a resource or Type objects naming another nested
    /// definition class.
    /// </summary>
    [SmartAssembly.Attributes.DoNotObfuscate]
    internal abstract class ResDependenciesAttribute : Attribute
    {
        private readonly object[] _dependencies;

        protected ResDependenciesAttribute(params object[] dependencies)
        {
            // Stored as passed, without the null substitution AssemblyResAttribute makes, so an
            // explicit null argument leaves Dependencies null.
            _dependencies = dependencies;
        }

        /// <summary>
        /// Each subclass reports the file suffix tied to its kind of resource.
        /// </summary>
        public abstract string ResExtension { get; }

        public virtual IEnumerable<object> Dependencies
        {
            get { return _dependencies; }
        }
    }

    /// <summary>
    /// Marks a class with the script resources it needs. AllowMultiple defaults to false, so a
    /// class carries at most one Scripts attribute, and a new script has to go into its existing
    /// list.
    /// </summary>
    [SmartAssembly.Attributes.DoNotObfuscate]
    [AttributeUsage(AttributeTargets.Class)]
    internal class ScriptsAttribute : ResDependenciesAttribute
    {
        public ScriptsAttribute(params object[] dependencies)
            : base(dependencies)
        {
        }

        public override IEnumerable<object> Dependencies
        {
            get { return base.Dependencies; }
        }

        /// <summary>
        /// Script suffix; only the minified form is reported.
        /// </summary>
        public override string ResExtension
        {
            get { return ".min.js"; }
        }
    }

    /// <summary>
    /// Style counterpart of ScriptsAttribute, also limited to one per class.
    /// </summary>
    [SmartAssembly.Attributes.DoNotObfuscate]
    [AttributeUsage(AttributeTargets.Class)]
    internal class StylesAttribute : ResDependenciesAttribute
    {
        public StylesAttribute(params object[] dependencies)
            : base(dependencies)
        {
        }

        public override IEnumerable<object> Dependencies
        {
            get { return base.Dependencies; }
        }

        /// <summary>
        /// Style suffix, again the minified form.
        /// </summary>
        public override string ResExtension
        {
            get { return ".min.css"; }
        }
    }

    /// <summary>
    /// The nested classes are abstract and never instantiated; they exist only to carry Scripts and
    /// Styles attributes and to be named by typeof from other lists.
    /// </summary>
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal abstract class Definitions
    {

        /// <summary>
        /// Root of the graph: its scripts reference the data, input, gauge, grid, chart, navigation
        /// and barcode definitions plus the grid and chart add-on roots, while its styles reference
        /// only Control, which in turn pulls in ExStyles, and Nav.
        /// </summary>
        [Scripts(
            typeof(CollectionView), typeof(Input), typeof(Gauge), typeof(Grid), typeof(Chart), typeof(GridExDefinitions.All), typeof(ChartExDefinitions.All), typeof(Nav), typeof(Barcode)
        )]
        [Styles(
            typeof(Control), typeof(Nav)
        )]
        public abstract class All { }

        /// <summary>
        /// Holds a single style name and is reached only through the Styles attribute on Control.
        /// </summary>
        [Styles("C1.AspNetCore.Mvc.ClientRelease.Shared.Grid.Sheet")]
        public abstract class ExStyles { }

        /// <summary>
        /// Script names common to components; Service, Extender and Control all derive from
        /// Component.
        /// </summary>
        [Scripts(
            @"C1.AspNetCore.Mvc.ClientRelease.Wijmo.controls.wijmo", @"C1.AspNetCore.Mvc.ClientRelease.Shared.Control", @"C1.AspNetCore.Mvc.ClientRelease.Shared.Service", @"C1.AspNetCore.Mvc.ClientRelease.Mvc.CommonTypes", @"C1.AspNetCore.Mvc.ClientRelease.Mvc.Util", @"C1.AspNetCore.Mvc.ClientRelease.Mvc.Cast.wijmo", @"C1.AspNetCore.Mvc.ClientRelease.Mvc.Cast.collections"
        )]
        public abstract class Component { }

        /// <summary>
        /// Declares no resources of its own; CollectionView derives from it.
        /// </summary>
        public abstract class Service : Component { }

        /// <summary>
        /// Data-collection scripts. Input, Chart and Grid reference this class by typeof instead of
        /// repeating its three names.
        /// </summary>
        [Scripts(
            @"C1.AspNetCore.Mvc.ClientRelease.Wijmo.controls.wijmo.odata", @"C1.AspNetCore.Mvc.ClientRelease.Mvc.Collections", @"C1.AspNetCore.Mvc.ClientRelease.Mvc.OData"
        )]
        public abstract class CollectionView : Service { }

        /// <summary>
        /// Base for the add-on classes such as the export, chart and grid extras; it declares no
        /// resources itself.
        /// </summary>
        public abstract class Extender : Component { }

        /// <summary>
        /// Control carries both kinds of attribute: a style list that mixes two names with the
        /// ExStyles type, and a script list of two names.
        /// </summary>
        [Styles(@"C1.AspNetCore.Mvc.ClientRelease.Wijmo.styles.wijmo", @"C1.AspNetCore.Mvc.ClientRelease.Mvc.Control", typeof(ExStyles))]
        [Scripts(@"C1.AspNetCore.Mvc.ClientRelease.Mvc.Template", @"C1.AspNetCore.Mvc.ClientRelease.Mvc.Control")]
        public abstract class Control : Component { }

        /// <summary>
        /// The list starts with the CollectionView type, followed by the names for the input layer.
        /// </summary>
        [Scripts(
            typeof(CollectionView), @"C1.AspNetCore.Mvc.ClientRelease.Wijmo.controls.wijmo.input", @"C1.AspNetCore.Mvc.ClientRelease.Shared.Input", @"C1.AspNetCore.Mvc.ClientRelease.Mvc.Input", @"C1.AspNetCore.Mvc.ClientRelease.Mvc.Cast.input"
        )]
        public abstract class Input : Control { }

        [Scripts(
            @"C1.AspNetCore.Mvc.ClientRelease.Wijmo.controls.wijmo.gauge", @"C1.AspNetCore.Mvc.ClientRelease.Shared.Gauge", @"C1.AspNetCore.Mvc.ClientRelease.Mvc.Gauge", @"C1.AspNetCore.Mvc.ClientRelease.Mvc.Cast.gauge"
        )]
        public abstract class Gauge : Control { }

        /// <summary>
        /// The longest list. The .controls chart names come first, then Shared and Mvc pairs for
        /// each chart family, then the ChartInteraction type, and the Mvc.Cast names last.
        /// </summary>
        [Scripts(
            typeof(CollectionView), 
            @"C1.AspNetCore.Mvc.ClientRelease.Wijmo.controls.wijmo.chart", 
            @"C1.AspNetCore.Mvc.ClientRelease.Wijmo.controls.wijmo.chart.analytics",
            @"C1.AspNetCore.Mvc.ClientRelease.Wijmo.controls.wijmo.chart.hierarchical",
            @"C1.AspNetCore.Mvc.ClientRelease.Wijmo.controls.wijmo.chart.radar",
            @"C1.AspNetCore.Mvc.ClientRelease.Wijmo.controls.wijmo.chart.render",
           @"C1.AspNetCore.Mvc.ClientRelease.Wijmo.controls.wijmo.chart.webgl",
            @"C1.AspNetCore.Mvc.ClientRelease.Wijmo.controls.wijmo.chart.map",
            @"C1.AspNetCore.Mvc.ClientRelease.Shared.Chart",
            @"C1.AspNetCore.Mvc.ClientRelease.Mvc.Chart",
            @"C1.AspNetCore.Mvc.ClientRelease.Shared.Chart.Hierarchical",
            @"C1.AspNetCore.Mvc.ClientRelease.Mvc.Chart.Hierarchical",
            @"C1.AspNetCore.Mvc.ClientRelease.Shared.Chart.Radar",
            @"C1.AspNetCore.Mvc.ClientRelease.Mvc.Chart.Radar",      
            @"C1.AspNetCore.Mvc.ClientRelease.Shared.Chart.WebGL",
            @"C1.AspNetCore.Mvc.ClientRelease.Mvc.Chart.WebGL",
            @"C1.AspNetCore.Mvc.ClientRelease.Shared.Chart.Map",
            @"C1.AspNetCore.Mvc.ClientRelease.Mvc.Chart.Map",
            typeof(ChartInteraction),
            @"C1.AspNetCore.Mvc.ClientRelease.Mvc.Cast.chart",
            @"C1.AspNetCore.Mvc.ClientRelease.Mvc.Cast.chart.analytics",
            @"C1.AspNetCore.Mvc.ClientRelease.Mvc.Cast.chart.hierarchical",
            @"C1.AspNetCore.Mvc.ClientRelease.Mvc.Cast.chart.radar",
           @"C1.AspNetCore.Mvc.ClientRelease.Mvc.Cast.chart.webgl",
            @"C1.AspNetCore.Mvc.ClientRelease.Mvc.Cast.chart.map"
       )]
        public abstract class Chart : Control { }

        /// <summary>
        /// Reached by typeof from Chart's list, not from ChartExDefinitions.All.
        /// </summary>
        [Scripts(
            @"C1.AspNetCore.Mvc.ClientRelease.Wijmo.controls.wijmo.chart.interaction", @"C1.AspNetCore.Mvc.ClientRelease.Shared.Chart.Interaction", @"C1.AspNetCore.Mvc.ClientRelease.Mvc.Chart.Interaction", @"C1.AspNetCore.Mvc.ClientRelease.Mvc.Cast.chart.interaction"
        )]
        public abstract class ChartInteraction : Extender { }

        /// <summary>
        /// Grid mixes names with four type references: CollectionView, the two export extenders and
        /// GridExDefinitions.InnerExtensions.
        /// </summary>
        [Scripts(
            typeof(CollectionView), @"C1.AspNetCore.Mvc.ClientRelease.Wijmo.controls.wijmo.input", @"C1.AspNetCore.Mvc.ClientRelease.Wijmo.controls.wijmo.grid",
            typeof(GridXlsx), typeof(GridPdf), @"C1.AspNetCore.Mvc.ClientRelease.Shared.Grid", @"C1.AspNetCore.Mvc.ClientRelease.Mvc.Grid", typeof(GridExDefinitions.InnerExtensions),
           @"C1.AspNetCore.Mvc.ClientRelease.Mvc.Cast.input", @"C1.AspNetCore.Mvc.ClientRelease.Mvc.Cast.grid"
        )]
        public abstract class Grid : Control { }

        /// <summary>
        /// Excel export scripts, reached only through Grid.
        /// </summary>
        [Scripts(
            @"C1.AspNetCore.Mvc.ClientRelease.Wijmo.controls.wijmo.xlsx", @"C1.AspNetCore.Mvc.ClientRelease.Wijmo.controls.wijmo.grid.xlsx", 
            @"C1.AspNetCore.Mvc.ClientRelease.Mvc.Cast.grid.xlsx"
        )]
        public abstract class GridXlsx : Extender { }

        /// <summary>
        /// PDF export scripts, including the security modules, reached only through Grid.
        /// </summary>
        [Scripts(
            @"C1.AspNetCore.Mvc.ClientRelease.Wijmo.controls.wijmo.pdf", @"C1.AspNetCore.Mvc.ClientRelease.Wijmo.controls.wijmo.pdf.security", @"C1.AspNetCore.Mvc.ClientRelease.Wijmo.controls.wijmo.grid.pdf",
            @"C1.AspNetCore.Mvc.ClientRelease.Mvc.Cast.pdf", @"C1.AspNetCore.Mvc.ClientRelease.Mvc.Cast.pdf.security", @"C1.AspNetCore.Mvc.ClientRelease.Mvc.Cast.grid.pdf"
        )]
        public abstract class GridPdf : Extender { }

        /// <summary>
        /// Two names appear in both the Styles and the Scripts lists; the attributes tell them
        /// apart by the suffix each reports. All references Nav for both kinds.
        /// </summary>
        [Styles(
            @"C1.AspNetCore.Mvc.ClientRelease.Shared.Dashboard.Dashboard", @"C1.AspNetCore.Mvc.ClientRelease.Shared.Filemanager"
        )]
        [Scripts(
            @"C1.AspNetCore.Mvc.ClientRelease.Wijmo.controls.wijmo.nav", @"C1.AspNetCore.Mvc.ClientRelease.Wijmo.controls.wijmo.input",
            @"C1.AspNetCore.Mvc.ClientRelease.Wijmo.controls.wijmo.touch",
            @"C1.AspNetCore.Mvc.ClientRelease.Wijmo.controls.wijmo.undo",
            @"C1.AspNetCore.Mvc.ClientRelease.Shared.Dashboard.Utils",
            @"C1.AspNetCore.Mvc.ClientRelease.Shared.Dashboard.Enum",
            @"C1.AspNetCore.Mvc.ClientRelease.Shared.Dashboard.DisposableObject",
            @"C1.AspNetCore.Mvc.ClientRelease.Shared.Dashboard.LayoutItem",
            @"C1.AspNetCore.Mvc.ClientRelease.Shared.Dashboard.Toolbar",
            @"C1.AspNetCore.Mvc.ClientRelease.Shared.Dashboard.Layout",
            @"C1.AspNetCore.Mvc.ClientRelease.Shared.Dashboard.Dashboard",
            @"C1.AspNetCore.Mvc.ClientRelease.Shared.Filemanager",
            @"C1.AspNetCore.Mvc.ClientRelease.Shared.Dashboard.Layout.FlowLayout",
            @"C1.AspNetCore.Mvc.ClientRelease.Shared.Dashboard.Layout.GridLayout",
            @"C1.AspNetCore.Mvc.ClientRelease.Shared.Dashboard.Layout.SplitLayout",
            @"C1.AspNetCore.Mvc.ClientRelease.Shared.Nav",
            @"C1.AspNetCore.Mvc.ClientRelease.Shared.Touch",
            @"C1.AspNetCore.Mvc.ClientRelease.Shared.Undo",
            @"C1.AspNetCore.Mvc.ClientRelease.Mvc.Nav",
            @"C1.AspNetCore.Mvc.ClientRelease.Mvc.Cast.nav",
            @"C1.AspNetCore.Mvc.ClientRelease.Mvc.Cast.touch",
            @"C1.AspNetCore.Mvc.ClientRelease.Mvc.Cast.undo"
        )]
        public abstract class Nav : Control { }


        /// <summary>
        /// Barcode lists script names only and is referenced from All.
        /// </summary>
        [Scripts(
            @"C1.AspNetCore.Mvc.ClientRelease.Wijmo.controls.wijmo.barcode",
            @"C1.AspNetCore.Mvc.ClientRelease.Wijmo.controls.wijmo.barcode.common",
            @"C1.AspNetCore.Mvc.ClientRelease.Wijmo.controls.wijmo.barcode.composite",
            @"C1.AspNetCore.Mvc.ClientRelease.Wijmo.controls.wijmo.barcode.specialized",
            @"C1.AspNetCore.Mvc.ClientRelease.Shared.Barcode",
            @"C1.AspNetCore.Mvc.ClientRelease.Mvc.Barcode"
        )]
        public abstract class Barcode : Control { }
    }

    /// <summary>
    /// Chart add-ons, gathered by an All class that Definitions.All references.
    /// </summary>
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal abstract class ChartExDefinitions
    {

        [Scripts(
            typeof(Animation), typeof(LineMarker), typeof(Annotation)
        )]
        public abstract class All { }

        /// <summary>
        /// Repeats the core chart names that Definitions.Chart also lists, so the line marker names
        /// them directly as well.
        /// </summary>
        [Scripts(
            @"C1.AspNetCore.Mvc.ClientRelease.Wijmo.controls.wijmo.chart", 
            @"C1.AspNetCore.Mvc.ClientRelease.Shared.Chart.LineMarker",
            @"C1.AspNetCore.Mvc.ClientRelease.Mvc.Chart.LineMarker",
            @"C1.AspNetCore.Mvc.ClientRelease.Mvc.Cast.chart"
        )]
        public abstract class LineMarker : Definitions.Extender { }

        [Scripts(
            @"C1.AspNetCore.Mvc.ClientRelease.Wijmo.controls.wijmo.chart.annotation",
            @"C1.AspNetCore.Mvc.ClientRelease.Shared.Chart.Annotation",
            @"C1.AspNetCore.Mvc.ClientRelease.Mvc.Chart.Annotation",
            @"C1.AspNetCore.Mvc.ClientRelease.Mvc.Cast.chart.annotation"
        )]
        public abstract class Annotation : Definitions.Extender { }

        [Scripts(
            @"C1.AspNetCore.Mvc.ClientRelease.Wijmo.controls.wijmo.chart.animation",
            @"C1.AspNetCore.Mvc.ClientRelease.Shared.Chart.Animation",
            @"C1.AspNetCore.Mvc.ClientRelease.Mvc.Chart.Animation", 
            @"C1.AspNetCore.Mvc.ClientRelease.Mvc.Cast.chart.animation"
        )]
        public abstract class Animation : Definitions.Extender { }
    }

    /// <summary>
    /// Grid add-ons, most of them gathered by an All class that Definitions.All references.
    /// </summary>
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal abstract class GridExDefinitions
    {

        /// <summary>
        /// Collects six extenders; InnerExtensions and BooleanChecker are not in this list.
        /// </summary>
        [Scripts(
            typeof(Filter), typeof(GroupPanel), typeof(Detail),
            typeof(Search), typeof(Selector), typeof(CellMaker)
        )]
        public abstract class All { }

        [Scripts(
            @"C1.AspNetCore.Mvc.ClientRelease.Wijmo.controls.wijmo.grid.filter", 
            @"C1.AspNetCore.Mvc.ClientRelease.Shared.Grid.Filter",
            @"C1.AspNetCore.Mvc.ClientRelease.Mvc.Grid.Filter",
            @"C1.AspNetCore.Mvc.ClientRelease.Mvc.Cast.grid.filter"
        )]
        public abstract class Filter : Definitions.Extender { }

        [Scripts(
            @"C1.AspNetCore.Mvc.ClientRelease.Wijmo.controls.wijmo.grid.grouppanel", 
            @"C1.AspNetCore.Mvc.ClientRelease.Shared.Grid.GroupPanel",
            @"C1.AspNetCore.Mvc.ClientRelease.Mvc.Grid.GroupPanel",  
            @"C1.AspNetCore.Mvc.ClientRelease.Mvc.cast.grid.grouppanel"
        )]
        public abstract class GroupPanel : Definitions.Extender { }

        [Scripts(
            @"C1.AspNetCore.Mvc.ClientRelease.Wijmo.controls.wijmo.grid.detail", 
            @"C1.AspNetCore.Mvc.ClientRelease.Shared.Grid.Detail",
            @"C1.AspNetCore.Mvc.ClientRelease.Mvc.Grid.Detail",
            @"C1.AspNetCore.Mvc.ClientRelease.Mvc.Cast.grid.detail"
        )]
        public abstract class Detail : Definitions.Extender { }

        /// <summary>
        /// Lists names from the Mvc grid layer only and is reached through Definitions.Grid rather
        /// than through All.
        /// </summary>
        [Scripts(
            @"C1.AspNetCore.Mvc.ClientRelease.Mvc.Grid.Initializer", @"C1.AspNetCore.Mvc.ClientRelease.Mvc.Grid.MaskLayer",
            @"C1.AspNetCore.Mvc.ClientRelease.Mvc.Grid.UpdateHelper",  @"C1.AspNetCore.Mvc.ClientRelease.Mvc.Grid.Scrolling",
            @"C1.AspNetCore.Mvc.ClientRelease.Mvc.Grid.Sorting", @"C1.AspNetCore.Mvc.ClientRelease.Mvc.Grid.Template", 
            @"C1.AspNetCore.Mvc.ClientRelease.Mvc.Grid.Validator")]
        public abstract class InnerExtensions : Definitions.Extender { }

        [Scripts(
            @"C1.AspNetCore.Mvc.ClientRelease.Wijmo.controls.wijmo.grid.search", 
            @"C1.AspNetCore.Mvc.ClientRelease.Shared.Grid.Search",
            @"C1.AspNetCore.Mvc.ClientRelease.Mvc.Grid.Search",
            @"C1.AspNetCore.Mvc.ClientRelease.Mvc.Cast.grid.search"
        )]
        public abstract class Search : Definitions.Extender { }

        [Scripts(
            @"C1.AspNetCore.Mvc.ClientRelease.Wijmo.controls.wijmo.grid.selector", 
            @"C1.AspNetCore.Mvc.ClientRelease.Shared.Grid.Selector",
            @"C1.AspNetCore.Mvc.ClientRelease.Mvc.Grid.Selector",
            @"C1.AspNetCore.Mvc.ClientRelease.Mvc.Cast.grid.selector"
        )]
        public abstract class Selector : Definitions.Extender { }

        /// <summary>
        /// Carries no Scripts attribute and is referenced by none of the lists above.
        /// </summary>
        public abstract class BooleanChecker : Definitions.Extender { }

        [Scripts(
            @"C1.AspNetCore.Mvc.ClientRelease.Wijmo.controls.wijmo.grid.cellmaker", 
            @"C1.AspNetCore.Mvc.ClientRelease.Shared.Grid.CellMaker",
            @"C1.AspNetCore.Mvc.ClientRelease.Mvc.Grid.CellMaker",
            @"C1.AspNetCore.Mvc.ClientRelease.Mvc.Cast.grid.cellmaker"
        )]
        public abstract class CellMaker : Definitions.Extender { }
    }
}
