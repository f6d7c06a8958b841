/*
 * Declares enums for file-open outcomes, suggestion methods and value kinds, plus the handler
 * signature used with LoadSuggestionsEventArgs.
 */
using System;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

using System.Resources;


// localization
using C1.Util.Localization;

namespace C1.Win.LandeRo
{
	/// <summary>
	/// Summary description for LoadSuggestion.
	/// </summary>
	internal enum FileOpenResult
	{
		/// <summary>
		/// As the first member, Success has the value 0, so it is also the enum's default value.
		/// </summary>
		Success,
		CanNotFindFile,
		CanNotOpenFile
	};

	internal enum SuggestionsMethodEnum
	{
		/// <summary>
		/// Numbering starts at 1, so the default value 0 matches no named method.
		/// </summary>
		Swap = 1,
		Drop,
		Dupe,
		Add
	};

	internal enum ValueType
	{
		vShort,
		vInt,
		vLong,
		vBool,
		vSingle,
		vDouble,
		vByte,
		vChar,
		vBytes,
		vChars
	};

	internal delegate void LoadSuggestionsEventHandler(object sender, LoadSuggestionsEventArgs e);
}
