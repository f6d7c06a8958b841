using C1.Web.Mvc.Barcode;
using C1.Web.Mvc.Localization;
using C1.JsonNet;
using Microsoft.AspNetCore.Mvc.Rendering;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Renders the UPC-A and UPC-E barcode.
    /// </summary>
    public abstract class UpcBase : BarcodeBase
    {
        /// <summary>
        /// All three UPC variants share this override, so their client class resolves under the
        /// barcode sub-module, for example "c1.mvc.barcode.UpcA".
        /// </summary>
        internal override string ClientSubModule
        {
            get
            {
                return ClientModules.Barcode;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UpcBase"/> class.
        /// </summary>
        /// <param name="helper">
        /// All controls derive from the <see cref="Component"/> class, which 
        /// requires an HTML helper instance to be passed as an argument.
        /// </param>
        /// <param name="selector">
        /// The template string which contains the encoded characters. 
        /// If ommited, you must use the <see cref="BindingManagerExtension.ControlBinding{T}(System.Collections.Generic.IList{T},Expression{Func{Component,IEnumerable}},string)">Binding</see> 
        /// extension method to define the content to encode.
        /// </param>
        protected UpcBase(IHtmlHelper helper, string selector = null) : base(helper, selector)
        {
            // This runs after the base constructor, so the defaults set here overwrite anything
            // the base constructor assigned to the same properties.
            Initialize();
        }

        /// <summary>
        /// These values match the DefaultValue attributes below, so a serializer that skips default
        /// values leaves them out of the client options.
        /// </summary>
        private void Initialize()
        {
            ShowLabel = true;
            LabelPosition = LabelPosition.Bottom;
            // The add-on label defaults to the top and the main label to the bottom, so the two
            // texts do not overlap.
            AddOnLabelPosition = LabelPosition.Top;
        }

        #region Options

        /// <summary>
        /// Gets or sets a value indicating whether to display the text of the encoded characters below the barcode.
        /// </summary>
        [DefaultValue(true)]
        [Json(true)]
        public virtual bool ShowLabel
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets the label position.
        /// </summary>
        [DefaultValue(LabelPosition.Bottom)]
        [Json(true)]
        public virtual LabelPosition LabelPosition
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets the add-on content.
        /// </summary>
        [Json(true)]
        public virtual string AddOn
        {
            // When this is null the add-on is left to the client to decide; no default is set
            // here.
            get; set;
        }

        /// <summary>
        /// Gets or sets the add-on height as a percentage of the barcode height.
        /// </summary>
        /// <remarks>
        /// The value should range from 0-1.
        /// </remarks>
        [Json(true)]
        public virtual string AddOnHeight
        {
            // This is a string rather than a number, so no range check happens on the server and
            // the 0-1 rule is left to the client.
            get; set;
        }

        /// <summary>
        /// Gets or sets the label position for the add-on.
        /// </summary>
        [DefaultValue(LabelPosition.Top)]
        [Json(true)]
        public virtual LabelPosition AddOnLabelPosition
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets the quiet zone for the barcode including add-ons.
        /// </summary>
        [Json(true)]
        public virtual IQuietZoneWithAddOn QuietZone
        {
            // When this is null it is left to the client; this class never creates a default quiet
            // zone.
            get; set;
        }
        #endregion Options
    }

    /// <summary>
    /// Renders the UPC-A barcode.
    /// </summary>
    public class UpcA : UpcBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UpcA"/> class.
        /// </summary>
        /// <param name="helper">
        /// All controls derive from the <see cref="Component"/> class, which 
        /// requires an HTML helper instance to be passed as an argument.
        /// </param>
        /// <param name="selector">
        /// The template string which contains the encoded characters. 
        /// If ommited, you must use the <see cref="BindingManagerExtension.ControlBinding{T}(System.Collections.Generic.IList{T},Expression{Func{Component,IEnumerable}},string)">Binding</see> 
        /// extension method to define the content to encode.
        /// </param>
        public UpcA(IHtmlHelper helper, string selector = null) : base(helper, selector)
        {
            // The subclass Initialize is private, so it hides the base one rather than overriding
            // it; the base defaults still apply first.
            Initialize();
        }

        private void Initialize()
        {
        }
    }

    /// <summary>
    /// Renders the UPC-E0 barcode.
    /// </summary>
    public class UpcE0 : UpcBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UpcE0"/> class.
        /// </summary>
        /// <param name="helper">
        /// All controls derive from the <see cref="Component"/> class, which 
        /// requires an HTML helper instance to be passed as an argument.
        /// </param>
        /// <param name="selector">
        /// The template string which contains the encoded characters. 
        /// If ommited, you must use the <see cref="BindingManagerExtension.ControlBinding{T}(System.Collections.Generic.IList{T},Expression{Func{Component,IEnumerable}},string)">Binding</see> 
        /// extension method to define the content to encode.
        /// </param>
        public UpcE0(IHtmlHelper helper, string selector = null) : base(helper, selector)
        {
            Initialize();
        }

        private void Initialize()
        {
        }
    }

    /// <summary>
    /// Renders the UPC-E1 barcode.
    /// </summary>
    public class UpcE1 : UpcBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UpcE1"/> class.
        /// </summary>
        /// <param name="helper">
        /// All controls derive from the <see cref="Component"/> class, which 
        /// requires an HTML helper instance to be passed as an argument.
        /// </param>
        /// <param name="selector">
        /// The template string which contains the encoded characters. 
        /// If ommited, you must use the <see cref="BindingManagerExtension.ControlBinding{T}(System.Collections.Generic.IList{T},Expression{Func{Component,IEnumerable}},string)">Binding</see> 
        /// extension method to define the content to encode.
        /// </param>
        public UpcE1(IHtmlHelper helper, string selector = null) : base(helper, selector)
        {
            Initialize();
        }

        private void Initialize()
        {
        }
    }
}
