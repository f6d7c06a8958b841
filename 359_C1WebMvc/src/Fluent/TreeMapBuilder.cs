using System;
using System.Collections.Generic;
using System.Linq;
using C1.Web.Mvc.Chart;
using System.Collections;
using System.ComponentModel;
#if MVC5
// the MVC 5 charts (061) hold their palette as colours
using PaletteColor = System.Drawing.Color;
#else
using PaletteColor = System.String;
#endif

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Represents the <see cref="TreeMapBuilder{T}"/> that configure <see cref="TreeMap{T}" />.
    /// </summary>
    public class TreeMapBuilder<T> : FlexChartBaseBuilder<T, TreeMap<T>, TreeMapBuilder<T>>
    {
        /// <summary>
        /// Specifies an expression in the child items
        /// </summary>
        /// <param name="value">The special expression.</param>
        /// <remarks>
        /// For example:
        /// If you want to set the MyChildren to children of 'ChildItems', you can call <see cref="ChildItemsPath"/>("MyChildren")
        ///                  
        ///ViewModel

        ///<code lang="CS">
        /// public class TreeMapStoresModel
        /// {
        ///     public string Name { get; set; }
        ///     public IEnumerable&lt;TreeMapStoresModel&gt; ChildItems { get; set; }
        /// }
        ///</code>

        ///Razor

        ///<code lang="CS">
        ///@(Html.C1().TreeMap&lt;SalesRevenue&gt;()
        ///    .Id("treemap1")
        ///    .Binding("Sales")
        ///    .ChildItemsPath("ChildItems")
        ///    .BindingName("Country")
        ///)
        ///</code>
        /// </remarks>
        public TreeMapBuilder<T> ChildItemsPath(params string[] value)
        {
            // The params array replaces any earlier paths; pass one name per tree level.
            Object.ChildItemsPath = value;
            return this;
        }

        /// <summary>
        /// Specifies the names of the properties that contain the item names.
        /// </summary>
        /// <param name="value">The property names.</param>
        /// <remarks>
        ///ViewModel

        ///<code lang="CS">
        /// public class TreeMapStoresModel
        /// {
        ///     public string Name { get; set; }
        ///     public IEnumerable&lt;TreeMapStoresModel&gt; ChildItems { get; set; }
        /// }
        ///</code>

        ///Razor

        ///<code lang="CS">
        ///@(Html.C1().TreeMap&lt;SalesRevenue&gt;()
        ///    .Id("treemap1")
        ///    .Binding("Sales")
        ///    .ChildItemsPath("ChildItems")
        ///    .BindingName("Country")
        ///)
        ///</code>
        /// </remarks>
        public TreeMapBuilder<T> BindingName(params string[] value)
        {
            // Like ChildItemsPath, the whole array is replaced, and later calls overwrite earlier
            // ones.
            Object.BindingName = value;
            return this;
        }

        /// <summary>
        /// Allows user to access TreeMapItemStyle elements.
        /// </summary>
        /// <param name="builder">The action to add TreeMapItemStyle objects.</param>
        public TreeMapBuilder<T> Palette(Action<ListItemFactory<TreeMapItemStyle,TreeMapItemStyleBuilder>> builder)
        {
            // Styles are collected in a separate list first so the delegate never sees a palette
            // holding mixed item types.
            var list = new List<TreeMapItemStyle>();
            builder(new ListItemFactory<TreeMapItemStyle, TreeMapItemStyleBuilder>(list,() => new TreeMapItemStyle(), (TreeMapItemStyle c) => new TreeMapItemStyleBuilder(c)));

            // The palette may already hold plain color strings; it is cleared only when some entry
            // is not a style, so styles are never mixed with strings.
            if (Object.Palette.Any(item => !(item is TreeMapItemStyle)))
                Object.Palette.Clear();

            // Styles are appended after any styles already present, so calling Palette twice
            // accumulates entries.
            list.ForEach(item => Object.Palette.Add(item));
            return this;
        }

        /// <summary>
        /// In Tree Map mode, this method has been overwritten 
        /// </summary>
        /// <param name="colors">The collection of colors.</param>
        public override TreeMapBuilder<T> Palette(IEnumerable<PaletteColor> colors)
        {
            // The reverse rule applies here: existing style entries are dropped before colours are
            // added, while existing colours are kept.
            if (Object.Palette.Any(item => !(item is PaletteColor)))
                Object.Palette.Clear();

            foreach (var item in colors)
                Object.Palette.Add(item);

            return this;
        }

        /// <summary>
        /// Tree map mode do not have this method
        /// </summary>
        /// <param name="value">Javascript function to execute.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override TreeMapBuilder<T> OnClientSelectionChanged(string value)
        {
            // This override deliberately ignores the value and sets nothing.
            return this;
        }

        /// <summary>
        /// Tree map mode do not have this method
        /// </summary> 
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override TreeMapBuilder<T> ItemFormatter(string value)
        {
            // The value still reaches the base builder; only editor visibility is hidden.
            return base.ItemFormatter(value);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TreeMapBuilder{T}"/> class.
        /// </summary>
        /// <param name="component">A <see cref="TreeMap{T}"/> object to build upon..</param>
        public TreeMapBuilder(TreeMap<T> component) : base(component)
        {
        }

        /// <summary>
        /// Configures the <see cref="TreeMap{T}.Binding"/> property of the <see cref="TreeMap{T}"/> being created.
        /// </summary>
        /// <param name="value">A string that sets the binding property.</param>
        /// <remarks>
        /// <para>C1TreeBinding</para>
        /// <code lang="CS">
        /// @(Html.C1().TreeMap&lt;C1TreeBinding&gt;()
        ///     .BindingName("country")
        ///     .Binding("sales")
        ///     .ChildItemsPath("citiesSource")
        /// )
        /// </code>
        /// </remarks>
        public TreeMapBuilder<T> Binding(string value)
        {
            Object.Binding = value;
            return this;
        }

        /// <summary>
        /// Configures the <see cref="TreeMap{T}.DataLabel"/> property of the <see cref="TreeMap{T}"/> being created.
        /// </summary>
        /// <param name="build">A <see cref="DataLabelBuilder"/> action that sets the properties.</param>
        public TreeMapBuilder<T> DataLabel(Action<DataLabelBuilder> build)
        {
            // The delegate edits the existing DataLabel object in place rather than replacing it.
            build(new DataLabelBuilder(this.Object.DataLabel));
            return this;
        }

        /// <summary>
        /// Configures the <see cref="TreeMap{T}.MaxDepth"/> property of the <see cref="TreeMap{T}"/> being created.
        /// </summary>
        /// <param name="value">A int value that sets the depth property.</param>
        public TreeMapBuilder<T> MaxDepth(int value)
        {
            Object.MaxDepth = value;
            return this;
        }

        /// <summary>
        /// Configures the <see cref="TreeMap{T}.Type"/> property of the <see cref="TreeMap{T}"/> being created.
        /// </summary>
        /// <param name="value">A <see cref="TreeMapType"/>.</param>
        public TreeMapBuilder<T> Type(TreeMapType value)
        {
            Object.Type = value;
            return this;
        }
    }


    /// <summary>
    /// Represents a <see cref="TreeMapItemStyle"/> builder.
    /// </summary>
    public sealed class TreeMapItemStyleBuilder : BaseBuilder<TreeMapItemStyle, TreeMapItemStyleBuilder>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TreeMapItemStyleBuilder"/> class.
        /// </summary>
        /// <param name="obj">The instance to configure.</param>
        public TreeMapItemStyleBuilder(TreeMapItemStyle obj) : base(obj)
        {
        }

        /// <summary>
        /// Configures the <see cref="TreeMapItemStyle.TitleColor"/> property.
        /// </summary>
        /// <param name="value">The color of the TitleItem text.</param>
        public TreeMapItemStyleBuilder TitleColor(string value)
        {
            Object.TitleColor = value;
            return this;
        }
        /// <summary>
        /// Configures the <see cref="TreeMapItemStyle.MaxColor"/> property.
        /// </summary>
        /// <param name="value">The max color used in a color binding scheme.</param>
        public TreeMapItemStyleBuilder MaxColor(string value)
        {
            Object.MaxColor = value;
            return this;
        }
        /// <summary>
        /// Configures the <see cref="TreeMapItemStyle.MinColor"/> property.
        /// </summary>
        /// <param name="value">The min color used in a color binding scheme.</param>
        public TreeMapItemStyleBuilder MinColor(string value)
        {
            Object.MinColor = value;
            return this;
        }
    }

}
