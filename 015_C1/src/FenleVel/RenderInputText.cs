/*
 * Provides a single-line text input object for a print document. It stores the text and an
 * optional password character, copies both into a ScalableTextBox when the control is created, and
 * reports a Text acrofield that gains the Password flag when a mask character is set. Text never
 * returns null even though the stored field can be null. AcceptsReturn is kept in a flag bit, but
 * the control always receives false.
 */
namespace C1.FenleVel
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Xml.Serialization;
	using System.Xml;
	using System.Xml.Schema;
	using C1.FenleVel.Serialization;
	using C1.Util.Win;
	using C1.Util.Win.Win32;

	#region RenderInputText class
	public class RenderInputText : RenderInputBase
	{
		#region Flags
		/// <summary>
		/// Bit 16 in the inherited flag word, used only by AcceptsReturn.
		/// </summary>
		internal const int c_FlgAcceptReturn = 16;
		internal const int c_FlgMaxRenderInputComboBox = 32;

		#endregion

		#region Fields
		[XmlAttribute("Text")]
		private string _text;
		/// <summary>
		/// The character '\0' means the input is not masked.
		/// </summary>
		[DefaultValue('\0'), XmlAttribute("PasswordChar")]
		private char _passwordChar;
		
		#endregion

		#region Constructors
		public RenderInputText()
			: this((C1PrintDocument)null)
		{
		}
		public RenderInputText(string text)
			: this((C1PrintDocument)null, text)
		{
		}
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

		#region Overrides
		protected override Cursor GetDefaultCursor()
		{
			return Cursors.IBeam;
		}
		public override void AssignFrom(RenderObject source, bool assignDataBinding, bool assignChildren, bool assignAnchors, bool assignHyperlink, bool assignName, bool assignStyle)
		{
			base.AssignFrom(source, assignDataBinding, assignChildren, assignAnchors, assignHyperlink, assignName, assignStyle);

			RenderInputText riText = source as RenderInputText;

			if (riText != null)
			{
				_passwordChar = riText._passwordChar;
				_text = riText._text;
			}
		}
		#endregion


		#region Public
		public string Text
		{
			get
			{
				// A null field reads back as an empty string.
				if (_text != null)
				{
					return _text;
				}
				else
				{
					return string.Empty;
				}
			}
			set
			{
				// This compares the raw field, so assigning "" while the field is null counts as a
				// change and raises OnValueChanged.
				if (_text != value)
				{
					_text = value;
					this.OnValueChanged();
				}
			}
		}
		public char PasswordChar
		{
			get
			{
				return _passwordChar;
			}
			set
			{
				_passwordChar = value;
			}
		}
		[Obsolete("Not supported")]
		public bool AcceptsReturn
		{
			get
			{
				return this.GetFlag(c_FlgAcceptReturn);
			}
			set
			{
				this.SetFlag(c_FlgAcceptReturn, value);
			}
		}
		#endregion

		#region Render core
		
		protected override object GetValue()
		{
			return this.Text;
		}
		protected override void SetValue(object value)
		{
			// A value that is not a string becomes null here, and Text then reads back as "".
			this.Text = value as string;
		}
		protected override Type GetControlType()
		{
			return typeof(ScalableTextBox);
		}
		protected override void InitControl(Control control)
		{
			base.InitControl(control);

			ScalableTextBox sTextBox = control as ScalableTextBox;

			if (sTextBox != null)
			{
				// This is always false whatever the AcceptsReturn flag holds.
				sTextBox.AcceptsReturn = false;
				sTextBox.ReadOnly = this.ReadOnly;
				sTextBox.PasswordChar = _passwordChar;
				sTextBox.Text = this.Text;
			}
		}
		internal override TorveRexAcrofieldType AcrofieldInfoGetFieldType(RenderFragment rf)
		{
			return TorveRexAcrofieldType.Text;
		}
		internal override TorveRexAcrofieldFlags AcrofieldInfoGetFlags(RenderFragment rf)
		{
			TorveRexAcrofieldFlags ret = base.AcrofieldInfoGetFlags(rf);

			// Any character other than '\0' adds the Password flag to the flags from the base
			// class.
			if (this.PasswordChar != '\0')
			{
				ret |= TorveRexAcrofieldFlags.Password;
			}

			return ret;
		}
		internal override string AcrofieldInfoGetValue(RenderFragment rf)
		{
			// This returns the raw field, which can be null where Text would give "".
			return _text;
		}
		public override bool IsResetSelectionNeeded()
		{
			return true;
		}
		#endregion

		public override void GetAutoSize(ref int width, ref int height)
		{
			// The font reference is disposed after the size is measured from the current text.
			using (Style.FontRef fr = this.Style.GetFont())
			{
				Size size = ScalableTextBox.GetAutoSize(this.Text, (Font)fr);
				width = size.Width;
				height = size.Height;
			}
		}
	}
	#endregion
}
