/*
 * Shows an appointment's caption as an HTML text element next to a docked row of icons, and turns
 * clicks on it into either an editor request or a move preview. RefreshAppearance builds the
 * default caption and icon set, lets handlers of the host's BeforeAppointmentFormat event change
 * them, then rebuilds the icon panel. LayoutChildren places the icons beside or below the caption,
 * depending on the room available. BeginPendingEdit starts a 100 ms timer whose ticks either open
 * the editor, when a second request arrives meanwhile, or, once the system double-click time has
 * passed, add an AppointmentMovePreview to the owner and focus it. Mouse and keyboard events are
 * forwarded to the owning AppointmentElement, and the mouseMoved flag they reset decides whether a
 * single-click edit may start.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;

using C1.Framework;
using C1.Framework.Html;
using C1.MisaVia;

#pragma warning disable 1591

namespace C1.Win.MisaVia.UI
{
    // caption element of an appointment: text and icons
    internal class AppointmentPanel : BasePanel, IDisposable
    {
        private C1.MisaVia.Appointment appointment;
        private AppointmentElement owner;
        /// <summary>
        /// Set from the constructor's loc argument; when false, RefreshAppearance does not
        /// recompute icons before raising the format event.
        /// </summary>
        private bool showIcons;
        private AppointmentMovePreview movePreview;
        /// <summary>
        /// Set by OnMouseMove and cleared by most other input handlers; while true,
        /// BeginPendingEdit ignores single-click requests.
        /// </summary>
        private bool mouseMoved;
        /// <summary>
        /// True from the moment the timer shows the move preview until ResetPreview; while true,
        /// OnLostFocus leaves the preview and the raised stacking in place.
        /// </summary>
        private bool previewShown;
        /// <summary>
        /// Milliseconds counted by the click timer: each tick adds a fixed 100 rather than
        /// measuring time, and Stop and BeginPendingEdit reset it to 0.
        /// </summary>
        private int elapsed;
        private Timer clickTimer = new Timer();
        /// <summary>
        /// Set when a second edit request arrives while the timer runs; the next tick then opens
        /// the editor instead of showing the preview.
        /// </summary>
        private bool editRequested;
        /// <summary>
        /// Position of the last button press, compared in OnMouseMove against the system
        /// double-click rectangle.
        /// </summary>
        private System.Drawing.Point mouseDownPoint;
        private AppointmentIcons icons;
        private C1.Framework.Html.HtmlElement captionElement;
        private C1.Framework.DockPanel iconPanel;

        static internal Style defaultStyle; // style for icons

        /// <summary>
        /// Cloned from defaultStyle in the constructor and handed to the icon panel and to every
        /// icon image it creates.
        /// </summary>
        private Style iconStyle; // local style of icons

        // class constructor resets the style for icons
        static AppointmentPanel()
        {
            // Runs once for the type before first use; every panel clones this style for its
            // icons, so the zero padding and margins apply to each icon image.
            defaultStyle = new Style();
            defaultStyle.Padding = new Thickness(0);
            defaultStyle.Margins = new Thickness(0);
            defaultStyle.VerticalAlignment = Alignment.TopLeft;
            defaultStyle.ImageScaling = ImageScaling.FillToBounds;
        }

        /// <summary>
        /// loc decides whether RefreshAppearance computes icons. The caption element takes only
        /// font and fore color from this panel's style, and its right-to-left setting from
        /// appointmentBounds.p().
        /// </summary>
        internal AppointmentPanel(AppointmentElement appointmentBounds, Style style, bool loc)
            : base(style)
        {
            if (!loc)
                icons = AppointmentIcons.None;

            showIcons = loc;
            movePreview = null;
            previewShown = false;
            owner = appointmentBounds;
            appointment = appointmentBounds.i();
            Focusable = true;
            HitTestable = true;
            ShowFocusRectangle = false;

            clickTimer.Tick += new EventHandler(DoubleClickTimer_Tick);
            // The 100 ms interval matches the fixed step that the tick handler adds to elapsed.
            clickTimer.Interval = 100;

            iconStyle = defaultStyle.Clone();
            iconPanel = new C1.Framework.DockPanel(iconStyle);
            Children.Add(iconPanel);

            Style ct = new Style();
            ct.Font = this.Style.Font;
            ct.ForeColor = this.Style.ForeColor;

            captionElement = new HtmlElement(ct, appointmentBounds.p().RightToLeft);
            captionElement.Connected = true;
            Children.Add(captionElement);
        }

        /// <summary>
        /// Appointment that is currently being drawn.
        /// </summary>
        public C1.MisaVia.Appointment Appointment
        {
            get { return appointment; }
        }

        internal void OpenEditor()
        {
            MisaVia hostControl = owner.p().q();
            // BeginInvoke queues EditAppointment on the host's message loop, so the editor opens
            // after the current input event has returned rather than inside it.
            hostControl.BeginInvoke(new AppointmentEditHandler(hostControl.EditAppointment), new object[] { appointment });
        }

        internal void ResetPreview()
        {
            // Clearing the flag lets the next OnLostFocus remove the move preview and restore
            // normal stacking.
            previewShown = false;
        }

        void DoubleClickTimer_Tick(object sender, EventArgs e)
        {
            // Each tick adds the nominal 100 ms, and a pending second request takes priority over
            // the timeout. Example: with a 500 ms double-click time, the fifth tick brings elapsed
            // to 500 and shows the preview, unless editRequested was set earlier.
            elapsed = elapsed + 100;
            if (editRequested)
            {
                Stop();
                OpenEditor();
                return;
            }

            if (elapsed >= System.Windows.Forms.SystemInformation.DoubleClickTime)
            {
                Stop();
                // The panel is raised above its siblings, and the preview gets the same location
                // and bounds, so the preview sits exactly over the caption.
                SetFlags(ElementFlags.AboveChildren, true);
                movePreview = new AppointmentMovePreview(this);
                previewShown = true;
                owner.Children.Add(movePreview);
                movePreview.Location = Location;
                movePreview.Bounds = Bounds;
                owner.Invalidate(true);
                movePreview.Focus();
            }
        }

        /// <summary>
        /// A double click stops any pending timer and opens the editor at once. A single click is
        /// ignored after a mouse move or when the host's ConfirmInplaceEdit refuses. With Control
        /// held, a running timer is stopped, so the timer restarts from zero. Otherwise, a click
        /// during a running timer only sets editRequested, and the first click's timer finishes the
        /// job.
        /// </summary>
        internal void BeginPendingEdit(bool doubleClick, bool controlKeyDown)
        {
            if (doubleClick)
            {
                if (clickTimer.Enabled)
                {
                    Stop();
                }

                OpenEditor();
                return;
            }

            if (mouseMoved)
                return;

            if (!owner.p().q().ConfirmInplaceEdit(appointment))
                return;

            if (controlKeyDown)
            {
                if (clickTimer.Enabled)
                    Stop();
            }

            if (clickTimer.Enabled)
            {
                editRequested = true;

                return;
            }
            // This path does not go through Stop, so the counters are cleared here before the
            // timer is enabled.
            elapsed = 0;
            editRequested = false;

            clickTimer.Start();
        }

        internal void RefreshAppearance()
        {
            // Icons restart from None only when showIcons is set; otherwise icons keeps the value
            // from the constructor or from the previous format event.
            if (showIcons)
            {
                icons = AppointmentIcons.None;

                // Recurrence and lock icons are added only when owner.r() returns true. Occurrence
                // and exception are exclusive because RecurrenceState holds a single value.
                if (owner.r())
                {
                    if (appointment.RecurrenceState == RecurrenceStateEnum.Occurrence)
                        icons |= AppointmentIcons.Occurrence;
                    else if (appointment.RecurrenceState == RecurrenceStateEnum.Exception)
                        icons |= AppointmentIcons.Exception;
                    if (appointment.Private)
                        icons |= AppointmentIcons.Locked;
                }
            }

            // creating caption text
            string captionContent = "";
            // The caption stays empty unless one of these conditions holds. Otherwise it is the
            // subject, followed by a non-empty location in parentheses: subject Review with
            // location Room 2 gives Review (Room 2).
            if (owner.o() || (owner.p().p() == owner.q().Date || !owner.h()))
            {
                captionContent = (appointment.Location.Length > 0) ? (appointment.Subject + " (" + appointment.Location + ")") : appointment.Subject;
            }

            // creating event args of the event
            BeforeAppointmentFormatEventArgs eventArgs = new BeforeAppointmentFormatEventArgs(
                appointment, captionContent, icons, owner.q());

            // calling event
            owner.p().q().RaiseBeforeAppointmentFormat(eventArgs);

            // Handlers may change the icons, text and colors; everything below uses the event's
            // values, and the icon panel is rebuilt from scratch each time.
            icons = eventArgs.Icons;
            iconPanel.Children.Clear();

            iconPanel.Height = -1;
            captionElement.Height = -1;

            // Icons dock left in this order: continued, then occurrence or exception, then locked,
            // then reminder.
            if ((icons & AppointmentIcons.Continued) != 0)
            {
                iconPanel.AddChild(new ImageElement(iconStyle, Utils.GetImage("right.png")), DockStyle.Left);
            }

            if ((icons & AppointmentIcons.Occurrence) != 0)
            {
                iconPanel.AddChild(new ImageElement(iconStyle, Utils.GetImage("Voccurrence.png")), DockStyle.Left);
            }
            else if ((icons & AppointmentIcons.Exception) != 0)
            {
                iconPanel.AddChild(new ImageElement(iconStyle, Utils.GetImage("Vexception.png")), DockStyle.Left);
            }

            if ((icons & AppointmentIcons.Locked) != 0)
            {
                iconPanel.AddChild(new ImageElement(iconStyle, Utils.GetImage("Vkey.png")), DockStyle.Left);
            }

            if ((icons & AppointmentIcons.Reminder) != 0)
            {
                iconPanel.AddChild(new ImageElement(iconStyle, Utils.GetImage("bell.png")), DockStyle.Left);
            }

            captionElement.Html = eventArgs.Text;
            // Color.Empty means a color was left unset. A set BackColor goes to the hover style
            // and to owner.b, while BackColor2 goes only to owner.a.
            if (eventArgs.BackColor != Color.Empty)
            {
                Style.Hot.BackColor = eventArgs.BackColor;
                owner.b(eventArgs.BackColor);
            }
            if (eventArgs.BackColor2 != Color.Empty)
            {
                owner.a(eventArgs.BackColor2);
            }
        }

        public override void OnLostFocus(System.EventArgs e)
        {
            mouseMoved = false;
            // While the preview is shown, losing focus must not tear it down. Otherwise the panel
            // becomes visible again, drops its above-children flag and removes any preview before
            // notifying the owner.
            if (!previewShown)
            {
                Visible = true;
                SetFlags(ElementFlags.AboveChildren, false);
                if (movePreview != null)
                {
                    owner.Children.Remove(movePreview);
                    movePreview = null;
                }
                owner.OnLostFocus(e);
            }
        }

        public override void OnDoubleClick(System.EventArgs e)
        {
            mouseMoved = false;
            owner.OnDoubleClick(e);
        }

        public override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
        {
            mouseDownPoint = new System.Drawing.Point(e.X, e.Y);
            owner.OnMouseDown(e);
            mouseMoved = false;
        }

        public override void OnMouseMove(System.Windows.Forms.MouseEventArgs e)
        {
            owner.OnMouseMove(e);

            // Moving beyond the system double-click rectangle while the timer runs cancels the
            // pending edit or preview. Example: with a 4 by 4 size, a move of 4 pixels on either
            // axis stops the timer.
            if (clickTimer.Enabled)
            {
                var p = e.Location;
                var size = SystemInformation.DoubleClickSize;
                if (Math.Abs(p.X - mouseDownPoint.X) >= size.Width || Math.Abs(p.Y - mouseDownPoint.Y) >= size.Height)
                {
                    Stop();
                }
            }

            // Set after forwarding, so any move, even one inside the rectangle, blocks a later
            // single-click edit until another handler clears the flag.
            mouseMoved = true;
        }

        public override void OnMouseUp(System.Windows.Forms.MouseEventArgs e)
        {
            owner.OnMouseUp(e);
            mouseMoved = false;
        }

        public override void OnClick(System.EventArgs e)
        {
            mouseMoved = false;
            owner.OnClick(e);
        }

        public override void OnKeyDown(System.Windows.Forms.KeyEventArgs e)
        {
            mouseMoved = false;
            owner.OnKeyDown(e);
        }

        public override void OnGotFocus(System.EventArgs e)
        {
            owner.OnGotFocus(e);
        }

        public override void OnMouseEnter(System.EventArgs e)
        {
        }

        public override void OnMouseLeave(System.EventArgs e)
        {
            mouseMoved = false;
        }

        /// <summary>
        /// The caption is laid out first so its height is known. If icons plus caption fit the
        /// content height, the icons go in the bottom-right corner (bottom-left for right-to-left)
        /// and the caption loses their height. Otherwise the icons take a column on the right or
        /// left and the caption loses their width. Example: content 100x20, caption 16 high, icons
        /// 16x16: 32 &gt; 20, so the caption gets width 84.
        /// </summary>
        protected override void LayoutChildren(System.Drawing.Graphics g)
        {
            if (!IsDirty) return;

            System.Drawing.Rectangle rect = ContentBounds;

            if (rect.Height <= 0 || rect.Width <= 0) return;

            System.Drawing.Point pnt = rect.Location;
            int wd = rect.Width;
            int hh = rect.Height;
            int x = pnt.X, y = pnt.Y;

            if (captionElement.IsDirty)
                captionElement.Layout(g);

            bool RightToLeft = this.RightToLeft;
            if (iconPanel != null && iconPanel.Children.Count > 0)
            {
                if (iconPanel.IsDirty)
                    iconPanel.Layout(g);

                // Clamping the icons to the content height keeps them from overflowing the cell
                // even in the side-column case.
                if (iconPanel.Height > hh)
                    iconPanel.Height = hh;

                if (iconPanel.Height + captionElement.Height > hh)
                {
                    wd = wd - iconPanel.Width;

                    if (RightToLeft)
                        x = x + iconPanel.Width;

                    iconPanel.Location = RightToLeft ? new Point(0, 0) : new Point(wd, 0);
                }
                else
                {
                    hh = hh - iconPanel.Height;
                    iconPanel.Location = RightToLeft? new Point(0, hh) : new Point(wd - iconPanel.Width, hh);
                }

                if (iconPanel.IsDirty)
                    iconPanel.Layout(g);
            }

            // The caption is laid out again, because its bounds may have just shrunk.
            captionElement.SetBounds(g, new Rectangle(x, y, wd, hh));

            if (captionElement.IsDirty)
                captionElement.Layout(g);
        }

        /// <summary>
        /// Every cancel path goes through here, so a restarted timer always begins at elapsed 0
        /// with no stale edit request.
        /// </summary>
        private void Stop()
        {
            clickTimer.Stop();
            elapsed = 0;
            editRequested = false;
        }

        public void Dispose()
        {
            if (clickTimer != null)
            {
                // Removing a new delegate works because delegates for the same method and target
                // compare equal.
                clickTimer.Tick -= new EventHandler(DoubleClickTimer_Tick);
                clickTimer.Dispose();
            }

            GC.SuppressFinalize(this);
        }

        #region thread delegates
        /// <summary>
        /// Matches EditAppointment's signature so OpenEditor can pass it to BeginInvoke.
        /// </summary>
        private delegate void AppointmentEditHandler(C1.MisaVia.Appointment App);
        #endregion
    }
}
