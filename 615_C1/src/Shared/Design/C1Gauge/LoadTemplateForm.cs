/*
 * Shows a modal dialog for picking a gauge template XML, either from templates embedded in the
 * assembly or from a folder on disk, previews the choice in a hosted C1Gauge, and returns the
 * loaded XmlDocument. The constructor scans the embedded resources once and sorts them by root
 * element into container, radial and linear item and group lists. The Shown handler reads a saved
 * folder from the current user's registry, rebuilds the group combo box and item list, and
 * reselects the last confirmed choice. Picking a group fills the list, and picking an item loads
 * it into the preview and keeps it in _document until OK. The _frozen and _postponeSelection flags
 * stop the selection handlers from cascading while the lists are rebuilt in code.
 */
namespace C1.Shared.Design.C1Gauge
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Drawing;
	using System.Text;
	using System.IO;
	using System.Reflection;
	using System.Xml;
	using System.Windows.Forms;
	using System.Security;

	internal class LoadTemplateForm : Form
	{
		#region Constants

		#region Resources
		/// <summary>
		/// Prefix of manifest resource names for built-in templates; what follows it, minus a
		/// four-character extension, is read as "group.name" or just "name".
		/// </summary>
		const string C_DefaultGalleryPath = "C1.Web.UI.Design.C1Gauge.Shared.Gauge.Net.Gauges.";
		#endregion

		#region Registry
		const string C_RegistryPath = "Software\\VelteNor\\C1Gauge";
		const string C_TemplatesPathKey = "TemplatesPath";
		#endregion

		#endregion

		#region Static

		/// <summary>
		/// One instance is reused by every Show call, so the remembered last group and name fields
		/// last from one dialog to the next.
		/// </summary>
		static LoadTemplateForm _form;

		/// <summary>
		/// Shows the Load Template form modally and returns the loaded document or null.
		/// </summary>
		public static XmlDocument Show(GaugeTemplateType templateType, string gaugeName)
		{
			XmlDocument document = null;
			if (_form == null)
				_form = new LoadTemplateForm();
			_form.Text = string.Format(DesignConst.LoadTemplateCaption, gaugeName);
			// Must be set before ShowDialog, because the Shown handler decides the preview host
			// and item lists from it.
			_form._templateType = templateType;
			// The result is OK only when okButton_Click sets DialogResult, which it does only once
			// a template has loaded.
			if (_form.ShowDialog() == DialogResult.OK)
				document = _form._document;
			// Cleared so the reused form does not keep the last returned document.
			_form._document = null;
			return document;
		}

		#endregion

		#region Fields

		GaugeTemplateType _templateType;
		XmlDocument _document;
		object _container;
		/// <summary>
		/// Radial and linear preview hosts are created in the Shown handler and dropped again in
		/// FormClosed.
		/// </summary>
		object _radialGauge;
		object _linearGauge;
		Assembly _asm;
		string _folder;
		/// <summary>
		/// Last confirmed group and name per template type, written by okButton_Click and used by
		/// the Shown handler to reselect.
		/// </summary>
		string _lastContainerGroup;
		string _lastRadialGroup;
		string _lastLinearGroup;
		string _lastContainerName;
		string _lastRadialName;
		string _lastLinearName;

		List<GaugeItem> _items = new List<GaugeItem>();
		List<string> _groups = new List<string>();
		/// <summary>
		/// When true, GaugeItem.Path holds a manifest resource name; when false, it holds a file
		/// path.
		/// </summary>
		bool _defaultGallery;

		/// <summary>
		/// Built-in lists, filled once by the constructor; UpdateGroups copies the set matching
		/// _templateType into _items and _groups.
		/// </summary>
		List<GaugeItem> _defaultContainerItems = new List<GaugeItem>();
		List<string> _defaultContainerGroups = new List<string>();
		List<GaugeItem> _defaultRadialItems = new List<GaugeItem>();
		List<string> _defaultRadialGroups = new List<string>();
		List<GaugeItem> _defaultLinearItems = new List<GaugeItem>();
		List<string> _defaultLinearGroups = new List<string>();

		/// <summary>
		/// _postponeSelection stops UpdateGroups and the group handler from calling the next
		/// handler; _frozen makes both selection handlers ignore index changes made in code.
		/// </summary>
		bool _postponeSelection;
		bool _frozen;
		#endregion

		#region .ctor

		public LoadTemplateForm()
		{
			InitializeComponent();

			// add host control
			C1Gauge gauge = new C1Gauge();
			gauge.CacheBackground = false;
			gauge.CacheForeground = false;
			gauge.Dock = DockStyle.Fill;
			// Double-clicking the preview acts like pressing OK.
			gauge.DoubleClick += new EventHandler(okButton_Click);
			gaugePanel1.Controls.Add(gauge);
			_container = gauge;

			// analyze default gauge palettes
			_asm = Assembly.GetExecutingAssembly();
			_folder = Path.GetDirectoryName(_asm.Location);
			string[] names = _asm.GetManifestResourceNames();
			int len = C_DefaultGalleryPath.Length;
			for (int i = 0; i < names.Length; i++)
			{
				string name = names[i];
				if (name.StartsWith(C_DefaultGalleryPath))
				{
					try
					{
						Stream stream = _asm.GetManifestResourceStream(name);
						// GetTemplateType closes the stream; resources with an unknown root
						// element are skipped, and any exception skips the resource silently.
						GaugeTemplateType type = GetTemplateType(stream);
						if (type != GaugeTemplateType.Undefined)
						{
							// Example: after the prefix, "Dark_Blue.Round.xml" becomes
							// "Dark_Blue.Round", giving group "Dark Blue" and name "Round"; a name
							// with no dot goes to the default group, and only the first dot
							// splits.
							name = name.Substring(len, name.Length - len - 4);
							int n = name.IndexOf('.');
							string group;
							if (n < 0)
								group = DesignConst.DefaultGroupName;
							else
							{
								group = name.Substring(0, n).Replace('_', ' ');
								name = name.Substring(n + 1);
							}
							switch (type)
							{
								case GaugeTemplateType.Container:
									// The full resource name is kept as the path so
									// listBox1_SelectedIndexChanged can open the resource again.
									_defaultContainerItems.Add(new GaugeItem(names[i], name, group));
									CheckGroup(group, _defaultContainerGroups);
									break;
								case GaugeTemplateType.RadialGauge:
									_defaultRadialItems.Add(new GaugeItem(names[i], name, group));
									CheckGroup(group, _defaultRadialGroups);
									break;
								case GaugeTemplateType.LinearGauge:
									_defaultLinearItems.Add(new GaugeItem(names[i], name, group));
									CheckGroup(group, _defaultLinearGroups);
									break;
							}
						}
					}
					catch
					{
					}
				}
			}
			// Only the groups are sorted; listBox1 has Sorted set, so it orders items by their
			// ToString name.
			_defaultContainerGroups.Sort();
			_defaultRadialGroups.Sort();
			_defaultLinearGroups.Sort();
		}

		#endregion

		#region Event handlers

		private void LoadTemplateForm_Shown(object sender, EventArgs e)
		{
			// look for saved path of the custom gallery
			string galleryPath = null;
			Microsoft.Win32.RegistryKey key = null;
			// Registry errors are ignored, which leaves galleryPath null and falls back to the
			// built-in gallery.
			try
			{
				key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(C_RegistryPath, false);
				if (key != null)
					galleryPath = key.GetValue(C_TemplatesPathKey) as string;
			}
			catch
			{
			}
			if (key != null)
				key.Close();
			if (String.IsNullOrEmpty(galleryPath))
				_defaultGallery = true;
			else
			{
				_defaultGallery = false;
				// A saved folder replaces the assembly directory set in the constructor.
				_folder = galleryPath;
			}

			string group = null, name = null;
			switch (_templateType)
			{
				case GaugeTemplateType.Container:
					group = _lastContainerGroup;
					name = _lastContainerName;
					break;
				case GaugeTemplateType.RadialGauge:
					group = _lastRadialGroup;
					name = _lastRadialName;

					// create temporary host control
					C1RadialGauge radialGauge = new C1RadialGauge();
					((C1Gauge)_container).Gauges.Add(radialGauge);
					_radialGauge = radialGauge;
					break;
				case GaugeTemplateType.LinearGauge:
					group = _lastLinearGroup;
					name = _lastLinearName;
					C1LinearGauge linearGauge = new C1LinearGauge();
					((C1Gauge)_container).Gauges.Add(linearGauge);
					_linearGauge = linearGauge;
					break;
			}
			if (group == null)
				UpdateGroups();
			else
			{
				// Rebuilds the lists without loading the first group's first item, because the
				// remembered one is selected next.
				_postponeSelection = true;
				UpdateGroups();
				_postponeSelection = false;

				// select last group and gauge
				for (int g = 0; g < _groups.Count; g++)
					if (_groups[g] == group)
					{
						// Sets the index with handlers muted, then calls the group handler
						// directly so it fills the list but does not load item 0.
						_frozen = true;
						groupComboBox.SelectedIndex = g;
						_frozen = false;
						_postponeSelection = true;
						groupComboBox_SelectedIndexChanged(null, EventArgs.Empty);
						_postponeSelection = false;
						for (int i = 0; i < listBox1.Items.Count; i++)
							if (((GaugeItem)listBox1.Items[i]).Name == name)
							{
								_frozen = true;
								listBox1.SelectedIndex = i;
								_frozen = false;
								break;
							}
						// Loads the remembered item if its name was found, otherwise item 0, which
						// the group handler selected.
						listBox1_SelectedIndexChanged(null, EventArgs.Empty);
						listBox1.Focus();
						return;
					}
				// The remembered group is no longer present, so the first group is loaded instead.
				ForceGroupIndexChanged();
			}
		}

		private void LoadTemplateForm_FormClosed(object sender, FormClosedEventArgs e)
		{
			C1Gauge container = (C1Gauge)_container;
			// Clears the preview so the next Show starts empty.
			container.Reset();
			container.CacheBackground = false;
			container.CacheForeground = false;
			_radialGauge = null;
			_linearGauge = null;

			// Save user settings
            Microsoft.Win32.RegistryKey key = null;
            try
            {
                // A custom folder is saved; choosing the built-in gallery deletes the value so the
                // next Shown falls back to it.
                if (!_defaultGallery)
                {
                    key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(C_RegistryPath);
                    if (key != null)
                        key.SetValue(C_TemplatesPathKey, _folder);
                }
                else
                {
                    key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(C_RegistryPath, true);
                    if (key != null)
                        key.DeleteValue(C_TemplatesPathKey, false);
                }
            }
            catch
            {
            }
            if (key != null)
                key.Close();
		}

		private void pathButton_Click(object sender, EventArgs e)
		{
			using (FolderBrowserDialog d = new FolderBrowserDialog())
			{
				d.RootFolder = Environment.SpecialFolder.MyComputer;
				d.SelectedPath = _folder;
				d.ShowNewFolderButton = false;
				d.Description = Web.UI.Design.Localization.C1Localizer.GetString("Select a Folder with Gauge Templates");
				if (d.ShowDialog() == DialogResult.OK)
				{
					_defaultGallery = false;
					_folder = d.SelectedPath;
					// Remembered groups belonged to the previous gallery, so they are dropped;
					// names are only used together with a group.
					_lastContainerGroup = _lastRadialGroup = _lastLinearGroup = null;
					UpdateGroups();
				}
			}
		}

		private void resetButton_Click(object sender, EventArgs e)
		{
			_defaultGallery = true;
			_lastContainerGroup = _lastRadialGroup = _lastLinearGroup = null;
			UpdateGroups();
		}

		private void UpdateGroups()
		{
			// Build _items and _groups collections depending on current gallery path
			_items.Clear();
			_groups.Clear();
			// Returning to the built-in gallery is only offered while a custom folder is in use.
			resetButton.Enabled = !_defaultGallery;
			if (_defaultGallery)
			{
				pathLabel.Text = DesignConst.DefaultGalleryCaption;
				switch (_templateType)
				{
					case GaugeTemplateType.Container:
						_items.AddRange(_defaultContainerItems);
						_groups.AddRange(_defaultContainerGroups);
						break;
					case GaugeTemplateType.RadialGauge:
						_items.AddRange(_defaultRadialItems);
						_groups.AddRange(_defaultRadialGroups);
						break;
					case GaugeTemplateType.LinearGauge:
						_items.AddRange(_defaultLinearItems);
						_groups.AddRange(_defaultLinearGroups);
						break;
				}
			}
			else
			{
				pathLabel.Text = _folder;
				// Investigate Folder
				if (Directory.Exists(_folder))
				{
					// XML files directly in the folder go to the default group, and each immediate
					// subfolder becomes a group named after it; deeper folders are not searched.
					AddFolder(_folder, DesignConst.DefaultGroupName);
					string[] folders = null;
					try
					{
						folders = Directory.GetDirectories(_folder, "*", SearchOption.TopDirectoryOnly);
					}
					catch
					{
					}
					if (folders != null)
						for (int i = 0; i < folders.Length; i++)
						{
							string name = folders[i];
							// The group name is the text after the last backslash, and a backslash
							// at position 0 is not accepted.
							int n = name.LastIndexOf('\\');
							if (n > 0)
								AddFolder(name, name.Substring(n + 1));
						}
					// A group enters _groups only once a matching file is added under it, so empty
					// subfolders never appear.
					_groups.Sort();
				}
			}

			// Update group combo box
			_frozen = true;
			// Frozen so clearing and setting the combo index does not fill the list;
			// ForceGroupIndexChanged fills it once afterwards.
			groupComboBox.Items.Clear();
			if (_groups.Count == 0)
				groupComboBox.SelectedIndex = -1;
			else
			{
				for (int i = 0; i < _groups.Count; i++)
					groupComboBox.Items.Add(_groups[i]);
				groupComboBox.SelectedIndex = 0;
			}
			_frozen = false;
			if (!_postponeSelection)
				ForceGroupIndexChanged();
		}

		/// <summary>
		/// Fills the list for the selected group and loads its first item; with no templates, focus
		/// goes to the path button so another folder can be chosen.
		/// </summary>
		private void ForceGroupIndexChanged()
		{
			groupComboBox_SelectedIndexChanged(null, EventArgs.Empty);
			if (_items.Count == 0)
				pathButton.Focus();
			else
				listBox1.Focus();
		}

		private void AddFolder(string path, string group)
		{
			// Look for files inside the folder
			string[] files = null;
			try
			{
				// A folder that cannot be listed adds nothing.
				files = Directory.GetFiles(path, "*.xml", SearchOption.TopDirectoryOnly);
			}
			catch
			{
				return;
			}

			// Add every file having appropriate type
			for (int i = 0; i < files.Length; i++)
			{
				string file = files[i];
				try
				{
					// Files of another type or that fail to read are skipped; GetTemplateType
					// closes the stream.
					FileStream stream = new FileStream(file, FileMode.Open, FileAccess.Read);
					if (GetTemplateType(stream) == _templateType)
					{
						string name = Path.GetFileNameWithoutExtension(file);
						_items.Add(new GaugeItem(file, name, group));
						CheckGroup(group, _groups);
					}
				}
				catch
				{
				}
			}
		}

		// Check file is a template of appropriate type
		private GaugeTemplateType GetTemplateType(Stream stream)
		{
			// Only the root element name is read; any other root gives Undefined, the stream is
			// closed even on failure, and read exceptions reach the caller.
			GaugeTemplateType type = GaugeTemplateType.Undefined;
			XmlReader reader = null;
			try
			{
				reader = XmlReader.Create(stream);
				reader.MoveToContent();
				switch (reader.Name)
				{
                    case "gaugeContainer":
						type = GaugeTemplateType.Container;
						break;
					case "radialGauge":
						type = GaugeTemplateType.RadialGauge;
						break;
					case "linearGauge":
						type = GaugeTemplateType.LinearGauge;
						break;
				}
			}
			finally
			{
				if (reader != null)
					reader.Close();
				stream.Close();
			}
			return type;
		}

		// Check that group does not exist already
		private void CheckGroup(string group, List<string> groups)
		{
			// Linear duplicate check that keeps the first-seen order of groups.
			for (int i = groups.Count - 1; i >= 0; i--)
				if (groups[i] == group)
					return;
			groups.Add(group);
		}

		private void groupComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (!_frozen)
			{
				// Frozen so the Clear and SelectedIndex = 0 below do not trigger
				// listBox1_SelectedIndexChanged before the list is complete.
				_frozen = true;
				listBox1.BeginUpdate();
				listBox1.Items.Clear();
				int g = groupComboBox.SelectedIndex;
				if (g >= 0)
				{
					string group = _groups[g];
					for (int i = 0; i < _items.Count; i++)
					{
						GaugeItem item = _items[i];
						if (item.Group == group)
							listBox1.Items.Add(item);
					}
					// Groups are only added along with an item, so every group fills at least one
					// entry and index 0 is valid.
					listBox1.SelectedIndex = 0;
				}
				listBox1.EndUpdate();
				_frozen = false;
				if (!_postponeSelection)
					listBox1_SelectedIndexChanged(null, EventArgs.Empty);
			}
		}

		private void groupComboBox_SelectionChangeCommitted(object sender, EventArgs e)
		{
			if (_items.Count > 0)
				listBox1.Focus();
		}

		private void listBox1_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (!_frozen)
			{
				int n = listBox1.SelectedIndex;
				// Reset first so a failed load leaves it null, which keeps OK from closing the
				// dialog.
				_document = null;
				switch (_templateType)
				{
					case GaugeTemplateType.Container:
						C1Gauge gauge = (C1Gauge)_container;
						if (n >= 0)
						{
							try
							{
								string path = ((GaugeItem)listBox1.Items[n]).Path;
								XmlDocument document = new XmlDocument();
								// A null resolver keeps external DTDs and entities in the template
								// from being fetched.
								document.XmlResolver = null;
								// The path is a resource name for the built-in gallery and a file
								// path otherwise.
								if (_defaultGallery)
									document.Load(_asm.GetManifestResourceStream(path));
								else
									document.Load(path);
								gauge.Load(document);
								_document = document;
							}
							catch
							{
							}
						}
						if (_document == null)
							gauge.Reset();
						gauge.CacheBackground = false;
						gauge.CacheForeground = false;
						break;
					case GaugeTemplateType.RadialGauge:
						C1RadialGauge radialGauge = (C1RadialGauge)_radialGauge;
						if (n >= 0)
						{
							try
							{
								string path = ((GaugeItem)listBox1.Items[n]).Path;
								XmlDocument document = new XmlDocument();
								document.XmlResolver = null;
								if (_defaultGallery)
									document.Load(_asm.GetManifestResourceStream(path));
								else
									document.Load(path);
								radialGauge.Load(document);
								_document = document;
							}
							catch
							{
							}
						}
						if (_document == null)
						{
							radialGauge.Reset();
							// When nothing loaded, the preview gauge is reset and hidden.
							radialGauge.Visible = false;
						}
						break;
					case GaugeTemplateType.LinearGauge:
						C1LinearGauge linearGauge = (C1LinearGauge)_linearGauge;
						if (n >= 0)
						{
							try
							{
								string path = ((GaugeItem)listBox1.Items[n]).Path;
								XmlDocument document = new XmlDocument();
								document.XmlResolver = null;
								if (_defaultGallery)
									document.Load(_asm.GetManifestResourceStream(path));
								else
									document.Load(path);
								linearGauge.Load(document);
								_document = document;
							}
							catch
							{
							}
						}
						if (_document == null)
						{
							linearGauge.Reset();
							linearGauge.Visible = false;
						}
						break;
				}
			}
		}

		private void listBox_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			// Only a double-click on an actual item confirms; empty list space is ignored.
			if (((ListBox)sender).IndexFromPoint(e.X, e.Y) != -1)
				okButton_Click(sender, EventArgs.Empty);
		}

		private void okButton_Click(object sender, EventArgs e)
		{
			// Records the chosen group and name for the current template type so the next Show can
			// reselect them.
			if (listBox1.SelectedIndex >= 0 && _document != null)
			{
				string group = _groups[groupComboBox.SelectedIndex];
				string name = ((GaugeItem)listBox1.Items[listBox1.SelectedIndex]).Name;
				switch (_templateType)
				{
					case GaugeTemplateType.Container:
						_lastContainerGroup = group;
						_lastContainerName = name;
						break;
					case GaugeTemplateType.RadialGauge:
						_lastRadialGroup = group;
						_lastRadialName = name;
						break;
					case GaugeTemplateType.LinearGauge:
						_lastLinearGroup = group;
						_lastLinearName = name;
						break;
				}
				DialogResult = DialogResult.OK;
			}
		}

		#endregion

		#region Data

		/// <summary>
		/// One template entry; ToString supplies the list box text and sort key, and the hash code
		/// follows Name.
		/// </summary>
		internal class GaugeItem
		{
			internal string Path;
			internal string Name;
			internal string Group;

			internal GaugeItem(string path, string name, string group)
			{
				Path = path;
				Name = name;
				Group = group;
			}

			public override string ToString()
			{
				return Name;
			}

			public override int GetHashCode()
			{
				return Name.GetHashCode();
			}
		}

		#endregion

		#region Windows Form Designer generated code

		private IContainer components = null;
		private Button okButton;
		private Button cancelButton;
		private Label captionLabel;
		private Button resetButton;
		private Button pathButton;
		private Panel gaugePanel1;
		private ListBox listBox1;
		private Label label2;
		private Label pathLabel;
		private ComboBox groupComboBox;
		private Panel panel1;
		private Label hintLabel;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
				components.Dispose();
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the layout; cancelButton returns Cancel, and the form's AcceptButton and
		/// CancelButton map Enter and Escape to OK and Cancel.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(LoadTemplateForm));
			this.okButton = new Button();
			this.cancelButton = new Button();
			this.pathLabel = new Label();
			this.resetButton = new Button();
			this.pathButton = new Button();
			this.gaugePanel1 = new Panel();
			this.listBox1 = new ListBox();
			this.label2 = new Label();
			this.groupComboBox = new ComboBox();
			this.captionLabel = new Label();
			this.panel1 = new Panel();
			this.hintLabel = new Label();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// okButton
			// 
			this.okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.okButton.Location = new Point(352, 295);
			this.okButton.Name = "okButton";
			this.okButton.Size = new Size(80, 25);
			this.okButton.TabIndex = 7;
			this.okButton.Text = "OK";
			this.okButton.UseVisualStyleBackColor = true;
			this.okButton.Click += new EventHandler(this.okButton_Click);
			// 
			// cancelButton
			// 
			this.cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.cancelButton.DialogResult = DialogResult.Cancel;
			this.cancelButton.Location = new Point(438, 295);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new Size(78, 25);
			this.cancelButton.TabIndex = 8;
			this.cancelButton.Text = "Cancel";
			this.cancelButton.UseVisualStyleBackColor = true;
			// 
			// pathLabel
			// 
			this.pathLabel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.pathLabel.AutoEllipsis = true;
			this.pathLabel.ForeColor = SystemColors.Window;
			this.pathLabel.Location = new Point(8, 278);
			this.pathLabel.Name = "pathLabel";
			this.pathLabel.Size = new Size(376, 15);
			this.pathLabel.TabIndex = 4;
			this.pathLabel.Text = "The Built-in Gallery";
			// 
			// resetButton
			// 
			this.resetButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.resetButton.Location = new Point(232, 295);
			this.resetButton.Name = "resetButton";
			this.resetButton.Size = new Size(100, 25);
			this.resetButton.TabIndex = 6;
			this.resetButton.Text = "Built-in Gallery";
			this.resetButton.UseVisualStyleBackColor = true;
			this.resetButton.Click += new EventHandler(this.resetButton_Click);
			// 
			// pathButton
			// 
			this.pathButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.pathButton.Location = new Point(8, 295);
			this.pathButton.Name = "pathButton";
			this.pathButton.Size = new Size(218, 25);
			this.pathButton.TabIndex = 5;
			this.pathButton.Text = "Change path to the templates folder...";
			this.pathButton.UseVisualStyleBackColor = true;
			this.pathButton.Click += new EventHandler(this.pathButton_Click);
			// 
			// gaugePanel1
			// 
			this.gaugePanel1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.gaugePanel1.BackColor = SystemColors.Window;
			this.gaugePanel1.BorderStyle = BorderStyle.FixedSingle;
			this.gaugePanel1.Location = new Point(266, 37);
			this.gaugePanel1.MinimumSize = new Size(160, 2);
			this.gaugePanel1.Name = "gaugePanel1";
			this.gaugePanel1.Size = new Size(250, 234);
			this.gaugePanel1.TabIndex = 3;
			// 
			// listBox1
			// 
			this.listBox1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
			this.listBox1.Font = new Font("Tahoma", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.listBox1.FormattingEnabled = true;
			this.listBox1.IntegralHeight = false;
			this.listBox1.ItemHeight = 16;
			this.listBox1.Location = new Point(5, 25);
			this.listBox1.Name = "listBox1";
			this.listBox1.ScrollAlwaysVisible = true;
			this.listBox1.Size = new Size(238, 228);
			this.listBox1.Sorted = true;
			this.listBox1.TabIndex = 1;
			this.listBox1.MouseDoubleClick += new MouseEventHandler(this.listBox_MouseDoubleClick);
			this.listBox1.SelectedIndexChanged += new EventHandler(this.listBox1_SelectedIndexChanged);
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.ForeColor = SystemColors.ControlText;
			this.label2.Location = new Point(5, 6);
			this.label2.Name = "label2";
			this.label2.Size = new Size(138, 13);
			this.label2.TabIndex = 0;
			this.label2.Text = "Select an item from the list:";
			// 
			// groupComboBox
			// 
			this.groupComboBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.groupComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			this.groupComboBox.FormattingEnabled = true;
			this.groupComboBox.Location = new Point(326, 8);
			this.groupComboBox.MaxDropDownItems = 12;
			this.groupComboBox.Name = "groupComboBox";
			this.groupComboBox.Size = new Size(190, 21);
			this.groupComboBox.TabIndex = 1;
			this.groupComboBox.SelectionChangeCommitted += new EventHandler(this.groupComboBox_SelectionChangeCommitted);
			this.groupComboBox.SelectedIndexChanged += new EventHandler(this.groupComboBox_SelectedIndexChanged);
			// 
			// captionLabel
			// 
			this.captionLabel.ForeColor = SystemColors.Window;
			this.captionLabel.Location = new Point(272, 12);
			this.captionLabel.Name = "captionLabel";
			this.captionLabel.Size = new Size(52, 15);
			this.captionLabel.TabIndex = 0;
			this.captionLabel.Text = "Theme*";
			this.captionLabel.TextAlign = ContentAlignment.TopCenter;
			// 
			// panel1
			// 
			this.panel1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
			this.panel1.BackColor = Color.FromArgb(188, 199, 216);
			this.panel1.BorderStyle = BorderStyle.FixedSingle;
			this.panel1.Controls.Add(this.listBox1);
			this.panel1.Controls.Add(this.label2);
			this.panel1.Location = new Point(8, 11);
			this.panel1.Name = "panel1";
			this.panel1.Size = new Size(250, 260);
			this.panel1.TabIndex = 2;
			// 
			// hintLabel
			// 
			this.hintLabel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.hintLabel.ForeColor = SystemColors.Window;
			this.hintLabel.Location = new Point(382, 278);
			this.hintLabel.Name = "hintLabel";
			this.hintLabel.Size = new Size(130, 15);
			this.hintLabel.TabIndex = 9;
			this.hintLabel.Text = "*themes are subfolders";
			this.hintLabel.TextAlign = ContentAlignment.TopCenter;
			// 
			// LoadTemplateForm
			// 
			this.AcceptButton = this.okButton;
			this.AutoScaleDimensions = new SizeF(96F, 96F);
			this.AutoScaleMode = AutoScaleMode.Dpi;
			this.BackColor = Color.FromArgb(53, 72, 105);
			this.CancelButton = this.cancelButton;
			this.ClientSize = new Size(524, 329);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.pathLabel);
			this.Controls.Add(this.groupComboBox);
			this.Controls.Add(this.captionLabel);
			this.Controls.Add(this.resetButton);
			this.Controls.Add(this.gaugePanel1);
			this.Controls.Add(this.pathButton);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.hintLabel);
			this.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
			this.MinimizeBox = false;
			this.MinimumSize = new Size(540, 367);
			this.Name = "LoadTemplateForm";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = SizeGripStyle.Show;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Load Template";
			this.Shown += new EventHandler(this.LoadTemplateForm_Shown);
			this.FormClosed += new FormClosedEventHandler(this.LoadTemplateForm_FormClosed);
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.ResumeLayout(false);
		}

		#endregion
	}
}
