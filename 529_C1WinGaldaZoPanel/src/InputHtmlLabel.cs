using System;
using System.ComponentModel;
using C1.Win.GaldaZoPanel;
using C1.Framework;
using System.Drawing.Design;
using System.Xml;
using System.Windows.Forms;
using C1.Framework.Html;
using C1.Win.GaldaZoPanel.Localization;

namespace C1.Win.GaldaZoPanel
{
    /// <summary>
	/// Represents an HTML-style label that can contain clickable hyperlinks in addition to mouse-over styles and multiple fonts.
    /// </summary>
    [DefaultEvent("LinkClicked")]
    public class InputHtmlLabel : InputComponent, ISupportAccelerator
    {
        #region ** constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="InputHtmlLabel"/> class.
        /// </summary>
        public InputHtmlLabel()
        {
        }
        #endregion

        #region ** methods
        internal override void CreateElement()
        {
            XInputElement = new XInputHtmlLabel(this);
            // The label always starts out of the tab order. The TabStop override below ignores
            // assignments, so this stays fixed.
            XInputElement.TabStop = false;
        }
        internal override void InitializeNewItem(InputComponentCollection collection)
        {
            // A new item gets the localized default label text from the resource strings.
            this.Text = Strings.HtmlLabel;
        }
        #endregion

        #region ** serialization
        internal override void Load(XmlNode node)
        {
            // Only TabStop is excluded, matching Save. Load and Save must exclude the same set, or
            // a property could be written but never read back.
            LoadCommonProperties(node, ExcludedProperties.TabStop);
        }
        internal override void Save(XmlWriter writer)
        {
            writer.WriteStartElement("htmlLabel");
            SaveCommonProperties(writer, ExcludedProperties.TabStop);
            writer.WriteEndElement();
        }
        #endregion

        #region ** public properties and events
        #region ** visible
        /// <summary>
        /// Gets or sets the text associated with this component.
        /// </summary>
        [Editor("System.ComponentModel.Design.MultilineStringEditor, System.Design", typeof(UITypeEditor))]
        public override string Text
        {
            get
            {
                return this.XInputHtmlLabel.Text;
            }
            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }

                // Null was already turned into an empty string, so this compare never sees null.
                // Setting the same text again raises no TextChanged.
                if (this.Text != value)
                {
                    XInputHtmlLabel.Text = value;
                    RaiseTextChanged();
                }
            }
        }
        /// <summary>
        /// Specifies how a component in an <see cref="InputPanel"/> is positioned relative to its preceding siblings.
        /// </summary>
        [DefaultValue(BreakType.None)]
        public override BreakType Break
        {
            get
            {
                return base.Break;
            }
            set
            {
                base.Break = value;
            }
        }
        /// <summary>
        /// Gets or sets a value indicating whether to scale the element corresponding to this component
        /// to account for differently sized text.
        /// </summary>
        public override bool FontPadding
        {
            get
            {
                return base.FontPadding;
            }

            set
            {
                // Only an actual change recomputes the panel width, since that update depends on
                // the padding setting.
                if (base.FontPadding != value)
                {
                    base.FontPadding = value;
                    this.XInputHtmlLabel.UpdatePanelWidth();
                }
            }
        }
        #endregion
        #region ** hidden members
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
            set
            {
            }
        }
        #endregion
        #endregion

        #region ** events
        /// <summary>
        /// Fires when the user clicks a hyperlink within an <see cref="InputHtmlLabel"/> component.
        /// </summary>
        [C1Category("Action")]
        [C1Description("InputHtmlLabel.LinkClicked", "Fires when the user clicks a hyperlink within an InputHtmlLabel component.")]
        public event LinkClickedEventHandler LinkClicked;

        /// <summary>
        /// Raises the LinkClicked event.
        /// </summary>
        /// <param name="e">A<see cref="LinkClickedEventArgs"/> that contains the event data.</param>
        protected virtual void OnLinkClicked(LinkClickedEventArgs e)
        {
            if (LinkClicked != null)
                LinkClicked(this, e);
        }

        /// <summary>
        /// Events are not raised once the component is disposed.
        /// </summary>
        internal void RaiseLinkClicked(LinkClickedEventArgs e)
        {
            if (!IsDisposed)
            {
                OnLinkClicked(e);
            }
        }
        #region ** hidden
        /// <summary>
        /// Hidden member.
		/// <seealso cref="InputHtmlLabel.Validating"/>
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public new event CancelEventHandler Validating;

        /// <summary>
        /// Hidden member.
		/// <seealso cref="InputHtmlLabel.Validated"/>
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public new event EventHandler Validated;

        /// <summary>
        /// Hidden member.
		/// <seealso cref="InputHtmlLabel.KeyDown"/>
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public new event KeyEventHandler KeyDown;

        /// <summary>
        /// Hidden member.
		/// <seealso cref="InputHtmlLabel.KeyPress"/>
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public new event KeyPressEventHandler KeyPress;

        /// <summary>
        /// Hidden member.
		/// <seealso cref="InputHtmlLabel.KeyUp"/>
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public new event KeyEventHandler KeyUp;

        /// <summary>
        /// Hidden member.
		/// <seealso cref="InputHtmlLabel.GotFocus"/>
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public new event EventHandler GotFocus;

        /// <summary>
        /// Hidden member.
		/// <seealso cref="InputHtmlLabel.LostFocus"/>
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public new event EventHandler LostFocus;

        /// <summary>
        /// Hidden member.
		/// <seealso cref="InputHtmlLabel.ChangeCommitted"/>
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public new event EventHandler ChangeCommitted;

        /// <summary>
        /// Hidden member.
		/// <seealso cref="InputHtmlLabel.ChangeCanceled"/>
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public new event EventHandler ChangeCanceled;
        #endregion
        #endregion

        #region __NON-PUBLIC INTERFACE__
        internal override NewItemType GetItemType()
        {
            return NewItemType.InputHtmlLabel;
        }

        /// <summary>
        /// Raises MouseDown first and then checks IsDisposed again, because a MouseDown handler can
        /// dispose the component. If that happens, no link lookup or LinkClicked follows.
        /// </summary>
        internal override void RaiseMouseDown(MouseEventArgs e)
        {
            if (!IsDisposed)
            {
                OnMouseDown(e);
            }
            if (!IsDisposed)
            {
                Element element = null;
                if (XInputElement.IsEnabled)
                {
                    // Only an enabled element is hit-tested. A disabled label leaves element null,
                    // so no link event fires even though MouseDown already ran.
                    element = InputPanel.HitTest();
                }

                // Hyperlinks are found among the sibling list of the hit element. An element
                // without a parent has no siblings to search and is ignored.
                if (element != null && element.Parent != null)
                {
                    ElementList list = element.Parent.Children;
                    int index = list.IndexOf(element);
                    // Walks backwards from the hit element, its own index included, to the nearest
                    // hyperlink marker before it. For markers at 2 (start) and 6 (end), a hit at 4
                    // finds 2 and raises the click, while a hit at 8 finds 6 and stops.
                    for (int i = index; i >= 0; i--)
                    {
                        HyperlinkElement hlink = list[i] as HyperlinkElement;
                        if (hlink != null)
                        {
                            // The nearest marker being an end marker means the hit lies after a
                            // closed link, so the search stops without raising LinkClicked.
                            if (!hlink.Start)
                            {
                                break;
                            }
                            else
                            {
                                // The args carry the button and location of the mouse event, plus
                                // HRef and Target taken from the start marker.
                                RaiseLinkClicked(new LinkClickedEventArgs(e.Button, e.Location, hlink.HRef, hlink.Target));
                                break;
                            }
                        }
                    }
                }
            }
        }
        #region __HELPER PROPERTIES__
        private XInputHtmlLabel XInputHtmlLabel
        {
            get
            {
                return (XInputHtmlLabel)XInputElement;
            }
        }
        #endregion
        #endregion
    }
}
