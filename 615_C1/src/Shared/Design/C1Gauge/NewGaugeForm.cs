/*
 * Runs a modal design-time gallery where the user picks a gauge template and gets back a new
 * radial or linear gauge component loaded from it. The constructor scans embedded XML resources
 * into a built-in item list split into groups. On Shown, a folder path read from the current
 * user's registry decides whether that built-in list or an on-disk folder, with its first-level
 * subfolders as groups, is used. UpdateGroups refills the group combo box,
 * groupComboBox_SelectedIndexChanged fills three list boxes (radial, horizontal, vertical), and
 * the list box handlers load the chosen item into a preview gauge. okButton_Click creates the real
 * component, loads the template and hands it back through CreateGauge, while the _frozen flag
 * keeps handlers from reacting while selections are set in code.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

using C1.Web.UI.Controls.C1Gauge;
using C1.Web.UI.Design.Localization;

namespace C1.Shared.Design.C1Gauge
{
	internal class NewGaugeForm : Form
	{
		#region instance

		/// <summary>
		/// One cached instance serves every CreateGauge call, so the scanned built-in gallery and
		/// the last accepted selection carry over from one opening to the next.
		/// </summary>
		private static NewGaugeForm _form;
		/// <summary>
		/// Set only for the length of a CreateGauge call; when it is null, gauges are created with
		/// new instead of through the designer host.
		/// </summary>
		private IDesignerHost _host;
		private C1.Web.UI.Controls.C1Gauge.C1GaugeBase _result;

		/// <summary>
		/// Preview containers and gauges are stored as object; each list box handler casts them
		/// back to the concrete gauge type before use.
		/// </summary>
		private object _radialContainer;
		private object _radialGauge;
		private object _horizontalContainer;
		private object _horizontalGauge;
		private object _verticalContainer;
		private object _verticalGauge;
		private Assembly _asm;
		private string _folder;
		/// <summary>
		/// Group and name of the last accepted template, which NewGaugeForm_Shown uses to reselect
		/// it.
		/// </summary>
		private string _lastGroup;
		private string _lastName;
		/// <summary>
		/// True means GaugeItem.Path holds a manifest resource name and templates load from the
		/// assembly; false means it holds a file path under _folder.
		/// </summary>
		private bool _defaultGallery;
		/// <summary>
		/// While set, groupComboBox_SelectedIndexChanged fills the lists but skips reloading the
		/// previews, so the caller can choose the list item first.
		/// </summary>
		private bool _postponeSelection;
		/// <summary>
		/// While set, the combo box and list box handlers return at once, so selections changed in
		/// code do not start reloads.
		/// </summary>
		private bool _frozen;

		/// <summary>
		/// Returns the built gauge only when the dialog ends with OK, otherwise null; clearing
		/// _result and _host afterwards stops the cached form from holding the component or host
		/// between calls.
		/// </summary>
		public static C1.Web.UI.Controls.C1Gauge.C1GaugeBase CreateGauge(IDesignerHost host)
		{
			C1.Web.UI.Controls.C1Gauge.C1GaugeBase result = null;
			if (_form == null)
				_form = new NewGaugeForm();
			_form._host = host;
			if (_form.ShowDialog() == DialogResult.OK)
				result = _form._result;
			_form._result = null;
			_form._host = null;
			return result;
		}

		/// <summary>
		/// Path is a resource name or a file path depending on _defaultGallery; Tab is 0 for
		/// radial, 1 for horizontal linear, 2 for vertical linear; ToString supplies the text the
		/// sorted list boxes show.
		/// </summary>
		internal class GaugeItem
		{
			internal string Path;
			internal string Name;
			internal string Group;
			internal int Tab;
			/// <summary>
			/// Shared placeholder added to every list box; choosing it gives a blank gauge with no
			/// template, and its Tab of -1 matches no tab.
			/// </summary>
			internal static GaugeItem Empty = new GaugeItem(null, DesignConst.EmptyGaugeName, null, -1);

			internal GaugeItem(string path, string name, string group, int tab)
			{
				Path = path;
				Name = name;
				Group = group;
				Tab = tab;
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

		/// <summary>
		/// _items and _groups hold the gallery now shown; the _default lists are filled once by the
		/// constructor and copied in by UpdateGroups whenever the built-in gallery is chosen.
		/// </summary>
		List<GaugeItem> _items = new List<GaugeItem>();
		List<string> _groups = new List<string>();
		List<GaugeItem> _defaultItems = new List<GaugeItem>();
		List<string> _defaultGroups = new List<string>();
		/// <summary>
		/// -1 means no template is remembered; okButton_Click sets it when a template is accepted,
		/// and the path and reset buttons clear it.
		/// </summary>
		int _lastTab = -1;

		/// <summary>
		/// Each of the three previews sits in its own container docked into a tab's panel, and
		/// double-clicking a preview acts like pressing OK.
		/// </summary>
		public NewGaugeForm()
		{
			this.InitializeComponent();

			C1Gauge container;
			C1RadialGauge radial;
			C1LinearGauge linear;

			container = new C1Gauge();
			radial = new C1RadialGauge();
			container.Dock = DockStyle.Fill;
			container.CacheBackground = false;
			container.CacheForeground = false;
			container.Gauges.Add(radial);
			container.DoubleClick += new EventHandler(this.okButton_Click);
			this.gaugePanel1.Controls.Add(container);
			_radialContainer = container;
			_radialGauge = radial;

			container = new C1Gauge();
			linear = new C1LinearGauge();
			container.Dock = DockStyle.Fill;
			container.CacheBackground = false;
			container.CacheForeground = false;
			container.Gauges.Add(linear);
			container.DoubleClick += new EventHandler(this.okButton_Click);
			this.gaugePanel2.Controls.Add(container);
			_horizontalContainer = container;
			_horizontalGauge = linear;

			container = new C1Gauge();
			linear = new C1LinearGauge();
			linear.Orientation = C1GaugeOrientation.Vertical;
			container.Dock = DockStyle.Fill;
			container.CacheBackground = false;
			container.CacheForeground = false;
			container.Gauges.Add(linear);
			container.DoubleClick += new EventHandler(this.okButton_Click);
			this.gaugePanel3.Controls.Add(container);
			_verticalContainer = container;
			_verticalGauge = linear;

			// _folder starts as the assembly's directory and serves as the folder dialog's
			// starting path until NewGaugeForm_Shown replaces it with a stored path.
			_asm = Assembly.GetExecutingAssembly();
			_folder = Path.GetDirectoryName(_asm.Location);

			string[] resources = _asm.GetManifestResourceNames();
			// Length of the resource prefix, stripped from each matching resource name below.
			int folderLength = "C1.Web.UI.Design.C1Gauge.Shared.Gauge.Net.Gauges.".Length;
			for (int i = 0; i < resources.Length; i++)
			{
				string path = resources[i];
				if (path.StartsWith("C1.Web.UI.Design.C1Gauge.Shared.Gauge.Net.Gauges."))
				{
					try
					{
						Stream stream = _asm.GetManifestResourceStream(path);
						// GetTab closes the stream itself; -1 means the root element is not a
						// gauge and the resource is skipped.
						int tab = GetTab(stream);
						if (tab >= 0)
						{
							// get group and name of the template
							path = path.Substring(folderLength, path.Length - folderLength - 4);
							int dot = path.IndexOf('.');
							string group;
							if (dot < 0)
								group = DesignConst.DefaultGroupName;
							else
							{
								group = path.Substring(0, dot).Replace('_', ' ');
								path = path.Substring(dot + 1);
							}
							// remember the gauge
							_defaultItems.Add(new GaugeItem(resources[i], path, group, tab));
							// remember the group
							CheckGroup(group);
						}
					}
					catch
					{ }
				}
			}
			// The groups that CheckGroup gathered are copied and sorted as the built-in list,
			// because UpdateGroups clears _groups on every rebuild.
			_defaultGroups.AddRange(_groups);
			_defaultGroups.Sort();
		}

		/// <summary>
		/// A missing or empty stored path selects the built-in gallery; otherwise the stored folder
		/// is scanned.
		/// </summary>
		private void NewGaugeForm_Shown(object sender, EventArgs e)
		{
			string path = null;
			Microsoft.Win32.RegistryKey rk = null;
			try
			{
				rk = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Software\\VelteNor\\C1Gauge", false);
				if (rk != null)
					path = rk.GetValue("TemplatesPath") as string;
			}
			catch
			{ }
			// ignore
			if (rk != null)
				rk.Close();
			if (String.IsNullOrEmpty(path))
				_defaultGallery = true;
			else
			{
				_defaultGallery = false;
				_folder = path;
			}
			this.UpdateGroups();
			// if last selected item wasn't the empty one
			if (_lastTab >= 0)
			{
				// select tested gauge
				ListBox listBox = null;
				// _lastTab only ever holds an item's Tab of 0, 1 or 2 here, so one of the list
				// boxes is chosen.
				switch (_lastTab)
				{
					case 0:
						listBox = this.listBox1;
						break;
					case 1:
						listBox = this.listBox2;
						break;
					case 2:
						listBox = this.listBox3;
						break;
				}
				for (int i = 0; i < _groups.Count; i++)
				{
					if (_groups[i] == _lastGroup)
					{
						// The combo index is set while frozen so its handler does not run; the
						// handler is then called by hand with previews postponed, so the lists
						// fill without loading templates that are about to be replaced.
						_frozen = true;
						this.groupComboBox.SelectedIndex = i;
						_frozen = false;
						_postponeSelection = true;
						this.groupComboBox_SelectedIndexChanged(null, EventArgs.Empty);
						_postponeSelection = false;
						this.tabs.SelectedIndex = _lastTab;
						for (int j = 0; j < listBox.Items.Count; j++)
						{
							if (((GaugeItem)listBox.Items[j]).Name  == _lastName)
							{
								_frozen = true;
								listBox.SelectedIndex = j;
								_frozen = false;
								break;
							}
						}
						// All three previews are loaded once the remembered item is selected, so
						// each tab shows its current selection.
						this.listBox1_SelectedIndexChanged(null, EventArgs.Empty);
						this.listBox2_SelectedIndexChanged(null, EventArgs.Empty);
						this.listBox3_SelectedIndexChanged(null, EventArgs.Empty);
						listBox.Focus();
						return;
					}
				}
				// The remembered group is gone, so the lists are filled for the first group;
				// UpdateGroups skipped that step because _lastTab was set.
				this.groupComboBox_SelectedIndexChanged(null, EventArgs.Empty);
			}
			this.tabs.Focus();
		}

		/// <summary>
		/// A custom folder is saved for the next opening, while the built-in gallery deletes the
		/// stored value; registry errors are ignored.
		/// </summary>
		private void NewGaugeForm_FormClosed(object sender, FormClosedEventArgs e)
		{
			Microsoft.Win32.RegistryKey rk = null;
			try
			{
				if (!_defaultGallery)
				{
					rk = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Software\\VelteNor\\C1Gauge");
					if (rk != null)
						rk.SetValue("TemplatesPath", _folder);
				}
				else
				{
					rk = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Software\\VelteNor\\C1Gauge", true);
					if (rk != null)
						rk.DeleteValue("TemplatesPath", false);
				}
			}
			catch
			{ }
			// ignore
			if (rk != null)
				rk.Close();
		}

		/// <summary>
		/// A new folder drops the remembered selection so UpdateGroups fills the lists for the
		/// first group itself.
		/// </summary>
		private void pathButton_Click(object sender, EventArgs e)
		{
			using (FolderBrowserDialog dialog = new FolderBrowserDialog())
			{
				dialog.RootFolder = Environment.SpecialFolder.MyComputer;
				dialog.SelectedPath = _folder;
				dialog.ShowNewFolderButton = false;
				dialog.Description = C1Localizer.GetString("Select a Folder with Gauge Templates");
				if (dialog.ShowDialog() == DialogResult.OK)
				{
					_defaultGallery = false;
					_folder = dialog.SelectedPath;
					_lastTab = -1;
					this.UpdateGroups();
				}
			}
		}

		private void resetButton_Click(object sender, EventArgs e)
		{
			_defaultGallery = true;
			_lastTab = -1;
			this.UpdateGroups();
		}

		/// <summary>
		/// Files directly in the folder go to the default group and each first-level subfolder
		/// becomes a group named after it; deeper folders are not scanned.
		/// </summary>
		private void UpdateGroups()
		{
			_items.Clear();
			_groups.Clear();
			this.resetButton.Enabled = !_defaultGallery;
			if (_defaultGallery)
			{
				this.pathLabel.Text = DesignConst.DefaultGalleryCaption;
				_items.AddRange(_defaultItems);
				_groups.AddRange(_defaultGroups);
			}
			else
			{
				this.pathLabel.Text = _folder;

				if (Directory.Exists(_folder))
				{
					this.AddFolder(_folder, DesignConst.DefaultGroupName);

					// add items from sub-folders
					string[] folders = null;
					try
					{
						folders = Directory.GetDirectories(_folder, "*", SearchOption.TopDirectoryOnly);
					}
					catch
					{ }
					if (folders != null)
					{
						for (int i = 0; i < folders.Length; i++)
						{
							string folder = folders[i];
							// The group name is the text after the last backslash; a path without
							// one past its first character is skipped.
							int finx = folder.LastIndexOf('\\');
							if (finx > 0)
								this.AddFolder(folder, folder.Substring(finx + 1));
						}
					}
					_groups.Sort();
				}
			}
			// Setting SelectedIndex would fire the combo handler, so it is frozen here; the
			// handler is then called only when no selection is remembered, because
			// NewGaugeForm_Shown restores that case itself.
			_frozen = true;
			// update groups
			this.groupComboBox.Items.Clear();
			if (_groups.Count == 0)
				this.groupComboBox.SelectedIndex = -1;
			else
			{
				for (int i = 0; i < _groups.Count; i++)
					this.groupComboBox.Items.Add(_groups[i]);
				this.groupComboBox.SelectedIndex = 0;
			}
			_frozen = false;
			if (_lastTab < 0)
				this.groupComboBox_SelectedIndexChanged(null, EventArgs.Empty);
		}

		/// <summary>
		/// Only *.xml files directly in the folder are read, named by their file name without
		/// extension; a group is recorded only once a gauge is found, so folders without gauges add
		/// no group.
		/// </summary>
		private void AddFolder(string path, string group)
		{
			string[] files = null;
			try
			{
				files = Directory.GetFiles(path, "*.xml", SearchOption.TopDirectoryOnly);
			}
			catch
			{ }
			if (files == null)
				return;
			for (int i = 0; i < files.Length; i++)
			{
				string file = files[i];
				try
				{
					FileStream stream = new FileStream(file, FileMode.Open, FileAccess.Read);
					int tab = this.GetTab(stream);
					if (tab >= 0)
					{
						string name = Path.GetFileNameWithoutExtension(file);
						// remember the gauge
						_items.Add(new GaugeItem(file, name, group, tab));
						// remember the group
						this.CheckGroup(group);
					}
				}
				catch
				{ }
			}
		}

		/// <summary>
		/// The root element decides the tab: radialGauge gives 0; linearGauge gives 1 or 2 from its
		/// orientation attribute, treated as Horizontal when absent; any other root gives -1. A
		/// parse error propagates to the caller, but the reader and stream are closed first.
		/// </summary>
		private int GetTab(Stream stream)
		{
			int tab = -1;
			System.Xml.XmlReader reader = null;
			try
			{
				// the file should contain a gauge
				reader = System.Xml.XmlReader.Create(stream);
				reader.MoveToContent();
				string tag = reader.Name;
				if (tag == "radialGauge")
					tab = 0;
				else if (tag == "linearGauge")
				{
					tag = reader["orientation"];
					Orientation orientation;
					if (!String.IsNullOrEmpty(tag))
						orientation = (Orientation)Enum.Parse(typeof(Orientation), tag);
					else
						orientation = Orientation.Horizontal;
					if (orientation == Orientation.Horizontal)
						tab = 1;
					else
						tab = 2;
				}
			}
			finally
			{
				if (reader != null)
					reader.Close();
				stream.Close();
			}
			return tab;
		}

		/// <summary>
		/// Searches linearly and appends unseen names, so groups keep the order in which they were
		/// first found.
		/// </summary>
		private void CheckGroup(string group)
		{
			for (int i = _groups.Count - 1; i >= 0; i--)
			{
				if (_groups[i] == group)
					return;
			}
			_groups.Add(group);
		}

		/// <summary>
		/// Each list gets the empty entry first and then the selected group's items according to
		/// their Tab; with no group selected, only the empty entries remain.
		/// </summary>
		private void groupComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (_frozen)
				return;
			_frozen = true;
			// clear lists
			this.listBox1.Items.Clear();
			this.listBox1.Items.Add(GaugeItem.Empty);
			this.listBox2.Items.Clear();
			this.listBox2.Items.Add(GaugeItem.Empty);
			this.listBox3.Items.Clear();
			this.listBox3.Items.Add(GaugeItem.Empty);
			int index = this.groupComboBox.SelectedIndex;
			// add items to lists
			if (index >= 0)
			{
				string group = _groups[index];
				for (int i = 0; i < _items.Count; i++)
				{
					GaugeItem item = _items[i];
					if (item.Group == group)
					{
						switch (item.Tab)
						{
							case 0:
								this.listBox1.Items.Add(item);
								break;
							case 1:
								this.listBox2.Items.Add(item);
								break;
							case 2:
								this.listBox3.Items.Add(item);
								break;
						}
					}
				}
			}
			// check if we have some items but the empty one
			int inx1 = this.listBox1.Items.Count - 1;
			int inx2 = this.listBox2.Items.Count - 1;
			int inx3 = this.listBox3.Items.Count - 1;
			this.listBox1.SelectedIndex = (inx1 > 0) ? 1 : 0;
			this.listBox2.SelectedIndex = (inx2 > 0) ? 1 : 0;
			this.listBox3.SelectedIndex = (inx3 > 0) ? 1 : 0;
			// update tab
			switch (this.tabs.SelectedIndex)
			{
				case 0:
					if (inx1 == 0)
					{
						if (inx2 > 0)
							this.tabs.SelectedIndex = 1;
						else if (inx3 > 0)
							this.tabs.SelectedIndex = 2;
					}
					break;
				case 1:
					if (inx2 == 0)
					{
						if (inx1 > 0)
							this.tabs.SelectedIndex = 0;
						else if (inx3 > 0)
							this.tabs.SelectedIndex = 2;
					}
					break;
				case 2:
					if (inx3 == 0)
					{
						if (inx1 > 0)
							this.tabs.SelectedIndex = 0;
						else if (inx2 > 0)
							this.tabs.SelectedIndex = 1;
					}
					break;
			}
			_frozen = false;
			// Focus returns to the combo box only when a real event raised the call, since code
			// passes a null sender.
			if (!_postponeSelection)
			{
				this.listBox1_SelectedIndexChanged(null, EventArgs.Empty);
				this.listBox2_SelectedIndexChanged(null, EventArgs.Empty);
				this.listBox3_SelectedIndexChanged(null, EventArgs.Empty);
				if (sender != null)
					this.groupComboBox.Focus();
			}
		}

		/// <summary>
		/// Index 0 shows a blank gauge, a positive index loads the template, and a load error also
		/// falls back to blank; with no selection, -1, the preview is left as it is.
		/// </summary>
		private void listBox1_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (_frozen)
				return;
			int index = this.listBox1.SelectedIndex;
			C1RadialGauge gauge = (C1RadialGauge)_radialGauge;
			if (index == 0)
			{
				gauge.Reset();
				return;
			}
			if (index > 0)
			{
				try
				{
					string file = ((GaugeItem)this.listBox1.Items[index]).Path;
					if (_defaultGallery)
						gauge.Load(_asm.GetManifestResourceStream(file));
					else
						gauge.Load(file);
				}
				catch
				{
					gauge.Reset();
				}
			}
		}

		private void listBox2_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (_frozen)
				return;
			int index = this.listBox2.SelectedIndex;
			C1LinearGauge gauge = (C1LinearGauge)_horizontalGauge;
			if (index == 0)
			{
				gauge.Reset();
				return;
			}
			if (index > 0)
			{
				try
				{
					string file = ((GaugeItem)this.listBox2.Items[index]).Path;
					if (_defaultGallery)
						gauge.Load(_asm.GetManifestResourceStream(file));
					else
						gauge.Load(file);
				}
				catch
				{
					gauge.Reset();
				}
			}
		}

		private void listBox3_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (_frozen)
				return;
			int index = this.listBox3.SelectedIndex;
			C1LinearGauge gauge = (C1LinearGauge)_verticalGauge;
			if (index == 0)
			{
				// Vertical is set again after Reset, as the constructor did, so the blank preview
				// in this tab keeps its vertical layout.
				gauge.Reset();
				gauge.Orientation = C1GaugeOrientation.Vertical;
				return;
			}
			if (index > 0)
			{
				try
				{
					string file = ((GaugeItem)this.listBox3.Items[index]).Path;
					if (_defaultGallery)
						gauge.Load(_asm.GetManifestResourceStream(file));
					else
						gauge.Load(file);
				}
				catch
				{
					gauge.Reset();
					gauge.Orientation = C1GaugeOrientation.Vertical;
				}
			}
		}

		/// <summary>
		/// OK is triggered only when the double-click lands on an item, not on empty space in the
		/// list.
		/// </summary>
		private void listBox_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			if (((ListBox)sender).IndexFromPoint(e.X, e.Y) != -1)
				this.okButton_Click(sender, EventArgs.Empty);
		}

		/// <summary>
		/// Builds the component for the current tab and loads the template unless the empty entry
		/// is chosen; a load error shows a message, disposes the component and leaves the dialog
		/// open. Choosing the empty entry keeps the previously remembered selection.
		/// </summary>
		private void okButton_Click(object sender, EventArgs e)
		{
			int index;
			GaugeItem item = null;
			switch (this.tabs.SelectedIndex)
			{
				#region radial
				case 0:
					index = this.listBox1.SelectedIndex;
					if (index < 0)
						return;
					// create radial
					C1.Web.UI.Controls.C1Gauge.C1RadialGauge gauge1 = this.CreateRadialGauge();
					// load template
					if (index > 0)
					{
						try
						{
							item = (GaugeItem)this.listBox1.Items[index];
							if (_defaultGallery)
								gauge1.Load(_asm.GetManifestResourceStream(item.Path));
							else
								gauge1.Load(item.Path);
						}
						catch (Exception ex)
						{
							// alert user - failed parsing
							MessageBox.Show(ex.Message, C1Localizer.GetString("New Radial Gauge"));
							gauge1.Dispose();
							return;
						}
					}
					// exit
					this.SetResult(gauge1);
					break;
				#endregion
				#region horizontal
				case 1:
					index = this.listBox2.SelectedIndex;
					if (index < 0)
						return;
					// create linear
					C1.Web.UI.Controls.C1Gauge.C1LinearGauge gauge2 = this.CreateLinearGauge();
					// Orientation is set before loading, so an empty-entry gauge is still
					// horizontal; the vertical branch does the same.
					gauge2.Orientation = C1.Web.UI.Controls.C1Gauge.C1GaugeOrientation.Horizontal;
					// load template
					if (index > 0)
					{
						try
						{
							item = (GaugeItem)this.listBox2.Items[index];
							if (_defaultGallery)
								gauge2.Load(_asm.GetManifestResourceStream(item.Path));
							else
								gauge2.Load(item.Path);
						}
						catch (Exception ex)
						{
							// alert user - failed parsing
							MessageBox.Show(ex.Message, C1Localizer.GetString("New Linear Gauge"));
							gauge2.Dispose();
							return;
						}
					}
					// exit
					this.SetResult(gauge2);
					break;
				#endregion
				#region vertical
				case 2:
					index = this.listBox3.SelectedIndex;
					if (index < 0)
						return;
					// create linear
					C1.Web.UI.Controls.C1Gauge.C1LinearGauge gauge3 = this.CreateLinearGauge();
					gauge3.Orientation = C1.Web.UI.Controls.C1Gauge.C1GaugeOrientation.Vertical;
					// load template
					if (index > 0)
					{
						try
						{
							item = (GaugeItem)this.listBox3.Items[index];
							if (_defaultGallery)
								gauge3.Load(_asm.GetManifestResourceStream(item.Path));
							else
								gauge3.Load(item.Path);
						}
						catch (Exception ex)
						{
							// alert user - failed parsing
							MessageBox.Show(ex.Message, C1Localizer.GetString("New Linear Gauge"));
							gauge3.Dispose();
							return;
						}
					}
					// exit
					this.SetResult(gauge3);
					break;
				#endregion
			}
			if (item != null)
			{
				_lastTab = item.Tab;
				_lastGroup = item.Group;
				_lastName = item.Name;
			}
		}

		/// <summary>
		/// Creating through the designer host makes the gauge a component of the designed
		/// container; without a host it is a plain instance.
		/// </summary>
		private C1.Web.UI.Controls.C1Gauge.C1RadialGauge CreateRadialGauge()
		{
			C1.Web.UI.Controls.C1Gauge.C1RadialGauge gauge;
			if (_host != null)
				gauge = (C1.Web.UI.Controls.C1Gauge.C1RadialGauge)_host.CreateComponent(typeof(C1.Web.UI.Controls.C1Gauge.C1RadialGauge));
			else
				gauge = new C1.Web.UI.Controls.C1Gauge.C1RadialGauge();
			return gauge;
		}

		private C1.Web.UI.Controls.C1Gauge.C1LinearGauge CreateLinearGauge()
		{
			C1.Web.UI.Controls.C1Gauge.C1LinearGauge gauge;
			if (_host != null)
				gauge = (C1.Web.UI.Controls.C1Gauge.C1LinearGauge)_host.CreateComponent(typeof(C1.Web.UI.Controls.C1Gauge.C1LinearGauge));
			else
				gauge = new C1.Web.UI.Controls.C1Gauge.C1LinearGauge();
			return gauge;
		}

		/// <summary>
		/// Setting DialogResult on the modal form closes it, so the ShowDialog call in CreateGauge
		/// returns OK and picks up _result.
		/// </summary>
		private void SetResult(C1.Web.UI.Controls.C1Gauge.C1GaugeBase gauge)
		{
			_result = gauge;
			this.DialogResult = DialogResult.OK;
		}

		#endregion

		#region designer

		private IContainer components;
		private Button okButton;
		private Button cancelButton;
		private TabControl tabs;
		private TabPage tabPage1;
		private TabPage tabPage2;
		private TabPage tabPage3;
		private Label captionLabel;
		private Button resetButton;
		private Button pathButton;
		private Panel panel1;
		private Panel gaugePanel1;
		private ListBox listBox1;
		private Label label2;
		private Label label5;
		private Panel gaugePanel2;
		private Panel panel2;
		private Panel gaugePanel3;
		private Panel panel4;
		private Label label6;
		private Label label7;
		private ListBox listBox2;
		private Label label10;
		private ListBox listBox3;
		private Label label17;
		private Label pathLabel;
		private ComboBox groupComboBox;
		private Label hintLabel;

		/// <summary>
		/// Disposes the designer's component container when disposing, then the form itself.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer-built layout. It also wires the events the code above depends on: OK, path and
		/// reset clicks, the three list boxes, the group combo box, Shown and FormClosed. The
		/// cancel button closes the dialog with Cancel, so CreateGauge returns null.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(NewGaugeForm));
			this.okButton = new Button();
			this.cancelButton = new Button();
			this.pathLabel = new Label();
			this.resetButton = new Button();
			this.pathButton = new Button();
			this.tabs = new TabControl();
			this.tabPage1 = new TabPage();
			this.gaugePanel1 = new Panel();
			this.panel1 = new Panel();
			this.label5 = new Label();
			this.listBox1 = new ListBox();
			this.label2 = new Label();
			this.tabPage2 = new TabPage();
			this.gaugePanel2 = new Panel();
			this.panel2 = new Panel();
			this.listBox2 = new ListBox();
			this.label10 = new Label();
			this.label7 = new Label();
			this.tabPage3 = new TabPage();
			this.gaugePanel3 = new Panel();
			this.panel4 = new Panel();
			this.listBox3 = new ListBox();
			this.label17 = new Label();
			this.label6 = new Label();
			this.groupComboBox = new ComboBox();
			this.captionLabel = new Label();
			this.hintLabel = new Label();
			this.tabs.SuspendLayout();
			this.tabPage1.SuspendLayout();
			this.panel1.SuspendLayout();
			this.tabPage2.SuspendLayout();
			this.panel2.SuspendLayout();
			this.tabPage3.SuspendLayout();
			this.panel4.SuspendLayout();
			this.SuspendLayout();
			// 
			// okButton
			// 
			this.okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.okButton.Location = new Point(360, 304);
			this.okButton.Name = "okButton";
			this.okButton.Size = new Size(80, 25);
			this.okButton.TabIndex = 6;
			this.okButton.Text = "OK";
			this.okButton.UseVisualStyleBackColor = true;
			this.okButton.Click += new EventHandler(this.okButton_Click);
			// 
			// cancelButton
			// 
			this.cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.cancelButton.DialogResult = DialogResult.Cancel;
			this.cancelButton.Location = new Point(446, 304);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new Size(78, 25);
			this.cancelButton.TabIndex = 7;
			this.cancelButton.Text = "Cancel";
			this.cancelButton.UseVisualStyleBackColor = true;
			// 
			// pathLabel
			// 
			this.pathLabel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.pathLabel.AutoEllipsis = true;
			this.pathLabel.ForeColor = SystemColors.Window;
			this.pathLabel.Location = new Point(8, 287);
			this.pathLabel.Name = "pathLabel";
			this.pathLabel.Size = new Size(388, 15);
			this.pathLabel.TabIndex = 3;
			this.pathLabel.Text = "The Built-in Gallery";
			// 
			// resetButton
			// 
			this.resetButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.resetButton.Location = new Point(232, 304);
			this.resetButton.Name = "resetButton";
			this.resetButton.Size = new Size(100, 25);
			this.resetButton.TabIndex = 5;
			this.resetButton.Text = "Built-in Gallery";
			this.resetButton.UseVisualStyleBackColor = true;
			this.resetButton.Click += new EventHandler(this.resetButton_Click);
			// 
			// pathButton
			// 
			this.pathButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.pathButton.Location = new Point(8, 304);
			this.pathButton.Name = "pathButton";
			this.pathButton.Size = new Size(218, 25);
			this.pathButton.TabIndex = 4;
			this.pathButton.Text = "Change path to the templates folder...";
			this.pathButton.UseVisualStyleBackColor = true;
			this.pathButton.Click += new EventHandler(this.pathButton_Click);
			// 
			// tabs
			// 
			this.tabs.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.tabs.Controls.Add(this.tabPage1);
			this.tabs.Controls.Add(this.tabPage2);
			this.tabs.Controls.Add(this.tabPage3);
			this.tabs.Location = new Point(8, 10);
			this.tabs.Name = "tabs";
			this.tabs.SelectedIndex = 0;
			this.tabs.Size = new Size(516, 270);
			this.tabs.SizeMode = TabSizeMode.Fixed;
			this.tabs.TabIndex = 2;
			// 
			// tabPage1
			// 
			this.tabPage1.BackColor = Color.LightSteelBlue;
			this.tabPage1.Controls.Add(this.gaugePanel1);
			this.tabPage1.Controls.Add(this.panel1);
			this.tabPage1.Location = new Point(4, 22);
			this.tabPage1.Name = "tabPage1";
			this.tabPage1.Size = new Size(508, 244);
			this.tabPage1.TabIndex = 0;
			this.tabPage1.Text = "Radial Gauges";
			this.tabPage1.UseVisualStyleBackColor = true;
			// 
			// gaugePanel1
			// 
			this.gaugePanel1.BackColor = SystemColors.Window;
			this.gaugePanel1.BorderStyle = BorderStyle.FixedSingle;
			this.gaugePanel1.Dock = DockStyle.Fill;
			this.gaugePanel1.Location = new Point(247, 0);
			this.gaugePanel1.MinimumSize = new Size(160, 2);
			this.gaugePanel1.Name = "gaugePanel1";
			this.gaugePanel1.Size = new Size(261, 244);
			this.gaugePanel1.TabIndex = 2;
			// 
			// panel1
			// 
			this.panel1.BackColor = Color.FromArgb(188, 199, 216);
			this.panel1.Controls.Add(this.label5);
			this.panel1.Controls.Add(this.listBox1);
			this.panel1.Controls.Add(this.label2);
			this.panel1.Dock = DockStyle.Left;
			this.panel1.Location = new Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new Size(247, 244);
			this.panel1.TabIndex = 0;
			// 
			// label5
			// 
			this.label5.BackColor = SystemColors.Window;
			this.label5.Dock = DockStyle.Right;
			this.label5.Location = new Point(244, 0);
			this.label5.Name = "label5";
			this.label5.Size = new Size(3, 244);
			this.label5.TabIndex = 7;
			// 
			// listBox1
			// 
			this.listBox1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.listBox1.Font = new Font("Tahoma", 9.75f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
			this.listBox1.FormattingEnabled = true;
			this.listBox1.IntegralHeight = false;
			this.listBox1.ItemHeight = 16;
			this.listBox1.Location = new Point(5, 27);
			this.listBox1.Name = "listBox1";
			this.listBox1.ScrollAlwaysVisible = true;
			this.listBox1.Size = new Size(234, 212);
			this.listBox1.Sorted = true;
			this.listBox1.TabIndex = 1;
			this.listBox1.MouseDoubleClick += new MouseEventHandler(this.listBox_MouseDoubleClick);
			this.listBox1.SelectedIndexChanged += new EventHandler(this.listBox1_SelectedIndexChanged);
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new Point(5, 8);
			this.label2.Name = "label2";
			this.label2.Size = new Size(138, 13);
			this.label2.TabIndex = 0;
			this.label2.Text = "Select an item from the list:";
			// 
			// tabPage2
			// 
			this.tabPage2.BackColor = Color.LightSteelBlue;
			this.tabPage2.Controls.Add(this.gaugePanel2);
			this.tabPage2.Controls.Add(this.panel2);
			this.tabPage2.Location = new Point(4, 22);
			this.tabPage2.Name = "tabPage2";
			this.tabPage2.Size = new Size(508, 244);
			this.tabPage2.TabIndex = 1;
			this.tabPage2.Text = "Linear Horizontal";
			this.tabPage2.UseVisualStyleBackColor = true;
			// 
			// gaugePanel2
			// 
			this.gaugePanel2.BackColor = SystemColors.Window;
			this.gaugePanel2.BorderStyle = BorderStyle.FixedSingle;
			this.gaugePanel2.Dock = DockStyle.Fill;
			this.gaugePanel2.Location = new Point(247, 0);
			this.gaugePanel2.Name = "gaugePanel2";
			this.gaugePanel2.Size = new Size(261, 244);
			this.gaugePanel2.TabIndex = 1;
			// 
			// panel2
			// 
			this.panel2.Controls.Add(this.listBox2);
			this.panel2.Controls.Add(this.label10);
			this.panel2.Controls.Add(this.label7);
			this.panel2.Dock = DockStyle.Left;
			this.panel2.Location = new Point(0, 0);
			this.panel2.Name = "panel2";
			this.panel2.Size = new Size(247, 244);
			this.panel2.TabIndex = 0;
			// 
			// listBox2
			// 
			this.listBox2.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.listBox2.Font = new Font("Tahoma", 9.75f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
			this.listBox2.FormattingEnabled = true;
			this.listBox2.IntegralHeight = false;
			this.listBox2.ItemHeight = 16;
			this.listBox2.Location = new Point(5, 27);
			this.listBox2.Name = "listBox2";
			this.listBox2.ScrollAlwaysVisible = true;
			this.listBox2.Size = new Size(234, 212);
			this.listBox2.Sorted = true;
			this.listBox2.TabIndex = 1;
			this.listBox2.MouseDoubleClick += new MouseEventHandler(this.listBox_MouseDoubleClick);
			this.listBox2.SelectedIndexChanged += new EventHandler(this.listBox2_SelectedIndexChanged);
			// 
			// label10
			// 
			this.label10.AutoSize = true;
			this.label10.Location = new Point(5, 8);
			this.label10.Name = "label10";
			this.label10.Size = new Size(138, 13);
			this.label10.TabIndex = 0;
			this.label10.Text = "Select an item from the list:";
			// 
			// label7
			// 
			this.label7.BackColor = SystemColors.Window;
			this.label7.Dock = DockStyle.Right;
			this.label7.Location = new Point(244, 0);
			this.label7.Name = "label7";
			this.label7.Size = new Size(3, 244);
			this.label7.TabIndex = 1;
			// 
			// tabPage3
			// 
			this.tabPage3.BackColor = Color.LightSteelBlue;
			this.tabPage3.Controls.Add(this.gaugePanel3);
			this.tabPage3.Controls.Add(this.panel4);
			this.tabPage3.Location = new Point(4, 22);
			this.tabPage3.Name = "tabPage3";
			this.tabPage3.Size = new Size(508, 244);
			this.tabPage3.TabIndex = 2;
			this.tabPage3.Text = "Linear Vertical";
			this.tabPage3.UseVisualStyleBackColor = true;
			// 
			// gaugePanel3
			// 
			this.gaugePanel3.BackColor = SystemColors.Window;
			this.gaugePanel3.BorderStyle = BorderStyle.FixedSingle;
			this.gaugePanel3.Dock = DockStyle.Fill;
			this.gaugePanel3.Location = new Point(247, 0);
			this.gaugePanel3.Name = "gaugePanel3";
			this.gaugePanel3.Size = new Size(261, 244);
			this.gaugePanel3.TabIndex = 1;
			// 
			// panel4
			// 
			this.panel4.Controls.Add(this.listBox3);
			this.panel4.Controls.Add(this.label17);
			this.panel4.Controls.Add(this.label6);
			this.panel4.Dock = DockStyle.Left;
			this.panel4.Location = new Point(0, 0);
			this.panel4.Name = "panel4";
			this.panel4.Size = new Size(247, 244);
			this.panel4.TabIndex = 0;
			// 
			// listBox3
			// 
			this.listBox3.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.listBox3.Font = new Font("Tahoma", 9.75f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
			this.listBox3.FormattingEnabled = true;
			this.listBox3.IntegralHeight = false;
			this.listBox3.ItemHeight = 16;
			this.listBox3.Location = new Point(5, 27);
			this.listBox3.Name = "listBox3";
			this.listBox3.ScrollAlwaysVisible = true;
			this.listBox3.Size = new Size(234, 212);
			this.listBox3.Sorted = true;
			this.listBox3.TabIndex = 1;
			this.listBox3.MouseDoubleClick += new MouseEventHandler(this.listBox_MouseDoubleClick);
			this.listBox3.SelectedIndexChanged += new EventHandler(this.listBox3_SelectedIndexChanged);
			// 
			// label17
			// 
			this.label17.AutoSize = true;
			this.label17.Location = new Point(5, 8);
			this.label17.Name = "label17";
			this.label17.Size = new Size(138, 13);
			this.label17.TabIndex = 0;
			this.label17.Text = "Select an item from the list:";
			// 
			// label6
			// 
			this.label6.BackColor = SystemColors.Window;
			this.label6.Dock = DockStyle.Right;
			this.label6.Location = new Point(244, 0);
			this.label6.Name = "label6";
			this.label6.Size = new Size(3, 244);
			this.label6.TabIndex = 0;
			// 
			// groupComboBox
			// 
			this.groupComboBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.groupComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			this.groupComboBox.FormattingEnabled = true;
			this.groupComboBox.Location = new Point(360, 5);
			this.groupComboBox.MaxDropDownItems = 12;
			this.groupComboBox.Name = "groupComboBox";
			this.groupComboBox.Size = new Size(164, 21);
			this.groupComboBox.TabIndex = 1;
			this.groupComboBox.SelectedIndexChanged += new EventHandler(this.groupComboBox_SelectedIndexChanged);
			// 
			// captionLabel
			// 
			this.captionLabel.ForeColor = SystemColors.Window;
			this.captionLabel.Location = new Point(306, 9);
			this.captionLabel.Name = "captionLabel";
			this.captionLabel.Size = new Size(52, 15);
			this.captionLabel.TabIndex = 0;
			this.captionLabel.Text = "Theme*";
			this.captionLabel.TextAlign = ContentAlignment.TopCenter;
			// 
			// hintLabel
			// 
			this.hintLabel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.hintLabel.ForeColor = SystemColors.Window;
			this.hintLabel.Location = new Point(390, 287);
			this.hintLabel.Name = "hintLabel";
			this.hintLabel.Size = new Size(130, 15);
			this.hintLabel.TabIndex = 10;
			this.hintLabel.Text = "*themes are subfolders";
			this.hintLabel.TextAlign = ContentAlignment.TopCenter;
			// 
			// NewGaugeForm
			// 
			this.AcceptButton = this.okButton;
			this.AutoScaleDimensions = new SizeF(96f, 96f);
			this.AutoScaleMode = AutoScaleMode.Dpi;
			this.BackColor = Color.FromArgb(53, 72, 105);
			this.CancelButton = this.cancelButton;
			this.ClientSize = new Size(532, 338);
			this.Controls.Add(this.groupComboBox);
			this.Controls.Add(this.captionLabel);
			this.Controls.Add(this.tabs);
			this.Controls.Add(this.pathLabel);
			this.Controls.Add(this.resetButton);
			this.Controls.Add(this.pathButton);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.hintLabel);
			this.Font = new Font("Tahoma", 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
			this.Icon = (Icon)resources.GetObject("$this.Icon");
			this.MinimizeBox = false;
			this.MinimumSize = new Size(548, 376);
			this.Name = "NewGaugeForm";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = SizeGripStyle.Show;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "New Gauge Gallery";
			this.Shown += new EventHandler(this.NewGaugeForm_Shown);
			this.FormClosed += new FormClosedEventHandler(this.NewGaugeForm_FormClosed);
			this.tabs.ResumeLayout(false);
			this.tabPage1.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.tabPage2.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.panel2.PerformLayout();
			this.tabPage3.ResumeLayout(false);
			this.panel4.ResumeLayout(false);
			this.panel4.PerformLayout();
			this.ResumeLayout(false);
		}

		#endregion
	}
}
