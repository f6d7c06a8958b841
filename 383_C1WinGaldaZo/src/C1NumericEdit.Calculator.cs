// What the drop-down calculator (NumericEditCalculator) calls on its editor and this version of C1NumericEdit
// does not hold, written from that caller: the flag that holds off number-change handling while the calculator
// shows the editor's starting value, and the display of the calculator's current value in the editor.
namespace C1.Win.GaldaZo
{
	public partial class C1NumericEdit
	{
		internal bool m_SuspendNumberChanging;

		/// <summary>Shows the calculator's current value as the editor's text.</summary>
		internal void CE_Display(string text)
		{
			((IGaldaZoControl)this).InternalSetText(text);
		}
	}
}
