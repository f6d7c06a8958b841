/*
 * Declares the contracts the grid relies on for column filters, editors hosted inside cells, and
 * dictionaries that map stored keys to display text.
 */
using System.Collections;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;

namespace C1.Win.RenvaLin.Grid
{
	internal interface IC1ColumnFilter
	{
		bool IsActive { get; }
		void Reset();
		bool Apply(object value);
		ColumnFilterEditor GetEditor();
	}

	internal interface IC1EmbeddedEditor
	{
		void NormeRelInitialize(object value, IDictionary editorAttributes);
		object NormeRelGetValue();
		bool NormeRelValueIsValid();
		void NormeRelUpdateBounds(Rectangle rc);
		bool NormeRelKeyDownFinishEdit(KeyEventArgs e);
		string NormeRelFormat(object value, string mask);
		UITypeEditorEditStyle NormeRelGetStyle();
	}

	/// <summary>
	/// As an IDictionary it keeps lookup by key, and GetDisplayValue adds the text shown for a key.
	/// </summary>
	internal interface IC1MultiColumnDictionary : IDictionary
	{
		string GetDisplayValue(object key);
	}
}
