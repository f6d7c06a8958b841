/*
 * Coordinates a scheduler control's view state. It holds the group items, the visible subset of
 * them and a separate total group, plus the appointment cover panes that register with it.
 * RebuildVisualIntervals opens an update on the groups, rebuilds their intervals over the visible
 * dates, refreshes pane host elements, places each occurrence into the intervals and marks panes
 * dirty; UpdateCoverPanes then gives each dirty pane its appointment-to-cell mapping. As the pane
 * host it also runs drag and resize of appointment chunks, through hit testing, GetActivePane and
 * ProcessDataObjectAction, inside a BeginEdit/EndEdit pair.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Security.Permissions;
using System.Windows.Input;
using C1.Util;
using C1.Util.Licensing;
using C1.MisaVia;
using System.Collections.ObjectModel;

namespace C1.WPF.Schedule 
{
	/// <summary>
	///  The MisaViarViewModel class is the central point for logic of 
	///  the scheduling UI. The MisaViarViewModel class also partially provides UI data.
	/// </summary>
	/// <remarks>
	///  If you need management of <see cref="MisaViar"/> control then use <see cref="MisaViar.ViewModel"/> property.
	/// </remarks>
	public class MisaViarViewModel : ICoverPaneHost, IDisposable
	{
		#region ** fields
		/// <summary>
		/// Owning control, set once in the constructor; a null owner is rejected there, so members
		/// dereference it without checks.
		/// </summary>
		MisaViar _scheduler;
	
		/// <summary>
		/// All group items; it starts with one item whose owner is null.
		/// </summary>
		SchedulerGroupItemCollection	_groupItems;
		/// <summary>
		/// Subset of groups that rebuild and add/remove work on; it starts out holding the same
		/// instance as _groupItems.
		/// </summary>
		SchedulerGroupItemCollection	_visibleGroupItems;
		/// <summary>
		/// Aggregate group; it is rebuilt only when the scheduler's IsTotalGroupItemEnabled is
		/// true.
		/// </summary>
		SchedulerGroupItem	_totalGroup;

		/// <summary>
		/// Element found by the latest hit test whose DataContext is a VisualInterval; it is reset
		/// before each hit test.
		/// </summary>
		DependencyObject _processDataObjectActionHitTest;
		/// <summary>
		/// Reentrancy guard for ProcessDataObjectAction; cleared in that method's finally block and
		/// by the host CancelDataObjectAction.
		/// </summary>
		bool _processingCoverPaneAction;
		/// <summary>
		/// Last non-null hit-test result, returned by GetProposedFrameworkElement; it is cleared on
		/// rebuild and on dispose.
		/// </summary>
		DependencyObject	_lastCoverPaneActionElement;
		/// <summary>
		/// Registered panes; Register admits only appointments panes and skips duplicates.
		/// </summary>
		readonly Collection<ICoverElementsPane> _coverPanes = new Collection<ICoverElementsPane>();
		ViewModelType _viewType;
		bool _isDisposed;
		#endregion
	
		#region Constructor

		internal MisaViarViewModel(MisaViar owner, ViewModelType type)
		{
			// A null owner is rejected here so that no later member has to guard _scheduler.
			if (owner == null)
			{
				throw new ArgumentException("Unable to create the MisaViarViewodel with not specified owner.");
			}

			this._scheduler = owner;
			this._viewType = type;

			// VisibleDates starts empty; VisualStartTime and VisualEndTime index into it, so it
			// must hold at least one date before a rebuild.
			this.VisibleDates = new DateList();
			this._totalGroup = SchedulerGroupItem.CreateTotalGroup(this);

			this._groupItems = new SchedulerGroupItemCollection();

			// One default group with a null owner goes into both collections, so an ungrouped
			// scheduler still has a single group to rebuild; both collections hold the same
			// instance.
			SchedulerGroupItem ngi = new SchedulerGroupItem(this, null);
			this._groupItems.Add(ngi);

			this._visibleGroupItems = new SchedulerGroupItemCollection();
			this._visibleGroupItems.Add(ngi);
		}
		#endregion

		#region extended public implementation
		/// <summary>
		/// Gets an instance of 
		/// the owner scheduling UIElement.
		/// </summary>
		public MisaViar		Scheduler	
		{ 
			get { return this._scheduler;} 
		}

		/// <summary>
		/// Gets the collection of grouping information related.
		/// </summary>	
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public SchedulerGroupItemCollection GroupItems	
		{ 
			get { return this._groupItems;} 
		}

		/// <summary>
		/// Gets the collection of GroupItemCollection containing 
		/// currently visible grouping information of this object.
		/// </summary>
		/// <remarks>
		/// This collection is filtered by availability combination
		/// of the IsVisiblePropert property.
		/// </remarks>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public SchedulerGroupItemCollection VisibleGroupItems
		{ 
			get { return this._visibleGroupItems;} 
		}

		/// <summary>
		/// Gets the total grouping information instance.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public SchedulerGroupItem	TotalGroupItem
		{
			get { return this._totalGroup;}
		}

		/// <summary>
		/// Returns visual framework element for specified time
		/// </summary>
		/// <param name="time">time</param>
		/// <returns>null if visual framework element was not found</returns>
		public FrameworkElement FindUIForTime(DateTime time)
		{
			// True when the scale is under one day: a 30-minute scale gives TotalDays of about
			// 0.02. In that case event panes are skipped, so the lookup lands on the time-slot
			// cells.
			bool isDayOrLongerScale = _scheduler.VisualIntervalScale.TotalDays < 1;

			for (int i = 0; i < _coverPanes.Count; i++)
			{
				ICoverElementsPane pane = _coverPanes[i];
				if (isDayOrLongerScale && AppointmentFilterEnum.Event == AppointmentsCoverPane.GetAppointmentFilter(pane as FrameworkElement))
				{
					// skip events pane for day view
					continue;
				}
				List<FrameworkElement> elements = pane.HostElementsList;
				for (int j = 0; j < elements.Count; j++)
				{
					VisualInterval interval = elements[j].DataContext as VisualInterval; 
					// Cells are half-open. With cells 9:00–9:30 and 9:30–10:00, a time of 9:30
					// matches only the second cell.
					if (interval != null && interval.StartTime <= time && time < interval.EndTime)
					{
						FrameworkElement fe = elements[j];
						// If an ancestor of type VisualIntervalPresenter is found, that ancestor
						// is returned in place of the cell.
						DependencyObject p = VTreeHelper.GetParentOfType(fe, typeof(VisualIntervalPresenter));
						if (p != null)
						{
							return p as FrameworkElement;
						}
						return fe;
					}
				}
			}
			// Reached when no pane that was searched has a cell covering the time.
			return null;
		}

		/// <summary>
		/// Starts an update of this view model type.
		/// </summary>
		/// <remarks>
		/// This view model type will continue to use strong connection with 
		/// the owner scheduling UIElement (MisaViar) and VisualIntervalCollection during update.
		/// </remarks>
		internal void BeginUpdate()
		{
			// Only the entries of _groupItems are opened here; the total group is not.
			foreach (SchedulerGroupItem ngi in this._groupItems)
			{
				ngi.BeginUpdate();
			}
		}

		internal ViewModelType ViewType
		{ 
			get { return this._viewType;} 
			set { this._viewType = value; }
		}

		internal DateTime VisualStartTime
		{
			// First visible date; it throws if VisibleDates is empty.
			get { return this.VisibleDates[0]; }
		}
		internal DateTime VisualEndTime
		{
			// Exclusive end: the midnight that follows the last visible date. Dates from the 3rd
			// to the 9th give an end at midnight of the 10th.
			get { return this.VisibleDates[this.VisibleDates.Count - 1].AddDays(1); }
		}
		internal DateList VisibleDates	{ get; private set;}
		#endregion

		#region RebuildVisualIntervals
		internal void RebuildVisualIntervals()
		{
			// Stored hit-test elements may point at intervals that are about to be replaced, so
			// they are dropped before rebuilding.
			this._processDataObjectActionHitTest = null;
			this._lastCoverPaneActionElement = null;

            try
            {
                // The total group also gets an update cycle when it is disabled but still holds
                // intervals from an earlier build; the finally block calls its EndUpdate in every
                // case.
                if (this._scheduler.IsTotalGroupItemEnabled ||
                    this._totalGroup.VisualIntervals.Count > 0)
                {
                    this._totalGroup.BeginUpdate();
                }

                if (this._scheduler.IsTotalGroupItemEnabled)
                {
                    this._totalGroup.RebuildVisualIntervals(this.VisualStartTime, this.VisualEndTime, this.VisibleDates);
                }

                // Only visible groups are rebuilt; the finally block calls EndUpdate on every
                // entry of _groupItems.
                foreach (SchedulerGroupItem ngi in this._visibleGroupItems)
                {
                    ngi.BeginUpdate();

                    ngi.RebuildVisualIntervals(this.VisualStartTime, this.VisualEndTime, this.VisibleDates);
                }

                // Panes refresh their host element lists after the intervals are rebuilt, because
                // the steps that follow read those lists.
                foreach (ICoverElementsPane pane in this._coverPanes)
                {
                    pane.UpdateHostElements();
                }

                // Occurrences in the half-open visible range are fetched from the scheduler's
                // appointment collection and distributed one by one into the rebuilt intervals.
                C1.MisaVia.AppointmentList appList = 
                    this._scheduler._appCollection.GetOccurrences(this.VisualStartTime, this.VisualEndTime);

                for (int i = 0, count = appList.Count; i < count; i++)
                {
                    this.AddAppointmentToIntervals(appList[i]);
                }

                // Every pane is flagged so the next UpdateCoverPanes redraws all of them, not only
                // the panes whose groups accepted an appointment.
                this.SetAllPanesDirty();
            }
            finally
            {

                // Running in finally means groups are closed even when a rebuild step throws.
                this._totalGroup.EndUpdate();

                foreach (SchedulerGroupItem ngi in this._groupItems)
                {
                    ngi.EndUpdate();
                }
            }
		}
		/// <summary>
		/// Returns true if any visible group accepted the appointment. Only panes owned by an
		/// accepting group are flagged dirty, and the total group receives the appointment only
		/// when it is enabled and at least one group accepted it.
		/// </summary>
		internal bool AddAppointmentToIntervals(C1.MisaVia.Appointment app)
		{
			bool f = false;
			foreach (SchedulerGroupItem ngi in this._visibleGroupItems)
			{
				bool res = ngi.AddAppointmentToIntervals(app);
				if (res)
				{
					this.SetGroupPanesDirty(ngi.Owner);
				}
				// res is computed before the OR, so every group is visited even after an earlier
				// one accepts.
				f = f || res;
			}
            if (this._scheduler.IsTotalGroupItemEnabled)
            {
                if (f) this._totalGroup.AddAppointmentToIntervals(app);
            }
			return f;
		}
		/// <summary>
		/// The total group is always asked to remove the appointment, whatever the enabled flag
		/// says; the return value reflects only the visible groups.
		/// </summary>
		internal bool RemoveAppointmentFromIntervals(C1.MisaVia.Appointment app)
		{
			bool f = false;
			this._totalGroup.RemoveAppointmentFromIntervals(app);
			foreach (SchedulerGroupItem ngi in this._visibleGroupItems)
			{
				bool res = ngi.RemoveAppointmentFromIntervals(app);
				if (res)
				{
					this.SetGroupPanesDirty(ngi.Owner);
				}
				f = f || res;
			}
			return f;
		}

		/// <summary>
		/// Group captions come from their owners' MenuCaption; the default group with a null owner
		/// keeps its name.
		/// </summary>
		internal void RefreshGroupNames()
		{
            foreach (SchedulerGroupItem ngi in this._groupItems)
            {
                if (ngi.Owner != null)
                {
                    ngi.DisplayName = ngi.Owner.MenuCaption;
                }
            }
		}

		/// <summary>
		/// Owners are compared with == on object, which is reference equality.
		/// </summary>
		void SetGroupPanesDirty(object owner)
		{
			foreach (ICoverElementsPane pane in _coverPanes)
			{
				if (pane.Owner == owner)
				{
					pane.IsDirty = true;
				}
			}
		}

		void SetAllPanesDirty()
		{
			foreach (ICoverElementsPane pane in _coverPanes)
			{
				pane.IsDirty = true;
			}
		}
        
		/// <summary>
		/// A pane counts as an appointments pane only when its ContentKind is a Type assignable to
		/// IntervalAppointment or Appointment; a non-Type ContentKind or a null pane gives false.
		/// </summary>
		private static bool IsAppointmentsPane(ICoverElementsPane pane)
		{
			if (pane != null)
			{			    
				Type type = pane.ContentKind as Type;				
                if (type != null)
                {
					return typeof(IntervalAppointment).IsAssignableFrom(type) ||
						typeof(Appointment).IsAssignableFrom(type);
				}
			}
			return false;
		}
		#endregion

		#region Cover Pane host support

		#region HitTest 

		/// <summary>
		/// WPF reports hits from the top-most visual down. Outside month style, visuals with no
		/// pane orientation set are passed over; the first visual whose DataContext is a
		/// VisualInterval is stored and stops the walk.
		/// </summary>
		HitTestResultBehavior AppointmentHostHitTestResultCallback(HitTestResult result)
		{
			FrameworkElement hit = result.VisualHit as FrameworkElement;
			if (hit != null)
			{
				if (this._scheduler.Style != this.Scheduler.MonthStyle && CoverElementsPane.GetOrientation(hit) == null)
				{
					return HitTestResultBehavior.Continue;
				}
				if (hit.DataContext is VisualInterval)
				{
					this._processDataObjectActionHitTest = hit;
					return HitTestResultBehavior.Stop;
				}
			}
			return HitTestResultBehavior.Continue;
		}

		/// <summary>
		/// The point is in scheduler coordinates, and anything outside the scheduler gives null. A
		/// pane whose rectangle starts at non-negative coordinates wins at once. A pane with a
		/// negative origin is kept only as a fallback, the last such pane winning, so a pane
		/// scrolled to top -120 is chosen only if no other pane contains the point.
		/// </summary>
		internal ICoverElementsPane GetActivePane(Point point, FrameworkElement proposedFE)
		{
			Rect schedulerRect = new Rect(0, 0, this._scheduler.ActualWidth, this._scheduler.ActualHeight);
			if (!schedulerRect.Contains(point))
			{
				return null;
			}

			ICoverElementsPane fallbackPane = null;
			for (int pi = 0; pi < this._coverPanes.Count; pi++)
			{
				ICoverElementsPane pane = this._coverPanes[pi];
				// The pane is assumed to be a FrameworkElement; its size comes from the pane and
				// its origin from CoordinatesRoot.
				FrameworkElement fe = pane as FrameworkElement;
				GeneralTransform transform = pane.CoordinatesRoot.TransformToVisual(this._scheduler);
				Rect paneRect = new Rect(
					transform.Transform(new Point(0, 0)),
					transform.Transform(new Point(fe.ActualWidth, fe.ActualHeight)));

				if (paneRect.Contains(point))
				{
                    // When the proposed element carries a non-empty pane name, only the pane with
                    // that exact name can be chosen.
                    if (proposedFE != null)
                    {
                        string name1 = CoverElementsPane.GetPaneName(proposedFE);
                        if (!String.IsNullOrEmpty(name1) && !name1.Equals(pane.PaneName))
                        {
                            continue;
                        }
                    }
                    if (paneRect.Left >= 0 && paneRect.Top >= 0)
                    {
					    return pane;
                    }
                    fallbackPane = pane;
				}
			}
			return fallbackPane;
		}
		#endregion

		/// <summary>
		/// Panes are updated from the last registered back to the first.
		/// </summary>
		internal void UpdateCoverPanes()
		{		
			if (this._coverPanes.Count == 0)
			{
				return;
			}
			
			for (int i = this._coverPanes.Count - 1; i >= 0; i--)
			{
				this.UpdateCoverPane(this._coverPanes[i]);
			}
		}

		void UpdateCoverPane(ICoverElementsPane pane)
		{
			// Unless the scheduler is initialized, layout is not suspended and the pane is dirty,
			// the pane is left unchanged.
			if (!(this._scheduler.IsInitialized && !this._scheduler.IsLayoutSuspended && pane.IsDirty))
			{
				return;
			}
			// A list of pairs rather than a dictionary, so appointments keep the order in which
			// they are first met.
			List<KeyValuePair<object, IList<FrameworkElement>>> objectElements = new List<KeyValuePair<object, IList<FrameworkElement>>>();

			CollectElementsForAppointments(pane, objectElements);

			pane.SetData(objectElements);
		}

		/// <summary>
		/// Builds, for an AppointmentsCoverPane, a map from each appointment to the host cells it
		/// covers, in host-element order. An appointment spanning cells 3 and 4 gives one entry
		/// whose list holds cell 3 and then cell 4. Any other pane type leaves the list empty. The
		/// key lookup is linear, so the cost grows with appointments times cells.
		/// </summary>
		void CollectElementsForAppointments( ICoverElementsPane pane, 
			IList<KeyValuePair<object, IList<FrameworkElement>>> objectElements)
		{
			int paneHECount, hsCount;
			FrameworkElement fe;
			Appointment apt;
			IList<FrameworkElement> hsi;

			AppointmentsCoverPane intPane = pane as AppointmentsCoverPane;
			if (intPane != null)
			{
				int hsi0, oei, hec; VisualInterval hs;
				List<FrameworkElement> paneHE = pane.HostElementsList;
				AppointmentFilterEnum hsf = AppointmentsCoverPane.GetAppointmentFilter(pane as FrameworkElement);
				for (paneHECount = paneHE.Count, hsi0 = 0; hsi0 < paneHECount; hsi0++)
				{
					fe = paneHE[hsi0];
					hs = fe.DataContext as VisualInterval;
					if (hs != null)
					{
						List<Appointment> hsl = new List<Appointment>();
						// Each cell gathers its appointments under the pane's filter into hsl.
						hs.CollectAppointments(intPane, hsf, ref hsl);
						hec = hsl.Count;
						if (hec > 0)
						{
							// Sorting sets the order in which new appointments are first added to
							// objectElements.
							hsl.Sort(this._scheduler.AppointmentComparison);
							for (int i = 0; i < hec; i++)
							{
								apt = hsl[i];
								hsi = null;
								for (hsCount = objectElements.Count, oei = 0; oei < hsCount; oei++)
								{
									KeyValuePair<object, IList<FrameworkElement>> kvp = objectElements[oei];
									// Keys are matched by reference, so two equal but distinct
									// appointment objects get separate entries.
									if (kvp.Key == apt)
									{
										hsi = objectElements[oei].Value;
										break;
									}
								}
								if (hsi == null)
								{
									hsi = new List<FrameworkElement>();
									objectElements.Add(new KeyValuePair<object, IList<FrameworkElement>>(apt, hsi));
								}

								hsi.Add(fe);
							}
						}
					}
				}		
			}
		}
	
		/// <summary>
		/// Every registered pane is cast to CoverElementsPane by the foreach. The first pane that
		/// holds the appointment supplies its cover element; that element's first chunk gets focus
		/// and becomes the selected interval appointment. Editing starts later, through
		/// C1BeginInvoke on the scheduler, once the named panel is found in the presenter's
		/// ContentTemplate.
		/// </summary>
		internal void FocusAppointment(Appointment app)
		{
			CoverElement ce = null;

			foreach (CoverElementsPane ccp in _coverPanes)
			{
				if (ccp.DataCoverElements.Contains(app))
				{
					ce = ccp.DataCoverElements[app];
					break;
				}
			}

			if (ce != null && ce.Chunks.Count > 0)
			{
				CoverElementChunk chunk = ce.Chunks[0];
				// Applying the template first lets the child-count check below see the chunk's
				// content presenter.
				chunk.ApplyTemplate();
				chunk.Focus();
				this._scheduler.SelectedIntervalAppointment = (IntervalAppointment)chunk.DataContext;

				if (VisualTreeHelper.GetChildrenCount(chunk) > 0)
				{
					// wait until timebar will be ready
					Action act = null;
					ContentPresenter cp = VisualTreeHelper.GetChild(chunk, 0) as ContentPresenter;
					if (cp != null)
					{
						PlatformIndependent.C1BeginInvoke(this._scheduler, act = delegate {
							// set focus

							AppointmentWrapPanel app1 = 
								cp.ContentTemplate.FindName("appointmentWrapPanel", cp) as AppointmentWrapPanel;
							if ( app1 != null )
							{
								app1.StartEditing();
							}
						});
					}
				}
			}

			return;
		}

		#region Drag and Drop
		/// <summary>
		/// Each registered pane cancels its own pending action.
		/// </summary>
		internal void CancelDataObjectAction()
		{
			for (int i = 0; i < this._coverPanes.Count; i++)
			{
				this._coverPanes[i].CancelDataObjectAction();
			}
		}
		/// <summary>
		/// A lazy iterator: it yields the IntervalAppointment contexts of each pane in turn.
		/// Changing _coverPanes while a caller is still enumerating makes the enumeration throw.
		/// </summary>
		internal IEnumerable GetCoverPaneIntervalAppointments()
		{
			foreach (ICoverElementsPane pane in this._coverPanes)
			{
				IList ctxtList = pane.GetChunksDataContexts();
				for (int i = 0; i < ctxtList.Count; i++)
				{
					if (ctxtList[i] is IntervalAppointment)
					{
						yield return ctxtList[i];
					}
				}
			}
		}
		/// <summary>
		/// This method may be called when a paste action is processed on scheduler.
		/// If both target UIElement has focus and it's associated with dragged appointment
		/// we'd like to initialize this appointment for possibility to paste it.
		/// </summary>
		/// <param name="appointment"></param>
		internal void InitializeAppointmentByPane(Appointment appointment)
		{
			// Walks up the visual tree, starting at the scheduler itself, to the nearest focus
			// scope; with none found there is nothing to paste into.
			DependencyObject pasteScope = this.Scheduler;
			while (pasteScope != null)
			{
				if (FocusManager.GetIsFocusScope(pasteScope))
				{
					break;
				}
				pasteScope = VisualTreeHelper.GetParent(pasteScope);
			}
			if (pasteScope == null)
			{
				return;
			}
			FrameworkElement fe = 
				FocusManager.GetFocusedElement(pasteScope) as FrameworkElement;

			if (fe != null)
			{
				VisualInterval vi = fe.DataContext as VisualInterval;
				// Proceeds only when the focused cell starts exactly at the appointment's start.
				if (vi != null && vi.StartTime == appointment.Start)
				{
					foreach (ICoverElementsPane pane in this._coverPanes)
					{
						AppointmentsCoverPane acp = pane as AppointmentsCoverPane;
						Canvas c = acp.ElementsCanvas;
						try
						{
							// A probe point (2,2) inside the focused element is mapped into each
							// pane's canvas. The first canvas whose bounds hold it initializes the
							// appointment. TransformToVisual throws for visuals with no common
							// ancestor, and the empty catch then skips that pane.
							GeneralTransform gt = fe.TransformToVisual(c);
							Point p = gt.Transform(new Point(2, 2));
							if (p.X < 0 || p.X > c.ActualWidth || p.Y < 0 || p.Y > c.ActualHeight)
							{
								continue;
							}
							acp.InitializeAppointment(appointment);
							break;
						}
						catch
						{ }
					}
				}
			}
		}

		internal DependencyObject GetProposedFrameworkElement(Point point)
		{
            // Cleared first so that a miss in this hit test is not confused with an earlier hit.
            this._processDataObjectActionHitTest = null;

            VisualTreeHelper.HitTest(this._scheduler, null,
                new HitTestResultCallback(this.AppointmentHostHitTestResultCallback),
                new PointHitTestParameters(point));

            if (this._processDataObjectActionHitTest == null)
            {
                return null;
            }

            if (this._processDataObjectActionHitTest != null)
            {
                // A hit is remembered, so the same element is also available through
                // _lastCoverPaneActionElement.
                this._lastCoverPaneActionElement = this._processDataObjectActionHitTest;
            }
            return this._lastCoverPaneActionElement;
		}

		#endregion

		#region ICoverPaneHost Interface
		void ICoverPaneHost.Register(ICoverElementsPane pane)
		{
			// Only new appointments panes are added, and the scheduler is then asked to refresh
			// its cover panes.
			if (pane != null && !_coverPanes.Contains(pane) && IsAppointmentsPane(pane))
			{
				_coverPanes.Add(pane);
				_scheduler.CoverPanesDirty(false);
			}
		}

		void ICoverPaneHost.Unregister(ICoverElementsPane pane)
		{
			if (pane != null)
			{
				// Removal does not notify the scheduler.
				_coverPanes.Remove(pane);
			}
		}
       
		/// <summary>
		/// Turns an appointment chunk into an IntervalAppointment spanning the covered elements,
		/// from the earliest start to the latest end. Cells 9:00–9:30 and 9:30–10:00 give a
		/// VisualInterval starting at 9:00 with a one-hour duration. Elements carrying neither
		/// context contribute MaxValue and MinValue, which leave the bounds unchanged.
		/// </summary>
		object ICoverPaneHost.GetChunkDataContext(ICoverElementsPane pane,
			object baseDataObject, ICollection<FrameworkElement> coveredElements)
		{
			if (baseDataObject == null || coveredElements == null 
				|| coveredElements.Count == 0 || !IsAppointmentsPane(pane))
			{
				return baseDataObject;
			}
			Appointment app = baseDataObject as Appointment;
			if (app == null)
			{
				return baseDataObject;
			}

			DateTime st = DateTime.MaxValue;
			DateTime en = DateTime.MinValue;
			bool f = false;
			VisualInterval intv; Appointment iap;
			DateTime time1, time2;
			foreach (FrameworkElement fe in coveredElements)
			{
				time1 = DateTime.MaxValue;
				time2 = DateTime.MinValue;
				if ((intv = fe.DataContext as VisualInterval) != null)
				{
					time1 = intv.StartTime;
					time2 = intv.EndTime;
					f = true;
				}
				else if ((iap = fe.DataContext as Appointment) != null)
				{
					time1 = iap.Start;
					time2 = iap.End;
					f = true;
				}
				if (f)
				{
					if (time1 < st)
					{
						st = time1;
					}
					if (time2 > en)
					{
						en = time2;
					}
				}
			}

			if (!f) //no elements for this chunk? for example it can be txts and lbls only
			{
				return baseDataObject;
			}

			// The interval belongs to the group indexed by the pane's owner.
			VisualInterval cvi = new VisualInterval(
				this._scheduler, this._groupItems[pane.Owner], st, en - st, false);

			IntervalAppointment nia = new IntervalAppointment(cvi, app);

			return nia;
		}

		DataTemplate ICoverPaneHost.GetChunkDataTemplate(CoverElementChunk chunk)
		{
			// Only IntervalAppointment contexts get the scheduler's template; any other context
			// gets null.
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

		private static Appointment GetAppointment(object dataObject)
		{
			// Accepts an Appointment or an IntervalAppointment; any other non-null type makes the
			// cast throw.
			return dataObject as Appointment ?? ((IntervalAppointment)dataObject).Appointment;
		}

		/// <summary>
		/// Handles one step of a chunk drag or resize. With finishAction false it previews the
		/// cells the appointment would cover. With it true it writes the new times, raises the
		/// before-drop or before-resize event, and commits or cancels the edit. Leaving the cells
		/// or panes on a finish cancels the edit and redraws all panes.
		/// </summary>
		void ICoverPaneHost.ProcessDataObjectAction(ICoverElementsPane pane,
			object dataObject, CoverPaneChunkActionEnum action, Point newPoint, bool finishAction)
		{
			// The guard stops nested calls while one action is running, for instance when a pane
			// update calls back into the host.
			if (this._processingCoverPaneAction || pane == null || !IsAppointmentsPane(pane))
			{
				return;
			}	
			if (action == CoverPaneChunkActionEnum.None)
			{
				return;
			}

			// The flag is cleared and the panes are refreshed in the finally block, whichever way
			// the method exits.
			this._processingCoverPaneAction = true;
			try
			{
				Appointment app = GetAppointment(dataObject);

				FrameworkElement feTarget = 
					this.GetProposedFrameworkElement(newPoint) as FrameworkElement;

				if (feTarget == null)
				{
					if (finishAction)
					{
						app.CancelEdit();
						this.SetAllPanesDirty();
					}
					return;
				}

				VisualInterval visual = feTarget.DataContext as VisualInterval;

				if (visual == null)
				{
					if (finishAction)
					{
						app.CancelEdit();
						this.SetAllPanesDirty();
					}
					return;
				}

				// The target element's pane name, if any, restricts which pane can be the target.
				ICoverElementsPane targetPane = this.GetActivePane(newPoint, feTarget);

				if (finishAction)
				{
					if (targetPane == null)
					{
						app.CancelEdit();
						this.SetAllPanesDirty();
						return;
					}
				}

				// The edit is opened once; later steps of the same drag reuse it.
				if (!app.IsEdit)
				{
					app.BeginEdit();
				}

				if (targetPane != null && targetPane != pane)
				{
					// Crossing to a pane with another owner is allowed only for Move, which
					// reassigns the appointment from the source owner to the target owner under
					// the scheduler's GroupBy. A resize across owners cancels on finish.
					if (targetPane.Owner != pane.Owner)
					{
						if (action == CoverPaneChunkActionEnum.Move)
						{
							app.SetOwner((BaseObject)targetPane.Owner, (BaseObject)pane.Owner, _scheduler.GroupBy);
							((AppointmentsCoverPane)targetPane).InitializeAppointment(app);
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

					// The source pane either finishes or hands the action to the target, and from
					// here on pane refers to the target.
					if (finishAction)
					{
						pane.FinishDataObjectAction();
					}
					else
					{
						pane.ContinueDataObjectAction(app, pane, targetPane);
					}
					pane = targetPane;
				}

				if (!_scheduler.IsKeyboardFocusWithin)
				{
					_scheduler.Focus();
				}

				if (finishAction)
				{
					bool f = true;
					try
					{
						DateTime time;
						#region apply data
						switch (action)
						{
							// The start moves to the cell start, collapsing to zero length if it
							// would pass the end. With 10:00–11:00, a 9:30 cell gives 9:30–11:00
							// and an 11:30 cell gives 11:00–11:00.
							case CoverPaneChunkActionEnum.ResizeBeginning:
								if (visual.StartTime >= app.End)
								{
									time = app.End;
									app.Start = time;
									app.End = time;
								}
								else
								{
									// End is captured before Start is set and written back
									// afterwards, so the end stays where it was.
									time = app.End;
									app.Start = visual.StartTime;
									app.End = time;
								}
								break;
							case CoverPaneChunkActionEnum.ResizeEnding:
								// The end moves to the cell end, clamped to the start. With
								// 10:00–11:00, a 12:00–12:30 cell gives 12:30, while a 9:00–9:30
								// cell gives 10:00–10:00.
								if (visual.EndTime < app.Start)
								{
									app.End = app.Start;
								}
								else
								{
									app.End = visual.EndTime;
								}
								break;
							default:
								// A keep-times flag on the source pane or the target cell moves
								// only the date, so a 14:15 start stays at 14:15 on the target
								// day. Otherwise the start snaps to the cell; event panes make the
								// appointment all-day, and in other filtered panes an appointment
								// of 24 hours or more shrinks to the cell's TimeScale.
								if (AppointmentsCoverPane.GetKeepTimesAtDrop(pane as FrameworkElement)
									|| AppointmentsCoverPane.GetKeepTimesAtDrop(feTarget))
								{
									app.Start = visual.StartTime.Date.Add(app.Start.TimeOfDay);
								}
								else if (AppointmentsCoverPane.GetAppointmentFilter(pane as FrameworkElement) == AppointmentFilterEnum.All)
								{
                                    app.Start = visual.StartTime;
								}
								else
								{
                                    app.Start = visual.StartTime;
									if (AppointmentsCoverPane.GetAppointmentFilter(pane as FrameworkElement) == AppointmentFilterEnum.Event)
									{
										app.AllDayEvent = true;
									}
                                    else if (app.Duration.TotalHours >= 24)
                                    {
                                        app.Duration = visual.TimeScale;
                                    }
								}
								((AppointmentsCoverPane)pane).InitializeAppointment(app);
								break;
						}
						#endregion

						if (f)
						{
							#region raise before event and contonue
							// Handlers of the before event can set Handled to veto the change.
							AppointmentActionEventArgs ae;
							if (action == CoverPaneChunkActionEnum.Move)
							{
								ae = new AppointmentActionEventArgs(MisaViar.BeforeAppointmentDropEvent, app);
								this._scheduler.OnBeforeAppointmentDrop(ae);
							}
							else
							{
								ae = new AppointmentActionEventArgs(MisaViar.BeforeAppointmentResizeEvent, app);
								this._scheduler.OnBeforeAppointmentResize(ae);
							}

							pane.IsDirty = true;

							// On a veto every pane is flagged; the return still runs the finally
							// block, which sees f false and cancels again, and the group selection
							// below is skipped.
							if (ae.Handled)
							{
								app.CancelEdit();

								for (int i = 0; i < this._coverPanes.Count; i++)
								{
									this._coverPanes[i].IsDirty = true;
								}
								f = false;
								return;
							}
							#endregion
						}
					}
					catch
					{
						// Any exception while applying the times is swallowed and turns the commit
						// into a cancel.
						f = false;
					}
					finally
					{
						if (f)
						{
							#region apply data changes
							app.EndEdit();
							#endregion
						}
						else
						{
							app.CancelEdit();
						}
					}

					// Selects the group owning the pane the appointment ended up in.
					this._groupItems[pane.Owner].IsSelected = true;
				}
				else
				{
					// Preview path: it works out a time range, then collects the host cells
					// overlapping it for the pane to draw.
					List<FrameworkElement> he = pane.HostElementsList;
					DateTime startTime, endTime;
					switch (action)
					{
						case CoverPaneChunkActionEnum.ResizeBeginning:
							// If the start is dragged past the end, the target becomes the cell
							// holding the end; with no such cell the preview is skipped.
							if (visual.StartTime > app.End)
							{
								feTarget = this.FindUIForTime(app.End);
								if (feTarget == null || !(feTarget.DataContext is VisualInterval))
								{
									return;
								}
								visual = (VisualInterval)feTarget.DataContext;
							}
							startTime = visual.StartTime;
							endTime = app.End;
							break;
						case CoverPaneChunkActionEnum.ResizeEnding:
							// Likewise, an end dragged before the start retargets to the cell
							// holding the start.
							if (visual.EndTime < app.Start)
							{
								feTarget = this.FindUIForTime(app.Start);
								if (feTarget == null || !(feTarget.DataContext is VisualInterval))
								{
									return;
								}
								visual = (VisualInterval)feTarget.DataContext;
							}
							endTime = visual.EndTime;
							startTime = app.Start;
							break;
						default:
							// With keep-times the time of day and duration are kept. Otherwise a
							// timed appointment over an event pane, or an all-day or multi-day one
							// over an appointment pane, fills exactly the target cell, and any
							// other case keeps its duration, so a 90-minute appointment on a 9:00
							// cell previews 9:00–10:30.
							if (AppointmentsCoverPane.GetKeepTimesAtDrop(pane as FrameworkElement)
									|| AppointmentsCoverPane.GetKeepTimesAtDrop(feTarget))
							{
								startTime = visual.StartTime.Date.Add(app.Start.TimeOfDay);
								endTime = startTime + app.Duration;
							}
							else
							{
								startTime = visual.StartTime;
								AppointmentFilterEnum cs = AppointmentsCoverPane.GetAppointmentFilter(pane as FrameworkElement);
                                bool a = app.IsAllDayOrMultiDay;

								if (!a && cs == AppointmentFilterEnum.Event)
								{
									endTime = visual.EndTime;
								}
								else if (a && cs == AppointmentFilterEnum.Appointment)
								{
									endTime = visual.EndTime;
								}
								else
								{
									endTime = startTime + app.Duration;
								}
							}
							break;
					}

					List<FrameworkElement> ItemCollection = new List<FrameworkElement>();
					// Needs host elements sorted by ElementWithIntervalComparer. On a miss the
					// complement gives the insertion point and minus one picks the preceding
					// element: insertion point 5 is returned as -6, and ~(-6) - 1 gives 4. The
					// index is clamped to 0 except for ResizeEnding.
					int iS = he.BinarySearch(feTarget, ElementWithIntervalComparer.Default);
					if (iS < 0)
					{
						iS = ~iS - 1;
						if (action != CoverPaneChunkActionEnum.ResizeEnding)
						{
							if (iS < 0)
							{
								iS = 0;
							}
						}
					}

					// An end resize walks backward from the target cell; the other actions walk
					// forward.
					int rtl = action == CoverPaneChunkActionEnum.ResizeEnding ? -1 : 1;

					// For a zero-length end resize the walk starts one cell later, so the cell
					// starting at that time is reached.
					if (rtl < 0 && startTime == endTime)
					{
						iS++;
					}

					int count = he.Count;
					FrameworkElement fe; VisualInterval cell;
					// Cells overlapping [startTime, endTime) are collected until the first one
					// that does not overlap. Forward from a 10:00 cell with half-hour cells and
					// range 10:00–11:00, it takes 10:00 and 10:30 and stops at 11:00. A
					// zero-length range still keeps the cell starting exactly there.
					for (int i = iS; i >= 0 && i < count; i += rtl)
					{
						fe = he[i];
						cell = (VisualInterval)fe.DataContext;
						if (cell.EndTime <= startTime || cell.StartTime >= endTime)
						{
							if (action == CoverPaneChunkActionEnum.ResizeBeginning
								&& cell.StartTime == startTime && startTime == endTime)
							{
								ItemCollection.Add(fe);
							}
							if (action == CoverPaneChunkActionEnum.ResizeEnding
								&& cell.StartTime == startTime && startTime == endTime)
							{
								ItemCollection.Add(fe);
							}
							break;
						}
						ItemCollection.Add(fe);
					}
					// A backward walk is reversed so the cells reach the pane in ascending order.
					if (rtl < 0)
					{
						ItemCollection.Reverse();
					}

					pane.UpdateObjectUI(dataObject, ItemCollection);
				}
			}
			finally
			{
				// Pending pane redraws run whatever the outcome, before the reentrancy flag is
				// released.
				this._scheduler.UpdateCoverPanes();
				this._processingCoverPaneAction = false;
			}
		}		

		/// <summary>
		/// A point outside every pane is invalid, and a point in a pane with another owner is valid
		/// only for Move, matching the rules in ProcessDataObjectAction.
		/// </summary>
		bool ICoverPaneHost.IsValidDragPoint(Point point, ICoverElementsPane pane, CoverPaneChunkActionEnum action)
		{
			ICoverElementsPane targetPane = this.GetActivePane(point, null);
			if (targetPane == null)
			{
				return false;
			}
			if (targetPane != pane && targetPane.Owner != pane.Owner && action != CoverPaneChunkActionEnum.Move)
			{
				return false;
			}
			return true;
		}
		
		void ICoverPaneHost.CancelDataObjectAction(object dataObject)
		{			
			// Clears the guard so the next action is accepted, then cancels the edit and redraws
			// the panes.
			this._processingCoverPaneAction = false;			
			Appointment app = GetAppointment(dataObject);

			if (app != null)
			{
				app.CancelEdit();
				this.SetAllPanesDirty();
				this._scheduler.UpdateCoverPanes();
			}
		}

		bool ICoverPaneHost.CheckForExternalDragging(MouseEventArgs e, object dataObject)
		{
			// When the pointer leaves the scheduler's bounds and clipboard permission is granted,
			// the in-place edit is cancelled and a system drag starts with the appointment as
			// data; DoDragDrop blocks until the drop ends. Returning true tells the pane the drag
			// was handed off.
			Point p = e.GetPosition(this._scheduler);
			Rect r = new Rect(0, 0, this._scheduler.ActualWidth, this._scheduler.ActualHeight);
			if (!r.Contains(p) && MisaViaStorage.IsPermissionGranted(
				 new UIPermission(UIPermissionClipboard.AllClipboard)))
			{
				Appointment appointment = GetAppointment(dataObject);
				appointment.CancelEdit();
				IDataObject idao = new DataObject(appointment);
				DragDrop.DoDragDrop(this._scheduler, idao, DragDropEffects.Move);
				return true;
			}
			return false;
		}

		IList<ICoverElementsPane> ICoverPaneHost.GetRegisteredPanes()
		{
			// Returns the live collection rather than a copy, so changes made through it change
			// the registration.
			return this._coverPanes;
		}
		#endregion

		#endregion

		#region ** IDisposable
		/// <summary>
		/// Releases resources held by object of the MisaViarViewModel class.
		/// </summary>
		public void	Dispose()
		{
			// Standard dispose pattern; the finalizer is suppressed because the managed cleanup
			// has already run.
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Releases resources held by object of the MisaViarViewModel class.
		/// </summary>
		protected virtual void	Dispose(bool disposing)
		{
			// Marked disposed in both paths. The visible list is cleared before the groups are
			// disposed, since it shares instances with _groupItems; the total group is disposed
			// last of the groups.
			this._isDisposed =true;
			if (disposing)
			{
				this._lastCoverPaneActionElement = null;
				this._processDataObjectActionHitTest = null;
				this._visibleGroupItems.Clear();
				foreach (SchedulerGroupItem ngi in this._groupItems)
				{
					ngi.Dispose();
				}
				this._totalGroup.Dispose();
				this._groupItems.Clear();
				this._coverPanes.Clear();
			}
		}
		#endregion

		#region ** nested types

		/// <summary>
		/// Set at construction and exposed through ViewType; nothing in this class branches on its
		/// value.
		/// </summary>
		internal enum ViewModelType
		{
			Current,
			Previous,
			Next
		}

		#endregion
	}
}
