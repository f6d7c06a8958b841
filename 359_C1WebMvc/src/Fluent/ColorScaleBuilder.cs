using System;
using System.Collections.Generic;
using System.Linq;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Represents the <see cref="ColorScaleBuilder"/> that configures <see cref="C1.Web.Mvc.ColorScale" />.
    /// </summary>
    public class ColorScaleBuilder : BaseBuilder<C1.Web.Mvc.ColorScale, ColorScaleBuilder>
    {
        /// <summary>
        /// Configures the colors list used in continuous color scale.
        /// </summary>
        /// <param name="value">The colors list.</param>
        /// <example>
        /// razor
        /// <code lang="CS">
        /// &lt;div class="example_box"&gt;
        ///     @(Html.C1().FlexMap&lt;Country&gt;()
        ///     .Bind("Name", Model.Features)
        ///     .ColorField("GDP")
        ///         .Layers(layers => {
        ///             layers.AddGeoMapLayer()
        ///             .Url("~/countries.json")
        ///             .ColorScale(colScale => {
        ///                 colScale.Scale("Continuous");
        ///                 colScale.Colors("rgb(0, 255, 255)", "rgb(255, 0, 255)");
        ///                 colScale.ColorUnknown("yellow");
        ///                 colScale.Binding("GDP");
        ///             })
        ///             .Style(style =>
        ///             {
        ///                 style.StrokeWidth("2px");
        ///             });
        ///     })
        /// )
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
        public ColorScaleBuilder Colors(params string[] value)
        {
            // The array replaces any earlier colors and is stored as given; its order sets the
            // order of the scale.
            Object.Colors = value;
            return this;
        }

        /// <summary>
        /// Configures the colors list used in continuous color scale.
        /// </summary>
        /// <param name="value">The colors list.</param>
        public ColorScaleBuilder Colors(IEnumerable<System.Drawing.Color> value)
        {
            // The colors are converted once, here, into hex strings, so a later change to the
            // source sequence has no effect.
            Object.Colors = value.Select(c => ToHtml(c)).ToArray();
            return this;
        }

        /// <summary>
        /// Alpha is dropped: Color.FromArgb(128, 255, 0, 16) becomes "#FF0010", so a
        /// semi-transparent color renders opaque.
        /// </summary>
        string ToHtml(System.Drawing.Color c)
        {
            // X2 pads each channel to two uppercase hex digits, so 10 becomes "0A" and the result
            // is always seven characters.
            return "#" + c.R.ToString("X2") + c.G.ToString("X2") + c.B.ToString("X2");
        }
 
        /// <summary>
        /// Initializes a new instance of the <see cref="ColorScaleBuilder"/> class.
        /// </summary>
        /// <param name="obj">The instance to configure.</param>
        public ColorScaleBuilder(C1.Web.Mvc.ColorScale obj) : base(obj)
        {
        }

        /// <summary>
        /// Gets or sets a value that determines the scale of the color scale (continuous or threshold scale).
        /// </summary>
        /// <param name="value">A string value that determines the scale of the color scale.</param>
        /// <example>
        /// <code lang="CS">
        /// &lt;div class="example_box"&gt;
        ///     @(Html.C1().FlexMap&lt;Country&gt;()
        ///     .Bind("Name", Model.Features)
        ///     .ColorField("GDP")
        ///         .Layers(layers => {
        ///             layers.AddGeoMapLayer()
        ///             .Url("~/countries.json")
        ///             .ColorScale(colScale => {
        ///                 colScale.Scale("Threshold");
        ///                 colScale.Binding("GDP");
        ///                 colScale.Colors("red", "yellow", "green");
        ///                 colScale.Format("n0");
        ///             })
        ///             .Style(style =>
        ///             {
        ///                 style.StrokeWidth("2px");
        ///                 style.FontFamily("Comic Sans MS");
        ///             });
        ///     })
        /// )
        /// &lt;/div&gt;
        /// </code>
        /// </example>
        public ColorScaleBuilder Scale(string value)
        {
            // The scale name is a free string and is not validated here.
            Object.Scale = value;
            return this;
        }

        /// <summary>
        /// Gets or sets the field name of the shape element which is used to determine color for the shapes.
        /// </summary>
        /// <param name="value">A string value that sets the field name.</param>
        /// <example>
        /// <code lang="CS">
        /// &lt;div class="example_box"&gt;
        ///     @(Html.C1().FlexMap&lt;Country&gt;()
        ///     .Bind("Name", Model.Features)
        ///     .ColorField("GDP")
        ///         .Layers(layers => {
        ///             layers.AddGeoMapLayer()
        ///             .Url("~/countries.json")
        ///             .ColorScale(colScale => {
        ///                 colScale.Scale("Threshold");
        ///                 colScale.Binding("GDP");
        ///                 colScale.Colors("red", "yellow", "green");
        ///                 colScale.Format("n0");
        ///             })
        ///             .Style(style =>
        ///             {
        ///                 style.StrokeWidth("2px");
        ///                 style.FontFamily("Comic Sans MS");
        ///             });
        ///     })
        /// )
        /// &lt;/div&gt;
        /// </code>
        /// </example>
        public ColorScaleBuilder Binding(string value)
        {
            Object.Binding = value;
            return this;
        }

        /// <summary>
        /// Gets or sets the color of the shape element, this color is used if the field value of the shape element is null or not among the list of mentioned threshold values.
        /// </summary>
        /// <example>
        /// <code lang="CS">
        /// &lt;div class="example_box"&gt;
        ///     @(Html.C1().FlexMap&lt;Country&gt;()
        ///     .Bind("Name", Model.Features)
        ///     .ColorField("GDP")
        ///         .Layers(layers => {
        ///             layers.AddGeoMapLayer()
        ///             .Url("~/countries.json")
        ///             .ColorScale(colScale => {
        ///                 colScale.Scale("Continuous");
        ///                 colScale.Colors("rgb(0, 255, 255)", "rgb(255, 0, 255)");
        ///                 colScale.ColorUnknown("yellow");
        ///                 colScale.Binding("GDP");
        ///             })
        ///             .Style(style =>
        ///             {
        ///                 style.StrokeWidth("2px");
        ///             });
        ///     })
        /// )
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
        public ColorScaleBuilder ColorUnknown(string value)
        {
            Object.ColorUnknown = value;
            return this;
        }
 
        /// <summary>
        /// Gets or sets an optional .NET numeric format to be applied on the legend items.
        /// </summary>
        /// <param name="value">The value used to format the numbers.</param>
        /// <example>
        /// <code lang="CS">
        /// &lt;div class="example_box"&gt;
        ///     @(Html.C1().FlexMap&lt;Country&gt;()
        ///     .Bind("Name", Model.Features)
        ///     .ColorField("GDP")
        ///         .Layers(layers => {
        ///             layers.AddGeoMapLayer()
        ///             .Url("~/countries.json")
        ///             .ColorScale(colScale => {
        ///                 colScale.Scale("Threshold");
        ///                 colScale.Binding("GDP");
        ///                 colScale.Colors("red", "yellow", "green");
        ///                 colScale.Format("n0");
        ///             })
        ///             .Style(style =>
        ///             {
        ///                 style.StrokeWidth("2px");
        ///                 style.FontFamily("Comic Sans MS");
        ///             });
        ///     })
        /// )
        /// &lt;/div&gt;
        /// </code>
        /// </example>
        public ColorScaleBuilder Format(string value)
        {
            Object.Format = value;
            return this;
        }
    }
}
