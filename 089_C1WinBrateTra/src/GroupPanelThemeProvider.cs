// Written from its callers (BrateTraGroupPanel, GroupPanelElement): the group panel's styles as the panel's theme
// gives them. It keeps the default styles and the current ones, takes the colors of a theme of the theme library
// (through C1ThemeProxy, as the column picker does) and tells the panel when a style changed.
namespace C1.Win.BrateTra
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using C1.Win.BrateTra.Theming;

    internal class GroupPanelThemeProvider : INotifyPropertyChanged, IDisposable
    {
        private readonly GroupPanelStyles _defaultTheme = new GroupPanelStyles();
        private GroupPanelStyles _currentTheme;
        private Font _controlFont;

        public GroupPanelThemeProvider()
        {
            CurrentTheme = new GroupPanelStyles();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>The styles with their default values.</summary>
        public GroupPanelStyles DefaultTheme
        {
            get { return _defaultTheme; }
        }

        /// <summary>The styles the panel draws with.</summary>
        public GroupPanelStyles CurrentTheme
        {
            get { return _currentTheme; }
            set
            {
                if (value == null)
                    value = new GroupPanelStyles();
                if (_currentTheme == value)
                    return;
                if (_currentTheme != null)
                    _currentTheme.PropertyChanged -= Theme_PropertyChanged;
                _currentTheme = value;
                _currentTheme.PropertyChanged += Theme_PropertyChanged;
                OnPropertyChanged("Common");
            }
        }

        /// <summary>The panel's font, which the groups' texts take.</summary>
        public Font ControlFont
        {
            get { return _controlFont; }
            set
            {
                _controlFont = value;
                OnPropertyChanged("ControlFont");
            }
        }

        /// <summary>Takes the colors and font of a theme; null gives back the default styles.</summary>
        public void ApplyTheme(C1ThemeProxy theme)
        {
            var styles = new GroupPanelStyles();
            if (theme != null)
            {
                styles.Common.SetDefaultColors(
                    theme.GetColor(@"WinForms\Containers\BackColor", styles.Common.BackColor),
                    theme.GetColor(@"WinForms\Containers\ForeColor", styles.Common.ForeColor),
                    theme.GetColor(@"BaseThemeProperties\Styles\Content\BorderColor", styles.Common.BorderColor));
                styles.Group.BackColor = theme.GetColor(@"BaseThemeProperties\Styles\Button\BackColor", styles.Group.BackColor);
                styles.Group.ForeColor = theme.GetColor(@"BaseThemeProperties\Styles\Button\ForeColor", styles.Group.ForeColor);
                styles.Group.BorderColor = theme.GetColor(@"BaseThemeProperties\Styles\Button\BorderColor", styles.Group.BorderColor);
                ControlFont = theme.GetFont(@"WinForms\Containers\Font", _controlFont ?? Control.DefaultFont);
            }
            CurrentTheme = styles;
        }

        public void Dispose()
        {
            if (_currentTheme != null)
                _currentTheme.PropertyChanged -= Theme_PropertyChanged;
        }

        private void Theme_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged(e.PropertyName);
        }

        private void OnPropertyChanged(string name)
        {
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(name));
        }
    }
}
