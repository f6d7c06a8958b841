using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

namespace C1.Win.Localization.Design
{
	/// <summary>
	/// Written from its caller (LocalizeActionList): the translation editor. It finds, through Visual Studio's
	/// automation object, the project that references the component's assembly, loads that assembly's strings type,
	/// its localizable forms and the project's translations (C1LocalizedResources\*.resx) into a ResourceRoot, lets
	/// the user add or remove cultures and type the texts, and saves them back as the project's .resx files.
	/// </summary>
	internal class StringsDesigner : Form
	{
		private ResourceRoot _root = new ResourceRoot();
		private AssemblyResources _resources;
		private ProjectEntry _project;
		private TreeView _tree = new TreeView();
		private DataGridView _grid = new DataGridView();
		private ComboBox _cultures = new ComboBox();
		private List<StringResourceNode> _shown = new List<StringResourceNode>();

		public StringsDesigner(AssemblyResources resources, ProjectEntry project)
		{
			_resources = resources;
			_project = project;
			Text = DesignLocalizationStrings.Localizer.DesignActionCaption.TrimEnd('.') + " " + resources;
			Size = new System.Drawing.Size(800, 500);

			ToolStrip tools = new ToolStrip();
			_cultures.DropDownStyle = ComboBoxStyle.DropDownList;
			foreach (CultureInfo ci in CultureInfo.GetCultures(CultureTypes.AllCultures))
				if (!string.IsNullOrEmpty(ci.Name))
					_cultures.Items.Add(ci.Name);
			tools.Items.Add(new ToolStripControlHost(_cultures));
			tools.Items.Add("+", null, delegate { if (_cultures.SelectedItem != null) AddCulture(CultureInfo.GetCultureInfo((string)_cultures.SelectedItem)); });
			// a button (Items.Add("-", ...) makes a separator)
			tools.Items.Add(new ToolStripButton("-", null, delegate { RemoveCulture(); }));
			tools.Items.Add("Save", null, delegate { Save(); });

			SplitContainer split = new SplitContainer();
			split.Dock = DockStyle.Fill;
			_tree.Dock = DockStyle.Fill;
			_tree.HideSelection = false;
			_tree.AfterSelect += delegate { ShowNode(_tree.SelectedNode == null ? null : (ResourceNode)_tree.SelectedNode.Tag); };
			_grid.Dock = DockStyle.Fill;
			_grid.AllowUserToAddRows = false;
			_grid.AllowUserToDeleteRows = false;
			_grid.CellValueChanged += OnCellValueChanged;
			split.Panel1.Controls.Add(_tree);
			split.Panel2.Controls.Add(_grid);
			Controls.Add(split);
			Controls.Add(tools);

			_root.LoadFromProject(resources, project);
			FillTree();
		}

		/// <summary>Opens the editor for the component of a designer; the editor works in Visual Studio only.</summary>
		public static void DoOpenDesigner(ComponentDesigner designer)
		{
			DTE dte = new DTE();
			if (!DTE.Initialize(designer, ref dte))
			{
				MessageBox.Show(DesignLocalizationStrings.StringsDesigner.Errors.CantInitializeDte, DesignLocalizationStrings.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			System.Reflection.Assembly assembly = designer.Component.GetType().Assembly;
			Type strings = FindStringsType(assembly, designer.Component.GetType().Namespace);
			Projects projects = dte.Solution.Projects;
			for (int i = 1; i <= projects.Count; i++)
			{
				Project project = projects[i];
				if (!project.IsValid || !project.IsLangProject)
					continue;
				References references = project.References;
				for (int j = 1; j <= references.Count; j++)
				{
					Reference reference = references[j];
					if (string.Equals(Path.GetFileName(reference.Path), Path.GetFileName(assembly.Location), StringComparison.OrdinalIgnoreCase))
					{
						ProjectEntry entry = new ProjectEntry(project, true);
						AssemblyResources resources = new AssemblyResources(reference, assembly, strings);
						entry.Assemblies.Add(resources);
						resources.Resources.Add(entry);
						using (StringsDesigner form = new StringsDesigner(resources, entry))
							form.ShowDialog();
						resources.Dispose();
						entry.Release();
						return;
					}
				}
			}
			MessageBox.Show(DesignLocalizationStrings.Localizer.SaveAsDialogCaption, DesignLocalizationStrings.Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
		}

		/// <summary>The assembly's strings class (StringsManager's "Strings"): the one in the component's namespace first.</summary>
		internal static Type FindStringsType(System.Reflection.Assembly assembly, string ns)
		{
			Type found = assembly.GetType(ns + "." + StringsManager.c_StringsClassName, false);
			if (found != null)
				return found;
			foreach (Type type in assembly.GetTypes())
				if (type.Name == StringsManager.c_StringsClassName && !type.IsNested)
					return type;
			return null;
		}

		private void FillTree()
		{
			_tree.Nodes.Clear();
			TreeNode top = _tree.Nodes.Add(_root.Key);
			top.Tag = _root;
			AddChildren(top, ((ContainerNode)_root).FullPath);
			top.Expand();
			_tree.SelectedNode = top;
			ShowNode(_root);
		}

		private static void AddChildren(TreeNode parent, NodeList nodes)
		{
			foreach (ResourceNode node in nodes)
			{
				ContainerNode container = node as ContainerNode;
				if (container == null)
					continue;
				TreeNode child = parent.Nodes.Add(node.Key);
				child.Tag = node;
				AddChildren(child, container.FullPath);
			}
		}

		/// <summary>Lists the strings under a node: key, default text and one column a culture.</summary>
		private void ShowNode(ResourceNode node)
		{
			_grid.CellValueChanged -= OnCellValueChanged;
			_grid.Rows.Clear();
			_grid.Columns.Clear();
			_shown.Clear();
			if (node != null)
				node.CollectLeaves(_shown);
			_grid.Columns.Add("Key", "Key");
			_grid.Columns.Add("Default", CultureInfo.InvariantCulture.DisplayName);
			_grid.Columns[0].ReadOnly = _grid.Columns[1].ReadOnly = true;
			foreach (CultureEntry entry in _root.FullPath)
				_grid.Columns.Add(entry.Culture.Name, entry.ToString());
			foreach (StringResourceNode item in _shown)
			{
				object[] cells = new object[2 + _root.FullPath.Count];
				cells[0] = ((ResourceNode)item).FullPath;
				cells[1] = item.Text;
				for (int i = 0; i < _root.FullPath.Count; i++)
				{
					StringValue sv = item.FullPath.FindCulture(_root.FullPath[i].Culture);
					cells[2 + i] = sv == null ? string.Empty : sv.Text;
				}
				_grid.Rows.Add(cells);
			}
			_grid.CellValueChanged += OnCellValueChanged;
		}

		private void OnCellValueChanged(object sender, DataGridViewCellEventArgs e)
		{
			if (e.RowIndex < 0 || e.ColumnIndex < 2)
				return;
			CultureEntry entry = _root.FullPath[e.ColumnIndex - 2];
			StringResourceNode item = _shown[e.RowIndex];
			StringValue sv = item.FullPath.FindCulture(entry.Culture);
			if (sv == null)
			{
				sv = new StringValue(entry);
				item.FullPath.AddValue(sv);
			}
			sv.Text = _grid.Rows[e.RowIndex].Cells[e.ColumnIndex].Value as string;
		}

		private void AddCulture(CultureInfo culture)
		{
			foreach (CultureEntry entry in _root.FullPath)
				if (entry.Culture.Name == culture.Name)
				{
					MessageBox.Show(string.Format(DesignLocalizationStrings.Localizer.CultureAlreadyExists, culture.DisplayName), DesignLocalizationStrings.Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return;
				}
			_root.AddCulture(culture);
			ShowNode(_tree.SelectedNode == null ? _root : (ResourceNode)_tree.SelectedNode.Tag);
		}

		/// <summary>Removes the culture of the current column, once the user agrees to lose its strings.</summary>
		private void RemoveCulture()
		{
			int column = _grid.CurrentCell == null ? -1 : _grid.CurrentCell.ColumnIndex - 2;
			if (column < 0)
				return;
			CultureEntry entry = _root.FullPath[column];
			if (MessageBox.Show(string.Format(DesignLocalizationStrings.Localizer.DeleteCultureWarning, entry, entry.Rank), DesignLocalizationStrings.Question, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
				return;
			_root.RemoveCultureNodes(entry.Culture);
			ShowNode(_tree.SelectedNode == null ? _root : (ResourceNode)_tree.SelectedNode.Tag);
		}

		private bool Save()
		{
			_grid.EndEdit();
			return _project == null || _root.SaveFiles(_resources, _project);
		}

		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			base.OnFormClosing(e);
			if (e.Cancel || !_root.IsDirty)
				return;
			DialogResult answer = MessageBox.Show(DesignLocalizationStrings.Localizer.SaveQuestion, DesignLocalizationStrings.Question, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
			if (answer == DialogResult.Cancel || (answer == DialogResult.Yes && !Save()))
				e.Cancel = true;
		}
	}
}
