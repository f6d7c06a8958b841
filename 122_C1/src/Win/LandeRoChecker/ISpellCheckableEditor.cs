using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.LandeRoChecker
{
	delegate void ErrorMouseDownEventHandler(object sender, ErrorContextMenuArgs e);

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
