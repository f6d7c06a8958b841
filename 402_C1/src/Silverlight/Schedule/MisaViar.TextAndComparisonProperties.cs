using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Controls.Primitives;
using System.Windows.Automation.Peers;
using System.Globalization;

using COS = C1.MisaVia;
using C1.Silverlight.Schedule.Resources;
using C1.MisaVia;
using System.ComponentModel;
using C1.Util.Localization;
using C1.Silverlight.Schedule;

namespace C1.Silverlight.Schedule
{
	[TemplatePart(Name = "PART_GroupNavigationScrollBar", Type = typeof(System.Windows.Controls.Primitives.ScrollBar))]
	[TemplatePart(Name = "PART_MisaViarScrollBar", Type = typeof(ScrollBar))]
	[ContentProperty("NestedSetters")]
	public partial class MisaViar : Control, ICoverPaneHostControl, IDisposable
	{
		#region dependency properties
		/// <summary>
		/// Keeps the "is default" flag for the previous/next navigation texts and restores the
		/// resource string when a text is cleared. The flag is computed from the value being set,
		/// so clearing to null or empty leaves it false until the reentrant SetValue below runs
		/// this handler again with the resource string and sets it to true.
		/// </summary>
		private static void OnPrevNextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			MisaViar o = d as MisaViar;
			if (e.Property == PreviousAppointmentTextProperty) {
				o._defaultPrevText = o.PreviousAppointmentText == C1.Silverlight.Schedule.Resources.MisaVia_MiscStrings.PreviousAppointment;
			} else {
				o._defaultNextText = o.NextAppointmentText == C1.Silverlight.Schedule.Resources.MisaVia_MiscStrings.NextAppointment;
			}
			// Null and empty are never kept: the property is reassigned the localized resource
			// text, so the getter never returns an empty navigation text after a change.
			if (string.IsNullOrEmpty((string)e.NewValue)) {
				if (e.Property == PreviousAppointmentTextProperty) {
					o.SetValue(PreviousAppointmentTextProperty, C1.Silverlight.Schedule.Resources.MisaVia_MiscStrings.PreviousAppointment);
				} else {
					o.SetValue(NextAppointmentTextProperty, C1.Silverlight.Schedule.Resources.MisaVia_MiscStrings.NextAppointment);
				}
			}
		}

		/// <summary>
		/// Gets or sets the "Next Appointment" navigation pane text.
		/// </summary>
		/// <remarks>The default value is the value of the NextAppointment string
		/// found in the resource file supporting control localization.
        /// </remarks>
        [C1Category("Appearance")]
        [C1Description("MisaViar.NextAppointmentText", "The 'Next Appointment' navigation pane text.")]
		public string NextAppointmentText
		{
			get { return (string)GetValue(NextAppointmentTextProperty); }
			set { SetValue(NextAppointmentTextProperty, value); }
		}
		/// <summary>
		/// Returns if the NextAppointmentText property value has been changed and should be serialized.
		/// </summary>
		/// <returns>A value indicating if the NextAppointmentText property value should be serialized.</returns>
		protected internal bool ShouldSerializeNextAppointmentText()
		{
			// Only a locally set value is serialized. A value coming from a style, binding or the
			// metadata default is not written out.
			if (ReadLocalValue(NextAppointmentTextProperty) == DependencyProperty.UnsetValue) return false;
			return !string.IsNullOrEmpty(NextAppointmentText);
		}
		/// <summary>
		/// Gets or sets the value of the EmptyGroupName property.
		/// </summary>
		/// <remarks>The default is the value of the EmptyGroupName string found in the resource file
		/// supporting control localization.
		/// </remarks>
		[C1Description("MisaViar.EmptyGroupName", "Gets or sets the default value for the SchedulerGroupItem.Name property.")]
		[C1Category("Appearance")]
		public string EmptyGroupName
		{
			get{ return (string)GetValue(EmptyGroupNameProperty);}
			set{ SetValue(EmptyGroupNameProperty, value);}
		}
		/// <summary>
		/// Indicates whether the EmptyGroupName property value should be serialized.
		/// </summary>
		/// <returns>A value indicating if the EmptyGroupName property should be serialized.</returns>
		protected internal bool ShouldSerializeEmptyGroupName()
		{
			if (ReadLocalValue(EmptyGroupNameProperty) == DependencyProperty.UnsetValue) return false;
			return !string.IsNullOrEmpty(EmptyGroupName);
		}
		/// <summary>
		/// This method is used by the property engine to detect when property value has changed
		/// </summary>
		private static void OnEmptyGroupNameChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			// Same rule as the navigation texts: the flag tracks whether the current name equals
			// the localized EmptyGroupName resource, and a null or empty name is replaced by that
			// resource, which triggers this handler once more.
			MisaViar c = d as MisaViar;
			c._defaultEmptyGroupName = ( c.EmptyGroupName == C1.Silverlight.Schedule.Resources.MisaVia_MiscStrings.EmptyGroupName );
			if (string.IsNullOrEmpty((string)e.NewValue))
			{
				c.SetValue(EmptyGroupNameProperty, C1.Silverlight.Schedule.Resources.MisaVia_MiscStrings.EmptyGroupName);
			}
		}
		/// <summary>
		/// Gets or sets the default comparison used for sorting appointments.
		/// </summary>
		/// <remarks>
		/// Unless set, appointments are compared by start time and then by subject, ignoring case.
		/// </remarks>
		public Comparison<Appointment> AppointmentComparison
		{
			get
			{
				// Created lazily so that assigning null brings back the built-in Compare ordering
				// instead of leaving no comparison.
				if (_appointmentComparison == null)
					_appointmentComparison = Compare;
				return _appointmentComparison;
			}
			set { _appointmentComparison = value; }
		}

		/// <summary>
		/// Orders by Start, then by Subject using CalendarHelper.Culture with case ignored. For
		/// example, two appointments at 9:00 titled "lunch" and "Lunch" compare as 0, and "Audit"
		/// at 9:00 sorts before "Budget" at 9:00.
		/// </summary>
		public int Compare(Appointment x, Appointment y) {
            int res = x.Start.CompareTo(y.Start);
            if (res == 0)
            {
                res = String.Compare(x.Subject, y.Subject, CalendarHelper.Culture, CompareOptions.IgnoreCase);
            }

            return res;
		}

		/// <summary>
		/// Gets or sets the default comparison used for sorting statuses.
		/// </summary>
		/// <remarks>
		/// Use this comparison to order <see cref="C1.MisaVia.Status"/> objects in your 
		/// items source.
		/// </remarks>
		public Comparison<Status> StatusComparison
		{
			get
			{
				// Same lazy default as AppointmentComparison; assigning null brings back ordering
				// by status type.
				if (_statusComparison == null)
					_statusComparison = Compare;
				return _statusComparison;
			}
			set { _statusComparison = value; }
		}

		public int Compare(Status x, Status y)
		{
			// A null status counts as type value 0, so it sorts together with whatever status type
			// has the underlying value 0. For example, Compare(null, s) returns 0 when
			// (int)s.StatusType is 0.
			int res = ((x == null) ? 0 : (int)x.StatusType).CompareTo(((y == null) ? 0 : (int)y.StatusType));
			return res;
		}

		/// <summary>
		/// Get or set whether the DragDrop operations are disabled.
		/// </summary>
		/// <remarks>
		/// <p>When set to <c>true</c> MisaViar's Drag-Drop operations are disabled.</p>
		/// </remarks>
		[DefaultValue(false)]
		[C1Description("MisaViar.IsDragDropDisabled", "Disables drag and drop operations.")]
		[C1Category("Behavior")]
		public bool IsDragDropDisabled
		{
			get { return (bool)GetValue(IsDragDropDisabledProperty); }
			set { SetValue(IsDragDropDisabledProperty, value); }
		}

		/// <summary>
		/// Disables In-Place editing.
		/// </summary>
		/// <remarks>
		/// <p>Set IsInPlaceEditingDisabled to <c>true</c> to disable In-Place editing in MisaViar.</p>
		/// </remarks>
		[C1Description("MisaViar.IsInPlaceEditingDisabled", "Disables in-place editing.")]
		[DefaultValue(false)]
		[C1Category("Behavior")]
		public bool IsInPlaceEditingDisabled
		{
			get { return (bool)GetValue(IsInPlaceEditingDisabledProperty); }
			set { SetValue(IsInPlaceEditingDisabledProperty, value); }
		}

		/// <summary>
		/// Gets or sets a value indicating whether or not it is allowed to show/hide work time only.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("MisaViar.ShowWorkTimeOnly", "Determines whether control shows working time only.")]
		public bool ShowWorkTimeOnly
		{
			get { return (bool)GetValue(ShowWorkTimeOnlyProperty); }
			set { SetValue(ShowWorkTimeOnlyProperty, value); }
		}

		/// <summary>
		/// This method is used by the property engine to detect when property value has changed
		/// </summary>
		private static void OnShowWorkTimeOnlyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((MisaViar)d).OnShowWorkTimeChanged();
		}

		private void OnShowWorkTimeChanged()
		{
			// Changes made during a batch update are skipped here and are expected to be applied
			// when updating ends.
			if (!_isUpdating)
			{
				// Only intervals shorter than a day (for example hour or half-hour slots) depend
				// on work hours, so day, week and month scales are not rebuilt.
				if (VisualIntervalScale.Days < 1)
				{
					RebuildVisualIntervals(false);
				}
			}
		}

		/// <summary>
		/// Gets or sets whether navigation panels are shown.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("MisaViar.ShowNavigationPanels", "Determines whether control shows navigation panels.")]
		public bool ShowNavigationPanels
		{
			get { return (bool)GetValue(ShowNavigationPanelsProperty); }
			set { SetValue(ShowNavigationPanelsProperty, value); }
		}
		#endregion
	}

}
