/*
 * Defines a toolbar drop-down item whose own face can copy the image and text of one of its child
 * items, chosen by an index and an on/off flag kept in ViewState. CreateChildControls does that
 * copying, after the base builds its containers. AddAttributesToRender puts split-button CSS
 * classes in front of the page's CssClass for one render only. Values posted back from the client
 * arrive through LoadPropertiesFromJsonData, which compares each against the current value and
 * records one property-changed entry per real change. Setting DefaultButtonIndex also overwrites
 * NestedItemIndex, so the two indexes normally hold the same number.
 */
namespace C1.Web.UI.Controls.C1ToolBar
{
    using System.Collections;
    using System.ComponentModel;
    using System.Drawing.Design;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using C1.Util.Licensing;
    using C1.Web.UI.Localization;

    /// <summary>
    /// Represents a SplitButton control.
    /// </summary>
    public class C1ToolBarSplitButton : C1ToolBarDropDownBase
    {
        /// <summary>
        /// A plain field, not ViewState, so this class does not keep it across postbacks; it is 0
        /// on each request until DefaultButtonIndex or the JSON data sets it.
        /// </summary>
        private int _nestedItemIndex;
        #region programmatic properties

        /// <summary>
        /// The index of default button in the item collection.
        /// </summary>
        [C1Description("C1ToolBarSplitButton.DefaultButtonIndex")]
        [Layout(LayoutType.Behavior)]
        [DefaultValue((int)0)]
        [Json(true)]
        public int DefaultButtonIndex
        {
            get
            {
                // A missing entry reads as 0, matching the declared default.
                if (this.ViewState["DefaultButtonIndex"] != null)
                {
                    return (int)this.ViewState["DefaultButtonIndex"];
                }
                return 0;
            }
            set
            {
                this.ViewState["DefaultButtonIndex"] = value;
                // Keeps the client-facing index in step: setting DefaultButtonIndex to 2 leaves
                // NestedItemIndex at 2 as well.
                NestedItemIndex = value;
            }
        }

        /// <summary>
        /// If is true, using image of a default button in the item collection.
        /// </summary>
        [C1Description("C1ToolBarSplitButton.EnabledDefaultButton")]
        [Json(true)]
        [DefaultValue(true)]
        [Layout(LayoutType.Behavior)]
        public bool EnabledDefaultButton
        {
            get
            {
                // A missing ViewState entry reads as true, matching the declared default of true.
                return this.ViewState["EnabledDefaultButton"] == null ||
                       (bool)this.ViewState["EnabledDefaultButton"];
            }
            set
            {
                this.ViewState["EnabledDefaultButton"] = value;
            }
        }

        /// <summary>
        /// The index of default button to show in control.
        /// </summary>
        [Json(true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public int NestedItemIndex
        {
            get { return _nestedItemIndex; }
            set { _nestedItemIndex = value; }
        }
        #endregion programmatic properties

        #region overide properties

        /// <summary>
        /// Gets the client script type of the ToolBar Button item.
        /// </summary>
        public override string ClientType
        {
            get { return "C1ToolBarSplitButton"; }
        }

        #endregion overide properties

        #region overide methods

        /// <summary>
        /// Outputs content to a provided HtmlTextWriter Control output stream.
        /// </summary>
        /// <param name="writer">A System.Web.UI.HtmlTextWriter Control that represents the output stream
        /// to which to write content.</param>
        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            // A fresh class group is built on each render, so classes never carry over from an
            // earlier call.
            C1ToolBarConstant.CSS.CSSGroup group = new C1ToolBarConstant.CSS.CSSGroup();
            group.Add("C1tbSplitButton");
            if (this.Selected)
            {
                group.Add("C1tbSplitButton-Selected");
                // A selected button without rounded corners gets this class and also the plain
                // no-rounded-corner class added below.
                if (!ShowRoundedCorner)
                {
                    group.Add("C1tbSplitButton-NoRoundedCorner-Selected");
                }
            }
            if (!ShowRoundedCorner)
            {
                group.Add("C1tbSplitButton-NoRoundedCorner");
            }
            // The group classes go before any classes the page already set, e.g. "C1tbSplitButton
            // C1tbSplitButton-Selected custom", for this render only.
            string cssClass = this.CssClass;
            this.CssClass = string.Format("{0} {1}",group,this.CssClass);
            base.AddAttributesToRender(writer);
            // Putting the old value back keeps the added classes out of the stored CssClass, so a
            // second render does not prefix them twice.
            this.CssClass = cssClass;
        }

        protected override void CreateChildControls()
        {
            base.CreateChildControls();
            // Bounds check on the index: with 3 items, index 3 or -1 skips the copying and keeps
            // what the base built.
            if (EnabledDefaultButton && DefaultButtonIndex < Items.Count && DefaultButtonIndex >= 0)
            {
                var item = Items[DefaultButtonIndex] as C1ToolBarItem;
                // Clears the base's content only once a valid default child is known, so that
                // child's image and text replace it.
                TextContainer.Controls.Clear();
                if (!string.IsNullOrEmpty(item.ImageUrl))
                {
                    ImageContainer.Attributes.Add("class", "C1tbImageNode");
                    ImageContainer.ID = "iim";
                    // Picks the image by state: disabled and selected uses
                    // SelectedDisabledImageUrl, disabled uses DisabledImageUrl, selected uses
                    // SelectedImageUrl, otherwise ImageUrl.
                    if (!GlobeEnabled && Selected)
                    {
                        ImageContainer.ImageUrl = item.SelectedDisabledImageUrl;
                    }
                    else if (!GlobeEnabled)
                    {
                        ImageContainer.ImageUrl = item.DisabledImageUrl;
                    }
                    else if (Selected)
                    {
                        ImageContainer.ImageUrl = item.SelectedImageUrl;
                    }
                    else
                    {
                        ImageContainer.ImageUrl = item.ImageUrl;
                    }
                    // Falls back to the child's normal image when the state-specific URL is empty;
                    // for example, a disabled button whose child has no DisabledImageUrl shows
                    // ImageUrl.
                    if (string.IsNullOrEmpty(ImageContainer.ImageUrl))
                    {
                        ImageContainer.ImageUrl = item.ImageUrl;
                    }
                    TextContainer.Controls.Add(ImageContainer);
                }
                if (!string.IsNullOrEmpty(item.Text))
                {
                    var cssGroup = new C1ToolBarConstant.CSS.CSSGroup();
                    // The layout class comes from the child's TextImageRelation.
                    if (item.TextImageRelation == TextImageRelation.ImageAboveText)
                    {
                        cssGroup.Add("C1tbImageAboveText");
                    }
                    else if (item.TextImageRelation == TextImageRelation.ImageBeforeText)
                    {
                        cssGroup.Add("C1tbImageBeforeText");
                    }
                    else if (item.TextImageRelation == TextImageRelation.TextAboveImage)
                    {
                        cssGroup.Add("C1tbTextAboveImage");
                    }
                    else if (item.TextImageRelation == TextImageRelation.TextBeforeImage)
                    {
                        cssGroup.Add("C1tbTextBeforeImage");
                    }
                    cssGroup.Add("C1tbTextNode");
                    // Removing first means the class set here replaces whatever class the base put
                    // on the text container.
                    TextContainer.Attributes.Remove("class");
                    TextContainer.Attributes.Add("class",
                        cssGroup.ToString());
                    var txtLiteral = new LiteralControl(item.Text);
                    // Placement uses this button's own TextImageRelation, not the child's. Since
                    // the image is already in the container, AddAt(0) puts the text before it. For
                    // any other value, the text literal is not added.
                    if (TextImageRelation == TextImageRelation.ImageAboveText ||
                        TextImageRelation == TextImageRelation.ImageBeforeText)
                    {
                        TextContainer.Controls.Add(txtLiteral);
                    }
                    else if (TextImageRelation == TextImageRelation.TextBeforeImage ||
                             TextImageRelation == TextImageRelation.TextAboveImage)
                    {
                        TextContainer.Controls.AddAt(0, txtLiteral);
                    }
                }
            }
        }
        internal override bool LoadPropertiesFromJsonData(Hashtable jsonItem, System.Collections.Generic.List<C1ToolBarItemPropertyChangedEventArgs> propertyChanged)
        {
            // Starts from the base result; any of the three keys below can only switch it to true.
            var changed = base.LoadPropertiesFromJsonData(jsonItem, propertyChanged);
            if (jsonItem["NestedItemIndex"] != null)
            {
                var newValue = 0;
                // A direct cast, so the JSON value must be a boxed int.
                newValue = (int)jsonItem["NestedItemIndex"];
                if (NestedItemIndex != newValue)
                {
                    NestedItemIndex = newValue;
                    // Entries are added only when the value differs, so values that did not change
                    // add no events.
                    changed = true;
                    propertyChanged.Add(new C1ToolBarItemPropertyChangedEventArgs(this, "NestedItemIndex", newValue));
                }
            }
            if (jsonItem["EnabledDefaultButton"] != null)
            {
                var newValue = false;
                newValue = (bool)jsonItem["EnabledDefaultButton"];
                if (EnabledDefaultButton != newValue)
                {
                    EnabledDefaultButton = newValue;
                    changed = true;
                    propertyChanged.Add(new C1ToolBarItemPropertyChangedEventArgs(this, "EnabledDefaultButton", newValue));
                }
            }
            // Applied last, and its setter overwrites NestedItemIndex. For example, JSON with
            // NestedItemIndex 1 and DefaultButtonIndex 2 records both changes but leaves
            // NestedItemIndex at 2, with no entry for that second change.
            if (jsonItem["DefaultButtonIndex"] != null)
            {
                var newValue = 0;
                newValue = (int)jsonItem["DefaultButtonIndex"];
                if (DefaultButtonIndex != newValue)
                {
                    DefaultButtonIndex = newValue;
                    changed = true;
                    propertyChanged.Add(new C1ToolBarItemPropertyChangedEventArgs(this, "DefaultButtonIndex", newValue));
                }
            }
            // True when the base or any of the three properties here changed.
            return changed;
        }
        #endregion overide methods
    }
}
