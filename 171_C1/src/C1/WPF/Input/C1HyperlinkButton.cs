/*
 * Extends Button so that its template must contain a Hyperlink part, which is where the link is
 * actually shown and clicked. OnApplyTemplate looks the part up and InitializeHyperlinkPart binds
 * the button's NavigateUri, TargetName and IsEnabled onto it. Outside browser hosting, navigation
 * requests open the URI through the shell. Hyperlink clicks are forwarded to the button's OnClick.
 * The hyperlink's colour follows the button's Foreground through UpdateForeground, which runs
 * whenever the internal ForegroundInternal property (bound to Foreground) changes, and also on
 * IsEnabled changes in design mode.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Interop;
using C1.WPF.Core;

namespace C1.WPF.Input
{
    /// <summary>
    /// Represent a C1HyperlinkButton.
    /// </summary>
    public class C1HyperlinkButton : Button
    {
        /// <summary>
        /// Name the template must give its Hyperlink element; OnApplyTemplate treats the part as
        /// required.
        /// </summary>
        internal const string HyperlinkElementName = "Hyperlink";

        /// <summary>
        /// Binding Foreground into this internal property gives a change callback for Foreground
        /// without overriding its metadata; each change reaches UpdateForeground.
        /// </summary>
        internal static readonly DependencyProperty ForegroundInternalProperty = DependencyProperty.Register("ForegroundInternal",
            typeof(System.Windows.Media.Brush), typeof(C1HyperlinkButton), new PropertyMetadata((d, a) =>
            {
                (d as C1HyperlinkButton).UpdateForeground();
            }));

        /// <summary>
        /// Stays null until a template containing the part is applied, so UpdateForeground does
        /// nothing before then.
        /// </summary>
        internal System.Windows.Documents.Hyperlink _elementHyperlink;

        /// <summary>
        /// Initializes a new instance of the <see cref="C1HyperlinkButton"/> class.
        /// </summary>
        public C1HyperlinkButton()
        {
            this.DefaultStyleKey = typeof(C1HyperlinkButton);
            // The design-mode branch of UpdateForeground sets Foreground directly and has no
            // disabled trigger, so there IsEnabled changes must re-run it by hand.
            if (DesignerProperties.GetIsInDesignMode(this))
            {
                IsEnabledChanged += OnIsEnabledChanged;
            }
        }

        /// <summary>
        /// When overridden in a derived class, is invoked whenever application code
        /// or internal processes (such as a rebuilding layout pass) call
        /// <see cref="M:System.Windows.Controls.Control.ApplyTemplate"/>. In simplest
        /// terms, this means the method is called just before a UI element displays in
        /// an application. For more information, see Remarks.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Collects the problems reported while verifying template parts; an empty string means
            // the template was acceptable.
            var errors = String.Empty;            
            _elementHyperlink = GetTemplateChild<System.Windows.Documents.Hyperlink>(HyperlinkElementName, true, ref errors);
            if (_elementHyperlink != null)
            {
                InitializeHyperlinkPart();
            }

            // The hyperlink is wired up before this check whenever it was found; a missing or
            // mistyped part throws only at run time, while the designer tolerates it.
            if (!String.IsNullOrEmpty(errors) && !DesignerProperties.GetIsInDesignMode(this))
            {
                throw new InvalidOperationException(string.Format(
                    System.Globalization.CultureInfo.InvariantCulture,
                    "Template cannot be applied to C1HyperlinkButton.\nDetails: {0}", errors));
            }
        }

        private void InitializeHyperlinkPart()
        {
            // Mirror the button's NavigateUri, TargetName and IsEnabled onto the hyperlink so it
            // navigates and enables exactly as the button is configured.
            _elementHyperlink.SetBinding(System.Windows.Documents.Hyperlink.NavigateUriProperty, 
                BindingEx.From<C1HyperlinkButton>(new Binding(), this, x => x.NavigateUri, null));
            _elementHyperlink.SetBinding(System.Windows.Documents.Hyperlink.TargetNameProperty,
                BindingEx.From<C1HyperlinkButton>(new Binding(), this, x => x.TargetName, null));
            _elementHyperlink.SetBinding(System.Windows.Documents.Hyperlink.IsEnabledProperty,
                BindingEx.From<C1HyperlinkButton>(new Binding(), this, x => x.IsEnabled, null));

            // Binding is set only once the part exists; the explicit call then applies the current
            // Foreground immediately rather than waiting for a change.
            SetBinding(ForegroundInternalProperty, BindingEx.From<C1HyperlinkButton>(new Binding(), this, x => x.Foreground, null));
            UpdateForeground();

            // When not browser hosted, the URI's OriginalString is handed to the shell
            // (UseShellExecute), so the system's default handler for that URI opens it.
            if (BrowserInteropHelper.IsBrowserHosted == false)
            {
                _elementHyperlink.RequestNavigate += (s, e) =>
                    {
                        try
                        {
                            ProcessStartInfo psi = new ProcessStartInfo(e.Uri.OriginalString);
                            psi.UseShellExecute = true;
                            Process.Start(psi);
                            e.Handled = true;
                        }
                        catch
                        {
                        }
                    };
            }

            // Forwarding the hyperlink click to OnClick raises the button's own Click and command
            // behaviour; marking it handled stops the click from bubbling further.
            _elementHyperlink.Click += (s, e) =>
            {
                OnClick();
                e.Handled = true;
            };
        }

        private void OnIsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            UpdateForeground();
        }

        /// <summary>
        /// In design mode the brush is set or cleared directly depending on IsEnabled. At run time
        /// a Style is built from XAML, based on the default Hyperlink style: it sets Foreground to
        /// the brush's ToString text (for a SolidColorBrush, its colour in hex form) and adds an
        /// IsEnabled=False trigger with a fixed colour. A null Foreground leaves the current style
        /// untouched.
        /// </summary>
        private void UpdateForeground()
        {
            if (_elementHyperlink != null)
            {
                if (DesignerProperties.GetIsInDesignMode(this))
                {
                    if (IsEnabled)
                    {
                        _elementHyperlink.Foreground = Foreground;
                    }
                    else
                    {
                        // Clearing the local value lets the hyperlink fall back to its style or
                        // inherited foreground while disabled.
                        _elementHyperlink.ClearValue(ForegroundProperty);
                    }
                }
                else
                {
                    if (_elementHyperlink != null && Foreground != null)
                    {
                        string style = "<Style xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\" xmlns:x=\"http://schemas.microsoft.com/winfx/2006/xaml\" TargetType=\"Hyperlink\" BasedOn=\"{StaticResource {x:Type Hyperlink}}\">" +
                            "<Setter Property=\"Foreground\" Value=\"" + Foreground.ToString() + "\"/>" +
                            "<Style.Triggers><Trigger Property=\"IsEnabled\" Value=\"False\"><Setter Property=\"Foreground\" Value=\"#B0B0B0\"/></Trigger></Style.Triggers>" +
                            "</Style>";
                        var customStyle = XamlReaderEx.Parse<Style>(style);
                        _elementHyperlink.Style = customStyle;
                    }
                }
            }
        }

        /// <summary>
        /// Wraps the framework's GetTemplateChild. VerifyTemplateChild appends any problem to
        /// errors, and the result is null when the part is missing or is not a T.
        /// </summary>
        private T GetTemplateChild<T>(String childName, bool required, ref String errors) where T : class
        {
            var obj = GetTemplateChild(childName);
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, obj, required, ref errors);
            return obj as T;
        }

        #region Properties

        /// <summary>
        /// Gets or sets the navigate URI for Hyperlink.
        /// </summary>
        public Uri NavigateUri
        {
            get { return (Uri)GetValue(NavigateUriProperty); }
            set { SetValue(NavigateUriProperty, value); }
        }

        /// <summary>
        /// Identifies NavigateUri dependency property.
        /// </summary>
        public static readonly DependencyProperty NavigateUriProperty = 
            DependencyProperty.Register("NavigateUri", typeof(Uri), typeof(C1HyperlinkButton), new UIPropertyMetadata(null));


        /// <summary>
        /// Gets or sets the target name for Hyperlink.
        /// </summary>
        public string TargetName
        {
            get { return (string)GetValue(TargetNameProperty); }
            set { SetValue(TargetNameProperty, value); }
        }

        /// <summary>
        /// Identifies TargetName dependency property.
        /// </summary>
        public static readonly DependencyProperty TargetNameProperty = 
            DependencyProperty.Register("TargetName", typeof(string), typeof(C1HyperlinkButton), new UIPropertyMetadata(""));

        #endregion
    }
}
