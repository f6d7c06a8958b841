using C1.JsonNet;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Barcode 128.
    /// </summary>
    public class Brisaren28 : BarcodeBase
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

        #region CodeSet

        /// <summary>
        /// Gets or sets a value (default is Auto) indicating whether barcode content is auto encoding data to different code set.
        /// </summary>
        [Json(1)]
        [System.ComponentModel.DefaultValue(Brisaren28CodeSet.Auto)]
        public virtual Brisaren28CodeSet CodeSet { get; set; }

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
        /// Each assignment matches the DefaultValue attribute on its property. AutoWidthZoom starts
        /// at 1, which is the value the serializer treats as unchanged.
        /// </summary>
        private void Initialize()
        {
            this.AutoWidth = true;
            this.AutoWidthZoom = 1;
            this.ShowLabel = true;
            this.CodeSet = Brisaren28CodeSet.Auto;
            this.LabelPosition = C1.Web.Mvc.Barcode.LabelPosition.Bottom;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Brisaren28" /> class.
        /// </summary>
        public Brisaren28()
        {
            // Runs when the object is built, so a new Brisaren28 already holds the attribute defaults
            // before any setter runs.
            this.Initialize();
        }

        #endregion

        #region ** methods
        #endregion

        #region ** events
        #endregion
    }
}
