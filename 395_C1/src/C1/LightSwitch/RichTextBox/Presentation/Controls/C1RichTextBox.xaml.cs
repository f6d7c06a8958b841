/*
 * Hosts a rich text editor and its toolbar as a LightSwitch content visual, carrying designer-set
 * properties through to the inner editor. The constructor binds each dependency property to an
 * entry in the content item's Properties collection, and each change callback passes its new value
 * on to the editor, toolbar or spell checker. Most setup waits for the editor's first Loaded
 * event, which validates the license, saves the default visuals and applies read-only, toolbar and
 * spell-check settings in a fixed order. Spell-check dictionaries come from embedded .dct
 * resources in client assemblies and are cached in a static map shared by every instance.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using C1.Silverlight;
using C1.Silverlight.RichTextBox;
using C1.Silverlight.SpellChecker;
using Microsoft.LightSwitch.Presentation;
using Binding = System.Windows.Data.Binding;
using System.Windows.Media;

namespace C1.LightSwitch.RichTextBox.Presentation.Controls
{
    /// <summary>
    /// Control based on <see cref="C1RichTextBox" />.
    /// </summary>
    public partial class C1RichTextBox : UserControl, IContentVisual
    {
        #region Property / Dependency Property

        /// <summary>
        /// The value here decides which editor property, Text or Html, the data binding targets;
        /// see OnDataFormatPropertyChanged and BoundProperty.
        /// </summary>
        public static readonly DependencyProperty DataFormatProperty = DependencyProperty.Register("DataFormat", typeof(string), typeof(C1RichTextBox), new PropertyMetadata(OnDataFormatPropertyChanged));

        /// <summary>
        /// Defaults to the empty string, which SetDictionary treats as "Default".
        /// </summary>
        public static readonly DependencyProperty DictionaryProperty =
            DependencyProperty.Register("Dictionary", typeof(string), typeof(C1RichTextBox), new PropertyMetadata("", OnDictionaryPropertyChanged));

        public static readonly DependencyProperty AsYouTypeSpellCheckProperty =
            DependencyProperty.Register("AsYouTypeSpellCheck", typeof(bool), typeof(C1RichTextBox), new PropertyMetadata(OnAsYouTypeSpellCheckPropertyChanged));

        public static readonly DependencyProperty AcceptsTabProperty =
            DependencyProperty.Register("AcceptsTab", typeof(bool), typeof(C1RichTextBox), new PropertyMetadata(OnAcceptsTabPropertyChanged));

        public static readonly DependencyProperty AcceptsReturnProperty =
            DependencyProperty.Register("AcceptsReturn", typeof(bool), typeof(C1RichTextBox), new PropertyMetadata(OnAcceptsReturnPropertyChanged));

        public static readonly DependencyProperty IsReadOnlyProperty =
            DependencyProperty.Register("IsReadOnly", typeof(bool), typeof(C1RichTextBox), new PropertyMetadata(OnIsReadOnlyPropertyChanged));

        /// <summary>
        /// Registered under the name "ToolBarProperty"; the constructor binds it to the Properties
        /// entry ending in /ToolBar.
        /// </summary>
        public static readonly DependencyProperty ToolBarProperty =
            DependencyProperty.Register("ToolBarProperty", typeof(string), typeof(C1RichTextBox), new PropertyMetadata(OnToolBarPropertyChanged));

        public static readonly DependencyProperty C1LicenseProperty =
            DependencyProperty.Register("C1LicenseProperty", typeof(string), typeof(C1RichTextBox), new PropertyMetadata(string.Empty, OnC1LicensePropertyChanged));
        #endregion

        #region Fields

        /// <summary>
        /// Maps dictionary names to embedded resource streams. It is static, so the first instance
        /// that needs a dictionary fills it and every later instance reuses the same streams.
        /// </summary>
        static Dictionary<string, System.IO.Stream> s_dictionaries = new Dictionary<string, Stream>();
        /// <summary>
        /// License text read from the content item at first load and updated by
        /// OnC1LicensePropertyChanged.
        /// </summary>
        string _c1License;
        /// <summary>
        /// Limits the setup in RichTextBox_Loaded to one run, even if Loaded fires again.
        /// </summary>
        bool _loaded = false;
        /// <summary>
        /// Editor background and border as they were at first load, restored by SetReadOnly when
        /// read-only is turned off.
        /// </summary>
        System.Windows.Media.Brush _defalultRTBBackground;
        Thickness _defaultRTBBorder;
        /// <summary>
        /// Created on first use by the SpellChecker property.
        /// </summary>
        LandeRoChecker _spell;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="C1RichTextBox"/> control.
        /// </summary>
        public C1RichTextBox()
        {
            this.InitializeComponent();

            // Each path indexes the DataContext's Properties collection by a fixed key, so these
            // values follow the content item's designer settings.
            SetBinding(C1LicenseProperty, new Binding("Properties[C1.LightSwitch.RichTextBox:C1RichTextBox/C1LicenseProperty]"));
            SetBinding(AsYouTypeSpellCheckProperty, new Binding("Properties[C1.LightSwitch.RichTextBox:C1RichTextBox/AsYouTypeSpellCheck]"));
            SetBinding(DictionaryProperty, new Binding("Properties[C1.LightSwitch.RichTextBox:C1RichTextBox/Dictionary]"));
            SetBinding(AcceptsTabProperty, new Binding("Properties[C1.LightSwitch.RichTextBox:C1RichTextBox/AcceptsTab]"));
            SetBinding(AcceptsReturnProperty, new Binding("Properties[C1.LightSwitch.RichTextBox:C1RichTextBox/AcceptsReturn]"));
            SetBinding(IsReadOnlyProperty, new Binding("Properties[C1.LightSwitch.RichTextBox:C1RichTextBox/IsReadOnly]"));
            SetBinding(IsReadOnlyProperty, new Binding("Properties[C1.LightSwitch.RichTextBox:C1RichTextBox/ReadOnly]"));
            SetBinding(ToolBarProperty, new Binding("Properties[C1.LightSwitch.RichTextBox:C1RichTextBox/ToolBar]"));
            SetBinding(DataFormatProperty, new Binding("Properties[C1.LightSwitch.RichTextBox:C1RichTextBox/DataFormat]"));

            // Connects the toolbar to the editor it formats.
            Toolbar.RichTextBox = RichTextBox;

            // Further setup waits for Loaded, where it reads DataContext and the bound values.
            RichTextBox.Loaded += new RoutedEventHandler(RichTextBox_Loaded);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Scans every loaded assembly whose full name contains ".Client,", that is, whose simple
        /// name ends in .Client, and caches a stream for each matching .dct resource. Every
        /// resource under C1.LightSwitch.RichTextBox.Resources. maps to "Default", and any repeated
        /// key is overwritten, so the last resource scanned wins.
        /// </summary>
        private void SearchDictionaries()
        {
            dynamic domain = AppDomain.CurrentDomain;
            dynamic assemblies = domain.GetAssemblies();

            foreach (dynamic assembly in assemblies)
            {
                // The cast restores static typing for the rest of the loop.
                System.Reflection.Assembly asm = (System.Reflection.Assembly)assembly;
                if (asm.FullName.Contains(".Client,"))
                {
                    string[] resources = asm.GetManifestResourceNames();
                    foreach (var resource in resources)
                    {
                        string name = "";
                        // Example: "LightSwitchApplication.Resources.Custom.dct" splits on '.'
                        // into four parts, and part [2] gives the key "Custom.dct", which is what
                        // the Dictionary property must hold to select it. Resources starting with
                        // LandeRo_ keep their full name as the key.
                        if (resource.StartsWith("C1.LightSwitch.RichTextBox.Resources.") && resource.EndsWith(".dct"))
                            name = "Default";
                        else if (resource.StartsWith("LightSwitchApplication.Resources.") && resource.EndsWith(".dct"))
                            name = resource.Split('.')[2] + ".dct";
                        else if (resource.StartsWith("LandeRo_") && resource.EndsWith(".dct"))
                            name = resource;

                        if (name != "")
                        {
                            var stream = asm.GetManifestResourceStream(resource);
                            s_dictionaries[name] = stream;
                        }

                    }
                }
            }
        }

        /// <summary>
        /// Loads the named dictionary into the shared checker's main dictionary. An empty name
        /// selects "Default". The resource scan runs only while the cache is empty, so if nothing
        /// is found it runs again on every call. A missing key reports MissingResource, while a key
        /// whose stream is null is skipped without any report.
        /// </summary>
        private void SetDictionary(string name)
        {
            if (name == "")
                name = "Default";

            if (s_dictionaries.Count == 0)
                SearchDictionaries();

            if (s_dictionaries.ContainsKey(name))
            {
                var stream = s_dictionaries[name];
                if (stream != null)
                {
                    // A cached stream is shared across calls and instances and may already have
                    // been read to its end, so it is rewound before each load.
                    stream.Seek(0, System.IO.SeekOrigin.Begin);
                    if (!SpellChecker.MainDictionary.Load(stream))
                        DictionaryFailed(name, SpellChecker.MainDictionary.State);
                }
            }
            else
                DictionaryFailed(name, DictionaryState.MissingResource);
        }

        /// <summary>
        /// Reports a failure only while spell checking is attached to the editor, then detaches it
        /// from both editor and toolbar. With spell checking off, a failure goes unreported.
        /// </summary>
        private void DictionaryFailed(string name, DictionaryState state)
        {
            if (this.RichTextBox.SpellChecker != null)
            {
                string msg = string.Format("Dictionary resource in Client project failed to load: {0}.", state.ToString());
                System.Windows.MessageBox.Show(msg, name, MessageBoxButton.OK);
                SetSpellCheck(false);
            }
        }

        /// <summary>
        /// Editor and toolbar share the single checker from the SpellChecker property; passing
        /// false detaches it from both.
        /// </summary>
        private void SetSpellCheck(bool on)
        {
            Toolbar.SpellChecker = (on ? SpellChecker : null);
            RichTextBox.SpellChecker = (on ? SpellChecker : null);
        }

        /// <summary>
        /// Order matters here. The default background and border are saved before SetReadOnly can
        /// replace them. Read-only is applied before SetToolBarStyle, because toolbar visibility
        /// depends on RichTextBox.IsReadOnly. SetSpellCheck runs before SetDictionary, so a failed
        /// load is reported and turns spell checking back off.
        /// </summary>
        private void RichTextBox_Loaded(object sender, RoutedEventArgs e)
        {
            if (!_loaded)
            {
                _loaded = true;
                // Only when hosted by a content item does the control follow its IsEnabled changes
                // and run license validation.
                if (DataContext is IContentItem)
                {
                    IContentItem content = (IContentItem)this.DataContext;
                    content.PropertyChanged += new PropertyChangedEventHandler(content_PropertyChanged);

                    _c1License = (string)content.Properties["C1.LightSwitch.RichTextBox:C1RichTextBox/C1LicenseProperty"];
                    // Validate may disable the editor and arranges the evaluation dialog. An empty
                    // license counts as an evaluation.
                    C1NagScreen.Validate("VelteNor RichTextBox for LightSwitch", _c1License, this.RichTextBox);
                }

                _defalultRTBBackground = RichTextBox.Background;
                _defaultRTBBorder = RichTextBox.BorderThickness;

                // The toolbar copies the editor's enabled state, which Validate may just have
                // changed.
                Toolbar.IsEnabled = RichTextBox.IsEnabled;
                bool spellCheck = (bool)GetValue(AsYouTypeSpellCheckProperty);
                SetSpellCheck(spellCheck);

                RichTextBox.AcceptsReturn = (bool)GetValue(AcceptsReturnProperty);
                RichTextBox.AcceptsTab = (bool)GetValue(AcceptsTabProperty);
                RichTextBox.AcceptsTab = (bool)GetValue(AcceptsTabProperty);

                SetReadOnly((bool)GetValue(IsReadOnlyProperty));
                SetToolBarStyle((string)GetValue(ToolBarProperty));

                // The dictionary is loaded here only when spell checking starts on. Later
                // Dictionary changes still load it through OnDictionaryPropertyChanged.
                if (spellCheck)
                    SetDictionary((string)GetValue(DictionaryProperty));
            }
        }

        /// <summary>
        /// Keeps editor and toolbar enabled or disabled together with the content item; a null
        /// DataContext disables both.
        /// </summary>
        void content_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsEnabled")
            {
                IContentItem content = (IContentItem)DataContext;
                Toolbar.IsEnabled = RichTextBox.IsEnabled = (content != null ? content.IsEnabled : false);
            }
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Gets the <see cref="LandeRoChecker" />.
        /// </summary>
        private LandeRoChecker SpellChecker
        {
            // One checker per instance, created on first access and reused afterwards.
            get
            {
                if (_spell == null)
                    _spell = new LandeRoChecker();
                return _spell;
            }
        }
        /// <summary>Gets or sets a value indicating whether this control is read-only.</summary>
        /// <returns>A value of type <see cref="bool"/> indicating whether this control is read-only. The default value is false.</returns>
        public bool IsReadOnly
        {
            get { return (bool)GetValue(IsReadOnlyProperty); }
            set { SetValue(IsReadOnlyProperty, value); }
        }

        /// <summary>Gets the dependency property to which changes to the underlying data source are bound.</summary>
        /// <returns>A <see cref="DependencyProperty"/> indicating the property to which changes to the underlying data source are bound.</returns>
        public DependencyProperty BoundProperty
        {
            // Only an exact, case-sensitive "Text" selects TextProperty. Any other value,
            // including null, selects HtmlProperty.
            get
            {
                string dataFormat = (string)GetValue(DataFormatProperty);

                if (string.Compare(dataFormat, "Text") == 0)
                    return C1.Silverlight.RichTextBox.C1RichTextBox.TextProperty;
                else
                    return C1.Silverlight.RichTextBox.C1RichTextBox.HtmlProperty;
            }
        }
        #endregion

        #region Other member event handlers

        private static void OnDataFormatPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((C1RichTextBox)d).OnDataFormatPropertyChanged((string)e.OldValue, (string)e.NewValue);
        }

        /// <summary>
        /// Binds the editor to the data context's StringValue. The binding is one-way if the
        /// control is read-only at the moment of the change and two-way otherwise. Only "Text" and
        /// "Html" create a binding; any other value leaves the existing binding unchanged.
        /// </summary>
        private void OnDataFormatPropertyChanged(string oldValue, string newValue)
        {
            if (newValue != oldValue)
            {
                Binding b = new Binding("StringValue");
                b.Source = DataContext;
                // The mode is fixed when the binding is created, so a later IsReadOnly change does
                // not alter it.
                b.Mode = (bool)GetValue(IsReadOnlyProperty) ? System.Windows.Data.BindingMode.OneWay : System.Windows.Data.BindingMode.TwoWay;

                if (string.Compare(newValue, "Text") == 0)
                    RichTextBox.SetBinding(C1.Silverlight.RichTextBox.C1RichTextBox.TextProperty, b);
                else if (string.Compare(newValue, "Html") == 0)
                    RichTextBox.SetBinding(C1.Silverlight.RichTextBox.C1RichTextBox.HtmlProperty, b);
            }
        }

        private static void OnDictionaryPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((C1RichTextBox)d).OnDictionaryPropertyChanged((string)e.OldValue, (string)e.NewValue);
        }

        private void OnDictionaryPropertyChanged(string oldValue, string newValue)
        {
            // A change runs SetDictionary even when spell checking is off, loading the dictionary
            // into the shared checker.
            if (newValue != oldValue)
            {
                SetDictionary(newValue);
            }
        }

        private static void OnAsYouTypeSpellCheckPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((C1RichTextBox)d).OnAsYouTypeSpellCheckPropertyChanged((bool)e.OldValue, (bool)e.NewValue);
        }

        private void OnAsYouTypeSpellCheckPropertyChanged(bool oldValue, bool newValue)
        {

        }

        private static void OnAcceptsTabPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((C1RichTextBox)d).OnAcceptsTabPropertyChanged((bool)e.OldValue, (bool)e.NewValue);
        }

        /// <summary>
        /// Applied at once; RichTextBox_Loaded also copies the value at first load.
        /// </summary>
        private void OnAcceptsTabPropertyChanged(bool oldValue, bool newValue)
        {
            this.RichTextBox.AcceptsTab = newValue;
        }

        private static void OnAcceptsReturnPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((C1RichTextBox)d).OnAcceptsReturnPropertyChanged((bool)e.OldValue, (bool)e.NewValue);
        }

        private void OnAcceptsReturnPropertyChanged(bool oldValue, bool newValue)
        {
            this.RichTextBox.AcceptsReturn = newValue;
        }

        private static void OnIsReadOnlyPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((C1RichTextBox)d).OnIsReadOnlyPropertyChanged((bool)e.OldValue, (bool)e.NewValue);
        }

        private void OnIsReadOnlyPropertyChanged(bool oldValue, bool newValue)
        {
            SetReadOnly(newValue);
        }

        /// <summary>
        /// Read-only mode shows the text as plain content, with a transparent background, no border
        /// and the toolbar collapsed. Turning it off restores the visuals saved at first load and
        /// shows the toolbar again.
        /// </summary>
        private void SetReadOnly(bool value)
        {
            RichTextBox.IsReadOnly = value;
            if (value)
            {
                RichTextBox.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Transparent);
                RichTextBox.BorderThickness = new Thickness(0);

                Toolbar.Visibility = Visibility.Collapsed;
            }
            else
            {
                RichTextBox.Background = _defalultRTBBackground;
                RichTextBox.BorderThickness = _defaultRTBBorder;

                Toolbar.Visibility = Visibility.Visible;
            }
        }

        private static void OnToolBarPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((C1RichTextBox)d).OnToolBarPropertyChanged((string)e.OldValue, (string)e.NewValue);
        }

        /// <summary>
        /// "None" and "Simple" pick their own styles; any other value, null included, gets the rich
        /// style. The toolbar is collapsed when the style is None or the editor is read-only. For
        /// example, "Simple" on a read-only editor sets the simple style but keeps the toolbar
        /// hidden.
        /// </summary>
        private void SetToolBarStyle(string newValue)
        {
            if (newValue == "None")
            {
                Toolbar.Style = NoneToolBarTemplate;
            }
            else if (newValue == "Simple")
            {
                Toolbar.Style = SimpleToolBarTemplate;
            }
            else
            {
                Toolbar.Style = RichToolBarTemplate;
            }

            if (newValue == "None" || RichTextBox.IsReadOnly)
                Toolbar.Visibility = Visibility.Collapsed;
            else
                Toolbar.Visibility = Visibility.Visible;
        }

        private void OnToolBarPropertyChanged(string oldValue, string newValue)
        {
            if (newValue != oldValue)
                SetToolBarStyle(newValue);
        }
        #endregion

        #region IContentVisual Interface

        /// <summary>
        /// Gets the control.
        /// </summary>
        public object Control
        {
            // Returns the inner editor, not this user control.
            get { return RichTextBox; }
        }

        /// <summary>
        /// Initializes the control.
        /// </summary>
        public void Show()
        {
        }
        #endregion

        private static void OnC1LicensePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((C1RichTextBox)d).OnC1LicensePropertyChanged((string)e.OldValue, (string)e.NewValue);
        }

        /// <summary>
        /// Only stores the value. Validation ran at first load with the value read then, so a later
        /// change does not validate again.
        /// </summary>
        private void OnC1LicensePropertyChanged(string oldValue, string newValue)
        {
            _c1License = newValue;
        }
    }
}
