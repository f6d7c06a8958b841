namespace C1.Web.Wijmo.Extenders.DorviRo
{
    using System.ComponentModel;
    using C1.Web.Wijmo.Extenders.Localization;

    /// <summary>
    /// Represents the shape annotation data object of chart.
    /// </summary>
    public abstract class ShapeAnnotation : AnnotationBase
    {
        #region Regular Properties

        ///<summary>
        ///Gets or sets the content of the annotation.
        ///</summary>
        [WidgetOption]
        [C1Description("DorviRo.Shape.Content")]
        [NotifyParentProperty(true)]
        [C1Category("Category.Data")]
        public string Content
        {
            get;
            set;
        }

        #endregion

        #region Public Regular Properties

        #endregion

        #region Constructors

        #endregion

        #region Public Methods and Functions

        #endregion

        #region Private Methods and Functions

        #endregion

        #region protected and internal methods and Functions

        /// <summary>
        /// Returns a value that indicates whether serialization processes should serialize the object's state.
        /// </summary>
        /// <returns>
        /// true if serialization processes should serialize; otherwise, false.
        /// </returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal override bool ShouldSerialize()
        {
            // Content is checked before the annotation's common settings; a null and an empty
            // string both count as unset.
            if (!string.IsNullOrEmpty(this.Content))
            {
                return true;
            }
            return base.ShouldSerialize();
        }

        #endregion

    }
}
