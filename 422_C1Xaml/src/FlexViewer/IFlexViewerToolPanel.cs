namespace C1.Xaml.FlexViewer
{
	/// <summary>
	/// Declares an interface for services that provide interacting with <see cref="C1FlexViewer" /> control 
	/// and add a panel above the viewer with its own corresponding header.
	/// </summary>
	public interface IFlexViewerToolPanel
    {
		/// <summary>
		/// Initializes service features prior to its display.
		/// </summary>
		/// <param name="fv">The target <see cref="C1FlexViewer"/>.</param>
		void SetViewer(C1FlexViewer fv);

		/// <summary>
		/// Returns a <see cref="ViewHeader" /> to host it in viewer's view header or null if the service doesn't
		/// provide own <see cref="ViewHeader" />.
		/// </summary>
		ViewHeader GetViewHeader();

		/// <summary>
		/// Notifies that some operation require finalization of a panel state. For example, invokes before 
		/// viewer generates a report.
		/// </summary>
		void OnHiding();
    }
}
