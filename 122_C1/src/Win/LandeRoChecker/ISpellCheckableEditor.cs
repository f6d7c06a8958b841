using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.LandeRoChecker
{
	delegate void ErrorMouseDownEventHandler(object sender, ErrorContextMenuArgs e);

	/// <summary>
	/// A text that can be spell-checked: its control, text and selection, and a spelling session
	/// (written for 122_C1 from its implementers and callers).
	/// </summary>
	public interface ISpellCheckableEditor
	{
		Control Control { get; }
		bool HideSelection { get; set; }
		string SelectedText { get; set; }
		int SelectionLength { get; set; }
		int SelectionStart { get; set; }
		string Text { get; set; }
		/// <summary>Moves to the next part of the text, if the editor holds more than one; false when there is none.</summary>
		bool HasMoreText();
		void Select(int start, int length);
		void BeginSpell();
		void EndSpell();
	}

	/// <summary>
	/// Provides methods and properties for text fields that support spell checking.
	/// Controls that implement this interface can be used as editors when spell checking.
	/// </summary>
	public interface ISpellCheckableRichEditor : ISpellCheckableEditor
	{
		int GetCharIndexFromPosition(Point pt);
		Point GetPositionFromCharIndex(int index);
		int GetBaselineOffset(CharRange range);
	}

    /// <summary>
    /// With no access modifier this interface is internal, so only editors in this assembly can
    /// offer ignoring the current error.
    /// </summary>
    interface ISpellCheckableEditorEx : ISpellCheckableEditor
    {
        void IgnoreCurrentError();
        bool IsCurrentErrorIgnored();
    }

}
