/*
 * A check box input component that keeps all of its state in an XInputCheckBox element, which
 * CreateElement makes and every property reads and writes through a cast accessor. Load and Save
 * move the state to and from XML attributes, and both sides use the same defaults, so a saved item
 * loads back with the same values. BoundValue turns the check state into a bool, or into DBNull
 * when the box is indeterminate. HandleCheckedChanged raises CheckedChanged and then the bound
 * value change.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using System.Security.Permissions;
using System.Globalization;
using C1.Win.GaldaZoPanel.Localization;

namespace C1.Win.GaldaZoPanel
{
    /// <summary>
    /// Represents a Windows check box.
    /// </summary>
    [DefaultEvent("CheckedChanged")]
    public class InputCheckBox : InputComponent, IButtonBehavior
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="InputCheckBox"/> class.
		/// </summary>
		public InputCheckBox()
		{
		}

        /// <summary>
        /// Every property below casts XInputElement to XInputCheckBox, so this must run before any
        /// property is touched.
        /// </summary>
        internal override void CreateElement()
        {
            XInputElement = new XInputCheckBox(this);
        }

        internal override void InitializeNewItem(InputComponentCollection collection)
        {
            // Gives a newly added item its localized default caption.
            Text = Strings.Misc.CheckBox;
        }

        internal override void Load(XmlNode node)
        {
            // Loads the common properties first, then the check box attributes. A missing
            // attribute falls back to the same default that Save leaves out.
            base.LoadProperties(node, ElementKeys.None);
            this.ThreeState = InputUtil.Read(node, "threeState", false);
            string checkState = InputUtil.Read(node, "checkState", string.Empty);
            if (checkState.Length > 0)
            {
                // Enum.Parse is case sensitive here and throws for a name that is not a CheckState
                // member.
                this.CheckState = (CheckState)Enum.Parse(typeof(CheckState), checkState);
            }
            else
            {
                // An absent or empty checkState attribute means Unchecked, because Save writes
                // nothing for that state.
                this.CheckState = CheckState.Unchecked;
            }
            this.AutoEllipsis = InputUtil.Read(node, "autoEllipsis", true);
            // Reuses the checkState local to hold the raw checkAlign string.
            checkState = InputUtil.Read(node, "checkAlign", string.Empty);
            if (checkState.Length > 0)
            {
                this.CheckAlign = (HorizontalAlignment)Enum.Parse(typeof(HorizontalAlignment), checkState);
            }
            else
            {
                this.CheckAlign = HorizontalAlignment.Left;
            }
        }

        internal override void Save(XmlWriter writer)
        {
            // Writes one checkBox element that holds the base properties followed by the check box
            // attributes. The attribute order matches the order Load reads them in.
            writer.WriteStartElement("checkBox");
            base.SaveProperties(writer, ElementKeys.None);

            // The last argument is the same default Load passes for threeState, so the two sides
            // agree on a missing value.
            InputUtil.Write(writer, "threeState", this.ThreeState, false);
            // Unchecked is left out and Load restores it when the attribute is absent.
            // Indeterminate and Checked are written by their enum names.
            if (this.CheckState != CheckState.Unchecked)
            {
                writer.WriteAttributeString("checkState", this.CheckState.ToString());
            }
            InputUtil.Write(writer, "autoEllipsis", this.AutoEllipsis, true);
            if (this.CheckAlign != HorizontalAlignment.Left)
            {
                writer.WriteAttributeString("checkAlign", this.CheckAlign.ToString());
            }

            writer.WriteEndElement();
        }

		/// <summary>
		/// Indicates whether the <see cref="InputCheckBox"/> allows three 
		/// check states rather than two.
		/// </summary>
        [DefaultValue(false)]
        [C1Description("InputCheckBox.ThreeState", "Indicates whether the InputCheckBox allows three check states rather than two.")]
        [C1Category("Behavior")]
		public bool ThreeState 
		{
			get
			{
                return XInputCheckBox.ThreeState;
			}
			set
			{
                XInputCheckBox.ThreeState = value;
			}
		}

		/// <summary>
		/// Indicates whether the component is checked.
		/// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Description("InputCheckBox.Checked", "Indicates whether the component is in the checked state.")]
        [Bindable(true)]
        [RefreshProperties(RefreshProperties.Repaint)]
        [DefaultValue(false)]
        [C1Category("Appearance")]
        public bool Checked
		{
			get
			{
                return XInputCheckBox.Checked;
			}
			set
			{
                XInputCheckBox.Checked = value;
			}
		}

		/// <summary>
		/// Specifies the state of the component.
		/// </summary>
        [C1Description("InputCheckBox.CheckState", "Specifies the state of the component.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [Bindable(true)]
        [DefaultValue(CheckState.Unchecked)]
        [C1Category("Appearance")]
        public CheckState CheckState
		{
			get
			{
                return XInputCheckBox.CheckState;
			}
			set
			{
                XInputCheckBox.CheckState = value;
			}
		}

		/// <summary>
		/// Specifies where the checkbox should be placed within the component.
		/// </summary>
        [DefaultValue(HorizontalAlignment.Left)]
        [C1Description("InputCheckBox.CheckAlign", "Specifies where the checkbox should be placed within the component.")]
        [Localizable(true)]
        [C1Category("Appearance")]
        public HorizontalAlignment CheckAlign
		{
			get
			{
                return XInputCheckBox.CheckAlign;
			}
			set
			{
                XInputCheckBox.CheckAlign = value;
			}
		}

        /// <summary>
        /// Gets or sets the value associated with this <see cref="InputCheckBox"/>.
        /// </summary>
        [Editor("System.ComponentModel.Design.MultilineStringEditor, System.Design",
            typeof(System.Drawing.Design.UITypeEditor))]
        public override string Text
        {
            set
            {
                // Null is stored as an empty string, so the getter never hands back null as a
                // result of this setter.
                if (value == null)
                {
                    value = string.Empty;
                }

                // Compares against the current text so that TextChanged fires only on a real
                // change. Setting the same string twice raises it once.
                if (this.Text != value)
                {
                    this.XInputCheckBox.Text = value;
                    RaiseTextChanged();
                }
            }
            get
            {
                return XInputCheckBox.Text;
            }
        }

        /// <summary>
        /// Gets or sets whether a long text should end in ellipsis.
        /// </summary>
        [DefaultValue(true)]
        [C1Description("InputCheckBox.AutoEllipsis", "Enables the automatic handling of text that extends beyond the width of the component.")]
        [C1Category("Behavior")]
        public bool AutoEllipsis
        {
            get
            {
                return XInputCheckBox.AutoEllipsis;
            }
            set
            {
                // The panel is repainted only when the value really changes. It is skipped when
                // the component is not yet hosted in a panel.
                if (this.AutoEllipsis != value)
                { 
                    XInputCheckBox.AutoEllipsis = value;
                    GaldaZoPanel panel = InputPanel;
                    if (panel != null)
                    {
                        panel.Invalidate();
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the bound value, if any, represented by the <see cref="InputComponent"/> 
        /// implementing this property. 
        /// </summary>
        public override object BoundValue
        {
            set
            {
                // Null is treated like DBNull, so both lead to the Indeterminate state.
                if (value == null)
                {
                    value = DBNull.Value;
                }

                // Compares with the getter's mapped value. For example, setting true while
                // Checked, or DBNull while Indeterminate, does nothing.
                if (!object.Equals(this.BoundValue, value))
                {
                    if (value is bool)
                    {
                        // A bool goes straight to Checked and leaves ThreeState alone.
                        this.Checked = (bool)value;
                        return;
                    }
                    else if (value is DBNull)
                    {
                        this.CheckState = CheckState.Indeterminate;
                        return;
                    }
                    else if (value is IConvertible)
                    {
                        // Other convertible values are turned into a bool with the current
                        // culture. For example, the int 0 gives false and 5 gives true, and the
                        // string "True" gives true. A string such as "yes" makes ToBoolean throw a
                        // FormatException.
                        this.Checked = ((IConvertible)value).ToBoolean(CultureInfo.CurrentCulture);
                        return;
                    }
                    // A value that is neither bool, DBNull nor IConvertible also ends up
                    // Indeterminate.
                    this.CheckState = CheckState.Indeterminate;
                }
            }
            get
            {
                // Checked maps to true and Unchecked to false. Anything else, which is
                // Indeterminate, maps to DBNull, the same value the setter turns into
                // Indeterminate.
                switch (this.CheckState)
                {
                    case CheckState.Unchecked:
                        return false;
                    case CheckState.Checked:
                        return true;
                }
                return DBNull.Value;
            }
        }

        /// <summary>
        /// Backing delegate for CheckedChanged. It is null until a handler subscribes.
        /// </summary>
        private EventHandler _checkedChanged;
        /// <summary>
        /// Occurs when the value of the <see cref="Checked"/> property changes.
        /// </summary>
        [C1Category("Action")]
        [C1Description("InputCheckBox.CheckedChanged", "Fires when the value of the Checked property changes.")]
        public event EventHandler CheckedChanged
        {
            add
            {
                _checkedChanged += value;
            }
            remove
            {
                _checkedChanged -= value;
            }
        }
        /// <summary>
        /// Raises the <see cref="CheckedChanged"/> event.
        /// </summary>
        /// <param name="e">A <see cref="System.EventArgs"/> that contains the event data.</param>
        protected virtual void OnCheckedChanged(EventArgs e)
        {
            // The null check skips raising the event when no handler is attached.
            if (_checkedChanged != null)
            {
                _checkedChanged(this, e);
            }
        }
        internal void HandleCheckedChanged(EventArgs e)
        {
            // Does nothing once the component has been disposed.
            if (!IsDisposed)
            {
                // Releases any mouse capture before the handlers run.
                MouseCapture.ReleaseCapture();
                // CheckedChanged subscribers are notified before the bound value change is raised,
                // so they run before any binding listener.
                this.OnCheckedChanged(e);
                this.RaiseBoundValueChanged(e);
            }
        }

        /// <summary>
        /// Backing field for the hidden DoubleClick event. SupportDoubleClick returns false for
        /// this component.
        /// </summary>
        private EventHandler _doubleClick;
        /// <summary>
        /// Occurs when the control is double-clicked.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public event EventHandler DoubleClick
        {
            add
            {
                _doubleClick += value;
            }
            remove
            {
                _doubleClick -= value;
            }
        }

        #region ** editor events
        /// <summary>
        /// Backing delegates for the two editor events below. Both events are hidden from the
        /// designer and from code completion.
        /// </summary>
        EventHandler _changeCommitted;
        EventHandler _changeCanceled;

        /// <summary>
        /// Occurs when the editor value is committed.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public event EventHandler ChangeCommitted
        {
            add
            {
                _changeCommitted += value;
            }
            remove
            {
                _changeCommitted -= value;
            }
        }

        /// <summary>
        /// Occurs when the editor editing is canceled.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public event EventHandler ChangeCanceled
        {
            add
            {
                _changeCanceled += value;
            }
            remove
            {
                _changeCanceled -= value;
            }
        }
        #endregion

        #region ** implementation
        /// <summary>
        /// Reports this component's kind as NewItemType.InputCheckBox.
        /// </summary>
        internal override NewItemType GetItemType()
        {
            return NewItemType.InputCheckBox;
        }

        /// <summary>
        /// Gets the default padding.
        /// </summary>
        protected override Padding DefaultPadding
        {
            get
            {
                // Two pixels on every side.
                return new Padding(2);
            }
        }

        /// <summary>
        /// Always false for this component, while DoubleClick handlers can still be added and
        /// removed.
        /// </summary>
        internal override bool SupportDoubleClick
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// This class keeps no state of its own beyond its event fields. Every property goes
        /// through this accessor to the element.
        /// </summary>
        internal XInputCheckBox XInputCheckBox
        {
            get
            {
                // The element is always created in CreateElement as an XInputCheckBox, so
                // this cast holds once CreateElement has run.
                return (XInputCheckBox)this.XInputElement;
            }
        }
        #endregion
    }
}
