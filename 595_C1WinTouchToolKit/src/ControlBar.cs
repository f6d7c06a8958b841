/*
 * Holds the layout and window settings of one control bar and, once a ControlBarProcessor has
 * supplied its Form and UserControl, keeps that borderless form placed over the owner form. The
 * expected order is: set Form and UserControl, call AttachToControl, then Show; DetachToControl
 * undoes all of it and disposes both. The bar follows the owner's moves, resizes and visibility
 * changes, and for MDI children also the parent's moves and the child's activation. Pointer events
 * from the bar form let a single finger drag the bar when PositionMode is Floating; the drag
 * updates Position and sets MoveFlag on the bar form.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using C1.Win.TouchToolKit.Resources;

namespace C1.Win.TouchToolKit
{
    /// <summary>
    /// Represents a control bar.
    /// </summary>
    public class ControlBar : IPointerEvents, IDisposable
    {
        #region Properties

        private PositionMode _positionMode;
        private Type _content;
        private Color _transparencyKey = Color.Fuchsia;
        private ContentAlignment _alignment = ContentAlignment.MiddleLeft;
        private Padding _margin = new Padding(0);
        private double _opacity = 0.5;
        /// <summary>
        /// An offset in the owner form's client coordinates; the Floating and Fixed modes convert
        /// it to screen coordinates, and Dock ignores it.
        /// </summary>
        private Point _position = new Point(0,0);

        /// <summary>
        /// Gets or sets the positioning mode of the control bar.
        /// </summary>
        [SRDescription("pd:PositionMode")]
        [DefaultValue(PositionMode.Dock)]
        [SRCategory("cd:Layout")]
        public PositionMode PositionMode
        {
            get { return _positionMode; }
            // Changing the mode does not move a bar that is already shown; the new mode takes
            // effect at the next ResetLocation, such as when the owner moves or resizes.
            set
            {
                _positionMode = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating where the control bar should be positioned.
        /// </summary>
        [SRDescription("pd:DockPosition")]
        [DefaultValue(ContentAlignment.MiddleLeft)]
        [SRCategory("cd:Layout")]
        public ContentAlignment DockPosition
        {
            get { return _alignment; }
            // Like PositionMode, a new alignment is only applied at the next repositioning.
            set
            {
                _alignment = value;
            }
        }

        /// <summary>
        /// Gets or sets the margin of the control bar.
        /// </summary>
        [DefaultValue(typeof(Padding),"0,0,0,0")]
        [SRDescription("pd:Margin")]
        [SRCategory("cd:Layout")]
        public Padding Margin
        {
            get { return _margin; }
            // Margins are used only by Dock placement, and only on the sides the alignment pushes
            // against.
            set
            {
                _margin = value;
            }
        }

        /// <summary>
        /// Gets or sets the position of the control bar.
        /// </summary>
        [SRDescription("pd:Position")]
        [DefaultValue(typeof(Point), "0,0")]
        [SRCategory("cd:Layout")]
        public Point Position
        {
            get { return _position; }
            set
            {
                _position = value;
                // Only Position repositions immediately, and only while the bar is shown and not
                // docked, since Dock placement never reads it.
                if (_controlBarForm != null && _ownerForm != null && _positionMode != PositionMode.Dock)
                {
                    ResetLocation();
                }
            }
        }

        /// <summary>
        /// Gets or sets the opacity of the control bar.
        /// </summary>
        [SRDescription("pd:Opacity")]
        [TypeConverter(typeof(System.Windows.Forms.OpacityConverter))]
        [DefaultValue(0.5)]
        [SRCategory("cd:Window Style")]
        public double Opacity
        {
            get { return _opacity; }
            // Opacity is copied to the bar form only in Show, so later changes do not affect a bar
            // already showing.
            set
            {
                _opacity = value;
            }
        }

        /// <summary>
        /// Gets or sets the transparency key of the control bar.
        /// </summary>
        /// <remarks>
        /// When the <see cref="TransparentBackground"/> property is true,
        /// this property is used to set the transparency key value.
        /// </remarks>
        [SRDescription("pd:DefaultTransparencyKey")]
        [DefaultValue(typeof(Color), "Fuchsia")]
        [SRCategory("cd:Window Style")]
        public Color TransparencyKey
        {
            get { return _transparencyKey; }
            // Used only in Show, and only when TransparentBackground is true.
            set
            {
                _transparencyKey = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the background of the control bar is transparent.
        /// </summary>
        [DefaultValue(false)]
        [SRDescription("pd:TransparentBackground")]
        [SRCategory("cd:Window Style")]
        public bool TransparentBackground
        {
            get { return _transparentBkgnd; }
            set
            {
                _transparentBkgnd = value;
            }
        }

        private bool _transparentBkgnd = false;

        /// <summary>
        /// Gets or sets user control type.
        /// </summary>
        [SRDescription("pd:Content")]
        [SRCategory("cd:Misc")]
        [TypeConverter(typeof(ContentConverter))]
        [DefaultValue(null)]
        public Type Content
        {
            get{
                return _content;
            }
            set{
                // Null is allowed; the processor skips bars with no content.
                if (value != null)
                {
                    // The processor casts the created instance to UserControl, so any other type
                    // is rejected here.
                    if (!typeof(UserControl).IsAssignableFrom(value))
                    {
                        throw new ArgumentException(SR<Resource>.GetString(CultureInfo.CurrentUICulture, "ae:TypeIsNotUserControl"));
                    }

                    // The processor creates the content through Activator.CreateInstance with no
                    // arguments, so a parameterless constructor is required.
                    if (value.GetConstructor(Type.EmptyTypes) == null)
                    {
                        throw new ArgumentException(SR<Resource>.GetString(CultureInfo.CurrentUICulture, "ae:UserControlNoHasDefaultConstructor"));
                    }
                }

                _content = value;
            }
        }
        #endregion

        #region Pointer Event
        void IPointerEvents.OnPointerCanceled(PointerEventArgs e)
        {
        }

        void IPointerEvents.OnPointerCaptureLost(PointerEventArgs e)
        {
        }

        void IPointerEvents.OnPointerEntered(PointerEventArgs e)
        {
        }

        void IPointerEvents.OnPointerExited(PointerEventArgs e)
        {
        }

        void IPointerEvents.OnPointerMoved(PointerEventArgs e)
        {
            // Moves that stay close to the original press point are ignored, so a small jitter
            // during a tap does not start a drag.
            if (TouchHelper.AreClose(_pointerPosition, e.Position))
            {
                return;
            }
            // Dragging only happens while exactly one finger is tracked by the processor; a second
            // finger stops it.
            if (!_ownerProcessor.CheckFinger(e.ID))
            {
                return;
            }

            // The drag moves Position by the pointer's change since the last event; for example,
            // last (100,50), now (110,45) and Position (20,30) give (30,25).
            if (_isPressed && _positionMode == PositionMode.Floating)
            {
                Point delta = _lastPointerPosition;

                int xDelta = e.Position.X - delta.X;
                int yDelta = e.Position.Y - delta.Y;

                delta = _position;
                delta.X = delta.X + xDelta;
                delta.Y = delta.Y + yDelta;
                // Assigning through the property rather than the field calls ResetLocation, so the
                // bar form follows the finger.
                Position = delta;

                // The reference point moves on each step, so the deltas do not add up twice.
                _lastPointerPosition = e.Position;

                (_controlBarForm as ControlBarForm).MoveFlag = true;
            }
        }

        /// <summary>
        /// MoveFlag is cleared on every press and release, so only movement between them counts as
        /// a drag.
        /// </summary>
        void IPointerEvents.OnPointerPressed(PointerEventArgs e)
        {
            (_controlBarForm as ControlBarForm).MoveFlag = false;
            _ownerProcessor.AddFinger(e.ID);
           
            // The press point stays fixed for the jitter check, while the last position is updated
            // with each drag step.
            _pointerPosition = e.Position;
            _lastPointerPosition = e.Position;
            _isPressed = true;
        }

        void IPointerEvents.OnPointerReleased(PointerEventArgs e)
        {
            (_controlBarForm as ControlBarForm).MoveFlag = false;
            // Removes every entry of this finger ID from the processor's list.
            _ownerProcessor.RemoveFinger(e.ID);
           
            _isPressed = false;
        }

        void IPointerEvents.OnHolding(HoldingEventArgs e)
        {
        }

        bool IPointerEvents.EnablePressAndHold
        {
            get
            {
                return true;
            }
        }

        bool IPointerEvents.EnablePenFlicks
        {
            get
            {
                return true;
            }
        }
        #endregion

        #region Private Implementation

        private Form _controlBarForm;
        /// <summary>
        /// Created and assigned by the processor before AttachToControl; DetachToControl disposes
        /// and clears it.
        /// </summary>
        internal Form Form
        {
            get
            {
                return _controlBarForm;
            }
            set
            {
                _controlBarForm = value;
            }
        }
        private UserControl _controlBarControl;
        /// <summary>
        /// The content instance, created by the processor from Content; it is disposed in
        /// DetachToControl.
        /// </summary>
        internal UserControl UserControl
        {
            get
            {
                return _controlBarControl;
            }
            set
            {
                _controlBarControl = value;
            }
        }

        private ControlBarProcessor _ownerProcessor;
        private Form _ownerForm;
        private Boolean _isPressed;
        private Point _pointerPosition;
        private Point _lastPointerPosition;

        internal void AttachToControl(ControlBarProcessor ownerProcessor, Form ownerForm)
        {
            _ownerProcessor = ownerProcessor;
            _ownerForm = ownerForm;

            // Paired with DettachEventsProcessor in DetachToControl, so the bar form's pointer
            // events come to this object only while it is attached.
            TouchEventsProcessor.AttachEventsProcessor(_controlBarForm, this);

            _ownerForm.Resize += OwnerForm_Resize;
            _ownerForm.Move += OwnerForm_Move;
            _ownerForm.VisibleChanged += OwnerForm_VisibleChanged;

            // An MDI child's screen position also changes when its parent moves, and the bar is
            // hidden while the child is inactive.
            if (_ownerForm.IsMdiChild)
            {
                _ownerForm.MdiParent.Move += OwnerForm_Move;
                _ownerForm.Deactivate += OwnerForm_Deactivate;
                _ownerForm.Activated += OwnerForm_Activated;
            }
        }

        /// <summary>
        /// Releases in reverse order of setup; each field is set to null once released, so a second
        /// call skips what was already released.
        /// </summary>
        internal void DetachToControl()
        {
            if (_ownerForm != null)
            {
                _ownerForm.Resize -= OwnerForm_Resize;
                _ownerForm.Move -= OwnerForm_Move;
                _ownerForm.VisibleChanged -= OwnerForm_VisibleChanged;

                if (_ownerForm.IsMdiChild)
                {
                    _ownerForm.MdiParent.Move -= OwnerForm_Move;
                    _ownerForm.Deactivate -= OwnerForm_Deactivate;
                    _ownerForm.Activated -= OwnerForm_Activated;
                }

                _ownerForm = null;
            }

            if (_controlBarControl != null)
            {
                _controlBarControl.Dispose();
                _controlBarControl = null;
            }

            if (_controlBarForm != null)
            {
                TouchEventsProcessor.DettachEventsProcessor(_controlBarForm, this);
                _controlBarForm.Dispose();
                _controlBarForm = null;
            }
        }

        internal void Show()
        {
            // The bar form is sized to the content's size, so its layout is fixed by the
            // UserControl's designed size.
            _controlBarForm.Controls.Add(_controlBarControl);
            _controlBarForm.Size = _controlBarControl.Size;
            _controlBarForm.Opacity = _opacity;

            if (_transparentBkgnd)
            {
                _controlBarForm.TransparencyKey = _transparencyKey;
            }
            else
            {
                // An empty key turns transparency off, so the fuchsia default does not cut holes
                // when TransparentBackground is false.
                _controlBarForm.TransparencyKey = Color.Empty;
            }

            // As an owned form, the bar stays above the owner form and is minimized along with it.
            _controlBarForm.Owner = _ownerForm;

            // Shown without activation, so the owner form keeps focus; the bar form also refuses
            // mouse activation.
            User32.ShowWindow(_controlBarForm.Handle, ShowWindowFlags.ShowNA);

            // Placed after the window is shown, using the current mode.
            ResetLocation();
        }

        internal ControlBar Clone()
        {
            // Copies only the settings; the clone has no form, content instance, owner or
            // processor until it is attached itself.
            return
                new C1.Win.TouchToolKit.ControlBar
                {
                    _content = this._content,
                    _transparencyKey = this._transparencyKey,
                    _alignment = this._alignment,
                    _margin = this._margin,
                    _opacity = this._opacity,
                    _position = this._position,
                    _positionMode = this._positionMode,
                    _transparentBkgnd = this._transparentBkgnd,
                };
        }

        private void OwnerForm_VisibleChanged(object sender, EventArgs e)
        {
            if (!_controlBarForm.IsDisposed)
            {
                // Visibility follows the owner, so hiding the owner form hides the bar as well.
                _controlBarForm.Visible = _ownerForm.Visible;
            }
        }

        void OwnerForm_Move(object sender, EventArgs e)
        {
            if (!_controlBarForm.IsDisposed)
            {
                ResetLocation();
            }
        }

        private void OwnerForm_Resize(object sender, EventArgs e)
        {
            if (!_controlBarForm.IsDisposed)
            {
                ResetLocation();
            }
        }

        private void OwnerForm_Activated(object sender, EventArgs e)
        {
            // Subscribed only for MDI children: activation restores the owner's visibility and
            // deactivation hides the bar.
            if (!_controlBarForm.IsDisposed)
            {
                _controlBarForm.Visible = _ownerForm.Visible;
            }
        }

        private void OwnerForm_Deactivate(object sender, EventArgs e)
        {
            if (!_controlBarForm.IsDisposed)
            {
                _controlBarForm.Visible = false;
            }
        }

        private void ResetLocation()
        {
            // Dock and Floating are tested explicitly; every other mode falls through to Fixed
            // placement.
            if (_positionMode == PositionMode.Dock)
            {
                _controlBarForm.Location = DockControlBarLocation();
                return;
            }

            if (_positionMode == PositionMode.Floating)
            {
                _controlBarForm.Location = FloatingControlBarLocation();
                return;
            }

            _controlBarForm.Location = FixedControlBarLocation();
        }

        /// <summary>
        /// Horizontal and vertical placement are chosen separately from the alignment's row and
        /// column; for example, owner client 800x600, bar 100x300, MiddleRight and a right margin
        /// of 10 give X = 800 - 10 - 100 = 690 and Y = 300 - 150 = 150, before conversion to screen
        /// coordinates. Center alignment ignores margins, and halves are rounded down.
        /// </summary>
        private Point DockControlBarLocation()
        {
            Point p = new Point();
            Size s = _ownerForm.ClientSize;
            Size cs = _controlBarForm.ClientSize;

            if (_alignment == ContentAlignment.TopLeft || _alignment == ContentAlignment.MiddleLeft || _alignment == ContentAlignment.BottomLeft)
            {
                p.X = _margin.Left;
            }
            if (_alignment == ContentAlignment.TopCenter || _alignment == ContentAlignment.MiddleCenter || _alignment == ContentAlignment.BottomCenter)
            {
                p.X = s.Width / 2 - cs.Width / 2;
            }
            if (_alignment == ContentAlignment.TopRight || _alignment == ContentAlignment.MiddleRight || _alignment == ContentAlignment.BottomRight)
            {
                p.X = s.Width - _margin.Right - cs.Width;
            }
            if (_alignment == ContentAlignment.TopLeft || _alignment == ContentAlignment.TopCenter || _alignment == ContentAlignment.TopRight)
            {
                p.Y = _margin.Top;
            }
            if (_alignment == ContentAlignment.MiddleLeft || _alignment == ContentAlignment.MiddleCenter || _alignment == ContentAlignment.MiddleRight)
            {
                p.Y = s.Height / 2 - cs.Height / 2;
            }
            if (_alignment == ContentAlignment.BottomLeft || _alignment == ContentAlignment.BottomCenter || _alignment == ContentAlignment.BottomRight)
            {
                p.Y = s.Height - _margin.Bottom - cs.Height;
            }

            return _ownerForm.PointToScreen(p);
        }

        private Point FloatingControlBarLocation()
        {
            // Floating and Fixed place the bar the same way; they differ only in that a Floating
            // bar can be dragged.
            return _ownerForm.PointToScreen(_position);
        }

        private Point FixedControlBarLocation()
        {
            return _ownerForm.PointToScreen(_position);
        }
        #endregion


        public void Dispose()
        {
            // A bar that was never attached has no owner form, so nothing is released.
            if (_ownerForm != null)
            {
                DetachToControl();
            }
        }
    }
}
