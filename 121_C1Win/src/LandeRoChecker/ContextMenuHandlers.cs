// Written for 121_C1Win from its callers (HtmlSpellEditor, EditorSpellMonitor): the handler an HTML
// editor calls back to have a word checked, and the handler of its context menu requests.
namespace C1.Win.LandeRoChecker
{
	internal delegate void ContextMenuHandler(object sender, WordCheckEventArgs e);

	internal delegate void ContextMenuHandler2(object sender, ContextMenuRequestEventArgs e);
}
