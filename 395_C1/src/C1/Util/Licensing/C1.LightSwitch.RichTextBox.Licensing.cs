/*
 * Checks a license string for a control and shows an evaluation dialog at most once. Validate uses
 * the license to decide whether to return early, whether to enable or disable the control, and
 * which header to show. It stores the caption and header in static fields and sets the attached
 * Nag property. Setting Nag hooks the control's Loaded event, and the first such Loaded event in
 * the application shows the modal dialog using the stored values.
 */
using C1.Util.Licensing;
using C1.Silverlight;
using Microsoft.LightSwitch;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Reflection;

namespace C1.Util.Licensing
{
    /// <summary>
    /// Can be applied several times to an assembly or class; it only carries the two strings passed
    /// in.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class, Inherited = false, AllowMultiple = true)]
    internal class C1ProductInfoAttribute : System.Attribute
    {
        public C1ProductInfoAttribute(string productCode, string productGUID)
        {
            _productCode = productCode;
            _productGUID = productGUID;
        }
        private string _productCode;
        public string ProductCode
        {
            get { return _productCode; }
        }
        private string _productGUID;
        public string ProductGUID
        {
            get { return _productGUID; }
        }
    }
}

namespace C1.LightSwitch
{
    using System.Reflection;
    public partial class C1NagScreen : C1Window
    {
        /// <summary>
        /// The callback runs when Nag changes, typically from false to true, and hooks Loaded. The
        /// static flag limits the dialog to one showing across all controls, using the caption and
        /// header saved by the latest Validate call.
        /// </summary>
        public static readonly DependencyProperty NagProperty =
            DependencyProperty.RegisterAttached("Nag", typeof(bool), typeof(C1NagScreen),
            new PropertyMetadata(
            (DependencyObject s, DependencyPropertyChangedEventArgs e) =>
            {
                FrameworkElement c = (FrameworkElement)s;
                c.Loaded += (param0, param1) =>
                {
                    if (!s_AlreadyNagged)
                    {
                        s_AlreadyNagged = true;
                        var w = new C1NagScreen();
                        var source = new Uri(string.Format("../Licensing/LightSwitchLogo.png"), UriKind.Relative);
                        w.imgLogo.Source = new System.Windows.Media.Imaging.BitmapImage(source);
                        w.tbControlCaption.Text = (string.Format("Thank you for evaluating {0}.", s_ControlCaption));
                        w.SetValue(C1.Silverlight.C1HeaderedContentControl.HeaderProperty, s_NagHeader);
                        w.ShowModal();
                    }
                };
            }));

        public static bool GetNag(DependencyObject obj)
        {
            return (bool)obj.GetValue(NagProperty);
        }

        public static void SetNag(DependencyObject obj, bool value)
        {
            obj.SetValue(NagProperty, value);
        }

        static bool s_AlreadyNagged = false;
        static string s_NagHeader;
        static string s_ControlCaption;
        C1NagScreen()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Traced outcomes: an empty or whitespace license leaves IsEnabled unchanged and keeps
        /// "Evaluation Version". Unparsable text disables the control. Exactly C1License.Value
        /// returns with no dialog. Value plus one keeps the control enabled under "License
        /// Expired". Any other number is read as DateTime binary data: a date 10 days before today
        /// gives span.Days 10, below 30, so the control stays enabled, while 30 days or more
        /// disables it.
        /// </summary>
        public static void Validate(string controlCaption, string license, Control control)
        {
            string header = "Evaluation Version";
            if (!String.IsNullOrWhiteSpace(license))
            {
                long encodedTicks;
                bool valid = long.TryParse(license, out encodedTicks);
                if (valid)
                {
                    if (encodedTicks == (long)C1License.Value)              // final license
                        return;

                    if (encodedTicks == (long)C1License.Value + 1L)     // expired license
                        header = "License Expired";
                    else                                                // trial license
                    {
                        DateTime time = DateTime.FromBinary(encodedTicks);
                        encodedTicks = time.Ticks;
                        TimeSpan span = new TimeSpan(DateTime.Today.Ticks - encodedTicks);
                        valid = span.Days < (int)C1License.Trial;
                    }
                }
                control.IsEnabled = valid;
            }
            s_ControlCaption = controlCaption;
            // The header depends on the control's enabled state after the checks, so a disabled
            // control always gets "Trial Expired".
            s_NagHeader = control.IsEnabled ? header : "Trial Expired";
            C1NagScreen.SetNag(control, true);
        }
    }
}
