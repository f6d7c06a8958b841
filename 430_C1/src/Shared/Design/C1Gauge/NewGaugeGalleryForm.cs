/*
 * Lets the user pick a radial or linear gauge template and returns a new gauge built from it. The
 * constructor indexes the embedded template resources once, and each time the dialog is shown it
 * reads a saved templates folder from the per-user registry. The built-in or folder items are then
 * split into groups for the combo box and into two lists, one per tab. Each list change loads the
 * chosen template into a preview gauge. OK creates a new gauge through the designer host, loads
 * the same template into it and closes the dialog; on close, the folder choice is saved back to
 * the registry.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using System.IO;
using System.Xml;
using System.Collections.Generic;
using System.Reflection;
using Microsoft.Win32;
using C1.Shared.Design.C1Gauge;

namespace C1.Shared.Design.C1Gauge
{
	internal partial class NewGaugeGalleryForm : Form
	{
        /// <summary>
        /// One form is kept for the whole process, so the folder, the group lists and the last
        /// chosen item carry over from one ShowGallery call to the next.
        /// </summary>
        private static NewGaugeGalleryForm _instance = null;
        private IDesignerHost _host =  null;
        private C1.Win.C1Gauge.C1GaugeBase _gaugeBase = null;
        private object _radialGauge = null;
        private object _radialContainer = null;
        private object _linearGauge = null;
        private object _linearContainer = null;

        /// <summary>
        /// Shows the shared form modally with the given designer host and returns the gauge that
        /// OKButton_Click stored, or null when the dialog ends any other way. The host may be null,
        /// in which case the gauge is created directly rather than as a designer component.
        /// </summary>
        public static C1.Win.C1Gauge.C1GaugeBase ShowGallery(IDesignerHost host)
        {
            C1.Win.C1Gauge.C1GaugeBase gaugeBase = null;
            if (_instance == null)
                _instance = new NewGaugeGalleryForm();
            _instance._host = host;
            if (_instance.ShowDialog() == DialogResult.OK)
                gaugeBase = _instance._gaugeBase;
            // Clearing these keeps the returned gauge and the host from staying referenced by the
            // static instance after the call.
            _instance._gaugeBase = null;
            _instance._host = null;
            return gaugeBase;
        }

        /// <summary>
        /// Starts as the folder of the executing assembly; after a folder is chosen or read from
        /// the registry it holds the templates folder.
        /// </summary>
        Assembly _assembly = null;
        string _dir = null;
        /// <summary>
        /// Items and groups for the current source (built-in or folder); rebuilt by the
        /// parameterless UpdateDataFromFile.
        /// </summary>
        List<GalleryItem> _allItems = new List<GalleryItem>();
        List<string> _allGroups = new List<string>();
        /// <summary>
        /// Built-in items and sorted groups, filled once in the constructor and copied into the
        /// lists above whenever the built-in gallery is active.
        /// </summary>
        List<GalleryItem> _builtInItems = new List<GalleryItem>();
        List<string> _builtInGroups = new List<string>();
        /// <summary>
        /// Tab, group and item name of the last template accepted with OK; a tab index of -1 means
        /// there is nothing to restore.
        /// </summary>
        int _oldTabIndex = -1;
        string _oldGroup = null;
        string _oldFileName = null;
        bool _builtInGallery = false;
        /// <summary>
        /// Set while restoring a selection so that refilling the lists does not trigger both
        /// preview loads too early.
        /// </summary>
        bool _dontUpdateGaugeImage = false;
        /// <summary>
        /// Guard flag: while true, the list and combo event handlers return without doing anything,
        /// so programmatic changes to SelectedIndex don't cascade into refills or preview loads.
        /// </summary>
        bool _suspendUpdate = false;

        /// <summary>
        /// Builds the controls, applies localized texts, adds the two preview gauges and indexes
        /// the embedded templates.
        /// </summary>
        public NewGaugeGalleryForm()
		{
			InitializeComponent();

			_okButton.Text = Win.C1Gauge.Localization.DesignStrings.Form.OK;
			_cancelButton.Text = Win.C1Gauge.Localization.DesignStrings.Form.Cancel;
			_pathLabel.Text = Win.C1Gauge.Localization.DesignStrings.Form.TheBuiltInGallery;
			_resetButton.Text = Win.C1Gauge.Localization.DesignStrings.Form.BuiltInGallery;
			_pathButton.Text = Win.C1Gauge.Localization.DesignStrings.Form.ChangePath;
			_tabPage1.Text = Win.C1Gauge.Localization.DesignStrings.Form.RadialGauges;
			_label2.Text = Win.C1Gauge.Localization.DesignStrings.Form.SelectItem;
			_tabPage2.Text = Win.C1Gauge.Localization.DesignStrings.Form.LinearGauges;
			_label10.Text = Win.C1Gauge.Localization.DesignStrings.Form.SelectItem;
			_captionLabel.Text = Win.C1Gauge.Localization.DesignStrings.Form.ItemGroup;
			_hintLabel.Text = Win.C1Gauge.Localization.DesignStrings.Form.GroupsAreSubfolders;
			this.Text = Win.C1Gauge.Localization.DesignStrings.Form.NewGaugeGallery;

            // Without visual styles the buttons take the standard control color instead of the
            // form's dark background.
            if (!VisualStyleInformation.IsEnabledByUser)
            {
                Color color = Color.FromKnownColor(KnownColor.Control);
                _okButton.BackColor = color;
                _cancelButton.BackColor = color;
                _resetButton.BackColor = color;
                _pathButton.BackColor = color;
            }

            // Each preview is a C1Gauge holding a single gauge and filling its tab's placeholder
            // panel; double-clicking it works like OK. Background and foreground caching are
            // turned off on both previews.
            C1.Win.C1Gauge.C1Gauge gaugePanel1 = new C1.Win.C1Gauge.C1Gauge();
            C1.Win.C1Gauge.C1RadialGauge radialGauge = new C1.Win.C1Gauge.C1RadialGauge();
            gaugePanel1.Dock = DockStyle.Fill;
            gaugePanel1.CacheBackground = false;
            gaugePanel1.CacheForeground = false;
            gaugePanel1.Gauges.Add(radialGauge);
            gaugePanel1.DoubleClick += new EventHandler(this.OKButton_Click);
            _gaugePanel1.Controls.Add(gaugePanel1);
            _radialGauge = radialGauge;
            _radialContainer = gaugePanel1;

            C1.Win.C1Gauge.C1Gauge gaugePanel2 = new C1.Win.C1Gauge.C1Gauge();
            C1.Win.C1Gauge.C1LinearGauge linearGauge = new C1.Win.C1Gauge.C1LinearGauge();
            gaugePanel2.Dock = DockStyle.Fill;
            gaugePanel2.CacheBackground = false;
            gaugePanel2.CacheForeground = false;
            gaugePanel2.Gauges.Add(linearGauge);
            gaugePanel2.DoubleClick += new EventHandler(this.OKButton_Click);
            _gaugePanel2.Controls.Add(gaugePanel2);
            _linearGauge = linearGauge;
            _linearContainer = gaugePanel2;

            // Only manifest resources under the gauge prefix are considered, and of those only the
            // ones whose XML root is radialGauge or linearGauge.
            _assembly = Assembly.GetExecutingAssembly();
            _dir = Path.GetDirectoryName(_assembly.Location);
            string[] names = _assembly.GetManifestResourceNames();
            int nameFragmentLength = "C1.Win.C1Gauge.Gauges.".Length;
            for (int i = 0; i < names.Length; i++)
            {
                string name = names[i];
                if (name.StartsWith("C1.Win.C1Gauge.Gauges."))
                {
                    try
                    {
                        Stream stream = _assembly.GetManifestResourceStream(name);
                        int tabIndex = GetGaugeType(stream);
                        if (tabIndex >= 0)
                        {
                            // Drops the prefix and the last four characters; the part before the
                            // first dot is the group, with underscores turned into spaces. For
                            // example "C1.Win.C1Gauge.Gauges.My_Group.Dial.xml" becomes group "My
                            // Group" and item "Dial"; a name with no dot goes to the default
                            // group.
                            name = name.Substring(nameFragmentLength, name.Length - nameFragmentLength - 4);
                            int nameIndex = name.IndexOf('.');
                            string groupName;
                            if (nameIndex < 0)
                                groupName = GaugeDesignStrings.DefaultItemLabel;
                            else
                            {
                                groupName = name.Substring(0, nameIndex).Replace('_', ' ');
                                name = name.Substring(nameIndex + 1);
                            }
                            // The full resource name is kept as the path so the preview and OK can
                            // reopen it with GetManifestResourceStream.
                            _builtInItems.Add(new GalleryItem(names[i], name, groupName, tabIndex));
                            AddGroup(groupName);
                        }
                    }
                    catch
                    {
                    }
                }
            }
            // At this point _allGroups holds only built-in groups, so this takes a sorted snapshot
            // of them for later reuse.
            _builtInGroups.AddRange(_allGroups);
            _builtInGroups.Sort();
        }

        /// <summary>
        /// Runs each time the dialog appears: picks the gallery source from the registry, refills
        /// the data and, if an item was accepted before, tries to reselect it.
        /// </summary>
        private void NewGauge_Shown(object sender, EventArgs e)
        {
            string path = null;
            RegistryKey rk = null;
            try
            {
                // Any registry error is ignored and leaves path null, which selects the built-in
                // gallery.
                rk = Registry.CurrentUser.OpenSubKey(@"Software\VelteNor\C1Gauge", false);
                if (rk != null)
                    path = rk.GetValue("TemplatesPath") as string;
            }
            catch
            {
            }
            if (rk != null)
                rk.Close();

            if (string.IsNullOrEmpty(path))
                _builtInGallery = true;
            else
            {
                _builtInGallery = false;
                _dir = path;
            }

            UpdateDataFromFile();

            // _oldTabIndex comes from gaugeKind, so only 0 or 1 reach here and list is set.
            if (_oldTabIndex >= 0)
            {
                ListBox list = null;
                switch (_oldTabIndex)
                {
                    case 0: list = _listBox1; break;
                    case 1: list = _listBox2; break;
                }
                for (int j = 0; j < _allGroups.Count; j++)
                {
                    // Order matters here: select the group silently, refill the lists without
                    // previews, switch to the saved tab, select the saved item silently, and only
                    // then load both previews once.
                    if (_allGroups[j] == _oldGroup)
                    {
                        _suspendUpdate = true;
                        _groupComboBox.SelectedIndex = j;
                        _suspendUpdate = false;
                        _dontUpdateGaugeImage = true;
                        UpdateDataFromFile(null, EventArgs.Empty);
                        _dontUpdateGaugeImage = false;
                        _tabs.SelectedIndex = _oldTabIndex;
                        for (int i = 0; i < list.Items.Count; i++)
                        {
                            if (((GalleryItem)list.Items[i]).itemName == _oldFileName)
                            {
                                _suspendUpdate = true;
                                list.SelectedIndex = i;
                                _suspendUpdate = false;
                                break;
                            }
                        }
                        ShowRadialGaugeImage(null, EventArgs.Empty);
                        ShowLinearGaugeImage(null, EventArgs.Empty);
                        list.Focus();
                        return;
                    }
                }
                // The saved group no longer exists in the current source, so the lists are filled
                // for the group that UpdateDataFromFile() selected, which is the first one.
                UpdateDataFromFile(null, EventArgs.Empty);
            }
            _tabs.Focus();
        }

        /// <summary>
        /// Saves the folder path when a folder is in use, or removes the saved value when the
        /// built-in gallery is active, so the next Shown starts from the same source.
        /// </summary>
        private void NewGauge_FormClosed(object sender, FormClosedEventArgs e)
        {
            RegistryKey rk = null;
            try
            {
                if (!_builtInGallery)
                {
                    rk = Registry.CurrentUser.CreateSubKey(@"Software\VelteNor\C1Gauge");
                    if (rk != null)
                        rk.SetValue("TemplatesPath", _dir);
                }
                else
                {
                    rk = Registry.CurrentUser.OpenSubKey(@"Software\VelteNor\C1Gauge", true);
                    if (rk != null)
                        rk.DeleteValue("TemplatesPath", false);
                }
            }
            catch
            {
            }
            if (rk != null)
                rk.Close();
        }

        /// <summary>
        /// Switches to a user-picked folder; the remembered selection is dropped because it may not
        /// exist there.
        /// </summary>
        private void PathButton_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog form = new FolderBrowserDialog())
            {
                form.RootFolder = Environment.SpecialFolder.MyComputer;
                form.SelectedPath = _dir;
                form.ShowNewFolderButton = false;
                form.Description = Win.C1Gauge.Localization.DesignStrings.Misc.SelectTemplatesFolder;
                if (form.ShowDialog() == DialogResult.OK)
                {
                    _builtInGallery = false;
                    _dir = form.SelectedPath;
                    _oldTabIndex = -1;
                    UpdateDataFromFile();
                }
            }
        }

        /// <summary>
        /// Returns to the built-in gallery and forgets the remembered selection.
        /// </summary>
        private void ResetButton_Click(object sender, EventArgs e)
        {
            _builtInGallery = true;
            _oldTabIndex = -1;
            UpdateDataFromFile();
        }

        /// <summary>
        /// Rebuilds _allItems and _allGroups from the current source and refills the group combo
        /// with the first group selected. The lists are filled here only when no previous selection
        /// is being restored; otherwise NewGauge_Shown fills them after it picks the saved group.
        /// </summary>
        private void UpdateDataFromFile()
        {
            _allItems.Clear();
            _allGroups.Clear();
            _resetButton.Enabled = !_builtInGallery;
            if (_builtInGallery)
            {
                _pathLabel.Text = GaugeDesignStrings.BuiltInGalleryLabel;
                _allItems.AddRange(_builtInItems);
                _allGroups.AddRange(_builtInGroups);
            }
            else
            {
                _pathLabel.Text = _dir;
                if (Directory.Exists(_dir))
                {
                    // XML files directly in the folder go to the default group; each direct
                    // subfolder's name becomes a group of its own.
                    AddItemsFromDirectory(_dir, GaugeDesignStrings.DefaultItemLabel);
                    string[] groupDirs = null;
                    try
                    {
                        groupDirs = Directory.GetDirectories(_dir, "*", SearchOption.TopDirectoryOnly);
                    }
                    catch
                    {
                    }
                    if (groupDirs != null)
                    {
                        for (int i = 0; i < groupDirs.Length; i++)
                        {
                            string dir = groupDirs[i];
                            // The group name is the text after the last backslash, e.g.
                            // "C:\Templates\Dials" gives "Dials".
                            int index = dir.LastIndexOf('\\');
                            if (index > 0)
                                AddItemsFromDirectory(dir, dir.Substring(index + 1));
                        }
                    }
                    // Only folder groups need sorting here; the built-in groups were sorted in the
                    // constructor.
                    _allGroups.Sort();
                }
            }
            // Prevents the combo's SelectedIndexChanged from refilling the lists while items are
            // being replaced.
            _suspendUpdate = true;
            _groupComboBox.Items.Clear();
            if (_allGroups.Count == 0)
                _groupComboBox.SelectedIndex = -1;
            else
            {
                for (int i = 0; i < _allGroups.Count; i++)
                    _groupComboBox.Items.Add(_allGroups[i]);
                _groupComboBox.SelectedIndex = 0;
            }
            _suspendUpdate = false;
            if (_oldTabIndex < 0)
                UpdateDataFromFile(null, EventArgs.Empty);
        }

        /// <summary>
        /// Adds every readable gauge XML file in the folder (not its subfolders) under the given
        /// group. A group is registered only when at least one of its files is accepted, so empty
        /// or non-gauge folders don't appear in the combo; unreadable folders or files are skipped
        /// silently.
        /// </summary>
        private void AddItemsFromDirectory(string dir, string group)
        {
            string[] names = null;
            try
            {
                names = Directory.GetFiles(dir, "*.xml", SearchOption.TopDirectoryOnly);
            }
            catch
            {
                return;
            }
            for (int i = 0; i < names.Length; i++)
            {
                string path = names[i];
                try
                {
                    FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read);
                    int tabIndex = GetGaugeType(stream);
                    if (tabIndex >= 0)
                    {
                        string fileName = Path.GetFileNameWithoutExtension(path);
                        _allItems.Add(new GalleryItem(path, fileName, group, tabIndex));
                        AddGroup(group);
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Returns 0 for a radialGauge root element, 1 for linearGauge and -1 for anything else.
        /// The stream is always closed, even on error, and parse exceptions are passed on to the
        /// caller.
        /// </summary>
        private int GetGaugeType(Stream stream)
        {
            int tabIndex = -1;
            XmlReader xmlReader = null;
            try
            {
                xmlReader = XmlReader.Create(stream);
                xmlReader.MoveToContent();
                string name = xmlReader.Name;
                if (name == "radialGauge")
                    tabIndex = 0;
                else if (name == "linearGauge")
                    tabIndex = 1;
            }
            finally
            {
                if (xmlReader != null)
                    xmlReader.Close();
                stream.Close();
            }
            return tabIndex;
        }

        /// <summary>
        /// Adds the group only if it isn't already present, keeping first-seen order; sorting is
        /// left to the callers.
        /// </summary>
        private void AddGroup(string group)
        {
            for (int j = _allGroups.Count - 1; j >= 0; j--)
            {
                if (_allGroups[j] == group)
                    return;
            }
            _allGroups.Add(group);
        }

        /// <summary>
        /// Combo handler that fills both lists with the selected group's items after a leading
        /// EmptyItem, which stands for a blank gauge.
        /// </summary>
        private void UpdateDataFromFile(object sender, EventArgs e)
        {
            if (!_suspendUpdate)
            {
                _suspendUpdate = true;
                _listBox1.Items.Clear();
                _listBox1.Items.Add(GalleryItem.EmptyItem);
                _listBox2.Items.Clear();
                _listBox2.Items.Add(GalleryItem.EmptyItem);
                int groupIndex = _groupComboBox.SelectedIndex;
                if (groupIndex >= 0)
                {
                    string group = _allGroups[groupIndex];
                    for (int i = 0; i < _allItems.Count; i++)
                    {
                        GalleryItem item = _allItems[i];
                        if (item.groupName == group)
                        {
                            switch (item.gaugeKind)
                            {
                                case 0:
                                    _listBox1.Items.Add(item);
                                    break;
                                case 1:
                                    _listBox2.Items.Add(item);
                                    break;
                            }
                        }
                    }
                }
                // Counts exclude the EmptyItem; each list selects index 1 when it has real items
                // and index 0 otherwise.
                int gc1 = _listBox1.Items.Count - 1;
                int gc2 = _listBox2.Items.Count - 1;
                _listBox1.SelectedIndex = gc1 > 0 ? 1 : 0;
                _listBox2.SelectedIndex = gc2 > 0 ? 1 : 0;
                // If the current tab has no items for this group but the other tab does, the other
                // tab is shown; e.g. a group with 0 radial and 3 linear items switches to the
                // linear tab.
                switch (_tabs.SelectedIndex)
                {
                    case 0:
                        if (gc1 == 0 && gc2 > 0)
                            _tabs.SelectedIndex = 1;
                        break;
                    case 1:
                        if (gc2 == 0 && gc1 > 0)
                            _tabs.SelectedIndex = 0;
                        break;
                }
                // Cleared before the previews so that ShowRadialGaugeImage and
                // ShowLinearGaugeImage are not blocked by the guard.
                _suspendUpdate = false;
                if (!_dontUpdateGaugeImage)
                {
                    ShowRadialGaugeImage(null, EventArgs.Empty);
                    ShowLinearGaugeImage(null, EventArgs.Empty);
                    // sender is non-null only when the combo itself raised the change, so
                    // programmatic refills don't move the focus.
                    if (sender != null)
                        _groupComboBox.Focus();
                }
            }
        }

        /// <summary>
        /// Index 0 resets the preview to a default gauge, a positive index loads that item's
        /// template, and -1 leaves the preview as it is. A template that fails to load also resets
        /// the preview rather than raising an error.
        /// </summary>
        private void ShowRadialGaugeImage(object sender, EventArgs e)
        {
            if (!_suspendUpdate)
            {
                int index = _listBox1.SelectedIndex;
                C1.Win.C1Gauge.C1RadialGauge gauge = (C1.Win.C1Gauge.C1RadialGauge)_radialGauge;
                if (index == 0)
                    gauge.Reset();
                else if (index > 0)
                {
                    try
                    {
                        string path = ((GalleryItem)_listBox1.Items[index]).resourcePath;
                        // Built-in items hold a manifest resource name; folder items hold a file
                        // path.
                        if (_builtInGallery)
                            gauge.Load(_assembly.GetManifestResourceStream(path));
                        else
                            gauge.Load(path);
                    }
                    catch
                    {
                        gauge.Reset();
                    }
                }
            }
        }

        /// <summary>
        /// Same steps as ShowRadialGaugeImage, for the linear list and preview.
        /// </summary>
        private void ShowLinearGaugeImage(object sender, EventArgs e)
        {
            if (!_suspendUpdate)
            {
                int index = _listBox2.SelectedIndex;
                C1.Win.C1Gauge.C1LinearGauge gauge = (C1.Win.C1Gauge.C1LinearGauge)_linearGauge;
                if (index == 0)
                    gauge.Reset();
                else if (index > 0)
                {
                    try
                    {
                        string path = ((GalleryItem)_listBox2.Items[index]).resourcePath;
                        if (_builtInGallery)
                            gauge.Load(_assembly.GetManifestResourceStream(path));
                        else
                            gauge.Load(path);
                    }
                    catch
                    {
                        gauge.Reset();
                    }
                }
            }
        }

        /// <summary>
        /// Only a double-click on an actual item accepts; clicks on the empty area below the items
        /// are ignored.
        /// </summary>
        private void ItemInList_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (((ListBox)sender).IndexFromPoint(e.X, e.Y) != -1)
                OKButton_Click(sender, EventArgs.Empty);
        }

        /// <summary>
        /// Creates a new gauge of the current tab's kind and, for a positive index, loads the
        /// selected template into it. Index 0 yields a default gauge with nothing loaded. If
        /// loading fails, the error is shown, the new gauge is disposed and the dialog stays open.
        /// Only a loaded template is remembered for the next showing.
        /// </summary>
        private void OKButton_Click(object sender, EventArgs e)
        {
            int index;
            GalleryItem item = null;
            switch (_tabs.SelectedIndex)
            {
                case 0:
                    index = _listBox1.SelectedIndex;
                    if (index < 0)
                        return;
                    C1.Win.C1Gauge.C1RadialGauge radialGauge = GetRadialGauge();
                    if (index > 0)
                    {
                        try
                        {
                            item = (GalleryItem)_listBox1.Items[index];
                            if (_builtInGallery)
                                radialGauge.Load(_assembly.GetManifestResourceStream(item.resourcePath));
                            else
                                radialGauge.Load(item.resourcePath);
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show(ex.Message, "New Radial Gauge");
                            radialGauge.Dispose();
                            return;
                        }
                    }
                    SetGauge(radialGauge);
                    break;
                case 1:
                    index = _listBox2.SelectedIndex;
                    if (index < 0)
                        return;
                    C1.Win.C1Gauge.C1LinearGauge linearGauge = GetLinearGauge();
                    if (index > 0)
                    {
                        try
                        {
                            item = (GalleryItem)_listBox2.Items[index];
                            if (_builtInGallery)
                                linearGauge.Load(_assembly.GetManifestResourceStream(item.resourcePath));
                            else
                                linearGauge.Load(item.resourcePath);
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show(ex.Message, "New Linear Gauge");
                            linearGauge.Dispose();
                            return;
                        }
                    }
                    SetGauge(linearGauge);
                    break;
            }
            if (item != null)
            {
                _oldTabIndex = item.gaugeKind;
                _oldGroup = item.groupName;
                _oldFileName = item.itemName;
            }
        }

        /// <summary>
        /// With a host, the gauge is created as a designer component so it belongs to the design
        /// surface; without one it is a plain instance.
        /// </summary>
        private C1.Win.C1Gauge.C1RadialGauge GetRadialGauge()
        {
            C1.Win.C1Gauge.C1RadialGauge gauge;
            if (_host != null)
                gauge = (C1.Win.C1Gauge.C1RadialGauge)_host.CreateComponent(typeof(C1.Win.C1Gauge.C1RadialGauge), null);
            else
                gauge = new C1.Win.C1Gauge.C1RadialGauge();
            return gauge;
        }
        
        private C1.Win.C1Gauge.C1LinearGauge GetLinearGauge()
        {
            C1.Win.C1Gauge.C1LinearGauge gauge;
            if (_host != null)
                gauge = (C1.Win.C1Gauge.C1LinearGauge)_host.CreateComponent(typeof(C1.Win.C1Gauge.C1LinearGauge), null);
            else
                gauge = new C1.Win.C1Gauge.C1LinearGauge();
            return gauge;
        }

        /// <summary>
        /// Setting DialogResult on a modal form closes it, so ShowDialog in ShowGallery returns OK
        /// and picks up _gaugeBase.
        /// </summary>
        private void SetGauge(C1.Win.C1Gauge.C1GaugeBase gaugeBase)
        {
            _gaugeBase = gaugeBase;
            this.DialogResult = DialogResult.OK;
        }

        #region ** class GalleryItem

        /// <summary>
        /// One gallery entry: resourcePath is a manifest resource name or a file path depending on
        /// the gallery source, and gaugeKind is the tab index returned by GetGaugeType.
        /// </summary>
        internal class GalleryItem
        {
            internal string resourcePath;
            internal string itemName;
            internal string groupName;
            internal int gaugeKind;

            internal GalleryItem(string path, string fileName, string group, int tabIndex)
            {
                resourcePath = path;
                itemName = fileName;
                groupName = group;
                gaugeKind = tabIndex;
            }

            /// <summary>
            /// The ListBox shows and sorts entries by this text.
            /// </summary>
            public override string ToString()
            {
                return itemName;
            }

            public override int GetHashCode()
            {
                return itemName.GetHashCode();
            }

            /// <summary>
            /// Shared entry placed in each list to offer a blank gauge; its null path and group and
            /// a kind of -1 keep it out of group matching.
            /// </summary>
            internal static GalleryItem EmptyItem = new GalleryItem(null, GaugeDesignStrings.EmptyItemLabel, null, -1);
        }
        #endregion
    }
}
