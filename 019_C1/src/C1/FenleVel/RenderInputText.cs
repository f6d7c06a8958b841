using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Xml.Serialization;

using C1.Util;
using C1.FenleVel.Serialization;
using static C1.Util.Win.Win32;
using C1.FenleVel.Scripting;

namespace C1.FenleVel
{
	#region RenderInputText

	/// <summary>
	/// Represents a text box.
	/// Text box field.
	/// </summary>
	public class RenderInputText : RenderInputBase
	{
		#region designer support

		#region general & XmlSerialization

		/// <summary>
		/// Bit values passed to GetFlag and SetFlag. They must stay distinct single bits so
		/// AcceptsReturn and BorderVisible stay independent.
		/// </summary>
		internal const int AcceptsReturnFlag = 0x40;
		internal const int BorderHiddenFlag = 0x80;
		internal const int ReservedFlag = 0x100;

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal const int TextSerializationId = 2001;
		/// <summary>
		/// Ids tag properties in the native stream and are matched in NS_DeserializeProp. Changing
		/// them breaks loading of documents saved earlier.
		/// </summary>
		private const int NSPROP_Text = 2001;
		private const int NSPROP_PasswordChar = 2002;

		[XmlAttribute("Text")]
		private string _text;

		[XmlAttribute("PasswordChar")]
		[DefaultValue('\0')]
		private char _passwordChar;

		/// <summary>
		/// Initializes a new instance of the <see cref="RenderInputText"/> class.
		/// </summary>
		public RenderInputText()
			: this((C1PrintDocument)null)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RenderInputText"/> class with the specified text.
		/// </summary>
		/// <param name="text">Text.</param>
		public RenderInputText(string text)
			: this((C1PrintDocument)null, text)
		{
		}

		#endregion

		#region xml deserialization

		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderInputText(C1PrintDocument document)
			: base(document)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderInputText(C1PrintDocument document, string text)
			: this(document)
		{
			this.Text = text;
		}

		#endregion

		#region XmlSerialization

		internal override void NS_Serialize(NativeWriter writer)
		{
			// serialize base properties
			base.NS_Serialize(writer);

			// serialize own properties
			writer.WriteStringIfNotEmpty(NSPROP_Text, _text);
			// Written only when it differs from '\0'. An omitted entry leaves a loaded instance
			// unmasked.
			writer.WriteCharIfChanged(NSPROP_PasswordChar, _passwordChar, '\0');
		}

		internal override void NS_DeserializeProp(NativeReader reader)
		{
			switch (reader.FormatVersion)
			{
				// Ids not handled here go to the base class, which reads the shared stream.
				case NSPROP_Text:
					_text = reader.ReadString();
					break;
				case NSPROP_PasswordChar:
					_passwordChar = reader.ReadChar();
					break;
				default:
					base.NS_DeserializeProp(reader);
					break;
			}
		}

		#endregion

		/// <summary>
		/// Creates new RenderObject instance.
		/// </summary>
		/// <returns>The created instance.</returns>
		protected override RenderObject CreateSame()
		{
			return new RenderInputText(this.Document);
		}

		/// <summary>
		/// Gets default cursor for this render object.
		/// </summary>
		/// <returns>Default cursor.</returns>
		protected override Cursor GetDefaultCursor()
		{
			return Cursors.IBeam;
		}
		#endregion

		#region common properties

		/// <summary>
		/// Copies parameters from the specified <see cref="RenderObject"/> to this one.
		/// </summary>
		/// <param name="source">The render object to copy from.</param>
		/// <param name="assignDataBinding">Copy data bindings?</param>
		/// <param name="assignChildren">Copy child render objects?</param>
		/// <param name="assignAnchors">Copy anchors?</param>
		/// <param name="assignHyperlink">Copy hyperlink?</param>
		/// <param name="assignName">Copy name?</param>
		/// <param name="assignStyle">Copy style?</param>
		public override void AssignFrom(RenderObject source, bool assignDataBinding, bool assignChildren, bool assignAnchors, bool assignHyperlink, bool assignName, bool assignStyle)
		{
			base.AssignFrom(source, assignDataBinding, assignChildren, assignAnchors, assignHyperlink, assignName, assignStyle);

			RenderInputText src = source as RenderInputText;
			if (src != null)
			{
				_passwordChar = src._passwordChar;
				_text = src._text;
			}
		}

		/// <summary>
		/// Gets or sets the text to be displayed in the text area.
		/// </summary>
		public string Text
		{
			get
			{
				// Null reads as the empty string. GetFieldValue uses the raw field and may return
				// null.
				if (_text != null)
					return _text;
				return string.Empty;
			}
			set
			{
				// The event fires only on a real change. null and "" count as different here even
				// though Text reads the same for both.
				if (_text != value)
				{
					_text = value;
					this.OnValueChanged();
				}
			}
		}

		/// <summary>
		/// Indicates the character to use for masking text in controls where the
		/// characters entered by the user are displayed. The default value of 0
		/// indicates that text is not masked.
		/// </summary>
		public char PasswordChar
		{
			get { return _passwordChar; }
			set { _passwordChar = value; }
		}

		/// <summary>
		/// Indicates whether an ENTER key or Ctrl+ENTER key combination within a
		/// multiline text box appears as the default button. Multiline text boxes
		/// are not supported.
		/// </summary>
		[Obsolete("Not supported")]
		public bool AcceptsReturn
		{
			get { return GetFlag(AcceptsReturnFlag); }
			set { SetFlag(AcceptsReturnFlag, value); }
		}

		/// <summary>
		/// Indicates whether the text box borders are displayed.
		/// </summary>
		public bool BorderVisible
		{
			// The bit is stored inverted so the cleared default bit means the border is drawn.
			get { return !GetFlag(BorderHiddenFlag); }
			set { SetFlag(BorderHiddenFlag, !value); }
		}

		/// <summary>
		/// Gets editing control value.
		/// </summary>
		protected override object GetValue()
		{
			return this.Text;
		}

		/// <summary>
		/// Sets editing control value.
		/// </summary>
		protected override void SetValue(object value)
		{
			// Non-string values become null, which Text then reads as the empty string.
			this.Text = value as string;
		}

		/// <summary>
		/// Retrieves the editing control type.
		/// </summary>
		protected override Type GetControlType()
		{
			return typeof(TextBoxControl);
		}

		/// <summary>
		/// Initializes editing control.
		/// </summary>
		/// <param name="control">The editing control to initialize.</param>
		/// <param name="context">The script context.</param>
		protected override void InitControl(Control control, IScriptContext context)
		{
			base.InitControl(control, context);

			TextBoxControl c = control as TextBoxControl;
			if (c != null)
			{
				// Reset on every initialization so state from an earlier use of the control does
				// not carry over.
				c.IsCustomized = false;
				c.IsReadOnly = this.ReadOnly;
				c.DrawBorder = this.BorderVisible;
				c.PasswordChar = _passwordChar;
				c.Text = this.Text;
			}
		}

		internal override TorveRexAcrofieldType GetPdfFieldType(RenderFragment fragment)
		{
			return TorveRexAcrofieldType.Text;
		}

		internal override TorveRexAcrofieldFlags GetPdfFieldFlags(RenderFragment fragment)
		{
			TorveRexAcrofieldFlags flags = base.GetPdfFieldFlags(fragment);
			// Any non-zero mask character exports the field with the PDF password flag.
			if (_passwordChar != '\0')
			{
				flags |= TorveRexAcrofieldFlags.Password;
			}
			return flags;
		}

		internal override string GetFieldValue(RenderFragment fragment)
		{
			return _text;
		}

		internal override bool ShowsBorder(RenderFragment fragment)
		{
			return this.BorderVisible;
		}

		/// <summary>
		/// Indicates that this field renders into its own graphics in the RenderInputBase.DrawControl method.
		/// </summary>
		/// <returns>Returns <c>true</c>.</returns>
		public override bool IsResetSelectionNeeded()
		{
			return true;
		}

		/// <summary>
		/// Gets the desirable size of the object.
		/// </summary>
		public override void GetAutoSize(IScriptContext context, ref int width, ref int height)
		{
			using (Style.FontRef font = this.Style.GetFont(context))
			{
				// The size is measured from the current Text and font, so an empty text box gets
				// only the size that CalcDesiredSize returns for "".
				Size desiredSize = TextBoxControl.MeasureTextBox(this.Text, (Font)font, this.BorderVisible);
				width = desiredSize.Width;
				height = desiredSize.Height;
			}
		}

		#endregion
	}

	#endregion
}
