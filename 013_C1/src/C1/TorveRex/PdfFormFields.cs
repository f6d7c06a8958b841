using System;
using System.Drawing;
using System.Globalization;
using System.Text;

namespace C1.TorveRex
{
	/// <summary>
	/// Provides the text encoding of the current culture.
	/// </summary>
	internal class EncodingHelper
	{
		internal static Encoding GetAnsiEncoding()
		{
			// The culture's ANSI code page may not be available to Encoding.GetEncoding. Any
			// failure falls back to ASCII.
			try
			{
				int codePage = CultureInfo.CurrentCulture.TextInfo.ANSICodePage;
				return Encoding.GetEncoding(codePage);
			}
			catch
			{
				return Encoding.ASCII;
			}
		}
	}

	/// <summary>
	/// Represent a text edit box.
	/// </summary>
	public class PdfTextBox : PdfTextFieldBase
	{
		internal StringAlignment AlignmentValue;
		private int _fieldMaxLen; 

		/// <summary>
		/// Create and initialize a text box object.
		/// </summary>
		public PdfTextBox()
		{
			// Near is set explicitly, so text aligns to the leading edge until Alignment is
			// changed.
			AlignmentValue = StringAlignment.Near;
		}

		/// <summary>
		/// Gets or sets whether the text box is multi-line.
		/// </summary>
		public bool IsMultiline
		{
			get
			{
				return (_options & FieldFlags.TextMultiLine) != 0;
			}
			set
			{
				if (value)
					_options |= FieldFlags.TextMultiLine;
				else
					_options &= ~FieldFlags.TextMultiLine;
			}
		}

		/// <summary>
		/// Gets or sets whether the text box is for password.
		/// </summary>
		public bool IsPassword
		{
			get
			{
				return (_options & FieldFlags.TextPassword) != 0;
			}
			set
			{
				if (value)
					_options |= FieldFlags.TextPassword;
				else
					_options &= ~FieldFlags.TextPassword;
			}
		}

		/// <summary>
		/// Gets or sets whether the text box is for file select.
		/// </summary>
		public bool IsFileSelect
		{
			get
			{
				return (_options & FieldFlags.TextFileSelect) != 0;
			}
			set
			{
				if (value)
					_options |= FieldFlags.TextFileSelect;
				else
					_options &= ~FieldFlags.TextFileSelect;
			}
		}

		/// <summary>
		/// Gets or sets whether the text box allows scrolling.
		/// </summary>
		public bool IsScroll
		{
			get
			{
				// The flag is stored negated, so a text box scrolls unless TextDoNotScroll is set.
				return (_options & FieldFlags.TextDoNotScroll) == 0;
			}
			set
			{
				if (!value)
					_options |= FieldFlags.TextDoNotScroll;
				else
					_options &= ~FieldFlags.TextDoNotScroll;
			}
		}
		
		/// <summary>
		/// Gets or sets the horizontal alignment of the text box.
		/// </summary>
		public StringAlignment Alignment
		{
			get
			{
				return AlignmentValue;
			}
			set
			{
				AlignmentValue = value;
			}
		}
		/// <summary>
		/// Gets or sets the maximum length of the text in the text box.
		/// </summary>
		public int MaxLength
		{
			get
			{
				return _fieldMaxLen;
			}
			set
			{
				_fieldMaxLen = value;
			}
		}

		internal override FieldKind FieldType
		{
			get
			{
				return FieldKind.TextBox;
			}
		}
	}

	/// <summary>
	/// Represent a text box.
	/// </summary>
	public abstract class PdfTextFieldBase : PdfFieldBase
	{
		/// <summary>
		/// Gets whether or not spellcheck should be allowed.
		/// </summary>
		public bool IsSpellCheck
		{
			get
			{
				// The flag is stored negated, so spell check is on unless TextDoNotSpellCheck is
				// set.
				return (_options & FieldFlags.TextDoNotSpellCheck) == 0;
			}
			set
			{
				if (!value)
					_options |= FieldFlags.TextDoNotSpellCheck;
				else
					_options &= ~FieldFlags.TextDoNotSpellCheck;
			}
		}
	}

	/// <summary>
	/// Represent a check box.
	/// </summary>
	public class PdfCheckBox : PdfRadioCheckBase
	{
		/// <summary>
		/// Create and initialize a check box object.
		/// </summary>
		public PdfCheckBox()
		{
		}

		internal override FieldKind FieldType
		{
			get
			{
				return FieldKind.CheckBox;
			}
		}
	}

	/// <summary>
	/// Represent a check box or a radio button.
	/// </summary>
	public abstract class PdfRadioCheckBase : PdfFieldBase
	{
		private CheckmarkType _checkmarkType;
		/// <summary>
		/// Gets or sets the style of the checkmark.
		/// </summary>
		public CheckmarkType CheckmarkType
		{
			get
			{
				// A Default style resolves by the runtime type, so radio buttons show a circle and
				// check boxes a check. Any other subclass keeps Default.
				if (_checkmarkType == CheckmarkType.Default)
				{
					if (this is PdfRadioButton)
						return CheckmarkType.Circle;
					else if (this is PdfCheckBox)
						return CheckmarkType.Check;
				}
				return _checkmarkType;
			}
			set
			{
				_checkmarkType = value;
			}
		}
		/// <summary>
		/// Gets or sets whether the control is checked.
		/// </summary>
		public bool Checked
		{
			get
			{
				// _value can hold a non-bool, and that reads as unchecked rather than throwing.
				return _value is bool && (bool)_value;
			}
			set
			{
				_value = value;
			}
		}
		/// <summary>
		/// Gets or sets the text associated with the check box or radio button.
		/// </summary>
		public override string Text
		{
			get
			{
				if (_value is bool && (bool)_value)
					return "Yes";
				else
					return "Off";
			}
			set
			{
				// The comparison is exact and case-sensitive, so "yes", "true" and null all store
				// false. Text then reads back only "Yes" or "Off".
				_value = value != null && (value.Equals("Yes") || value.Equals("True"));
			}
		}

		/// <summary>
		/// Gets or sets the value added to the form when the form is reset.
		/// If it is default value, either "Yes" or "Off" will be returned.
		/// </summary>
		public override string DefaultText
		{
			get
			{
				if (_default is bool && (bool)_default)
					return "Yes";
				else
					return "Off";
			}
			set
			{
				// This uses the same "Yes"/"True" rule as Text. Any other string, including null,
				// makes the reset value false.
				_default = value != null && (value.Equals("Yes") || value.Equals("True"));
			}
		}
	}

	/// <summary>
	/// Represent a combo box.
	/// </summary>
	public class PdfComboBox : PdfComboListBase
	{
		/// <summary>
		/// Create and initialize a combo box object.
		/// </summary>
		public PdfComboBox()
		{
			// Combo boxes start editable, sorted and without spell check. Each flag can later be
			// cleared through _options.
			_options |= FieldFlags.ComboEdit;
			_options |= FieldFlags.ComboIsSorted;
			_options |= FieldFlags.ComboNoSpellCheck;
		}

		internal override FieldKind FieldType
		{
			get
			{
				return FieldKind.ComboBox;
			}
		}
	}

	/// <summary>
	/// Represent a list box.
	/// </summary>
	public class PdfListBox : PdfComboListBase
	{
		/// <summary>
		/// Create and initialize a list box object.
		/// </summary>
		public PdfListBox()
		{

		}

		/// <summary>
		/// Gets or sets whether the list can accepts multiple inputs.
		/// </summary>
		public bool IsMultiselect
		{
			get
			{
				return (_options & FieldFlags.ListMultiSelect) != 0;
			}
			set
			{
				if (value)
					_options |= FieldFlags.ListMultiSelect;
				else
					_options &= ~FieldFlags.ListMultiSelect;
			}
		}

		internal override FieldKind FieldType
		{
			get
			{
				return FieldKind.ListBox;
			}
		}

		internal int GetItemIndexAt(float y)
		{
			return GetItemIndexAt(y, out _, out _);
		}

		/// <summary>
		/// Walks the items; only the entry whose text equals Text counts as selected, so with an
		/// empty Text or no match the loop never returns and the result is 0. yetPos stays -1
		/// unless a selected item is found.
		/// </summary>
		internal int GetItemIndexAt(float y, out int yetPos, out float itemHeight)
		{
			yetPos = -1;

			// The border width is truncated and raised to at least 1 before halving. For example,
			// a BorderWidth of 3.7 gives Math.Max(1, 3) / 2 = 1.5.
			float borderSpace = Math.Max(1, (int)BorderWidth) / 2f;
			itemHeight = borderSpace + TorveRexDocument.GetLineHeight(Font);
			// The extra point of inset is added after itemHeight is computed, so it shifts y but
			// does not enlarge each row.
			borderSpace += 1;
			// y is made relative to the inner edge by removing the inset on both sides. With a
			// border space of 1.5, the inset is 2.5 and y drops by 5.
			y -= 2 * borderSpace;

			for (int i = 0; i < _items.Count; i++)
			{
				string itemText = _items[i];
				if (itemText == null)
					itemText = string.Empty;
				bool isSelected = false;

				// the edit ctrl shows the value, not the idx
				if (!string.IsNullOrEmpty(Text) && Text.Equals(itemText))
					isSelected = true;

				if (isSelected)
				{
					// This is the bottom edge of row i. With an itemHeight of 12, row 1 ends at
					// 24.
					float nextItemHeight = (i + 1) * itemHeight;
					yetPos = i;
					// For example, with y = 10, a bottom edge of 24 and an itemHeight of 12, the
					// result is Math.Round(14 / 12 + .5) = 2.
					if (y < nextItemHeight)
						return (int)Math.Round((nextItemHeight - y) / itemHeight + .5f);
				}
			}

			return 0;
		}
	}
}
