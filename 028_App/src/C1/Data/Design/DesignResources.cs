namespace C1.Data.Design
{
	/// <summary>
	/// Texts of the component designers' verbs. Written from its caller (C1DataComponentDesigner,
	/// whose verb names the product of the component's assembly).
	/// </summary>
	internal static class DesignResources
	{
		internal const string DesignerVerb_AboutWizard = "About {0}";
	}
}
