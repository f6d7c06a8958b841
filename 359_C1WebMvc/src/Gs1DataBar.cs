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
    /// Renders the GS1 DataBar family barcodes.
    /// </summary>
    public abstract class Gs1DataBarBase : BarcodeBase
    {
        /// <summary>
        /// All GS1 DataBar variants inherit this, so they resolve to the "c1.mvc.barcode." client
        /// namespace.
        /// </summary>
        internal override string ClientSubModule
        {
            get
            {
                return ClientModules.Barcode;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Gs1DataBarBase"/> class.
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
        protected Gs1DataBarBase(IHtmlHelper helper, string selector = null) : base(helper, selector)
        {
            // The shared label and linkage defaults are set here, before any subclass Initialize
            // runs.
            Initialize();
        }

        private void Initialize()
        {
            // These assignments must match the DefaultValue attributes, or default-skipping
            // serialization would send wrong options.
            ShowLabel = true;
            LabelPosition = LabelPosition.Bottom;
            // Linkage defaults to Cca even when no Linkage content is set, in which case it has no
            // visible effect.
            LinkageVersion = Gs1DataBarLinkageVersion.Cca;
            HideLinkageText = false;
            HideAiText = false;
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
        /// Gets or sets the linkage content.
        /// </summary>
        /// <remarks>
        /// This content is encoded in 2D composite bars. 
        /// This content can be alpha and numeric characters.
        /// </remarks>
        [Json(true)]
        public virtual string Linkage
        {
            // When this is null no 2D composite part is requested; this class sets no default
            // content.
            get; set;
        }

        /// <summary>
        /// Gets or sets the 2D component type.
        /// </summary>
        /// <remarks>
        /// Gs1_128 is equivalent to Gs1DataBar barcodes with linkage flag (0x80).
        /// </remarks>
        [DefaultValue(Gs1DataBarLinkageVersion.Cca)]
        [Json(true)]
        public virtual Gs1DataBarLinkageVersion LinkageVersion
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets the linkage height as a percentage of the primary height of the barcode.
        /// </summary>
        /// <remarks>
        /// The value should range from 0-1.
        /// </remarks>
        [Json(true)]
        public virtual string LinkageHeight
        {
            // This is kept as a string, so the 0-1 range is not checked on the server.
            get; set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether to hide the linkage text.
        /// </summary>
        [DefaultValue(false)]
        [Json(true)]
        public virtual bool HideLinkageText
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether to hide the AI text enclosed by parentheses.
        /// </summary>
        /// <remarks>
        /// The default value is false. 
        /// If it is false, the labeled string without parentheses be displayed. 
        /// If it is true, the labeled string with parentheses be displayed.
        /// </remarks>
        [DefaultValue(false)]
        [Json(true)]
        public virtual bool HideAiText
        {
            // Per the remarks, false shows the label without parentheses and true shows it with
            // them, which runs against the property name.
            get; set;
        }
        #endregion Options
    }

    /// <summary>
    /// Renders the GS1 DataBar Expanded barcode.
    /// </summary>
    public class Gs1DataBarExpanded : Gs1DataBarBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Gs1DataBarExpanded"/> class.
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
        public Gs1DataBarExpanded(IHtmlHelper helper, string selector = null) : base(helper, selector)
        {
            Initialize();
        }

        private void Initialize()
        {
            // Expanded barcodes turn AutoWidth on by default, so Width is ignored unless this is
            // switched off.
            AutoWidth = true;
            AutoWidthZoom = 1;
        }

        #region Options

        /// <summary>
        /// Gets or sets a value indicating whether the <see cref="BarcodeBase.Width"/> 
        /// property will be ignored and the width is automatically determined by scanner density.
        /// </summary>
        [DefaultValue(true)]
        [Json(true)]
        public virtual bool AutoWidth
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets the zoom of the barcode's width.
        /// </summary>
        /// <remarks>
        /// The value should be 1-10. 3 can be good recommended value.
        /// </remarks>
        [DefaultValue(1)]
        [Json(true)]
        public virtual int AutoWidthZoom
        {
            // The 1-10 range is only documented; out-of-range values are passed to the client
            // unchanged.
            get; set;
        }
        #endregion Options
    }

    /// <summary>
    /// Renders the GS1 DataBar Expanded Stacked barcode.
    /// </summary>
    public class Gs1DataBarExpandedStacked : Gs1DataBarBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Gs1DataBarExpandedStacked"/> class.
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
        public Gs1DataBarExpandedStacked(IHtmlHelper helper, string selector = null) : base(helper, selector)
        {
            Initialize();
        }

        private void Initialize()
        {
            // The same defaults as Gs1DataBarExpanded are used; the two classes duplicate these
            // members rather than sharing a base.
            AutoWidth = true;
            AutoWidthZoom = 1;
        }

        #region Options

        /// <summary>
        /// Gets or sets a value indicating whether the <see cref="BarcodeBase.Width"/> 
        /// property will be ignored and the width is automatically determined by scanner density.
        /// </summary>
        [DefaultValue(true)]
        [Json(true)]
        public virtual bool AutoWidth
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets the zoom of the barcode's width.
        /// </summary>
        /// <remarks>
        /// The value should be 1-10. 3 can be good recommended value.
        /// </remarks>
        [DefaultValue(1)]
        [Json(true)]
        public virtual int AutoWidthZoom
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets the row count for stacking.
        /// </summary>
        [Json(true)]
        public virtual int RowCount
        {
            // This has no DefaultValue and is not set in Initialize, so it starts at the int
            // default of 0.
            get; set;
        }
        #endregion Options
    }

    /// <summary>
    /// Renders the GS1 DataBar Limited barcode.
    /// </summary>
    public class Gs1DataBarLimited : Gs1DataBarBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Gs1DataBarLimited"/> class.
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
        public Gs1DataBarLimited(IHtmlHelper helper, string selector = null) : base(helper, selector)
        {
            Initialize();
        }

        /// <summary>
        /// Limited adds no options; everything comes from Gs1DataBarBase.
        /// </summary>
        private void Initialize()
        {
        }
    }

    /// <summary>
    /// Renders the GS1 DataBar Omnidirectional barcode.
    /// </summary>
    public class Gs1DataBarOmnidirectional : Gs1DataBarBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Gs1DataBarOmnidirectional"/> class.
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
        public Gs1DataBarOmnidirectional(IHtmlHelper helper, string selector = null) : base(helper, selector)
        {
            Initialize();
        }

        private void Initialize()
        {
        }
    }

    /// <summary>
    /// Renders the GS1 DataBar Stacked barcode.
    /// </summary>
    public class Gs1DataBarStacked : Gs1DataBarBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Gs1DataBarStacked"/> class.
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
        public Gs1DataBarStacked(IHtmlHelper helper, string selector = null) : base(helper, selector)
        {
            Initialize();
        }

        private void Initialize()
        {
            // The finder pattern height ratio defaults to 0.4, which is within the documented 0-1
            // range, and it must match DefaultValue(0.4).
            Ratio = 0.4;
        }

        #region Options

        /// <summary>
        /// Gets or sets the height ratio of finder pattern.
        /// </summary>
        /// <remarks>
        /// The value should range from 0-1.
        /// </remarks>
        [DefaultValue(0.4)]
        [Json(true)]
        public virtual double Ratio
        {
            get; set;
        }
        #endregion Options
    }

    /// <summary>
    /// GS1 DataBar Stacked Omnidirectional barcode.
    /// </summary>
    public class Gs1DataBarStackedOmnidirectional : Gs1DataBarBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Gs1DataBarStackedOmnidirectional"/> class.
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
        public Gs1DataBarStackedOmnidirectional(IHtmlHelper helper, string selector = null) : base(helper, selector)
        {
            Initialize();
        }

        private void Initialize()
        {
            // This duplicates Gs1DataBarStacked's Ratio default, and the two should change
            // together.
            Ratio = 0.4;
        }

        #region Options

        /// <summary>
        /// Gets or sets the height ratio of finder pattern.
        /// </summary>
        /// <remarks>
        /// The value should range from 0-1.
        /// </remarks>
        [DefaultValue(0.4)]
        [Json(true)]
        public virtual double Ratio
        {
            // Values outside 0-1 are not rejected here.
            get; set;
        }
        #endregion Options
    }

    /// <summary>
    /// Renders the GS1 DataBar Truncated barcode.
    /// </summary>
    public class Gs1DataBarTruncated : Gs1DataBarBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Gs1DataBarTruncated"/> class.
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
        public Gs1DataBarTruncated(IHtmlHelper helper, string selector = null) : base(helper, selector)
        {
            Initialize();
        }

        private void Initialize()
        {
        }
    }
}
