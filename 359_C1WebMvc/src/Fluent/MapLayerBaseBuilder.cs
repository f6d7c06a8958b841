using C1.Web.Mvc.Chart;
using System;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Base builder for creation of map layers.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <typeparam name="TControl">The type of layer being configured.</typeparam>
    /// <typeparam name="TBuilder">The type of builder being used.</typeparam>
    /// <seealso cref="C1.Web.Mvc.Fluent.BaseBuilder&lt;TControl, TBuilder&gt;" />
    public class MapLayerBaseBuilder<T, TControl, TBuilder> : BaseBuilder<TControl, TBuilder>
        where TControl : MapLayerBase<T>
        where TBuilder : MapLayerBaseBuilder<T, TControl, TBuilder>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MapLayerBaseBuilder{T, TControl, TBuilder}"/> class with its owner map.
        /// </summary>
        /// <param name="obj">The instance to configure.</param>
        /// <param name="Owner">The map which owns the layer.</param>
        public MapLayerBaseBuilder(TControl obj, FlexMap<T> Owner) : base(obj)
        {
            // This sets the owner on the layer itself, so it replaces any owner the layer was
            // created with.
            obj._owner = Owner;
        }

        /// <summary>
        ///  Configures the <see cref="MapLayerBase{T}.ColorScale"/> property of the current map layer being created.
        /// Build function.
        /// Accepts parameter of type <see cref="ColorScaleBuilder"/> used for setting properties.
        /// </summary>
        /// <param name="build">Build action.</param>
        /// <example>
        /// <para> Geo Map Layer</para>
        /// <code lang="CS">
        /// @(Html.FlexMap&lt;Country&gt;()
        ///     .Bind("Name", Model.Features)
        ///     .ColorField("GDP")
        ///     .Layers(layers =>
        ///     {
        ///         layers.AddGeoMapLayer()
        ///             .BindingName("name")
        ///             .Url("ne_50m_admin_1_states_provinces.json")
        ///             .ColorScale(colScale =>
        ///             {
        ///                 colScale.Colors("red", "yellow", "green")
        ///                     .Format("n0")
        ///                     .Binding("GDP");
        ///             });
        ///     })
        /// )
        /// </code>
        /// <para> Geo Grid Layer</para>
        /// <code lang="CS">
        /// @(Html.FlexMap&lt;Country&gt;()
        ///     .Bind("Name", Model.Features)
        ///     .ColorField("GDP")
        ///     .Layers(layers =>
        ///     {
        ///         layers.AddGeoGridLayer()
        ///             .BindingName("name")
        ///             .Url("ne_50m_admin_1_states_provinces.json")
        ///             .ColorScale(colScale =>
        ///             {
        ///                 colScale.Colors("red", "yellow", "green")
        ///                     .Format("n0")
        ///                     .Binding("GDP");
        ///             });
        ///     })
        /// )
        /// </code>
        /// <para> Scatter Map Layer</para>
        /// <code lang="CS">
        /// @(Html.FlexMap&lt;Country&gt;()
        ///     .Bind("Name", Model.Features)
        ///     .ColorField("GDP")
        ///     .Layers(layers =>
        ///     {
        ///         layers.AddScatterMapLayer()
        ///             .Binding("Name")
        ///             .ColorScale(colScale =>
        ///             {
        ///                 colScale.Colors("red", "yellow", "green")
        ///                     .Format("n0")
        ///                     .Binding("GDP");
        ///             });
        ///     })
        /// )
        /// </code>
        /// </example>
        public TBuilder ColorScale(Action<ColorScaleBuilder> build)
        {
            // An existing ColorScale is kept, so repeated calls refine one scale instead of
            // resetting it.
            if (this.Object.ColorScale == null)
            {
                this.Object.ColorScale = new C1.Web.Mvc.ColorScale();
            }
            // The builder wraps the stored instance, so edits made by the delegate land directly
            // on the layer.
            build(new ColorScaleBuilder(this.Object.ColorScale));
            return this as TBuilder;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MapLayerBaseBuilder{T, TControl, TBuilder}"/> class.
        /// </summary>
        /// <param name="obj">The instance to configure.</param>
        public MapLayerBaseBuilder(TControl obj) : base(obj)
        {
        }

        /// <summary>
        /// Configures the <see cref="MapLayerBase{T}.Style"/> property of the current map layer being created.
        /// Build function.
        /// Accepts parameter of type <see cref="SVGStyleBuilder"/> used for setting properties.
        /// </summary>
        /// <param name="build">Build action..</param>
        public TBuilder Style(Action<SVGStyleBuilder> build)
        {
            // The delegate edits the existing Style in place and expects it to be non-null.
            build(new SVGStyleBuilder(this.Object.Style));
            return this as TBuilder;
        }

        /// <summary>
        /// Configures the <see cref="MapLayerBase{T}.ItemsSource"/> property of the current map layer being created.
        /// </summary>
        /// <param name="value">Url string value.</param>
        /// <example>
        /// razor
        /// <code lang="CS">
        /// &lt;div class="example_box"&gt;
        ///     @(Html.C1().FlexMap&lt;Country&gt;()
        ///         .Bind("Name", Model.Features)
        ///         .ColorField("GDP")
        ///             .Layers(layers =>
        ///             {
        ///                 layers.AddGeoGridLayer()
        ///                     .BindingName("name")
        ///                     .Value("GDP")
        ///                     .Url("ne_50m_admin_1_states_provinces.json")
        ///                     .ColorScale(colScale =>
        ///                     {
        ///                         colScale.Colors("red", "yellow", "green")
        ///                             .Format("n0");
        ///                     });
        ///             })
        ///     )
        /// &lt;/div&gt;
        /// </code>
        /// model:
        /// <code lang="CS">
        /// public class Model
        /// {
        ///     public Features Features { get; set; } = new C1.Web.Mvc.Chart.Features();
        /// 
        ///     public class Properties
        ///     {
        ///         public string Name { get; set; }
        ///         public double? GDP { get; set; }
        ///     }
        /// 
        ///     public class Features
        ///     {
        ///         public Features()
        ///         {
        ///             this.Properties = new Properties()
        ///             {
        ///                 GDP = 230,
        ///             };
        ///         }
        ///         public Properties Properties { get; set; }
        ///     }
        /// }
        /// </code>
        /// </example>
        public TBuilder ItemsSource(string value)
        {
            // ItemsSource and Url are separate settings; setting one does not clear the other.
            Object.ItemsSource = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Configures the <see cref="MapLayerBase{T}.Url"/> property of the current map layer being created.
        /// </summary>
        /// <param name="value">Url string value.</param>
        /// <example>
        /// razor
        /// <code lang="CS">
        /// &lt;div class="example_box"&gt;
        ///     @(Html.C1().FlexMap&lt;Country&gt;()
        ///     .Bind("_NAME", Model.Counties)
        ///    .Center(new C1.Web.Mvc.DataPoint(77, 22))
        ///    .Zoom(2)
        ///     .Layers(layers =>
        ///     {
        ///         layers.AddGeoMapLayer()
        ///         .Url("ne_50m_admin_1_states_provinces.json");
        ///     })
        /// )
        /// &lt;/div&gt;
        /// </code>
        /// model:
        /// <code lang="CS">
        /// public class Model
        /// {
        ///     C1.Web.Mvc.Chart.FeaturesCollection Counties
        ///     {
        ///        get
        ///        {
        ///            return null;
        ///        }
        ///     }
        /// }
        /// </code>
        /// </example>
        public TBuilder Url(string value)
        {
            Object.Url = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Gets or sets the javascript function that will be executed after the ItemsSource Changed.
        /// </summary>
        /// <param name="value">Javascript function string.</param>
        public TBuilder OnClientItemsSourceChanged(string value)
        {
            Object.OnClientItemsSourceChanged = value;
            return this as TBuilder;
        }
    }
}
