using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using C1.DataCollection;
using C1.DataFilter;
using C1.Framework;
using C1.Win.Themes;

// Written from their callers: no part holds these contracts of the data filter's and the filter editor's views.
// Each holds only the members its callers use.
namespace C1.Win.DataFilter
{
    /// <summary>
    /// A filter's panel that takes the data filter's theme (the checklist, range, date range and Boolean panels;
    /// FilterColumn2 applies the theme to its editor through it).
    /// </summary>
    internal interface IFilterPanel
    {
        void ApplyStyle(BaseTheme theme);
    }

    /// <summary>
    /// A filter's panel whose focusable elements join the keyboard order of the filter view
    /// (FilterEditorContainer.GetVisibleElements).
    /// </summary>
    internal interface IFilterElement
    {
        List<Element> GetVisibleElements();
    }

    /// <summary>
    /// An element that hosts a themed control (a calendar, a custom editor) and passes the theme provider's inner theme
    /// on to it.
    /// </summary>
    internal interface IThemeAware
    {
        void ApplyTheme(BaseThemeProvider provider);
    }

    /// <summary>
    /// Represents a filter whose editor is a control given by the program; the program sets its expression.
    /// </summary>
    public class CustomFilter : Filter
    {
        private Control _control;
        private Expression _expression;

        /// <summary>Initializes a new instance of the <see cref="CustomFilter"/> class.</summary>
        public CustomFilter() : this(string.Empty) { }

        /// <summary>Initializes a new instance of the <see cref="CustomFilter"/> class.</summary>
        /// <param name="propertyName">The name of property of collection to which the filter is applied.</param>
        public CustomFilter(string propertyName) : base(propertyName, false) { }

        /// <summary>Gets or sets the control that edits the filter.</summary>
        public Control Control
        {
            get { return _control; }
            set
            {
                if (_control != value)
                {
                    _control = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>Gets the expression of the filter.</summary>
        public override Expression Expression
        {
            get { return _expression; }
            internal set
            {
                _expression = value;
                OnPropertyChanged();
            }
        }

        /// <summary>Clears the expression of the filter.</summary>
        public override void Reset(bool applyFilter = false)
        {
            Expression = null;
            OnValueChanged(new ValueChangedEventArgs { ApplyFilter = applyFilter });
        }
    }

    /// <summary>
    /// Provides data for the filter editor's CustomEditorInitializing event: a handler may give the control that edits
    /// the value of a condition on the property.
    /// </summary>
    public class CustomEditorEventArgs : EventArgs
    {
        /// <summary>Gets or sets the name of the property of the condition.</summary>
        public string PropertyName { get; set; }

        /// <summary>Gets or sets the type of the property of the condition.</summary>
        public Type PropertyType { get; set; }

        /// <summary>Gets or sets the control that edits the value; null keeps the editor of the property's type.</summary>
        public Control Control { get; set; }
    }
}

/// <summary>
/// What a date segment did with a key: not handled, handled (the segment stays), or finished (the editor moves on to
/// the next segment).
/// </summary>
internal enum KeyResult
{
    NotHandled,
    Handled,
    Finalize
}

/// <summary>
/// Paints the scroll bar's arrow images in the colour of the theme's buttons. The arrows' pictures ship in no part:
/// <see cref="c"/> gives a blank placeholder of the arrow's size.
/// </summary>
internal class ImageTinter : IDisposable
{
    private readonly List<Image> _images = new List<Image>();

    /// <summary>The named arrow picture (missing art: a transparent placeholder).</summary>
    internal static Image c(string name)
    {
        return new Bitmap(7, 7);
    }

    /// <summary>
    /// Gives a copy of the image whose opaque pixels take the colour, keeping their alpha; the tinter keeps the copies
    /// and disposes them with itself.
    /// </summary>
    internal Image a(Image source, Color color, bool dispose)
    {
        if (source == null)
            return null;
        var result = new Bitmap(source.Width, source.Height);
        using (var g = Graphics.FromImage(result))
        using (var attributes = new System.Drawing.Imaging.ImageAttributes())
        {
            var matrix = new System.Drawing.Imaging.ColorMatrix(new[]
            {
                new float[] { 0, 0, 0, 0, 0 },
                new float[] { 0, 0, 0, 0, 0 },
                new float[] { 0, 0, 0, 0, 0 },
                new float[] { 0, 0, 0, color.A / 255f, 0 },
                new float[] { color.R / 255f, color.G / 255f, color.B / 255f, 0, 1 }
            });
            attributes.SetColorMatrix(matrix);
            g.DrawImage(source, new Rectangle(0, 0, source.Width, source.Height), 0, 0, source.Width, source.Height,
                GraphicsUnit.Pixel, attributes);
        }
        if (dispose)
            source.Dispose();
        _images.Add(result);
        return result;
    }

    public void Dispose()
    {
        foreach (var image in _images)
            image.Dispose();
        _images.Clear();
    }
}

namespace C1.Win.DataFilter
{
    /// <summary>
    /// The view of a data filter's filters that FilterViewBinder keeps in step with the filter model
    /// (FilterEditorContainer): one row a filter, the caption, the clear buttons and the theme.
    /// </summary>
    internal interface FilterView
    {
        event EventHandler<BeforeTooltipShowEventArgs> TooltipShowing;
        bool CaptionVisible { get; set; }
        void SetOwner(FilterViewBinder binder);
        void AddFilter(Filter filter, int index);
        void RemoveFilterAt(int index);
        void MoveFilter(int from, int to);
        void ClearFilters();
        void SetCaption(string headerText);
        void SetAllExpanded(bool visible);
        void SetAutoWidthMode(AutoWidthMode mode);
        void ApplyTheme(BaseThemeProvider theme, bool recur);
    }

    /// <summary>
    /// The colours of one kind of part of the views (a container, an item, a glyph...) in its plain state, with the
    /// definitions of its other states. The theme providers build their empty themes from them.
    /// </summary>
    internal class StyleDefinition
    {
        private readonly BackgroundBrushProvider _backBrush = new BackgroundBrushProvider();
        private StyleDefinition _highlight, _selected, _selectedHighlight, _disabled, _pressed;

        internal StyleDefinition(Color back, Color border, Color fore)
        {
            BackColor = back;
            BorderColor = border;
            ForeColor = fore;
        }

        public Color BackColor
        {
            get { return _backBrush.BackColor; }
            set { _backBrush.BackColor = value; }
        }
        public Color BorderColor { get; set; }
        public Color ForeColor { get; set; }
        public Thickness Margins { get; set; }
        public Thickness Padding { get; set; }
        public int BorderWidth { get; set; } = 1;
        public int Radius { get; set; }

        /// <summary>The background brush of the plain state.</summary>
        public BackgroundBrushProvider Normal => _backBrush;
        public BackgroundBrushProvider BackBrush => _backBrush;
        public Color Background => BackColor;
        public Color Border => BorderColor;
        public Color Foreground => ForeColor;

        // a state without a definition of its own looks as the plain state does
        public StyleDefinition Highlight { get { return _highlight ?? this; } set { _highlight = value; } }
        public StyleDefinition Selected { get { return _selected ?? this; } set { _selected = value; } }
        public StyleDefinition SelectedHighlight { get { return _selectedHighlight ?? Selected; } set { _selectedHighlight = value; } }
        public StyleDefinition Disabled { get { return _disabled ?? this; } set { _disabled = value; } }
        public StyleDefinition Pressed { get { return _pressed ?? Selected; } set { _pressed = value; } }
        public StyleDefinition Hot => Highlight;
        public StyleDefinition HotSelected => SelectedHighlight;
    }

    /// <summary>
    /// The palette of the views' default themes: the data filter's parts (container, items, list items, glyphs,
    /// frames) and the filter editor's states (normal, selected, pressed, white, hot), in plain system colours.
    /// </summary>
    internal class ThemeDefinitions
    {
        public static ThemeDefinitions Instance { get; } = new ThemeDefinitions();
        public static ThemeDefinitions Default => Instance;

        private ThemeDefinitions()
        {
            var hot = new StyleDefinition(Color.FromArgb(229, 243, 255), Color.FromArgb(204, 232, 255), SystemColors.ControlText);
            var selected = new StyleDefinition(Color.FromArgb(204, 232, 255), Color.FromArgb(153, 209, 255), SystemColors.ControlText);
            var disabled = new StyleDefinition(SystemColors.Control, SystemColors.ControlDark, SystemColors.GrayText);

            Container = new StyleDefinition(SystemColors.Window, SystemColors.ControlDark, SystemColors.WindowText) { Padding = 2 };
            Items = new StyleDefinition(SystemColors.Control, SystemColors.ControlDark, SystemColors.ControlText)
            { Margins = 2, Padding = new Thickness(6, 2), Highlight = hot, Selected = selected, Disabled = disabled };
            ListItems = new StyleDefinition(SystemColors.Window, SystemColors.ControlDark, SystemColors.WindowText)
            { Margins = 1, Padding = 2, Highlight = hot, Selected = selected, Disabled = disabled };
            Glyph = new StyleDefinition(SystemColors.Window, SystemColors.ControlDarkDark, SystemColors.WindowText)
            { Margins = 2, Padding = 1, Highlight = hot, Selected = selected, Disabled = disabled };
            Frame = new StyleDefinition(SystemColors.Control, SystemColors.ControlDark, SystemColors.ControlText)
            { Margins = 0, Padding = new Thickness(4, 2), Highlight = hot, Selected = selected };

            Normal = new StyleDefinition(SystemColors.Window, SystemColors.ControlDark, SystemColors.WindowText)
            { Highlight = hot, Selected = selected, Disabled = disabled };
            Selected = new StyleDefinition(SystemColors.Highlight, SystemColors.Highlight, SystemColors.HighlightText)
            { Radius = 2, Highlight = hot, Disabled = disabled };
            Pressed = selected;
            White = new StyleDefinition(Color.White, SystemColors.ControlDark, Color.Black) { Radius = 2, Disabled = disabled };
            Hot = hot;
        }

        public StyleDefinition Container { get; }
        public StyleDefinition Items { get; }
        public StyleDefinition ListItems { get; }
        public StyleDefinition Glyph { get; }
        public StyleDefinition Frame { get; }

        public StyleDefinition Normal { get; }
        public StyleDefinition Selected { get; }
        public StyleDefinition Pressed { get; }
        public StyleDefinition White { get; }
        public StyleDefinition Hot { get; }
    }
}
