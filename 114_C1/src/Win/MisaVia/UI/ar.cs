/*
 * Provides an appointment edge used for drag-resizing, plus the time-range cells that hold
 * appointments. AppointmentDragElement forwards focus, click and key input to its
 * AppointmentElement. Once a pressed mouse moves more than 5 pixels, it starts a drag: it opens an
 * edit on the appointment, passes mouse positions to the layout panel for the start or end edge,
 * and on release raises BeforeAppointmentResize to commit or cancel the edit; Escape cancels.
 * TimeRangePanel keeps its appointments sorted with a table of free or occupied slots, and turns a
 * double click or Enter into a new appointment. HighlightableTimeRangePanel highlights by swapping
 * styles.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using C1.Framework;
using C1.MisaVia;
using System.Windows.Forms;

#pragma warning disable 1591

namespace C1.Win.MisaVia.UI
{
    // this class contains all common things for any two elements using relative coordinates
    internal class AppointmentDragElement : C1.Framework.TextElement, IDisposable
    {
        #region fields

        /// <summary>
        /// Chooses the edge that MoveAppointment passes on: true calls layoutPanel.b with the
        /// converted point, and false calls layoutPanel.a with that point moved 3 pixels down.
        /// </summary>
        protected bool isStartEdge;
        private Style m_LocalStyle;
        protected AppointmentElement appointmentItem;
        /// <summary>
        /// Press position recorded by OnMouseDown; OnMouseMove measures the 5-pixel drag threshold
        /// from it.
        /// </summary>
        private System.Drawing.Point m_Click;
        protected bool isDragging;
        protected ViewLayoutBase layoutPanel;
        protected ScheduleControl scheduleView;
        /// <summary>
        /// Created on demand by ShowMouseInfo or PrepareDrag, reusing any existing one, and
        /// disposed and cleared by StopHoldTimer.
        /// </summary>
        protected Timer holdTimer;
        /// <summary>
        /// Stays null unless scheduleView.q() was true at construction; PrepareDrag assigns it to
        /// the schedule's cursor either way.
        /// </summary>
        private System.Windows.Forms.Cursor dragCursor;

        #endregion

        #region constructors

        /// <summary>
        /// The internal form uses the vertical resize cursor.
        /// </summary>
        internal AppointmentDragElement(AppointmentElement owner, bool isStart)
            : this(owner, isStart, System.Windows.Forms.Cursors.SizeNS)
        { }

        /// <summary>
        /// The single-space text and 2-pixel height make the element a thin strip. Both styles
        /// start transparent, and they get the given cursor only when the view's q() returns true
        /// at construction.
        /// </summary>
        protected AppointmentDragElement(AppointmentElement owner, bool isStart, System.Windows.Forms.Cursor res)
        {
            base.Text = " ";
            isDragging = false;
            appointmentItem = owner;
            layoutPanel = owner.p();
            scheduleView = layoutPanel.aa();
            isStartEdge = isStart;
            base.Style = normalStyle;
            m_LocalStyle = new Style();
            normalStyle.BackColor = m_LocalStyle.BackColor = System.Drawing.Color.Transparent;

            this.Height = 2;

            if (layoutPanel.aa().q())
            {
                normalStyle.Cursor = m_LocalStyle.Cursor = res;
                dragCursor = res;
            }

            ShowFocusRectangle = false;
            Focusable = true;
            HitTestable = true;
        }

        #endregion

        #region properties

        #region accessors, that provide information on style of the element

        /// <summary>
        /// Field initializers run before the constructor body, so the constructor can make this the
        /// current style and then edit it in place.
        /// </summary>
        protected Style normalStyle = new Style();

        /// <summary>
        /// Returns True if differentiator is currently selected.
        /// </summary>
        internal bool IsActiveStyle
        {
            // Compares the current style with m_LocalStyle through Equals; SetActiveStyle switches
            // between the two instances.
            get { return (Style.Equals(m_LocalStyle)); }
        }

        internal void SetActiveStyle(bool mark)
        {
            if (mark)
            {
                Style = m_LocalStyle;
            }
            else
            {
                Style = normalStyle;
            }
        }

        /// <summary>
        /// Returns Style of element; used to mark or unmark it
        /// </summary>
        internal Style ActiveStyle
        {
            get { return m_LocalStyle; }
        }

        #endregion

        #endregion

        #region protected overrided methods

        #region User(Mouse and KeyBoard) actions overriden methods
        public override void OnGotFocus(System.EventArgs e)
        {
            appointmentItem.OnGotFocus(e);
        }

        public override void OnClick(System.EventArgs e)
        {
            appointmentItem.OnClick(e);
        }

        public override void OnDoubleClick(System.EventArgs e)
        {
            appointmentItem.OnDoubleClick(e);
        }

        public override void OnLostFocus(System.EventArgs e)
        {
            // Calls layoutPanel.a(appointmentItem, false) only while the layout panel has focus,
            // layoutPanel.c(appointmentItem) is false and the right mouse button is not down.
            if (layoutPanel.Focused && !layoutPanel.c(appointmentItem) &&
                System.Windows.Forms.Control.MouseButtons != System.Windows.Forms.MouseButtons.Right)
                layoutPanel.a(appointmentItem, false);
        }

        public override void OnKeyDown(System.Windows.Forms.KeyEventArgs e)
        {
            appointmentItem.OnKeyDown(e);
        }

        public override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
        {
            m_Click = new Point(e.X, e.Y);
        }

        public override void OnMouseMove(System.Windows.Forms.MouseEventArgs e)
        {
            // While dragging, a move without the left button commits the drag. Otherwise the point
            // is converted by layoutPanel.d and applied only when layoutPanel.a accepts it.
            if (isDragging)
            {
                if (e.Button != MouseButtons.Left)
                {
                    this.CommitDrag();

                    return;
                }

                System.Drawing.Point p = layoutPanel.d(e.Location);

                if (layoutPanel.a(p, appointmentItem))
                {
                    this.ShowMouseInfo(e);
                    this.MoveAppointment(p);
                    Focus();
                }

                return;
            }

            // A drag starts when the host is focused, any button is down and the distance from the
            // press, |dx| + |dy|, exceeds 5. Example: 3 right and 3 down gives 6, which starts the
            // drag.
            if (HostControl != null && HostControl.Focused
                && ((int)System.Windows.Forms.Control.MouseButtons != 0)
                && ((Math.Abs(e.X - m_Click.X) + Math.Abs(e.Y - m_Click.Y)) > 5))
            {
                this.BeginMove();

                return;
            }
        }

        public override void OnMouseUp(System.Windows.Forms.MouseEventArgs e)
        {
            // A release without a drag is ignored; otherwise the final point is applied if
            // accepted, then the drag is committed.
            if (!isDragging)
                return;

            System.Drawing.Point p = layoutPanel.d(e.Location);

            if (layoutPanel.a(p, appointmentItem))
                this.MoveAppointment(p);

            this.CommitDrag();
        }

        public override void OnKeyPress(System.Windows.Forms.KeyPressEventArgs e)
        {
            // 27 is the Escape character code.
            if (e.KeyChar == 27)
                this.CancelDrag();
        }
        #endregion

        private void ShowMouseInfo(MouseEventArgs e)
        {
            // Outside the scrollable rectangle the No cursor is shown. The exception is a DayView3
            // where appointmentItem.h() is true, the all-day area is shown and the converted point
            // is accepted; that case keeps the drag cursor. Inside the rectangle the drag cursor
            // is shown, and a hold timer is created when the layout panel is an
            // AppointmentResizePanel whose a(e) returns true.
            Rectangle rc = scheduleView.ScrollableRectangle;
            if (e.X > rc.Right || e.X < rc.X || e.Y > rc.Bottom || e.Y < rc.Y)
            {
                if (layoutPanel is DayView3 &&
                    appointmentItem.h() &&
                    layoutPanel.q().ShowAllDayArea &&
                    layoutPanel.a(layoutPanel.d(e.Location), appointmentItem))
                {
                    scheduleView.Cursor = m_LocalStyle.Cursor;
                    return;
                }
                scheduleView.Cursor = Cursors.No;

                return;
            }

            scheduleView.Cursor = m_LocalStyle.Cursor;
            if (layoutPanel is AppointmentResizePanel && ((AppointmentResizePanel)(object)layoutPanel).a(e))
                holdTimer = holdTimer ?? new j(this);
        }

        protected virtual void MoveAppointment(System.Drawing.Point p)
        {
            if (isStartEdge)
                layoutPanel.b(appointmentItem.i(), p);
            else
                layoutPanel.a(appointmentItem.i(), new System.Drawing.Point(p.X, p.Y + 3));

            // After either edge call, layoutPanel.k receives the appointment.
            layoutPanel.k(appointmentItem.i());
        }

        private void BeginMove()
        {
            // Does nothing unless scheduleView.q() is true. BeginEdit is opened here so that
            // CommitDrag and CancelDrag have an edit to end or cancel.
            if (!scheduleView.q()) return;

            isDragging = true;
            appointmentItem.c(true);

            appointmentItem.i().BeginEdit();
            layoutPanel.a(appointmentItem.i(), isStartEdge);
        }

        protected void CommitDrag()
        {
            // Drag state is reset before the event is raised. If a handler cancels, the edit is
            // rolled back and layoutPanel.k refreshes the appointment; otherwise EndEdit keeps the
            // changes. layoutPanel.w() runs in both cases.
            this.ResetDrag();

            #region cancel appointment, if needed
            C1.MisaVia.CancelAppointmentEventArgs args = new C1.MisaVia.CancelAppointmentEventArgs(
                appointmentItem.i());

            appointmentItem.p().q().RaiseBeforeAppointmentResize(this, args);

            isDragging = false;
            if (args.Cancel)
            {
                appointmentItem.i().CancelEdit();
                layoutPanel.k(appointmentItem.i());
            }
            else
            {
                appointmentItem.i().EndEdit();
            }
            #endregion

            layoutPanel.w();
        }

        internal void ResetDrag()
        {
            // Shared by commit and cancel: clears the drag flag, calls appointmentItem.c(false),
            // sets the schedule's cursor to null and disposes any hold timer.
            isDragging = false;
            appointmentItem.c(false);
            scheduleView.Cursor = null;

            this.StopHoldTimer();
        }

        protected void StopHoldTimer()
        {
            if (holdTimer != null)
            {
                holdTimer.Dispose();
                holdTimer = null;
            }
        }

        protected void CancelDrag()
        {
            // Performs the same cleanup as CommitDrag without raising the event, and always
            // cancels the edit.
            this.ResetDrag();
            appointmentItem.i().CancelEdit();
            layoutPanel.k(appointmentItem.i());
            layoutPanel.w();
        }

        internal void PrepareDrag()
        {
            #region starts dragging, if the left mouse button is down on the element
            // Starts a drag directly, with no movement threshold, only when q() is true and the
            // left button alone is down. Taking focus lets key presses such as Escape reach this
            // element.
            if (!scheduleView.q() || System.Windows.Forms.Control.MouseButtons !=
                System.Windows.Forms.MouseButtons.Left)
                return;

            isDragging = true;
            scheduleView.Cursor = dragCursor;
            appointmentItem.c(true);

            Focus();

            holdTimer = holdTimer ?? new j(this);
            #endregion
        }

        public void Dispose()
        {
            // The hold timer is the only resource disposed here; StopHoldTimer also clears the
            // field.
            this.StopHoldTimer();

            GC.SuppressFinalize(this);
        }
        #endregion
    }

    /// <summary>
    /// m_ClearStatusStyle is the plain look, possibly tinted by a status, and m_StatusStyle is the
    /// highlighted look; m_Style keeps the base style so that a status can be cleared again.
    /// </summary>
    internal class HighlightableTimeRangePanel : TimeRangePanel
    {
        #region fields
        private Style m_ClearStatusStyle;
        private Style m_StatusStyle;
        private Style m_Style;
        #endregion
        #region properties
        internal static HighlightableTimeRangePanel Create(Color statusColor, Style clearStatusStyle,
            Style statusStyle, DateTime start, TimeSpan duration)
        {
            // A non-empty statusColor is applied to a clone, so the caller's clearStatusStyle is
            // left unchanged; Color.Empty uses that style as is.
            if (statusColor != Color.Empty)
            {
                clearStatusStyle = clearStatusStyle.Clone();
                clearStatusStyle.BackColor = statusColor;
            }
            return new HighlightableTimeRangePanel(clearStatusStyle, statusStyle, start, duration);
        }
        #endregion

        #region Constructors
        private HighlightableTimeRangePanel(Style clearStatusStyle, Style statusStyle, DateTime start, TimeSpan duration)
            : base(start, duration)
        {
            m_ClearStatusStyle = m_Style = Style = clearStatusStyle;
            m_StatusStyle = statusStyle;
        }
        #endregion

        #region Internal Methods
        internal override bool IsHighlighted()
        {
            // Highlight state is not stored separately; it is read back from which style is
            // current.
            return (Style == m_StatusStyle);
        }

        internal override void SetHighlighted(bool hilite)
        {
            if (hilite)
            {
                Style = m_StatusStyle;
            }
            else
            {
                Style = m_ClearStatusStyle;
            }
        }

        internal void ApplyStatus(C1.MisaVia.Status newStatus)
        {
            status = newStatus;

            // Null restores the base style. Otherwise a fresh clone of the base gets the status
            // background, so statuses never stack.
            if (newStatus == null)
            {
                m_ClearStatusStyle = m_Style;
            }
            else
            {
                Style clone = m_Style.Clone();
                ScheduleTheme.CombineBackground(clone, newStatus, true);
                m_ClearStatusStyle = clone;
            }

            // Reapplies the current state: an unhighlighted panel shows the new status style at
            // once, and a highlighted one stays highlighted.
            SetHighlighted(IsHighlighted());
        }

        #endregion

        internal override bool IsSlotOccupied(int c, Appointment a)
        {
            // Reports the slot as occupied only when the base table marks it and another element d
            // in this panel has d.m() equal to c with its q()..n() range overlapping that of a's
            // element. The answer is false when a has no element here.
            if (base.IsSlotOccupied(c, a))
            {
                #region search for the appointment behind current
                AppointmentElement b = null;
                foreach (AppointmentElement d in AppointmentItems)
                    if (d.i() == a)
                    {
                        b = d;
                        break;
                    }

                if (b != null)
                    foreach (AppointmentElement d in AppointmentItems)
                        if (d != b)
                            if ((d.m() == c && d.n() > b.q() && d.q() < b.n()))
                                return true;
                #endregion
            }

            return false;
        }
    }

    /// <summary>
    /// Base for cells covering Start to Start plus Duration. Appointments stay ordered by
    /// AppointmentElement.a, and m_FieldsWidths maps slot indexes from 0 upward to 0 for free or 1
    /// for occupied. Adding or removing appointments clears the slot table.
    /// </summary>
    internal abstract class TimeRangePanel : C1.Framework.BasePanel
    {
        #region fields

        private List<AppointmentElement> m_RowAppointmentBoundsCollection;
        private SortedList<int, int> m_FieldsWidths = new SortedList<int, int>();

        private DateTime m_Start;
        private TimeSpan m_Duration;
        /// <summary>
        /// DateTime.MinValue means not yet computed; End caches Start plus Duration on first read.
        /// </summary>
        private DateTime m_End = DateTime.MinValue;

        protected C1.MisaVia.Status status;

        #endregion

        #region abstract methods, to be implemented in derived class
        internal abstract bool IsHighlighted();

        internal abstract void SetHighlighted(bool hilite);
        #endregion
        #region constructors

        internal TimeRangePanel(DateTime start, TimeSpan duration)
        {
            m_Start = start;
            m_Duration = duration;

            m_RowAppointmentBoundsCollection = new List<AppointmentElement>();

            HitTestable = true;
            Focusable = true;
            ShowFocusRectangle = false;
        }
        #endregion

        #region properties

        internal DateTime Start
        {
            get { return m_Start; }
        }

        internal TimeSpan Duration
        {
            get { return m_Duration; }
        }

        internal DateTime End
        {
            get
            {
                if (m_End == DateTime.MinValue)
                    m_End = m_Start.Add(m_Duration);

                return m_End;
            }
        }

        internal List<AppointmentElement> AppointmentItems
        {
            get
            {
                return m_RowAppointmentBoundsCollection;
            }
        }

        public C1.MisaVia.Status Status
        {
            get { return status; }
        }

        #endregion

        #region protected overrided methods
        internal void ClearSlots()
        {
            this.m_FieldsWidths.Clear();
        }

        internal virtual bool TryAddAppointment(AppointmentElement newBounds)
        {
            // Rejects duplicates and elements outside the range: n() before Start, n() equal to
            // Start unless q() equals n(), or q() at or after End. Example: for a 09:00 to 10:00
            // panel, q() 08:00 with n() 09:00 is rejected, while q() = n() = 09:00 is kept.
            if (m_RowAppointmentBoundsCollection.Contains(newBounds))
                return false;

            if ((newBounds.q() != newBounds.n() && newBounds.n() <= m_Start)
                || (newBounds.n() < m_Start || newBounds.q() >= this.End))
                return false;

            this.ClearSlots();

            // Inserts before the first element that AppointmentElement.a does not rank below the
            // new one, so the list stays ordered and ties go ahead of existing ones; if there is
            // none, the element is appended.
            for (int i = m_RowAppointmentBoundsCollection.Count, j = 0; j < i; j++)
                if (AppointmentElement.a(newBounds, m_RowAppointmentBoundsCollection[j]) <= 0)
                {
                    m_RowAppointmentBoundsCollection.Insert(j, newBounds);

                    return true;
                }

            m_RowAppointmentBoundsCollection.Add(newBounds);

            return true;
        }

        internal virtual void RemoveAppointment(AppointmentElement hourBounds)
        {
            if (m_RowAppointmentBoundsCollection.Contains(hourBounds))
            {
                this.ClearSlots();
                m_RowAppointmentBoundsCollection.Remove(hourBounds);
            }
        }

        internal virtual void ClearAppointments()
        {
            m_RowAppointmentBoundsCollection.Clear();
            this.ClearSlots();
        }

        internal bool ContainsAppointment(AppointmentElement obj)
        {
            return m_RowAppointmentBoundsCollection.Contains(obj);
        }

        #endregion

        #region positions setting

        internal virtual bool IsSlotOccupied(int pos, C1.MisaVia.Appointment appointment)
        {
            // Slots are created on demand up to pos. Example: asking about slot 3 in an empty
            // table adds free slots 0 to 3 and returns false.
            if (!m_FieldsWidths.ContainsKey(pos))
                this.EnsureSlots(pos);

            return (m_FieldsWidths[pos] == 1);
        }

        internal void MarkSlotOccupied(int pos)
        {
            if (!m_FieldsWidths.ContainsKey(pos))
                this.EnsureSlots(pos);

            m_FieldsWidths[pos] = 1;
        }

        internal void AddSlot()
        {
            // Keys stay contiguous from 0, so Count is always the next unused key and Add never
            // meets a duplicate.
            m_FieldsWidths.Add(m_FieldsWidths.Count, 0);
        }

        internal void EnsureSlots(int pos)
        {
            for (int i = m_FieldsWidths.Count; i <= pos; i++)
                m_FieldsWidths.Add(i, 0);
        }

        internal int SlotCount
        {
            get { return m_FieldsWidths.Count; }
        }
        #endregion

        // user have double clicked
        public override void OnDoubleClick(System.EventArgs e)
        {
            // A panel exactly one day long that starts at midnight creates an all-day event
            // through s(); any other range creates a normal appointment.
            if (m_Duration.TotalDays == 1d &&
                this.Start.TimeOfDay == TimeSpan.Zero)
                ((ScheduleControl)HostControl).s().CreateAllDayEvent();
            else
                ((ScheduleControl)HostControl).s().CreateAppointment();

            base.OnDoubleClick(e);
        }

        public override void OnKeyDown(KeyEventArgs e)
        {
            // Enter adds an appointment from the selection, passing the same one-day-from-midnight
            // test, and marks the key handled. Other keys go to the nearest ScheduleViewBase2
            // ancestor. base.OnKeyDown runs in both cases.
            if (e.KeyCode == Keys.Return)
            {
                ((ScheduleControl)HostControl).s().AddAppointmentFromSelection(m_Duration.TotalDays == 1d && Start.TimeOfDay == TimeSpan.Zero);

                e.Handled = true; // cancel further dispatching
            }
            else
                GetParentOfType(typeof(ScheduleViewBase2)).OnKeyDown(e);

            base.OnKeyDown(e);
        }

        public override void OnMouseDown(MouseEventArgs e)
        {
            // The enclosing ScheduleViewBase2 sees the press before the base handling runs.
            GetParentOfType(typeof(ScheduleViewBase2)).OnMouseDown(e);
            base.OnMouseDown(e);
        }

        public override void OnMouseUp(MouseEventArgs e)
        {
            // Only left-button releases are forwarded to the enclosing view.
            if (e.Button == MouseButtons.Left)
                GetParentOfType(typeof(ScheduleViewBase2)).OnMouseUp(e);

            base.OnMouseUp(e);
        }

        public override void OnMouseMove(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
                GetParentOfType(typeof(ScheduleViewBase2)).OnMouseUp(e);

            base.OnMouseMove(e);
        }
    }
}
