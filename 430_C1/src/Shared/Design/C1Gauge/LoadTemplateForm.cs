/*
 * Backs a modal dialog that lets the user pick a gauge template from XML, either from resources
 * embedded in the executing assembly or from a disk folder and its direct subfolders. The
 * constructor sorts the embedded resources into three type-specific lists once. Each time the
 * dialog is shown, the `Shown` handler reads the saved folder path, restores the last chosen group
 * and item, and fills the group combo box and item list. Selecting an item loads its XML into a
 * preview gauge and keeps the parsed document. OK returns that document through `ShowLoadDialog`,
 * and closing the form resets the preview and writes the folder setting back to the registry.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using System.IO;
using Microsoft.Win32;
using C1.Win.C1Gauge;

namespace C1.Shared.Design.C1Gauge
{
	internal partial class LoadTemplateForm : Form
	{
		#region static

		/// <summary>
		/// A single form instance is kept for the whole session, so the remembered groups, items
		/// and embedded-resource lists survive between calls.
		/// </summary>
		private static LoadTemplateForm _form;

		/// <summary>
		/// Returns the loaded template document when the user confirms with OK, or null when the
		/// dialog is cancelled or closed.
		/// </summary>
		public static XmlDocument ShowLoadDialog(GridMenuCommand gaugeContainerType, string caption)
		{
			XmlDocument doc = null;
			if (_form == null)
			{
				_form = new LoadTemplateForm();
			}
			// The constructor also sets `Text`, but this per-call caption overrides it every time
			// the dialog is shown.
			_form.Text = string.Format(GaugeDesignStrings.LoadFromTemplateLabel, caption);
			_form._gaugeContainerType = gaugeContainerType;
			if (_form.ShowDialog() == DialogResult.OK)
			{
				doc = _form._xmlDocument;
			}
			// The document is cleared after each call so a later cancelled call cannot return a
			// document from an earlier session.
			_form._xmlDocument = null;
			return doc;
		}

		#endregion

		#region инициализация

		/// <summary>
		/// Selects the template kind to list. The code uses `Categorized` for gauge containers,
		/// `Alphabetical` for radial gauges and `Help` for linear gauges, matching the root
		/// elements recognized by `GetGaugeType`.
		/// </summary>
		private GridMenuCommand _gaugeContainerType;
		private XmlDocument _xmlDocument;
		/// <summary>
		/// These are stored as `object` and cast back to the gauge types wherever they are used.
		/// </summary>
		private object _gaugeControl;
		/// <summary>
		/// Holds the temporary gauge added to the preview control by the `Shown` handler, so that a
		/// radial or linear template has a gauge of its own type to load into.
		/// </summary>
		private object _radialGaugeTemp;
		private object _linearGaugeTemp;
		private Assembly _assembly;
		/// <summary>
		/// Starts out as the assembly's folder and is replaced by the registry value or the folder
		/// the user picks.
		/// </summary>
		private string _pathToTemplates;
		private string _gaugeContainerGroup;
		private string _radialGaugeGroup;
		private string _linearGaugeGroup;
		private string _gaugeContainerItem;
		private string _radialGaugeItem;
		private string _linearGaugeItem;
		/// <summary>
		/// When true, items come from the embedded resources and `TemplateItem.filePath` holds a
		/// resource name; otherwise it holds a file path.
		/// </summary>
		private bool _useBuiltInGallery;
		/// <summary>
		/// While set, `RefreshItems` skips `SelectNothing` and `UpdateListOfItems` skips the
		/// preview, so the `Shown` handler can restore a selection without extra reloads.
		/// </summary>
		private bool _busy;
		/// <summary>
		/// While set, the combo box and list box event handlers ignore selection changes made by
		/// code, which prevents them from re-entering each other.
		/// </summary>
		private bool _busyFiltering;

		/// <summary>
		/// Holds the items and groups for the current kind and source. `RefreshItems` rebuilds
		/// them, and the combo box index maps directly onto `_filteredGroups`.
		/// </summary>
		private List<TemplateItem> _filteredItems = new List<TemplateItem>();
		private List<string> _filteredGroups = new List<string>();

		/// <summary>
		/// These embedded-gallery lists are filled once in the constructor and copied into the
		/// filtered lists whenever the built-in gallery is in use.
		/// </summary>
		private List<TemplateItem> _gaugeContainersInGallery = new List<TemplateItem>();
		private List<string> _gaugeContainerGroupsInGallery = new List<string>();

		private List<TemplateItem> _radialGaugesInGallery = new List<TemplateItem>();
		private List<string> _radialGaugeGroupsInGallery = new List<string>();

		private List<TemplateItem> _linearGaugesInGallery = new List<TemplateItem>();
		private List<string> _linearGaugeGroupsInGallery = new List<string>();

		public LoadTemplateForm()
		{
			InitializeComponent();

			okButton.Text = C1.Win.C1Gauge.Localization.DesignStrings.Form.OK;
			cancelButton.Text = C1.Win.C1Gauge.Localization.DesignStrings.Form.Cancel;
			pathLabel.Text = C1.Win.C1Gauge.Localization.DesignStrings.Form.TheBuiltInGallery;
			resetButton.Text = C1.Win.C1Gauge.Localization.DesignStrings.Form.BuiltInGallery;
			pathButton.Text = C1.Win.C1Gauge.Localization.DesignStrings.Form.ChangePath;
			label2.Text = C1.Win.C1Gauge.Localization.DesignStrings.Form.SelectItem;
			captionLabel.Text = C1.Win.C1Gauge.Localization.DesignStrings.Form.ItemGroup;
			hintLabel.Text = C1.Win.C1Gauge.Localization.DesignStrings.Form.GroupsAreSubfolders;
			this.Text = C1.Win.C1Gauge.Localization.DesignStrings.Form.LoadTemplate;

			// if visual styles are disabled, some buttons look too washed out,
			// so assign the button faces in this case.
			if (!System.Windows.Forms.VisualStyles.VisualStyleInformation.IsEnabledByUser)
			{
				Color control = Color.FromKnownColor(KnownColor.Control);
				okButton.BackColor = control;
				cancelButton.BackColor = control;
				resetButton.BackColor = control;
				pathButton.BackColor = control;
			}

			// add the gauge control preview to the form:
			C1.Win.C1Gauge.C1Gauge gaugeControl = new C1.Win.C1Gauge.C1Gauge();
			// Background and foreground caching is turned off on the preview gauge, presumably so
			// it redraws each newly loaded template instead of a cached image.
			gaugeControl.CacheBackground = false;
			gaugeControl.CacheForeground = false;
			gaugeControl.Dock = DockStyle.Fill;
			// Double-clicking the preview acts like OK.
			gaugeControl.DoubleClick += new EventHandler(OkButton_Click);
			gaugePanel1.Controls.Add(gaugeControl);
			_gaugeControl = gaugeControl;

			// initialize the gallery items:
			_assembly = Assembly.GetExecutingAssembly();
			// This default folder is used only until a registry path or a user choice replaces it.
			_pathToTemplates = Path.GetDirectoryName(_assembly.Location);

			string[] resourceNames = _assembly.GetManifestResourceNames();
			// Resource names are parsed by stripping this prefix. Only resources that start with
			// it are considered.
			int prefix = "C1.Win.C1Gauge.Gauges.".Length;
			for (int i = 0; i < resourceNames.Length; i++)
			{
				string resourceName = resourceNames[i];
				if (resourceName.StartsWith("C1.Win.C1Gauge.Gauges."))
				{
					try
					{
						Stream stream = _assembly.GetManifestResourceStream(resourceName);
						// `GetGaugeType` closes the stream. Resources whose root element is not
						// recognized come back as `Reset2` and are skipped; any exception drops
						// just that resource.
						GridMenuCommand gaugeType = GetGaugeType(stream);
						if (gaugeType != GridMenuCommand.Reset2)
						{
							// Removes the prefix and the last four characters, so a resource
							// ending in `My_Group.Dial.xml` becomes `My_Group.Dial`.
							resourceName = resourceName.Substring(prefix, resourceName.Length - prefix - 4);
							int index = resourceName.IndexOf('.');
							string group;
							if (index < 0)
							{
								group = GaugeDesignStrings.DefaultItemLabel;
							}
							else
							{
								// Text before the first dot becomes the group, with underscores
								// turned into spaces, and the rest becomes the item name.
								// `My_Group.Dial` yields group "My Group" and name "Dial"; a name
								// with no dot falls into the default group.
								group = resourceName.Substring(0, index).Replace('_', ' ');
								resourceName = resourceName.Substring(index + 1);
							}

							switch (gaugeType)
							{
								case GridMenuCommand.Categorized:
									_gaugeContainersInGallery.Add(new TemplateItem(resourceNames[i], resourceName, group));
									AddGroup(group, _gaugeContainerGroupsInGallery);
									break;
								case GridMenuCommand.Alphabetical:
									_radialGaugesInGallery.Add(new TemplateItem(resourceNames[i], resourceName, group));
									AddGroup(group, _radialGaugeGroupsInGallery);
									break;
								case GridMenuCommand.Help:
									_linearGaugesInGallery.Add(new TemplateItem(resourceNames[i], resourceName, group));
									AddGroup(group, _linearGaugeGroupsInGallery);
									break;
							}
						}
					}
					catch
					{
					}
				}
			}
			// Groups are sorted so the combo box lists them alphabetically; the items themselves
			// are ordered by the list box, which has `Sorted` set.
			_gaugeContainerGroupsInGallery.Sort();
			_radialGaugeGroupsInGallery.Sort();
			_linearGaugeGroupsInGallery.Sort();
		}

		#endregion

		#region события

		/// <summary>
		/// Runs on every showing of the reused form: it picks the source, prepares the preview
		/// gauge for the requested kind, then either restores the last confirmed group and item or
		/// selects the first group.
		/// </summary>
		private void LoadTemplateForm_Shown(object sender, EventArgs e)
		{
			object value = null;
			RegistryKey key = null;

			// try to play with the registry...
			try
			{
				// Opened read-only. A missing key or a failed read leaves `value` null, which
				// falls back to the built-in gallery.
				key = Registry.CurrentUser.OpenSubKey("Software\\VelteNor\\C1Gauge", false);
				if (key != null)
				{
					value = key.GetValue("TemplatesPath");
				}
			}
			catch
			{
			}
			if (key != null)
			{
				key.Close();
			}

			// use the registry path or the built-in gallery:
			if (string.IsNullOrEmpty(value as string))
			{
				_useBuiltInGallery = true;
			}
			else
			{
				// A non-empty registry path always overrides the folder chosen earlier in the
				// session.
				_useBuiltInGallery = false;
				_pathToTemplates = (string)value;
			}

			// find the previously selected item:
			string prevGroup = null;
			string prevItem = null;
			switch (_gaugeContainerType)
			{
				case GridMenuCommand.Categorized:
					prevGroup = _gaugeContainerGroup;
					prevItem = _gaugeContainerItem;
					break;

				case GridMenuCommand.Alphabetical:
					prevGroup = _radialGaugeGroup;
					prevItem = _radialGaugeItem;
					// be sure to have a gauge of the required type:
					C1RadialGauge radialGauge = new C1RadialGauge();
					((C1.Win.C1Gauge.C1Gauge)_gaugeControl).Gauges.Add(radialGauge);
					// A new temporary gauge is added each time the dialog is shown for this kind;
					// `UpdateGalleryPreview` loads the template into it.
					_radialGaugeTemp = radialGauge;
					break;

				case GridMenuCommand.Help:
					prevGroup = _linearGaugeGroup;
					prevItem = _linearGaugeItem;
					// be sure to have a gauge of the required type:
					C1LinearGauge linearGauge = new C1LinearGauge();
					((C1.Win.C1Gauge.C1Gauge)_gaugeControl).Gauges.Add(linearGauge);
					_linearGaugeTemp = linearGauge;
					break;
			}

			if (prevGroup==null)
			{
				// initialize the gallery without selection:
				RefreshItems();
			}
			else
			{
				// initialize the gallery with selection:
				_busy = true;
				// `_busy` keeps `RefreshItems` from selecting the first item and previewing it,
				// because the loop below sets the selection itself.
				RefreshItems();
				_busy = false;
				for (int i=0; i<_filteredGroups.Count; i++)
				{
					if (_filteredGroups[i] == prevGroup)
					{
						// The index is set with event handling suppressed, and the list is then
						// filled explicitly, still without a preview.
						_busyFiltering = true;
						groupComboBox.SelectedIndex = i;
						_busyFiltering = false;

						_busy = true;
						UpdateListOfItems(null, EventArgs.Empty);
						_busy = false;

						// Matches by item name within the restored group. If no name matches, the
						// first item chosen by `UpdateListOfItems` stays selected.
						for(int j=0; j<listBox1.Items.Count; j++ )
						{
							if (((TemplateItem)listBox1.Items[j]).name==prevItem)
							{
								_busyFiltering = true;
								listBox1.SelectedIndex = j;
								_busyFiltering = false;
								break;
							}
						}

						// Previews once, after the final selection is in place.
						UpdateGalleryPreview(null, EventArgs.Empty);
						listBox1.Focus();

						return;
					}
				}
				// the previous item is not found:
				SelectNothing();
			}
		}

		/// <summary>
		/// A confirmed folder switches to disk mode and clears the remembered groups. The
		/// remembered item names are left as they are.
		/// </summary>
		private void PathButton_Click(object sender, EventArgs e)
		{
			// try to ask the new path:
			using (FolderBrowserDialog dialog = new FolderBrowserDialog())
			{
				dialog.RootFolder = Environment.SpecialFolder.MyComputer;
				dialog.SelectedPath = _pathToTemplates;
				dialog.ShowNewFolderButton = false;
                dialog.Description = C1.Win.C1Gauge.Localization.DesignStrings.Misc.SelectTemplatesFolder;

				if (dialog.ShowDialog() == DialogResult.OK)
				{
					_useBuiltInGallery = false;
					_pathToTemplates = dialog.SelectedPath;

					_gaugeContainerGroup = null;
					_radialGaugeGroup = null;
					_linearGaugeGroup = null;

					RefreshItems();
				}
			}
		}

		/// <summary>
		/// Switches back to the embedded templates and forgets the remembered groups.
		/// </summary>
		private void ResetButton_Click(object sender, EventArgs e)
		{
			_useBuiltInGallery = true;

			_gaugeContainerGroup = null;
			_radialGaugeGroup = null;
			_linearGaugeGroup = null;

			RefreshItems();
		}

		/// <summary>
		/// Rebuilds the filtered lists and the group combo box from the current source and selects
		/// the first group. Unless `_busy` is set, it also fills the item list and previews the
		/// first item.
		/// </summary>
		private void RefreshItems()
		{
			_filteredItems.Clear();
			_filteredGroups.Clear();

			// update UI:
			resetButton.Enabled = !_useBuiltInGallery;
			// The reset button is enabled only while a disk folder is in use.
			if (_useBuiltInGallery)
			{
				pathLabel.Text = GaugeDesignStrings.BuiltInGalleryLabel;
				switch (_gaugeContainerType)
				{
					case GridMenuCommand.Categorized:
						_filteredItems.AddRange(_gaugeContainersInGallery);
						_filteredGroups.AddRange(_gaugeContainerGroupsInGallery);
						break;
					case GridMenuCommand.Alphabetical:
						_filteredItems.AddRange(_radialGaugesInGallery);
						_filteredGroups.AddRange(_radialGaugeGroupsInGallery);
						break;
					case GridMenuCommand.Help:
						_filteredItems.AddRange(_linearGaugesInGallery);
						_filteredGroups.AddRange(_linearGaugeGroupsInGallery);
						break;
				}
			}
			else
			{
				pathLabel.Text = _pathToTemplates;
				// find the appropriate items and groups:
				if (Directory.Exists(_pathToTemplates))
				{
					// XML files directly in the chosen folder go into the default group, and each
					// direct subfolder becomes a group named after itself. Deeper levels are not
					// searched.
					AddXmlItemsFromFolder(_pathToTemplates, GaugeDesignStrings.DefaultItemLabel);
					string[] files = null;
					try
					{
						files = Directory.GetDirectories(_pathToTemplates, "*", SearchOption.TopDirectoryOnly);
					}
					catch
					{
					}
					if (files != null)
					{
						// find subfolders:
						for (int i=0; i<files.Length; i++)
						{
							string file = files[i];
							// The group name is the text after the last backslash; for example
							// `C:\T\Dials` yields "Dials". A path with no backslash after its
							// first character is skipped.
							int backSlashPos = file.LastIndexOf('\\');
							if (backSlashPos>0)
							{
								AddXmlItemsFromFolder(file, file.Substring(backSlashPos + 1));
							}
						}
					}

					// Groups from disk are sorted here, while the embedded group lists were
					// already sorted in the constructor.
					_filteredGroups.Sort();
				}
			}

			// Filling the combo box raises `SelectedIndexChanged`. The flag stops
			// `UpdateListOfItems` from running against a half-filled combo box.
			_busyFiltering = true;
			groupComboBox.Items.Clear();
			if (_filteredGroups.Count == 0)
			{
				groupComboBox.SelectedIndex = -1;
			}
			else
			{
				for (int i = 0; i < _filteredGroups.Count; i++)
				{
					groupComboBox.Items.Add(_filteredGroups[i]);
				}
				groupComboBox.SelectedIndex = 0;
			}
			_busyFiltering = false;

			// `SelectNothing` is what actually fills the list box and triggers the preview after a
			// refresh.
			if (!_busy)
			{
				SelectNothing();
			}
		}

		/// <summary>
		/// Fills the item list for the selected group, which selects its first item and previews
		/// it, then focuses the list, or the path button when the source has no templates.
		/// </summary>
		private void SelectNothing()
		{
			UpdateListOfItems(null, EventArgs.Empty);
			if (_filteredItems.Count == 0)
			{
				pathButton.Focus();
			}
			else
			{
				listBox1.Focus();
			}
		}

		/// <summary>
		/// Unreadable folders are skipped silently, and so are files that fail to open or parse. A
		/// group is added only together with at least one matching item, so every listed group has
		/// at least one item.
		/// </summary>
		private void AddXmlItemsFromFolder(string folder, string group)
		{
			string[] xmlFiles = null;
			try
			{
				xmlFiles = Directory.GetFiles(folder, "*.xml", SearchOption.TopDirectoryOnly);
			}
			catch
			{
				return;
			}
			for (int i=0; i<xmlFiles.Length; i++)
			{
				string xmlFile = xmlFiles[i];
				try
				{
					FileStream fs = new FileStream(xmlFile, FileMode.Open, FileAccess.Read);
					GridMenuCommand gaugeType = GetGaugeType(fs);
					// Only templates whose root element matches the requested kind are listed.
					if (gaugeType == _gaugeContainerType)
					{
						string item = Path.GetFileNameWithoutExtension(xmlFile);
						_filteredItems.Add(new TemplateItem(xmlFile, item, group));
						AddGroup(group, _filteredGroups);
					}
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// Reads only as far as the root element and maps its name to a kind, with `Reset2` for any
		/// other name. It closes both the reader and the stream in every case, but parse errors
		/// still reach the caller.
		/// </summary>
		private GridMenuCommand GetGaugeType(Stream stream)
		{
			GridMenuCommand result = GridMenuCommand.Reset2;
			XmlReader reader = null;
			try
			{
				reader = XmlReader.Create(stream);
				reader.MoveToContent();
				switch (reader.Name)
				{
					case "gaugeContainer":
						result = GridMenuCommand.Categorized;
						break;
					case "radialGauge":
						result = GridMenuCommand.Alphabetical;
						break;
					case "linearGauge":
						result = GridMenuCommand.Help;
						break;
				}
			}
			finally
			{
				if (reader != null)
				{
					reader.Close();
				}
				stream.Close();
			}
			return result;
		}

		/// <summary>
		/// Appends the group only if an equal string is not already present, so each group appears
		/// once and keeps its first position.
		/// </summary>
		private void AddGroup(string group, List<string> _filteredGroups)
		{
			for (int i = _filteredGroups.Count - 1; i >= 0; i--)
			{
				if (_filteredGroups[i] == group)
				{
					return;
				}
			}
			_filteredGroups.Add(group);
		}

		/// <summary>
		/// Lists the items of the selected group in the list box and selects the first one. It then
		/// previews that item unless `_busy` is set. An index of -1 leaves the list empty.
		/// </summary>
		private void UpdateListOfItems(object sender, EventArgs e)
		{
			if (!_busyFiltering)
			{
				// Setting the flag here makes the `SelectedIndexChanged` event raised below by
				// `listBox1` do nothing, so the preview runs once, at the end.
				_busyFiltering = true;

				listBox1.BeginUpdate();
				listBox1.Items.Clear();

				int groupIndex = groupComboBox.SelectedIndex;
				if (groupIndex >= 0)
				{
					string group = _filteredGroups[groupIndex];
					for (int i = 0; i < _filteredItems.Count; i++)
					{
						TemplateItem templateItem = _filteredItems[i];
						if (templateItem.group == group)
						{
							listBox1.Items.Add(templateItem);
						}
					}
					// Index 0 exists because every group came from at least one item.
					listBox1.SelectedIndex = 0;
				}

				listBox1.EndUpdate();

				_busyFiltering = false;

				// The preview is deferred while the `Shown` handler restores a selection.
				if (!_busy)
				{
					UpdateGalleryPreview(null, EventArgs.Empty);
				}
			}
		}

		private void GroupComboBox_SelectionChangeCommitted(object sender, EventArgs e)
		{
			if (_filteredItems.Count > 0)
			{
				listBox1.Focus();
			}
		}

		/// <summary>
		/// Loads the selected template into the preview, into the control itself for containers or
		/// into the temporary gauge otherwise. On success it stores the document for OK; on any
		/// failure, or with nothing selected, `_xmlDocument` stays null and the preview is reset.
		/// </summary>
		private void UpdateGalleryPreview(object sender, EventArgs e)
		{
			if (!_busyFiltering)
			{
				XmlDocument doc;
				int selectedIndex = listBox1.SelectedIndex;
				// Cleared first, so OK stays ineffective until a template has actually loaded.
				_xmlDocument = null;

				switch (_gaugeContainerType)
				{
					case GridMenuCommand.Categorized:
						C1.Win.C1Gauge.C1Gauge gaugeControl = (C1.Win.C1Gauge.C1Gauge)_gaugeControl;
						if (selectedIndex >= 0)
						{
							try
							{
								string filePath = ((TemplateItem)listBox1.Items[selectedIndex]).filePath;
								doc = new XmlDocument();
								// With no resolver set, external references inside the template
								// file are not fetched during `Load`.
								doc.XmlResolver = null;
								if (_useBuiltInGallery)
								{
									doc.Load(_assembly.GetManifestResourceStream(filePath));
								}
								else
								{
									doc.Load(filePath);
								}
								gaugeControl.Load(doc);
								_xmlDocument = doc;
							}
							catch
							{
							}
						}
						// A failed or empty selection resets the whole preview control.
						if (_xmlDocument == null)
						{
							gaugeControl.Reset();
						}
						gaugeControl.CacheBackground = false;
						gaugeControl.CacheForeground = false;
						break;
					case GridMenuCommand.Alphabetical:
						C1RadialGauge radialGauge = (C1RadialGauge)_radialGaugeTemp;
						if (selectedIndex >= 0)
						{
							try
							{
								string filePath = ((TemplateItem)listBox1.Items[selectedIndex]).filePath;
								doc = new XmlDocument();
								doc.XmlResolver = null;
								if (_useBuiltInGallery)
								{
									doc.Load(_assembly.GetManifestResourceStream(filePath));
								}
								else
								{
									doc.Load(filePath);
								}
								radialGauge.Load(doc);
								_xmlDocument = doc;
							}
							catch
							{
							}
						}
						// A radial template that fails to load resets the temporary gauge and
						// hides it, leaving an empty preview.
						if (_xmlDocument == null)
						{
							radialGauge.Reset();
							radialGauge.Visible = false;
						}
						break;
					case GridMenuCommand.Help:
						C1LinearGauge linearGauge = (C1LinearGauge)_linearGaugeTemp;
						if (selectedIndex >= 0)
						{
							try
							{
								string filePath = ((TemplateItem)listBox1.Items[selectedIndex]).filePath;
								doc = new XmlDocument();
								doc.XmlResolver = null;
								if (_useBuiltInGallery)
								{
									doc.Load(_assembly.GetManifestResourceStream(filePath));
								}
								else
								{
									doc.Load(filePath);
								}
								linearGauge.Load(doc);
								_xmlDocument = doc;
							}
							catch
							{
							}
						}
						if (_xmlDocument == null)
						{
							linearGauge.Reset();
							linearGauge.Visible = false;
						}
						break;
				}
			}
		}

		/// <summary>
		/// Acts as OK only when the double-click lands on an item, not on the empty area of the
		/// list.
		/// </summary>
		private void ListBox_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			if (((ListBox)sender).IndexFromPoint(e.X, e.Y) != -1)
			{
				OkButton_Click(sender, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Does nothing unless an item is selected and its document loaded. Otherwise it remembers
		/// the group and item for the current kind and sets `DialogResult`, which closes the modal
		/// form.
		/// </summary>
		private void OkButton_Click(object sender, EventArgs e)
		{
			if (listBox1.SelectedIndex >= 0 && _xmlDocument != null)
			{
				string group = _filteredGroups[groupComboBox.SelectedIndex];
				string item = ((TemplateItem)listBox1.Items[listBox1.SelectedIndex]).name;
				switch (_gaugeContainerType)
				{
					case GridMenuCommand.Categorized:
						_gaugeContainerGroup = group;
						_gaugeContainerItem = item;
						break;
					case GridMenuCommand.Alphabetical:
						_radialGaugeGroup = group;
						_radialGaugeItem = item;
						break;
					case GridMenuCommand.Help:
						_linearGaugeGroup = group;
						_linearGaugeItem = item;
						break;
				}
				DialogResult = DialogResult.OK;
			}
		}

		/// <summary>
		/// Resets the preview control and drops the temporary gauges, so the next showing starts
		/// empty. It then writes the disk path to the registry, or removes that value when the
		/// built-in gallery was in use.
		/// </summary>
		private void LoadTemplateForm_FormClosed(object sender, FormClosedEventArgs e)
		{
			// remove the preview item:
			C1.Win.C1Gauge.C1Gauge gaugeControl = (C1.Win.C1Gauge.C1Gauge)_gaugeControl;
			gaugeControl.Reset();
			gaugeControl.CacheBackground = false;
			gaugeControl.CacheForeground = false;
			_radialGaugeTemp = null;
			_linearGaugeTemp = null;

			// save the templates path setting:
			RegistryKey key = null;
			try
			{
				// `CreateSubKey` creates the key if needed, while the delete branch only opens an
				// existing key. Registry errors are ignored.
				if (!_useBuiltInGallery)
				{
					key = Registry.CurrentUser.CreateSubKey("Software\\VelteNor\\C1Gauge");
					if (key != null)
					{
						key.SetValue("TemplatesPath", _pathToTemplates);
					}
				}
				else
				{
					key = Registry.CurrentUser.OpenSubKey("Software\\VelteNor\\C1Gauge", true);
					if (key != null)
					{
						// Passing false means a missing value does not throw.
						key.DeleteValue("TemplatesPath", false);
					}
				}
			}
			catch
			{
			}
			if (key != null)
			{
				key.Close();
			}
		}

		#endregion

		#region helper class

		/// <summary>
		/// One template entry. `filePath` holds either a manifest resource name or a disk path,
		/// depending on `_useBuiltInGallery`.
		/// </summary>
		internal class TemplateItem
		{
			internal string filePath;
			internal string name;
			internal string group;

			internal TemplateItem(string filePath, string name, string group)
			{
				this.filePath = filePath;
				this.name = name;
				this.group = group;
			}

			public override string ToString()
			{
				return this.name;
			}

			/// <summary>
			/// The hash is based only on `name`. `Equals` is not overridden, so equality is still
			/// by reference.
			/// </summary>
			public override int GetHashCode()
			{
				return this.name.GetHashCode();
			}
		}

		#endregion
	}
}
