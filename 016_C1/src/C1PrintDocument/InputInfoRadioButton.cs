using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Xml.Serialization;
using C1.C1PrintDocument.DocEngine.Src;
using C1.C1PrintDocument.Util;

namespace C1.C1PrintDocument
{
	/// <summary>
	/// Represents an info for input radio button.
	/// </summary>
	public class InputInfoRadioButton : InputInfoButtonBase
	{
        /// <summary>
        /// Constants for property names
        /// </summary>
        public const string c_CheckedProperty = "Checked"; // property name
        /// <summary>
        /// Constants for property names
        /// </summary>
        public const string c_GroupIndexProperty = "GroupIndex"; // property name
        /// <summary>
        /// Constants for property names
        /// </summary>
        public const string c_CheckAlignProperty = "CheckAlign"; // property name

        /// <summary>
        /// Default value of property <see cref="Checked"/>
        /// </summary>
        public const bool c_DefaultCheckedValue = false;
        /// <summary>
        /// Default value of property <see cref="GroupIndex"/>
        /// </summary>
        public const int c_DefaultGroupIndexValue = -1;
        /// <summary>
        /// Default value of property <see cref="CheckAlign"/>
        /// </summary>
        public const ContentAlignment c_DefaultCheckAlignValue = ContentAlignment.MiddleLeft;


        /// <summary>
        /// -1 is the default and means the button is in no logical group; XmlGroupIndex omits the
        /// "gi" attribute for this value.
        /// </summary>
        int m_GroupIndex = c_DefaultGroupIndexValue;
        ContentAlignment m_CheckAlign = c_DefaultCheckAlignValue;

        EventHandler m_EventHandlerSetChecked = null;

		#region Constructors
		/// <overload>Initializes new instance.</overload>
		/// <summary>
		/// Initializes a new instance of the <see cref="InputInfoRadioButton"/> class
		/// </summary>
		public InputInfoRadioButton() : base()
		{
			// RawValue holds the checked state as an object; it must start as a bool, because the
			// Checked setter casts it to bool before comparing and would throw on a null or
			// non-bool value.
			RawValue = false;
			// The handler is created once and reused, so every InitControl call with setEvents
			// subscribes the same delegate instance.
			m_EventHandlerSetChecked = new EventHandler(OnSetChecked);
		}
		#endregion

        /// <summary>
        /// Return paddings used in method GetAutoSizeMm.
        /// </summary>
        protected override void GetPaddingsForMeasureAutoSizePixels(out int horz, out int vert)
        {
            // Six pixels of padding are added in each direction, both with and without text.
            horz = 6;
            vert = 6;

            // With no text, only the radio glyph is measured: 6 + 11 = 17 pixels wide and 17
            // pixels high.
            if (Text.Length == 0)
            {
                const int defaultWidthPixels = 11;
                const int defaultHeightPixels = 11;

                horz += defaultWidthPixels;
                vert += defaultHeightPixels;
            }
            else
            {
                const int defaultArrowWidthPixels = 11;

                // The glyph's extra room goes along the axis it shares with the text. With
                // TopCenter or BottomCenter it sits above or below the text, so height grows.
                // Every other alignment, MiddleRight included, widens the width, for
                // example 6 + 11 = 17 pixels on top of the text width.
                switch (m_CheckAlign)
                {
                    case ContentAlignment.TopCenter:
                    case ContentAlignment.BottomCenter:
                        vert += defaultArrowWidthPixels;
                        break;

                    default:
                        horz += defaultArrowWidthPixels;
                        break;
                }
            }
        }

		#region Event Handlers
        /// <summary>
        /// Set check state for this radio button
        /// </summary>
        protected virtual void OnSetChecked(object sender, EventArgs e)
        {
            // The change is forwarded only when the owner is a radio-button drawel; any other
            // owner ignores it.
            if (Owner is DrawelInputRadioButton)
            {
                ((DrawelInputRadioButton)Owner).fdn();
            }
        }
		#endregion

        /// <summary>
        /// When overriden in derived class specifies type of control, returned by CreateControl.
        /// </summary>
        protected override Type GetControlType()
        {
            return typeof(ScalableRadioButton);
        }

        /// <summary>
        /// Provided derivative classes the way the specify default alignment of the text. 
        /// </summary>
        /// <returns></returns>
        protected override ContentAlignment GetDefaultTextAlign()
        {
            return ContentAlignment.MiddleLeft;
        }

        /// <summary>
        /// Assign properties.
        /// </summary>
        protected override void InternalAssign(InputInfoBase source)
        {
            // The base copy runs first, so shared state is copied even when source is some other
            // input info type; the radio-specific fields are copied only from another radio
            // button.
            base.InternalAssign(source);

            if (source is InputInfoRadioButton)
            {
                InputInfoRadioButton sourceProper = (InputInfoRadioButton)source;

                m_GroupIndex = sourceProper.GroupIndex;
                m_CheckAlign = sourceProper.CheckAlign;
            }
        }

        /// <summary>
		/// Init control to specified state.
		/// </summary>
		protected override void InitControl(Control control, bool setEvents)
		{
		    // The base sets up the control before the radio-specific properties are applied; the
		    // cast below throws if control is not a ScalableRadioButton.
		    base.InitControl(control, setEvents);

            ScalableRadioButton radioButton = (ScalableRadioButton)control;
            radioButton.GroupIndex = GroupIndex;
            radioButton.Checked = Checked;
            radioButton.CheckAlign = CheckAlign;
            radioButton.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
            radioButton.TabStop = true;

			if (setEvents)
			{
                // Subscribing only when setEvents is true keeps repeated inits from adding the
                // handler more than once.
                radioButton.SetChecked += m_EventHandlerSetChecked;
			}
		}

        /// <summary>
        /// When overriden in derived class specifies prefix for the name in auto-generated code, returned by GenerateCodeForAutoProps.
        /// </summary>
        protected override string GetAutoNamePrefix()
        {
            return "radioButton";
        }

        /// <summary>
        /// Return radio button font scaled for (<see cref="IDocumentElement.ControlAbsoluteZoomFactor"/>)
        /// </summary>
        protected internal override Font GetControlScaledFont(Font originalFont, float zoomFactor)
        {
            // The font is returned unscaled, whatever the zoom factor.
            return originalFont;
        }

        /// <summary>
        /// Determines a check state of the control.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool Checked
        {
			get
			{
				// Reads through Value while the setter compares and writes RawValue directly.
				return ((bool)Value);
			}
			set
			{
				// Setting the current value again raises no change notifications.
				if (((bool)RawValue) != value)
				{
					object oldValue = RawValue;
						object newValue = (object)value;
					BeforeChangeProperty(c_CheckedProperty, oldValue, newValue);
					RawValue = value;
                    // OnSetValue runs between the before and after notifications, so listeners see
                    // the new state already stored.
                    OnSetValue();
					AfterChangeProperty(c_CheckedProperty, oldValue, newValue);
				}
			}
		}

        /// <summary>
        /// Determines a logical group that radio button belongs to.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int GroupIndex
        {
			get
			{
				return m_GroupIndex;
			}
			set
			{
				if (m_GroupIndex != value)
				{
						object oldValue = m_GroupIndex;
						object newValue = (object)value;
					BeforeChangeProperty(c_GroupIndexProperty, oldValue, newValue);
					m_GroupIndex = value;
					AfterChangeProperty(c_GroupIndexProperty, oldValue, newValue);
				}
			}
        }

        /// <summary>
        /// Determines the location of the check box on the radio button.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ContentAlignment CheckAlign
        {
            get
            {
                return m_CheckAlign;
            }
            set
            {
                if (m_CheckAlign != value)
                {
                    object oldValue = m_CheckAlign;
                    object newValue = (object)value;
                    BeforeChangeProperty(c_CheckAlignProperty, oldValue, newValue);
                    m_CheckAlign = value;
                    AfterChangeProperty(c_CheckAlignProperty, oldValue, newValue);
                }
            }
        }

        /// <summary>
        /// Writes RawValue directly, skipping the change notifications and OnSetValue, so loading from
        /// XML raises no property-change events.
        /// </summary>
        [XmlAttribute("c")]
        [DefaultValue(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool XmlChecked
        {
            get
            { return this.Checked; }
            set
            { RawValue = value; }
        }

        /// <summary>
        /// Deserialization writes the field directly and raises no change notifications.
        /// </summary>
        [XmlAttribute("gi")]
        [DefaultValue(-1)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int XmlGroupIndex
        {
            get
            { return this.m_GroupIndex; }
            set
            { this.m_GroupIndex = value; }
        }

        /// <summary>
        /// Deserialization writes the field directly and raises no change notifications.
        /// </summary>
        [XmlAttribute("ca")]
        [DefaultValue(ContentAlignment.MiddleLeft)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public ContentAlignment XmlCheckAlign
        {
            get
            { return this.m_CheckAlign; }
            set
            { this.m_CheckAlign = value; }
        }
    }
}
