/*
 * A modal dialog that lets the user pick a gauge template XML, either from templates embedded in
 * the assembly or from a folder on disk, and returns the chosen document. The constructor
 * catalogues the embedded templates once, sorting them by template type and group. Each time the
 * dialog is shown, it reads the saved folder from the registry and rebuilds the group combo box
 * and the item list. Picking an item loads it into a preview gauge. The loaded document is what
 * Show returns on OK. On close, the dialog writes the folder choice back to the registry.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Xml;
using System.IO;
using System.Reflection;
using System.ComponentModel;
using C1.Win.C1Gauge;
using C1.Win.C1Gauge.Localization;
using System.Collections.Generic;
using System.Windows.Forms.VisualStyles;

namespace C1.Shared.Design.C1Gauge
{
	internal class LoadTemplateForm : Form
	{
		/// <summary>
		/// Single reused instance, so the remembered last group and name per template type survive
		/// between Show calls within the process.
		/// </summary>
		private static LoadTemplateForm _form;
		private GaugeTemplateType _templateType;
		private XmlDocument _document;
		/// <summary>
		/// _container is the preview gauge control; _radialGauge or _linearGauge is set only while
		/// a radial or linear template is being chosen, and is cleared on close.
		/// </summary>
		private object _container, _radialGauge, _linearGauge;

		private Assembly _asm;
		private string _folder;
		/// <summary>
		/// Group and item name last confirmed with OK, one pair per template type, used to restore
		/// the selection on the next Show.
		/// </summary>
		private string _lastContainerGroup, _lastRadialGroup, _lastLinearGroup;
		private string _lastContainerName, _lastRadialName, _lastLinearName;
		/// <summary>
		/// _defaultGallery picks embedded resources over _folder. _postponeSelection stops group
		/// changes from loading a preview. _frozen makes both selection handlers ignore
		/// programmatic index changes.
		/// </summary>
		private bool _defaultGallery, _postponeSelection, _frozen;
		private List<GaugeItem> _items = new List<GaugeItem>();
		private List<string> _groups = new List<string>();
		/// <summary>
		/// Built-in catalogues, filled once in the constructor; UpdateGroups copies the pair
		/// matching _templateType into _items and _groups.
		/// </summary>
		private List<GaugeItem> _defaultContainerItems = new List<GaugeItem>();
		private List<string> _defaultContainerGroups = new List<string>();
		private List<GaugeItem> _defaultRadialItems = new List<GaugeItem>();
		private List<string> _defaultRadialGroups = new List<string>();
		private List<GaugeItem> _defaultLinearItems = new List<GaugeItem>();
		private List<string> _defaultLinearGroups = new List<string>();

		private IContainer components;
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

		/// <summary>
		/// Returns null when the dialog is cancelled or no template loaded. _document is cleared
		/// afterwards so the reused form does not keep the last document.
		/// </summary>
		public static XmlDocument Show(GaugeTemplateType templateType, string gaugeName)
		{
			XmlDocument doc = null;
			if (_form == null)
				_form = new LoadTemplateForm();
			_form.Text = string.Format(DesignConst.LoadTemplateCaption, gaugeName);
			_form._templateType = templateType;
			if (_form.ShowDialog() == DialogResult.OK)
				doc = _form._document;
			_form._document = null;
			return doc;
		}
		public LoadTemplateForm()
		{
			this.InitializeComponent();
			okButton.Text = DesignStrings.Form.OK;
			cancelButton.Text = DesignStrings.Form.Cancel;
			pathLabel.Text = DesignStrings.Form.TheBuiltInGallery;
			resetButton.Text = DesignStrings.Form.BuiltInGallery;
			pathButton.Text = DesignStrings.Form.ChangePath;
			label2.Text = DesignStrings.Form.SelectItem;
			captionLabel.Text = DesignStrings.Form.ItemGroup;
			hintLabel.Text = DesignStrings.Form.GroupsAreSubfolders;
			this.Text = DesignStrings.Form.LoadTemplate;
			// With visual styles off, the buttons get the system control color explicitly instead
			// of taking the form's dark background.
			if (!VisualStyleInformation.IsEnabledByUser)
			{
				Color bg = Color.FromKnownColor(KnownColor.Control);
				okButton.BackColor = bg;
				cancelButton.BackColor = bg;
				resetButton.BackColor = bg;
				pathButton.BackColor = bg;
			}

			// The preview gauge has caching turned off, and double-clicking it acts like pressing
			// OK.
			global::C1.Win.C1Gauge.C1Gauge gauge = new global::C1.Win.C1Gauge.C1Gauge();
			gauge.CacheBackground = false;
			gauge.CacheForeground = false;
			gauge.Dock = DockStyle.Fill;
			gauge.DoubleClick += okButton_Click;
			gaugePanel1.Controls.Add(gauge);
			_container = gauge;
			_asm = Assembly.GetExecutingAssembly();
			// Starting folder is the assembly's directory; LoadTemplateForm_Shown replaces it with
			// the stored path if one exists.
			_folder = Path.GetDirectoryName(_asm.Location);
			string[] names = _asm.GetManifestResourceNames();
			// Length of the resource prefix, used to strip it from each resource name.
			int len = "C1.Win.C1Gauge.Design.Gauges.".Length;
			for (int i = 0; i < names.Length; i++)
			{
				var name = names[i];
				if (name.StartsWith(@"C1.Win.C1Gauge.Design.Gauges."))
				{
					try
					{
						var stream = _asm.GetManifestResourceStream(name);
						// The root element decides the type; resources with an unrecognised root
						// are skipped, and any read error is swallowed by the empty catch.
						var type = GetTemplateType(stream);
						if (type == GaugeTemplateType.Undefined)
							continue;
						// For example, a resource named with the prefix followed by
						// "Dark_Blue.Round.xml" becomes "Dark_Blue.Round" here.
						name = name.Substring(len, name.Length - len - 4); // remove .xml extension
						int pos = name.IndexOf('.');
						string group;
						if (pos < 0)
							group = DesignConst.DefaultGroupName;
						else
						{
							// Text before the first dot becomes the group, with underscores turned
							// into spaces, so the example gives group "Dark Blue" and name
							// "Round"; names with no dot go to the default group.
							group = name.Substring(0, pos).Replace('_', ' ');
							name = name.Substring(pos + 1);
						}
						switch (type)
						{
							case GaugeTemplateType.Container:
								// The item keeps the full resource name (names[i]) as its Path,
								// because listBox1_SelectedIndexChanged loads it with
								// GetManifestResourceStream.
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
					catch
					{
					}
				}
			}
			_defaultContainerGroups.Sort();
			_defaultRadialGroups.Sort();
			_defaultLinearGroups.Sort();
		}
		/// <summary>
		/// Runs on every Show: restores the gallery source from the registry, adds a radial or
		/// linear gauge to the preview when needed, then reselects the remembered group and item if
		/// they still exist.
		/// </summary>
		private void LoadTemplateForm_Shown(object sender, EventArgs e)
		{
			string path = null;
			Microsoft.Win32.RegistryKey key = null;
			try
			{
				key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\VelteNor\C1Gauge", false);
				if(key != null)
					path = key.GetValue("TemplatesPath") as string;
			}
			catch
			{
			}
			if(key!=null)
				key.Close();
			// A missing or empty stored path means the built-in gallery.
			if (string.IsNullOrEmpty(path))
				_defaultGallery = true;
			else
			{
				_defaultGallery = false;
				_folder = path;
			}
			string selectedGroup = null;
			string selectedItem = null;
			switch (_templateType)
			{
				case GaugeTemplateType.Container:
					selectedGroup = _lastContainerGroup;
					selectedItem = _lastContainerName;
					break;
				case GaugeTemplateType.RadialGauge:
					selectedGroup = _lastRadialGroup;
					selectedItem = _lastRadialName;
					var radialGauge = new C1RadialGauge();
					((global::C1.Win.C1Gauge.C1Gauge)_container).Gauges.Add(radialGauge);
					_radialGauge = radialGauge;
					break;
				case GaugeTemplateType.LinearGauge:
					selectedGroup = _lastLinearGroup;
					selectedItem = _lastLinearName;
					var linearGauge = new C1LinearGauge();
					((global::C1.Win.C1Gauge.C1Gauge)_container).Gauges.Add(linearGauge);
					_linearGauge = linearGauge;
					break;
			}
			// Nothing remembered for this type, so UpdateGroups selects the first group and
			// previews its first item.
			if (selectedGroup == null)
			{
				UpdateGroups();
				return;
			}
			// Fill groups without previewing yet, because the remembered item is selected below
			// and previewed once.
			_postponeSelection = true;
			UpdateGroups();
			_postponeSelection = false;
			for (int i = 0; i < _groups.Count; i++)
			{
				if (_groups[i] == selectedGroup)
				{
					// The index is set while frozen, so the handler does not fire. It is then
					// called directly with _postponeSelection set, which fills the list without
					// loading a preview.
					_frozen = true;
					groupComboBox.SelectedIndex = i;
					_frozen = false;
					_postponeSelection = true;
					groupComboBox_SelectedIndexChanged(null, EventArgs.Empty);
					_postponeSelection = false;
					for (int j = 0; j < listBox1.Items.Count; j++)
					{
						if (((GaugeItem)listBox1.Items[j]).Name == selectedItem)
						{
							_frozen = true;
							listBox1.SelectedIndex = j;
							_frozen = false;
							break;
						}
					}
					// Loads the preview for the found item, or for whatever the list has selected
					// if the name is no longer present.
					listBox1_SelectedIndexChanged(null, EventArgs.Empty);
					listBox1.Focus();
					return;
				}
			}
			// The remembered group no longer exists, so fall back to the first group chosen by
			// UpdateGroups.
			ForceGroupIndexChanged();
		}
		/// <summary>
		/// Empties the preview container for the next Show. Saves the custom folder to the
		/// registry, or deletes the stored value when the built-in gallery is in use.
		/// </summary>
		private void LoadTemplateForm_FormClosed(object sender, FormClosedEventArgs e)
		{
			var container = (global::C1.Win.C1Gauge.C1Gauge)_container;
			container.Reset();
			container.CacheBackground = false;
			container.CacheForeground = false;
			_radialGauge = null;
			_linearGauge = null;
			Microsoft.Win32.RegistryKey key = null;
			try
			{
				if (!_defaultGallery)
				{
					key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"Software\VelteNor\C1Gauge");
					if(key!=null)
						key.SetValue("TemplatesPath", _folder);
				}
				else
				{
					key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\VelteNor\C1Gauge", true);
					if (key != null)
						key.DeleteValue("TemplatesPath", false);
				}
			}
			catch
			{
			}
			if(key!=null)
				key.Close();
		}
		private void pathButton_Click(object sender, EventArgs e)
		{
			using (var dlg = new FolderBrowserDialog())
			{
				dlg.RootFolder = Environment.SpecialFolder.MyComputer;
				dlg.SelectedPath = _folder;
				dlg.ShowNewFolderButton = false;
				dlg.Description = DesignStrings.Misc.SelectTemplatesFolder;
				if (dlg.ShowDialog() == DialogResult.OK)
				{
					_defaultGallery = false;
					_folder = dlg.SelectedPath;
					// The remembered groups belong to the previous source, so they are dropped and
					// the first group of the new folder is selected.
					_lastContainerGroup = null;
					_lastRadialGroup = null;
					_lastLinearGroup = null;
					UpdateGroups();
				}
			}
		}
		private void resetButton_Click(object sender, EventArgs e)
		{
			_defaultGallery = true;
			_lastContainerGroup = null;
			_lastRadialGroup = null;
			_lastLinearGroup = null;
			UpdateGroups();
		}
		/// <summary>
		/// Rebuilds _items and _groups from the current source, fills the combo box while frozen,
		/// and unless postponed selects the first group and previews it.
		/// </summary>
		private void UpdateGroups()
		{
			_items.Clear();
			_groups.Clear();
			// Reset only makes sense while a custom folder is in use.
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
				if (Directory.Exists(_folder))
				{
					// XML files directly in the folder go to the default group. Each immediate
					// subfolder becomes a group named after its last path segment, for example
					// "C:\T\Blue" gives "Blue".
					AddFolder(_folder, DesignConst.DefaultGroupName);
					string[] dirs = null;
					try
					{
						dirs = Directory.GetDirectories(_folder, "*", SearchOption.TopDirectoryOnly);
					}
					catch
					{
					}
					if (dirs != null)
						for (int i = 0; i < dirs.Length; i++)
						{
							var dir = dirs[i];
							int pos = dir.LastIndexOf('\\');
							if (pos > 0)
								AddFolder(dir, dir.Substring(pos + 1));
						}
					// Groups are sorted only after all folders are scanned; a group is added only
					// when it has at least one matching file.
					_groups.Sort();
				}
			}
			_frozen = true;
			groupComboBox.Items.Clear();
			// With no groups, index -1 makes groupComboBox_SelectedIndexChanged clear the list,
			// and the preview is reset.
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
		private void ForceGroupIndexChanged()
		{
			groupComboBox_SelectedIndexChanged(null, EventArgs.Empty);
			// With nothing to pick, focus goes to the path button so the user can choose another
			// folder.
			if (_items.Count == 0)
				pathButton.Focus();
			else
				listBox1.Focus();
		}
		/// <summary>
		/// Adds every top-level XML file in path whose root element matches _templateType. A folder
		/// that cannot be listed is skipped silently.
		/// </summary>
		private void AddFolder(string path, string group)
		{
			string[] files = null;
			try
			{
				files = Directory.GetFiles(path, "*.xml", SearchOption.TopDirectoryOnly);
			}
			catch
			{
				return;
			}
			for (int i = 0; i < files.Length; i++)
			{
				string file = files[i];
				try
				{
					var stream = new FileStream(file, FileMode.Open, FileAccess.Read);
					var type = GetTemplateType(stream);
					if (type == _templateType)
					{
						var name = Path.GetFileNameWithoutExtension(file);
						_items.Add(new GaugeItem(file, name, group));
						CheckGroup(group, _groups);
					}
				}
				catch
				{
				}
			}
		}
		/// <summary>
		/// Reads only up to the root element and maps its name to a template type. Unknown roots
		/// give Undefined. The stream is always closed, but read errors propagate to the callers'
		/// catch blocks.
		/// </summary>
		private GaugeTemplateType GetTemplateType(Stream stream)
		{
			var type = GaugeTemplateType.Undefined;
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
		/// <summary>
		/// Appends group only if it is not already present, keeping group lists free of duplicates.
		/// </summary>
		private void CheckGroup(string group, List<string> groups)
		{
			for (int i = groups.Count - 1; i >= 0; i--)
				if (groups[i] == group)
					return;
			groups.Add(group);
		}

		/// <summary>
		/// Refills the list with the items of the selected group, selects the first one, and loads
		/// its preview unless postponed. It sets _frozen while filling, so the list's own handler
		/// stays quiet until the end.
		/// </summary>
		private void groupComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (!_frozen)
			{
				_frozen = true;
				listBox1.BeginUpdate();
				listBox1.Items.Clear();
				int index = groupComboBox.SelectedIndex;
				if (index >= 0)
				{
					var group = _groups[index];
					for (int i = 0; i < _items.Count; i++)
					{
						var item = _items[i];
						if (item.Group == group)
							listBox1.Items.Add(item);
					}
					// listBox1 is sorted, so index 0 is the alphabetically first item of the
					// group.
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
		/// <summary>
		/// Loads the selected item into the preview gauge. _document is set only when both the XML
		/// load and the gauge load succeed, so OK stays ineffective for a broken template.
		/// </summary>
		private void listBox1_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (!_frozen)
			{
				int item = listBox1.SelectedIndex;
				XmlDocument doc;
				_document = null;
				switch (_templateType)
				{
					case GaugeTemplateType.Container:
						{
							var gauge = (global::C1.Win.C1Gauge.C1Gauge)_container;
							if (item >= 0)
							{
								try
								{
									var path = ((GaugeItem)listBox1.Items[item]).Path;
									doc = new XmlDocument();
									// No external resources are resolved while the template XML is
									// parsed.
									doc.XmlResolver = null;
									// In built-in mode Path is a resource name, otherwise a file
									// path; UpdateGroups rebuilds _items whenever the mode
									// changes, so the two stay consistent.
									if (_defaultGallery)
										doc.Load(_asm.GetManifestResourceStream(path));
									else
										doc.Load(path);
									gauge.Load(doc);
									_document = doc;
								}
								catch
								{
								}
							}
							// Failed or empty selection: the container is reset, and caching is
							// turned off again after every load.
							if (_document == null)
								gauge.Reset();
							gauge.CacheBackground = false;
							gauge.CacheForeground = false;
						}
						break;
					case GaugeTemplateType.RadialGauge:
						{
							var gauge = (C1RadialGauge)_radialGauge;
							if (item >= 0)
							{
								try
								{
									var path = ((GaugeItem)listBox1.Items[item]).Path;
									doc = new XmlDocument();
									doc.XmlResolver = null;
									if (_defaultGallery)
										doc.Load(_asm.GetManifestResourceStream(path));
									else
										doc.Load(path);
									gauge.Load(doc);
									_document = doc;
								}
								catch
								{
								}
							}
							// On failure the radial gauge is reset and hidden so no stale template
							// stays visible.
							if (_document == null)
							{
								gauge.Reset();
								gauge.Visible = false;
							}
						}
						break;
					case GaugeTemplateType.LinearGauge:
						{
							var gauge = (C1LinearGauge)_linearGauge;
							if (item >= 0)
							{
								try
								{
									var path = ((GaugeItem)listBox1.Items[item]).Path;
									doc = new XmlDocument();
									doc.XmlResolver = null;
									if (_defaultGallery)
										doc.Load(_asm.GetManifestResourceStream(path));
									else
										doc.Load(path);
									gauge.Load(doc);
									_document = doc;
								}
								catch
								{
								}
							}
							// Same handling for the linear gauge: reset and hide when nothing
							// loaded.
							if (_document == null)
							{
								gauge.Reset();
								gauge.Visible = false;
							}
						}
						break;
				}
			}
		}
		/// <summary>
		/// Only a double-click on an actual item confirms; IndexFromPoint gives -1 for empty space.
		/// </summary>
		private void listBox_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			var index = ((ListBox)sender).IndexFromPoint(e.X, e.Y);
			if (index != -1)
				okButton_Click(sender, EventArgs.Empty);
		}
		/// <summary>
		/// Also wired to the preview gauge's DoubleClick. It remembers the group and name for the
		/// current type and closes the modal dialog with OK; it does nothing without a successfully
		/// loaded document.
		/// </summary>
		private void okButton_Click(object sender, EventArgs e)
		{
			if (listBox1.SelectedIndex >= 0 && _document != null)
			{
				var group = _groups[groupComboBox.SelectedIndex];
				var item = ((GaugeItem)listBox1.Items[listBox1.SelectedIndex]).Name;
				switch (_templateType)
				{
					case GaugeTemplateType.Container:
						_lastContainerGroup = group;
						_lastContainerName = item;
						break;
					case GaugeTemplateType.RadialGauge:
						_lastRadialGroup = group;
						_lastRadialName = item;
						break;
					case GaugeTemplateType.LinearGauge:
						_lastLinearGroup = group;
						_lastLinearName = item;
						break;
				}
				DialogResult = DialogResult.OK;
			}
		}
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}
		/// <summary>
		/// Builds the layout and wires the events, including Shown and FormClosed, which restore
		/// and save the templates folder.
		/// </summary>
		private void InitializeComponent()
		{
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
			this.okButton.Location = new Point(352, 297);
			this.okButton.Name = "okButton";
			this.okButton.Size = new Size(80, 23);
			this.okButton.TabIndex = 7;
			this.okButton.Text = "OK";
			this.okButton.UseVisualStyleBackColor = true;
			this.okButton.Click += new EventHandler(this.okButton_Click);
			// 
			// cancelButton
			// 
			this.cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.cancelButton.DialogResult = DialogResult.Cancel;
			this.cancelButton.Location = new Point(438, 297);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new Size(78, 23);
			this.cancelButton.TabIndex = 8;
			this.cancelButton.Text = "Cancel";
			this.cancelButton.UseVisualStyleBackColor = true;
			// 
			// pathLabel
			// 
			this.pathLabel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.pathLabel.AutoEllipsis = true;
			this.pathLabel.ForeColor = SystemColors.Window;
			this.pathLabel.Location = new Point(8, 279);
			this.pathLabel.Name = "pathLabel";
			this.pathLabel.Size = new Size(338, 15);
			this.pathLabel.TabIndex = 4;
			this.pathLabel.Text = "The Built-in Gallery";
			// 
			// resetButton
			// 
			this.resetButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.resetButton.Location = new Point(232, 297);
			this.resetButton.Name = "resetButton";
			this.resetButton.Size = new Size(100, 23);
			this.resetButton.TabIndex = 6;
			this.resetButton.Text = "Built-in Gallery";
			this.resetButton.UseVisualStyleBackColor = true;
			this.resetButton.Click += new EventHandler(this.resetButton_Click);
			// 
			// pathButton
			// 
			this.pathButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.pathButton.Location = new Point(8, 297);
			this.pathButton.Name = "pathButton";
			this.pathButton.Size = new Size(218, 23);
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
			this.groupComboBox.Location = new Point(328, 8);
			this.groupComboBox.MaxDropDownItems = 12;
			this.groupComboBox.Name = "groupComboBox";
			this.groupComboBox.Size = new Size(188, 21);
			this.groupComboBox.TabIndex = 1;
			this.groupComboBox.SelectionChangeCommitted += new EventHandler(this.groupComboBox_SelectionChangeCommitted);
			this.groupComboBox.SelectedIndexChanged += new EventHandler(this.groupComboBox_SelectedIndexChanged);
			// 
			// captionLabel
			// 
			this.captionLabel.ForeColor = SystemColors.Window;
			this.captionLabel.Location = new Point(263, 12);
			this.captionLabel.Name = "captionLabel";
			this.captionLabel.Size = new Size(62, 15);
			this.captionLabel.TabIndex = 0;
			this.captionLabel.Text = "Item Group";
			this.captionLabel.TextAlign = System.Drawing.ContentAlignment.TopCenter;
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
			this.hintLabel.Location = new Point(346, 279);
			this.hintLabel.Name = "hintLabel";
			this.hintLabel.Size = new Size(176, 15);
			this.hintLabel.TabIndex = 9;
			this.hintLabel.Text = "*groups are subfolders";
			this.hintLabel.TextAlign = System.Drawing.ContentAlignment.TopCenter;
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
			this.MinimizeBox = false;
			this.MinimumSize = new Size(528, 360);
			this.Name = "LoadTemplateForm";
			this.ShowIcon = false;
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
		/// <summary>
		/// One entry in the item list: Path is a resource name in built-in mode or a file path
		/// otherwise, Name is the displayed text, and Group must match an entry in _groups.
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
	}
}
