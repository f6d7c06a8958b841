using C1.Xaml.RichTextBox.Documents;
using Windows.UI.Xaml;

namespace C1.Xaml.RichTextBox
{
	/// <summary>
	/// A toolbar tool that lets the user to Redo changes in the C1RichTextBox.
	/// </summary>
	public class C1RedoMenuTool : C1MenuTool, IUpdateableTool
	{
		C1RedoAction _redoAction;

		/// <summary>
		/// Creates a new instance of C1RedoMenuTool.
		/// </summary>
		public C1RedoMenuTool()
		{
			this.DefaultStyleKey = typeof(C1RedoMenuTool);
			this.TrimRuns = false;
			_redoAction = new C1RedoAction { Changed = enabled => IsEnabled = enabled };
		}
		/// <summary>
		/// Update the control status.
		/// </summary>
		public void Update()
		{
			if (_redoAction._rtb == null)
			{
				_redoAction._rtb = RichTextBox;
			}
			IsEnabled = _redoAction.Update();
		}
		/// <summary>
		/// Perform the tool's action on the given range.
		/// </summary>
		/// <param name="range">Text range.</param>
		protected override void Do(C1TextRange range)
		{
			if (_redoAction._rtb == null)
			{
				_redoAction._rtb = RichTextBox;
			}
			_redoAction.Do();
		}
	}
}
