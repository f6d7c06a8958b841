namespace C1.Win.DataFilter.Styles
{
    using System.ComponentModel;
    using C1.Win.C1Themes;
    using Localization;

    /// <summary>
    /// Gets an instance of the <see cref="DataFilterEditorStyle"/> class representing
    /// the style of the <see cref="DataFilterEditor"/> control.
    /// </summary>
    public class DataFilterEditorStyle : BaseTextElementStyle
    {
        /// <summary>
        /// An inner belongs class constructor.
        /// </summary>
        internal DataFilterEditorStyle()
        {
            // The constructor creates all four sub-styles because the ShouldSerialize and Reset
            // methods below dereference them without a null check.
            this.Arrow = new DataFilterArrowStyle();
            this.Hot = new DataFilterEditorHotStyle();
            this.Selected = new DataFilterEditorSelectedStyle();
            this.HotSelected = new DataFilterEditorHotSelectedStyle();
        }

        /// <summary>
        /// Gets style containing display attributes that determine the general appearance
        /// of the arrow ellement on the screen when the cursor is over it.
        /// </summary>
        [C1Description("DataFilterEditorStyle.Arrow", "Gets style containing display attributes that determine the general appearance of the arrow ellement on the screen when the cursor is over it.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public DataFilterArrowStyle Arrow
        {
            // The cast relies on the "Arrow" slot holding a DataFilterArrowStyle. The setter is
            // internal, so outside code can edit the arrow style's contents but cannot replace the
            // object.
            get { return (DataFilterArrowStyle)this.GetProperty("Arrow"); }
            internal set { this.SetProperty(value, "Arrow"); }
        }
        
        #region Hide VS properties

        /// <summary>
        /// A method that should return true whenever the <see cref="Arrow"/>
        /// property should be serialized.
        /// </summary>
        /// <returns>True in case the property should be serialized, false otherwise</returns>
        protected bool ShouldSerializeArrow() { return !this.Arrow.IsDefault; }

        /// <summary>
        /// Resets <see cref="Arrow"/> property.
        /// </summary>
        protected void ResetArrow() { this.Arrow.Reset(); }

        #endregion Hide VS properties


        /// <summary>
        /// Gets style containing display attributes that determine the general appearance
        /// of the element on the screen when the cursor is over it.
        /// </summary>
        [C1Description("Style.Hot", "Gets style containing display attributes that determine the general appearance of the element on the screen when the cursor is over it.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public DataFilterEditorHotStyle Hot
        {
            // The string key must stay identical to the one used by the setter and by
            // ShouldSerializeHot. A mismatch would make the getter return another slot or fail the
            // cast.
            get { return (DataFilterEditorHotStyle)this.GetProperty("Hot"); }
            internal set { this.SetProperty(value, "Hot"); }
        }

        #region Hide VS properties

        /// <summary>
        /// A method that should return true whenever the <see cref="Hot"/>
        /// property should be serialized.
        /// </summary>
        /// <returns>True in case the property should be serialized, false otherwise</returns>
        protected bool ShouldSerializeHot() { return !this.Hot.IsDefault; }

        /// <summary>
        /// Resets <see cref="Hot"/> property.
        /// </summary>
        protected void ResetHot() { this.Hot.Reset(); }

        #endregion Hide VS properties


        /// <summary>
        /// Gets style containing display attributes that determine the general appearance
        /// of the selected element on the screen.
        /// </summary>
        [C1Description("Style.Selected", "Gets style containing display attributes that determine the general appearance of the selected element on the screen.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public DataFilterEditorSelectedStyle Selected
        {
            // As with Hot, only the contents of this style are editable from outside, because the
            // setter is internal.
            get { return (DataFilterEditorSelectedStyle)this.GetProperty("Selected"); }
            internal set { this.SetProperty(value, "Selected"); }
        }
        
        #region Hide VS properties

        /// <summary>
        /// A method that should return true whenever the <see cref="Selected"/>
        /// property should be serialized.
        /// </summary>
        /// <returns>True in case the property should be serialized, false otherwise</returns>
        protected bool ShouldSerializeSelected() { return !this.Selected.IsDefault; }

        /// <summary>
        /// Resets <see cref="Selected"/> property.
        /// </summary>
        protected void ResetSelected() { this.Selected.Reset(); }

        #endregion Hide VS properties

        /// <summary>
        /// Gets style containing display attributes that determine the general appearance
        /// of the selected element on the screen when the cursor is over it.
        /// </summary>
        [C1Description("Style.Selected", "Gets style containing display attributes that determine the general appearance of the selected element on the screen when the cursor is over it.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public DataFilterEditorHotSelectedStyle HotSelected
        {
            // The key "HotSelected" is separate from "Hot" and "Selected". The combined state is
            // therefore styled on its own rather than merged from the other two.
            get { return (DataFilterEditorHotSelectedStyle)this.GetProperty("HotSelected"); }
            internal set { this.SetProperty(value, "HotSelected"); }
        }

        #region Hide VS properties

        /// <summary>
        /// A method that should return true whenever the <see cref="HotSelected"/>
        /// property should be serialized.
        /// </summary>
        /// <returns>True in case the property should be serialized, false otherwise</returns>
        protected bool ShouldSerializeHotSelected() { return !this.HotSelected.IsDefault; }

        /// <summary>
        /// Resets <see cref="HotSelected"/> property.
        /// </summary>
        protected void ResetHotSelected() { this.HotSelected.Reset(); }

        #endregion Hide VS properties
    }

    /// <summary>
    /// Gets an instance of the <see cref="DataFilterEditorHotStyle"/> class representing
    /// the style of the <see cref="DataFilterEditor"/> when the cursor is over it.
    /// </summary>
    public class DataFilterEditorHotStyle : BaseSubItemStyle
    {
        /// <summary>
        /// Constructs a new instance of the <see cref="DataFilterEditorHotStyle"/> class.
        /// </summary>
        public DataFilterEditorHotStyle() : base()
        {
        }
    }

    /// <summary>
    /// Gets an instance of the <see cref="DataFilterEditorSelectedStyle"/> class representing
    /// the style of the selected <see cref="DataFilterEditor"/>.
    /// </summary>
    public class DataFilterEditorSelectedStyle : BaseSubItemStyle
    {
        /// <summary>
        /// Constructs a new instance of the <see cref="DataFilterEditorSelectedStyle"/> class.
        /// </summary>
        public DataFilterEditorSelectedStyle() : base()
        {
        }
    }

    /// <summary>
    /// Gets an instance of the <see cref="DataFilterEditorHotSelectedStyle"/> class representing
    /// the style of the selected <see cref="DataFilterEditor"/> when the cursor is over it.
    /// </summary>
    public class DataFilterEditorHotSelectedStyle : BaseSubItemStyle
    {
        /// <summary>
        /// Constructs a new instance of the <see cref="DataFilterEditorHotSelectedStyle"/> class.
        /// </summary>
        public DataFilterEditorHotSelectedStyle() : base()
        {
        }
    }
}
