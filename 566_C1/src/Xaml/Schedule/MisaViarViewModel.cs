/*
 * Keeps the scheduler's group items, which build visual intervals for the visible dates, and the
 * cover panes that draw appointment chunks over those intervals' host elements.
 * RebuildVisualIntervals rebuilds the intervals, refreshes pane hosts, places each occurrence in
 * the visible range and marks panes dirty. UpdateCoverPanes then hands each dirty pane the host
 * elements that each appointment covers. Drag and resize gestures come in through the
 * ICoverPaneHost members: ProcessDataObjectAction hit-tests the pointer for the interval under it,
 * previews the covered hosts while the gesture runs, and on finish writes new times inside a
 * BeginEdit/EndEdit pair that owner events can cancel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using Windows.System;
using C1.Xaml.Calendar;
using DateList = C1.Xaml.Calendar.DateList;
using C1.MisaVia;

namespace C1.Xaml.Schedule
{
	/// <summary>
	/// Represents the view model for the <see cref="MisaViar"/> control.
	/// </summary>
	public class MisaViarViewModel : ICoverPaneHost, IDisposable
	{
		/// <summary>
		/// Tags which role this view model fills; it is only stored and exposed through ViewType
		/// here.
		/// </summary>
		internal enum ViewModelType
		{
			Current,
			Previous,
			Next
		}

		private MisaViar _scheduler;
		/// <summary>
		/// Panes added through ICoverPaneHost.Register, each at most once and only when its content
		/// kind is an appointment type; registration order decides which pane wins in FindUIForTime
		/// and GetActivePane.
		/// </summary>
		private readonly Collection<ICoverElementsPane> _coverPanes = new Collection<ICoverElementsPane>();
		/// <summary>
		/// Starts with one group item whose owner is null, so an ungrouped scheduler still has a
		/// group; GetChunkDataContext indexes this collection by a pane's Owner.
		/// </summary>
		private SchedulerGroupItemCollection _groupItems;
		/// <summary>
		/// Rebuilds and appointment add/remove touch only these items, while BeginUpdate/EndUpdate
		/// and Dispose cover every item in _groupItems.
		/// </summary>
		private SchedulerGroupItemCollection _visibleGroupItems;
		/// <summary>
		/// Output slot of the hit-test callback; it is cleared before each hit test so that an
		/// earlier hit is never reported as the current one.
		/// </summary>
		private DependencyObject _processDataObjectActionHitTest;
		/// <summary>
		/// Re-entrancy guard for ProcessDataObjectAction; it is set for one call, cleared in that
		/// call's finally block, and also cleared by ICoverPaneHost.CancelDataObjectAction.
		/// </summary>
		private bool _processingCoverPaneAction;
		private DependencyObject _lastCoverPaneActionElement;
		private ViewModelType _viewType;
		private bool _isDisposed;

		internal MisaViarViewModel(MisaViar owner, ViewModelType type)
		{
			if(owner == null)
			{
				// A null owner is rejected here, so every other member can use _scheduler without
				// a null check.
				throw new ArgumentException("Unable to create the MisaViarViewodel with not specified owner.");
			}

			this._scheduler = owner;
			this._viewType = type;
			// VisibleDates must hold at least one date before VisualStartTime, VisualEndTime or
			// RebuildVisualIntervals is used, because those index into it.
			this.VisibleDates = new DateList();

			this._groupItems = new SchedulerGroupItemCollection();
			// The same default item goes into both collections, so the ungrouped case is both
			// registered and visible.
			SchedulerGroupItem singleGroupItem = new SchedulerGroupItem(this, null);
			this._groupItems.Add(singleGroupItem);

			this._visibleGroupItems = new SchedulerGroupItemCollection();
			this._visibleGroupItems.Add(singleGroupItem);
		}

		/// <summary>
		/// Gets the <see cref="MisaViar"/> control that owns this <see cref="MisaViarViewModel"/> instance.
		/// </summary>
		public MisaViar Scheduler
		{
			get { return this._scheduler; }
		}

		/// <summary>
		/// Gets the collection of <see cref="SchedulerGroupItem"/> objects.
		/// </summary>
		public SchedulerGroupItemCollection GroupItems
		{
			get { return this._groupItems; }
		}

		/// <summary>
		/// Gets the collection of visible <see cref="SchedulerGroupItem"/> objects.
		/// </summary>
		public SchedulerGroupItemCollection VisibleGroupItems
		{
			get { return this._visibleGroupItems; }
		}

		/// <summary>
		/// Gets the <see cref="FrameworkElement"/> that represents the specified time.
		/// </summary>
		/// <param name="time">The time.</param>
		/// <returns>The element.</returns>
		public FrameworkElement FindUIForTime(DateTime time)
		{
			// With a scale under one day (for example 30 minutes, about 0.0208 days), panes
			// filtered to events are skipped, so the time is matched against time-slot hosts. With
			// a scale of a day or more, every pane is searched.
			bool checkTimeScale = this._scheduler.VisualIntervalScale.TotalDays < 1;

			for(int paneIndex = 0; paneIndex < this._coverPanes.Count; paneIndex++)
			{
				ICoverElementsPane pane = this._coverPanes[paneIndex];

				if(checkTimeScale && AppointmentFilterEnum.Event == AppointmentsCoverPane.GetAppointmentFilter((FrameworkElement)pane))
					continue;

				List<FrameworkElement> hosts = pane.HostElementsList;
				for(int hostIndex = 0; hostIndex < hosts.Count; hostIndex++)
				{
					VisualInterval interval = hosts[hostIndex].DataContext as VisualInterval;
					// The match is half-open: a 9:00–9:30 host matches 9:00 and 9:29 but not 9:30,
					// so two adjacent slots can never both match.
					if(interval != null && interval.StartTime <= time && time < interval.EndTime)
					{
						FrameworkElement result = hosts[hostIndex];
						// Returns the enclosing VisualIntervalPresenter when one exists, otherwise
						// the host itself. The first match in pane order wins, and the method
						// returns null when no host contains the time.
						DependencyObject visIntervalPresenter = VTreeHelper.GetParentOfType(result, typeof(VisualIntervalPresenter));
						if(visIntervalPresenter != null)
							return visIntervalPresenter as FrameworkElement;
						return result;
					}
				}
			}
			return null;
		}

		internal void BeginUpdate()
		{
			// Begins a batch on every group item, hidden ones included; RebuildVisualIntervals
			// pairs this with EndUpdate in a finally block.
			foreach(SchedulerGroupItem groupItem in this._groupItems)
			{
				groupItem.BeginUpdate();
			}
		}

		internal ViewModelType ViewType
		{
			get { return this._viewType; }
			set { this._viewType = value; }
		}

		internal DateTime VisualStartTime
		{
			get { return this.VisibleDates[0]; }
		}

		internal DateTime VisualEndTime
		{
			// The end is exclusive: the last visible date plus one day. For example, dates from
			// the 3rd to the 9th give a range that ends at midnight starting the 10th.
			get { return this.VisibleDates[this.VisibleDates.Count - 1].AddDays(1); }
		}
		internal DateList VisibleDates
		{
			get;
			private set;
		}

		internal void RebuildVisualIntervals()
		{
			// The intervals are about to be replaced, so stored hit-test elements would point at
			// stale UI.
			this._processDataObjectActionHitTest = null;
			this._lastCoverPaneActionElement = null;

			this.BeginUpdate();
			try
			{
				// The order matters: intervals are built first, so the hosts exist when panes pick
				// them up; only then are appointments placed into the fresh intervals.
				foreach(SchedulerGroupItem groupItem in this._visibleGroupItems)
				{
					groupItem.RebuildVisualIntervals(this.VisualStartTime, this.VisualEndTime, this.VisibleDates);
				}

				foreach(ICoverElementsPane pane in this._coverPanes)
				{
					pane.UpdateHostElements();
				}

				// Occurrences are used rather than raw appointments, so each instance that falls
				// inside [VisualStartTime, VisualEndTime) is placed separately.
				AppointmentList appointments =
					this._scheduler._appCollection.GetOccurrences(this.VisualStartTime, this.VisualEndTime);
				{
					int appCount = appointments.Count;
					for(int i = 0; i < appCount; i++)
					{
						this.AddAppointmentToIntervals(appointments[i]);
					}
					// Marks every pane dirty, including panes whose groups received nothing, so a
					// range with no appointments still clears the old chunks.
					this.SetAllPanesDirty();
				}
			}
			finally
			{
				// EndUpdate runs for all group items even when a step above throws, which balances
				// BeginUpdate.
				foreach(SchedulerGroupItem groupItem in this._groupItems)
				{
					groupItem.EndUpdate();
				}
			}
		}

		internal bool AddAppointmentToIntervals(Appointment app)
		{
			// The loop does not stop at the first success, so each visible group that accepts the
			// appointment records it. Only the panes of accepting groups are marked dirty, and the
			// result is true if any group accepted it.
			bool addResult = false;
			foreach(var groupItem in this._visibleGroupItems)
			{
				bool res = groupItem.AddAppointmentToIntervals(app);
				if(res)
				{
					this.SetGroupPanesDirty(groupItem.Owner);
				}
				addResult = res || addResult;
			}
			return addResult;
		}

		internal bool RemoveAppointmentFromIntervals(Appointment app)
		{
			// Mirrors AddAppointmentToIntervals: every visible group is asked, and the result is
			// true if any group removed the appointment.
			bool removeResult = false;
			foreach(var groupItem in this._visibleGroupItems)
			{
				bool res = groupItem.RemoveAppointmentFromIntervals(app);
				if(res)
				{
					this.SetGroupPanesDirty(groupItem.Owner);
				}
				removeResult = res || removeResult;
			}
			return removeResult;
		}

		internal void RefreshGroupNames()
		{
		}

		private void SetGroupPanesDirty(object owner)
		{
			// Owner is compared by reference; a null owner matches the panes of the default
			// ungrouped item.
			foreach(ICoverElementsPane pane in this._coverPanes)
			{
				if(pane.Owner == owner) pane.IsDirty = true;
			}
		}

		private void SetAllPanesDirty()
		{
			foreach(ICoverElementsPane pane in this._coverPanes)
			{
				pane.IsDirty = true;
			}
		}

		/// <summary>
		/// Return true if the pane's content kind is assignable from <see cref="IntervalAppointment"/> or <see cref="Appointment"/>.
		/// </summary>
		/// <param name="pane">Testet pane.</param>
		static private bool IsAppointmentsPane(ICoverElementsPane pane)
		{
			// A null pane, or a ContentKind that is not a Type, gives false. This test gates
			// Register, GetChunkDataContext and ProcessDataObjectAction.
			if(pane != null)
			{
				var type = pane.ContentKind as Type;
				if(type != null)
				{
					return typeof(IntervalAppointment).IsAssignableFrom(type)
						|| typeof(Appointment).IsAssignableFrom(type);
				}
			}
			return false;
		}

		private HitTestResultBehavior AppointmentHostHitTestResultCallback(HitTestResult result)
		{
			// Outside month style, only elements carrying the attached Orientation of a cover pane
			// host are considered; in month style any element is. The first element whose
			// DataContext is a VisualInterval is stored, and the walk stops there.
			FrameworkElement fe = result.VisualHit as FrameworkElement;
			if(fe != null)
			{
				if(this._scheduler.Style != this._scheduler.MonthStyle)
				{
					Orientation? hostOrientation = CoverElementsPane.GetOrientation(fe) as Orientation?;
					if(!hostOrientation.HasValue)
					{
						return HitTestResultBehavior.Continue;
					}
				}
				if(fe.DataContext is VisualInterval)
				{
					this._processDataObjectActionHitTest = fe;
					return HitTestResultBehavior.Stop;
				}
			}
			return HitTestResultBehavior.Continue;
		}

		internal ICoverElementsPane GetActivePane(Point point, FrameworkElement proposedFE)
		{
			// The point is in scheduler coordinates; a point outside the control's own bounds
			// yields null before any pane is checked.
			Rect rect = new Rect(0, 0, this._scheduler.ActualWidth, this._scheduler.ActualHeight);
			if(!rect.Contains(point))
				return null;

			ICoverElementsPane newUiPane = null;
			for(int i = 0; i < this._coverPanes.Count; i++)
			{
				ICoverElementsPane p = this._coverPanes[i];
				FrameworkElement fe = p as FrameworkElement;
				GeneralTransform trans = p.CoordinatesRoot.TransformToVisual(this._scheduler);
				// Pane bounds come from transforming the origin and the far corner of the pane
				// element's size through its CoordinatesRoot into scheduler space.
				Rect paneRect = new Rect(trans.Transform(new Point(0, 0)), trans.Transform(new Point(fe.ActualWidth, fe.ActualHeight)));
				if(paneRect.Contains(point))
				{
					if(proposedFE != null)
					{
						// When the proposed element names a pane, panes with a different name are
						// skipped even if they contain the point.
						string paneName = CoverElementsPane.GetPaneName(proposedFE);
						if(!string.IsNullOrEmpty(paneName))
						{
							if(!paneName.Equals(p.PaneName))
								continue;
						}
					}
					// A pane whose bounds start at a non-negative offset is returned at once. A
					// pane partly above or left of the control is kept only as a fallback, the
					// last one found wins, and it is returned only if no fully placed pane
					// contains the point.
					if(paneRect.Left >= 0 && paneRect.Top >= 0)
						return p;
					else
						newUiPane = p;
				}
			}
			return newUiPane;
		}

		#region Updating intervals

		internal void UpdateCoverPanes()
		{
			// Walks the panes from last to first, updating each one that is dirty.
			if(this._coverPanes.Count == 0) return;

			for(int i = this._coverPanes.Count - 1; i >= 0; i--)
			{
				this.UpdateCoverPane(this._coverPanes[i]);
			}
		}

		private void UpdateCoverPane(ICoverElementsPane pane)
		{
			// Returns early without touching IsDirty, so a later call after initialization or
			// layout resumes still finds the pane dirty.
			if(!this._scheduler.IsInitialized) return;
			if(this._scheduler.IsLayoutSuspended) return;
			if(!pane.IsDirty) return;

			// For a pane that is not an AppointmentsCoverPane, this list stays empty and SetData
			// receives no entries.
			var result = new List<KeyValuePair<object, IList<FrameworkElement>>>();

			this.CollectElementsForAppointments(pane, result);

			pane.SetData(result);
		}

		private void CollectElementsForAppointments(ICoverElementsPane pane, IList<KeyValuePair<object, IList<FrameworkElement>>> objectElements)
		{
			// Pairs each appointment with the hosts it covers, in host order. For example, if A
			// spans h1 and h2 and B sits in h2, the list becomes [(A,[h1,h2]), (B,[h2])], with
			// entries in order of first appearance.
			AppointmentsCoverPane cPane = pane as AppointmentsCoverPane;
			if(cPane != null)
			{
				List<FrameworkElement> cHosts = pane.HostElementsList;
				AppointmentFilterEnum appFilter = AppointmentsCoverPane.GetAppointmentFilter((FrameworkElement)(object)pane);

				int cCount = cHosts.Count;
				for(int c = 0; c < cCount; c++)
				{
					var interval = cHosts[c].DataContext as VisualInterval;

					if(interval != null)
					{
						List<Appointment> app = new List<Appointment>();
						interval.CollectAppointments(cPane, appFilter, ref app);

						int aCount = app.Count;
						if(aCount > 0)
						{
							// The sort fixes the order in which appointments first met in this
							// host get their entries in the result list.
							app.Sort(this._scheduler.AppointmentComparison);
						}

						for(int i = 0; i < aCount; i++)
						{
							Appointment appointment = app[i];

							IList<FrameworkElement> elements = null;

							int objCount = objectElements.Count;
							// Linear search by reference, so a multi-host appointment reuses its
							// existing entry instead of getting a duplicate key.
							for(int o = 0; o < objCount; o++)
							{
								KeyValuePair<object, IList<FrameworkElement>> objElem = objectElements[o];
								if(objElem.Key == appointment)
								{
									elements = objectElements[o].Value;
									break;
								}
							}

							if(elements == null)
							{
								elements = new List<FrameworkElement>();
								objectElements.Add(new KeyValuePair<object, IList<FrameworkElement>>(appointment, elements));
							}

							elements.Add(cHosts[c]);
						}
					}
				}
			}
		}

		internal void FocusAppointment(Appointment app, bool startEditing)
		{
			CoverElement element = null;
			// Every registered pane is cast to CoverElementsPane here, and the first pane holding
			// the appointment supplies the element.
			foreach(CoverElementsPane pane in this._coverPanes)
			{
				if(pane.DataCoverElements.Contains(app))
				{
					element = pane.DataCoverElements[app];
					break;
				}
			}

			if(element != null && element.Chunks.Count > 0)
			{
				CoverElementChunk firstChunk = element.Chunks[0];
				// The template is applied first so the chunk has visual children to focus and
				// search.
				firstChunk.ApplyTemplate();
				firstChunk.Focus();
				// Selection is taken from the chunk's data context, which GetChunkDataContext
				// builds as an IntervalAppointment.
				this._scheduler.SelectedIntervalAppointment = (IntervalAppointment)firstChunk.DataContext;

				if(startEditing && Windows.UI.Xaml.Media.VisualTreeHelper.GetChildrenCount(firstChunk) > 0)
				{
					System.Action action = null;
					ContentPresenter presenter = VTreeHelper.GetChildOfType(firstChunk,
						typeof(ContentPresenter)) as ContentPresenter;
					if(presenter != null)
						PlatformIndependent.C1BeginInvoke(this._scheduler, action ?? (() =>
							{
								IntervalAppointmentPresenter piv =
									VTreeHelper.GetChildOfType(presenter, typeof(IntervalAppointmentPresenter)) as IntervalAppointmentPresenter;
								if(piv != null)
								{
									piv.StartEditing();
								}
							}));
				}
			}
		}

		internal void CancelDataObjectAction()
		{
			for(int i = 0; i < this._coverPanes.Count; i++)
			{
				// Forwards the cancellation to every registered pane.
				this._coverPanes[i].CancelDataObjectAction();
			}
		}

		internal IEnumerable GetCoverPaneIntervalAppointments()
		{
			// A lazy iterator that yields only IntervalAppointment chunk contexts, in pane order;
			// changing _coverPanes while a caller enumerates makes the underlying List enumerator
			// throw.
			foreach(ICoverElementsPane pane in this._coverPanes)
			{
				System.Collections.IList lists = pane.GetChunksDataContexts();
				for(int l = 0; l < lists.Count; l++)
				{
					if(lists[l] is IntervalAppointment)
						yield return lists[l];
				}
			}
		}

		/// <summary>
		/// Calculates and sets the startTime and endTime of the given appointment according to the currently focused interval and the appointment's pane.
		/// </summary>
		/// <param name="appointment">The appointment to initialize.</param>
		internal void InitializeAppointmentByPane(Appointment appointment)
		{
			// Acts only when the focused element's interval starts exactly at the appointment's
			// start. Otherwise the appointment is left untouched.
			FrameworkElement focusedE = FocusManager.GetFocusedElement() as FrameworkElement;
			if(focusedE != null)
			{
				var interval = focusedE.DataContext as VisualInterval;
				if(interval != null && interval.StartTime == appointment.Start)
				{
					foreach(ICoverElementsPane pane in this._coverPanes)
					{
						AppointmentsCoverPane appPane = pane as AppointmentsCoverPane;
						Canvas elmCanvas = appPane.ElementsCanvas;
						try
						{
							GeneralTransform trans = focusedE.TransformToVisual(elmCanvas);
							// Probes a point 2,2 inside the focused element in each pane's canvas.
							// The first pane whose canvas contains it initializes the appointment;
							// transform failures are swallowed and the next pane is tried.
							Point focPoint = trans.Transform(new Point(2, 2));
							if(focPoint.X < 0 || focPoint.X > elmCanvas.ActualWidth
								|| focPoint.Y < 0 || focPoint.Y > elmCanvas.ActualHeight)
							{
								continue;
							}

							appPane.InitializeAppointment(appointment);
							return;
						}
						catch { }
					}
				}
			}
		}

		#endregion Updating intervals

		#region ICoverPaneHost

		internal DependencyObject GetProposedFrameworkElement(Point point)
		{
			// Cleared so that a miss reads as null. On a miss, _lastCoverPaneActionElement keeps
			// the last successful hit.
			this._processDataObjectActionHitTest = null;

			// Runs the hit test over the scheduler's visual tree; the result arrives only through
			// AppointmentHostHitTestResultCallback writing _processDataObjectActionHitTest.
			VTreeHelper.HitTest(this._scheduler, null, this.AppointmentHostHitTestResultCallback, new PointHitTestParameters(point));
			if(this._processDataObjectActionHitTest == null)
				return null;
			else
				this._lastCoverPaneActionElement = this._processDataObjectActionHitTest;

			return this._lastCoverPaneActionElement;
		}

		void ICoverPaneHost.Register(ICoverElementsPane pane)
		{
			// Duplicates and non-appointment panes are ignored silently. An accepted pane asks the
			// scheduler to refresh its cover panes.
			if(pane != null && !this._coverPanes.Contains(pane) && IsAppointmentsPane(pane))
			{
				this._coverPanes.Add(pane);
				this._scheduler.CoverPanesDirty(false);
			}
		}

		void ICoverPaneHost.Unregister(ICoverElementsPane pane)
		{
			if(pane != null)
			{
				// Removing a pane marks nothing dirty and requests no refresh.
				this._coverPanes.Remove(pane);
			}
		}

		object ICoverPaneHost.GetChunkDataContext(ICoverElementsPane pane, object baseDataObject, ICollection<FrameworkElement> coveredElements)
		{
			// Only appointments shown by an appointments pane over at least one covered element
			// are wrapped; anything else passes through unchanged.
			if(baseDataObject == null || coveredElements == null || coveredElements.Count == 0
				|| !IsAppointmentsPane(pane))
			{
				return baseDataObject;
			}

			Appointment app = baseDataObject as Appointment;

			if(app == null) return baseDataObject;

			DateTime start = DateTime.MaxValue;
			DateTime end = DateTime.MinValue;
			bool calcDone = false;

			// Takes the union of the covered elements' times. For example, hosts from 9:00 to
			// 10:00 and from 10:00 to 11:00 give a 9:00 start and a length of two hours.
			foreach(FrameworkElement fe in coveredElements)
			{
				DateTime s = DateTime.MaxValue;
				DateTime e = DateTime.MinValue;

				VisualInterval interval = fe.DataContext as VisualInterval;
				if(interval != null)
				{
					s = interval.StartTime;
					e = interval.EndTime;
					calcDone = true;
				}
				else
				{
					Appointment userApp = fe.DataContext as Appointment;
					if(userApp != null)
					{
						s = userApp.Start;
						e = userApp.End;
						calcDone = true;
					}
				}
				// Once calcDone is set it stays true, but an element with neither data type still
				// holds MaxValue/MinValue, so it cannot move start or end.
				if(calcDone)
				{
					if(s < start) start = s;
					if(e > end) end = e;
				}
			}

			if(!calcDone) return baseDataObject;

			// The group item is looked up by the pane's Owner, so the pane's owner must be a key
			// in _groupItems.
			VisualInterval obj = new VisualInterval(this._scheduler, this._groupItems[pane.Owner], start, end - start, false);
			IntervalAppointment ata = new IntervalAppointment(obj, app);
			return ata;
		}

		DataTemplate ICoverPaneHost.GetChunkDataTemplate(CoverElementChunk chunk)
		{
			// Only IntervalAppointment chunks get the scheduler's template; other chunks get null.
			if(chunk.DataContext is IntervalAppointment)
				return this._scheduler.IntervalAppointmentTemplate;

			return null;
		}

		// Joined from 309_C1's later copy: the chunks of an appointments pane take the pane's own template when it has one.
		DataTemplate ICoverPaneHost.GetChunkDataTemplate(ICoverElementsPane pane, CoverElementChunk chunk)
		{
			// A template set on the appointments pane takes precedence; otherwise the rule from
			// the single-argument overload applies.
			var appPane = pane as AppointmentsCoverPane;
			if (appPane != null && appPane.IntervalAppointmentTemplate != null)
			{
				return appPane.IntervalAppointmentTemplate;
			}
			return (this as ICoverPaneHost).GetChunkDataTemplate(chunk);
		}

		void ICoverPaneHost.RequestRefresh(ICoverElementsPane pane)
		{
			// Any pane's refresh request refreshes all cover panes through the scheduler.
			this._scheduler.CoverPanesDirty(false);
		}

		void ICoverPaneHost.ProcessDataObjectAction(ICoverElementsPane pane, object dataObject, CoverPaneChunkActionEnum action,
			Point newPoint, bool finishAction, Pointer pointer)
		{
			// Handles one step of a chunk move or resize: with finishAction false it previews the
			// covered hosts, and with true it commits or cancels. A nested call made while one is
			// running is dropped.
			if(this._processingCoverPaneAction || pane == null
				|| !IsAppointmentsPane(pane) || action == CoverPaneChunkActionEnum.None)
				return;

			this._processingCoverPaneAction = true;

			try
			{
				// The data object must be an Appointment or an IntervalAppointment; any other type
				// makes the cast throw.
				Appointment app = (dataObject as Appointment) ?? ((IntervalAppointment)dataObject).Appointment;

				var proposedFrameworkElementCandidate = this.GetProposedFrameworkElement(newPoint);
				var proposedFrameworkElement = proposedFrameworkElementCandidate as FrameworkElement;
				// With no interval under the pointer, a running gesture is ignored. At finish, the
				// edit is cancelled and all panes redraw at the original times.
				if(proposedFrameworkElement == null)
				{
					if(finishAction)
					{
						app.CancelEdit();
						this.SetAllPanesDirty();
					}
					return;
				}

				var proposedInterval = proposedFrameworkElement.DataContext as VisualInterval;
				if(proposedInterval == null)
				{
					if(finishAction)
					{
						app.CancelEdit();
						this.SetAllPanesDirty();
					}
					return;
				}

				ICoverElementsPane activePane = this.GetActivePane(newPoint, proposedFrameworkElement);
				if(finishAction && activePane == null)
				{
					app.CancelEdit();
					this.SetAllPanesDirty();
					return;
				}

				// The edit is opened once, on the first step. Later steps reuse it until EndEdit
				// or CancelEdit at finish, or until CancelDataObjectAction.
				if(!app.IsEdit)
					app.BeginEdit();

				if(activePane != null && activePane != pane)
				{
					// Crossing into another group's pane is allowed only for Move, which reassigns
					// the group owner. A resize there is refused and, at finish, cancelled.
					if(activePane.Owner != pane.Owner)
					{
						if(action == CoverPaneChunkActionEnum.Move)
						{
							app.ReplaceGroupOwner((BaseObject)activePane.Owner, (BaseObject)pane.Owner, this._scheduler.GroupBy);
							((AppointmentsCoverPane)activePane).InitializeAppointment(app);
						}
						else
						{
							if(finishAction)
							{
								app.CancelEdit();
								pane.IsDirty = true;
							}
							return;
						}
					}
					// The source pane either finishes or hands the action to the target pane, and
					// the steps below then work on the target pane.
					if(finishAction)
						pane.FinishDataObjectAction();
					else
						pane.ContinueDataObjectAction(app, pane, activePane, pointer);

					pane = activePane;
				}

				if(!this._scheduler.HasFocus())
				{
					this._scheduler.Focus();
				}

				// Processing action
				if(finishAction)
				{
					// Any failure inside the switch or the before-events clears noError, so the
					// finally block rolls back with CancelEdit instead of calling EndEdit.
					bool noError = true;
					try
					{
						switch(action)
						{
							case CoverPaneChunkActionEnum.ResizeBeginning:
								// The start snaps to the slot start. Dragging at or past the end
								// collapses the appointment to zero length: for 10:00–11:00
								// dropped on 11:30, start and end both become 11:00.
								if(proposedInterval.StartTime >= app.End)
								{
									DateTime now = app.End;
									app.Start = now;
									app.End = now;
								}
								else
								{
									// The end is captured and written back after Start, so the
									// original end survives the start change.
									DateTime e = app.End;
									app.Start = proposedInterval.StartTime;
									app.End = e;
								}
								break;
							case CoverPaneChunkActionEnum.ResizeEnding:
								// The end snaps to the slot end but is never placed before the
								// start.
								if(proposedInterval.EndTime < app.Start)
								{
									app.End = app.Start;
								}
								else
									app.End = proposedInterval.EndTime;
								break;
							default:
								// With KeepTimesAtDrop, the time of day is kept on the new date:
								// 14:30 dropped on any slot of the 5th starts at 14:30 on the 5th.
								// An Appointment-filtered pane takes the slot start. Other panes
								// take the slot start and then either become all-day (Event pane)
								// or shrink a 24h-or-longer appointment to the slot's time scale.
								if(AppointmentsCoverPane.GetKeepTimesAtDrop((FrameworkElement)(object)pane) || AppointmentsCoverPane.GetKeepTimesAtDrop(proposedFrameworkElement))
								{
									app.Start = proposedInterval.StartTime.Date.Add(app.Start.TimeOfDay);
								}
								else if(AppointmentsCoverPane.GetAppointmentFilter((FrameworkElement)(object)pane) == AppointmentFilterEnum.Appointment)
								{
									app.Start = proposedInterval.StartTime;
								}
								else
								{
									app.Start = proposedInterval.StartTime;

									if(AppointmentsCoverPane.GetAppointmentFilter((FrameworkElement)(object)pane) == AppointmentFilterEnum.Event)
										app.AllDayEvent = true;
									else if(app.Duration.TotalHours >= 24)
										app.Duration = proposedInterval.TimeScale;
								}

								// initialize adjustments of appointment
								((AppointmentsCoverPane)pane).InitializeAppointment(app);

								break;
						}

						if(noError)
						{
							AppointmentActionEventArgs e;
							// The owner may cancel through the before-drop event (Move) or the
							// before-resize event (both resizes). If it does, the edit is
							// cancelled and every pane is redrawn.
							if(action == CoverPaneChunkActionEnum.Move)
							{
								e = new AppointmentActionEventArgs(app);
								this._scheduler.OnBeforeAppointmentDrop(e);
							}
							else
							{
								e = new AppointmentActionEventArgs(app);
								this._scheduler.OnBeforeAppointmentResize(e);
							}
							pane.IsDirty = true;
							if(e.Handled)
							{
								app.CancelEdit();
								foreach(var p in this._coverPanes)
								{
									p.IsDirty = true;
								}
								noError = false;
								return;
							}
						}
					}
					catch
					{
						// Exceptions are swallowed here rather than propagated; the rollback
						// happens in the finally block.
						noError = false;
					}
					finally
					{
						if(noError)
							app.EndEdit();
						else
							app.CancelEdit();
					}
				}
				else
				{
					// For continue dragging

					var hostElements = pane.HostElementsList;
					// The preview computes the range [now, finish) that the chunk would cover and
					// collects the pane hosts that overlap it.
					FrameworkElement fe;
					DateTime now, finish;
					switch(action)
					{
						case CoverPaneChunkActionEnum.ResizeBeginning:
							// If the start is dragged past the end, the preview is clamped to the
							// host containing app.End; with no such host, this step draws nothing.
							if(proposedInterval.StartTime > app.End)
							{
								proposedFrameworkElementCandidate = this.FindUIForTime(app.End);
								{
									proposedFrameworkElement = proposedFrameworkElementCandidate as FrameworkElement;
									if(proposedFrameworkElement == null || !(proposedFrameworkElement.DataContext is VisualInterval))
										return;
								}

								proposedInterval = (VisualInterval)proposedFrameworkElement.DataContext;
							}
							now = proposedInterval.StartTime; finish = app.End; break;
						case CoverPaneChunkActionEnum.ResizeEnding:
							// If the end is dragged before the start, the preview is clamped to
							// the host containing app.Start.
							if(proposedInterval.EndTime < app.Start)
							{
								proposedFrameworkElementCandidate = this.FindUIForTime(app.Start);
								{
									proposedFrameworkElement = proposedFrameworkElementCandidate as FrameworkElement;
									if(proposedFrameworkElement == null || !(proposedFrameworkElement.DataContext is VisualInterval))
										return;
								}

								proposedInterval = (VisualInterval)proposedFrameworkElement.DataContext;
							}
							now = app.Start; finish = proposedInterval.EndTime; break;
						default:
							// The same Move placement rules as at finish apply. A timed
							// appointment over an Event pane, or an all-day or multi-day one over
							// an Appointment pane, covers the whole target slot; otherwise the
							// duration is kept.
							if(AppointmentsCoverPane.GetKeepTimesAtDrop((FrameworkElement)(object)pane) || AppointmentsCoverPane.GetKeepTimesAtDrop(proposedFrameworkElement))
							{
								now = proposedInterval.StartTime.Date.Add(app.Start.TimeOfDay);
								finish = now + app.Duration;
							}
							else
							{
								now = proposedInterval.StartTime;
								var paneFilter = AppointmentsCoverPane.GetAppointmentFilter((FrameworkElement)(object)pane);
								bool isAllDayOrMultiDay = app.IsAllDayOrMultiDay;
								if(!isAllDayOrMultiDay && paneFilter == AppointmentFilterEnum.Event)
								{
									finish = proposedInterval.EndTime;
								}
								else if(isAllDayOrMultiDay && paneFilter == AppointmentFilterEnum.Appointment)
								{
									finish = proposedInterval.EndTime;
								}
								else
									finish = now + app.Duration;
							}
							break;
					}

					List<FrameworkElement> elements = new List<FrameworkElement>();

					// The binary search assumes hostElements are sorted under
					// ElementWithIntervalComparer. On a miss, ~index - 1 is the preceding host,
					// clamped to 0 except for ResizeEnding.
					int index = hostElements.BinarySearch(proposedFrameworkElement, ElementWithIntervalComparer.Default);
					if(index < 0)
					{
						index = ~index - 1;
						if(action != CoverPaneChunkActionEnum.ResizeEnding && index < 0) index = 0;
					}

					// ResizeEnding walks backward from the end slot, while the other actions walk
					// forward from the start slot. A zero-length backward walk starts one host
					// later.
					int direction = action == CoverPaneChunkActionEnum.ResizeEnding ? -1 : 1;
					if(direction < 0 && now == finish) index++;

					int cnt = hostElements.Count;
					// The walk stops at the first host outside [now, finish). For example, hour
					// slots from 9 to 12 with now 10 and finish 12 collect the 10 and 11 hosts. A
					// zero-length range still keeps the host starting at now, so the chunk stays
					// visible.
					for(int i = index; i >= 0 && i < cnt; i += direction)
					{
						fe = hostElements[i];
						VisualInterval v = (VisualInterval)fe.DataContext;
						if(v.EndTime <= now || v.StartTime >= finish)
						{
							if(action == CoverPaneChunkActionEnum.ResizeBeginning
								&& v.StartTime == now && now == finish)
							{
								elements.Add(fe);
							}
							if(action == CoverPaneChunkActionEnum.ResizeEnding
								&& v.StartTime == now && now == finish)
							{
								elements.Add(fe);
								break;
							}
							break;
						}
						elements.Add(fe);
					}
					// The backward walk is reversed so the pane receives its hosts in time order.
					if(direction < 0) elements.Reverse();

					pane.UpdateObjectUI(dataObject, elements);
				}

			}
			finally
			{
				// Runs on every exit, including early returns, so the panes redraw and the guard
				// is released.
				this._scheduler.UpdateCoverPanes();
				this._processingCoverPaneAction = false;
			}
		}

		bool ICoverPaneHost.IsValidDragPoint(Point point, ICoverElementsPane pane, CoverPaneChunkActionEnum action)
		{
			// A drop point is valid when some pane lies under it, and that pane is the same pane,
			// shares its owner, or the action is Move.
			ICoverElementsPane proposed = this.GetActivePane(point, null);
			if(proposed == null)
				return false;

			if(proposed != pane && proposed.Owner != pane.Owner && action != CoverPaneChunkActionEnum.Move)
				return false;

			return true;
		}

		void ICoverPaneHost.CancelDataObjectAction(object dataObject)
		{
			// Releases the guard directly, since a cancel can arrive while ProcessDataObjectAction
			// is not running.
			this._processingCoverPaneAction = false;
			Appointment app = (dataObject as Appointment) ?? ((IntervalAppointment)dataObject).Appointment;
			if(app != null)
			{
				// Rolls back the open edit and redraws every pane at the original times.
				app.CancelEdit();

				this.SetAllPanesDirty();
				this._scheduler.UpdateCoverPanes();
			}
		}

		bool ICoverPaneHost.CheckForExternalDragging(PointerRoutedEventArgs e, object dataObject)
		{
			// Always false, so drags starting outside the panes are never taken.
			return false;
		}

		IList<ICoverElementsPane> ICoverPaneHost.GetRegisteredPanes()
		{
			// Returns the live registration collection, not a copy.
			return this._coverPanes;
		}

		#endregion ICoverPaneHost

		#region IDisposable implementation

		public void Dispose()
		{
			// Runs the cleanup and then suppresses finalization, following the usual dispose
			// pattern.
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			this._isDisposed = true;

			if(disposing)
			{
				this._lastCoverPaneActionElement = null;
				this._processDataObjectActionHitTest = null;

				// The visible list is cleared first. Then every group item, including the shared
				// default, is disposed; panes are only dropped, not disposed.
				this._visibleGroupItems.Clear();
				foreach(SchedulerGroupItem groupItem in this._groupItems)
				{
					groupItem.Dispose();
				}
				this._groupItems.Clear();
				this._coverPanes.Clear();
			}
		}

		#endregion IDisposable implementation

	}
}
