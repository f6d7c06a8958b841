/*
 * Declares handler signatures for events that carry word or word-location arguments.
 */
namespace C1.Xaml.ExpressionEditor
{
	#region Events

	public delegate void WordEventHandler(object sender, WordEventArgs e);
	public delegate void WordLocationEventHandler(object sender, WordLocationEventArgs e);
	#endregion
}
