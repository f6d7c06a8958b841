using System;
using Windows.UI;
using Windows.UI.Xaml.Media.Imaging;
using Windows.UI.Xaml;

namespace C1.Xaml.Pdf
{
    /// <summary>
    /// Represents PDF acro form field base.
    /// </summary>
    public abstract class PdfFieldBase
    {
        /// <summary>
        /// Option bits for every field share this one value, and each property setter changes only
        /// its own bit.
        /// </summary>
        internal PdfAcrofieldFlags _options = 0;
        internal string _fieldName = null;
        internal FieldBorderWidth _borderWidth;
        internal FieldBorderStyle _borderStyle;
        /// <summary>
        /// The colours start as fully transparent (alpha 0), so nothing is painted until a colour
        /// is set.
        /// </summary>
        internal Color _borderColor = Color.FromArgb(0, 255, 255, 255);
        internal Color _backColor = Color.FromArgb(0, 255, 255, 255);
        internal Color _foreColor = Color.FromArgb(0, 255, 255, 255);
        internal Font _font;
        internal float _rotation = 0;
        internal FieldVisibility _visibility;
        internal string _toolTip = null;

        internal object _defaultValue = null;
        internal object _value = null;

        internal abstract PdfFieldType FieldType { get; }

        /// <summary>
        /// Returns or sets name of field.
        /// </summary>
        public string Name
        {
            get
            {
                // An unset or null name reads as an empty string, so callers never see null.
                if (_fieldName == null)
                {
                    return string.Empty;
                }
                return _fieldName;
            }
            set { _fieldName = value; }
        }

        /// <summary>
        /// Gets or sets actual value of the field.
        /// </summary>
        public object Value
        {
            get
            {
                // An unset or null value falls back to DefaultValue, so assigning null restores
                // the default.
                if (_value == null)
                {
                    return DefaultValue;
                }
                return _value;
            }
            set
            {
                _value = value;
            }
        }

        /// <summary>
        /// Gets or sets default value of the field.
        /// </summary>
        public virtual object DefaultValue
        {
            get
            {
                return _defaultValue;
            }
            set
            {
                _defaultValue = value;
            }
        }

        /// <summary>
        /// Gets or sets whether generated PDF's field will be read-only field.
        /// </summary>
        public bool IsReadOnly
        {
            get
            {
                return ((_options & PdfAcrofieldFlags.ReadOnly) != 0);
            }
            set
            {
                if (value == true)
                {
                    _options |= PdfAcrofieldFlags.ReadOnly;
                }
                else
                {
                    _options = (_options & ~(PdfAcrofieldFlags.ReadOnly));
                }
            }
        }

        /// <summary>
        /// Gets or sets whether form should require a value for this field.
        /// </summary>
        public bool IsRequired
        {
            get
            {
                return ((_options & PdfAcrofieldFlags.Required) != 0);
            }
            set
            {
                if (value == true)
                {
                    _options |= PdfAcrofieldFlags.Required;
                }
                else
                {
                    _options = (_options & ~(PdfAcrofieldFlags.Required));
                }
            }
        }

        /// <summary>
        /// Gets or sets PDF field's border width.
        /// Border width close each input cell in Grid document or used to determine position and size of each single value.
        /// </summary>
        public FieldBorderWidth BorderWidth
        {
            get { return _borderWidth; }
            set { _borderWidth = value; }
        }

        /// <summary>
        /// Gets or sets PDF field's border style.
        /// </summary>
        public FieldBorderStyle BorderStyle
        {
            get { return _borderStyle; }
            set { _borderStyle = value; }
        }

        /// <summary>
        /// Gets or sets PDF field's border color.
        /// </summary>
        public Color BorderColor
        {
            get
            {
                // With no border width this reports the back colour, so anything drawn with it
                // matches the fill. The stored border colour is kept and comes back once a width
                // is set.
                if (_borderWidth == FieldBorderWidth.None) return _backColor;
                return _borderColor;
            }
            set { _borderColor = value; }
        }

        /// <summary>
        /// Gets or sets PDF field's back color.
        /// Back color used for fill field only.
        /// </summary>
        public Color BackColor
        {
            get { return _backColor; }
            set { _backColor = value; }
        }

        /// <summary>
        /// Gets or sets PDF field's fore color.
        /// Fore color used as color for text of the field.
        /// </summary>
        public Color ForeColor
        {
            get { return _foreColor; }
            set { _foreColor = value; }
        }

        /// <summary>
        /// Gets or sets field's font.
        /// </summary>
        public Font Font
        {
            get { return _font; }
            set { _font = value; }
        }

        /// <summary>
        /// Gets or sets field's angle of rotation.
        /// Angle of rotation must be in {-360, -270, -180, -90, 0, 90, 180, 270, 360} values set only.
        /// </summary>
        public virtual float Rotation
        {
            get { return _rotation; }
            set
            {
                // The angle is rounded first, so 89.6 is taken as 90. Negative and full-turn
                // angles are normalised into 0, 90, 180 or 270: -90 gives 270, -270 gives 90, and
                // ±360 gives 0.
                var rot = (int)System.Math.Round(value);
                switch (rot)
                {
                    case -360:
                    case 0:
                    case 360:
                        _rotation = 0;
                        break;
                    case -270:
                    case 90:
                        _rotation = 90;
                        break;
                    case -180:
                    case 180:
                        _rotation = 180;
                        break;
                    case -90:
                    case 270:
                        _rotation = 270;
                        break;
                    default:
                        {
                            // Any other angle throws and leaves the previous rotation unchanged.
                            var msg = Strings.Errors.UnsupportedRotationAngle;
                            throw new ArgumentOutOfRangeException(msg);
                        }
                }
            }
        }

        /// <summary>
        /// Gets or sets field's visibility in PDF document.
        /// </summary>
        public FieldVisibility Visibility
        {
            get { return _visibility; }
            set { _visibility = value; }
        }

        /// <summary>
        /// Gets or sets field's tool tip text.
        /// Tool tip text will shows as additional description text when mouse "fly" above the field.
        /// </summary>
        public string ToolTip
        {
            get
            {
                if (_toolTip == null)
                {
                    return string.Empty;
                }
                return _toolTip;
            }
            set { _toolTip = value; }
        }

        /// <summary>
        /// Gets or sets text of the field.
        /// </summary>
        public virtual string Text
        {
            get
            {
                // For radio and check fields this base getter ignores the stored value and goes
                // through DefaultText.
                if (_value == null || this is PdfRadioCheckBase)
                {
                    return DefaultText;
                }
                return _value.ToString();
            }
            set
            {
                // The string replaces whatever value was stored, including a non-string value.
                _value = value;
            }
        }

        /// <summary>
        /// Gets or sets default text of the field.
        /// </summary>
        public virtual string DefaultText
        {
            get
            {
                if (_defaultValue == null || this is PdfRadioCheckBase)
                {
                    return string.Empty;
                }
                return _defaultValue.ToString();
            }
            set { _defaultValue = value; }
        }

        /// <summary>
        /// This is true only for radio buttons that resolve to a Circle checkmark. Circle is what
        /// an unset checkmark type yields, but a radio button given another checkmark type is not
        /// treated as radio.
        /// </summary>
        internal bool IsRadio { get { return (this is PdfRadioButton && ((PdfRadioButton)this).CheckmarkType == CheckmarkType.Circle); } }
    }
}
