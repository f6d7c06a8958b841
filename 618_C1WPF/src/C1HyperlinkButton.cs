/*
 * A Button whose template must contain a Hyperlink part, which the button drives. Once the
 * template is applied, the hyperlink's NavigateUri, TargetName and IsEnabled are bound to the
 * button's own properties. The hyperlink's color follows the button's Foreground through an
 * internal property that is bound to it. A click on the hyperlink is passed on as the button's own
 * click. Outside a browser host, navigation requests are opened with Process.Start.
 */
using C1.Util.Licensing;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.ComponentModel;
using System.Windows.Media;
using System.Linq.Expressions;

namespace C1.WPF
{
    /// <summary>
    /// The HyperlinkButton represents the button model of a hyperlink.
    /// </summary>
    [LicenseProvider]
    [TemplatePart(Name = HyperlinkElementName, Type = typeof(System.Windows.Documents.Hyperlink))]
    public class C1HyperlinkButton : System.Windows.Controls.Button
    {
        // ReSharper disable NotAccessedField.Local

        internal Hyperlink _elementHyperlink;

        /// <summary>
        /// Internal mirror of Foreground, bound in InitializeHyperlinkPart, so that any Foreground
        /// change reaches UpdateForeground through this change callback.
        /// </summary>
        internal static readonly DependencyProperty ForegroundInternalProperty =
            DependencyProperty.Register(
                "ForegroundInternal",
                typeof(Brush),
                typeof(C1HyperlinkButton),
                new PropertyMetadata((d, a) =>
                {
                    (d as C1HyperlinkButton).UpdateForeground();
                }));

        #region Dependency Properties

        /// <summary>
        /// Gets or sets the NavigateUri. This is a dependency property.
        /// </summary>
        public static readonly DependencyProperty NavigateUriProperty = DependencyProperty.Register(
            "NavigateUri",
            typeof(Uri),
            typeof(C1HyperlinkButton),
            new UIPropertyMetadata(null));

        /// <summary>
        /// Target frame name passed to the hyperlink part; it defaults to an empty string rather
        /// than null.
        /// </summary>
        public static readonly DependencyProperty TargetNameProperty = DependencyProperty.Register(
            "TargetName",
            typeof(String),
            typeof(C1HyperlinkButton),
            new UIPropertyMetadata(string.Empty));

        #endregion Dependency Properties

        #region Public Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="C1HyperlinkButton"/> class.
        /// </summary>
        public C1HyperlinkButton()
        {
            // Resolves the default style keyed to this type, which must supply the template
            // holding the Hyperlink part.
            DefaultStyleKey = typeof(C1HyperlinkButton);

            LicenseHelper.License(typeof(C1HyperlinkButton), this);
            // The IsEnabled handler is needed only in the designer, because only the design-time
            // branch of UpdateForeground reads IsEnabled; at run time IsEnabled reaches the
            // hyperlink through a binding.
            if (DesignerProperties.GetIsInDesignMode(this))
            {
                IsEnabledChanged += OnIsEnabledChanged;
            }
        }

        #endregion Public Constructors

        #region Public Properties

        /// <summary>
        /// Gets or sets the NavigateUri.
        /// </summary>
        public Uri NavigateUri
        {
            get { return (Uri)GetValue(NavigateUriProperty); }
            set { SetValue(NavigateUriProperty, value); }
        }

        /// <summary>
        /// Name of an HTML frame specifier to navigate with the provider.
        /// </summary>
        public string TargetName
        {
            get { return (string)GetValue(TargetNameProperty); }
            set { SetValue(TargetNameProperty, value); }
        }

        #endregion Public Properties

        #region Template parts

        /// <summary>
        /// Name the template's Hyperlink element must carry, matching the TemplatePart attribute on
        /// the class.
        /// </summary>
        internal const string HyperlinkElementName = "Hyperlink";

        #endregion Template parts

        // ReSharper restore NotAccessedField.Local

        #region Public Methods

        /// <summary>
        /// When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call <see cref="M:System.Windows.Controls.Control.ApplyTemplate"/>. In simplest terms, this means the method is called just before a UI element displays in an application. For more information, see Remarks.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            string errors = string.Empty;
            // The part is requested as required, so a missing or mistyped Hyperlink leaves text in
            // errors.
            _elementHyperlink = GetTemplateChild<Hyperlink>(HyperlinkElementName, true, ref errors);
            if (_elementHyperlink != null) InitializeHyperlinkPart();
            // Any collected error text throws at run time, while in the designer the template is
            // accepted without the part.
            if (!String.IsNullOrEmpty(errors))
            {
                if (!DesignerProperties.GetIsInDesignMode(this))
                {
                    throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Template cannot be applied to C1HyperlinkButton.\nDetails: {0}", errors));
                }
            }
        }

        /// <summary>
        /// Binds the hyperlink template part to the properties of this button.
        /// </summary>
        private void InitializeHyperlinkPart()
        {
            // The binding is built from this button and the named property, so later changes on
            // the button flow into the hyperlink.
            _elementHyperlink.SetBinding(Hyperlink.NavigateUriProperty, new Binding().From<C1HyperlinkButton>(this, x => x.NavigateUri));
            _elementHyperlink.SetBinding(Hyperlink.TargetNameProperty, new Binding().From<C1HyperlinkButton>(this, x => x.TargetName));
            _elementHyperlink.SetBinding(Hyperlink.IsEnabledProperty, new Binding().From<C1HyperlinkButton>(this, x => x.IsEnabled));

            // Binding the mirror property makes later Foreground changes repaint the hyperlink;
            // the direct call below handles the value present now.
            SetBinding(ForegroundInternalProperty, new Binding().From<C1HyperlinkButton>(this, x => x.Foreground));
            UpdateForeground();
            // Outside a browser host, the URI is handed to the operating system through
            // Process.Start. If starting fails, e.Handled stays false.
            if (!System.Windows.Interop.BrowserInteropHelper.IsBrowserHosted)
            {
                // handle the request navigate event
                _elementHyperlink.RequestNavigate +=
                    (s, e) =>
                    {
                        try
                        {
                            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(e.Uri.OriginalString));
                            e.Handled = true;
                        }
                        catch
                        {
                        }
                    };
            }
            // click handler
            _elementHyperlink.Click += (s, e) =>
            {
                // Routes a hyperlink click into the button's own click handling, then marks the
                // event handled so it goes no further.
                base.OnClick();
                e.Handled = true;
            };
        }

        private void OnIsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            UpdateForeground();
        }

        /// <summary>
        /// Does nothing until the template part exists, which is why InitializeHyperlinkPart calls
        /// it once itself.
        /// </summary>
        private void UpdateForeground()
        {
            if (_elementHyperlink != null)
            {
                if (DesignerProperties.GetIsInDesignMode(this))
                {
                    if (IsEnabled)
                    {
                        // In the designer the color is set as a local value when enabled, and
                        // cleared when disabled so the hyperlink's own value shows.
                        _elementHyperlink.Foreground = Foreground;
                    }
                    else
                    {
                        _elementHyperlink.ClearValue(Control.ForegroundProperty);
                    }
                }
                else
                {
                    // At run time a null Foreground leaves whatever style the hyperlink already
                    // has.
                    if ((_elementHyperlink != null) && (Foreground != null))
                    {
                        // Builds a Style based on the default Hyperlink style, with a Foreground
                        // setter holding the brush's string form. Unlike a local value, a setter
                        // lets that style's triggers still override the color.
                        Style style =
                                PlatformIndependent.C1LoadXaml<Style>(
                                    "<Style xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\" xmlns:x=\"http://schemas.microsoft.com/winfx/2006/xaml\" TargetType=\"Hyperlink\" BasedOn=\"{StaticResource {x:Type Hyperlink}}\"><Setter Property=\"Foreground\" Value=\"" + Foreground.ToString() + "\"/></Style>");
                        _elementHyperlink.Style = style;
                    }
                }
            }
        }

        /// <summary>
        /// Looks up the named template child and hands it, the expected type and the required flag
        /// to ApplyTemplateHelper, which may append text to errors. The result is null when the
        /// child is absent or not a T.
        /// </summary>
        private T GetTemplateChild<T>(string childName, bool required, ref string errors) where T : class
        {
            var templateChild = GetTemplateChild(childName);
            ApplyTemplateHelper.VerifyTemplateChild(
                typeof(T),
                "template part",
                childName,
                templateChild,
                required,
                ref errors);
            return templateChild as T;
        }

        #endregion Public Methods
    }
}
