using C1.Xaml.Calendar;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using C1.MisaVia;
using System.Reflection;
using Windows.Foundation;
using Windows.Graphics.Display;
using Windows.UI.Core;
using Windows.UI.Text;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
#if FRAMEWORK
using Point = System.Windows.Point;
using Rect = System.Windows.Rect;
using Size = System.Windows.Size;
#else
using Windows.UI.Xaml.Shapes;
using Windows.UI.Xaml.Media.Imaging;
#endif


namespace C1.Xaml.Schedule
{
	/// <summary>
	/// Provides a view model for the <see cref="MisaViar"/> control.
	/// </summary>
	public class MisaViarViewModel:ICoverPaneHost, IDisposable
	{
		#region external object model
		/// <summary>
		/// Gets the visual control that this instance of <see cref="MisaViarViewModel"/> view model serves.
		/// </summary>
		public MisaViar Scheduler
		{
			get
			{
				return _scheduler;
			}
		}
		

		/// <summary>
		/// Gets the grid's group items.
		/// </summary>
		public SchedulerGroupItemCollection GroupItems
		{
			get
			{
				return _groupItems;
			}
		}

		/// <summary>
		/// Gets the grid's group items that are being shown.
		/// </summary>
		public SchedulerGroupItemCollection VisibleGroupItems
		{
			get
			{
				return _visibleGroupItems;
			}
		}

		/// <summary>
		/// Finds a <see cref="FrameworkElement"/> in the visual hierarchy that represent a <see cref="VisualInterval"/>
		/// describing the specified <see cref="DateTime"/>.
		/// </summary>
		/// <returns>Found object.</returns>
		public FrameworkElement FindUIForTime(DateTime time)
		{
			bool isDayView = _scheduler.VisualIntervalScale.TotalDays < 1;

			for (int i = 0; i < _coverPanes.Count; i++)
			{
				var pane = _coverPanes[i];
				if (!isDayView || AppointmentFilterEnum.Event != AppointmentsCoverPane.GetAppointmentFilter(pane as FrameworkElement))
				{
					var list = pane.HostElementsList;
					for (int j = 0; j < list.Count; j++)
					{
						var interval = list[j].DataContext as VisualInterval;
						if (interval != null && interval.StartTime <= time && time < interval.EndTime)
						{
							var result = list[j];
							var parentPresenter = result.GetParentOfType(typeof(VisualIntervalPresenter));
							return parentPresenter == null ? result : parentPresenter as FrameworkElement;
						}
					}
				}
			}
			return null;
		}
		#endregion

		#region internal object model
		/// <summary>
		/// Initializes a new instance of the <see cref="MisaViarViewModel"/> class.
		/// </summary>
		/// <param name="owner">The grid.</param>
		internal MisaViarViewModel(MisaViar owner, ViewModelType type)
		{
			if (owner == null)
			{
				throw new ArgumentException("Unable to create the MisaViarViewodel with not specified owner.");
			}

			_scheduler = owner;
			_viewType = type;
			this.VisibleDates = new DateList();

			// Initialize GroupItems collection
			_groupItems = new SchedulerGroupItemCollection();
			SchedulerGroupItem groupItem = new SchedulerGroupItem(this, null);
			_groupItems.Add(groupItem);

			//  Initialize VisibleGroupItems collection
			_visibleGroupItems = new SchedulerGroupItemCollection();
			_visibleGroupItems.Add(groupItem);
		}
		
		/// <summary>
		/// Initiate updating information about all visible intervals.
		/// </summary>
		internal void BeginUpdate()
		{
			foreach (SchedulerGroupItem groupItem in _groupItems)
			{
				groupItem.BeginUpdate();
			}
		}

		internal ViewModelType ViewType
		{ 
			get
			{
				return _viewType;
			}
			set
			{
				_viewType = value;
			}
		}

		/// <summary>
		/// Gets visual start time, e.g. <see cref="VisibleDates"/>[0];
		/// </summary>
		internal DateTime VisualStartTime
		{
			get
			{
				return VisibleDates[0];
			}
		}

		/// <summary>
		/// Gets visual end time, e.g. <see cref="VisibleDates"/>[<see cref="VisibleDates"/>.<see cref="DateList.Count"/> - 1].AddDays(1);
		/// </summary>
		internal DateTime VisualEndTime
		{
			get
			{
				return VisibleDates[VisibleDates.Count - 1].AddDays(1);
			}
		}

		/// <summary>
		/// Gets the list of visible dates.
		/// </summary>
		internal DateList VisibleDates
		{
			get;
			private set;
		}

		/// <summary>
		/// Rebuilds visual intervals for the visible dates.
		/// </summary>
		internal void RebuildVisualIntervals()
		{
			_processDataObjectActionHitTest = null;
			_lastCoverPaneActionElement = null;
			BeginUpdate();
			try
			{
				foreach (SchedulerGroupItem groupItem in _visibleGroupItems)
				{
					groupItem.RebuildVisualIntervals(VisualStartTime, VisualEndTime, VisibleDates);
				}
				foreach (var pane in _coverPanes)
				{
					pane.UpdateHostElements();
				}
				var list = _scheduler._appCollection.GetOccurrences(VisualStartTime, VisualEndTime);
				int n = list.Count;
				for (int i = 0; i < n; i++)
				{
					AddAppointmentToIntervals(list[i]);
				}
				SetAllPanesDirty();
			}
			finally
			{
				foreach (SchedulerGroupItem groupItem in _groupItems)
				{
					groupItem.EndUpdate();
				}
			}
		}

		/// <summary>
		/// Adds specified appointment to this collection of intervals.
		/// </summary>
		/// <param name="app">Appointment to add.</param>
		internal bool AddAppointmentToIntervals(Appointment app)
		{
			bool result = false;
			foreach (SchedulerGroupItem groupItem in _visibleGroupItems)
			{
				bool added = groupItem.AddAppointmentToIntervals(app);
				if (added)
				{
					SetGroupPanesDirty(groupItem.Owner);
				}
				result |= added;
			}
			return result;
		}

		/// <summary>
		/// Removes specified appointment from this collection of intervals.
		/// </summary>
		/// <param name="app">app to remove.</param>
		internal bool RemoveAppointmentFromIntervals(Appointment app)
		{
			bool result = false;
			foreach (SchedulerGroupItem groupItem in _visibleGroupItems)
			{
				bool removed = groupItem.RemoveAppointmentFromIntervals(app);
				if (removed)
				{
					SetGroupPanesDirty(groupItem.Owner);
				}
				result |= removed;
			}
			return result;
		}

		/// <summary>
		/// Initiates update of group names.
		/// </summary>
		internal void RefreshGroupNames()
		{
		}

		/// <summary>
		/// Sets IsDirty property of all panes belonging to the AppointmentContainer with the specified owner.
		/// </summary>
		/// <param name="owner">The AppointmentContainer owner.</param>
		private void SetGroupPanesDirty(object owner)
		{
			foreach (var pane in _coverPanes)
			{
				if (pane.Owner == owner)
				{
					pane.IsDirty = true;
				}
			}
		}

		private void SetAllPanesDirty()
		{
			foreach (var pane in _coverPanes)
			{
				pane.IsDirty = true;
			}
		}

		private static bool IsAppointmentsPane(ICoverElementsPane pane)
		{
			if (pane != null)
			{
				var kind = pane.ContentKind as Type;
				if (kind != null)
					return typeof(IntervalAppointment).GetTypeInfo().IsAssignableFrom(kind.GetTypeInfo()) || typeof(Appointment).GetTypeInfo().IsAssignableFrom(kind.GetTypeInfo());
			}
			return false;
		}

		internal ICoverElementsPane GetActivePane(Point point, FrameworkElement proposedFE)
		{
			var gridRect = new Rect(0, 0, _scheduler.ActualWidth, _scheduler.ActualHeight);
			if (!gridRect.Contains(point))
				return null;

			ICoverElementsPane fallback = null;
			for (int i = 0; i < _coverPanes.Count; i++)
			{
				var pane = _coverPanes[i];
				FrameworkElement panel = pane as FrameworkElement;
				var transform = pane.CoordinatesRoot.TransformToVisual(_scheduler);
				var panelRect = new Rect(transform.Transform(new Point(0, 0)), transform.Transform(new Point(panel.ActualWidth, panel.ActualHeight)));
				if (panelRect.Contains(point))
				{
					if (proposedFE != null)
					{
						var paneName = CoverElementsPane.GetPaneName(proposedFE);
						if (!string.IsNullOrEmpty(paneName))
						{
							if (!paneName.Equals(pane.PaneName))
							{
								continue;
							}
						}
					}

					if (panelRect.Left >= 0 && panelRect.Top >= 0)
						return pane;
					fallback = pane;
				}
			}
			return fallback;
		}
		#endregion

		#region implementation
		internal void UpdateCoverPanes()
		{
			if (_coverPanes.Count == 0)
				return;

			for (int i = _coverPanes.Count - 1; i >= 0; i--)
				UpdateCoverPane(_coverPanes[i]);
		}

		private void UpdateCoverPane(ICoverElementsPane pane)
		{
			if (!_scheduler.IsInitialized || _scheduler.IsLayoutSuspended || !pane.IsDirty)
				return;
			List<KeyValuePair<object, IList<FrameworkElement>>> objectElements = new List<KeyValuePair<object, IList<FrameworkElement>>>();
			CollectElementsForAppointments(pane, objectElements);
			pane.SetData(objectElements);
		}

		/// <summary>
		/// Initializes list of registered cover elements chunks and keeps track of mapped FrameworkElements.
		/// </summary>
		private void CollectElementsForAppointments(ICoverElementsPane pane, IList<KeyValuePair<object, IList<FrameworkElement>>> objectElements)
		{
			var appointmentsPane = pane as AppointmentsCoverPane;
			if (appointmentsPane != null)
			{
				var hostElementsList = pane.HostElementsList;
				AppointmentFilterEnum appFilter = AppointmentsCoverPane.GetAppointmentFilter(pane as FrameworkElement);
				// Init host elements.
				for (int i = 0, n = hostElementsList.Count; i < n; i++)
				{
					VisualInterval vis = hostElementsList[i].DataContext as VisualInterval;
					// Init slot visuals.
					if (vis != null)
					{
						List<Appointment> fe = new List<Appointment>();
						vis.CollectAppointments(appointmentsPane, appFilter, ref fe);
						int feCount = fe.Count;
						if (feCount > 0)
						{
							fe.Sort(_scheduler.AppointmentComparison);
							for (int k = 0; k < feCount; k++)
							{
								var app = fe[k];
								IList<FrameworkElement> elements = null;
								for (int m = objectElements.Count, l = 0; l < m; l++)
								{
									if (objectElements[l].Key == app)
									{
										elements = objectElements[l].Value;
										break;
									}
								}
								if (elements == null)
								{
									elements = new List<FrameworkElement>();
									objectElements.Add(new KeyValuePair<object, IList<FrameworkElement>>(app, elements));
								}
								elements.Add(hostElementsList[i]);
							}
						}
					}
				}
			}
		}

		internal void FocusAppointment(Appointment app, bool startEditing)
		{
			CoverElement coverElement = null;
			foreach (CoverElementsPane pane in _coverPanes)
			{
				if (pane.DataCoverElements.Contains(app))
				{
					coverElement = pane.DataCoverElements[app];
					break;
				}
			}
			if (coverElement != null && coverElement.Chunks.Count > 0)
			{
				CoverElementChunk chunk = coverElement.Chunks[0];
				chunk.ApplyTemplate();
				chunk.Focus();
				_scheduler.SelectedIntervalAppointment = (IntervalAppointment)chunk.DataContext;

				if (startEditing && VisualTreeHelper.GetChildrenCount(chunk) > 0)
				{
					ContentPresenter cp = chunk.GetChildOfType(typeof(ContentPresenter)) as ContentPresenter;
					if (cp != null)
					{
						// Need to invoke the code below since after chunk.Focus() there may appear 
						// an editor (and IntervalAppointmentPresenter object) that should be 
						// initialized in StartEditing() call. So we should wait until IntervalAppointmentPresenter 
						// gets initialized
						PlatformIndependent.C1BeginInvoke(_scheduler, delegate {
							var ip = cp.GetChildOfType(typeof(IntervalAppointmentPresenter)) as IntervalAppointmentPresenter;
							if (ip != null)
							{
								ip.StartEditing();
							}
						});
					}
				}
			}
		}

		internal void CancelDataObjectAction()
		{
			for (int i = 0; i < _coverPanes.Count; i++)
			{
				_coverPanes[i].CancelDataObjectAction();
			}
		}

		internal IEnumerable GetCoverPaneIntervalAppointments()
		{
			foreach (ICoverElementsPane pane in _coverPanes)
			{
				var dataObjects = pane.GetChunksDataContexts();
				for (int i = 0; i < dataObjects.Count; i++)
				{
					if (dataObjects[i] is IntervalAppointment)
						yield return dataObjects[i];
				}
			}
		}

		// TFS#111490
		internal void InitializeAppointmentByPane(Appointment appointment)
		{
			FrameworkElement fe = FocusManager.GetFocusedElement() as FrameworkElement;
			if (fe != null)
			{
				var visInt = fe.DataContext as VisualInterval;
				if (visInt != null && visInt.StartTime == appointment.Start)
				{
					foreach (ICoverElementsPane pane in _coverPanes)
					{
						var appointmentsPane = pane as AppointmentsCoverPane;
						var coverPaneCanvas = appointmentsPane.ElementsCanvas;
						try
						{
							var point = fe.TransformToVisual(coverPaneCanvas).Transform(new Point(2, 2));
							if (point.X >= 0 && point.X <= coverPaneCanvas.ActualWidth && point.Y >= 0 && point.Y <= coverPaneCanvas.ActualHeight)
							{
								appointmentsPane.InitializeAppointment(appointment);
								break;
							}
						}
						catch { }
					}
				}
			}
		}
		#endregion

		#region ICoverPaneHost
		/// <summary>
		/// Remembers the element with a <see cref="VisualInterval"/> data context that was hit.
		/// </summary>
		/// <param name="result">Hit test result.</param>
		/// <returns>The hit test behavior.</returns>
		private HitTestResultBehavior AppointmentHostHitTestResultCallback(HitTestResult result)
		{
			FrameworkElement fe = result.VisualHit as FrameworkElement;
			if (fe != null)
			{
				// The second part of the condition below will be true only for the 
				// DayView/Gantt/Timeline
				if (_scheduler.Style != _scheduler.MonthStyle && !(CoverElementsPane.GetOrientation(fe).HasValue))
				{
					return HitTestResultBehavior.Continue;
				}

				if (fe.DataContext is VisualInterval)
				{
					_processDataObjectActionHitTest = fe;
					return HitTestResultBehavior.Stop;
				}
			}
			return HitTestResultBehavior.Continue;
		}
		
		internal DependencyObject GetProposedFrameworkElement(Point point)
		{
			_processDataObjectActionHitTest = null;
			VTreeHelper.HitTest(_scheduler, null, new HitTestResultCallback(AppointmentHostHitTestResultCallback), new PointHitTestParameters(point));
			if (_processDataObjectActionHitTest == null)
				return null;
			if (_processDataObjectActionHitTest != null)
				_lastCoverPaneActionElement = _processDataObjectActionHitTest;
			return _lastCoverPaneActionElement;
		}

		void ICoverPaneHost.Register(ICoverElementsPane pane)
		{
			if (pane == null)
				return;
			if (!_coverPanes.Contains(pane) && IsAppointmentsPane(pane))
			{
				_coverPanes.Add(pane);
				_scheduler.CoverPanesDirty(false);
			}
		}

		void ICoverPaneHost.Unregister(ICoverElementsPane pane)
		{
			if (pane != null)
			{
				_coverPanes.Remove(pane);
			}
		}

		object ICoverPaneHost.GetChunkDataContext(ICoverElementsPane pane, object baseDataObject, ICollection<FrameworkElement> coveredElements)
		{
			if (baseDataObject == null || coveredElements == null || coveredElements.Count == 0)
				return baseDataObject;

			if (!IsAppointmentsPane(pane))
				return baseDataObject;

			var app = baseDataObject as Appointment;
			if (app == null)
				return baseDataObject;

			DateTime start = DateTime.MaxValue;
			DateTime end = DateTime.MinValue;
			bool hasIntervals = false;
			foreach (var fe in coveredElements)
			{
				VisualInterval visInterval;
				Appointment appInterval;
				DateTime intervalStart = DateTime.MaxValue, intervalEnd = DateTime.MinValue;
				if ((visInterval = fe.DataContext as VisualInterval) != null)
				{
					intervalStart = visInterval.StartTime;
					intervalEnd = visInterval.EndTime;
					hasIntervals = true;
				}
				else if ((appInterval = fe.DataContext as Appointment) != null)
				{
					intervalStart = appInterval.Start;
					intervalEnd = appInterval.End;
					hasIntervals = true;
				}
				if (hasIntervals)
				{
					if (intervalStart < start)
						start = intervalStart;
					if (intervalEnd > end)
						end = intervalEnd;
				}
			}
			if (!hasIntervals)
				return baseDataObject;
			var vis = new VisualInterval(_scheduler, _groupItems[pane.Owner], start, end - start, false);
			return new IntervalAppointment(vis, app);
		}

		DataTemplate ICoverPaneHost.GetChunkDataTemplate(CoverElementChunk chunk)
		{
			return (this as ICoverPaneHost).GetChunkDataTemplate(null, chunk);
		}

		DataTemplate ICoverPaneHost.GetChunkDataTemplate(ICoverElementsPane pane, CoverElementChunk chunk)
		{
			var appPane = pane as AppointmentsCoverPane;
			if (appPane != null && appPane.IntervalAppointmentTemplate != null)
			{
				return appPane.IntervalAppointmentTemplate;
			}
			if (chunk.DataContext is IntervalAppointment)
			{
				return _scheduler.IntervalAppointmentTemplate;
			}
			return null;
		}

		void ICoverPaneHost.RequestRefresh(ICoverElementsPane pane)
		{
			_scheduler.CoverPanesDirty(false);
		}

		void ICoverPaneHost.ProcessDataObjectAction(ICoverElementsPane pane,
			object dataObject,
			CoverPaneChunkActionEnum action,
			Point newPoint,
			bool finishAction,
      Windows.UI.Xaml.Input.Pointer pointer)
		{
			if (_processingCoverPaneAction || pane == null || !IsAppointmentsPane(pane) || action == CoverPaneChunkActionEnum.None)
				return;
			_processingCoverPaneAction = true;
			try
			{
				Appointment app = dataObject as Appointment ?? (dataObject as IntervalAppointment).Appointment;
				FrameworkElement proposedFE = GetProposedFrameworkElement(newPoint) as FrameworkElement;
				if (proposedFE == null)
				{
					if (finishAction)
					{
						app.CancelEdit();
						SetAllPanesDirty();
					}
					return;
				}

				VisualInterval proposedVisualInterval = proposedFE.DataContext as VisualInterval;
				if (proposedVisualInterval == null)
				{
					if (finishAction)
					{
						app.CancelEdit();
						SetAllPanesDirty();
					}
					return;
				}
				var activePane = GetActivePane(newPoint, proposedFE);
				if (finishAction && activePane == null)
				{
					app.CancelEdit();
					SetAllPanesDirty();
					return;
				}
				if (!app.IsEdit)
				{
					app.BeginEdit();
				}

				if (activePane != null && activePane != pane)
				{
					// Process situation when cover panes belong to different owners.
					if (activePane.Owner != pane.Owner)
					{
						// Try system functionality for the situation.
						if (action == CoverPaneChunkActionEnum.Move)
						{
							app.SetOwner(activePane.Owner, pane.Owner, _scheduler.GroupBy);
							(activePane as AppointmentsCoverPane).InitializeAppointment(app);
						}
						else
						{
							if (finishAction)
							{
								app.CancelEdit();
								pane.IsDirty = true;
							}
							return;
						}
					}

					if (finishAction)
					{
						pane.FinishDataObjectAction();
					}
					else
					{
            pane.ContinueDataObjectAction(app, pane, activePane, pointer);
					}
					pane = activePane;
				}

				if (!_scheduler.HasFocus())
					_scheduler.Focus();

				if (finishAction)
				{
					FinishDataObjectAction(pane, action, app, proposedFE, proposedVisualInterval);
				}
				else
				{
					List<FrameworkElement> resultCollection = ProcessDataObjectAction(pane, action, app, proposedFE, proposedVisualInterval);
					if (resultCollection != null)
					{
						// Transfer across the possible panes result in element collection.
						pane.UpdateObjectUI(dataObject, resultCollection);
					}
				}
			}
			finally
			{
				_scheduler.UpdateCoverPanes();
				_processingCoverPaneAction = false;
			}
		}

		private void FinishDataObjectAction(ICoverElementsPane pane,
			CoverPaneChunkActionEnum action,
			Appointment app,
			FrameworkElement proposedFE,
			VisualInterval proposedVisualInterval)
		{
			bool completeAction = true;
			try
			{
				switch (action)
				{
					case CoverPaneChunkActionEnum.ResizeBeginning:
						{
							if (proposedVisualInterval.StartTime >= app.End)
							{
								// TFS#173704. 
								DateTime end = app.End;
								app.Start = end;
								app.End = end;
							}
							else
							{
								DateTime oldEnd = app.End;
								app.Start = proposedVisualInterval.StartTime;
								app.End = oldEnd;
							}
							break;
						}
					case CoverPaneChunkActionEnum.ResizeEnding:
						{
							if (proposedVisualInterval.EndTime < app.Start)
							{
								// TFS#173704. 
								app.End = app.Start;
							}
							else
							{
								app.End = proposedVisualInterval.EndTime;
							}
							break;
						}
					default:
						{
							if (AppointmentsCoverPane.GetKeepTimesAtDrop(pane as FrameworkElement) ||
								AppointmentsCoverPane.GetKeepTimesAtDrop(proposedFE))
							{
								app.Start = proposedVisualInterval.StartTime.Date.Add(app.Start.TimeOfDay);
							}
							else
							{
								app.Start = proposedVisualInterval.StartTime;
								var filter = AppointmentsCoverPane.GetAppointmentFilter(pane as FrameworkElement);
								if (filter == AppointmentFilterEnum.Event)
								{
									app.AllDayEvent = true;
								}
								else if (filter == AppointmentFilterEnum.Appointment)
								{
									if (app.Duration.TotalHours >= 24)
									{
										app.Duration = proposedVisualInterval.TimeScale;
									}
								}
							}
							(pane as AppointmentsCoverPane).InitializeAppointment(app);
							break;
						}
				}

				if (completeAction)
				{
					AppointmentActionEventArgs args;
					if (action == CoverPaneChunkActionEnum.Move)
					{
						args = new AppointmentActionEventArgs(app);
						_scheduler.OnBeforeAppointmentDrop(args);
					}
					else
					{
						args = new AppointmentActionEventArgs(app);
						_scheduler.OnBeforeAppointmentResize(args);
					}
					pane.IsDirty = true;
					if (args.Handled)
					{
						app.CancelEdit();
						foreach (ICoverElementsPane eachPane in _coverPanes)
						{
							eachPane.IsDirty = true;
						}
						completeAction = false;
					}
				}
			}
			catch
			{
				completeAction = false;
			}
			finally
			{
				if (completeAction)
				{
					app.EndEdit();
				}
				else
				{
					app.CancelEdit();
				}
			}
		}

		private List<FrameworkElement> ProcessDataObjectAction(ICoverElementsPane pane,
			CoverPaneChunkActionEnum action,
			Appointment app,
			FrameworkElement proposedFE,
			VisualInterval proposedVisualInterval)
		{
			DateTime start;
			DateTime end;

			switch (action)
			{
				case CoverPaneChunkActionEnum.ResizeBeginning:
					{
						if (proposedVisualInterval.StartTime > app.End)
						{
							proposedFE = FindUIForTime(app.End);
							if (proposedFE == null || !(proposedFE.DataContext is VisualInterval))
								return null;
							proposedVisualInterval = (VisualInterval)proposedFE.DataContext;
						}
						start = proposedVisualInterval.StartTime;
						end = app.End;
						break;
					}
				case CoverPaneChunkActionEnum.ResizeEnding:
					{
						if (proposedVisualInterval.EndTime < app.Start)
						{
							proposedFE = FindUIForTime(app.Start);
							if (proposedFE == null || !(proposedFE.DataContext is VisualInterval))
								return null;
							proposedVisualInterval = (VisualInterval)proposedFE.DataContext;
						}
						end = proposedVisualInterval.EndTime;
						start = app.Start;
						break;
					}
				default:
					{
						if (AppointmentsCoverPane.GetKeepTimesAtDrop(pane as FrameworkElement) ||
							AppointmentsCoverPane.GetKeepTimesAtDrop(proposedFE))
						{
							start = proposedVisualInterval.StartTime.Date.Add(app.Start.TimeOfDay);
							end = start + app.Duration;
						}
						else
						{
							start = proposedVisualInterval.StartTime;
							var filter = AppointmentsCoverPane.GetAppointmentFilter(pane as FrameworkElement);
							var isAllDayOrMultiDay = app.IsAllDayOrMultiDay;
							if (!isAllDayOrMultiDay && filter == AppointmentFilterEnum.Event)
							{
								// Application should be switched to all-day mode, it lasts for day and longer
								end = proposedVisualInterval.EndTime;
							}
							else if (isAllDayOrMultiDay && filter == AppointmentFilterEnum.Appointment)
							{
								// Application should be switched to regular mode, it is shorter than day
								end = proposedVisualInterval.EndTime;
							}
							else
							{
								// No mode change
								end = start + app.Duration;
							}
						}
						break;
					}
			}

			var list = pane.HostElementsList;
			int index = list.BinarySearch(proposedFE, ElementWithIntervalComparer.Default);
			if (index < 0)
			{
				index = ~index - 1;
				if (action != CoverPaneChunkActionEnum.ResizeEnding && index < 0)
				{
					index = 0;
				}
			}
			int indexIncrement = action == CoverPaneChunkActionEnum.ResizeEnding ? -1 : 1;
			if (indexIncrement < 0 && start == end)
				index++;
			List<FrameworkElement> filteredList = new List<FrameworkElement>();
			if (start == end)
			{
				filteredList.Add(list[index]);
			}
			else
			{
				int count = list.Count;
				for (int i = index; i >= 0 && i < count; i += indexIncrement)
				{
					var el = list[i];
					var vis = (VisualInterval)el.DataContext;
					if (vis.EndTime <= start || vis.StartTime >= end)
					{
						break;
					}
					else
					{
						filteredList.Add(el);
					}
				}
				if (indexIncrement < 0)
				{
					filteredList.Reverse();
				}
			}
			return filteredList;
		}

		bool ICoverPaneHost.IsValidDragPoint(Point point, ICoverElementsPane pane, CoverPaneChunkActionEnum action)
		{
			var activePane = GetActivePane(point, null);
			if (activePane == null)
			{
				return false;
			}
			else if (activePane != pane && activePane.Owner != pane.Owner && action != CoverPaneChunkActionEnum.Move)
			{
				return false;
			}
			return true;
		}

		void ICoverPaneHost.CancelDataObjectAction(object dataObject)
		{
			_processingCoverPaneAction = false;
			Appointment app = dataObject as Appointment ?? (dataObject as IntervalAppointment).Appointment;
			if (app != null)
			{
				app.CancelEdit();
				SetAllPanesDirty();
				_scheduler.UpdateCoverPanes();
			}
		}

		bool ICoverPaneHost.CheckForExternalDragging(PointerRoutedEventArgs e, object dataObject)
		{
			return false;
		}

		IList<ICoverElementsPane> ICoverPaneHost.GetRegisteredPanes()
		{
			return _coverPanes;
		}
		#endregion

		#region Dispose
		/// <summary>
		/// Releases object resources.
		/// </summary>
		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Releases resources used by this <see cref="MisaViarViewModel"/> instance.
		/// </summary>
		/// <param name="disposing"><b>true</b> to release both managed and unmanaged resources; <b>false</b> to release only unmanaged resources.</param>
		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				_lastCoverPaneActionElement = null;
				_processDataObjectActionHitTest = null;
				_visibleGroupItems.Clear();
				foreach (SchedulerGroupItem groupItem in _groupItems)
				{
					groupItem.Dispose();
				}
				_groupItems.Clear();
				_coverPanes.Clear();
			}
		}
		#endregion

		#region fields
		private readonly Collection<ICoverElementsPane> _coverPanes = new Collection<ICoverElementsPane>();
		private MisaViar _scheduler;
		private SchedulerGroupItemCollection _groupItems;
		private SchedulerGroupItemCollection _visibleGroupItems;
		private DependencyObject _processDataObjectActionHitTest;
		private bool _processingCoverPaneAction;
		private DependencyObject _lastCoverPaneActionElement;
		#endregion

		#region helper types
		internal enum ViewModelType
		{
			Current,
			Previous,
			Next,
		}
		#endregion
		ViewModelType _viewType;
	}
}
