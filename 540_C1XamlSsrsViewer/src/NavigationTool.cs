/*
 * Provides a templated command-bar control whose four buttons move a report viewer to the next,
 * previous, first or last page. OnApplyTemplate finds each button by name in the template and
 * wires its click to the matching asynchronous page call on the Viewer. It then calls Update,
 * which enables or disables the buttons by comparing the viewer's current page with its page
 * count. A change to Viewer is routed through a static callback to an instance handler, and
 * IsCompact is exposed to the command bar through ICommandBarElement.
 */
using System;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using System.Diagnostics.CodeAnalysis;
using Windows.UI.Xaml.Shapes;

namespace C1.Xaml.SsrsViewer
{
    /// <summary>
    /// Represents a navigation tool of the <see cref="C1SsrsViewer"/>.
    /// </summary>
    [TemplatePart(Name = NextElementName, Type = typeof(AppBarButton))]
    [TemplatePart(Name = PrevElementName, Type = typeof(AppBarButton))]
    [TemplatePart(Name = FirstElementName, Type = typeof(AppBarButton))]
    [TemplatePart(Name = LastElementName, Type = typeof(AppBarButton))]
	public partial class NavigationTool : Control, ICommandBarElement
	{
        /// <summary>
        /// The control template must give its buttons exactly these names, or GetTemplateChild
        /// returns null and that button is left unwired.
        /// </summary>
        internal const string NextElementName = "buttonNext";
        internal const string PrevElementName = "buttonPrev";
        internal const string FirstElementName = "buttonFirst";
        internal const string LastElementName = "buttonLast";

        /// <summary>
        /// These fields are null until OnApplyTemplate runs, and they stay null for any part that
        /// is missing or is not an AppBarButton, because the lookups use the as operator.
        /// </summary>
        internal AppBarButton _btnNext;
        internal AppBarButton _btnPrev;
        internal AppBarButton _btnFirst;
        internal AppBarButton _btnLast;

        /// <summary>
        /// Initializes a new instance of the <see cref="NavigationTool" /> class.
        /// </summary>
        public NavigationTool()
        {
            // Points the control at the default style keyed to this type, which supplies the
            // template whose parts are looked up below.
            DefaultStyleKey = typeof(NavigationTool);
        }

        /// <summary>
        /// Called every time <see cref="OnApplyTemplate"/> is called.
        /// </summary>
		protected override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            _btnNext = GetTemplateChild(NextElementName) as AppBarButton;
            if (_btnNext != null)
            {
                // The handler reads Viewer when the button is clicked, not when it is wired, so a
                // Viewer assigned after the template is applied is still used; a null Viewer makes
                // the click do nothing.
                _btnNext.Click += async (s, a) => 
                {
                    if(Viewer != null)
                        await Viewer.NextPage();
                };
            }

            _btnPrev = GetTemplateChild(PrevElementName) as AppBarButton;
            if (_btnPrev != null)
            {
                _btnPrev.Click += async (s, a) =>
                {
                    if (Viewer != null)
                        await Viewer.PreviousPage();
                };
            }

            _btnFirst = GetTemplateChild(FirstElementName) as AppBarButton;
            _btnLast = GetTemplateChild(LastElementName) as AppBarButton;

            if (_btnFirst != null)
            {
                _btnFirst.Click += async (s, a) =>
                {
                    if (Viewer != null)
                        await Viewer.FirstPage();
                };
            }

            if (_btnLast != null)
            {
                _btnLast.Click += async (s, a) =>
                {
                    if (Viewer != null)
                        await Viewer.LastPage();
                };
            }

            // Runs after all four lookups so that the enabled state reflects the viewer as soon as
            // the template is in place.
            Update();
        }

        /// <summary>
        /// Pages are compared as 1-based: with CurrentPage 1 and PageCount 5, Next and Last are
        /// enabled while Prev and First are disabled; on page 5 the reverse holds, and with a
        /// single page all four are disabled. When Viewer is null the buttons keep whatever state
        /// they already had.
        /// </summary>
        private void Update()
        {
            if (Viewer != null)
            {
                if (_btnNext != null)
                {
                    _btnNext.IsEnabled = (Viewer.CurrentPage < Viewer.PageCount);
                }
                if (_btnLast != null)
                {
                    _btnLast.IsEnabled = (Viewer.CurrentPage < Viewer.PageCount);
                }
                if (_btnPrev != null)
                {
                    _btnPrev.IsEnabled = (Viewer.CurrentPage > 1);
                }
                if (_btnFirst != null)
                {
                    _btnFirst.IsEnabled = (Viewer.CurrentPage > 1);
                }
            }   
        }

        #region Viewer property

        /// <summary>
        /// Gets or sets an object of the <see cref="C1SsrsViewer"/>.
        /// </summary>
        /// <value>
        /// A <see cref="C1SsrsViewer"/> that control the current control.
        /// </value>
        /// <returns>
        /// Defaults to null.
        /// </returns>
		public C1SsrsViewer Viewer
        {
            get { return (C1SsrsViewer)GetValue(ViewerProperty); }
            set { SetValue(ViewerProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="Viewer"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ViewerProperty =
            DependencyProperty.Register("Viewer", typeof(C1SsrsViewer), typeof(NavigationTool),
				new PropertyMetadata(null, new PropertyChangedCallback(OnViewerChanged)));

        /// <summary>
        /// The cast holds because the property is registered with NavigationTool as its owner type;
        /// the callback forwards the change to the instance overload.
        /// </summary>
        private static void OnViewerChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((NavigationTool)d).OnViewerChanged(e);
        }

		/// <summary>
		/// Its parameters match a LayoutUpdated handler, and each call recomputes the buttons'
		/// enabled state.
		/// </summary>
		private void Viewer_LayoutUpdated(object sender, object e)
        {
            Update();
        }
        #endregion

        #region IsCompact property

        public bool IsCompact
        {
            get { return (bool)GetValue(IsCompactProperty); }
            set { SetValue(IsCompactProperty, value); }
        }

        public static readonly DependencyProperty IsCompactProperty =
            DependencyProperty.Register("IsCompact", typeof(bool), typeof(NavigationTool),
                new PropertyMetadata(false));

        /// <summary>
        /// Forwards to the dependency property, so a value the command bar sets and a value set
        /// through a binding or style are one and the same.
        /// </summary>
        bool ICommandBarElement.IsCompact
        {
            get { return IsCompact; }
            set { IsCompact = value; }
        }
        #endregion

        #region AppBarButtonStyle property

        public Style AppBarButtonStyle
        {
            get { return (Style)GetValue(AppBarButtonStyleProperty); }
            set { SetValue(AppBarButtonStyleProperty, value); }
        }

        /// <summary>
        /// Registered as a dependency property with a null default, so a style or template can set
        /// or bind it.
        /// </summary>
        public static readonly DependencyProperty AppBarButtonStyleProperty =
            DependencyProperty.Register("AppBarButtonStyle", typeof(Style), typeof(NavigationTool),
                new PropertyMetadata(null));
        #endregion
    }
} 
