// The regular-expression edit mask of MaskInfo: this version of the class has the positional masks only, while
// C1TextBox (383_C1WinGaldaZo) also validates against a RegexpEditMask. The members it calls are joined here
// from 245_C1's copy of MaskInfo (RegexpEditMask, the compiled pattern, the free-format entry it forces), in
// their plain form: the mask is a .NET regular expression that the whole text must match. Setting it sets the
// regexpMaskMode that the positional code already reads (RegexpMaskMode, IsMaskedMode).
using System;
using System.ComponentModel;
using System.Text.RegularExpressions;
using C1.Win.GaldaZo.Localization;

namespace C1.Win.GaldaZo
{
	public partial class MaskInfo
	{
		private string _regexpEditMask = "";
		internal Regex _msRegexMask;

		/// <summary>
		/// Gets or sets the edit mask as a regular expression the whole text must match; it takes the place of
		/// EditMask while it is set.
		/// </summary>
		[C1Description("MaskInfo.RegexpEditMask", "The edit mask in regexp style.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DefaultValue("")]
		public string RegexpEditMask
		{
			get { return _regexpEditMask; }
			set
			{
				value = value ?? "";
				// an invalid pattern throws here (ArgumentException), not while the text is validated
				_msRegexMask = value.Length == 0 ? null : new Regex(value);
				_regexpEditMask = value;
				regexpMaskMode = _msRegexMask != null;
			}
		}

		/// <summary>Whether input is checked against the RegexpEditMask.</summary>
		internal bool IsRegexInputMode
		{
			get { return RegexpMaskMode; }
		}

		/// <summary>Whether input is edited in the positions of the EditMask (set, whether or not it is suppressed now:
		/// the text box un-suppresses the mask when this says one is set).</summary>
		internal bool IsAnyInputMaskedMode
		{
			get { return !RegexpMaskMode && AnyMaskedMode; }
		}

		/// <summary>Whether either mask is in use.</summary>
		internal bool IsAnyMaskedMode
		{
			get { return IsAnyInputMaskedMode || IsRegexInputMode; }
		}

		/// <summary>The literals setting in effect: a regular-expression mask allows free-format entry only.</summary>
		internal ShowLiteralsEnum GetShowLiterals()
		{
			return RegexpMaskMode ? ShowLiteralsEnum.FreeFormatEntry : ShowLiterals;
		}
	}
}
