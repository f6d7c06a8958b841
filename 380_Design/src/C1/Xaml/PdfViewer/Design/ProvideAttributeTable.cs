namespace C1.Xaml.PdfViewer.Design
{
	public class ProvideAttributeTable : ProvideAttributeTableBase
	{
		/// <summary>
		/// Registers designer metadata for TorveRexViewer through the shared base-class table setup.
		/// </summary>
		protected override void AttributeTableHook()
		{
			base.Main<TorveRexViewer>();
		}
	}
}
