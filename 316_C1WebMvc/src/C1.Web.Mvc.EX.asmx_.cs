using C1.JsonNet;
using C1.Web.Mvc;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Barcode 39.
    /// </summary>
    public class Code39 : BarcodeBase
    {
        #region ** fields
        #endregion

        #region ** options

        #region AutoWidth

        /// <summary>
        /// Gets or sets a value (default is true) indicates whether barcode content auto width.
        /// </summary>
        [Json(1)]
        [System.ComponentModel.DefaultValue(true)]
        public virtual bool AutoWidth { get; set; }

        #endregion

        #region AutoWidthZoom

        /// <summary>
        /// Gets or sets a value (default is 1) indicates auto width zoom.
        /// </summary>
        [Json(1)]
        [System.ComponentModel.DefaultValue(1)]
        public virtual int AutoWidthZoom { get; set; }

        #endregion

        #region ShowLabel

        /// <summary>
        /// Gets or sets a value (default is true) indicates whether barcode content label show.
        /// </summary>
        [Json(1)]
        [System.ComponentModel.DefaultValue(true)]
        public virtual bool ShowLabel { get; set; }

        #endregion

        #region CheckDigit

        /// <summary>
        /// Gets or sets a value (default is false) indicates whether add a check digit in the barcode.
        /// </summary>
        [Json(1)]
        [System.ComponentModel.DefaultValue(false)]
        public virtual bool CheckDigit { get; set; }

        #endregion

        #region FullAscii

        /// <summary>
        /// Gets or sets a value (default is false) indicates whether encode a character to support all the ASCCI set. 
        /// The default value is false, that is, the barcode can't support CODE 39.
        /// </summary>
        [Json(1)]
        [System.ComponentModel.DefaultValue(false)]
        public virtual bool FullAscii { get; set; }

        #endregion

        #region LabelPosition

        /// <summary>
        /// Gets or sets a value (default is Bottom) to specify a position for the barcode text.
        /// </summary>
        [Json(1)]
        [System.ComponentModel.DefaultValue(C1.Web.Mvc.Barcode.LabelPosition.Bottom)]
        public virtual C1.Web.Mvc.Barcode.LabelPosition LabelPosition { get; set; }

        #endregion

        #region NwRatio

        /// <summary>
        /// Gets or sets a value (default is OneToThree) indicating to adjust the ratio between the narrow and wide element width.
        /// </summary>
        [Json(1)]
        [System.ComponentModel.DefaultValue(NarrowWideRatio.OneToThree)]
        public virtual NarrowWideRatio NwRatio { get; set; }

        #endregion

        #region LabelWithStartAndStopCharacter

        /// <summary>
        /// Gets or sets a value (default is false) indicates the label with start character and stop character.
        /// </summary>
        [Json(1)]
        [System.ComponentModel.DefaultValue(false)]
        public virtual bool LabelWithStartAndStopCharacter { get; set; }

        #endregion

        #endregion

        #region ** initializer

        /// <summary>
        /// Each assignment matches the DefaultValue attribute on its property. If the two disagree,
        /// the serializer's check for an unchanged value goes wrong.
        /// </summary>
        private void Initialize()
        {
            this.AutoWidth = true;
            this.AutoWidthZoom = 1;
            this.ShowLabel = true;
            this.CheckDigit = false;
            this.FullAscii = false;
            this.LabelPosition = C1.Web.Mvc.Barcode.LabelPosition.Bottom;
            // OneToThree is the declared default narrow-to-wide ratio.
            this.NwRatio = NarrowWideRatio.OneToThree;
            this.LabelWithStartAndStopCharacter = false;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Code39" /> class.
        /// </summary>
        public Code39()
        {
            this.Initialize();
        }

        #endregion

        #region ** methods
        #endregion

        #region ** events
        #endregion
    }

    /// <summary>
    /// Barcode Codabar.
    /// </summary>
    public class Codabar : BarcodeBase
    {
        #region ** fields
        #endregion

        #region ** options

        #region AutoWidth

        /// <summary>
        /// Gets or sets a value (default is true) indicates whether barcode content auto width.
        /// </summary>
        [Json(1)]
        [System.ComponentModel.DefaultValue(true)]
        public virtual bool AutoWidth { get; set; }

        #endregion

        #region AutoWidthZoom

        /// <summary>
        /// Gets or sets a value (default is 1) indicates auto width zoom.
        /// </summary>
        [Json(1)]
        [System.ComponentModel.DefaultValue(1)]
        public virtual int AutoWidthZoom { get; set; }

        #endregion

        #region ShowLabel

        /// <summary>
        /// Gets or sets a value (default is true) indicates whether barcode content label show.
        /// </summary>
        [Json(1)]
        [System.ComponentModel.DefaultValue(true)]
        public virtual bool ShowLabel { get; set; }

        #endregion

        #region CheckDigit

        /// <summary>
        /// Gets or sets a value (default is false) indicates whether add a check digit in the barcode.
        /// </summary>
        [Json(1)]
        [System.ComponentModel.DefaultValue(false)]
        public virtual bool CheckDigit { get; set; }

        #endregion

        #region LabelPosition

        /// <summary>
        /// Gets or sets a value (default is Bottom) to specify a position for the barcode text.
        /// </summary>
        [Json(1)]
        [System.ComponentModel.DefaultValue(C1.Web.Mvc.Barcode.LabelPosition.Bottom)]
        public virtual C1.Web.Mvc.Barcode.LabelPosition LabelPosition { get; set; }

        #endregion

        #region NwRatio

        /// <summary>
        /// Gets or sets a value (default is OneToThree) indicating to adjust the ratio between the narrow and wide element width.
        /// </summary>
        [Json(1)]
        [System.ComponentModel.DefaultValue(NarrowWideRatio.OneToThree)]
        public virtual NarrowWideRatio NwRatio { get; set; }

        #endregion

        #endregion

        #region ** initializer

        /// <summary>
        /// Same defaults as Code39, but without FullAscii and LabelWithStartAndStopCharacter.
        /// </summary>
        private void Initialize()
        {
            this.AutoWidth = true;
            this.AutoWidthZoom = 1;
            this.ShowLabel = true;
            this.CheckDigit = false;
            this.LabelPosition = C1.Web.Mvc.Barcode.LabelPosition.Bottom;
            this.NwRatio = NarrowWideRatio.OneToThree;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Codabar" /> class.
        /// </summary>
        public Codabar()
        {
            this.Initialize();
        }

        #endregion

        #region ** methods
        #endregion

        #region ** events
        #endregion
    }

    /// <summary>
    /// Barcode Code 93.
    /// </summary>
    public class Code93 : BarcodeBase
    {
        #region ** fields
        #endregion

        #region ** options

        #region AutoWidth

        /// <summary>
        /// Gets or sets a value (default is true) indicates whether barcode content auto width.
        /// </summary>
        [Json(1)]
        [System.ComponentModel.DefaultValue(true)]
        public virtual bool AutoWidth { get; set; }

        #endregion

        #region AutoWidthZoom

        /// <summary>
        /// Gets or sets a value (default is 1) indicates auto width zoom.
        /// </summary>
        [Json(1)]
        [System.ComponentModel.DefaultValue(1)]
        public virtual int AutoWidthZoom { get; set; }

        #endregion

        #region ShowLabel

        /// <summary>
        /// Gets or sets a value (default is true) indicates whether barcode content label show.
        /// </summary>
        [Json(1)]
        [System.ComponentModel.DefaultValue(true)]
        public virtual bool ShowLabel { get; set; }

        #endregion

        #region CheckDigit

        /// <summary>
        /// Gets or sets a value (default is false) indicates whether add a check digit in the barcode.
        /// </summary>
        [Json(1)]
        [System.ComponentModel.DefaultValue(false)]
        public virtual bool CheckDigit { get; set; }

        #endregion

        #region FullAscii

        /// <summary>
        /// Gets or sets a value (default is false) indicates whether encode a character to support all the ASCCI set. 
        /// The default value is false, that is, the barcode can't support full ASCII CODE 93.
        /// </summary>
        [Json(1)]
        [System.ComponentModel.DefaultValue(false)]
        public virtual bool FullAscii { get; set; }

        #endregion

        #region LabelPosition

        /// <summary>
        /// Gets or sets a value (default is Bottom) to specify a position for the barcode text.
        /// </summary>
        [Json(1)]
        [System.ComponentModel.DefaultValue(C1.Web.Mvc.Barcode.LabelPosition.Bottom)]
        public virtual C1.Web.Mvc.Barcode.LabelPosition LabelPosition { get; set; }

        #endregion

        #endregion

        #region ** initializer

        /// <summary>
        /// Same defaults as Code39, but without NwRatio and LabelWithStartAndStopCharacter.
        /// </summary>
        private void Initialize()
        {
            this.AutoWidth = true;
            this.AutoWidthZoom = 1;
            this.ShowLabel = true;
            this.CheckDigit = false;
            this.FullAscii = false;
            this.LabelPosition = C1.Web.Mvc.Barcode.LabelPosition.Bottom;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Code93" /> class.
        /// </summary>
        public Code93()
        {
            this.Initialize();
        }

        #endregion

        #region ** methods
        #endregion

        #region ** events
        #endregion
    }

    /// <summary>
    /// Barcode Code 49.
    /// </summary>
    public class Code49 : BarcodeBase
    {
        #region ** fields
        #endregion

        #region ** options

        #region ShowLabel

        /// <summary>
        /// Gets or sets a value (default is true) indicates whether barcode content label show.
        /// </summary>
        [Json(1)]
        [System.ComponentModel.DefaultValue(true)]
        public virtual bool ShowLabel { get; set; }

        #endregion

        #region Grouping

        /// <summary>
        /// Gets or sets a value (default is false) indicates whether this CODE 49 barcode symbology is used as part of a grouping application.
        /// </summary>
        [Json(1)]
        [System.ComponentModel.DefaultValue(false)]
        public virtual bool Grouping { get; set; }

        #endregion

        #region GroupIndex

        /// <summary>
        /// Gets or sets a value (default is 0) indicates the group index.
        /// </summary>
        [Json(1)]
        [System.ComponentModel.DefaultValue(0)]
        public virtual int GroupIndex { get; set; }

        #endregion

        #region LabelPosition

        /// <summary>
        /// Gets or sets a value (default is Bottom) to specify a position for the barcode text.
        /// </summary>
        [Json(1)]
        [System.ComponentModel.DefaultValue(C1.Web.Mvc.Barcode.LabelPosition.Bottom)]
        public virtual C1.Web.Mvc.Barcode.LabelPosition LabelPosition { get; set; }

        #endregion

        #endregion

        #region ** initializer

        /// <summary>
        /// Matches the DefaultValue attributes. GroupIndex 0 is the default and goes with Grouping
        /// being false.
        /// </summary>
        private void Initialize()
        {
            this.ShowLabel = true;
            this.Grouping = false;
            this.GroupIndex = 0;
            this.LabelPosition = C1.Web.Mvc.Barcode.LabelPosition.Bottom;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Code49" /> class.
        /// </summary>
        public Code49()
        {
            this.Initialize();
        }

        #endregion

        #region ** methods
        #endregion

        #region ** events
        #endregion
    }
}
