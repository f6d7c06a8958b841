/*
 * Bridges a MisaViar scheduler and the cover panes that draw its appointments. The constructor
 * seeds one default group item with a null owner. RebuildVisualIntervals rebuilds the time
 * intervals for the visible dates, places every occurrence in them and marks the panes dirty.
 * UpdateCoverPanes then maps each appointment to the host elements it covers and hands that map to
 * each pane. As the pane host, it previews drags and resizes while the pointer moves. On drop it
 * writes the new times inside BeginEdit/EndEdit, and a before-drop or before-resize handler can
 * roll the change back.
 */
using System.Windows.Documents;
using System.Windows.Input;
using C1.MisaVia;
using C1.Silverlight.Data;
using System.Collections.Generic;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Collections;
using C1.Silverlight.Input;
using System.ComponentModel;
using System.Windows.Automation.Peers;
using System.Windows.Automation;

namespace C1.Silverlight.Schedule
{
	/// <summary>
	/// View model for <see cref="MisaViar"/>.
	/// </summary>
	public class MisaViarViewModel : ICoverPaneHost, IDisposable
	{
		/// <summary>
		/// MisaViarView type.
		/// </summary>
		internal enum ViewModelType
		{
			/// <summary>
			/// Current.
			/// </summary>
			Current,
			/// <summary>
			/// Previous.
			/// </summary>
			Previous,
			/// <summary>
			/// Next.
			/// </summary>
			Next
		}

		#region Construction

		/// <summary>
		/// Initializes a new instance of the <see cref="MisaViarViewModel"/> class.
		/// </summary>
		/// <param name="owner">The owning scheduler.</param>
		/// <param name="type">The type of MisaViarView.</param>
		internal MisaViarViewModel(MisaViar owner, ViewModelType type)
		{
			// Every member dereferences _scheduler, so a null owner is rejected here rather than
			// failing later.
			if (owner == null)
			{
				throw new ArgumentException("Unable to create the MisaViarViewodel with not specified owner.");
			}

			_scheduler = owner;
			_viewType = type;

			// VisibleDates starts empty; VisualStartTime and VisualEndTime index into it, so dates
			// must be added before RebuildVisualIntervals runs.
			VisibleDates = new DateList();
			_totalGroup = SchedulerGroupItem.CreateTotalGroup(this);

			_groupItems = new SchedulerGroupItemCollection();
			// The same default group instance is placed in both the full and the visible
			// collection.
			SchedulerGroupItem group = new SchedulerGroupItem(this, null);
			_groupItems.Add(group);

			_visibleGroupItems = new SchedulerGroupItemCollection();
			_visibleGroupItems.Add(group);
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets the owner scheduler.
		/// </summary>
		public MisaViar Scheduler
		{
			get { return _scheduler; }
		}

		/// <summary>
		/// Gets all (including invisible) group items.
		/// </summary>
		public SchedulerGroupItemCollection GroupItems
		{
			get { return _groupItems; }
		}

		/// <summary>
		/// Gets the visible group items.
		/// </summary>
		public SchedulerGroupItemCollection VisibleGroupItems
		{
			get { return _visibleGroupItems; }
		}

		/// <summary>
		/// Gets the total group which contains all appointments.
		/// </summary>
		public SchedulerGroupItem TotalGroupItem
		{
			get { return _totalGroup; }
		}

		#endregion

		/// <summary>
		/// Finds the time slot representation at the given time in actual scheduler view.
		/// </summary>
		/// <param name="time">Time value.</param>
		/// <returns>FrameworkElement with VisualInterval in DataContext at the given time.</returns>
		public FrameworkElement FindUIForTime(DateTime time)
		{
			// Determine whether coverpane contains all-day appointments.
			bool isDayView = _scheduler.VisualIntervalScale.TotalDays < 1;
			// Panes are scanned in registration order and host elements in list order, and the
			// first interval whose half-open range [StartTime, EndTime) contains the time wins.
			// For example, with slots 9:00-9:30 and 9:30-10:00, a time of 9:30 resolves to the
			// second slot.
			for (int i = 0; i < _coverPanes.Count; i++)
			{
				var pane = _coverPanes[i];
				// When the scale is under one day, all-day event panes are skipped so that a time
				// resolves to a timed slot instead of the all-day row.
				if (isDayView && AppointmentFilterEnum.Event == AppointmentsCoverPane.GetAppointmentFilter((FrameworkElement)pane))
					continue;

				var list = pane.HostElementsList;
				for (int j = 0; j < list.Count; j++)
				{
					VisualInterval interval = list[j].DataContext as VisualInterval;
					if (interval != null && interval.StartTime <= time && time < interval.EndTime)
					{
						var uiElem = list[j];
						// The enclosing VisualIntervalPresenter is preferred; the raw host element
						// is returned only when no such parent exists.
						var parent = VTreeHelper.GetParentOfType(uiElem, typeof(VisualIntervalPresenter));
						return (parent != null) ? parent as FrameworkElement : uiElem;
					}
				}
			}

			return null;
		}

		#region Internal

		/// <summary>
		/// Begins update of all group items.
		/// </summary>
		internal void BeginUpdate()
		{
			// Only the regular group items are opened here; RebuildVisualIntervals opens the total
			// group separately.
			foreach (var groupItem in _groupItems)
			{
				groupItem.BeginUpdate();
			}
		}

		internal ViewModelType ViewType
		{
			get { return _viewType; }
			set { _viewType = value; }
		}

		internal DateTime VisualStartTime
		{
			// The range is taken from the first visible date up to one day after the last one, as
			// an exclusive end.
			get { return VisibleDates[0]; }
		}

		internal DateTime VisualEndTime
		{
			get { return VisibleDates[VisibleDates.Count - 1].AddDays(1); }
		}

		internal DateList VisibleDates
		{
			get;
			private set;
		}

		internal void RebuildVisualIntervals()
		{
			// The cached hit-test elements point at host elements that the rebuild replaces, so
			// they are dropped first.
			_processDataObjectActionHitTest = null;
			_lastCoverPaneActionElement = null;
			BeginUpdate();
			try
			{
				// The total group also joins the update batch when it is disabled but still holds
				// intervals from an earlier build.
				if (_scheduler.IsTotalGroupItemEnabled || _totalGroup.VisualIntervals.Count > 0)
					_totalGroup.BeginUpdate();

				if (_scheduler.IsTotalGroupItemEnabled)
					_totalGroup.RebuildVisualIntervals(VisualStartTime, VisualEndTime, VisibleDates);

				// Only visible groups get new intervals, but EndUpdate below runs for every group,
				// because BeginUpdate opened them all.
				foreach (SchedulerGroupItem groupItem in _visibleGroupItems)
				{
					groupItem.RebuildVisualIntervals(VisualStartTime, VisualEndTime, VisibleDates);
				}

				// Build CoverPanes HostElement - collect templated host elements
				foreach (ICoverElementsPane pane in _coverPanes)
				{
					// Host elements are refreshed after the intervals are rebuilt, so each pane
					// collects the newly templated elements.
					pane.UpdateHostElements();
				}

				// Only occurrences inside [VisualStartTime, VisualEndTime) are distributed into
				// the intervals.
				var appointments = _scheduler._appCollection.GetOccurrences(VisualStartTime, VisualEndTime);
				for (int i = 0, count = appointments.Count; i < count; i++)
				{
					AddAppointmentToIntervals(appointments[i]);
				}

				// Every pane is marked dirty, so the next UpdateCoverPanes rebuilds each of them.
				SetAllPanesDirty();
			}
			finally
			{
				// The update scopes are closed in finally, so an exception during the rebuild does
				// not leave groups stuck in update mode.
				_totalGroup.EndUpdate();
				foreach (SchedulerGroupItem groupItem in _groupItems)
				{
					groupItem.EndUpdate();
				}
			}
		}

		/// <summary>
		/// Returns true when at least one visible group accepted the appointment. Because of `added
		/// || result`, every group is still tried after a success.
		/// </summary>
		internal bool AddAppointmentToIntervals(C1.MisaVia.Appointment app)
		{
			bool result = false;
			foreach (SchedulerGroupItem groupItem in _visibleGroupItems)
			{
				bool added = groupItem.AddAppointmentToIntervals(app);
				if (added)
					SetGroupPanesDirty(groupItem.Owner);
				// Only panes that share the accepting group's owner are marked dirty.
				result = added || result;
			}

			if (_scheduler.IsTotalGroupItemEnabled)
			{
				// Add to the TotalGroup only if it is added to one of visible groups.
				if (result)
					_totalGroup.AddAppointmentToIntervals(app);
			}

			return result;
		}

		internal bool RemoveAppointmentFromIntervals(C1.MisaVia.Appointment app)
		{
			bool result = false;

			// The total group is cleared unconditionally, but the result reflects only the visible
			// groups.
			_totalGroup.RemoveAppointmentFromIntervals(app);

			foreach (SchedulerGroupItem groupItem in _visibleGroupItems)
			{
				bool removed = groupItem.RemoveAppointmentFromIntervals(app);
				if (removed)
					SetGroupPanesDirty(groupItem.Owner);
				result = removed || result;
			}
			return result;
		}

		// Updates the DisplayName for all group items.
		internal void RefreshGroupNames()
		{
			foreach (SchedulerGroupItem groupItem in _groupItems)
			{
				// The default group has a null owner and keeps its existing DisplayName.
				if (groupItem.Owner != null)
					groupItem.DisplayName = groupItem.Owner.MenuCaption;
			}
		}
		
		/// <summary>
		/// Owners are compared by reference, so the default group's null owner matches panes whose
		/// Owner is null.
		/// </summary>
		private void SetGroupPanesDirty(object owner)
		{
			foreach (ICoverElementsPane pane in _coverPanes)
			{
				if (pane.Owner == owner)
					pane.IsDirty = true;
			}
		}

		private void SetAllPanesDirty()
		{
			foreach (ICoverElementsPane pane in _coverPanes)
			{
				pane.IsDirty = true;
			}
		}

		private static bool IsAppointmentsPane(ICoverElementsPane pane)
		{
			if (pane != null)
			{
				// A ContentKind that is null or is not a Type makes the pane count as a
				// non-appointment pane.
				Type type = pane.ContentKind as Type;
				if (type != null)
					return typeof(IntervalAppointment).IsAssignableFrom(type) || typeof(C1.MisaVia.Appointment).IsAssignableFrom(type);
			}
			return false;
		}

		private HitTestResultBehavior AppointmentHostHitTestResultCallback(HitTestResult result)
		{
			// Hit-test callback that stops at the first visual whose DataContext is a
			// VisualInterval and records it for GetProposedFrameworkElement.
			FrameworkElement controlHit = result.VisualHit as FrameworkElement;
			if (controlHit != null)
			{
				if (_scheduler.Style != _scheduler.MonthStyle)
				{
					// For Month mode skip orientation: the elements may have default orientation.
					var orientation = CoverElementsPane.GetOrientation(controlHit);
					// Outside month style, visuals without an Orientation attached value are
					// passed over.
					if (!orientation.HasValue)
						return HitTestResultBehavior.Continue;
				}

				var data = controlHit.DataContext as VisualInterval;
				if (data != null)
				{
					_processDataObjectActionHitTest = controlHit;
					return HitTestResultBehavior.Stop;
				}
			}
			return HitTestResultBehavior.Continue;
		}

		/// <summary>
		/// Result slot written by AppointmentHostHitTestResultCallback and read right after the hit
		/// test.
		/// </summary>
		private DependencyObject _processDataObjectActionHitTest;

		/// <summary>
		/// Guards ProcessDataObjectAction against re-entry while a pane update it triggers is still
		/// running.
		/// </summary>
		private bool _processingCoverPaneAction;

		/// <summary>
		/// Last element found by a successful hit test.
		/// </summary>
		private DependencyObject _lastCoverPaneActionElement;

		internal ICoverElementsPane GetActivePane(Point point, FrameworkElement proposedFE)
		{
			// The point is in scheduler coordinates; anything outside the scheduler's actual size
			// cannot belong to a pane.
			Rect schedSize = new Rect(0, 0, _scheduler.ActualWidth, _scheduler.ActualHeight);
			if (!schedSize.Contains(point))
				return null;

			ICoverElementsPane clippedPaneResult = null;
			for (int i = 0; i < _coverPanes.Count; i++)
			{
				var pane = _coverPanes[i];
				var element = pane as FrameworkElement;
				// Pane bounds come from its CoordinatesRoot origin and its own ActualWidth and
				// ActualHeight, mapped into scheduler space.
				var transform = pane.CoordinatesRoot.TransformToVisual(_scheduler);
				var size = new Rect(
					transform.Transform(new Point()),
					transform.Transform(new Point(element.ActualWidth, element.ActualHeight)));
				if (size.Contains(point))
				{
					if (proposedFE != null)
					{
						// When the proposed element carries a pane name, only the pane with that
						// name may claim the point.
						var panaName = CoverElementsPane.GetPaneName(proposedFE);
						if (!string.IsNullOrEmpty(panaName) && !panaName.Equals(pane.PaneName))
							continue;
					}

					// A pane whose origin is at or after the scheduler's top-left returns at once.
					// A pane scrolled partly out, for example with its origin at (0,-200), is kept
					// only as a fallback, and the last such pane wins.
					if (size.Left >= 0 && size.Top >= 0)
						return pane;

					clippedPaneResult = pane;
				}
			}
			return clippedPaneResult;
		}

		internal void UpdateCoverPanes()
		{
			if (_coverPanes.Count == 0)
				return;
			// Panes are updated in reverse registration order.
			for (int i = _coverPanes.Count - 1; i >= 0; i--)
			{
				UpdateCoverPane(_coverPanes[i]);
			}
		}

		private void UpdateCoverPane(ICoverElementsPane pane)
		{
			// Dirty panes are skipped while the scheduler is uninitialized or its layout is
			// suspended.
			if (!_scheduler.IsInitialized || _scheduler.IsLayoutSuspended || !pane.IsDirty)
				return;

			List<KeyValuePair<object, IList<FrameworkElement>>> objectElements = new List<KeyValuePair<object, IList<FrameworkElement>>>();
			// Collect elements for each lValueData. We should presents the same elements in each array.
			CollectElementsForAppointments(pane, objectElements);
			// Panes that are not AppointmentsCoverPane still receive SetData, with an empty list.
			pane.SetData(objectElements);
		}

		// Collect elements for each lValueDatas. We should presents the same elements in each array.
		private void CollectElementsForAppointments(ICoverElementsPane pane, IList<KeyValuePair<object, IList<FrameworkElement>>> objectElements)
		{
			AppointmentsCoverPane appsPane = pane as AppointmentsCoverPane;
			if (appsPane != null)
			{
				// Host elements are visited in list order, so each appointment's element list
				// follows that order. For example, if A covers slots 0 and 1 and B covers slot 1,
				// the result is A:[e0,e1], B:[e1].
				var lValueDataIntervals = pane.HostElementsList;
				AppointmentFilterEnum dataFilter = AppointmentsCoverPane.GetAppointmentFilter((FrameworkElement)pane);
				for (int j = 0, count = lValueDataIntervals.Count; j < count; j++)
				{
					VisualInterval lValueInterval = lValueDataIntervals[j].DataContext as VisualInterval;
					if (lValueInterval != null)
					{
						var appointments = new List<C1.MisaVia.Appointment>();
						lValueInterval.CollectAppointments(appsPane, dataFilter, ref appointments);
						int appsPerLValue = appointments.Count;
						if (appsPerLValue > 0)
						{
							// Sort appointments,
							appointments.Sort(_scheduler.AppointmentComparison);
							for (int i = 0; i < appsPerLValue; i++)
							{
								var appointment = appointments[i];
								IList<FrameworkElement> ctrls = null;
								// Pairs are matched by a linear reference search on the
								// appointment, so an appointment spanning several slots gets a
								// single entry.
								for (int k = objectElements.Count, i1 = 0; i1 < k; i1++)
								{
									var oldPair = objectElements[i1];
									if (oldPair.Key == appointment)
									{
										ctrls = objectElements[i1].Value;
										break;
									}
								}
								if (ctrls == null)
								{
									ctrls = new List<FrameworkElement>();
									objectElements.Add(new KeyValuePair<object, IList<FrameworkElement>>(appointment, ctrls));
								}
								ctrls.Add(lValueDataIntervals[j]);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Focuses the first chunk of the appointment in the first pane that shows it. Every
		/// registered pane is cast to CoverElementsPane by the foreach.
		/// </summary>
		internal void FocusAppointment(C1.MisaVia.Appointment app, bool startEditing)
		{
			CoverElement element = null;
			foreach (CoverElementsPane pane in _coverPanes)
			{
				if (pane.DataCoverElements.Contains(app))
				{
					element = pane.DataCoverElements[app];
					break;
				}
			}
			if (element != null && element.Chunks.Count > 0)
			{
				var chunk = element.Chunks[0];
				// The template is applied before focusing, so the chunk's visual children exist
				// for the child count and lookup below.
				chunk.ApplyTemplate();
				chunk.Focus();
				// The chunk's DataContext is expected to be an IntervalAppointment; any other type
				// makes this cast throw.
				_scheduler.SelectedIntervalAppointment = (IntervalAppointment)chunk.DataContext;
				if (startEditing)
				{
					if (VisualTreeHelper.GetChildrenCount(chunk) > 0)
					{
						Action asyncAction = null;
						var child = VTreeHelper.GetChildOfType(chunk, typeof(ContentPresenter)) as ContentPresenter;
						if (child != null)
						{
							// Editing starts later through C1BeginInvoke, and the
							// IntervalAppointmentPresenter is looked up only when the action runs.
							_scheduler.C1BeginInvoke(asyncAction ?? (asyncAction = () =>
							{
								var presenter = VTreeHelper.GetChildOfType(child, typeof(IntervalAppointmentPresenter)) as IntervalAppointmentPresenter;
								if (presenter != null)
									presenter.StartEditing();
							}));
						}
					}
				}
			}
		}

		/// <summary>
		/// Cancels the data object action.
		/// </summary>
		internal void CancelDataObjectAction()
		{
			// Forwards the cancel to every registered pane.
			for (int i = 0; i < _coverPanes.Count; i++)
			{
				_coverPanes[i].CancelDataObjectAction();
			}
		}

		/// <summary>
		/// Lazy iterator: panes are read only as the caller enumerates, yielding only chunk
		/// contexts that are IntervalAppointment.
		/// </summary>
		internal IEnumerable GetCoverPaneIntervalAppointments()
		{
			foreach (var pane in _coverPanes)
			{
				var stList = pane.GetChunksDataContexts();
				for (int j = 0, l = stList.Count; j < l; j++)
				{
					if (stList[j] is IntervalAppointment)
						yield return stList[j] as IntervalAppointment;
				}
			}
		}

		internal void InitializeAppointmentByPane(C1.MisaVia.Appointment appointment)
		{
			var element = FocusManager.GetFocusedElement() as FrameworkElement;
			if (element != null)
			{
				var t = element.DataContext as VisualInterval;
				// Runs only when the focused element is a slot starting exactly at the
				// appointment's start.
				if (t != null && t.StartTime == appointment.Start)
				{
					foreach (var pane in _coverPanes)
					{
						var appPane = pane as AppointmentsCoverPane;
						var canvas = appPane.ElementsCanvas;
						GeneralTransform transform;
						Point focusPoint;
						try
						{
							transform = element.TransformToVisual(canvas);
							// A point 2 pixels inside the focused slot is mapped into each pane's
							// canvas, and the first pane whose bounds contain it initializes the
							// appointment.
							focusPoint = transform.Transform(new Point(2, 2));
							if (focusPoint.X < 0 || focusPoint.X > canvas.ActualWidth ||
								focusPoint.Y < 0 || focusPoint.Y > canvas.ActualHeight)
							{
								continue;
							}
							appPane.InitializeAppointment(appointment);
							return;
						}
						catch
						{
						}
					}
				}
			}
		}

		internal DependencyObject GetProposedFrameworkElement(Point point)
		{
			_processDataObjectActionHitTest = null;
			// The hit test starts at the scheduler root, so the point is in scheduler coordinates.
			VTreeHelper.HitTest(_scheduler, null, AppointmentHostHitTestResultCallback, new PointHitTestParameters(point));
			if (_processDataObjectActionHitTest == null)
				return null;

			if (_processDataObjectActionHitTest != null)
				_lastCoverPaneActionElement = _processDataObjectActionHitTest;

			return _lastCoverPaneActionElement;
		}

		#endregion

		#region Implementation of ICoverPaneHost

		void ICoverPaneHost.Register(ICoverElementsPane pane)
		{
			// Duplicates and non-appointment panes are ignored; an accepted pane asks the
			// scheduler to refresh its cover panes.
			if (pane != null && !_coverPanes.Contains(pane))
			{
				if (IsAppointmentsPane(pane))
				{
					_coverPanes.Add(pane);
					_scheduler.CoverPanesDirty(false);
				}
			}
		}

		void ICoverPaneHost.Unregister(ICoverElementsPane pane)
		{
			// Removal does not request a refresh.
			if (pane != null)
				_coverPanes.Remove(pane);
		}

		/// <summary>
		/// Builds a temporary IntervalAppointment spanning every covered element. Its start is the
		/// earliest element start and its end the latest element end. For example, slots 9:00-9:30
		/// and 9:30-10:00 give an interval from 9:00 lasting 1 hour.
		/// </summary>
		object ICoverPaneHost.GetChunkDataContext(ICoverElementsPane pane, object baseDataObject, ICollection<FrameworkElement> coveredElements)
		{
			if (baseDataObject == null || coveredElements == null || coveredElements.Count == 0)
				return baseDataObject;
			if (!IsAppointmentsPane(pane))
				return baseDataObject;

			// Copy the appointment and replace its exemplar's owner to the specified one.
			C1.MisaVia.Appointment appExample = baseDataObject as C1.MisaVia.Appointment;
			if (appExample == null)
				return baseDataObject;

			// Sentinels: any real time replaces them. An element with neither a VisualInterval nor
			// an Appointment context keeps these values and leaves the min and max unchanged.
			DateTime startTime = DateTime.MaxValue;
			DateTime endTime = DateTime.MinValue;
			bool appointmentFound = false;
			foreach (FrameworkElement element in coveredElements)
			{
				DateTime iStartTime = DateTime.MaxValue;
				DateTime iEndTime = DateTime.MinValue;
				VisualInterval interval = element.DataContext as VisualInterval;
				if (interval != null)
				{
					iStartTime = interval.StartTime;
					iEndTime = interval.EndTime;
					appointmentFound = true;
				}
				else
				{
					C1.MisaVia.Appointment elementApp = element.DataContext as C1.MisaVia.Appointment;
					if (elementApp != null)
					{
						iStartTime = elementApp.Start;
						iEndTime = elementApp.End;
						appointmentFound = true;
					}
				}

				if (appointmentFound)
				{
					if (iStartTime < startTime)
						startTime = iStartTime;
					if (iEndTime > endTime)
						endTime = iEndTime;
				}
			}
			if (!appointmentFound)
				return baseDataObject;
			// The interval belongs to the group item keyed by the pane's owner.
			VisualInterval tmpInterval = new VisualInterval(_scheduler, _groupItems[pane.Owner], startTime, endTime - startTime, false);
			IntervalAppointment tmpApp = new IntervalAppointment(tmpInterval, appExample);
			return tmpApp;
		}

		DataTemplate ICoverPaneHost.GetChunkDataTemplate(CoverElementChunk chunk)
		{
			// Only IntervalAppointment chunks get the scheduler's template; any other chunk gets
			// null.
			if (chunk.DataContext is IntervalAppointment)
				return _scheduler.IntervalAppointmentTemplate;
			return null;
		}

		void ICoverPaneHost.RequestRefresh(ICoverElementsPane pane)
		{
			// The requesting pane is not used; the scheduler refreshes all cover panes.
			_scheduler.CoverPanesDirty(false);
		}

		/// <summary>
		/// Called repeatedly while dragging (finishAction false) and once on drop (true). The
		/// dataObject must be an Appointment or an IntervalAppointment, or the cast throws.
		/// </summary>
		void ICoverPaneHost.ProcessDataObjectAction(ICoverElementsPane pane, object dataObject, CoverPaneChunkActionEnum action, Point newPoint, bool finishAction)
		{
			if (_processingCoverPaneAction || pane == null || !IsAppointmentsPane(pane) 
				|| action == CoverPaneChunkActionEnum.None)
				return;

			_processingCoverPaneAction = true;
			try
			{
				C1.MisaVia.Appointment baseApp = dataObject as C1.MisaVia.Appointment ?? 
					((IntervalAppointment)dataObject).Appointment;

				// When nothing under the pointer is a slot, a drop cancels the edit and redraws
				// all panes, while an in-progress move is just ignored.
				FrameworkElement proposedFE = GetProposedFrameworkElement(newPoint) as FrameworkElement;
				if (proposedFE == null)
				{
					if (finishAction) 
					{
						baseApp.CancelEdit();
						SetAllPanesDirty();
					}
					return;
				}

				VisualInterval proposedInterval = proposedFE.DataContext as VisualInterval;
				if (proposedInterval == null)
				{
					if (finishAction)
					{
						baseApp.CancelEdit();
						SetAllPanesDirty();
					}
					return;
				}
				// The pane under the pointer, restricted to the proposed element's pane name.
				ICoverElementsPane measuredPane = GetActivePane(newPoint, proposedFE);
				if (finishAction && measuredPane == null)
				{
					baseApp.CancelEdit();
					SetAllPanesDirty();
					return;
				}

				// Edit mode starts at the first move, so a later CancelEdit restores the original
				// times and owner.
				if (baseApp.IsEdit == false)
					baseApp.BeginEdit();
				if (measuredPane != null && measuredPane != pane)
				{
					// Only Move may cross owners. It reassigns the owner according to GroupBy,
					// while a resize across owners is aborted.
					if (measuredPane.Owner != pane.Owner)
					{
						if (action == CoverPaneChunkActionEnum.Move)
						{
							baseApp.SetOwner((BaseObject)measuredPane.Owner, (BaseObject)pane.Owner, _scheduler.GroupBy);
							(measuredPane as AppointmentsCoverPane).InitializeAppointment(baseApp);
						}
						else
						{
							if (finishAction)
							{
								baseApp.CancelEdit();
								pane.IsDirty = true;
							}
							return;
						}
					}
					// The action is handed from the old pane to the new one, and from here on pane
					// refers to the pane under the pointer.
					if (finishAction)
					{
						pane.FinishDataObjectAction();
					}
					else
					{
						pane.ContinueDataObjectAction(baseApp, pane, measuredPane);
					}
					pane = measuredPane;
				}

				if (!_scheduler.HasFocus())
					_scheduler.Focus();

				var hostElements = pane.HostElementsList;
				// If the finishAction goes than we should update the model.
				if (finishAction)
				{
					bool canFinish = true;
					try
					{
						switch (action)
						{
							case CoverPaneChunkActionEnum.ResizeBeginning:
								// Dropping at or after End collapses the appointment to zero
								// length at End. Otherwise End is saved and written back after
								// Start changes, so the end stays put. For example, 10:00-12:00
								// dragged to a 9:00 slot becomes 9:00-12:00.
								if (proposedInterval.StartTime >= baseApp.End)
								{
									DateTime newTime = baseApp.End;
									baseApp.Start = newTime;
									baseApp.End = newTime;
								}
								else
								{
									DateTime end = baseApp.End;
									baseApp.Start = proposedInterval.StartTime;
									baseApp.End = end;
								}
								break;
							case CoverPaneChunkActionEnum.ResizeEnding:
								// An end before Start collapses the appointment to zero length.
								// For example, 10:00-12:00 dropped on a 14:00-14:30 slot becomes
								// 10:00-14:30.
								if (proposedInterval.EndTime < baseApp.Start)
								{
									baseApp.End = baseApp.Start;
								}
								else
								{
									baseApp.End = proposedInterval.EndTime;
								}
								break;
							default:
								// With KeepTimesAtDrop, only the date changes: 14:15 dropped on
								// the 5th becomes 14:15 on the 5th. Without it, an Event pane
								// makes the appointment all-day, and in a filtered pane other than
								// Event an appointment of 24 hours or more shrinks to the slot's
								// TimeScale.
								if (AppointmentsCoverPane.GetKeepTimesAtDrop((FrameworkElement)pane) || AppointmentsCoverPane.GetKeepTimesAtDrop(proposedFE))
								{
									baseApp.Start = proposedInterval.StartTime.Date.Add(baseApp.Start.TimeOfDay);
								}
								else
								{
									// Current filtration
									AppointmentFilterEnum dataFilter = AppointmentsCoverPane.GetAppointmentFilter((FrameworkElement)pane);
									if (dataFilter == AppointmentFilterEnum.None)
									{
										baseApp.Start = proposedInterval.StartTime;
									}
									else
									{
										baseApp.Start = proposedInterval.StartTime;
										if (dataFilter == AppointmentFilterEnum.Event)
										{
											baseApp.AllDayEvent = true;
										}
											// Specifics: Move from Event to Appt area, for example onto the 
											// visual interval with only 1-hour duration. 
											// In this case we should update duration like that:
										else if (baseApp.Duration.TotalHours >= 24)
										{
											baseApp.Duration = proposedInterval.TimeScale;
										}
									}
								}
								(pane as AppointmentsCoverPane).InitializeAppointment(baseApp);
								break;
						}

						// Notify about changes and fire Begin* event
						if (canFinish)
						{
							// A handler that sets Handled rolls the appointment back and redraws
							// every pane. An exception in the switch or in a handler also ends in
							// CancelEdit through finally.
							AppointmentActionEventArgs eventArgs;
							if (action == CoverPaneChunkActionEnum.Move)
							{
								eventArgs = new AppointmentActionEventArgs(baseApp);
								_scheduler.OnBeforeAppointmentDrop(eventArgs);
							}
							else
							{
								eventArgs = new AppointmentActionEventArgs(baseApp);
								_scheduler.OnBeforeAppointmentResize(eventArgs);
							}
							pane.IsDirty = true;
							if (eventArgs.Handled)
							{
								baseApp.CancelEdit();
								foreach (ICoverElementsPane corePane in _coverPanes)
								{
									corePane.IsDirty = true;
								}
								canFinish = false;
								return;
							}
						}
					}
					catch
					{
						canFinish = false;
					}
					finally
					{
						if (canFinish)
						{
							baseApp.EndEdit();
						}
						else
						{
							baseApp.CancelEdit();
						}

					}
					// After a drop that no handler cancelled, the group item for the target pane's
					// owner becomes selected.
					_groupItems[pane.Owner].IsSelected = true;
					return;
				}

				// Update CoverPane.
				var processedElements = new List<FrameworkElement>();
				DateTime dStartTime;
				DateTime dEndTime;
				switch (action)
				{
					case CoverPaneChunkActionEnum.ResizeBeginning:
						// Dragging the start past the end snaps the preview to the slot containing
						// End; if none is found, nothing is drawn.
						if (proposedInterval.StartTime > baseApp.End)
						{
							proposedFE = FindUIForTime(baseApp.End);
							if (proposedFE == null || !(proposedFE.DataContext is VisualInterval))
								return;
							proposedInterval = (VisualInterval)proposedFE.DataContext;
						}
						dStartTime = proposedInterval.StartTime;
						dEndTime = baseApp.End;
						break;
					case CoverPaneChunkActionEnum.ResizeEnding:
						// Dragging the end before the start snaps the preview to the slot
						// containing Start.
						if (proposedInterval.EndTime < baseApp.Start)
						{
							proposedFE = FindUIForTime(baseApp.Start);
							if (proposedFE == null || !(proposedFE.DataContext is VisualInterval))
								return;
							proposedInterval = (VisualInterval)proposedFE.DataContext;
						}

						dEndTime = proposedInterval.EndTime;
						dStartTime = baseApp.Start;
						break;
					default:
						if (AppointmentsCoverPane.GetKeepTimesAtDrop((FrameworkElement)pane) || AppointmentsCoverPane.GetKeepTimesAtDrop(proposedFE))
						{
							dStartTime = proposedInterval.StartTime.Date.Add(baseApp.Start.TimeOfDay);
							dEndTime = dStartTime + baseApp.Duration;
						}
						else
						{
							dStartTime = proposedInterval.StartTime;
							// Get current pane filter
							var dataFilter = AppointmentsCoverPane.GetAppointmentFilter((FrameworkElement)pane);

							// A timed appointment over the Event area, or an all-day or multi-day
							// one over the Appointment area, previews as the single target slot.
							// Otherwise the duration is kept: 90 minutes dropped at 9:00 previews
							// as 9:00-10:30.
							var isAllDayOrMultiDay = baseApp.IsAllDayOrMultiDay;
							if (!isAllDayOrMultiDay && dataFilter == AppointmentFilterEnum.Event)
								dEndTime = proposedInterval.EndTime;
							else if (isAllDayOrMultiDay && dataFilter == AppointmentFilterEnum.Appointment)
								dEndTime = proposedInterval.EndTime;
							else
								dEndTime = dStartTime + baseApp.Duration;
						}
						break;
				}
				List<FrameworkElement> measuredElements = new List<FrameworkElement>();
				// If the element is not found, ~indx is the insertion point, and minus one gives
				// the preceding element. That index is clamped to 0 except for ResizeEnding, whose
				// backward walk simply ends when it is negative.
				int indx = hostElements.BinarySearch(proposedFE, ElementWithIntervalComparer.Default);
				if (indx < 0)
				{
					indx = ~indx - 1;
					if (action != CoverPaneChunkActionEnum.ResizeEnding && indx < 0)
						indx = 0;
				}
				// ResizeEnding walks backward from the target; other actions walk forward. For a
				// zero-length end resize the walk starts one element later.
				int iterDirection = (action == CoverPaneChunkActionEnum.ResizeEnding) ? -1 : 1;
				// Move one step back
				if (iterDirection < 0 && dStartTime == dEndTime)
					indx++;

				// Elements are collected while they overlap [dStartTime, dEndTime). With slots
				// 9:00, 9:30, 10:00 and 10:30 and a range 9:30-10:30, the forward walk takes 9:30
				// and 10:00 and stops at 10:30. A zero-length range still keeps the slot starting
				// at that time.
				int hostCount = hostElements.Count;
				for (int i = indx; i >= 0 && i < hostCount; i += iterDirection)
				{
					var hostElem = hostElements[i];
					var hostInterval = (VisualInterval)hostElem.DataContext;
					if (hostInterval.EndTime <= dStartTime || hostInterval.StartTime >= dEndTime)
					{
						if (action == CoverPaneChunkActionEnum.ResizeBeginning && hostInterval.StartTime == dStartTime && dStartTime == dEndTime)
							measuredElements.Add(hostElem);
						if (action == CoverPaneChunkActionEnum.ResizeEnding && hostInterval.StartTime == dStartTime && dStartTime == dEndTime)
						{
							measuredElements.Add(hostElem);
							break;
						}
						break;
					}
					measuredElements.Add(hostElem);
				}
				// The backward walk is reversed, so the pane always receives elements in ascending
				// time order.
				if (iterDirection < 0)
					measuredElements.Reverse();

				// On BeForeAppointmentAction event handler lValueResultCtrls may differ from initial content.
				pane.UpdateObjectUI(dataObject, measuredElements);
			}
			finally
			{
				// Runs on every exit, including early returns, so the panes redraw and the
				// re-entry guard is released.
				_scheduler.UpdateCoverPanes();
				_processingCoverPaneAction = false;
			}
		}

		bool ICoverPaneHost.IsValidDragPoint(Point point, ICoverElementsPane pane, CoverPaneChunkActionEnum action)
		{
			// A drag point must lie over a pane, and only Move may target a pane with a different
			// owner.
			ICoverElementsPane paneResult = GetActivePane(point, null);
			if (paneResult == null)
				return false;
			// Only Move is enabled for other panes
			if (paneResult != pane && paneResult.Owner != pane.Owner && action != CoverPaneChunkActionEnum.Move)
				return false;

			return true;
		}

		void ICoverPaneHost.CancelDataObjectAction(object dataObject)
		{
			// The re-entry guard is released before rolling back, so a new action can start right
			// away.
			_processingCoverPaneAction = false;

			C1.MisaVia.Appointment baseApp = dataObject as C1.MisaVia.Appointment ??
				((IntervalAppointment)dataObject).Appointment;
			if (baseApp != null) // Could be false here as we call this from different sources.
			{
				baseApp.CancelEdit();
				SetAllPanesDirty();
				_scheduler.UpdateCoverPanes();
			}
		}

		bool ICoverPaneHost.CheckForExternalDragging(MouseEventArgs args, object dataObject)
		{
			// External dragging is never recognized.
			return false;
		}

		IList<ICoverElementsPane> ICoverPaneHost.GetRegisteredPanes()
		{
			// Returns the internal collection itself, not a copy.
			return _coverPanes;
		}
		#endregion

		#region Implementation of IDisposable

		/// <summary>
		/// Release resources.
		/// </summary>
		/// <remarks>
		/// Implements standard .NET Framework dispose pattern - if true, indicating that the method has
		/// been called directly or indirectly by a user's code, dispose managed resources. If false,
		/// indicating that the method has been called by the runtime from inside the finalizer.
		/// </remarks>
		/// <param name="disposing">true when called by IDisposable.Dispose; false when called from finalizer.</param>
		protected virtual void Dispose(bool disposing)
		{
			// Every group item is disposed, including invisible ones, along with the total group;
			// the scheduler is not touched.
			_isDisposed = true;
			if (disposing)
			{
				// Clear internal fields in case of run Dispose manually.
				_lastCoverPaneActionElement = null;
				_processDataObjectActionHitTest = null;
				_visibleGroupItems.Clear();
				foreach (SchedulerGroupItem groupItem in _groupItems)
				{
					groupItem.Dispose();
				}
				_totalGroup.Dispose();
				_groupItems.Clear();
				_coverPanes.Clear();
			}
		}

		/// <summary>
		/// Perform tasks associated with freeing, releasing or resetting of unmanaged resources.
		/// </summary>
		/// <remarks>
		/// Note that this method invokes virtual method Dispose( bool disposing ), where the parameter should
		/// be set to true. Consequently, implementers should be writing the majority of their dispose code in
		/// the overload of Dispose() rather than in the finalizer, because the runtime has no control over
		/// the order of finalization of objects.
		///
		/// The Dispose method provided by .NET Framework calls this method with a parameter value of true to
		/// indicate that it is being called by the users' code. In that case, both managed and unmanaged resources
		/// can be disposed.
		///
		/// Reference: http://blogs.msdn.com/bclteam/archive/2005/03/15/396399.aspx
		/// </remarks>
		public void Dispose()
		{
			Dispose(true);

			// This object will be cleaned up by the Dispose method.
			// Therefore, you should call GC.SupressFinalize to take this object off the finalization queue
			// and prevent finalization code for this object from executing a second time.
			GC.SuppressFinalize(this);
		}

		#endregion

		#region Other Fields and Properties

		/// <summary>
		/// Registration order here decides which pane FindUIForTime and GetActivePane check first.
		/// </summary>
		private readonly Collection<ICoverElementsPane> _coverPanes = new Collection<ICoverElementsPane>();

		private MisaViar _scheduler;

		private SchedulerGroupItemCollection _groupItems;
		private SchedulerGroupItemCollection _visibleGroupItems;

		private SchedulerGroupItem _totalGroup;

		private bool _isDisposed;

		/// <summary>
		/// Whether this model shows the current, previous or next range; set in the constructor and
		/// through ViewType.
		/// </summary>
		private ViewModelType _viewType;
		#endregion
	}


}
