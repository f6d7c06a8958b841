// Written from the callers (TreeModel, C1TreeNode, C1TreeColumn, CustomContentPresenter): the style sets of the
// tree, its nodes and its cells, and the provider of their default values, which stand in no part. A style set
// holds one NodeSellaRex a state; the tree's set adds the check box, expand button and line settings.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using C1.Win.C1Themes.Shared;

namespace C1.Win.TreeView
{
    /// <summary>Look of the built-in check box images.</summary>
    public enum CheckBoxStyle
    {
        Default,
        Flat
    }

    /// <summary>Look of the built-in expand button images.</summary>
    public enum ExpandButtonStyle
    {
        PlusMinus,
        Triangle,
        /// <summary>The system tree view's glyphs (the data filter's property list): drawn as the triangle.</summary>
        TreeView,
        /// <summary>Pictures that the host draws in its own cells (the filter editor's tree): no built-in button is shown.</summary>
        Images
    }

    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class TreeNodeSellaRexs : INotifyPropertyChanged
    {
        private readonly NodeSellaRex[] _states;

        public TreeNodeSellaRexs()
        {
            _states = new NodeSellaRex[6];
            for (int i = 0; i < _states.Length; i++)
            {
                _states[i] = new NodeSellaRex();
            }
        }

        public NodeSellaRex Default { get { return _states[0]; } }
        public NodeSellaRex Hot { get { return _states[1]; } }
        public NodeSellaRex Selected { get { return _states[2]; } }
        public NodeSellaRex HotSelected { get { return _states[3]; } }
        public NodeSellaRex Disabled { get { return _states[4]; } }
        public NodeSellaRex UnfocusedSelected { get { return _states[5]; } }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>Relays the changes of the state styles as changes of this set.</summary>
        internal void BindStyles()
        {
            foreach (var s in _states)
            {
                s.PropertyChanged -= State_PropertyChanged;
                s.PropertyChanged += State_PropertyChanged;
            }
        }

        internal void UnbindStyles()
        {
            foreach (var s in _states)
            {
                s.PropertyChanged -= State_PropertyChanged;
            }
        }

        private void State_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged(e.PropertyName);
        }

        internal virtual void Merge(TreeNodeSellaRexs styles)
        {
            for (int i = 0; i < _states.Length; i++)
            {
                _states[i].Merge(styles._states[i]);
            }
        }

        /// <summary>Takes the given set as the defaults; with useTheme the values still at their defaults follow.</summary>
        internal virtual void SetDefaultStyles(TreeNodeSellaRexs styles, bool useTheme)
        {
            for (int i = 0; i < _states.Length; i++)
            {
                _states[i].SetDefaultStyle(styles._states[i], useTheme);
            }
        }

        internal virtual bool ShouldSerialize()
        {
            foreach (var s in _states)
            {
                if (s.ShouldSerialize())
                {
                    return true;
                }
            }
            return false;
        }

        internal virtual void ResetStyles()
        {
            foreach (var s in _states)
            {
                s.Reset();
            }
        }

        public override bool Equals(object obj)
        {
            var other = obj as TreeNodeSellaRexs;
            if (other == null)
            {
                return false;
            }
            for (int i = 0; i < _states.Length; i++)
            {
                if (!_states[i].Equals(other._states[i]))
                {
                    return false;
                }
            }
            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return "Styles of node";
        }
    }

    public class TreeViewStyles : TreeNodeSellaRexs
    {
        private CheckBoxStyle _checkBoxStyle;
        private ExpandButtonStyle _expandButtonStyle;
        private bool _showLines;
        private Color _linesColor = Color.Gray;
        private int _linesWidth = 1;
        private DashStyle _linesStyle = DashStyle.Dot;
        private int _border = 1;
        private Color _borderColor = SystemColors.ControlDark;
        private Font _font;
        private C1.Framework.Thickness _padding = new C1.Framework.Thickness(2);
        private C1.Framework.Thickness _margins = C1.Framework.Thickness.Empty;
        private int _corners;

        [DefaultValue(CheckBoxStyle.Default)]
        public CheckBoxStyle CheckBoxStyle
        {
            get { return _checkBoxStyle; }
            set { if (_checkBoxStyle != value) { _checkBoxStyle = value; OnPropertyChanged("CheckBoxStyle"); } }
        }

        [DefaultValue(ExpandButtonStyle.PlusMinus)]
        public ExpandButtonStyle ExpandButtonStyle
        {
            get { return _expandButtonStyle; }
            set { if (_expandButtonStyle != value) { _expandButtonStyle = value; OnPropertyChanged("ExpandButtonStyle"); } }
        }

        [DefaultValue(false)]
        public bool ShowLines
        {
            get { return _showLines; }
            set { if (_showLines != value) { _showLines = value; OnPropertyChanged("ShowLines"); } }
        }

        public Color LinesColor
        {
            get { return _linesColor; }
            set { if (_linesColor != value) { _linesColor = value; OnPropertyChanged("LinesColor"); } }
        }

        [DefaultValue(1)]
        public int LinesWidth
        {
            get { return _linesWidth; }
            set { if (_linesWidth != value) { _linesWidth = value; OnPropertyChanged("LinesWidth"); } }
        }

        [DefaultValue(DashStyle.Dot)]
        public DashStyle LinesStyle
        {
            get { return _linesStyle; }
            set { if (_linesStyle != value) { _linesStyle = value; OnPropertyChanged("LinesStyle"); } }
        }

        // Written from the callers (the data filter's FilterTreeView and PropertyDropDown): the frame and the cells'
        // font, padding, margins and corner radius, which NodeTreePanel gives its border and each row's cells.

        /// <summary>Width of the frame round the tree, in pixels (0: none).</summary>
        [DefaultValue(1)]
        public int Border
        {
            get { return _border; }
            set { if (_border != value) { _border = Math.Max(0, value); OnPropertyChanged("Border"); } }
        }

        public Color BorderColor
        {
            get { return _borderColor; }
            set { if (_borderColor != value) { _borderColor = value; OnPropertyChanged("BorderColor"); } }
        }

        /// <summary>Font of the nodes' text; null takes the control's.</summary>
        [DefaultValue(null)]
        public Font Font
        {
            get { return _font; }
            set { if (!Equals(_font, value)) { _font = value; OnPropertyChanged("Font"); } }
        }

        public C1.Framework.Thickness Padding
        {
            get { return _padding; }
            set { if (!_padding.Equals(value)) { _padding = value; OnPropertyChanged("Padding"); } }
        }

        public C1.Framework.Thickness Margins
        {
            get { return _margins; }
            set { if (!_margins.Equals(value)) { _margins = value; OnPropertyChanged("Margins"); } }
        }

        /// <summary>Radius of the corners of each cell's background.</summary>
        [DefaultValue(0)]
        public int Corners
        {
            get { return _corners; }
            set { if (_corners != value) { _corners = Math.Max(0, value); OnPropertyChanged("Corners"); } }
        }
    }

    /// <summary>
    /// Makes the default styles of the tree: the system colours, or those set with SetDefaultStyles, or those of
    /// the theme given with SetThemeProxy.
    /// </summary>
    internal class TreeStyleProvider
    {
        private TreeViewStyles _defaults;
        private C1ThemeProxy _themeProxy;

        public TreeViewStyles GetDefaultTreeViewStyles()
        {
            var styles = new TreeViewStyles();
            if (_defaults != null)
            {
                styles.Merge(_defaults);
                return styles;
            }
            styles.Default.BackColor = Color(@"Default\BackColor", SystemColors.Window);
            styles.Default.ForeColor = Color(@"Default\ForeColor", SystemColors.WindowText);
            styles.Hot.BackColor = Color(@"Hot\BackColor", SystemColors.ControlLight);
            styles.Hot.ForeColor = Color(@"Hot\ForeColor", SystemColors.WindowText);
            styles.Selected.BackColor = Color(@"Selected\BackColor", SystemColors.Highlight);
            styles.Selected.ForeColor = Color(@"Selected\ForeColor", SystemColors.HighlightText);
            styles.HotSelected.BackColor = Color(@"HotSelected\BackColor", SystemColors.Highlight);
            styles.HotSelected.ForeColor = Color(@"HotSelected\ForeColor", SystemColors.HighlightText);
            styles.Disabled.BackColor = Color(@"Disabled\BackColor", SystemColors.Window);
            styles.Disabled.ForeColor = Color(@"Disabled\ForeColor", SystemColors.GrayText);
            styles.UnfocusedSelected.BackColor = Color(@"UnfocusedSelected\BackColor", SystemColors.ControlLight);
            styles.UnfocusedSelected.ForeColor = Color(@"UnfocusedSelected\ForeColor", SystemColors.WindowText);
            return styles;
        }

        public void SetDefaultStyles(TreeViewStyles styles)
        {
            _defaults = styles;
        }

        public void SetThemeProxy(C1ThemeProxy themeProxy)
        {
            _themeProxy = themeProxy;
        }

        private Color Color(string path, Color defaultValue)
        {
            return _themeProxy == null ? defaultValue : _themeProxy.GetColor(@"C1TreeView\Styles\" + path, defaultValue);
        }
    }
}
