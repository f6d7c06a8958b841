using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Drawing.Text;
using System.ComponentModel;

namespace C1.C1PrintDocument
{
    /// <summary>
    /// Represents printing checkbox.
    /// The value of input button is bool value (checked or unchecked); on check box click
    /// its value is changed accordingly.
    /// </summary>
	public class InputInfoCheckBox : InputInfoButtonBase
	{
        #region Constants
        /// <summary>
        /// Specifies the default value of the <see cref="P:Checked"/> property.
        /// </summary>
        public const bool c_DefaultCheckedValue = false;
        /// <summary>
        /// Specifies the default value of the <see cref="P:CheckMarkStyle"/> property.
        /// </summary>
        public const CheckMarkStyleEnum c_DefaultCheckMarkStyleValue = CheckMarkStyleEnum.Default;
        /// <summary>
        /// Specifies the default value of the <see cref="P:CheckAlign"/> property.
        /// </summary>
        public const ContentAlignment c_DefaultCheckAlignValue = ContentAlignment.MiddleLeft;


        /// <summary>
        /// Specifies the name of the <see cref="P:Checked"/> property.
        /// </summary>
        public const string c_CheckedProperty = "Checked";
        /// <summary>
        /// Specifies the name of the <see cref="P:CheckMarkStyle"/> property.
        /// </summary>
        public const string c_CheckMarkStyleProperty = "CheckMarkStyle";
        /// <summary>
        /// Specifies the name of the <see cref="P:CheckAlign"/> property.
        /// </summary>
        public const string c_CheckAlignProperty = "CheckAlign";
        #endregion

        #region member fields
        /// <summary>
        /// These initializers must equal c_DefaultCheckMarkStyleValue and c_DefaultCheckAlignValue.
        /// An attribute equal to its DefaultValue is not written, so loading relies on these
        /// starting values.
        /// </summary>
        private CheckMarkStyleEnum m_checkMarkStyle = CheckMarkStyleEnum.Default;
        private ContentAlignment m_checkAlign = ContentAlignment.MiddleLeft;
        #endregion member fields

        #region construction
        /// <summary>
        /// Creates an instance of the <see cref="T:InputInfoCheckBox"/> class.
        /// </summary>
        public InputInfoCheckBox()
            : base()
        {
            // checkboxes are unchecked by default: 
            RawValue = false;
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
            // The base padding is 6 pixels on each axis, plus 11 on the axis the check mark takes.
            // For example, empty text gives 17 x 17, TopCenter or BottomCenter gives 6 x 17,
            // MiddleCenter stays 6 x 6, and every other alignment gives 17 x 6.
            horz = 6;
            vert = 6;

            // With no text, both axes get the extra 11 and CheckAlign is not consulted.
            if (0 == this.Text.Length)
            {   // empty text:
                horz += 11;
                vert += 11;
                return;
            }
            
            switch (this.m_checkAlign)
            {
                case ContentAlignment.TopCenter:
                case ContentAlignment.BottomCenter:
                    vert += 11;
                    break;

                case ContentAlignment.MiddleCenter:
                    break;

                // The remaining alignments are the left and right columns (Top, Middle or Bottom
                // with Left or Right), and these add width only.
                default:
                    horz += 11;
                    break;
            }
        }

        /// <summary>
        /// Gets the type of corresponding WinForms control.
        /// </summary>
        /// <returns>Type of corresponding WinForms control.</returns>
        protected override Type GetControlType()
        {
            // This must stay in step with the cast in InitControl, which throws
            // InvalidCastException for any other control type.
            return typeof(ScalableCheckBox);
        }

        /// <summary>
        /// Gets the default text alignment.
        /// This supports control that has TextAlign property (Label), but
        /// we don't want to expose it to the user.
        /// </summary>
        /// <returns>Default text alignment.</returns>
        protected override ContentAlignment GetDefaultTextAlign()
        {
            return ContentAlignment.MiddleLeft;
        }

        /// <summary>
        /// Copies the properties of the source to this instance.
        /// </summary>
        /// <param name="source">Source to copy from.</param>
        protected override void InternalAssign(InputInfoBase source)
        {
            base.InternalAssign(source);

            // Only style and alignment are copied here, straight into the fields, so no change
            // notifications are raised. A source of another type leaves both unchanged.
            InputInfoCheckBox srcCheckBox = source as InputInfoCheckBox;
            if (null != srcCheckBox)
            {
                this.m_checkMarkStyle = srcCheckBox.CheckMarkStyle;
                this.m_checkAlign = srcCheckBox.CheckAlign;
            }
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
            base.InitControl(control, setEvents);

            // This cast is unchecked and relies on GetControlType returning ScalableCheckBox.
            ScalableCheckBox checkControl = (ScalableCheckBox)control;

            // Set properties:
            checkControl.CheckAlign = this.CheckAlign;
            checkControl.CheckMarkStyle = this.CheckMarkStyle;

            // This reads Checked, and so Value rather than RawValue.
            checkControl.Checked = this.Checked;

            // Set TextRenderingHint:
            checkControl.TextRenderingHint = TextRenderingHint.AntiAlias;
        }

        /// <summary>
        /// Gets the prefix for auto name.
        /// </summary>
        /// <returns>Derived classes should return type-specific prefix.</returns>
        protected override string GetAutoNamePrefix()
        {
            return "checkBox";
        }

        /// <summary>
        /// Gets the effective scaled font for the control.
        /// This is to support controls for which the font scaling is not recommended.
        /// </summary>
        /// <param name="originalFont">Original font.</param>
        /// <param name="zoomFactor">Zoom factor.</param>
        /// <returns>The original font, unscaled.</returns>
        protected internal override Font GetControlScaledFont(
            Font originalFont,
            float zoomFactor)
        {
            // zoomFactor is ignored, so the check box keeps its unscaled font at every zoom.
            return originalFont;
        }
        #endregion overriden methods

        #region public properties
        /// <summary>
        /// Defines whether the checkbock is checked.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool Checked
        {
            get
            {
                // This cast and the one in the setter need a bool. The constructor seeds RawValue
                // with false, and this class only ever assigns bools to it.
                return (bool)this.Value;
            }

            set
            {
                // The comparison uses RawValue, whereas the getter reads Value. Setting the
                // current RawValue raises nothing.
                if ((bool)this.RawValue != value)
                {
                    object oldValue = this.RawValue;
                    this.BeforeChangeProperty(c_CheckedProperty, oldValue, value);
                    this.RawValue = value;
                    // OnSetValue runs after the new RawValue is stored and before
                    // AfterChangeProperty, so the after notification follows whatever OnSetValue
                    // does.
                    this.OnSetValue();
                    this.AfterChangeProperty(c_CheckedProperty, oldValue, value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the checkmark style.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CheckMarkStyleEnum CheckMarkStyle
        {
            get
            {
                return this.m_checkMarkStyle;
            }

            set
            {
                if (this.m_checkMarkStyle != value)
                {
                    object oldValue = this.m_checkMarkStyle;
                    this.BeforeChangeProperty(c_CheckMarkStyleProperty, oldValue, value);
                    this.m_checkMarkStyle = value;
                    this.AfterChangeProperty(c_CheckMarkStyleProperty, oldValue, value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the check alignment.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ContentAlignment CheckAlign
        {
            get
            {
                return this.m_checkAlign;
            }

            set
            {
                if (this.m_checkAlign != value)
                {
                    object oldValue = this.m_checkAlign;
                    this.BeforeChangeProperty(c_CheckAlignProperty, oldValue, value);
                    this.m_checkAlign = value;
                    this.AfterChangeProperty(c_CheckAlignProperty, oldValue, value);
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
        [XmlAttribute("c")]
        [DefaultValue(c_DefaultCheckedValue)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool CheckedSerialized
        {
            get
            {
                // This saves Checked, that is Value, but restores into RawValue, skipping
                // OnSetValue and the change notifications. A missing "c" attribute leaves the
                // constructor's false.
                return this.Checked;
            }
                
            set
            {
                this.RawValue = value;
            }
        }

        /// <summary>
        /// This is to serialize our properties as short names
        /// for binary serialization.
        /// Do not use this in your code.
        /// </summary>		
        [XmlAttribute("cm")]
        [DefaultValue(c_DefaultCheckMarkStyleValue)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public CheckMarkStyleEnum CheckMarkStyleSerialized
        {
            get
            {
                return this.m_checkMarkStyle;
            }
                
            set
            {
                // Loading writes the field directly and raises no change notifications.
                this.m_checkMarkStyle = value;
            }
        }

        /// <summary>
        /// This is to serialize our properties as short names
        /// for binary serialization.
        /// Do not use this in your code.
        /// </summary>		
        [XmlAttribute("ca")]
        [DefaultValue(c_DefaultCheckAlignValue)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public ContentAlignment CheckAlignSerialized
        {
            get
            {
                return this.m_checkAlign;
            }
                
            set
            {
                // Like the other serialized setters, this bypasses BeforeChangeProperty and
                // AfterChangeProperty.
                this.m_checkAlign = value;
            }
        }
        #endregion
	}
}
