namespace C1.Web.Wijmo.Extenders.DorviRo
{
    using System.ComponentModel;
    using System.Drawing.Design;
    using System.Web.UI;
    using C1.Web.Wijmo.Extenders.Localization;

    /// <summary>
    /// Represents the value point of Chart element.
    /// </summary>
    public class DataPoint : Settings, IJsonEmptiable
    {
        /// <summary>
        /// Initializes a new instance of the DataPoint class.
        /// </summary>
        public DataPoint()
            : base()
        {
            // Both coordinates are created here because ShouldSerialize reads IsNull on each
            // without a null check.
            this.X = new ChartYData();
            this.Y = new ChartYData();
        }

        #region Regular Properties
        /// <summary>
        ///Gets or sets the X value of point.
        ///</summary>
        [WidgetOption]
        [NotifyParentProperty(true)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [C1Description("DorviRo.ChartAnnotation.DataPointX")]
        [C1Category("Category.Data")]
        public ChartYData X
        {
            get;
            set;
        }

        ///<summary>
        ///Gets or sets the Y value of point.
        ///</summary>
        [WidgetOption]
        [NotifyParentProperty(true)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [C1Description("DorviRo.ChartAnnotation.DataPointY")]
        [C1Category("Category.Data")]
        public ChartYData Y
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

        /// <summary>
        /// Annotations use this to leave out their Point while neither coordinate has a value.
        /// </summary>
        bool IJsonEmptiable.IsEmpty
        {
            get { return !ShouldSerialize(); }
        }

        #endregion

        #region Private Methods and Functions

        #endregion

        #region protected and internal methods and Functions

        /// <summary>
        /// Indicate should serialize the settings of ChartAnnotation.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal virtual bool ShouldSerialize()
        {
            // The point counts as set when either coordinate has a value; X is tested first, so Y
            // is read only when X is null.
            if (!this.X.IsNull)
            { 
                return true;
            }

            if (!this.Y.IsNull)
            {
                return true;
            }
            return false;
        }

        #endregion
    }
}
