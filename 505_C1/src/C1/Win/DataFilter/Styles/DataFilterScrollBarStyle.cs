namespace C1.Win.DataFilter.Styles
{
    using System.Drawing;
    using System.ComponentModel;
    using C1.Framework;
    using C1.Win.C1Themes;
    using Localization;

    /// <summary>
    /// Gets an instance of the <see cref="DataFilterScrollBarStyle"/> class representing
    /// the style of the <see cref="DataFilterEditor"/> control.
    /// </summary>
    public class DataFilterScrollBarStyle : BaseScrollStyle
    {
        /// <summary>
        /// This object is created lazily on the first ApplyArrowStyle call and reused for every
        /// later call on this style. It is released in Dispose.
        /// </summary>
        private ImageTinter _imageTinter;

        /// <summary>
        /// An inner belongs class constructor.
        /// </summary>
        internal DataFilterScrollBarStyle()
            : base(new StyledPropertyInfo("ArrowUp", typeof(Image)),
                new StyledPropertyInfo("ArrowDown", typeof(Image)),
                new StyledPropertyInfo("ArrowLeft", typeof(Image)),
                new StyledPropertyInfo("ArrowRight", typeof(Image))
            )
        {
            // These assignments are valid because the base constructor registered the four image
            // keys above. GetProperty and SetProperty look up slots by these names, so the names
            // must match.
            this.ArrowUp = ImageTinter.c("ArrowUp.png");
            this.ArrowDown = ImageTinter.c("ArrowDown.png");
            this.ArrowLeft = ImageTinter.c("ArrowLeft.png");
            this.ArrowRight = ImageTinter.c("ArrowRight.png");

            // = Style
            this.Border = 1;
            // Border 1, Corners 0 and ItemsMargins 0 match the values passed to ResetBorder,
            // ResetCorners and ResetItemsMargins. A reset therefore returns to the constructed
            // look.
            this.Corners = 0;
            this.ItemsMargins = 0;
            // -Style

            this.Buttons = new DataFilterScrollButtonsStyle();
            // Buttons and Thumb are created here because ShouldSerialize, Reset and the Apply
            // methods all read them without a null check.
            this.Thumb = new DataFilterScrollThumbStyle();
        }

        /// <summary>
        /// Gets or sets the radii of the element corners.
        /// </summary>
        [C1Description("Style.Corners", "The radii of the element corners.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Corners Corners
        {
            get { return (Corners)this.GetProperty("Corners"); }
            set { this.SetProperty(value, "Corners"); }
        }

        #region Hide VS properties

        /// <summary>
        /// A method that should return true whenever the <see cref="Corners"/>
        /// property should be serialized.
        /// </summary>
        /// <returns>True in case the property should be serialized, false otherwise</returns>
        protected bool ShouldSerializeCorners() { return !this.IsDefaultProperty("Corners"); }

        /// <summary>
        /// Resets <see cref="Corners"/> property.
        /// </summary>
        protected void ResetCorners() { this.ResetProperty("Corners", 0); }

        #endregion Hide VS properties

        /// <summary>
        /// Gets or sets the thickness of the border around the element.
        /// </summary>
        [C1Description("Style.Border", "The thickness of the border around the element.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Thickness Border
        {
            get { return (Thickness)this.GetProperty("Border"); }
            set { this.SetProperty(value, "Border"); }
        }

        #region Hide VS properties

        /// <summary>
        /// A method that should return true whenever the <see cref="Border"/>
        /// property should be serialized.
        /// </summary>
        /// <returns>True in case the property should be serialized, false otherwise</returns>
        protected bool ShouldSerializeBorder() { return !this.IsDefaultProperty("Border"); }

        /// <summary>
        /// Resets <see cref="Border"/> property.
        /// </summary>
        protected void ResetBorder() { this.ResetProperty("Border", 1); }

        #endregion Hide VS properties


        /// <summary>
        /// Gets or sets the thickness of the margins around scroll bar elements.
        /// </summary>
        [C1Description("Style.Margins", "The thickness of the margins around scroll bar elements.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public int ItemsMargins
        {
            // This value becomes one side of the margins given to the arrow buttons and the thumb
            // in ApplyScrollBarStyle. The side it affects depends on orientation.
            get { return (int)this.GetProperty("ItemsMargins"); }
            set { this.SetProperty(value, "ItemsMargins"); }
        }

        #region Hide VS properties

        /// <summary>
        /// A method that should return true whenever the <see cref="ItemsMargins"/>
        /// property should be serialized.
        /// </summary>
        /// <returns>True in case the property should be serialized, false otherwise</returns>
        protected bool ShouldSerializeItemsMargins() { return !this.IsDefaultProperty("ItemsMargins"); }

        /// <summary>
        /// Resets <see cref="ItemsMargins"/> property.
        /// </summary>
        protected void ResetItemsMargins() { this.ResetProperty("ItemsMargins", 0); }

        #endregion Hide VS properties


        /// <summary>
        /// Gets or sets up arrow image of scroll bar.
        /// </summary>
        internal Image ArrowUp
        {
            // The four image properties are internal and carry no designer attributes. They are
            // set only in code and read through GetProperty in ApplyArrowStyle.
            get { return (Image)this.GetProperty("ArrowUp"); }
            set { this.SetProperty(value, "ArrowUp"); }
        }

        /// <summary>
        /// Gets or sets down arrow image of scroll bar.
        /// </summary>
        internal Image ArrowDown
        {
            get { return (Image)this.GetProperty("ArrowDown"); }
            set { this.SetProperty(value, "ArrowDown"); }
        }

        /// <summary>
        /// Gets or sets left arrow image of scroll bar.
        /// </summary>
        internal Image ArrowLeft
        {
            get { return (Image)this.GetProperty("ArrowLeft"); }
            set { this.SetProperty(value, "ArrowLeft"); }
        }

        /// <summary>
        /// Gets or sets right arrow image of scroll bar.
        /// </summary>
        internal Image ArrowRight
        {
            get { return (Image)this.GetProperty("ArrowRight"); }
            set { this.SetProperty(value, "ArrowRight"); }
        }


        /// <summary>
        /// Gets style containing display attributes that determine the general appearance
        /// of the scrollbar buttons on the screen.
        /// </summary>
        [C1Description("DataFilterScrollBarStyle.Buttons", "Gets style containing display attributes that determine the general appearance of the scrollbar buttons on the screen.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]        
        public DataFilterScrollButtonsStyle Buttons
        {
            get { return (DataFilterScrollButtonsStyle)this.GetProperty("Buttons"); }
            internal set { this.SetProperty(value, "Buttons"); }
        }

        #region Hide VS properties

        /// <summary>
        /// A method that should return true whenever the <see cref="Buttons"/>
        /// property should be serialized.
        /// </summary>
        /// <returns>True in case the property should be serialized, false otherwise</returns>
        protected bool ShouldSerializeButtons() { return !this.Buttons.IsDefault; }

        /// <summary>
        /// Resets <see cref="Buttons"/> property.
        /// </summary>
        protected void ResetButtons() { this.Buttons.Reset(); }

        #endregion Hide VS properties


        /// <summary>
        /// Gets style containing display attributes that determine the general appearance
        /// of the scrollbar thumb on the screen.
        /// </summary>
        [C1Description("DataFilterScrollBarStyle.Thumb", "Gets style containing display attributes that determine the general appearance of the scrollbar thumb on the screen.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]        
        public DataFilterScrollThumbStyle Thumb
        {
            get { return (DataFilterScrollThumbStyle)this.GetProperty("Thumb"); }
            internal set { this.SetProperty(value, "Thumb"); }
        }

        #region Hide VS properties

        /// <summary>
        /// A method that should return true whenever the <see cref="Thumb"/>
        /// property should be serialized.
        /// </summary>
        /// <returns>True in case the property should be serialized, false otherwise</returns>
        protected bool ShouldSerializeThumb() { return !this.Thumb.IsDefault; }

        /// <summary>
        /// Resets <see cref="Thumb"/> property.
        /// </summary>
        protected void ResetThumb() { this.Thumb.Reset(); }

        #endregion Hide VS properties


        /// <summary>
        /// Sets buttons settings into control elements.
        /// </summary>
        /// <param name="element">The element is scroll bar button.</param>
        /// <param name="imagePropertyName">Image resource property name.</param>
        /// <param name="margins">Scroll bar buttons margins</param>
        internal void ApplyArrowStyle(C1.Framework.Element element, string imagePropertyName, C1.Framework.Thickness margins)
        {
            // A single instance serves every arrow and every state. Creating one per call would
            // allocate objects that Dispose never releases.
            if (this._imageTinter == null)
            {
                this._imageTinter = new ImageTinter();
            }

            // The element may arrive without a style. Creating one here lets the later assignments
            // mutate it in place, which keeps any settings it already holds that are not
            // overwritten.
            if (element.Style == null)
            {
                element.Style = new C1.Framework.Style();
            }

            element.Style.BackImageAlignment = C1.Framework.ImageAlignment.CenterCenter;
            element.Style.BackImageScaling = C1.Framework.ImageScaling.Clip;
            // imagePropertyName must be one of the four registered image keys. If it is not, the
            // cast receives whatever that slot holds.
            element.Style.BackImage = this._imageTinter.a(
                (Image)this.GetProperty(imagePropertyName), this.Buttons.ForeColor, false);
            // Margins is assigned after ApplyToStyle, so the caller's margins override anything
            // ApplyToStyle sets.
            this.Buttons.ApplyToStyle(element.Style);
            element.Style.Margins = margins;

            if (element.Style.Hot == null)
            {
                element.Style.Hot = new C1.Framework.Style();
            }

            element.Style.Hot.BackImageAlignment = C1.Framework.ImageAlignment.CenterCenter;
            element.Style.Hot.BackImageScaling = C1.Framework.ImageScaling.Clip;
            // The hot image is produced from the same source image as the normal one, combined
            // with Buttons.Hot.ForeColor. Each state therefore gets its own image.
            element.Style.Hot.BackImage = this._imageTinter.a(
                (Image)this.GetProperty(imagePropertyName), this.Buttons.Hot.ForeColor, false);
            this.Buttons.Hot.ApplyToStyle(element.Style.Hot);
            // The hot state takes Border from the parent Buttons style after ApplyToStyle runs. As
            // a result, all button states share one border thickness.
            element.Style.Hot.Border = this.Buttons.Border;
            element.Style.Hot.Margins = margins;

            if (element.Style.Pressed == null)
            {
                element.Style.Pressed = new C1.Framework.Style();
            }

            element.Style.Pressed.BackImageAlignment = C1.Framework.ImageAlignment.CenterCenter;
            element.Style.Pressed.BackImageScaling = C1.Framework.ImageScaling.Clip;
            element.Style.Pressed.BackImage = this._imageTinter.a(
                (Image)this.GetProperty(imagePropertyName), this.Buttons.Pressed.ForeColor, false);
            this.Buttons.Pressed.ApplyToStyle(element.Style.Pressed);
            // As in the hot state, the border and margins are written last so that they win over
            // the pressed sub-style's own values.
            element.Style.Pressed.Border = this.Buttons.Border;
            element.Style.Pressed.Margins = margins;
        }

        /// <summary>
        /// Sets scroll bar settings into control elements.
        /// </summary>
        /// <param name="element">The element is scroll bar.</param>
        /// <param name="isVertical">If true then element is vertical scroll bar; otherwise is horizontal scroll bar.</param>
        internal void ApplyScrollBarStyle(C1.Framework.ScrollBarElement element, bool isVertical)
        {
            // Scroll bar
            if (element.Style == null)
            {
                // A missing style is created so that ApplyToStyle has an object to write into.
                element.Style = new C1.Framework.Style();
            }

            // The bar body receives this style's own values, including Border, Corners and
            // ItemsMargins as set on this object.
            this.ApplyToStyle(element.Style);

            // "Page down" button
            if (element.PageDownButton.Style == null)
            {
                element.PageDownButton.Style = new C1.Framework.Style();
            }

            // The page buttons reuse the bar's style so they blend with the track. Their Border is
            // then forced to 0 afterwards, so the bar's border is not drawn a second time inside
            // the track.
            this.ApplyToStyle(element.PageDownButton.Style);
            element.PageDownButton.Style.Border = 0;

            // "Page up" buton
            if (element.PageUpButton.Style == null)
            {
                element.PageUpButton.Style = new C1.Framework.Style();
            }

            this.ApplyToStyle(element.PageUpButton.Style);
            element.PageUpButton.Style.Border = 0;

            // The margin side depends on orientation. For example, with ItemsMargins 2, a vertical
            // bar gets Thickness(2, 0) and a horizontal bar gets Thickness(0, 2). The same value
            // is reused for the arrow buttons and for every thumb state.
            var buttonMargins = isVertical ? new Thickness(this.ItemsMargins, 0) : new Thickness(0, this.ItemsMargins);
            // "Line down" button
            this.ApplyArrowStyle(element.LineDownButton, isVertical ? "ArrowDown" : "ArrowRight", buttonMargins);

            // "Line up" buton
            this.ApplyArrowStyle(element.LineUpButton, isVertical ? "ArrowUp" : "ArrowLeft", buttonMargins);

            // Thumb
            if (element.Thumb.Style == null)
            {
                element.Thumb.Style = new C1.Framework.Style();
            }

            // The thumb uses the Thumb sub-style, not this bar style. Its margins are set
            // afterwards so they follow ItemsMargins rather than the sub-style.
            this.Thumb.ApplyToStyle(element.Thumb.Style);
            element.Thumb.Style.Margins = buttonMargins;

            if (element.Thumb.Style.Hot == null)
            {
                element.Thumb.Style.Hot = new C1.Framework.Style();
            }

            // Corners and Border are copied from Thumb onto the hot and pressed states after
            // ApplyToStyle. The thumb's shape then stays the same when its state changes.
            this.Thumb.Hot.ApplyToStyle(element.Thumb.Style.Hot);
            element.Thumb.Style.Hot.Corners = this.Thumb.Corners;
            element.Thumb.Style.Hot.Border = this.Thumb.Border;
            element.Thumb.Style.Hot.Margins = buttonMargins;

            if (element.Thumb.Style.Pressed == null)
            {
                element.Thumb.Style.Pressed = new C1.Framework.Style();
            }

            this.Thumb.Pressed.ApplyToStyle(element.Thumb.Style.Pressed);
            element.Thumb.Style.Pressed.Corners = this.Thumb.Corners;
            element.Thumb.Style.Pressed.Border = this.Thumb.Border;
            element.Thumb.Style.Pressed.Margins = buttonMargins;
        }

        /// <summary>
        /// Sets scroll bars settings into control scrollbars panel.
        /// </summary>
        /// <param name="element">The element is scroll bar panel.</param>
        internal void ApplyScrollBarPanelStyle(C1.Framework.ScrollBarPanel element)
        {
            // Both bars are styled from the same object and share one cached instance of
            // _imageTinter. The only difference is the orientation flag, which picks the arrow
            // images and the margin side.
            this.ApplyScrollBarStyle(element.ScrollBarHorizontal, false);
            this.ApplyScrollBarStyle(element.ScrollBarVertical, true);
        }

        protected override void Dispose(bool disposing)
        {
            if(disposing)
            {
                // The null-conditional operator covers the case where ApplyArrowStyle never ran,
                // because the field is then still null.
                this._imageTinter?.Dispose();
            }
            base.Dispose(disposing);
        }
    }


    /// <summary>
    /// Gets an instance of the <see cref="DataFilterScrollButtonsStyle"/> class representing
    /// the style of scroll bar buttons in <see cref="DataFilterEditor"/>.
    /// </summary>
    public class DataFilterScrollButtonsStyle : BaseSubItemStyle
    {
        /// <summary>
        /// An inner belongs class constructor.
        /// </summary>
        internal DataFilterScrollButtonsStyle() : base()
        {
            // = Style  
            this.Corners = 0;
            // Hot and Pressed in ApplyArrowStyle take their Border from this value. A change here
            // therefore affects every state of the arrow buttons.
            this.Border = 0;
            // - Style

            this.Hot = new DataFilterScrollButtonsHotStyle();
            // These are created at construction because ApplyArrowStyle reads Hot.ForeColor and
            // Pressed.ForeColor without a null check.
            this.Pressed = new DataFilterScrollButtonsPressedStyle();
        }

        /// <summary>
        /// Gets or sets the radii of the element corners.
        /// </summary>
        [C1Description("Style.Corners", "The radii of the element corners.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public C1.Framework.Corners Corners
        {
            get { return (C1.Framework.Corners)this.GetProperty("Corners"); }
            set { this.SetProperty(value, "Corners"); }
        }

        #region Hide VS properties
        /// <summary>
        /// A method that should return true whenever the <see cref="Corners"/>
        /// property should be serialized.
        /// </summary>
        /// <returns>True in case the property should be serialized, false otherwise</returns>
        protected bool ShouldSerializeCorners() { return !this.IsDefaultProperty("Corners"); }

        /// <summary>
        /// Resets <see cref="Corners"/> property.
        /// </summary>
        protected void ResetCorners() { this.ResetProperty("Corners", 0); }
        #endregion Hide VS properties


        /// <summary>
        /// Gets or sets the thickness of the border around the element.
        /// </summary>
        [C1Description("Style.Border", "The thickness of the border around the element.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public C1.Framework.Thickness Border
        {
            get { return (C1.Framework.Thickness)this.GetProperty("Border"); }
            set { this.SetProperty(value, "Border"); }
        }


        #region Hide VS properties
        /// <summary>
        /// A method that should return true whenever the <see cref="Border"/>
        /// property should be serialized.
        /// </summary>
        /// <returns>True in case the property should be serialized, false otherwise</returns>
        protected bool ShouldSerializeBorder() { return !this.IsDefaultProperty("Border"); }

        /// <summary>
        /// Resets <see cref="Border"/> property.
        /// </summary>
        protected void ResetBorder() { this.ResetProperty("Border", 1); }
        #endregion Hide VS properties


        /// <summary>
        /// Gets style containing display attributes that determine the general appearance
        /// of element on the screen when the cursor is over it.
        /// </summary>
        [C1Description("Style.Hot", "Gets style containing display attributes that determine the general appearance of element on the screen when the cursor is over it.")]        
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public DataFilterScrollButtonsHotStyle Hot
        {
            get { return (DataFilterScrollButtonsHotStyle)this.GetProperty("Hot"); }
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
        /// of pressed element on the screen.
        /// </summary>
        [C1Description("Style.Pressed", "Gets style containing display attributes that determine the general appearance of pressed element on the screen.")]        
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public DataFilterScrollButtonsPressedStyle Pressed
        {
            get { return (DataFilterScrollButtonsPressedStyle)this.GetProperty("Pressed"); }
            internal set { this.SetProperty(value, "Pressed"); }
        }

        #region Hide VS properties
        /// <summary>
        /// A method that should return true whenever the <see cref="Pressed"/>
        /// property should be serialized.
        /// </summary>
        /// <returns>True in case the property should be serialized, false otherwise</returns>
        protected bool ShouldSerializePressed() { return !this.Pressed.IsDefault; }

        /// <summary>
        /// Resets <see cref="Pressed"/> property.
        /// </summary>
        protected void ResetPressed() { this.Pressed.Reset(); }
        #endregion Hide VS properties
    }

    /// <summary>
    /// Gets an instance of the <see cref="DataFilterScrollButtonsHotStyle"/> class representing
    /// the style of scroll bar buttons in <see cref="DataFilterEditor"/> when the cursor is over it.
    /// </summary>
    public class DataFilterScrollButtonsHotStyle : BaseSubItemStyle
    {
        /// <summary>
        /// Constructs a new instance of the <see cref="DataFilterScrollButtonsHotStyle"/> class.
        /// </summary>
        public DataFilterScrollButtonsHotStyle() : base()
        {
        }
    }

    /// <summary>
    /// Gets an instance of the <see cref="DataFilterScrollButtonsPressedStyle"/> class representing
    /// the style of scroll bar buttons in <see cref="DataFilterEditor"/> when the button is pressed.
    /// </summary>
    public class DataFilterScrollButtonsPressedStyle : BaseSubItemStyle
    {
        /// <summary>
        /// Constructs a new instance of the <see cref="DataFilterScrollButtonsPressedStyle"/> class.
        /// </summary>
        public DataFilterScrollButtonsPressedStyle() : base()
        {
        }
    }

    /// <summary>
    /// Gets an instance of the <see cref="DataFilterScrollThumbStyle"/> class representing
    /// the style of scroll bar thumb in <see cref="DataFilterEditor"/>.
    /// </summary>
    public class DataFilterScrollThumbStyle : BaseScrollStyle
    {
        /// <summary>
        /// An inner belongs class constructor.
        /// </summary>
        internal DataFilterScrollThumbStyle() : base(new StyledPropertyInfo[] { })
        {
            // = Style
            this.Corners = 0;
            // ApplyScrollBarStyle copies this Border and the Corners value above onto the thumb's
            // hot and pressed states.
            this.Border = 0;
            // - Style

            this.Hot = new DataFilterScrollThumbHotStyle();
            // ApplyScrollBarStyle calls ApplyToStyle on these two sub-styles directly, so they
            // must exist from construction.
            this.Pressed = new DataFilterScrollThumbPressedStyle();
        }


        /// <summary>
        /// Gets or sets the radii of the element corners.
        /// </summary>
        [C1Description("Style.Corners", "The radii of the element corners.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public C1.Framework.Corners Corners
        {
            get { return (C1.Framework.Corners)this.GetProperty("Corners"); }
            set { this.SetProperty(value, "Corners"); }
        }

        #region Hide VS properties
        /// <summary>
        /// A method that should return true whenever the <see cref="Corners"/>
        /// property should be serialized.
        /// </summary>
        /// <returns>True in case the property should be serialized, false otherwise</returns>
        protected bool ShouldSerializeCorners() { return !this.IsDefaultProperty("Corners"); }

        /// <summary>
        /// Resets <see cref="Corners"/> property.
        /// </summary>
        protected void ResetCorners() { this.ResetProperty("Corners", 0); }
        #endregion Hide VS properties


        /// <summary>
        /// Gets or sets the thickness of the border around the element.
        /// </summary>
        [C1Description("Style.Border", "The thickness of the border around the element.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public C1.Framework.Thickness Border
        {
            get { return (C1.Framework.Thickness)this.GetProperty("Border"); }
            set { this.SetProperty(value, "Border"); }
        }


        #region Hide VS properties
        /// <summary>
        /// A method that should return true whenever the <see cref="Border"/>
        /// property should be serialized.
        /// </summary>
        /// <returns>True in case the property should be serialized, false otherwise</returns>
        protected bool ShouldSerializeBorder() { return !this.IsDefaultProperty("Border"); }

        /// <summary>
        /// Resets <see cref="Border"/> property.
        /// </summary>
        protected void ResetBorder() { this.ResetProperty("Border", 0); }
        #endregion Hide VS properties


        /// <summary>
        /// Gets style containing display attributes that determine the general appearance
        /// of element on the screen when the cursor is over it.
        /// </summary>
        [C1Description("Style.Hot", "Gets style containing display attributes that determine the general appearance of element on the screen when the cursor is over it.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public DataFilterScrollThumbHotStyle Hot
        {
            get { return (DataFilterScrollThumbHotStyle)this.GetProperty("Hot"); }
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
        /// of pressed element on the screen
        /// </summary>
        [C1Description("Style.Pressed", "Gets style containing display attributes that determine the general appearance of pressed element on the screen")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public DataFilterScrollThumbPressedStyle Pressed
        {
            get { return (DataFilterScrollThumbPressedStyle)this.GetProperty("Pressed"); }
            internal set { this.SetProperty(value, "Pressed"); }
        }

        #region Hide VS properties
        /// <summary>
        /// A method that should return true whenever the <see cref="Pressed"/>
        /// property should be serialized.
        /// </summary>
        /// <returns>True in case the property should be serialized, false otherwise</returns>
        protected bool ShouldSerializePressed() { return !this.Pressed.IsDefault; }

        /// <summary>
        /// Resets <see cref="Pressed"/> property.
        /// </summary>
        protected void ResetPressed() { this.Pressed.Reset(); }
        #endregion Hide VS properties
    }

    /// <summary>
    /// Gets an instance of the <see cref="DataFilterScrollThumbHotStyle"/> class representing
    /// the style of scroll bar thumb in <see cref="DataFilterEditor"/> when the cursor is over it.
    /// </summary>
    public class DataFilterScrollThumbHotStyle : BaseScrollStyle
    {
        /// <summary>
        /// Constructs a new instance of the <see cref="DataFilterScrollThumbHotStyle"/> class.
        /// </summary>
        public DataFilterScrollThumbHotStyle() : base(new StyledPropertyInfo[] { })
        {
        }
    }


    /// <summary>
    /// Gets an instance of the <see cref="DataFilterScrollThumbPressedStyle"/> class representing
    /// the style of scroll bar thumb in <see cref="DataFilterEditor"/> when the button is pressed.
    /// </summary>
    public class DataFilterScrollThumbPressedStyle : BaseScrollStyle
    {
        /// <summary>
        /// Constructs a new instance of the <see cref="DataFilterScrollThumbPressedStyle"/> class.
        /// </summary>
        public DataFilterScrollThumbPressedStyle() : base(new StyledPropertyInfo[] { })
        {
        }
    }
}
