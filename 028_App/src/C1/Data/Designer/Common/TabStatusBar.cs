using System;
using System.Windows.Forms;

namespace C1.Data.Designer.Common
{
	/// <summary>
	/// Strip of tabs at the bottom of a designer page that switches between its views (design,
	/// preview). Written from its caller SchemaItemDesignerBaseCtrl; no part declares it.
	/// </summary>
	public class TabStatusBar : TabControl
	{
		public event EventHandler TabChanged;

		public TabStatusBar()
		{
			Dock = DockStyle.Bottom;
			Alignment = TabAlignment.Bottom;
			Height = 22;
		}

		public string[] Tabs
		{
			set
			{
				TabPages.Clear();
				foreach (string text in value)
					TabPages.Add(text);
			}
		}

		public int SelectedTabIndex
		{
			get { return SelectedIndex; }
			set { SelectedIndex = value; }
		}

		protected override void OnSelectedIndexChanged(EventArgs e)
		{
			base.OnSelectedIndexChanged(e);
			if (TabChanged != null)
				TabChanged(this, e);
		}
	}
}
