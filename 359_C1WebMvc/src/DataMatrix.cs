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
    /// Renders the DataMatrix family barcodes.
    /// </summary>
    public abstract class DataMatrixBase : BarcodeBase
    {
        /// <summary>
        /// This override sends every DataMatrix subclass to the barcode client sub-module.
        /// </summary>
        internal override string ClientSubModule
        {
            get
            {
                return ClientModules.Barcode;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DataMatrixBase"/> class.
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
        protected DataMatrixBase(IHtmlHelper helper, string selector = null) : base(helper, selector)
        {
            Initialize();
        }

        /// <summary>
        /// The base class has no options of its own; each subclass sets its own defaults after this
        /// runs.
        /// </summary>
        private void Initialize()
        {
        }
    }

    /// <summary>
    /// Renders the DataMatrixEcc200 barcode.
    /// </summary>
    public class DataMatrixEcc200 : DataMatrixBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DataMatrixEcc200"/> class.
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
        public DataMatrixEcc200(IHtmlHelper helper, string selector = null) : base(helper, selector)
        {
            Initialize();
        }

        private void Initialize()
        {
            // The structured-append fields start at zero and only take effect when
            // StructuredAppend is true.
            SymbolSize = Ecc200SymbolSize.SquareAuto;
            EncodingMode = Ecc200EncodingMode.Auto;
            StructuredAppend = false;
            StructureNumber = 0;
            FileIdentifier = 0;
        }

        #region Options

        /// <summary>
        /// Gets or sets the symbol size.
        /// </summary>
        [DefaultValue(Ecc200SymbolSize.SquareAuto)]
        [Json(true)]
        public virtual Ecc200SymbolSize SymbolSize
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets the encoding mode.
        /// </summary>
        [DefaultValue(Ecc200EncodingMode.Auto)]
        [Json(true)]
        public virtual Ecc200EncodingMode EncodingMode
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether barcode can be part of a spanning structured format.
        /// </summary>
        [DefaultValue(false)]
        [Json(true)]
        public virtual bool StructuredAppend
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets the symbol count in the message that has more than one symbol.
        /// </summary>
        [DefaultValue(0)]
        [Json(true)]
        public virtual int StructureNumber
        {
            // This is meaningful only when StructuredAppend is true. Zero is the default that goes
            // with a single symbol.
            get; set;
        }

        /// <summary>
        /// Gets or sets the file identifier.
        /// </summary>
        [DefaultValue(0)]
        [Json(true)]
        public virtual int FileIdentifier
        {
            // The file identifier is paired with StructuredAppend. Symbols in one sequence
            // presumably share it.
            get; set;
        }
        #endregion Options
    }

    /// <summary>
    /// Renders the DataMatrixEcc000_140 barcode.
    /// </summary>
    public class DataMatrixEcc000 : DataMatrixBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DataMatrixEcc000"/> class.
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
        public DataMatrixEcc000(IHtmlHelper helper, string selector = null) : base(helper, selector)
        {
            Initialize();
        }

        private void Initialize()
        {
            // Version defaults to Ecc000, and SymbolSize is paired with it.
            Version = DataMatrixVersion.Ecc000;
            SymbolSize = Ecc000_140SymbolSize.Auto;
        }

        #region Options

        /// <summary>
        /// Gets or sets the version.
        /// </summary>
        [DefaultValue(DataMatrixVersion.Ecc000)]
        [Json(true)]
        public virtual DataMatrixVersion Version
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets the symbol size.
        /// </summary>
        [DefaultValue(Ecc000_140SymbolSize.Auto)]
        [Json(true)]
        public virtual Ecc000_140SymbolSize SymbolSize
        {
            // This uses a different size enum from DataMatrixEcc200, so the two classes cannot
            // share one SymbolSize property.
            get; set;
        }
        #endregion Options
    }
}
