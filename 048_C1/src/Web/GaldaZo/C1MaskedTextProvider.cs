/*
 * Wraps a Windows Forms MaskedTextProvider so a mask may hold enumeration parts, written as
 * "<<a|b|c>>" for a list of values or "<<low...high>>" for a numeric range. The constructor first
 * rewrites the mask, replacing each such part with a run of '&' or '#' as wide as its longest
 * value, and sets HaveEnumParts when it rewrites one. It then builds the inner provider from the
 * rewritten mask. Every property and method afterwards forwards to that provider, so Mask reports
 * the rewritten mask, not the one passed in.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Globalization;

namespace C1.Web.GaldaZo
{
	/// <summary>
	/// A masked text provider wrapper that supports enumeration parts in the mask
	/// </summary>
	internal class C1MaskedTextProvider
	{
		private MaskedTextProvider	MaskedTextProvider_;	

		internal bool HaveEnumParts = false;

		#region Contructors

		/// <summary>
		/// If rewriting throws, the exception is shown in a message box and the mask is used as
		/// given, because the assignment never happens. With a culture, the provider accepts the
		/// prompt as input, uses '_' as prompt, has no password character and allows non-ASCII
		/// input; without one it uses the library defaults.
		/// </summary>
		public C1MaskedTextProvider(string mask, CultureInfo aCultureInfo)
		{
			try
			{
				mask = ParseEnumerationParts(mask);
			}
			catch( Exception ex )
			{
				MessageBox.Show(ex.ToString());
			}
			if (aCultureInfo != null)
			{	MaskedTextProvider_ = new MaskedTextProvider(mask, aCultureInfo, true, '_', '\0', false);
			}
			else
			{   MaskedTextProvider_ = new MaskedTextProvider(mask);
			}
		}
		#endregion

		/// <summary>
		/// Returns the mask after enumeration parts are rewritten. If building the provider throws,
		/// for example on a mask the library rejects, the input mask comes back unchanged.
		/// </summary>
		static internal string GetResultingMaskForStandardMaskedTextBox(string aMask, CultureInfo aCultureInfo)
		{
			try
			{
				aMask = new C1MaskedTextProvider(aMask, aCultureInfo).Mask;
			}
			catch(Exception)
			{}
			return aMask;
		}

		/// <summary>
		/// Both branches of the inner test append the same character, so the result depends only on
		/// aMaxLen and the part type: 3 with Degit gives "###", and 3 with Symbol gives
		/// "&amp;&amp;&amp;".
		/// </summary>
		private string ApplyFormatToEnumValue(string sEnumValue, int aMaxLen, EnumPartType aEnumType)
		{
			string res = "";

			for (int i = 0; i < aMaxLen; i++)
			{
				if (aMaxLen > sEnumValue.Length + i)
				{	if (aEnumType.Equals(EnumPartType.Degit))
					{	res += "#";
					}
					else
					{	res += "&";
					}
				}
				else
				{	if (aEnumType.Equals(EnumPartType.Degit))
					{	res += "#";
					}
					else
					{	res += "&";
					}	

				}
			}
			return res;
		}

		/// <summary>
		/// Width comes from the longest entry, measured before any '*' is stripped, so
		/// {"Mon","*Tues"} gives width 5. The default is the first entry unless some entry starts
		/// with '*'; then the last such entry wins, and its star is removed from the array in
		/// place. A null or empty array gives an empty string.
		/// </summary>
		private string GetDefaultValueForEnumArray(string[] arr, EnumPartType aEnumType)
		{
			if (arr == null || arr.Length <= 0)
				return "";

			int nMaxLen = 0; int nLen;
			for (int i = 0; i < arr.Length; i++)
			{				
				nLen = arr[i].Length;
				nMaxLen = (nLen > nMaxLen) ? nLen : nMaxLen;
			}


			string sDefVal = arr[0];
			for (int i = 0; i < arr.Length; i++)
			{
				if (arr[i].Length > 0 && arr[i][0] == '*')
				{
					sDefVal = arr[i].Substring(1);
					arr[i] = sDefVal;
				}
			}

			return ApplyFormatToEnumValue(sDefVal, nMaxLen, aEnumType);
		}

		/// <summary>
		/// Copies the text before each "&lt;&lt;", then rewrites the text up to the next
		/// "&gt;&gt;": as a list if it holds '|', as a range if it holds "...", and otherwise as
		/// "&lt;part&gt;". Tracing "(&lt;&lt;1...12&gt;&gt;) L": "(" is copied, "1...12" splits
		/// into {"1","12"}, width 2 gives "##", and the tail gives "(##) L".
		/// </summary>
		private string ParseEnumerationParts(string mask)
		{
			string parsedMask = "";

			int nEndEnum = 0;

			int indx1 = mask.IndexOf("<<", 0);
			while (indx1 != -1)
			{
				parsedMask += mask.Substring(0, indx1);
				mask = mask.Substring(indx1);
				indx1 = 0;
				nEndEnum = mask.IndexOf(">>", 0);
				if (nEndEnum != -1)
				{					
					string enumPart = mask.Substring(2, nEndEnum-2);
					if (enumPart.IndexOf('|') != -1)
					{
						string[] arr = enumPart.Split('|');
						{
							parsedMask += GetDefaultValueForEnumArray(arr, EnumPartType.Symbol);
							HaveEnumParts = true;
						}

					}
					else if (enumPart.IndexOf("...") != -1)
					{
						// Empty pieces are dropped here but not in the list case, so "1......5"
						// yields {"1","5"}.
						string[] arr = enumPart.Split(new string[] {"..."}, StringSplitOptions.RemoveEmptyEntries);
						{
							parsedMask += GetDefaultValueForEnumArray(arr, EnumPartType.Degit);
							HaveEnumParts = true;
						}							
					}
					else
					{
						parsedMask += "<" + enumPart + ">";
					}					
					
					mask = mask.Substring(nEndEnum + 2);
				}
				else
				{
					// With no closing ">>", indx1 is 0 here, so the whole rest, including the
					// "<<", is copied as is and the loop ends.
					parsedMask += mask.Substring(indx1);
					mask = "";
				}
				indx1 = mask.IndexOf("<<", 0);
			}
			parsedMask += mask;
			
			return parsedMask;
		}

		#region Properties

		public bool IncludeLiterals
		{
			get
			{
				return MaskedTextProvider_.IncludeLiterals;
			}

			set
			{
				MaskedTextProvider_.IncludeLiterals = value;
			}
		}

		public bool IncludePrompt
		{
			get
			{
				return MaskedTextProvider_.IncludePrompt;
			}

			set
			{
				MaskedTextProvider_.IncludePrompt = value;
			}
		}

		public char PromptChar
		{
			get
			{
				return MaskedTextProvider_.PromptChar;
			}

			set
			{
				MaskedTextProvider_.PromptChar = value;
			}
		}		

		public char PasswordChar
		{
			get
			{
				return MaskedTextProvider_.PasswordChar;
			}
			set
			{
				MaskedTextProvider_.PasswordChar = value;
			}
		}

		public string Mask
		{
			get
			{
				return MaskedTextProvider_.Mask;
			}
		}
		#endregion
		
		#region Methods		
		
		public bool Set(string value)
		{
			if (value == null)
				value = string.Empty;
			return MaskedTextProvider_.Set(value);
		}

		public string ToString(bool ignorePasswordChar)
		{
			// Retrieves the entire formatted string that includes only those literals and
			// prompt characters that apply to the input mask.
			return MaskedTextProvider_.ToString(ignorePasswordChar);					
		}

		public string ToString(bool includePrompt, bool includeLiterals)
		{
			return MaskedTextProvider_.ToString(includePrompt, includeLiterals);					
		}

		public string ToString(bool ignorePassword, bool includePrompt, bool includeLiterals, int startPos, int len)
		{
		    // Retrieves a substring extracted from the formatted string that includes only those literals 
			// and prompt characters that apply to the input mask.
			return MaskedTextProvider_.ToString(ignorePassword, includePrompt, includeLiterals, startPos, len);			
		}
		#endregion
	}
}
