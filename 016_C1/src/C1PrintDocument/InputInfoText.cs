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
	/// Represents an info for input text.
	/// </summary>
	public class InputInfoText : InputInfoBase
	{
        /// <summary>
        /// Property names passed to the change notifications for PasswordChar and AcceptsReturn.
        /// </summary>
        public const string c_PasswordCharProperty = "PasswordChar";
        public const string c_AcceptsReturnProperty = "AcceptsReturn";

        /// <summary>
        /// Default value of property <see cref="PasswordChar"/>
        /// </summary>
        public const char c_DefaultPasswordCharValue = '\0';
        /// <summary>
        /// Default value of property <see cref="AcceptsReturn"/>
        /// </summary>
        public const bool c_DefaultAcceptsReturnValue = false;


        char m_PasswordChar = c_DefaultPasswordCharValue;
        bool m_AcceptsReturn = c_DefaultAcceptsReturnValue;

		#region Constructors
		/// <overload>Initializes new instance.</overload>
		/// <summary>
		/// Initializes a new instance of the <see cref="InputInfoText"/> class
		/// </summary>
		public InputInfoText() : base()
		{
		}
		#endregion

        /// <summary>
        /// Return true if control of this element needed more parent control for WM_PRINT
        /// (must call <see cref="BitmapForControlPrint"/> property to recreate this control).
        /// </summary>
        /// <returns></returns>
        protected override bool IsControlNeededParentForWmPrint()
        {
            // A password box is made single-line in InitControl, and printing it needs a parent
            // control; a plain text box does not.
            return m_PasswordChar != c_DefaultPasswordCharValue;
        }

        /// <summary>
        /// When overriden in derived class, returns text used for measure autosize.
        /// By default return ""
        /// </summary>
        protected override string GetTextForMeasureAutoSize()
        {
            return Text;
        }

        /// <summary>
        /// Assign properties.
        /// </summary>
        protected override void InternalAssign(InputInfoBase source)
        {
            base.InternalAssign(source);

            if (source is InputInfoText)
            {
                InputInfoText sourceProper = (InputInfoText)source;
                m_PasswordChar = sourceProper.PasswordChar;
                m_AcceptsReturn = sourceProper.AcceptsReturn;
            }
        }

        /// <summary>
		/// Init control to specified state.
		/// </summary>
		protected override void InitControl(Control control, bool setEvents)
		{
			base.InitControl(control, setEvents);

            ScalableTextBox textBox = (ScalableTextBox)control;
            // Password entry is shown on one line, so the box is multiline only while PasswordChar
            // is '\0'.
            textBox.Multiline = m_PasswordChar == '\0';
            // Sets the nested ScalableTextBox.AcceptsReturn, which drives its own ENTER handling,
            // not TextBox.AcceptsReturn.
            textBox.AcceptsReturn = m_AcceptsReturn;
            textBox.ReadOnly = ReadOnly;
            textBox.PasswordChar = m_PasswordChar;

            // The text is set last, after Multiline and PasswordChar, so it is shown in the final
            // mode.
            textBox.Text = Text;
        }

        /// <summary>
        /// When overriden in derived class specifies type of control, returned by CreateControl.
        /// </summary>
        protected override Type GetControlType()
        {
            return typeof(ScalableTextBox);
        }

        /// <summary>
        /// When overriden in derived class specifies prefix for the name in auto-generated code, returned by GenerateCodeForAutoProps.
        /// </summary>
        protected override string GetAutoNamePrefix()
        {
            return "textBox";
        }

        /// <summary>
        /// Provides derivative classes a way to customize the auto size calculation.
        /// </summary>
        /// <returns>The size, in millimeters, needed to display the contents of the control.</returns>
        public override SizeF GetAutoSizeMm(double width, double height)
        {
            // When the text is empty and height is -1, one line of the owner's font is added in
            // millimetres so an empty box keeps a line's height. For example, a 16-pixel font at
            // 96 dpi adds 16 * 25.4 / 96 ≈ 4.23 mm.
            var s = base.GetAutoSizeMm(width, height);

            if (Text.Length == 0 && height == -1)
            {
                s.Height += Owner.Font.Height * 25.4f / GraphicsUtil.ScreenDpiY;
            }

            return s;
        }

        /// <summary>
        /// Get or set the displayed text.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string Text
        {
            get
            {
                // A null Value reads as an empty string, so Text is never null.
                object value = Value;
                if (value != null)
                {
                    return value.ToString();
                }
                else
                {
                    return string.Empty;
                }
            }
            set
            {
                Value = value;
            }
        }

        /// <summary>
        /// Character that represents password. If this property = '\0', then Password is false.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public char PasswordChar
        {
            get
            {
                return m_PasswordChar;
            }
            set
            {
                if (m_PasswordChar != value)
                {
                    object oldValue = m_PasswordChar;
                    object newValue = (object)value;
                    BeforeChangeProperty(c_PasswordCharProperty, oldValue, newValue);
                    m_PasswordChar = value;
                    AfterChangeProperty(c_PasswordCharProperty, oldValue, newValue);
                }
            }
        }

        /// <summary>
        /// Process key ENTER.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool AcceptsReturn
        {
            get
            {
                return m_AcceptsReturn;
            }
            set
            {
                if (m_AcceptsReturn != value)
                {
                    object oldValue = m_AcceptsReturn;
                    object newValue = (object)value;
                    BeforeChangeProperty(c_AcceptsReturnProperty, oldValue, newValue);
                    m_AcceptsReturn = value;
                    AfterChangeProperty(c_AcceptsReturnProperty, oldValue, newValue);
                }
            }
        }

        [XmlAttribute("t")]
        [DefaultValue("")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string XmlText
        {
            get
            { return this.Text; }
            // Writes RawValue directly, skipping change notifications. XmlText omits the "t" attribute
            // when the text is empty.
            set
            { RawValue = value; }
        }

        [XmlAttribute("pc")]
        [DefaultValue('\0')]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public char XmlPasswordChar
        {
            get
            { return this.m_PasswordChar; }
            // Deserialization writes the field directly and raises no change notifications.
            set
            { this.m_PasswordChar = value; }
        }

        [XmlAttribute("ar")]
        [DefaultValue(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool XmlAcceptsReturn
        {
            get
            { return this.m_AcceptsReturn; }
            // Deserialization writes the field directly and raises no change notifications.
            set
            { this.m_AcceptsReturn = value; }
        }

        /// <summary>
        /// Text box used as the control of the input text.
        /// </summary>
        [ToolboxItem(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public class ScalableTextBox : TextBox
        {
            /// <summary>
            /// This shadowed flag, not the base TextBox.AcceptsReturn, decides ENTER handling; it
            /// starts true.
            /// </summary>
            bool m_AcceptsReturn = true;

            /// <summary>
            /// Initializes a new instance of the <see cref="ScalableTextBox"/> class
            /// </summary>
            public ScalableTextBox()
            {
                // AutoSize is off so the layout, not the font, sets the height; base.AcceptsReturn
                // stays true while the shadowed flag controls ENTER.
                this.AutoSize = false;
                this.Multiline = true;
                base.BorderStyle = BorderStyle.FixedSingle;
                base.ScrollBars = ScrollBars.None;
                base.WordWrap = true;
                base.AcceptsReturn = true;
            }

            /// <summary>
            /// Treats ENTER as an input key only when <see cref="AcceptsReturn"/> is true.
            /// </summary>
            protected override bool IsInputKey(Keys keyData)
            {
                // When ENTER is not accepted it is not treated as an input key, so it reaches
                // ProcessDialogKey.
                if (!m_AcceptsReturn)
                {
                    if (keyData == Keys.Enter)
                    {
                        return false;
                    }
                }
                return base.IsInputKey(keyData);
            }

            /// <summary>
            /// Passes ENTER to the dialog when <see cref="AcceptsReturn"/> is false.
            /// </summary>
            protected override bool ProcessDialogKey(Keys keyData)
            {
                if (!m_AcceptsReturn)
                {
                    if (keyData == Keys.Enter)
                    {
                        // ENTER is passed to the dialog and always reported as handled, so the
                        // text box never inserts a newline.
                        base.ProcessDialogKey(keyData);
                        return true;
                    }
                }
                return base.ProcessDialogKey(keyData);
            }

            /// <summary>
            /// Process key ENTER.
            /// </summary>
            public new bool AcceptsReturn
            {
                get
                {
                    return m_AcceptsReturn;
                }
                set
                {
                    m_AcceptsReturn = value;
                }
            }
        }
    }
}
