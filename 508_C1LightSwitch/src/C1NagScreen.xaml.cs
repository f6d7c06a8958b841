using System;
using System.Resources;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using C1.Silverlight;
using System.Windows.Media.Imaging;

namespace C1.LightSwitch {
    /// <summary>
    /// Nag screen shown while a control is being evaluated.
    /// </summary>
    public partial class C1NagScreen : C1Window {

        /// <summary>
        /// The nag property is an attached property that will cause a message box to appear when the control is loaded.
        /// </summary>
        public static readonly DependencyProperty NagProperty =
          DependencyProperty.RegisterAttached(
            "Nag",
            typeof(bool),
            typeof(C1NagScreen),
            new PropertyMetadata((s, e) =>
            {
                // Add the Loaded event handler.
                var frameworkElement = (FrameworkElement)s;
                // The handler is attached when the Nag value changes, so the notice is tied to the
                // element's first load rather than to the call that sets the property.
                frameworkElement.Loaded += (param0, param1) =>
                {
                    // The flag is static, so only one notice appears per application run, however
                    // many controls are validated.
                    if (!s_AlreadyNagged)
                    {
                        // Set before the window is built so a second Loaded event during the modal
                        // display cannot open another notice.
                        s_AlreadyNagged = true;

                        var loader = new C1NagScreen();
                        // The relative URI resolves against the application package, so the logo
                        // must be deployed at that path.
                        var bitmap = new BitmapImage(new Uri("../Licensing/LightSwitchLogo.png", UriKind.Relative));
                        loader.imgLogo.Source = bitmap;
                        loader.tbControlCaption.Text = string.Format("Thank you for evaluating {0}.", s_ControlCaption);
                        // The header is read from the static field at load time, so the last
                        // Validate call before loading decides the wording.
                        loader.SetValue(C1.Silverlight.C1HeaderedContentControl.HeaderProperty, s_NagHeader);
                        loader.ShowModal();
                    }
                };
            }));

        /// <summary>
        /// Gets the value of the <see cref="NagProperty"/> attached property for a specified <see cref="DependencyObject"/>.
        /// </summary>
        public static bool GetNag(DependencyObject obj) {
            return (bool)obj.GetValue(NagProperty);
        }

        /// <summary>
        /// Sets the value of the <see cref="NagProperty"/> attached property for a specified <see cref="DependencyObject"/>.
        /// </summary>
        public static void SetNag(DependencyObject obj, bool value) {
            obj.SetValue(NagProperty, value);
        }

        private static bool s_AlreadyNagged = false;
        private static string s_NagHeader;
        private static string s_ControlCaption;

        private C1NagScreen() {
            InitializeComponent();
        }

        /// <summary>
        /// An empty or whitespace license leaves IsEnabled untouched and still shows the evaluation
        /// notice. A non-numeric license disables the control.
        /// </summary>
        public static void Validate(string controlCaption, string license, Control control) {
            string nagHeader = "Evaluation Version";
            if (!string.IsNullOrWhiteSpace(license)) {
                long ticks;
                bool valid = long.TryParse(license, out ticks);
                if (valid) {
                    // This exact value returns before any notice is scheduled, so the control
                    // stays as it is and no Nag value is set.
                    if (ticks == 625142880000000000L) return;
                    else if (ticks == (625142880000000000L + 1)) nagHeader = "License Expired";
                    else {
                        // Any other number is read as a binary DateTime, and only its tick count
                        // is compared with today.
                        DateTime stamp = DateTime.FromBinary(ticks);
                        ticks = stamp.Ticks;
                        var diff = new TimeSpan(DateTime.Today.Ticks - ticks);
                        // Whole days are compared, so a stamp taken 29 days and 23 hours ago still
                        // passes, while one taken 30 days ago fails.
                        valid = diff.Days < 30;
                    }
                }
                control.IsEnabled = valid;
            }

            s_ControlCaption = controlCaption;
            // A disabled control always gets the expired header, whatever header was chosen above.
            s_NagHeader = control.IsEnabled ? nagHeader : "Trial Expired";
            SetNag(control, true);
        }
    }
}
