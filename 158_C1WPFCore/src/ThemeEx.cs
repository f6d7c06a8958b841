/*
 * Supplies a fixed light color palette for controls as a set of lazily built brushes. Each public
 * property reads a Lazy field that InitializeModel creates in both constructors. The first read
 * runs the matching Get method, and later reads return the same cached brush. Several factories
 * read other properties, for example the cursor, header foreground and mouse-over brushes derived
 * from the selection or foreground brush, so those values are resolved on demand in dependency
 * order. Dispose nulls every Lazy field and the context, after which the brush properties can no
 * longer be read.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Threading;


namespace C1.WPF.Core
{
    partial class ThemeEx : IDisposable
    {
        /// <summary>
        /// Each Lazy uses LazyThreadSafetyMode.None, so an instance must be read from a single
        /// thread. A factory that throws has its exception cached and rethrown on every later read
        /// of that property.
        /// </summary>
        private Lazy<bool> _isDark;
        private Lazy<Brush> _backgroundBrush;
        private Lazy<Brush> _foregroundBrush;
        private Lazy<Brush> _accentBackgroundBrush;
        private Lazy<Brush> _accentForegroundBrush;
        private Lazy<Brush> _selectionBackgroundBrush;
        private Lazy<Brush> _selectionForegroundBrush;
        private Lazy<Brush> _cursorBackgroundBrush;
        private Lazy<Brush> _editorBackgroundBrush;
        private Lazy<Brush> _editorForegroundBrush;
        private Lazy<Brush> _headerBackgroundBrush;
        private Lazy<Brush> _headerForegroundBrush;
        private Lazy<Brush> _borderBrush;
        private Lazy<Brush> _secondBackgroundBrush;
        private Lazy<Brush> _mouseOverBrush;

        private Lazy<Brush> _criticalBackground;
        private Lazy<Brush> _criticalForeground;
        private Lazy<Brush> _cautionBackground;
        private Lazy<Brush> _cautionForeground;
        private Lazy<Brush> _successBackground;
        private Lazy<Brush> _successForeground;

        /// <summary>
        /// Element this theme was created for. It is null for the application-wide instance and
        /// after Dispose.
        /// </summary>
        private FrameworkElement _context;

        private ThemeEx(FrameworkElement context)
        {
            _context = context;
            InitializeModel();
        }

        /// <summary>
        /// Falls back to ApplicationContext when no element was given. Because that property
        /// returns null, an instance created without an element yields null here.
        /// </summary>
        internal FrameworkElement Context
        {
            get
            {
                return _context ?? ApplicationContext;
            }
        }

        internal static FrameworkElement ApplicationContext
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Builds a new instance on every call, so two calls for the same element share no cached
        /// brushes. A null element is replaced by ApplicationContext before construction.
        /// </summary>
        public static ThemeEx ForContext(FrameworkElement context)
        {
            context = context ?? ApplicationContext;
            return new ThemeEx(context);
        }

        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Calling it again returns at once. Once the Lazy fields are nulled, any later read of a
        /// brush property or IsDark dereferences null and throws NullReferenceException, so callers
        /// must stop using the theme before disposing it.
        /// </summary>
        public void Dispose()
        {
            if (IsDisposed)
            {
                return;
            }

            IsDisposed = true;
            _isDark = null;
            _backgroundBrush = null;
            _foregroundBrush = null;
            _accentBackgroundBrush = null;
            _accentForegroundBrush = null;
            _selectionBackgroundBrush = null;
            _selectionForegroundBrush = null;
            _cursorBackgroundBrush = null;
            _editorBackgroundBrush = null;
            _editorForegroundBrush = null;
            _headerBackgroundBrush = null;
            _headerForegroundBrush = null;
            _borderBrush = null;
            _secondBackgroundBrush = null;
            _mouseOverBrush = null;

            _criticalBackground = null;
            _criticalForeground = null;
            _cautionBackground = null;
            _cautionForeground = null;
            _successBackground = null;
            _successForeground = null;
            _context = null;
        }

        public ThemeEx()
        {
            InitializeModel();
        }

        /// <summary>
        /// Must run before any property is read, which both constructors ensure. Only the delegates
        /// are stored here, and no brush is created until its property is first read.
        /// </summary>
        private void InitializeModel()
        {
            _isDark = new Lazy<bool>(GetIsDark, LazyThreadSafetyMode.None);
            _backgroundBrush = new Lazy<Brush>(GetBackgroundBrush, LazyThreadSafetyMode.None);
            _foregroundBrush = new Lazy<Brush>(GetForegroundBrush, LazyThreadSafetyMode.None);
            _accentBackgroundBrush = new Lazy<Brush>(GetAccentBackgroundBrush, LazyThreadSafetyMode.None);
            _accentForegroundBrush = new Lazy<Brush>(GetAccentForegroundBrush, LazyThreadSafetyMode.None);
            _selectionBackgroundBrush = new Lazy<Brush>(GetSelectionBackgroundBrush, LazyThreadSafetyMode.None);
            _selectionForegroundBrush = new Lazy<Brush>(GetSelectionForegroundBrush, LazyThreadSafetyMode.None);
            _cursorBackgroundBrush = new Lazy<Brush>(GetCursorBackgroundBrush, LazyThreadSafetyMode.None);
            _editorBackgroundBrush = new Lazy<Brush>(GetEditorBackgroundBrush, LazyThreadSafetyMode.None);
            _editorForegroundBrush = new Lazy<Brush>(GetEditorForegroundBrush, LazyThreadSafetyMode.None);
            _headerBackgroundBrush = new Lazy<Brush>(GetHeaderBackgroundBrush, LazyThreadSafetyMode.None);
            _headerForegroundBrush = new Lazy<Brush>(GetHeaderForegroundBrush, LazyThreadSafetyMode.None);
            _borderBrush = new Lazy<Brush>(GetBorderBrush, LazyThreadSafetyMode.None);
            _secondBackgroundBrush = new Lazy<Brush>(GetSecondBackgroundBrush, LazyThreadSafetyMode.None);
            _mouseOverBrush = new Lazy<Brush>(GetMouseOverBrush, LazyThreadSafetyMode.None);

            _criticalBackground = new Lazy<Brush>(GetCriticalBackground, LazyThreadSafetyMode.None);
            _criticalForeground = new Lazy<Brush>(GetCriticalFreground, LazyThreadSafetyMode.None);
            _cautionBackground = new Lazy<Brush>(GetCautionBackground, LazyThreadSafetyMode.None);
            _cautionForeground = new Lazy<Brush>(GetCautionForeground, LazyThreadSafetyMode.None);
            _successBackground = new Lazy<Brush>(GetSuccessBackground, LazyThreadSafetyMode.None);
            _successForeground = new Lazy<Brush>(GetSuccessForeground, LazyThreadSafetyMode.None);
        }

        /// <summary>
        /// Shared instance built with the parameterless constructor, so its context is null. It is
        /// created when the class's static fields are initialized.
        /// </summary>
        internal static ThemeEx ApplicationTheme { get; private set; } = new ThemeEx();

        /// <summary>
        /// Each property returns the cached Lazy value, so repeated reads give the same Brush
        /// object rather than a fresh one.
        /// </summary>
        public bool IsDark => _isDark.Value;
        public Brush BackgroundBrush => _backgroundBrush.Value;
        public Brush ForegroundBrush => _foregroundBrush.Value;
        public Brush AccentBackground => _accentBackgroundBrush.Value;
        public Brush AccentForeground => _accentForegroundBrush.Value;
        public Brush SelectionBackgroundBrush => _selectionBackgroundBrush.Value;
        public Brush SelectionForegroundBrush => _selectionForegroundBrush.Value;
        public Brush CursorBackgroundBrush => _cursorBackgroundBrush.Value;
        /// <summary>
        /// Not cached separately: it returns the very same object as ForegroundBrush.
        /// </summary>
        public Brush CursorForegroundBrush => ForegroundBrush;
        public Brush EditorBackgroundBrush => _editorBackgroundBrush.Value;
        public Brush EditorForegroundBrush => _editorForegroundBrush.Value;
        public Brush HeaderBackgroundBrush => _headerBackgroundBrush.Value;
        public Brush HeaderForegroundBrush => _headerForegroundBrush.Value;
        public Brush BorderBrush => _borderBrush.Value;
        public Brush SecondBackgroundBrush => _secondBackgroundBrush.Value;
        public Brush MouseOverBrush => _mouseOverBrush.Value;

        public Brush CriticalBackground => _criticalBackground.Value;
        public Brush CriticalForeground => _criticalForeground.Value;
        public Brush CautionBackground => _cautionBackground.Value;
        public Brush CautionForeground => _cautionForeground.Value;
        public Brush SuccessBackground => _successBackground.Value;
        public Brush SuccessForeground => _successForeground.Value;


        /// <summary>
        /// Returns false, so the header, border and second background factories skip their dark
        /// branches and return the light colors.
        /// </summary>
        private bool GetIsDark()
        {
            return false;
        }

        private Brush GetBackgroundBrush()
        {
            return new SolidColorBrush(Colors.White);
        }

        private Brush GetForegroundBrush()
        {
            return new SolidColorBrush(Colors.Black);
        }

        private Brush GetAccentBackgroundBrush()
        {
            return ColorEx.FromArgb(0xff, 0xd4, 0xea, 0xf1).ToSolidBrush();
        }

        private Brush GetAccentForegroundBrush()
        {
            return new SolidColorBrush(Colors.Black);
        }

        private Brush GetSelectionBackgroundBrush()
        {
            return ColorEx.FromArgb(0xff, 0xe0, 0xe0, 0xe0).ToSolidBrush();
        }

        private Brush GetSelectionForegroundBrush()
        {
            // Shares the ForegroundBrush instance, so the selection foreground and the foreground
            // are one object.
            return ForegroundBrush;
        }

        /// <summary>
        /// Reading SelectionBackgroundBrush here forces that Lazy first. Under
        /// LazyThreadSafetyMode.None, a factory that reached its own property would throw
        /// InvalidOperationException, so these cross-references must not form a cycle.
        /// </summary>
        private Brush GetCursorBackgroundBrush()
        {
            return SelectionBackgroundBrush.WithAlpha(0xcf);
        }

        private Brush GetEditorBackgroundBrush()
        {
            return new SolidColorBrush(Colors.White);
        }

        private Brush GetEditorForegroundBrush()
        {
            return new SolidColorBrush(Colors.Black);
        }

        /// <summary>
        /// IsDark is read through its Lazy, so the first header brush request also computes the
        /// dark flag. With GetIsDark returning false, the second color is used.
        /// </summary>
        private Brush GetHeaderBackgroundBrush()
        {
            if (IsDark)
            {
                return ColorEx.FromArgb(0xff, 0x15, 0x15, 0x16).ToSolidBrush();
            }
            else
            {
                return ColorEx.FromArgb(0xff, 0xef, 0xef, 0xf3).ToSolidBrush();
            }
        }

        private Brush GetHeaderForegroundBrush()
        {
            // Derived from ForegroundBrush via WithAlpha(0x99), so it follows whatever foreground
            // that factory produces and forces it to be built first.
            return ForegroundBrush.WithAlpha(0x99);
        }

        private Brush GetBorderBrush()
        {
            if (IsDark)
            {
                return ColorEx.FromArgb(0xff, 0x26, 0x26, 0x26).ToSolidBrush();
            }
            else
            {
                return ColorEx.FromArgb(0xff, 0xc7, 0xc7, 0xcc).ToSolidBrush();
            }
        }

        private Brush GetSecondBackgroundBrush()
        {
            if (IsDark)
            {
                return ColorEx.FromArgb(0xff, 0xa9, 0xa9, 0xa9).ToSolidBrush();
            }
            else
            {
                return ColorEx.FromArgb(0xff, 0xd3, 0xd3, 0xd3).ToSolidBrush();
            }
        }

        private Brush GetMouseOverBrush()
        {
            // Also derived from ForegroundBrush, using WithAlpha(0x33), so changing the foreground
            // factory changes this brush too.
            return ForegroundBrush.WithAlpha(0x33);
        }

        /// <summary>
        /// Reads the key from Application.Current.Resources, so it needs a running WPF Application.
        /// The ResourceDictionary indexer returns null for a key that is not present.
        /// </summary>
        private object GetResource(string resourceKey)
        {
            return Application.Current.Resources[resourceKey];
        }
    }
}
