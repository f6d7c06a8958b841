/*
 * Holds the settings for one tool window shown over an owner form and, once ControlBarProcessor
 * gives it a ControlBarForm and a content user control, keeps that window in step with the owner.
 * The call order is: set Form and UserControl, then AttachToControl, then Show. DetachToControl or
 * Dispose unhooks the owner events and disposes both controls. ResetLocation places the window
 * again whenever the owner moves or resizes, or its MDI parent moves. It uses either a dock
 * alignment with margins or a Position in the owner's client coordinates. Pointer events on the
 * bar window let one finger drag a Floating bar, and MoveFlag is set during the drag so button
 * commands are suppressed.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Drawing.Design;
using System.Reflection;
using C1.Win.TouchToolKit.Resources;

namespace C1.Win.TouchToolKit
{
    public class ControlBar : IPointerEvents, IDisposable, ITouchEvents
    {
        private PositionMode _positionMode;
        private Padding _margin;
        private Point _position;
        private bool _transparentBackground;
        /// <summary>
        /// This is a UserControl type with a public parameterless constructor, checked in the
        /// Content setter. A new instance is created each time the bar is built.
        /// </summary>
        private Type _content;

        /// <summary>
        /// The processor is shared by all bars on the same owner form. It counts the pressed
        /// fingers that decide whether a drag may happen.
        /// </summary>
        private ControlBarProcessor _ownerProcessor;
        private Form _form;
        private Form _ownerForm;
        private UserControl _userControl;
        /// <summary>
        /// _pressLocation is where the current press began, used to ignore small moves.
        /// _oldLocation is the last point already applied during a drag, so each move adds only the
        /// new offset.
        /// </summary>
        private Point _pressLocation;
        private Point _oldLocation;
        /// <summary>
        /// This is true between a pointer press and its release, and only then can a Floating bar
        /// be dragged.
        /// </summary>
        private bool _pressFlag;

        /// <summary>
        /// Defaults match the DefaultValue attributes: MiddleLeft, 50% opacity and Fuchsia as the
        /// transparency key.
        /// </summary>
        private ContentAlignment _dockPosition = ContentAlignment.MiddleLeft;
        private double _opacity = 0.5;
        private Color _transparencyKey = Color.Fuchsia;

        public ControlBar()
        {
        }

        /// <summary>
        /// The position of the <see cref="ControlBar"/>. 
        /// </summary>
        [DefaultValue(PositionMode.Dock)]
        [SRCategory("cd:Layout"), SRDescription("pd:PositionMode")]
        public PositionMode PositionMode
        {
            get { return _positionMode; }
            set { _positionMode = value; }
        }

        /// <summary>
        /// Gets or sets the docking position. Available when the <see cref="PositionMode"/> is dock.
        /// </summary>
        [DefaultValue(ContentAlignment.MiddleLeft)]
        [SRCategory("cd:Layout"), SRDescription("pd:DockPosition")]
        public ContentAlignment DockPosition
        {
            get { return _dockPosition; }
            set { _dockPosition = value; }
        }

        /// <summary>
        /// Gets or sets the docking margin. Available when the <see cref="PositionMode"/> is dock.
        /// </summary>
        [DefaultValue(typeof(Padding), "0,0,0,0")]
        [SRCategory("cd:Layout"), SRDescription("pd:Margin")]
        public Padding Margin
        {
            get { return _margin; }
            set { _margin = value; }
        }

        /// <summary>
        /// Gets or sets the position of the <see cref="ControlBar"/> in the owner form. 
        /// Available when the <see cref="PositionMode"/> is fixed or floating.
        /// </summary>
        [DefaultValue(typeof(Point), "0,0")]
        [SRCategory("cd:Layout"), SRDescription("pd:Position")]
        public Point Position
        {
            get { return _position; }
            set
            {
                _position = value;
                // The window only moves once the bar is attached to an owner form. In Dock mode
                // Position is ignored and the dock rules decide the place.
                if (_form != null && _ownerForm != null
                    && _positionMode != PositionMode.Dock)
                {
                    ResetLocation();
                }
            }
        }

        [DefaultValue(0.5)]
        [TypeConverter(typeof(OpacityConverter))]
        [SRCategory("cd:Window Style"), SRDescription("pd:Opacity")]
        public double Opacity
        {
            get { return _opacity; }
            set { _opacity = value; }
        }
        
        [DefaultValue(typeof(Color), "Fuchsia")]
        [SRCategory("cd:Window Style"), SRDescription("pd:DefaultTransparencyKey")]
        public Color TransparencyKey
        {
            get { return _transparencyKey; }
            set { _transparencyKey = value; }
        }

        [DefaultValue(false)]
        [SRCategory("cd:Window Style"), SRDescription("pd:TransparentBackground")]
        public bool TransparentBackground
        {
            get { return _transparentBackground; }
            set { _transparentBackground = value; }
        }
        
        /// <summary>
        /// Gets or sets the UserControl Type which will be showed on the owner fromn.
        /// </summary>
        [DefaultValue(null)]
        [TypeConverter(typeof(ContentConverter))]
        [SRCategory("cd:Misc"), SRDescription("pd:Content")]
        public Type Content
        {
            get { return _content; }
            set
            {
                if (value != null)
                {
                    // ControlBarProcessor builds the content with Activator.CreateInstance, so
                    // only UserControl types with a public parameterless constructor are accepted.
                    // Null is allowed and makes the processor skip this bar.
                    if (!typeof(UserControl).IsAssignableFrom(value))
                    {
                        throw new ArgumentException(
                            SR<Resource>.GetString(CultureInfo.CurrentUICulture, "ae:TypeIsNotUserControl"));
                    }
                    if (value.GetConstructor(Type.EmptyTypes) == null)
                    {
                        throw new ArgumentException(
                            SR<Resource>.GetString(CultureInfo.CurrentUICulture, "ae:UserControlNoHasDefaultConstructor"));
                    }
                }
                _content = value;
            }
        }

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
            // Moves still close to the press point are ignored, so a tap with slight jitter does
            // not start a drag.
            if (TouchHelper.AreClose(_pressLocation, e.Position))
                return;

            // Dragging needs exactly one pressed finger across all bars of the processor. With two
            // fingers down CheckFinger returns false and the bar stays put.
            if (!_ownerProcessor.CheckFinger(e.ID))
                return;

            if (_pressFlag && _positionMode == PositionMode.Floating)
            {
                // Position is shifted by the offset from the last applied point. For example, last
                // point (100,50), now (112,47), and Position (20,30) give (32,27). The setter then
                // calls ResetLocation, which moves the window.
                Point old = _oldLocation;
                int dx = e.Position.X - old.X;
                int dy = e.Position.Y - old.Y;

                Point position = _position;
                position.X += dx;
                position.Y += dy;
                this.Position = position;
                _oldLocation = e.Position;
                (_form as ControlBarForm).MoveFlag = true;
            }
        }

        void IPointerEvents.OnPointerPressed(PointerEventArgs e)
        {
            (_form as ControlBarForm).MoveFlag = false;

            // The finger is recorded so that OnPointerMoved can check how many are down.
            _ownerProcessor.AddFinger(e.ID);
            _pressLocation = e.Position;
            _oldLocation = e.Position;
            _pressFlag = true;
        }

        void IPointerEvents.OnPointerReleased(PointerEventArgs e)
        {
            (_form as ControlBarForm).MoveFlag = false;

            // Removes every entry for this pointer id and ends the press, so later moves do not
            // drag.
            _ownerProcessor.RemoveFinger(e.ID);
            _pressFlag = false;
        }

        void IPointerEvents.OnHolding(HoldingEventArgs e)
        {
        }

        bool IPointerEvents.EnablePressAndHold
        {
            get { return true; }
        }

        bool IPointerEvents.EnablePenFlicks
        {
            get { return true; }
        }

        internal Form Form
        {
            get { return _form; }
            set { _form = value; }
        }

        internal UserControl UserControl
        {
            get { return _userControl; }
            set { _userControl = value; }
        }

        /// <summary>
        /// _form must already be set, because its touch events are hooked here. An MDI child also
        /// follows its parent's Move, hides on Deactivate and shows again on Activated.
        /// </summary>
        internal void AttachToControl(ControlBarProcessor ownerProcessor, Form ownerForm)
        {
            _ownerProcessor = ownerProcessor;
            _ownerForm = ownerForm;

            TouchEventsProcessor.AttachEventsProcessor(_form, this);
            _ownerForm.Resize += new EventHandler(ownerForm_Resize);
            _ownerForm.Move += new EventHandler(_ownerForm_Move);
            _ownerForm.VisibleChanged += new EventHandler(_ownerForm_VisibleChanged);
            if (_ownerForm.IsMdiChild)
            {
                _ownerForm.MdiParent.Move += new EventHandler(_ownerForm_Move);
                _ownerForm.Deactivate += new EventHandler(_ownerForm_Deactivate);
                _ownerForm.Activated += new EventHandler(_ownerForm_Activated);
            }
        }

        /// <summary>
        /// Each part is checked for null and then cleared, so a second call does nothing. The MDI
        /// handlers are removed only if the owner is still an MDI child at this point.
        /// </summary>
        internal void DetachToControl()
        {
            if (_ownerForm != null)
            {
                _ownerForm.Resize -= new EventHandler(ownerForm_Resize);
                _ownerForm.Move -= new EventHandler(_ownerForm_Move);
                _ownerForm.VisibleChanged -= new EventHandler(_ownerForm_VisibleChanged);
                if (_ownerForm.IsMdiChild)
                {
                    _ownerForm.MdiParent.Move -= new EventHandler(_ownerForm_Move);
                    _ownerForm.Deactivate -= new EventHandler(_ownerForm_Deactivate);
                    _ownerForm.Activated -= new EventHandler(_ownerForm_Activated);
                }
                _ownerForm = null;
            }

            if (_userControl != null)
            {
                _userControl.Dispose();
                _userControl = null;
            }

            if (_form != null)
            {
                TouchEventsProcessor.DettachEventsProcessor(_form, this);
                _form.Dispose();
                _form = null;
            }
        }

        /// <summary>
        /// Show ControlBar
        /// </summary>
        internal void Show()
        {
            // The window takes the content's size, so GetDockLocation can center and align it
            // using the window's ClientSize.
            _form.Controls.Add(_userControl);
            _form.Size = _userControl.Size;
            _form.Opacity = _opacity;
            if (_transparentBackground)
            {
                // The transparency key is applied only with TransparentBackground. Otherwise
                // Color.Empty turns the keying off.
                _form.TransparencyKey = _transparencyKey;
            }
            else
            {
                _form.TransparencyKey = Color.Empty;
            }
            _form.Owner = _ownerForm;
            // Owner is set before the window is shown, and the location is set after it, because
            // ResetLocation reads the sizes of both forms.
            C1.Win.TouchToolKit.User32.ShowWindow(_form.Handle, 4);
            ResetLocation();
        }

        internal ControlBar Clone()
        {
            // Only the configuration fields are copied. The clone has no form, user control,
            // processor or press state, so it starts detached.
            ControlBar cloneObect = new ControlBar();
            cloneObect._content = _content;
            cloneObect._transparencyKey = _transparencyKey;
            cloneObect._dockPosition = _dockPosition;
            cloneObect._margin = _margin;
            cloneObect._opacity = _opacity;
            cloneObect._position = _position;
            cloneObect._positionMode = _positionMode;
            cloneObect._transparentBackground = _transparentBackground;
            return cloneObect;
        }

        /// <summary>
        /// The bar window is shown or hidden along with the owner form. The check skips a bar
        /// window that has already been disposed.
        /// </summary>
        private void _ownerForm_VisibleChanged(object sender, EventArgs e)
        {
            if (!_form.IsDisposed)
            {
                _form.Visible = _ownerForm.Visible;
            }
        }

        /// <summary>
        /// Owner moves, owner resizes and MDI parent moves all place the window again, so the bar
        /// keeps its relative place.
        /// </summary>
        private void _ownerForm_Move(object sender, EventArgs e)
        {
            if (!_form.IsDisposed)
            {
                ResetLocation();
            }
        }

        private void ownerForm_Resize(object sender, EventArgs e)
        {
            if (!_form.IsDisposed)
            {
                ResetLocation();
            }
        }

        private void _ownerForm_Activated(object sender, EventArgs e)
        {
            if (!_form.IsDisposed)
            {
                _form.Visible = _ownerForm.Visible;
            }
        }

        /// <summary>
        /// Used only for MDI children: the bar is hidden when its child form loses activation, and
        /// _ownerForm_Activated shows it again.
        /// </summary>
        private void _ownerForm_Deactivate(object sender, EventArgs e)
        {
            if (!_form.IsDisposed)
            {
                _form.Visible = false;
            }
        }

        /// <summary>
        /// Dock uses the alignment rules and Floating uses Position. Every other mode uses
        /// GetFixedLocation.
        /// </summary>
        private void ResetLocation()
        {
            if (_positionMode == PositionMode.Dock)
            {
                _form.Location = GetDockLocation();
            }
            else if (_positionMode == PositionMode.Floating)
            {
                _form.Location = GetFloatingLocation();
            }
            else
            {
                _form.Location = GetFixedLocation();
            }
        }

        /// <summary>
        /// The column (left, center, right) sets X and the row (top, middle, bottom) sets Y, each
        /// chosen on its own. Margins apply only on the edge the bar is docked to, and centering
        /// ignores them. For example, owner client 800x600, bar 100x200, MiddleRight and right
        /// margin 10 give X = 800-10-100 = 690 and Y = 300-100 = 200.
        /// </summary>
        private Point GetDockLocation()
        {
            Point point = new Point();
            Size ownerFormClientSize = _ownerForm.ClientSize;
            Size formClientSize = _form.ClientSize;

            if (_dockPosition == ContentAlignment.TopLeft
                || _dockPosition == ContentAlignment.MiddleLeft
                || _dockPosition == ContentAlignment.BottomLeft)
            {
                point.X = _margin.Left;
            }

            if (_dockPosition == ContentAlignment.TopCenter
                || _dockPosition == ContentAlignment.MiddleCenter
                || _dockPosition == ContentAlignment.BottomCenter)
            {
                point.X = (ownerFormClientSize.Width / 2) - (formClientSize.Width / 2);
            }

            if (_dockPosition == ContentAlignment.TopRight
                || _dockPosition == ContentAlignment.MiddleRight
                || _dockPosition == ContentAlignment.BottomRight)
            {
                point.X = ownerFormClientSize.Width - _margin.Right - formClientSize.Width;
            }

            if (_dockPosition == ContentAlignment.TopLeft
                || _dockPosition == ContentAlignment.TopCenter
                || _dockPosition == ContentAlignment.TopRight)
            {
                point.Y = _margin.Top;
            }

            if (_dockPosition == ContentAlignment.MiddleLeft
                || _dockPosition == ContentAlignment.MiddleCenter
                || _dockPosition == ContentAlignment.MiddleRight)
            {
                point.Y = (ownerFormClientSize.Height / 2) - (formClientSize.Height / 2);
            }

            if (_dockPosition == ContentAlignment.BottomLeft
                || _dockPosition == ContentAlignment.BottomCenter
                || _dockPosition == ContentAlignment.BottomRight)
            {
                point.Y = ownerFormClientSize.Height - _margin.Bottom - formClientSize.Height;
            }

            // The point is worked out in the owner's client coordinates and changed to screen
            // coordinates, because the bar is a separate top-level window.
            return _ownerForm.PointToScreen(point);
        }

        /// <summary>
        /// Floating and Fixed both read Position as client coordinates of the owner. Only Floating
        /// can be changed by dragging.
        /// </summary>
        private Point GetFloatingLocation()
        {
            return _ownerForm.PointToScreen(_position);
        }

        private Point GetFixedLocation()
        {
            return _ownerForm.PointToScreen(_position);
        }

        #region IDisposable Members

        /// <summary>
        /// Detaches only when the bar has an owner form, so a bar that was never attached does
        /// nothing.
        /// </summary>
        public void Dispose()
        {
            if (_ownerForm != null)
            {
                DetachToControl();
            }
        }

        #endregion
    }
}
