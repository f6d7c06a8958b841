using System.Windows.Forms;

namespace C1.Win.C1List
{
	/// <summary>
	/// Text box used as the editor area of the C1Combo.
	/// </summary>
	internal class EditorCtrl : TextBox
	{
		protected override bool IsInputKey(Keys keyData) 
		{
			// Escape and Return count as input keys only for a SimpleCombo or while the list is
			// dropped, so the editor keeps them instead of the form's accept or cancel buttons;
			// other keys follow TextBox rules. Parent is assumed to be a C1Combo.
			C1Combo parent = this.Parent as C1Combo;
			bool inputKey = parent.ComboStyle == ComboStyleEnum.SimpleCombo || parent.DroppedDown;
			if ((keyData & Keys.Escape) != Keys.Escape && (keyData & Keys.Return) != Keys.Return) 
			{
				inputKey = base.IsInputKey(keyData);
			}
			
			return inputKey;
		}
	}
}
