using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.ComponentModel;
namespace C1.C1PrintDocument
{
    /// <summary>
    /// Represents printing button.
    /// The value of input button is always empty string; on button click, the user sets
    /// this run time value.
    /// </summary>
	public class InputInfoButton : InputInfoButtonBase
	{
        #region Constants
        /// <summary>
        /// Specifies the default value of the <see cref="P:AcceptButton"/> property.
        /// </summary>
        public const bool c_DefaultAcceptButtonValue = false;

        /// <summary>
        /// Specifies the name of the <see cref="P:AcceptButton"/> property.
        /// </summary>
        public const string c_AcceptButtonProperty = "AcceptButton";
        #endregion

        #region member fields
        /// <summary>
        /// The initializer must equal c_DefaultAcceptButtonValue. XmlSerializer leaves out an
        /// attribute whose value equals its DefaultValue, and loading then keeps whatever this
        /// initializer set.
        /// </summary>
        private bool m_acceptButton = false;
        #endregion member fields

        #region construction
        /// <summary>
        /// Creates an instance of the <see cref="T:InputInfoButton"/> class.
        /// </summary>
        public InputInfoButton()
            : base()
        {
        }
        #endregion construction

        #region overriden methods
        /// <summary>
        /// Retrieves padding settings for snap-to-content (auto size) function.
        /// </summary>
        /// <param name="horz">Horizontal (left and right) paddings (in pixels).</param>
        /// <param name="vert">Vertical (top and bottom) paddings (in pixels).</param>
        protected override void GetPaddingsForMeasureAutoSizePixels(
            out int horz,
            out int vert)
        {
            // The padding is a fixed 10 pixels on each axis, whatever the caption or its
            // alignment. The check box, by contrast, varies its padding with the check position.
            horz = 10;
            vert = 10;
        }

        /// <summary>
        /// Copies the properties of the source to this instance.
        /// </summary>
        /// <param name="source">Source to copy from.</param>
        protected override void InternalAssign(InputInfoBase source)
        {
            base.InternalAssign(source);

            // A source of any other InputInfoBase type gets only the base copy. AcceptButton then
            // keeps this instance's own value.
            InputInfoButton srcButton = source as InputInfoButton;
            if (null != srcButton)
            {
                // This writes the field directly, so assigning raises no AcceptButton change
                // notifications.
                this.m_acceptButton = srcButton.AcceptButton;
            }
        }

        /// <summary>
        /// Gets the type of corresponding WinForms control.
        /// </summary>
        /// <returns>Type of corresponding WinForms control.</returns>
        protected override Type GetControlType()
        {
            return typeof(Button);
        }

        /// <summary>
        /// Whether the background color should be overriden to White.
        /// </summary>
        /// <returns></returns>
        protected override bool ForceBackColorToWhite()
        {
            return false;
        }

        /// <summary>
        /// Gets the prefix for auto name.
        /// </summary>
        /// <returns>Derived classes should return type-specific prefix.</returns>
        protected override string GetAutoNamePrefix()
        {
            return "button";
        }

        /// <summary>
        /// Initialize the control: apply control-specific properties.
        /// </summary>
        /// <param name="control">Control.</param>
        /// <param name="setEvents">Whether to set control events.</param>
        protected override void InitControl(
            Control control,
            bool setEvents)
        {
            // The base runs first so that the back color set below replaces whatever the base
            // applied.
            base.InitControl(control, setEvents);

            // Set initial backcolor:
            if (Owner.BackColor != Color.Transparent)
            {
                control.BackColor = Owner.BackColor;
            }
            else
            {
                control.BackColor = SystemColors.Control;
            }
        }
        #endregion overriden methods

        #region public properties
        /// <summary>
        /// Defines whether the button acts like dialog's AcceptButton. Applies if the
        /// button is an input item inside an input dialog.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool AcceptButton
        {
            get
            {
                return this.m_acceptButton;
            }

            set
            {
                // Assigning the current value raises no notifications.
                if (this.m_acceptButton != value)
                {
                    // The old value is boxed before the write so both notifications receive it.
                    // BeforeChangeProperty runs while the field still holds the old value.
                    object oldValue = this.m_acceptButton;
                    this.BeforeChangeProperty(c_AcceptButtonProperty, oldValue, value);
                    this.m_acceptButton = value;
                    this.AfterChangeProperty(c_AcceptButtonProperty, oldValue, value);
                }
            }
        }
        #endregion public properties

        #region private properties
        /// <summary>
        /// This is to serialize our properties as short names
        /// for binary serialization.
        /// Do not use this in your code.
        /// </summary>		
        [XmlAttribute("ac")]
        [DefaultValue(c_DefaultAcceptButtonValue)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool AcceptButtonSerialized
        {
            get
            {
                return this.m_acceptButton;
            }
                
            set
            {
                // This setter bypasses the change notifications. When the "ac" attribute is
                // absent, the field stays at its false initializer.
                this.m_acceptButton = value;
            }
        }
        #endregion

	}
}
