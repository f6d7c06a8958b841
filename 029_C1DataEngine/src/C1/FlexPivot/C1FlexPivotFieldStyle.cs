using System;
using System.Drawing;
using System.Globalization;
using System.Xml;
using System.ComponentModel;
using System.Linq;
namespace C1.FlexPivot
{
    /// <summary>
    /// Represents a set of styles associated with a field.
    /// </summary>
    public class C1FlexPivotFieldStyle
    {
        //---------------------------------------------------------------
        #region ** fields

        C1FlexPivotField _field;
        /// <summary>
        /// Null means "not set", which is distinct from any colour, and lets IsEmpty and the XML
        /// output skip the value.
        /// </summary>
        Color? _back, _fore;
        bool? _bold;

        #endregion

        //---------------------------------------------------------------
        #region ** ctor

        internal C1FlexPivotFieldStyle(C1FlexPivotField field)
        {
            _field = field;
        }

        //---------------------------------------------------------------
        #endregion

        //---------------------------------------------------------------
        #region ** object model

        /// <summary>
        /// Gets or sets the style's background color.
        /// </summary>
        public Color? BackColor
        {
            get { return this._back; }
            set
            {
                // Changes are raised only when the value actually differs, so no redundant Style
                // notifications are sent.
                if (value != _back)
                {
                    _back = value;
                    OnPropertyChanged();
                }
            }
        }
        /// <summary>
        /// Gets or sets the style's foreground color.
        /// </summary>
        public Color? ForeColor
        {
            get { return this._fore; }
            set
            {
                if (value != _fore)
                {
                    _fore = value;
                    OnPropertyChanged();
                }
            }
        }
        /// <summary>
        /// Gets or sets value indicating whether font is bold.
        /// </summary>
        public bool? FontBold
        {
            get { return this._bold; }
            set
            {
                if (value != _bold)
                {
                    _bold = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets a reference to this style's field.
        /// </summary>
        [Browsable(false)]
        public C1FlexPivotField Field
        {
            get { return _field; }
        }
        /// <summary>
        /// Gets a value indicating whether the style is empty (all properties have default values).
        /// </summary>
        [Browsable(false)]
        public virtual bool IsEmpty
        {
            get
            {
                return 
                    this.BackColor == null && 
                    this.ForeColor == null && this.FontBold == null;
            }
        }

        /// <summary>
        /// Reset the style to its initial condition where all elements are empty.
        /// </summary>
        public void Clear()
        {
            // Writes the backing fields directly so Style is raised once, not three times. Unlike
            // OnPropertyChanged, there is no null check on the field.
            this._back = this._fore = null;
            this._bold = null;
            _field.OnPropertyChanged("Style");
        }

        #endregion

        //---------------------------------------------------------------
        #region ** persistence

        /// <summary>
        /// Writes the style to an XML file.
        /// </summary>
        /// <param name="xw">XmlWriter used to write the XML data.</param>
        /// <param name="styleName">Xml element that will contain the style.</param>
        public void WriteXml(XmlWriter xw, string styleName)
        {
            // Empty styles write no element at all. On load, the missing element leaves defaults
            // in place.
            if (!this.IsEmpty)
            {
                xw.WriteStartElement(styleName);
                this.SaveAttributes(xw);
                xw.WriteEndElement();
            }
        }
        /// <summary>
        /// Reads the style from an XML file.
        /// </summary>
        /// <param name="xr">XmlReader used to read the XML data.</param>
        public void ReadXml(XmlReader xr)
        {
            this.LoadAttributes(xr);
        }

        #endregion

        //---------------------------------------------------------------
        #region ** implementation

        /// <summary>
        /// Notifies the associated <see cref="C1FlexPivotField"/> object of changes to the style.
        /// </summary>
        protected void OnPropertyChanged()
        {
            if (_field != null)
            {
                _field.OnPropertyChanged("Style");
            }
        }

        /// <summary>
        /// Saves the style to an XmlElement.
        /// </summary>
        /// <param name="xw">XmlWriter used to write the XML data.</param>
        protected virtual void SaveAttributes(XmlWriter xw)
        {
            if (this.BackColor != null)
            {
                xw.WriteAttributeString("back", EncodeColor(this.BackColor.Value));
            }
            if (this.ForeColor != null)
            {
                xw.WriteAttributeString("fore", EncodeColor(this.ForeColor.Value));
            }
            if (this.FontBold != null)
            {
                // The invariant culture writes "True" or "False", which Boolean.Parse reads back.
                xw.WriteAttributeString("bold", this.FontBold.Value.ToString(CultureInfo.InvariantCulture));
            }
        }
        /// <summary>
        /// Loads the style from an XmlElement.
        /// </summary>
        /// <param name="xr">XmlReader used to read the XML data.</param>
        protected virtual void LoadAttributes(XmlReader xr)
        {
            // Attributes that are absent keep their current values rather than being cleared.
            if (xr.MoveToAttribute("back"))
            {
                this.BackColor = DecodeColor(xr.Value);
            }
            if (xr.MoveToAttribute("fore"))
            {
                this.ForeColor = DecodeColor(xr.Value);
            }
            if (xr.MoveToAttribute("bold"))
            {
                this.FontBold = Boolean.Parse(xr.Value);
            }
        }

        static string EncodeColor(Color clr)
        {
            // Always writes eight hex digits (alpha first). Opaque red is written as "#ffff0000".
            return string.Format("#{0:x2}{1:x2}{2:x2}{3:x2}", clr.A, clr.R, clr.G, clr.B);
        }

        /// <summary>
        /// Accepts "#AARRGGBB" or "#RRGGBB". A 7-character string is read as opaque, so "#ff0000"
        /// gives alpha 255. Any other form yields null, which clears the colour. Bad hex digits
        /// throw a FormatException.
        /// </summary>
        static Color? DecodeColor(string s)
        {
            if (s.StartsWith("#"))
            {
                if (s.Length == 9)
                {
                    byte a = Byte.Parse(s.Substring(1, 2), System.Globalization.NumberStyles.HexNumber);
                    byte r = Byte.Parse(s.Substring(3, 2), System.Globalization.NumberStyles.HexNumber);
                    byte g = Byte.Parse(s.Substring(5, 2), System.Globalization.NumberStyles.HexNumber);
                    byte b = Byte.Parse(s.Substring(7, 2), System.Globalization.NumberStyles.HexNumber);

                    return Color.FromArgb(a, r, g, b);
                }
                else if (s.Length == 7)
                {
                    byte r = Byte.Parse(s.Substring(1, 2), System.Globalization.NumberStyles.HexNumber);
                    byte g = Byte.Parse(s.Substring(3, 2), System.Globalization.NumberStyles.HexNumber);
                    byte b = Byte.Parse(s.Substring(5, 2), System.Globalization.NumberStyles.HexNumber);

                    return Color.FromArgb(255, r, g, b);
                }
            }
            return null;
        }

        #endregion
    }
}
