using System;
using System.Windows.Forms;

namespace C1.Data.Designer.Gui
{
	/// <summary>
	/// Contents of the verification tool window: two pages, the output of a schema comparison with
	/// the database and the messages of the schema verification, each a tree. Written from its
	/// callers VerificationCtrl and MainForm; no part declares it.
	/// </summary>
	public class OutputCtrl : TabControl
	{
		internal TreeView _outputView = new TreeView();
		internal TreeView _verifyView = new TreeView();
		private TabPage outputPage = new TabPage("Output");
		private TabPage verifyPage = new TabPage("Verification");

		public OutputCtrl()
		{
			_outputView.Dock = DockStyle.Fill;
			_verifyView.Dock = DockStyle.Fill;
			outputPage.Controls.Add(_outputView);
			verifyPage.Controls.Add(_verifyView);
			TabPages.Add(verifyPage);
			TabPages.Add(outputPage);
			Alignment = TabAlignment.Bottom;
		}

		/// <summary>
		/// Empties the verification messages and shows their page.
		/// </summary>
		internal void ClearVerification()
		{
			_verifyView.Nodes.Clear();
			SelectedTab = verifyPage;
		}

		/// <summary>
		/// Empties the comparison output and shows its page.
		/// </summary>
		internal void ClearOutput()
		{
			_outputView.Nodes.Clear();
			SelectedTab = outputPage;
		}
	}
}
