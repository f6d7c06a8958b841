/*
 * Puts a panel between a form and its child controls so they can all be scaled together.
 * AttachParent moves every child except C1Ribbon and C1StatusBar into the panel, sizes the panel
 * to the space left over, and puts the panel and those bars back on the form; DetachParent undoes
 * this after zooming back to 1. ZoomControls resizes and moves the panel around a centre point and
 * hands the child scaling to ZoomSizeHelper. Clicks and mouse events on the panel are passed to
 * the parent's own protected On methods through cached reflection. MDI containers are not
 * reparented; there the helper works on the parent directly.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel.Design.Serialization;
using System.ComponentModel.Design;
using System.Reflection;

namespace C1.Win.TouchToolKit
{
    internal class ZoomPanel : Panel
    {
        /// <summary>
        /// Ribbon and status bar controls stay on the form outside the panel and are added back
        /// after it.
        /// </summary>
        List<Control> _ribbonControls = new List<Control>();
        Control _parent;
        /// <summary>
        /// Ribbon height; children are moved up by it inside the panel and back down on detach.
        /// </summary>
        int _ribbonHeight;
        ZoomSizeHelper _zoomSizeHelper;
        IZoomCustimzeEvents _zoomCustimzeEvents;
        /// <summary>
        /// Guards ZoomControls against re-entry while it resizes.
        /// </summary>
        bool _sizing = false;
        /// <summary>
        /// Keyed by method name only, and null results are cached too, so a missing handler is
        /// looked up once.
        /// </summary>
        Dictionary<string, MethodInfo> _delegateCache = new Dictionary<string, MethodInfo>();

        public ZoomPanel()
        {
            this.TabStop = false;
            this.DoubleBuffered = true;
        }

        public IZoomCustimzeEvents ZoomCustimzeEvents
        {
            get { return _zoomCustimzeEvents; }
            set { _zoomCustimzeEvents = value; }
        }

        public float CurrentZoomFactor
        {
            get
            {
                if (_zoomSizeHelper == null)
                    return 1.0f;
                return _zoomSizeHelper.CurrentFactor;
            }
        }

        public bool IsMdiForm
        {
            get
            {
                Form form = _parent as Form;
                return form != null && form.IsMdiContainer;
            }
        }

        public List<Control> RibbonControls
        {
            get
            {
                return _ribbonControls;
            }
        }

        public void AttachParent(Control control, ZoomPolicyStorege zoomPolicyStorege)
        {
            if (_zoomSizeHelper != null)
                _zoomSizeHelper.ZoomCustimzeEvents = null;
            _parent = control;

            _ribbonControls.Clear();
            _ribbonHeight = 0;

            // Unhooks the previous helper's events before replacing it.
            if (!IsMdiForm)
            {
                Size parentClientSize = control.ClientSize;

                // The parent's padding moves to the panel so the children keep the same inset.
                this.Padding = control.Padding;
                control.Padding = Padding.Empty;

                // Double buffering is forced on for the move and restored afterwards if it was
                // off.
                bool doubleBuffer = DoubleBufferHelper.GetDoubleBuffer(control);
                if (!doubleBuffer)
                    DoubleBufferHelper.SetDoubleBuffer(control, true);

                // Remembers the focused window so focus can be given back after the controls are
                // moved.
                IntPtr handle = User32.GetFocus();

                List<Control> controls = new List<Control>();
                Control.ControlCollection parentControls = control.Controls;
                foreach (Control child in parentControls)
                {
                    ContainerControl containerControl = child as ContainerControl;
                    if (containerControl != null)
                    {
                        containerControl.AutoScaleMode = AutoScaleMode.None;
                    }
                }
                for (int i = 0; i < parentControls.Count; i++)
                {
                    Control ctrl = parentControls[i];
                    // Types are matched by full name. Example: client height 600, ribbon 120,
                    // status bar 25 leaves the panel 455 high; only the ribbon's height shifts the
                    // other children.
                    switch (ctrl.GetType().ToString())
                    {
                        case "C1.Win.C1Ribbon.C1Ribbon":
                            _ribbonHeight = ctrl.Height;
                            parentClientSize.Height -= _ribbonHeight;
                            _ribbonControls.Add(ctrl);
                            continue;
                        case "C1.Win.C1Ribbon.C1StatusBar":
                            parentClientSize.Height -= ctrl.Height;
                            _ribbonControls.Add(ctrl);
                            continue;
                        default:
                            break;
                    }
                    controls.Add(ctrl);
                }

                this.Size = parentClientSize;
                // Controls.Clear removes the ribbon controls too, so the panel goes back in first,
                // followed by the saved ribbon controls.
                parentControls.Clear();
                
                for (int i = 0; i < controls.Count; i++)
                {
                    Control ctrl = controls[i];
                    if (_ribbonHeight != 0)
                        ctrl.Top -= _ribbonHeight;
                    this.Controls.Add(ctrl);
                }
                this.BackgroundImage = control.BackgroundImage;
                this.BackgroundImageLayout = control.BackgroundImageLayout;
                control.BackgroundImage = null;
                parentControls.Add(this);
                for (int i = 0; i < _ribbonControls.Count; i++)
                    parentControls.Add(_ribbonControls[i]);

                if (!doubleBuffer)
                    DoubleBufferHelper.SetDoubleBuffer(control, false);
                if (handle != IntPtr.Zero)
                {
                   try
	                {
                        User32.SetFocus(handle);
	                }
	                catch 
	                {
	                }
                }

                // The helper targets the panel on normal forms and the parent itself on MDI
                // containers.
                _zoomSizeHelper = new ZoomSizeHelper(this, zoomPolicyStorege);
            }
            else
            {
                _zoomSizeHelper = new ZoomSizeHelper(_parent, zoomPolicyStorege);
            }
            this._zoomSizeHelper.ZoomCustimzeEvents = this.ZoomCustimzeEvents;
        }

        /// <summary>
        /// Restores the original layout only if nothing is disposed or being disposed. It zooms
        /// back to 1 first, so the children return at their unscaled bounds. _zoomSizeHelper is
        /// used unconditionally at the end, so AttachParent must have run.
        /// </summary>
        public void DetachParent(bool disposed = false)
        {
            if (_parent != null
            && !IsMdiForm
            && !_parent.IsDisposed
            && !_parent.Disposing
            && !this.Disposing
            && !this.IsDisposed
            && !disposed)
            {
                ZoomControls(1.0f, Point.Empty);

                _parent.BackgroundImage = this.BackgroundImage;

                Control.ControlCollection formControls = _parent.Controls;
                this.BackgroundImage = null;

                List<Control> controls = new List<Control>();
                for (int i = 0; i < this.Controls.Count; i++)
                    controls.Add(this.Controls[i]);
                this.Controls.Clear();

                // Clearing the form also drops the panel; the children come back first, with the
                // ribbon offset undone, then the ribbon controls.
                formControls.Clear();
                for (int i = 0; i < controls.Count; i++)
                {
                    Control ctrl = controls[i];
                    if (_ribbonHeight != 0)
                        ctrl.Top += _ribbonHeight;
                    formControls.Add(ctrl);
                }
                for (int i = 0; i < _ribbonControls.Count; i++)
                    formControls.Add(_ribbonControls[i]);
                _ribbonControls.Clear();
                _ribbonHeight = 0;
            }

            _zoomSizeHelper.ZoomCustimzeEvents = null;
        }

        /// <summary>
        /// Left empty so automatic scaling does not resize the panel; sizes change only through
        /// ZoomControls.
        /// </summary>
        protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
        {
        }

        /// <summary>
        /// Does nothing when the factor is unchanged or a zoom is already running, and clamps
        /// factors below 1 up to 1.
        /// </summary>
        public void ZoomControls(float zoomFactor, Point center)
        {
            if (zoomFactor == this.CurrentZoomFactor)
                return;
            if (!_sizing)
            {
                _sizing = true;
                zoomFactor = Math.Max(1.0f, zoomFactor);

                SizerInfo sizerInfo = null;
                try
                {
                    if (!IsMdiForm)
                    {
                        sizerInfo = new SizerInfo(this, _zoomSizeHelper);

                        Size size = _zoomSizeHelper.Zoom(this.Size, zoomFactor);

                        Point location = this.Location;

                        // Moves the panel by the centre minus its zoomed position, so the content
                        // under the centre stays in place on screen.
                        location.Offset(
                            center.X - ZoomSizeHelper.Zoom(center.X, this.CurrentZoomFactor, zoomFactor),
                            center.Y - ZoomSizeHelper.Zoom(center.Y, this.CurrentZoomFactor, zoomFactor));

                        this.Bounds = new Rectangle(location, size);

                        // This offset step and the padding step both read CurrentZoomFactor as the
                        // factor being zoomed from, so they run before ZoomBoth.
                        ZoomSizeHelper.ZoomPadding(this, this.CurrentZoomFactor, zoomFactor);
                    }
                    else
                    {
                        sizerInfo = new SizerInfo(_parent, _zoomSizeHelper);
                    }
                    _zoomSizeHelper.ZoomBoth(zoomFactor, sizerInfo);
                }
                finally
                {
                    // Terminate and the guard reset run even if zooming throws.
                    if (sizerInfo != null)
                        sizerInfo.Terminate();
                    _sizing = false;
                }
            }
        }

        /// <summary>
        /// Looks for a public or non-public instance method on the parent's runtime type that takes
        /// exactly one parameter of paramType.
        /// </summary>
        MethodInfo queryCachedMethod(string methodName, Type paramType)
        {
            MethodInfo method;
            if (!this._delegateCache.TryGetValue(methodName, out method))
            {
                method = this._parent.GetType().GetMethod(methodName,
                    BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance,
                    null, new Type[] { paramType }, new ParameterModifier[0]);

                _delegateCache[methodName] = method;
            }

            return method;
        }

        /// <summary>
        /// A method that is not found is skipped.
        /// </summary>
        void invokeMethod(string methodName, object param, Type paramType)
        {
            var method = this.queryCachedMethod(methodName, paramType);
            if (method != null)
            {
                try
                {
                    method.Invoke(this._parent, new object[] { param });
                }
                catch
                {
                    // 有未确定的错误时，触发事件的方法不应该导致整个过程崩溃。
                }
            }
        }

        /// <summary>
        /// Each override runs the panel's own handling first, then the parent's matching method, so
        /// the parent's handlers also see input that lands on the panel.
        /// </summary>
        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            invokeMethod("OnClick", e, typeof(EventArgs));
        }

        protected override void OnDoubleClick(EventArgs e)
        {
            base.OnDoubleClick(e);
            invokeMethod("OnDoubleClick", e, typeof(EventArgs));
        }

        protected override void OnMouseCaptureChanged(EventArgs e)
        {
            base.OnMouseCaptureChanged(e);
            invokeMethod("OnMouseCaptureChanged", e, typeof(EventArgs));
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            invokeMethod("OnMouseClick", e, typeof(MouseEventArgs));
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            invokeMethod("OnMouseDoubleClick", e, typeof(MouseEventArgs));
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            invokeMethod("OnMouseDown", e, typeof(MouseEventArgs));
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            invokeMethod("OnMouseEnter", e, typeof(EventArgs));
        }

        protected override void OnMouseHover(EventArgs e)
        {
            base.OnMouseHover(e);
            invokeMethod("OnMouseHover", e, typeof(EventArgs));
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            invokeMethod("OnMouseLeave", e, typeof(EventArgs));
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            invokeMethod("OnMouseMove", e, typeof(MouseEventArgs));
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            invokeMethod("OnMouseUp", e, typeof(MouseEventArgs));
        }
    }
}
