/*
 * A modal debug window that shows a loaded report's runtime data and its body structure as two
 * trees. ShowReport stores the report, UpdateForm fills the caption and both trees, and then
 * ShowDialog blocks until the window closes. Every tree node and list item keeps the object it
 * stands for in its Tag. Selecting a node in the structure tree refills the list view with that
 * node's report items.
 */
namespace C1.FendaRio.Rdl2008.Debug
{
	using System.Windows.Forms;
	using C1.FendaRio.Rdl2008.Scripting;
	using C1.FendaRio.Rdl2008;
	using System.Text;

	internal partial class ReportStructureForm : Form
	{
		#region Strings

		/// <summary>
		/// FormCaption is a format string; UpdateForm fills {0} with the report's FileName.
		/// </summary>
		public static class Strings
		{
			public static string FormCaption = @"Structure of report - [{0}]";
		}

		#endregion

		/// <summary>
		/// Set by ShowReport before UpdateForm runs; UpdateForm dereferences it with no null check.
		/// </summary>
		private FendaRioReport _report;

		public ReportStructureForm()
		{
			this.InitializeComponent();
		}

		/// <summary>
		/// AddDataNodes and AddDataHolders call each other, because holders contain nodes and nodes
		/// contain holders; the recursion stops at empty collections. Data nodes have no name, so
		/// each is labelled by its index, e.g. the third one becomes "Node2".
		/// </summary>
		private void AddDataNodes(TreeNode parent, DataNodes nodes)
		{
			for (int i = 0; i < nodes.Count; i++)
			{
				TreeNode node = parent.Nodes.Add(string.Format("Node{0}", i));
				node.Tag = nodes[i];
				AddDataHolders(node, nodes[i].Holders);
			}
		}

		private void AddDataHolders(TreeNode parent, DataHolders holders)
		{
			for (int i = 0; i < holders.Count; i++)
			{
				TreeNode node = parent.Nodes.Add(holders[i].ScopeName);
				node.Tag = holders[i];
				AddDataNodes(node, holders[i].Nodes);
			}
		}

		/// <summary>
		/// Builds one root per dataset, labelled with its definition name, and expands only that
		/// first level; BeginUpdate/EndUpdate keep the tree from repainting on every add.
		/// </summary>
		private void UpdateDataRuntime(DataRuntime dr)
		{
			tvDataRuntime.BeginUpdate();
			tvDataRuntime.Nodes.Clear();

			for (int i = 0; i < dr.DataSets.Count; i++)
			{
				DataSetRuntimeBase ds = dr.DataSets[i];
				TreeNode node = tvDataRuntime.Nodes.Add(ds.Def.Name);
				node.Tag = ds;
				AddDataHolders(node, ds.Holders);
				node.Expand();
			}

			tvDataRuntime.EndUpdate();
		}

		/// <summary>
		/// The label depends on the type of LinkedObject, tested in order: a report item shows its
		/// name, and a tablix member whose group is defined shows the group, e.g. "TablixMember: g1
		/// (group)". Any other tablix member shows just "TablixMember". A null object shows "NULL",
		/// and anything else shows its type name.
		/// </summary>
		private string GetStructureNodeText(StructureNode sn)
		{
			ReportItem reportItem = sn.LinkedObject as ReportItem;
			if (reportItem != null)
				return string.Format("ReportItem: {0}", reportItem.Name);

			TablixMember tablixMember = sn.LinkedObject as TablixMember;
			if (tablixMember != null)
			{
				if (tablixMember.Group == null || !tablixMember.Group.Defined)
					return string.Format("TablixMember");
				else
					return string.Format("TablixMember: {0} (group)", tablixMember.Group.Name);
			}

			if (sn.LinkedObject == null)
				return "NULL";
			else
				return sn.LinkedObject.GetType().Name;
		}

		/// <summary>
		/// Adds the node and then its children depth-first, and returns the top node so the caller
		/// can expand it.
		/// </summary>
		private TreeNode AddStructureNode(TreeNodeCollection nodes, StructureNode sn)
		{
			TreeNode node = nodes.Add(this.GetStructureNodeText(sn));
			node.Tag = sn;

			for (int i = 0; i < sn.Children.Count; i++)
				this.AddStructureNode(node.Nodes, sn.Children[i]);

			return node;
		}

		private void UpdateStructure(BodyContext bs)
		{
			tvStructure.BeginUpdate();
			tvStructure.Nodes.Clear();
			AddStructureNode(tvStructure.Nodes, bs.Root).Expand();
			tvStructure.EndUpdate();
		}

		/// <summary>
		/// For a textbox, appends the run values of each paragraph followed by CRLF, so paragraphs
		/// "A" and "B" give "A\r\nB\r\n"; other item types give an empty string.
		/// </summary>
		private string GetReportItemDetails(ReportItemLinkBase ril)
		{
			Textbox tb = ril.Item as Textbox;
			if (tb != null)
			{
				StringBuilder sb = new StringBuilder();
				foreach (Paragraph p in tb.Paragraphs)
				{
					foreach (TextRun tr in p.TextRuns)
					{
						sb.Append(tr.Value.ToString());
					}
					sb.Append("\r\n");
				}
				return sb.ToString();
			}

			return string.Empty;
		}

		/// <summary>
		/// A null node just leaves the list empty. Each row holds the name, "Yes"/"No" for
		/// Crosstab, and the textbox details.
		/// </summary>
		private void UpdateReportItems(StructureNode sn)
		{
			lvReportItems.BeginUpdate();
			lvReportItems.Items.Clear();
			if (sn != null)
			{
				for (int i = 0; i < sn.Items.Count; i++)
				{
					ListViewItem item = new ListViewItem();
					item.Text = sn.Items[i].Name;
					item.SubItems.Add(sn.Items[i].Crosstab ? "Yes" : "No");
					item.SubItems.Add(GetReportItemDetails(sn.Items[i]));
					item.Tag = sn.Items[i];
					lvReportItems.Items.Add(item);
				}
			}
			lvReportItems.EndUpdate();
		}

		private void UpdateForm()
		{
			this.Text = string.Format(Strings.FormCaption, _report.FileName);
			UpdateDataRuntime(_report.DataRuntime);
			UpdateStructure(_report.BodyContext);
		}

		public void ShowReport(FendaRioReport report)
		{
			_report = report;
			UpdateForm();
			ShowDialog();
		}

		/// <summary>
		/// The using block disposes the form once the modal dialog inside ShowReport returns.
		/// </summary>
		public static void DoShowReport(FendaRioReport report)
		{
			using (ReportStructureForm form = new ReportStructureForm())
			{
				form.ShowReport(report);
			}
		}

		/// <summary>
		/// A node whose Tag is not a StructureNode yields null, which clears the item list.
		/// </summary>
		private void tvStructure_AfterSelect(object sender, TreeViewEventArgs e)
		{
			StructureNode sn = e.Node == null ? null : e.Node.Tag as StructureNode;
			UpdateReportItems(sn);
		}
	}
}
