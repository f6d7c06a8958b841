/*
 * Defines the panel's public settings: the StartAngle–EndAngle span (default 0 to 360 degrees),
 * whether children are rotated into their wedges, and whether computed angles are written back
 * onto plain children. Changing any of the three dependency properties invalidates measure, so the
 * next layout pass recomputes the sectors. The constructor registers the license.
 */
using C1.Util.Licensing;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace C1.WPF
{
    [LicenseProvider]
    public partial class C1RadialPanel : Panel
    {
#pragma warning disable 219 
        /// <summary>
        /// Read by ArrangeChildren to decide whether children that are not menu items get their
        /// computed Angle stored.
        /// </summary>
        bool _setAngles = false;
#pragma warning restore 219 

        /// <summary>
        /// A plain CLR property, so setting it triggers no layout; it takes effect on the next
        /// arrange pass.
        /// </summary>
        public bool SetExplicitAngles
        {
            get
            {
                return _setAngles;
            }

            set
            {
                _setAngles = value;
            }
        }

        public C1RadialPanel()
        {
            SetCustomDefaultValues();
        }

        #region ** properties:

        /// <summary>
        /// Start of the span in degrees; if it is larger than EndAngle the two are swapped during
        /// arrange, and equal values mean a full circle.
        /// </summary>
        public static readonly DependencyProperty StartAngleProperty =
          DependencyProperty.Register("StartAngle",
            typeof(double), typeof(C1RadialPanel),
              new PropertyMetadata((double)0, new PropertyChangedCallback(OnStartAnglePropertyChanged)));

        public double StartAngle
        {
            get { return (double)GetValue(StartAngleProperty); }
            set
            {
                this.SetValue(StartAngleProperty, value);
            }
        }

        static void OnStartAnglePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1RadialPanel panel = d as C1RadialPanel;
            Debug.Assert(panel != null);
            double oldValue = (double)e.OldValue;
            double newValue = (double)e.NewValue;

            // Only a real change invalidates measure; in WPF that also leads to a new arrange
            // pass, where the sectors are recomputed.
            if(newValue != oldValue)
            {
                panel.InvalidateMeasure();
            }
        }

        /// <summary>
        /// End of the span in degrees; with the default start of 0, the default 360 gives a full
        /// circle.
        /// </summary>
        public static readonly DependencyProperty EndAngleProperty =
          DependencyProperty.Register("EndAngle",
            typeof(double), typeof(C1RadialPanel),
              new PropertyMetadata((double)360, new PropertyChangedCallback(OnEndAnglePropertyChanged)));
        
        public double EndAngle
        {
            get { return (double)GetValue(EndAngleProperty); }
            set
            {
                this.SetValue(EndAngleProperty, value);
            }
        }
        static void OnEndAnglePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1RadialPanel panel = d as C1RadialPanel;
            Debug.Assert(panel != null);
            double oldValue = (double)e.OldValue;
            double newValue = (double)e.NewValue;

            if (newValue != oldValue)
            {
                panel.InvalidateMeasure();
            }
        }

        /// <summary>
        /// True rotates each child into its wedge about the panel center; false keeps each child's
        /// orientation and centers it at half the radius along its angle.
        /// </summary>
        public static readonly DependencyProperty RotateChildrenProperty =
          DependencyProperty.Register("RotateChildren",
            typeof(bool), typeof(C1RadialPanel),
              new PropertyMetadata(true, new PropertyChangedCallback(OnRotateChildrenPropertyChanged)));

        public bool RotateChildren
        {
            get { return (bool)GetValue(RotateChildrenProperty); }
            set
            {
                this.SetValue(RotateChildrenProperty, value);
            }
        }
        static void OnRotateChildrenPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1RadialPanel panel = d as C1RadialPanel;
            Debug.Assert(panel != null);
            bool oldValue = (bool)e.OldValue;
            bool newValue = (bool)e.NewValue;

            if (newValue != oldValue)
            {
                panel.InvalidateMeasure();
            }
        }

        #endregion

        /// <summary>
        /// Called from the constructor; registers this instance through the licensing helper.
        /// </summary>
        private void SetCustomDefaultValues()
        { 
            LicenseHelper.License(typeof(C1RadialPanel), this);
        }
    }
}
