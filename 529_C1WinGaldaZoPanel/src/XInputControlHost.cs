/*
 * Input element that hosts any Windows Forms control inside a Panel created by a nested
 * ControlHostElement. When the hosted control first gets a parent, its default size is captured
 * and zoomed, and if auto-sizing, written back unzoomed to the input component. While the element
 * has focus, an application-wide message filter lets the hosting XView decide Tab and Shift+Tab
 * key-downs coming from the control or its child windows. The filter is added on focus and removed
 * on focus loss and on disposal. Enabled changes are pushed to the control, and visibility changes
 * are recorded for a one-shot check.
 */
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;
using C1.Util.Win;

namespace C1.Win.GaldaZoPanel
{
    #region ** XInputControlHost
    internal class XInputControlHost : XInputElement
    {
        #region ** InputControlHostElement
        /// <summary>
        /// Host element for the control. It owns the Panel it creates and disposes it.
        /// </summary>
        internal class InputControlHostElement : ControlHostElement, System.IDisposable
        {
            private XInputControlHost _owner;
            private Control _hostPanel;
            /// <summary>
            /// A value of -1 means the default size has not been captured yet.
            /// </summary>
            private int _defaultWidth = -1;
            private int _defaultHeight = -1;

            internal InputControlHostElement(XInputControlHost owner)
            {
                this._owner = owner;
            }

            public void Dispose()
            {
                Dispose(true);
                System.GC.SuppressFinalize(this);
            }

            protected virtual void Dispose(bool disposing)
            {
                if (disposing)
                {
                    if (_hostPanel != null)
                    {
                        _hostPanel.Dispose();
                        _hostPanel = null;
                    }
                }
            }

            public int DefaultWidth
            {
                get
                {
                    return _defaultWidth;
                }
            }

            public int DefaultHeight
            {
                get
                {
                    return _defaultHeight;
                }
            }

            public override void ApplyStyle()
            {
                // Keeps the control's Enabled state in step with the element.
                if (Control != null)
                    Control.Enabled = this.IsEnabled;
            }

            public override void OnMouseEnter(System.EventArgs e)
            {
                IsHot = true;
            }

            public override void UpdateControlBounds()
            {
                GaldaZoPanel panel = _owner.InputComponent.InputPanel;
                // Records whether the control had a parent before the base call. The work below
                // runs only on the change to parented.
                bool parented = Control.Parent != null;
                base.UpdateControlBounds();

                if (!parented && Control.Parent != null)
                {
                    // Captured once. The control's non-public DefaultSize is read by reflection
                    // and zoomed; if that property is not found, the current Size is used without
                    // zooming.
                    if (_defaultWidth <= 0)
                    {
                        Size sz = Size.Empty;
                        System.Reflection.PropertyInfo pi = Control.GetType().GetProperty(
                            "DefaultSize", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);

                        if (pi != null)
                        {
                            sz = (Size)pi.GetValue(Control, new object[] { });
                            if (panel != null)
                                sz = panel.ZoomSize(sz);
                        }
                        else sz = Control.Size;

                        _defaultWidth = sz.Width;
                        _defaultHeight = sz.Height;
                    }

                    if (this.AutoSize)
                    {
                        // The content rectangle gets the default size and is inflated by the
                        // render style, so the element size covers the control plus padding. The
                        // input component receives unzoomed values.
                        Rectangle rectangle = ContentBounds;
                        rectangle.Width = _defaultWidth;
                        rectangle.Height = _defaultHeight;
                        rectangle = this.RenderStyle.Inflate(rectangle);

                        if (this.AutoWidth)
                        {
                            this.Width = rectangle.Width;
                            if (panel != null)
                            {
                                _owner.InputComponent.ElementWidth = panel.Unzoom(rectangle.Width);
                            }
                        }

                        if (this.AutoHeight)
                        {
                            this.Height = rectangle.Height;
                            if (panel != null)
                            {
                                _owner.InputComponent.ElementHeight = panel.Unzoom(rectangle.Height);
                            }
                        }
                    }

                    // Once the control is parented, focus is handed to it if the owner already has
                    // focus.
                    if (_owner.Focused) Control.Focus();
                }
            }

            protected override System.Windows.Forms.Control HostPanel
            {
                get
                {
                    if (_hostPanel == null)
                    {
                        // Created lazily on first access, with Tag pointing back to this element.
                        _hostPanel = new System.Windows.Forms.Panel()
                        {
                            Tag = this,
                            Margin = Padding.Empty
                        };
                    }
                    return _hostPanel;
                }
            }
        }
        #endregion

        #region ** TabHandlingMessageFilter
        private class TabHandlingMessageFilter : System.Windows.Forms.IMessageFilter
        {
            private XInputControlHost _owner;

            public TabHandlingMessageFilter(XInputControlHost owner)
            {
                _owner = owner;
            }

            /// <summary>
            /// Returning true removes the message from dispatch. Only Tab key-downs are considered,
            /// and only when the control's handle exists.
            /// </summary>
            public bool PreFilterMessage(ref System.Windows.Forms.Message m)
            {
                if (m.Msg == WM.KEYDOWN)
                {
                    if (m.WParam.ToInt32() == (int)Keys.Tab)
                    {
                        Control c = _owner.Control;
                        if (c.IsHandleCreated)
                        {
                            System.IntPtr hWnd = m.HWnd;
                            System.IntPtr hWndChild = c.Handle;

                            // Walks up the window parent chain from the message target. It reaches
                            // the control's handle only when the key came from the control or one
                            // of its child windows.
                            for (; hWnd != hWndChild && hWnd != System.IntPtr.Zero; )
                                hWnd = Win32.GetParent(hWnd);

                            if (hWnd == hWndChild)
                            {
                                XView v = c.Parent as XView;
                                if (v != null && v.HandleElementFocus)
                                {
                                    // Only plain Tab and Shift+Tab are passed to the XView. Any
                                    // other modifier combination passes through.
                                    Keys mod = Control.ModifierKeys;
                                    if (mod == Keys.None)
                                        return v.IsInputKey(c, Keys.Tab);

                                    if (mod == Keys.Shift)
                                        return v.IsInputKey(c, Keys.Shift | Keys.Tab);
                                }
                            }
                        }
                    }
                }
                return false;
            }
        }
        #endregion

        private InputControlHostElement _controlHostElement;
        private TabHandlingMessageFilter _filter;
        /// <summary>
        /// Guards the add and remove calls so the filter is registered at most once and removed
        /// only when it is registered.
        /// </summary>
        private bool _filterAdded;
        /// <summary>
        /// Set by OnStateChanged and consumed by CheckVisibleChanged.
        /// </summary>
        private bool _visibleChanged;

        internal XInputControlHost(InputControlHost inputControlHost)
            : base(inputControlHost)
        {
            // The filter is created once and reused across focus changes.
            _filter = new TabHandlingMessageFilter(this);
        }

        protected override void Initialize()
        {
            base.Initialize();
            _controlHostElement = new InputControlHostElement(this);
            this.Children.Add(_controlHostElement);
            // Turns on base focus handling in OnGotFocus.
            this.SupportScrollAfterFocus = true;
        }

        internal override void Dispose()
        {
            // The filter is removed and the unsubscribe notification raised while the control is
            // still alive. The control is then detached from the element and from its parent
            // before being disposed. Finally, the host element disposes its Panel.
            Control c = this.Control;
            if (c != null)
            {
                RemoveFilter();
                this.InputControlHost.RaiseOnUnsubscribeControlEvents(c);
                this.Control = null;
                c.Parent = null;
                c.Dispose();
            }

            if (_controlHostElement != null)
            {
                _controlHostElement.Dispose();
                _controlHostElement = null;
            }
        }

        internal System.Windows.Forms.Control Control
        {
            // Valid only between Initialize and Dispose, while the host element exists.
            get { return _controlHostElement.Control; }
            set { _controlHostElement.Control = value; }
        }

        internal bool SupportScrollAfterFocus
        {
            get;
            set;
        }

        internal override int ElementHeight
        {
            get
            {
                return _controlHostElement.Height;
            }
            set
            {
                _controlHostElement.Height = value;
            }
        }

        internal override int ElementWidth
        {
            get
            {
                return _controlHostElement.Width;
            }
            set
            {
                _controlHostElement.Width = value;
            }
        }

        internal override C1.Framework.Element ContentElement
        {
            get { return _controlHostElement; }
        }

        internal override void ApplyStyleSet(XStyleSet xss)
        {
            // Both style paths refresh the size through UpdateHW first. Here the style comes from
            // the input component's custom style over the SpreadContents style.
            UpdateHW();

            XStyle xstyle = xss.InputStyle;
            CustomStyle customStyle = this.InputComponent.Style;
            this.Style = customStyle.GetElementStyle(this, xss[XCoreStyles.SpreadContents]);
        }

        internal override void ApplyTheme(InputTheme.StyleSet tss)
        {
            UpdateHW();

            CustomStyle customStyle = this.InputComponent.Style;
            // The theme path customizes the outer element style and then updates the padding.
            this.Style = customStyle.CustomizeStyle(tss[CoreStyles.OuterElement]);

            UpdatePadding();
        }

        protected override void OnStateChanged(ElementFlags oldFlags)
        {
            // State changes are ignored until Initialize has created the host element.
            if (_controlHostElement != null)
            {
                if (Enabled != ((oldFlags & ElementFlags.Enabled) == ElementFlags.Enabled))
                {
                    SetControlEnabled(_controlHostElement.Control, Enabled);
                }

                if (Visible != ((oldFlags & ElementFlags.Visible) == ElementFlags.Visible))
                {
                    _visibleChanged = true;
                }
            }
        }

        public override void OnGotFocus(System.EventArgs e)
        {
            // The hosted control receives real keyboard focus. With SupportScrollAfterFocus the
            // base focus handling runs; otherwise the element is only marked hot.
            this.Control.Focus();

            if (this.SupportScrollAfterFocus)
                base.OnGotFocus(e);
            else IsHot = true;

            // Tab filtering is active only while this element has focus.
            AddFilter();
        }

        public override void OnLostFocus(System.EventArgs e)
        {
            base.OnLostFocus(e);
            RemoveFilter();
        }

        public override void OnValidating(System.ComponentModel.CancelEventArgs e)
        {
            // Empty, to ignore the validation events of the control element
        }

        public override void OnValidated(System.EventArgs e)
        {
            // Empty, to ignore the validation events of the control element
        }

        internal bool CheckVisibleChanged()
        {
            // Returns true once per recorded visibility change, then resets.
            if (_visibleChanged)
            {
                _visibleChanged = false;
                return true;
            }
            return false;
        }

        private void AddFilter()
        {
            if (!_filterAdded)
            {
                System.Windows.Forms.Application.AddMessageFilter(_filter);
                _filterAdded = true;
            }
        }

        private void RemoveFilter()
        {
            if (_filterAdded)
            {
                System.Windows.Forms.Application.RemoveMessageFilter(_filter);
                _filterAdded = false;
            }
        }

        /// <summary>
        /// The cast relies on the component passed to the constructor being an InputControlHost.
        /// </summary>
        private InputControlHost InputControlHost
        {
            get { return (InputControlHost)this.InputComponent; }
        }
    }
    #endregion
}
