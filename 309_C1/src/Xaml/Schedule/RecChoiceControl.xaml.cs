/*
 * Asks whether an action on a recurring appointment applies to one occurrence or to the whole
 * series, with button captions for deleting or for opening. Clicking either button records the
 * choice and hides the assigned Flyout. After that, a caller can read IsOccurrence.
 */
using System.Runtime.InteropServices.WindowsRuntime;
using Windows.Foundation;
using Windows.Foundation.Collections;
using Windows.Storage;
using Windows.UI.Core;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Interop;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Navigation;
using Windows.UI.Xaml.Shapes;
using Resources = C1.Silverlight.Schedule.Resources.MisaVia_RecChoice;
using C1.MisaVia;

namespace C1.Xaml.Schedule
{
    public partial class RecChoiceControl : UserControl
    {
        #region Fields
        Appointment _appointment;
        bool _remove;
        ContentControl _parentWindow;

        /// <summary>
        /// Null until a button is clicked. True means one occurrence and false means the whole
        /// series.
        /// </summary>
        bool? _isOccurrence;
        #endregion

        #region Ctor
        public RecChoiceControl(Appointment appointment, bool remove)
        {
            // _remove is set first and Appointment last because the Appointment setter reads
            // _remove and writes to the one and series buttons, which exist only after
            // InitializeComponent.
            _remove = remove;
            this.InitializeComponent();

            Appointment = appointment;
        }
        #endregion

        #region Public
        /// <summary>
        /// Gets or sets appointment.
        /// </summary>
        public Appointment Appointment
        {
            get { return _appointment; }
            set
            {
                // A null value is ignored, so the earlier appointment and captions stay. Assigning
                // the same appointment again also leaves the captions untouched.
                if (value == null)
                    return;
                if (_appointment != value)
                {
                    _appointment = value;
                    if (_appointment.ParentCollection != null)
                    {
                        var culture = ((_appointment.ParentCollection.ParentStorage.ScheduleStorage) as MisaViaStorage).Scheduler.CalendarHelper.Culture;
                    }

                    // The remove flag from the constructor picks the caption pair: delete texts
                    // when true, open texts when false.
                    if (_remove)
                    {
                        one.Content = Resources.DeleteOne;
						series.Content = Resources.DeleteSeries;
					}
					else
                    {
                        one.Content = Resources.OpenOne;
						series.Content = Resources.OpenSeries;
					}
				}
            }
        }

        #endregion

        #region Implementation
        private void one_Click(object sender, RoutedEventArgs e)
        {
            // The choice is stored before the flyout is hidden. Flyout must be assigned before
            // either button can be clicked.
            _isOccurrence = true;
            Flyout.Hide();
        }

        private void series_Click(object sender, RoutedEventArgs e)
        {
            _isOccurrence = false;
            Flyout.Hide();
        }
        #endregion

        #region Public Properties
        public bool? IsOccurrence
        {
            get { return _isOccurrence; }
        }

        public Flyout Flyout { get; set; }
        #endregion
    }
}
