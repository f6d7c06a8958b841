/*
 * Acts as a group-header item in an input panel. It wraps an XInputGroupHeader element and
 * forwards text, image, colour, alignment and collapse settings to it; the component keeps no copy
 * of these values. CreateElement must run before any of these properties is used, because every
 * one of them casts XInputElement through the private helper at the end. Load and Save map the
 * header to and from a "groupHeader" XML element. Save writes an attribute only when its value
 * differs from a default, and Load restores that same default when the attribute is absent. The
 * inherited data, width, tab and break members are hidden, and their setters discard any value
 * assigned. RaiseBackColorChanged and RaiseCollapsedChanged fire the public events only while the
 * component is not disposed.
 */
using System;
using System.ComponentModel;
using C1.Win.GaldaZoPanel;
using C1.Framework;
using System.Drawing;
using System.Drawing.Design;
using System.Xml;
using System.Windows.Forms;
using System.Globalization;
using C1.Win.GaldaZoPanel.Localization;

namespace C1.Win.GaldaZoPanel
{
    /// <summary>
	/// Represents a collapsible group within an input panel.
    /// </summary>
    [DefaultEvent("CollapsedChanged")]
    public class InputGroupHeader : InputComponent, ISupportAccelerator
    {
        #region ** constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="InputGroupHeader"/> class.
        /// </summary>
        public InputGroupHeader()
        {
        }
        #endregion

        #region ** methods
        /// <summary>
        /// Builds the element that all forwarding properties cast to. TabStop is switched off on
        /// the element directly, because the TabStop override below ignores every assignment and
        /// could not turn it off later.
        /// </summary>
        internal override void CreateElement()
        {
            XInputElement = new XInputGroupHeader(this);
            XInputElement.TabStop = false;
        }
        /// <summary>
        /// Gives a newly added header its localized default caption. The collection argument is not
        /// used.
        /// </summary>
        internal override void InitializeNewItem(InputComponentCollection collection)
        {
            this.Text = Strings.Group;
        }
        #endregion

        #region ** serialization
        /// <summary>
        /// Reads the attributes written by Save. For each absent attribute it assigns the same
        /// default that Save compares against, so a header left at its defaults writes nothing and
        /// still loads back unchanged.
        /// </summary>
        internal override void Load(XmlNode node)
        {
            // This exclusion set matches the one passed to SaveCommonProperties, so the same
            // common attributes are skipped in both directions.
            LoadCommonProperties(node, ExcludedProperties.Width | ExcludedProperties.Break
                | ExcludedProperties.TabStop | ExcludedProperties.Data | ExcludedProperties.AutoAjustWidth);
            // The hex attribute is checked first. Save writes ToArgb as eight hex digits; for
            // example, opaque red becomes FFFF0000. Int32.Parse with AllowHexSpecifier reads that
            // as -65536, and Color.FromArgb turns it back into the same colour.
            string s = C1.Framework.XmlUtil.Read(node, "backColor0x", String.Empty);
            if (s.Length > 0)
            {
                BackColor = Color.FromArgb(Int32.Parse(s, NumberStyles.AllowHexSpecifier));
            }
            else
            {
                // A decimal "backColor" attribute is still accepted when the hex one is absent,
                // although Save here only ever writes the hex form.
                s = XmlUtil.Read(node, "backColor", String.Empty);
                if (s.Length > 0)
                {
                    // Int32.Parse uses the current culture and throws FormatException on text that
                    // is not a plain integer, which stops the rest of the load.
                    BackColor = Color.FromArgb(Int32.Parse(s));
                }
                else
                {
                    // With neither colour attribute present, BackColor goes back to Color.Empty,
                    // the state for which Save writes nothing. It is not left at whatever the
                    // instance held before.
                    ResetBackColor();
                }
            }
            // Both flags fall back to false, the same default Save passes when writing them.
            Collapsible = XmlUtil.Read(node, "collapsible", false);
            Collapsed = XmlUtil.Read(node, "collapsed", false);
            s = XmlUtil.Read(node, "hotkeyPrefix", String.Empty);
            if (s.Length > 0)
            {
                // Enum.Parse here is case-sensitive and throws ArgumentException on an unknown
                // name, which aborts the remaining reads.
                HotkeyPrefix = (System.Drawing.Text.HotkeyPrefix)Enum.Parse(typeof(System.Drawing.Text.HotkeyPrefix), s);
            }
            else
            {
                // Show is restored explicitly because Save omits the attribute only when the value
                // equals Show.
                HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Show;
            }
            s = C1.Framework.XmlUtil.Read(node, "textAlign", String.Empty);
            if (s.Length > 0)
            {
                TextAlign = (HorizontalAlignment)Enum.Parse(typeof(HorizontalAlignment), s);
            }
            else
            {
                TextAlign = HorizontalAlignment.Left;
            }
            // Size is converted with the invariant culture in both Load and Save, so the text
            // means the same thing under any current culture.
            TypeConverter conv = TypeDescriptor.GetConverter(typeof(Size));
            s = XmlUtil.Read(node, "imageSize", "-1, -1");
            // The fallback "-1, -1" converts to Size(-1, -1), which equals ImageSize's
            // DefaultValue.
            ImageSize = (Size)conv.ConvertFromString(null, CultureInfo.InvariantCulture, s);
            s = XmlUtil.Read(node, "imageAlign", String.Empty);
            if (s.Length > 0)
            {
                ImageAlign = (InputImageAlignment)Enum.Parse(typeof(InputImageAlignment), s);
            }
            else
            {
                // MiddleCenter is the value Save leaves out, so it is restored when the attribute
                // is missing.
                ImageAlign = InputImageAlignment.MiddleCenter;
            }
            s = XmlUtil.Read(node, "imageScaling", String.Empty);
            if (s.Length > 0)
            {
                ImageScaling = (InputImageScaling)Enum.Parse(typeof(InputImageScaling), s);
            }
            else
            {
                // Scale mirrors the default test in Save in the same way.
                ImageScaling = InputImageScaling.Scale;
            }
            // -1 is the "no index" value and matches both ImageIndex's DefaultValue and the
            // default Save passes.
            ImageIndex = C1.Framework.XmlUtil.Read(node, "imageIndex", -1);
            ImageKey = XmlUtil.Read(node, "imageKey", String.Empty);
            // The image is read last, after the index and key it sits beside.
            Image = XmlUtil.ReadImage(node, "image");
        }

        /// <summary>
        /// Emits one "groupHeader" element. Common properties come first, then each header-specific
        /// value is written only if it differs from its default, and the image is written last.
        /// </summary>
        internal override void Save(XmlWriter writer)
        {
            writer.WriteStartElement("groupHeader");
            // The exclusions are identical to those in Load, so hidden members such as Width and
            // TabStop never reach the XML.
            SaveCommonProperties(writer, ExcludedProperties.Width | ExcludedProperties.Break 
                | ExcludedProperties.TabStop | ExcludedProperties.Data | ExcludedProperties.AutoAjustWidth);
            // An Empty BackColor counts as unset and is skipped. Any other colour, including fully
            // transparent ones, is written as eight uppercase hex digits of its ARGB value.
            if (ShouldSerializeBackColor())
            {
                writer.WriteAttributeString("backColor0x", BackColor.ToArgb().ToString("X8"));
            }
            // The last argument is the same default that Load supplies for this attribute.
            C1.Framework.XmlUtil.Write(writer, "collapsible", Collapsible, false);
            C1.Framework.XmlUtil.Write(writer, "collapsed", Collapsed, false);
            // Compared against Show, the value Load assigns when the attribute is absent.
            if (HotkeyPrefix != System.Drawing.Text.HotkeyPrefix.Show)
            {
                writer.WriteAttributeString("hotkeyPrefix", HotkeyPrefix.ToString());
            }
            if (TextAlign != HorizontalAlignment.Left)
            {
                writer.WriteAttributeString("textAlign", TextAlign.ToString());
            }
            // With the invariant culture, an unset size converts to "-1, -1", the exact default
            // string passed on the next line.
            String s = TypeDescriptor.GetConverter(typeof(Size)).ConvertToString(null, CultureInfo.InvariantCulture, ImageSize);
            C1.Framework.XmlUtil.Write(writer, "imageSize", s, "-1, -1");
            if (ImageAlign != InputImageAlignment.MiddleCenter)
            {
                writer.WriteAttributeString("imageAlign", ImageAlign.ToString());
            }
            if (ImageScaling != InputImageScaling.Scale)
            {
                writer.WriteAttributeString("imageScaling", ImageScaling.ToString());
            }
            C1.Framework.XmlUtil.Write(writer, "imageIndex", ImageIndex, -1);
            C1.Framework.XmlUtil.Write(writer, "imageKey", ImageKey, String.Empty);
            XmlUtil.WriteImage(writer, "image", Image);
            writer.WriteEndElement();
        }
        #endregion

        #region ** public properties and events
        #region ** visible
        /// <summary>
        /// Gets or sets the text associated with this component.
        /// </summary>
        public override string Text
        {
            get
            {
                // The text is stored on the element, not in a field of this component.
                return XInputGroupHeader.Text;
            }
            set
            {
                // A null value becomes an empty string, so the getter never returns null, and
                // assigning null to an already empty header raises no event.
                if (value == null)
                {
                    value = string.Empty;
                }

                // TextChanged fires only on an actual change. Assigning the current string does
                // nothing.
                if (this.Text != value)
                {
                    XInputGroupHeader.Text = value;
                    RaiseTextChanged();
                }
            }
        }
        /// <summary>
        /// Specifies the type of display for hot-key prefixes in the group header text.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("InputGroupHeader.HotkeyPrefix", "Specifies the type of display for hot-key prefixes in the group header text.")]
        [DefaultValue(System.Drawing.Text.HotkeyPrefix.Show)]
        public System.Drawing.Text.HotkeyPrefix HotkeyPrefix
        {
            get
            {
                return XInputGroupHeader.HotkeyPrefix;
            }
            set
            {
                XInputGroupHeader.HotkeyPrefix = value;
            }
        }
        /// <summary>
		/// Gets or sets how text is aligned in the <see cref="InputGroupHeader"/>.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("InputGroupHeader.TextAlign", "Gets or sets how text is aligned in the InputGroupHeader.")]
        [DefaultValue(HorizontalAlignment.Left)]
        [Localizable(true)]
        public HorizontalAlignment TextAlign
        {
            get
            {
                return XInputGroupHeader.TextAlign;
            }
            set
            {
                XInputGroupHeader.TextAlign = value;
            }
        }
        /// <summary>
        /// The image associated with the <see cref="InputGroupHeader"/>.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("InputGroupHeader.Image", "The image associated with the InputGroupHeader.")]
        [DefaultValue(null)]
        [Bindable(true)]
        [Localizable(true)]
        public Image Image
        {
            get
            {
                return XInputGroupHeader.Image;
            }
            set
            {
                XInputGroupHeader.Image = value;
            }
        }
        /// <summary>
        /// Specifies the ImageList that contains the image displayed on the <see cref="InputGroupHeader"/>.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never)]
        public ImageList ImageList
        {
            get
            {
                // The header has no image list of its own. It returns the owning panel's list, or
                // null while InputPanel is null.
                return (InputPanel == null ? null : InputPanel.ImageList);
            }
        }
        /// <summary>
        /// The index of the image in the ImageList.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("InputGroupHeader.ImageIndex", "The index of the image in the ImageList.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [RelatedImageList("ImageList")]
        [TypeConverter(typeof(ImageIndexConverter))]
        [Editor("System.Windows.Forms.Design.ImageIndexEditor, System.Design", typeof(UITypeEditor))]
        [DefaultValue(-1)]
        [Localizable(true)]
        public int ImageIndex
        {
            get
            {
                return XInputGroupHeader.ImageIndex;
            }
            set
            {
                XInputGroupHeader.ImageIndex = value;
            }
        }
        /// <summary>
        /// The image key in the ImageList.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("InputGroupHeader.ImageKey", "The image key in the ImageList.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [RelatedImageList("ImageList")]
        [TypeConverter(typeof(ImageKeyConverter))]
        [Editor("System.Windows.Forms.Design.ImageIndexEditor, System.Design", typeof(System.Drawing.Design.UITypeEditor))]
        [DefaultValue("")]
        [Localizable(true)]
        public string ImageKey
        {
            get
            {
                return XInputGroupHeader.ImageKey;
            }
            set
            {
                // A null key becomes an empty string, which is the DefaultValue and the default
                // Save compares against.
                XInputGroupHeader.ImageKey = (value != null) ? value : string.Empty;
            }
        }
        /// <summary>
        /// The size of the image that will be displayed on the <see cref="InputGroupHeader"/>.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("InputGroupHeader.ImageSize", "The size of the image that will be displayed on the InputGroupHeader.")]
        [DefaultValue(typeof(Size), "-1, -1")]
        [Localizable(true)]
        public Size ImageSize
        {
            get
            {
                return XInputGroupHeader.ImageSize;
            }
            set
            {
                XInputGroupHeader.ImageSize = value;
            }
        }
        /// <summary>
        /// The alignment of the Image within the bounds specified by the ImageSize property.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("InputGroupHeader.ImageAlign", "The alignment of the image within the bounds specified by the ImageSize property.")]
        [DefaultValue(InputImageAlignment.MiddleCenter)]
        [Localizable(true)]
        public InputImageAlignment ImageAlign
        {
            get
            {
                return XInputGroupHeader.ImageAlign;
            }
            set
            {
                XInputGroupHeader.ImageAlign = value;
            }
        }
        /// <summary>
		/// Specifies how the image will be scaled to fit within <see cref="ImageSize"/>.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("InputGroupHeader.ImageScaling", "Specifies how the image will be scaled to fit within 'ImageSize'.")]
        [DefaultValue(InputImageScaling.Scale)]
        [Localizable(true)]
        public InputImageScaling ImageScaling
        {
            get
            {
                return XInputGroupHeader.ImageScaling;
            }
            set
            {
                XInputGroupHeader.ImageScaling = value;
            }
        }
        /// <summary>
        /// The background color for the <see cref="InputGroupHeader"/>.
        /// </summary>        
        [C1Category("Appearance")]
        [C1Description("InputGroupHeader.BackColor", "The background color for the InputGroupHeader.")]
        public Color BackColor
        {
            get
            {
                // BackColor has no DefaultValue attribute. Its default comes instead from the
                // ShouldSerializeBackColor and ResetBackColor pair below, which the designer finds
                // by name.
                return XInputGroupHeader.BackColor;
            }
            set
            {
                XInputGroupHeader.BackColor = value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the BackColor property should be persisted.
        /// </summary>
        /// <returns>True if the property has been changed from its default value; false otherwise.</returns>
        protected bool ShouldSerializeBackColor()
        {
            // Color.Empty means "not set"; any explicitly chosen colour counts as set. Save uses
            // the same test to decide whether to write the colour.
            return !BackColor.IsEmpty;
        }

        /// <summary>
        /// Resets the BackColor property to its default value.
        /// </summary>
        protected void ResetBackColor()
        {
            // Load also calls this when neither colour attribute is present.
            BackColor = Color.Empty;
        }
        /// <summary>
        /// Indicates whether the group can be expanded/collapsed.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("InputGroupHeader.Collapsible", "Indicates whether the group can be expanded/collapsed.")]
        [DefaultValue(false)]
        public bool Collapsible
        {
            get
            {
                return XInputGroupHeader.Collapsible;
            }
            set
            {
                XInputGroupHeader.Collapsible = value;
            }
        }
        /// <summary>
        /// Indicates whether the group is in collapsed state.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("InputGroupHeader.Collapsed", "Indicates whether the group is in collapsed state.")]
        [DefaultValue(false)]
        public bool Collapsed
        {
            get
            {
                return XInputGroupHeader.Collapsed;
            }
            set
            {
                XInputGroupHeader.Collapsed = value;
            }
        }
        #region ** hidden members
        /// <summary>
        /// This member is not relevant to this class.
        /// </summary>
        [Bindable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public override object BoundValue
        {
            get
            {
                return base.BoundValue;
            }
            // The assignment is discarded and the getter keeps reporting the base value. The same
            // pattern applies to the other hidden data and layout members that follow.
            set
            {
            }
        }
        /// <summary>
        /// This member is not relevant to this class.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public override object DataSource
        {
            get
            {
                return base.DataSource;
            }
            set
            {
            }
        }
        /// <summary>
        /// This member is not relevant to this class.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public override string DataField
        {
            get
            {
                return base.DataField;
            }
            set
            {
            }
        }
        /// <summary>
        /// This member is not relevant to this class.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public override bool DisableOnNoData
        {
            get
            {
                return base.DisableOnNoData;
            }
            set
            {
            }
        }
        /// <summary>
        /// This member is not relevant to this class.
        /// </summary>
        [Localizable(false), EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override int ElementWidth
        {
            get
            {
                return base.ElementWidth;
            }
            set
            {
            }
        }
        /// <summary>
        /// This member is not relevant to this class.
        /// </summary>
        [Localizable(false), EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override int Width
        {
            get
            {
                // Width is pinned to -1 rather than passed through to the base like the other
                // hidden members. Width is also excluded from serialization.
                return -1;
            }
            set
            {
            }
        }
        /// <summary>
        /// This member is not relevant to this class.
        /// </summary>
		[Localizable(false), EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override bool AutoAdjustWidth
        {
            get
            {
                // This is always false, and the matching AutoAjustWidth flag is excluded from both
                // Load and Save.
                return false;
            }
            set
            {
            }
        }
        /// <summary>
        /// This member is not relevant to this class.
        /// </summary>
		[Localizable(false), EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override InputContentAlignment HorizontalAlign
        {
            get
            {
                return base.HorizontalAlign;
            }
            set
            {
            }
        }
        /// <summary>
        /// This property is not relevant for this class.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override bool TabStop
        {
            get
            {
                return base.TabStop;
            }
            // The value is ignored; CreateElement has already set the element's TabStop to false.
            set
            {
            }
        }
        /// <summary>
        /// This property is not relevant for this class.
        /// </summary>
		[Localizable(false), EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override BreakType Break
        {
            get
            {
                return base.Break;
            }
            set
            {
            }
        }
        #endregion
        #endregion

        #region ** events
        #region ** visible
        /// <summary>
		/// Fires when the <see cref="InputGroupHeader.BackColor"/> property changes.
        /// </summary>
        [C1Category("PropertyChanged", "Property Changed")]
        [C1Description("InputGroupHeader.BackColorChanged", "Fires when the BackColor property changes.")]
        public event EventHandler BackColorChanged;

        /// <summary>
        /// Raises the BackColorChanged event.
        /// </summary>
        /// <param name="e">A<see cref="EventArgs"/> that contains the event data.</param>
        protected virtual void OnBackColorChanged(EventArgs e)
        {
            // The null check means nothing happens when there are no subscribers.
            if (BackColorChanged != null)
                BackColorChanged(this, e);
        }

        internal void RaiseBackColorChanged()
        {
            // Nothing fires once the component is disposed. Otherwise the overridable
            // OnBackColorChanged runs.
            if (!IsDisposed)
            {
                OnBackColorChanged(EventArgs.Empty);
            }
        }
        /// <summary>
		/// Fires when the <see cref="InputGroupHeader.Collapsed"/> property changes.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("InputGroupHeader.CollapsedChanged", "Fires when the Collapsed property changes.")]
        public event EventHandler CollapsedChanged;

        /// <summary>
        /// Raises the CollapsedChanged event.
        /// </summary>
        /// <param name="e">A<see cref="EventArgs"/> that contains the event data.</param>
        protected virtual void OnCollapsedChanged(EventArgs e)
        {
            if (CollapsedChanged != null)
                CollapsedChanged(this, e);
        }

        internal void RaiseCollapsedChanged()
        {
            // Uses the same disposal guard as RaiseBackColorChanged, routed through the
            // overridable OnCollapsedChanged.
            if (!IsDisposed)
            {
                OnCollapsedChanged(EventArgs.Empty);
            }
        }
        #endregion
        #region ** hidden
        /// <summary>
        /// Hidden member.
		/// <seealso cref="InputGroupHeader.Validating"/>
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public new event CancelEventHandler Validating;

        /// <summary>
        /// Hidden member.
		/// <seealso cref="InputGroupHeader.Validated"/>
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public new event EventHandler Validated;

        /// <summary>
        /// Hidden member.
		/// <seealso cref="InputGroupHeader.KeyDown"/>
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public new event KeyEventHandler KeyDown;

        /// <summary>
        /// Hidden member.
		/// <seealso cref="InputGroupHeader.KeyPress"/>
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public new event KeyPressEventHandler KeyPress;

        /// <summary>
        /// Hidden member.
		/// <seealso cref="InputGroupHeader.KeyUp"/>
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public new event KeyEventHandler KeyUp;

        /// <summary>
        /// Hidden member.
		/// <seealso cref="InputGroupHeader.GotFocus"/>
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public new event EventHandler GotFocus;

        /// <summary>
        /// Hidden member.
		/// <seealso cref="InputGroupHeader.LostFocus"/>
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public new event EventHandler LostFocus;

        /// <summary>
        /// Hidden member.
		/// <seealso cref="InputGroupHeader.BoundValueChanged"/>
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public new event EventHandler BoundValueChanged;

        /// <summary>
        /// Hidden member.
		/// <seealso cref="InputGroupHeader.ChangeCommitted"/>
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public new event EventHandler ChangeCommitted;

        /// <summary>
        /// Hidden member.
		/// <seealso cref="InputGroupHeader.ChangeCanceled"/>
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public new event EventHandler ChangeCanceled;
        #endregion
        #endregion
        #endregion

        #region __NON-PUBLIC INTERFACE__
        /// <summary>
        /// Reports this item's kind as a group header.
        /// </summary>
        internal override NewItemType GetItemType()
        {
            return NewItemType.InputGroupHeader;
        }
        #region __PROPERTIES__
        protected override InputContentAlignment NotSetVerticalAlign
        {
            get
            {
                // When no vertical alignment has been set, the header uses Near.
                return InputContentAlignment.Near;
            }
        }
        internal override bool ShouldAttachBindingEvents
        {
            get
            {
                // Returning false keeps binding events from being attached, which fits the data
                // members above that discard their values.
                return false;
            }
        }
        internal override bool HorizontallySizable
        {
            get
            {
                // The header cannot be sized horizontally, which fits its Width being fixed at -1.
                return false;
            }
        }
        #endregion
        #region __HELPER PROPERTIES__
        private XInputGroupHeader XInputGroupHeader
        {
            get
            {
                // This is a hard cast. If XInputElement is null because CreateElement has not run,
                // member access through it throws NullReferenceException; if it holds another
                // element type, the cast throws InvalidCastException.
                return (XInputGroupHeader)XInputElement;
            }
        }
        #endregion
        #endregion
    }
}
