/*
 * Shows a one-time evaluation notice window and decides from a license string whether a control
 * stays enabled. Validate parses the license, picks the header text, stores it and the caption in
 * static fields, then sets the attached Nag property on the control. The property's change
 * callback hooks the control's Loaded event, and the first such handler to run builds the window
 * from those static fields and shows it modally. The fields are static and read only at Loaded
 * time, so the last Validate call made before loading decides the text that is shown.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace C1.LightSwitch
{
    public partial class C1NagScreen : C1.Silverlight.C1Window
    {
        #region Client Core

        #region Private fields

        /// <summary>
        /// Set by the first Loaded handler that runs and never reset, so at most one window is
        /// shown per application run.
        /// </summary>
        static bool s_AlreadyNagged;
        /// <summary>
        /// Written by Validate and read later by the Loaded handler; shared by every control.
        /// </summary>
        static string s_NagHeader;
        static string s_ControlCaption;

        #endregion

        /// <summary>
        /// The change callback runs on any change of the value, including back to false, and each
        /// run adds another Loaded handler. Setting true on an element that already holds true adds
        /// none.
        /// </summary>
        public static readonly DependencyProperty NagProperty = DependencyProperty.RegisterAttached(
            "Nag",
            typeof(bool),
            typeof(C1NagScreen),
            new PropertyMetadata((d, e) =>
            {
                // The cast throws if the property is attached to anything that is not a
                // FrameworkElement.
                var element = (FrameworkElement)d;
                element.Loaded += (sender, args) =>
                {
                    if (s_AlreadyNagged)
                        return;

                    s_AlreadyNagged = true;
                    var nagScreen = new C1NagScreen();
                    var logo = new BitmapImage(new Uri("../Licensing/LightSwitchLogo.png", UriKind.Relative));
                    nagScreen.imgLogo.Source = logo;
                    nagScreen.tbControlCaption.Text = string.Format("Thank you for evaluating {0}.", s_ControlCaption);
                    nagScreen.SetValue(C1.Silverlight.C1HeaderedContentControl.HeaderProperty, s_NagHeader);
                    nagScreen.ShowModal();
                };
            })
        );

        public static bool GetNag(DependencyObject obj)
        {
            return (bool)obj.GetValue(NagProperty);
        }

        public static void SetNag(DependencyObject obj, bool value)
        {
            obj.SetValue(NagProperty, value);
        }

        /// <summary>
        /// Private, so instances are created only by the Loaded handler above.
        /// </summary>
        private C1NagScreen()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// A null or blank license leaves IsEnabled as it was and keeps the header "Evaluation
        /// Version". A non-numeric license disables the control and shows "Trial Expired".
        /// </summary>
        public static void Validate(string controlCaption, string license, Control control)
        {
            var nagHeader = "Evaluation Version";

            if (!string.IsNullOrWhiteSpace(license))
            {
                long date;
                bool isValidLicense = long.TryParse(license, out date);
                if (isValidLicense)
                {
                    // Returning here skips both the static fields and SetNag, so no window is
                    // queued for this control.
                    if (date == 626089824000000000L)	// DateTime.FromBinary(626089824000000000L) == new DateTime(1985, 1, 1)
                        return;
                    else if (date == 626089824000000001L) 
                        nagHeader = "License Expired";
                    else
                    {
                        // FromBinary also decodes the kind bits, and Ticks drops them so the
                        // subtraction uses plain ticks.
                        date = DateTime.FromBinary(date).Ticks;
                        // Measured from midnight today. Example: a stamp 10 days old gives Days 10
                        // and keeps the control enabled, while one 45 days old disables it and the
                        // header becomes "Trial Expired".
                        TimeSpan diff = new TimeSpan(DateTime.Today.Ticks - date);
                        isValidLicense = diff.Days < 30;
                    }
                    
                }
                control.IsEnabled = isValidLicense;
            }

            s_ControlCaption = controlCaption;
            // The header follows the control's final enabled state, which for a blank license is
            // whatever it was before the call.
            s_NagHeader = control.IsEnabled ? nagHeader : "Trial Expired";

            // switching the state of NagProperty invokes the nag screen view!
            SetNag(control, true);
        }
        #endregion
    }
}
