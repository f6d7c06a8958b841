// The expression editor panel's view and theme. No part holds them; they are written from their callers,
// C1ExpressionEditorPanel and ExpressionEditorForm: the panel's element tree (ExpressionEditorPanelElement: built over
// the panel view model and the theme provider; ScrollBars, RightToLeft, Update), its theme (ExpressionEditorPanelTheme:
// IsDefault, Reset, serialized as content) with its provider (PanelThemeProvider: CurrentTheme, ApplyTheme from a
// C1Theme, PropertyChanged, Dispose) and ScrollBarThemeLoader (ApplyScrollBarsTheme). The element lists the
// categories (sub-categories indented) on the left and the selected category's items on the right; a click on an
// item shows its definition and description below and inserts its text into the bound editor.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using C1.ExpressionEditor.Engine;
using C1.Framework;
using C1.Win.C1Themes.Shared;
using C1.Win.ExpressionEditor.Model;
using Style = C1.Framework.Style;

namespace C1.Win.ExpressionEditor.UI
{
    /// <summary>The colours of the expression editor panel.</summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class ExpressionEditorPanelTheme : INotifyPropertyChanged
    {
        private static readonly Color DefaultBackColor = SystemColors.Window;
        private static readonly Color DefaultForeColor = SystemColors.WindowText;
        private static readonly Color DefaultCategoryBackColor = SystemColors.Control;
        private static readonly Color DefaultSelectedBackColor = SystemColors.Highlight;
        private static readonly Color DefaultSelectedForeColor = SystemColors.HighlightText;

        private Color _backColor = DefaultBackColor;
        private Color _foreColor = DefaultForeColor;
        private Color _categoryBackColor = DefaultCategoryBackColor;
        private Color _selectedBackColor = DefaultSelectedBackColor;
        private Color _selectedForeColor = DefaultSelectedForeColor;

        /// <summary>Occurs when a colour changes.</summary>
        public event PropertyChangedEventHandler PropertyChanged;

        private void Set(ref Color field, Color value, string name)
        {
            if (field == value)
                return;
            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        /// <summary>Gets or sets the background of the item list and the description.</summary>
        public Color BackColor { get { return _backColor; } set { Set(ref _backColor, value, nameof(BackColor)); } }
        /// <summary>Gets or sets the colour of the text.</summary>
        public Color ForeColor { get { return _foreColor; } set { Set(ref _foreColor, value, nameof(ForeColor)); } }
        /// <summary>Gets or sets the background of the category list.</summary>
        public Color CategoryBackColor { get { return _categoryBackColor; } set { Set(ref _categoryBackColor, value, nameof(CategoryBackColor)); } }
        /// <summary>Gets or sets the background of the selected category.</summary>
        public Color SelectedBackColor { get { return _selectedBackColor; } set { Set(ref _selectedBackColor, value, nameof(SelectedBackColor)); } }
        /// <summary>Gets or sets the text colour of the selected category.</summary>
        public Color SelectedForeColor { get { return _selectedForeColor; } set { Set(ref _selectedForeColor, value, nameof(SelectedForeColor)); } }

        internal bool ShouldSerializeBackColor() => _backColor != DefaultBackColor;
        internal bool ShouldSerializeForeColor() => _foreColor != DefaultForeColor;
        internal bool ShouldSerializeCategoryBackColor() => _categoryBackColor != DefaultCategoryBackColor;
        internal bool ShouldSerializeSelectedBackColor() => _selectedBackColor != DefaultSelectedBackColor;
        internal bool ShouldSerializeSelectedForeColor() => _selectedForeColor != DefaultSelectedForeColor;

        /// <summary>Gets whether every colour has its default value.</summary>
        [Browsable(false)]
        public bool IsDefault => !(ShouldSerializeBackColor() || ShouldSerializeForeColor() || ShouldSerializeCategoryBackColor()
                                   || ShouldSerializeSelectedBackColor() || ShouldSerializeSelectedForeColor());

        /// <summary>Gives every colour its default value.</summary>
        public void Reset()
        {
            BackColor = DefaultBackColor;
            ForeColor = DefaultForeColor;
            CategoryBackColor = DefaultCategoryBackColor;
            SelectedBackColor = DefaultSelectedBackColor;
            SelectedForeColor = DefaultSelectedForeColor;
        }

        /// <inheritdoc/>
        public override string ToString() => IsDefault ? "(Default)" : "(Custom)";
    }

    /// <summary>Holds the panel's theme, fills it from a C1Theme and tells the panel when it changes.</summary>
    internal class PanelThemeProvider : IDisposable
    {
        internal const string StylesPath = "C1ExpressionEditor\\C1ExpressionEditorPanelStyles\\";
        private readonly Control _owner;
        private ExpressionEditorPanelTheme _theme;

        public PanelThemeProvider(Control owner)
        {
            _owner = owner;
            CurrentTheme = new ExpressionEditorPanelTheme();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public ExpressionEditorPanelTheme CurrentTheme
        {
            get { return _theme; }
            set
            {
                var theme = value ?? new ExpressionEditorPanelTheme();
                if (theme == _theme)
                    return;
                if (_theme != null)
                    _theme.PropertyChanged -= Theme_PropertyChanged;
                _theme = theme;
                _theme.PropertyChanged += Theme_PropertyChanged;
                OnPropertyChanged(nameof(CurrentTheme));
            }
        }

        /// <summary>Takes the panel's colours from a C1Theme (the default ones for null); the owner's font too.</summary>
        public void ApplyTheme(object theme)
        {
            _theme.Reset();
            if (theme == null)
            {
                _owner?.ResetFont();
                return;
            }
            var proxy = new C1ThemeProxy(theme);
            _theme.BackColor = proxy.GetColor(StylesPath + "Items\\Background", _theme.BackColor);
            _theme.ForeColor = proxy.GetColor(StylesPath + "Items\\ForeColor", _theme.ForeColor);
            _theme.CategoryBackColor = proxy.GetColor(StylesPath + "Categories\\Background", _theme.CategoryBackColor);
            _theme.SelectedBackColor = proxy.GetColor(StylesPath + "Categories\\Selected\\Background", _theme.SelectedBackColor);
            _theme.SelectedForeColor = proxy.GetColor(StylesPath + "Categories\\Selected\\ForeColor", _theme.SelectedForeColor);
            if (_owner != null && proxy.HasValue("BaseThemeProperties\\DefaultFont"))
                _owner.Font = proxy.GetFont("BaseThemeProperties\\DefaultFont");
        }

        private void Theme_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged(e.PropertyName);
        }

        private void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        public void Dispose()
        {
            if (_theme != null)
                _theme.PropertyChanged -= Theme_PropertyChanged;
            PropertyChanged = null;
        }
    }

    /// <summary>Colours an element view's scroll bars from a C1Theme, or gives them back their default look.</summary>
    internal class ScrollBarThemeLoader
    {
        private readonly C1ThemeProxy _proxy;

        public ScrollBarThemeLoader(C1ThemeProxy proxy)
        {
            _proxy = proxy;
        }

        public void ApplyScrollBarsTheme(IEnumerable<ScrollBarElement> scrollBars)
        {
            foreach (var bar in scrollBars)
            {
                if (bar == null)
                    continue;
                if (_proxy == null)
                {
                    bar.Style = null;
                    bar.Thumb.Style = null;
                }
                else
                {
                    bar.Style = new Style { BackColor = _proxy.GetColor(PanelThemeProvider.StylesPath + "ScrollBar\\Background", SystemColors.ScrollBar) };
                    bar.Thumb.Style = new Style { BackColor = _proxy.GetColor(PanelThemeProvider.StylesPath + "ScrollBar\\Thumb\\Background", SystemColors.ControlDark) };
                }
                bar.Invalidate();
            }
        }
    }

    /// <summary>
    /// The panel's element tree: the categories on the left, the selected category's items on the right (each scrolling),
    /// the selected item's definition and description below.
    /// </summary>
    internal class ExpressionEditorPanelElement : DockPanel
    {
        private readonly ExpressionEditorPanelViewModel _model;
        private readonly PanelThemeProvider _themeProvider;
        private readonly StackPanel _categories = new StackPanel();
        private readonly ScrollBarPanel _categoriesPanel = new ScrollBarPanel { ScrollBars = System.Windows.Forms.ScrollBars.Vertical, AutoHeight = false };
        private readonly StackPanel _items = new StackPanel();
        private readonly ScrollBarPanel _itemsPanel = new ScrollBarPanel { AutoWidth = false, AutoHeight = false };
        private readonly TextElement _description = new TextElement(new Style());
        private readonly Dictionary<ButtonElement, ExpressionItemCategory> _categoryButtons = new Dictionary<ButtonElement, ExpressionItemCategory>();
        private ExpressionItemCategory _selected;

        public ExpressionEditorPanelElement(ExpressionEditorPanelViewModel model, PanelThemeProvider themeProvider)
        {
            _model = model;
            _themeProvider = themeProvider;
            _categories.Style = new Style { Padding = new Thickness(2, 2, 2 + SystemInformation.VerticalScrollBarWidth, 2) };   // clear of the list's scroll bar
            _itemsPanel.Style = new Style();
            _itemsPanel.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            _itemsPanel.ContentElement = _items;
            _categoriesPanel.ContentElement = _categories;
            _description.Style.Padding = new Thickness(4);
            AddChild(_description, DockStyle.Bottom);
            AddChild(_categoriesPanel, DockStyle.Left);
            AddChild(_itemsPanel, DockStyle.Fill);
            _model.ModelChanged += (s, e) => Update();
            _themeProvider.PropertyChanged += (s, e) => ApplyStyles();
            Update();
        }

        /// <summary>Gets the scroll bars of the category and item lists.</summary>
        public ScrollBarElement[] ScrollBars => new[] { _categoriesPanel.ScrollBarVertical, _itemsPanel.ScrollBarVertical, _itemsPanel.ScrollBarHorizontal };

        /// <summary>Gets the category whose items are listed.</summary>
        public ExpressionItemCategory SelectedCategory => _selected;

        /// <summary>Gets the item texts listed now.</summary>
        public IEnumerable<string> ItemTexts
        {
            get { foreach (ButtonElement b in _items.Children) yield return b.Text; }
        }

        /// <summary>Gets the text of the description line.</summary>
        public string Description => _description.Text;

        /// <summary>Rebuilds the category list and the selected category's items.</summary>
        public void Update()
        {
            _categories.Children.Clear();
            _categoryButtons.Clear();
            var all = new List<ExpressionItemCategory>();
            if (_model.Categories != null)
            {
                foreach (var c in _model.Categories)
                {
                    AddCategory(c, 0, all);
                    if (c.SubCategories != null)
                        foreach (var sub in c.SubCategories)
                            AddCategory(sub, 1, all);
                }
            }
            if (_selected == null || !all.Contains(_selected))
                _selected = all.Count > 0 ? all[0] : null;
            FillItems();
            ApplyStyles();
        }

        private void AddCategory(ExpressionItemCategory category, int level, List<ExpressionItemCategory> all)
        {
            var button = new ButtonElement(new Style { Padding = new Thickness(4 + 12 * level, 2, 4, 2) }, category.Text ?? string.Empty);
            button.Click += (s, e) => SelectCategory(category);
            _categoryButtons.Add(button, category);
            _categories.Children.Add(button);
            all.Add(category);
        }

        /// <summary>Lists the items of <paramref name="category"/>.</summary>
        public void SelectCategory(ExpressionItemCategory category)
        {
            _selected = category;
            _description.Text = null;
            FillItems();
            ApplyStyles();
        }

        private List<ExpressionItem> ItemsOf(CategoryType type)
        {
            switch (type)
            {
                case CategoryType.Field: return _model.Fields;
                case CategoryType.Constant: return _model.Constants;
                case CategoryType.Operator: return _model.Operators;
                case CategoryType.AggregateFuncs: return _model.AgregateFunctions;
                case CategoryType.TextFuncs: return _model.TextFunctions;
                case CategoryType.DateTimeFuncs: return _model.DateTimeFunctions;
                case CategoryType.LogicalFuncs: return _model.LogicalFunctions;
                case CategoryType.MathFuncs: return _model.MathFunctions;
                case CategoryType.ConvertFuncs: return _model.ConvertFunctions;
                case CategoryType.Functions: return _model.Functions;
                default: return null;
            }
        }

        /// <summary>Lists the selected category's items again first when they changed (as when the panel is given an editor).</summary>
        public override void Layout(Graphics g)
        {
            RefreshItems();
            base.Layout(g);
        }

        internal void RefreshItems()
        {
            var items = _selected != null ? ItemsOf(_selected.Type) : null;
            var names = new List<string>();
            if (items != null)
                foreach (var item in items)
                    names.Add(item.Name ?? string.Empty);
            if (!names.SequenceEqual(ItemTexts))
            {
                FillItems();
                ApplyStyles();
            }
        }

        private void FillItems()
        {
            _items.Children.Clear();
            var items = _selected != null ? ItemsOf(_selected.Type) : null;
            if (items == null)
                return;
            foreach (var item in items)
            {
                var button = new ButtonElement(new Style { Padding = new Thickness(4, 1) }, item.Name ?? string.Empty);
                button.Click += (s, e) => Choose(item);
                _items.Children.Add(button);
            }
        }

        /// <summary>Shows the item's definition and description and inserts its text into the editor.</summary>
        public void Choose(ExpressionItem item)
        {
            var definition = item.ItemType == ItemType.Field ? item.Name : item.Definition;
            _description.Text = string.IsNullOrEmpty(item.Description) ? definition : definition + ": " + item.Description;
            _model.InsertStringToExpression(InsertText(item));
        }

        /// <summary>The text an item puts into the expression: a field in brackets, a function with its parenthesis opened.</summary>
        internal static string InsertText(ExpressionItem item)
        {
            switch (item.ItemType)
            {
                case ItemType.Field: return "[" + item.Name + "]";
                case ItemType.Operator:
                case ItemType.Constant: return " " + item.Name + " ";
                default: return item.Name + "(";
            }
        }

        private void ApplyStyles()
        {
            var theme = _themeProvider.CurrentTheme;
            _categories.Style.BackColor = theme.CategoryBackColor;
            _itemsPanel.Style.BackColor = theme.BackColor;
            _description.Style.BackColor = theme.BackColor;
            _description.Style.ForeColor = theme.ForeColor;
            foreach (var pair in _categoryButtons)
            {
                var b = pair.Key;
                bool selected = pair.Value == _selected;
                b.Style.BackColor = selected ? theme.SelectedBackColor : theme.CategoryBackColor;
                b.Style.ForeColor = selected ? theme.SelectedForeColor : theme.ForeColor;
            }
            foreach (ButtonElement b in _items.Children)
                b.Style.ForeColor = theme.ForeColor;
            Invalidate();
        }
    }
}
