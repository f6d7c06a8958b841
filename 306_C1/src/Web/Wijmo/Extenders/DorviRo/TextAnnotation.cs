namespace C1.Web.Wijmo.Extenders.DorviRo
{
    using System;
    using System.ComponentModel;

    using C1.Web.Wijmo.Extenders.Localization;

    /// <summary>
    /// Represents the text annotation data object of chart.
    /// </summary>
    public class TextAnnotation : AnnotationBase
    {
        #region Regular Properties


        /// <summary>
        /// Gets or sets the text content of the text annotation.
        /// </summary>
        [WidgetOption]
        [C1Description("DorviRo.Text.Text")]
        [NotifyParentProperty(true)]
        [C1Category("Category.Data")]
        public string Text
        {
            get;
            set;
        }

        #endregion

        #region Public Regular Properties
        /// <summary>
        /// Gets the type of annotation.
        /// </summary>
        public override string Type
        {
            get
            {
                return "text";
            }
        }

        #endregion

        #region Constructors

        #endregion

        #region Public Methods and Functions

        /// <summary>
        /// Returns a value that indicates whether serialization processes should serialize the object's state.
        /// </summary>
        /// <returns>
        /// true if serialization processes should serialize; otherwise, false.
        /// </returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal override bool ShouldSerialize()
        {
            // Text is checked before the annotation's common settings; a null and an empty string
            // both count as unset.
            if (!string.IsNullOrEmpty(this.Text))
            {
                return true;
            }
            return base.ShouldSerialize();
        }

        #endregion

        #region Private Methods and Functions
        #endregion

        #region protected and internal methods and Functions
        #endregion
    }
}
