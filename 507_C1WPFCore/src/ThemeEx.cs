/*
 * Supplies a fixed light palette of brushes for controls. Each brush is created on first read
 * through a Lazy wrapper set up by InitializeModel, then cached for the instance's lifetime.
 * Several values build on others: the cursor background comes from the selection background, the
 * header foreground from the foreground, and the header, border and second background pick their
 * colour through IsDark. A shared ApplicationTheme exists alongside per-element instances from
 * ForContext, and Dispose drops every cached value and the element reference.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Media;

namespace C1.WPF.Core
{
    internal class ThemeEx : IDisposable
    {
        #region Fields

        /// <summary>
        /// Each Lazy holds one palette value; all are created together in InitializeModel and set
        /// to null by Dispose.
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

        /// <summary>
        /// Element the theme was made for; it may be null, in which case Context falls back to
        /// ApplicationContext.
        /// </summary>
        private FrameworkElement _context;

        #endregion

        #region Constructors

        /// <summary>
        /// Both constructors end in InitializeModel, so every Lazy field is set before any property
        /// can be read.
        /// </summary>
        private ThemeEx(FrameworkElement context)
        {
            _context = context; // could be null
            InitializeModel();
        }
        #endregion

        #region Context

        /// <summary>
        /// ApplicationContext is null, so Context is null whenever no element was given.
        /// </summary>
        internal FrameworkElement Context => _context ?? ApplicationContext;

        internal static FrameworkElement ApplicationContext => null;

        /// <summary>
        /// Built with the public constructor, so it has no context element.
        /// </summary>
        internal static ThemeEx ApplicationTheme { get; private set; } = new ThemeEx();

        #endregion

        public static ThemeEx ForContext(FrameworkElement context)
        {
            // A null context resolves to ApplicationContext, which is itself null, so the new
            // instance then has no element.
            context = context ?? ApplicationContext;
            return new ThemeEx(context);
        }

        public bool IsDisposed { get; private set; }

        /// <summary>
        /// A second call does nothing because IsDisposed is checked first. Afterwards the Lazy
        /// fields are null, so reading any brush property throws NullReferenceException.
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

            _context = null;
        }

        public ThemeEx()
        {
            InitializeModel();
        }

        private void InitializeModel()
        {
            // LazyThreadSafetyMode.None computes each value on the first read without locking, so
            // an instance must not be read from several threads at once; an exception thrown by a
            // factory is cached and rethrown on later reads.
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
        }

        public bool IsDark => _isDark.Value;

        public Brush BackgroundBrush => _backgroundBrush.Value;
        public Brush ForegroundBrush => _foregroundBrush.Value;
        public Brush AccentBackground => _accentBackgroundBrush.Value;
        public Brush AccentForeground => _accentForegroundBrush.Value;

        public Brush SelectionBackgroundBrush => _selectionBackgroundBrush.Value;
        public Brush SelectionForegroundBrush => _selectionForegroundBrush.Value;
        public Brush CursorBackgroundBrush => _cursorBackgroundBrush.Value;
        /// <summary>
        /// Returns the same object as ForegroundBrush rather than a separate Lazy value.
        /// </summary>
        public Brush CursorForegroundBrush => ForegroundBrush;

        public Brush EditorBackgroundBrush => _editorBackgroundBrush.Value;

        public Brush EditorForegroundBrush => _editorForegroundBrush.Value;

        public Brush HeaderBackgroundBrush => _headerBackgroundBrush.Value;

        public Brush HeaderForegroundBrush => _headerForegroundBrush.Value;

        public Brush BorderBrush => _borderBrush.Value;

        public Brush SecondBackgroundBrush => _secondBackgroundBrush.Value;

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
            return ColorEx.ToSolidBrush(ColorEx.FromArgb(0xFF, 212, 234, 241));
        }

        private Brush GetAccentForegroundBrush()
        {
            return new SolidColorBrush(Colors.Black);
        }

        private Brush GetSelectionBackgroundBrush()
        {
            return ColorEx.ToSolidBrush(ColorEx.FromArgb(0xFF, 0xE0, 0xE0, 0xE0));
        }

        private Brush GetSelectionForegroundBrush()
        {
            // Hands back the cached foreground instance, so selection text and normal text share
            // one brush object.
            return ForegroundBrush;
        }

        private Brush GetCursorBackgroundBrush()
        {
            // Reading this forces SelectionBackgroundBrush to be built first; the result is that
            // brush passed through WithAlpha with 207 out of 255.
            return SelectionBackgroundBrush.WithAlpha(207);
        }

        private Brush GetEditorBackgroundBrush()
        {
            return new SolidColorBrush(Colors.White);
        }

        private Brush GetEditorForegroundBrush()
        {
            return new SolidColorBrush(Colors.Black);
        }

        private Brush GetHeaderBackgroundBrush()
        {
            // The branch depends on IsDark, which is itself computed lazily from GetIsDark;
            // GetBorderBrush and GetSecondBackgroundBrush follow the same pattern.
            if (IsDark)
            {
                return ColorEx.ToSolidBrush(ColorEx.FromArgb(0xFF, 21, 21, 22));
            }
            else
            {
                return ColorEx.ToSolidBrush(ColorEx.FromArgb(0xFF, 239, 239, 243));
            }
        }

        private Brush GetHeaderForegroundBrush()
        {
            // Derived from the cached foreground via WithAlpha(153), so changing
            // GetForegroundBrush also changes the header text.
            return ForegroundBrush.WithAlpha(153);
        }

        private Brush GetBorderBrush()
        {
            if (IsDark)
            {
                return ColorEx.ToSolidBrush(ColorEx.FromArgb(0xFF, 38, 38, 38));
            }
            else
            {
                return ColorEx.ToSolidBrush(ColorEx.FromArgb(0xFF, 199, 199, 204));
            }
        }

        private Brush GetSecondBackgroundBrush()
        {
            if (IsDark)
            {
                return ColorEx.ToSolidBrush(ColorEx.FromArgb(0xFF, 169, 169, 169));
            }
            else
            {
                return ColorEx.ToSolidBrush(ColorEx.FromArgb(0xFF, 211, 211, 211));
            }
        }

        private object GetResource(string resourceKey)
        {
            return Application.Current.Resources[resourceKey];
        }
    }
}
