/*
 * Holds a number split into integer, decimal and exponent digit strings, with sign, exponent-sign,
 * hex and scale-shift state, all exposed through plain settable properties. Clear resets this
 * state and reloads scale shift and hex mode from a NumericFormatField.
 */
#region Using directives


#endregion

namespace C1.Win.GaldaZoPanel
{
	internal class FormattedNumber
	{
		#region ** fields

		/// <summary>
		/// The digit strings start empty, not null, so they can be read before anything is
		/// assigned.
		/// </summary>
		string _intDigits = string.Empty;
		string _decDigits = string.Empty;
		string _expDigits = string.Empty;
		int _scaleShift;
		bool _isNegative;
		bool _isExpNegative;
		bool _isHex;

		#endregion

		#region ** ctor
		internal FormattedNumber()
		{
		}
		#endregion

		#region ** properties
		internal string IntDigits
		{
			get
			{
				return _intDigits;
			}
			set
			{
				_intDigits = value;
			}
		}
		internal string DecDigits
		{
			get
			{
				return _decDigits;
			}
			set
			{
				_decDigits = value;
			}
		}
		internal string ExpDigits
		{
			get
			{
				return _expDigits;
			}
			set
			{
				_expDigits = value;
			}
		}
		internal int ScaleShift
		{
			get
			{
				return _scaleShift;
			}
			set
			{
				_scaleShift = value;
			}
		}
		internal bool IsNegative
		{
			get
			{
				return _isNegative;
			}
			set
			{
				_isNegative = value;
			}
		}
		internal bool IsExpNegative
		{
			get
			{
				return _isExpNegative;
			}
			set
			{
				_isExpNegative = value;
			}
		}
		internal bool IsHex
		{
			get
			{
				return _isHex;
			}
			set
			{
				_isHex = value;
			}
		}
		#endregion

		#region ** methods
		/// <summary>
		/// ff must not be null, since it is dereferenced. With keepNegative true, the sign survives
		/// the reset while every digit is cleared.
		/// </summary>
		internal void Clear(NumericFormatField ff, bool keepNegative)
		{
			_intDigits = string.Empty;
			_decDigits = string.Empty;
			_expDigits = string.Empty;
			if (!keepNegative)
			{
				_isNegative = false;
			}
			// The exponent sign is always reset, because the exponent digits it belongs to were
			// just emptied.
			_isExpNegative = false;
			_scaleShift = ff.ScaleShift;
			_isHex = ff.IsHex;
		}
		#endregion
	}
}
