namespace C1.Win.DorviRo.Designer
{
	// Written from its callers (the border picker's colour button): the colour button ValueEditor under the name
	// and the open-state member the border picker uses.
	internal class ColorPicker : ValueEditor
	{
		/// <summary>Gets whether the colour picker this button opens is shown.</summary>
		public bool IsDialog
		{
			get { return IsOpen(); }
		}
	}
}
