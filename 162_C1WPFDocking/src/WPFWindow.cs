/*
 * Hosts floating dock content in a WPF window whose template supplies a content border, a header,
 * a close button and eight edge and corner grips. OnApplyTemplate looks up every part: the header
 * starts a dock drag-and-drop on mouse press, the button closes the window, and when all parts are
 * found each grip gets press, release and move handlers that resize the window through the shared
 * _isResizing flag. Docked content is parked in TempContent and moved into the content border by
 * SetContent once the template exists. The IWindow members forward to the matching Window members.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Shapes;

namespace C1.WPF.Docking
{
    /// <summary>
    /// Represents control that hosts all windows inside a docking layout when Show
    /// method was called (and <see cref="C1.WPF.Docking.C1DockingTabHeaderItem.TabVisibility"/>==<b>Visible</b>).
    /// </summary>
    [TemplatePart(Name = WPFWindow.ContentBorderElementName, Type = typeof(Border))]
    [TemplatePart(Name = WPFWindow.CommonHeaderContainerElementName, Type = typeof(Border))]
    [TemplatePart(Name = WPFWindow.HiddenButtonElementName, Type = typeof(Button))]
    [TemplatePart(Name = WPFWindow.RectTopLeftElementName, Type = typeof(FrameworkElement))]
    [TemplatePart(Name = WPFWindow.RectTopMiddleElementName, Type = typeof(FrameworkElement))]
    [TemplatePart(Name = WPFWindow.RectTopRightElementName, Type = typeof(FrameworkElement))]
    [TemplatePart(Name = WPFWindow.RectMiddleLeftElementName, Type = typeof(FrameworkElement))]
    [TemplatePart(Name = WPFWindow.RectMiddleRightElementName, Type = typeof(FrameworkElement))]
    [TemplatePart(Name = WPFWindow.RectBottomLeftElementName, Type = typeof(FrameworkElement))]
    [TemplatePart(Name = WPFWindow.RectBottomMiddleElementName, Type = typeof(FrameworkElement))]
    [TemplatePart(Name = WPFWindow.RectBottomRightElementName, Type = typeof(FrameworkElement))]
    public class WPFWindow : Window, IWindow
    {
        #region pivates
        /// <summary>
        /// Pixel adjustments applied to the cursor position before it becomes an edge: 3 for the
        /// left, top and bottom grips, 5 for the right grip.
        /// </summary>
        const double CURSOR_OFFSET_SMALL = 3.0;
        const double CURSOR_OFFSET_LARGE = 5.0;
        #endregion

        #region templateparts
        /// <summary>
        /// Names the template must give its parts; OnApplyTemplate treats every one of them as
        /// required.
        /// </summary>
        internal const string ContentBorderElementName = "ContentBorder";
        internal const string CommonHeaderContainerElementName = "CommonHeaderContainer";
        internal const string HiddenButtonElementName = "HiddenButton";

        /// <summary>
        /// Resize reads the direction from the lower-cased element name, so a name containing both
        /// top and left, as RectTopLeft does, resizes two edges at once.
        /// </summary>
        internal const string RectTopLeftElementName = "RectTopLeft";
        internal const string RectTopMiddleElementName = "RectTopMiddle";
        internal const string RectTopRightElementName = "RectTopRight";
        internal const string RectMiddleLeftElementName = "RectMiddleLeft";
        internal const string RectMiddleRightElementName = "RectMiddleRight";
        internal const string RectBottomLeftElementName = "RectBottomLeft";
        internal const string RectBottomMiddleElementName = "RectBottomMiddle";
        internal const string RectBottomRightElementName = "RectBottomRight";

        /// <summary>
        /// True between a press and a release on a grip; shared by all eight grips, so Resize
        /// ignores mouse moves made without a press.
        /// </summary>
        private bool _isResizing;

        internal FrameworkElement tempContent;

        /// <summary>
        /// The docked content parked until the window is shown (the newer dock control sets it; SetContent moves it
        /// into the content border); null releases it.
        /// </summary>
        internal FrameworkElement TempContent
        {
            get { return tempContent; }
            // Clearing the parked content also empties the content border, so the element is no
            // longer held as its child.
            set { tempContent = value; if (value == null && _elementContentBorder != null) _elementContentBorder.Child = null; }
        }

        /// <summary>
        /// True while content is parked, that is, while there is something to show.
        /// </summary>
        internal bool CanShow { get { return tempContent != null; } }

        internal void SetContent()
        {
            // Does nothing when no content is parked, when the template has not created the border
            // yet, or when the content is already in the border, so repeated calls change nothing.
            if (tempContent == null || _elementContentBorder == null || _elementContentBorder.Child == tempContent) return;
            // A WPF element can have only one parent, so the content is taken off its current one
            // before the border's Child is set; assigning it while it still belongs elsewhere
            // would throw.
            tempContent.RemoveFromParent();
            _elementContentBorder.Child = tempContent;
        }

        internal Border _elementContentBorder;
        internal Border _elementCommonHeaderContainer;
        internal Button _elementHiddenButton;

        internal FrameworkElement _elementRectTopLeft;
        internal FrameworkElement _elementRectTopMiddle;
        internal FrameworkElement _elementRectTopRight;
        internal FrameworkElement _elementRectMiddleLeft;
        internal FrameworkElement _elementRectMiddleRight;
        internal FrameworkElement _elementRectBottomLeft;
        internal FrameworkElement _elementRectBottomMiddle;
        internal FrameworkElement _elementRectBottomRight;
        #endregion

        #region Resize methods

        /// <summary>
        /// Runs only when OnApplyTemplate found every part, and wires the same three mouse handlers
        /// to each grip.
        /// </summary>
        void OnAfterApplyTemplate()
        {
            AddEvent(_elementRectTopLeft);
            AddEvent(_elementRectTopMiddle);
            AddEvent(_elementRectTopRight);
            AddEvent(_elementRectMiddleLeft);
            AddEvent(_elementRectMiddleRight);
            AddEvent(_elementRectBottomLeft);
            AddEvent(_elementRectBottomMiddle);
            AddEvent(_elementRectBottomRight);
        }

        void InitializeCommonHeaderContainerPart()
        {
            // A left press on the header starts a dock drag-and-drop with this window as
            // SourceWindow, handing the press event to DoDragDrop.
            _elementCommonHeaderContainer.MouseLeftButtonDown += (s, e) =>
                {
                    var data = new DockDragDropData
                    {
                        SourceWindow = this
                    };
                    data.DoDragDrop(e);
                };
        }

        void InitializeHiddenButtonPart()
        {
            _elementHiddenButton.Click += (s, e) =>
                {
                    // Closing goes through Window.Close, so handlers attached through
                    // IWindow.Closing can still cancel it.
                    Close();
                };
        }

        /// <summary>
        /// Only Rectangle grips start a resize. Capturing the mouse keeps MouseMove and
        /// MouseLeftButtonUp arriving at the grip after the cursor leaves its thin area, which lets
        /// the drag continue.
        /// </summary>
        void Resize_Begin(object sender, MouseButtonEventArgs e)
        {
            if (sender is Rectangle)
            {
                _isResizing = true;
                ((Rectangle)sender).CaptureMouse();
            }
        }

        void Resize_End(object sender, MouseButtonEventArgs e)
        {
            if (sender is Rectangle)
            {
                _isResizing = false;
                ((Rectangle)sender).ReleaseMouseCapture();
            }
        }

        /// <summary>
        /// Computes the new size from the cursor position relative to the window's top-left corner.
        /// Left and top change both size and position so the opposite edge stays put; right and
        /// bottom only set the size.
        /// </summary>
        void Resize(object sender, MouseEventArgs e)
        {
            if (this._isResizing)
            {
                if (sender is Rectangle)
                {
                    var position = e.GetPosition(this);
                    var nX = position.X;
                    var nY = e.GetPosition(this).Y;

                    // Lower-casing lets names such as RectBottomRight match both bottom and right
                    // below.
                    var name = ((Rectangle)sender).Name.ToLower();

                    if (name.Contains("left"))
                    {
                        // Example: with Width 300, a cursor at x = -7 gives nX = -10, so Width
                        // becomes 310 and Left moves 10 to the left, provided 310 lies within
                        // MinWidth and MaxWidth; otherwise this edge does not move at all.
                        nX -= CURSOR_OFFSET_SMALL;
                        if ((this.Width - nX >= this.MinWidth) && (this.Width - nX <= this.MaxWidth))
                        {
                            this.Width -= nX;
                            this.Left += nX;
                        }
                    }
                    if (name.Contains("right"))
                    {
                        // Example: a cursor at x = 395 gives 400, clamped into MinWidth..MaxWidth,
                        // so the right edge lands about 5 pixels beyond the cursor.
                        this.Width = Math.Max(this.MinWidth, Math.Min(this.MaxWidth, (nX + CURSOR_OFFSET_LARGE)));
                    }
                    if (name.Contains("top"))
                    {
                        // Same rule as the left edge: Height grows by as much as Top moves up, and
                        // a result outside MinHeight..MaxHeight is rejected rather than clamped.
                        nY -= CURSOR_OFFSET_SMALL;
                        if (((this.Height - nY) >= this.MinHeight) && ((this.Height - nY) <= this.MaxHeight))
                        {
                            this.Height -= nY;
                            this.Top += nY;
                        }
                    }
                    if (name.Contains("bottom"))
                    {
                        // The bottom edge uses the small offset, e.g. a cursor at y = 250 gives
                        // Height 253 before clamping.
                        this.Height = Math.Max(this.MinHeight, Math.Min(this.MaxHeight, (nY + CURSOR_OFFSET_SMALL)));
                    }
                }
            }
        }

        /// <summary>
        /// DragMove returns only after the left button is released, so SizeAll shows for the whole
        /// move and the previous cursor is restored afterwards.
        /// </summary>
        void Move(object sender, MouseButtonEventArgs e)
        {
            var oldCursor = this.Cursor;
            this.Cursor = Cursors.SizeAll;
            DragMove();

            this.Cursor = oldCursor;
        }

        void AddEvent(UIElement element)
        {
            // Press, release and move on one element together make up one resize gesture.
            element.MouseLeftButtonDown += new MouseButtonEventHandler(Resize_Begin);
            element.MouseLeftButtonUp += new MouseButtonEventHandler(Resize_End);
            element.MouseMove += new MouseEventHandler(Resize);
        }
        #endregion

        #region IWindow Implementation

        ContentType IWindow.ContentType
        {
            set
            {
                // Tab content gets a window without system chrome; any other content type gets a
                // tool-window frame.
                WindowStyle = (value == ContentType.Tab) ? WindowStyle.None : WindowStyle.ToolWindow;
            }
        }

        ContentControl IWindow.AsControl
        {
            get { return this; }
        }

        DockAdapter IWindow.Adapter { get; set; }

        System.Windows.DependencyProperty IWindow.WidthProperty
        {
            get { return WPFWindow.WidthProperty; }
        }

        System.Windows.DependencyProperty IWindow.HeightProperty
        {
            get { return WPFWindow.HeightProperty; }
        }

        /// <summary>
        /// Identifies the ShowHeader dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowHeaderProperty =
            DependencyProperty.Register("ShowHeader",
            typeof(bool), typeof(WPFWindow), new PropertyMetadata(false));

        /// <summary>
        /// Gets or sets whether the caption element will appear visible.  This is a dependency property.
        /// </summary>
        public bool ShowHeader
        {
            get { return (bool)GetValue(ShowHeaderProperty); }
            set { this.SetValue(ShowHeaderProperty, value); }
        }
        #endregion

        #region ** constructor
        /// <summary>
        /// Initializes a new instance of the WPFWindow class.
        /// </summary>
        public WPFWindow()
        {
            DefaultStyleKey = typeof(WPFWindow);
        }
        #endregion

        #region ** methods
        /// <summary>
        /// Called when template is applyed.
        /// </summary>
        public override void OnApplyTemplate()
        {
            string errors = string.Empty;
            base.OnApplyTemplate();

            // Each lookup passes errors to ApplyTemplateHelper.VerifyTemplateChild, which may add
            // to it. The header and button handlers are wired as soon as their own part is found,
            // regardless of later parts.
            _elementContentBorder = GetTemplateChild<Border>(ContentBorderElementName, true, ref errors);
            _elementCommonHeaderContainer = GetTemplateChild<Border>(CommonHeaderContainerElementName, true, ref errors);
            if (_elementCommonHeaderContainer != null)
                InitializeCommonHeaderContainerPart();
            _elementHiddenButton = GetTemplateChild<Button>(HiddenButtonElementName, true, ref errors);
            if (_elementHiddenButton != null)
                InitializeHiddenButtonPart();
            _elementRectTopLeft = GetTemplateChild<FrameworkElement>(RectTopLeftElementName, true, ref errors);
            _elementRectTopMiddle = GetTemplateChild<FrameworkElement>(RectTopMiddleElementName, true, ref errors);
            _elementRectTopRight = GetTemplateChild<FrameworkElement>(RectTopRightElementName, true, ref errors);
            _elementRectMiddleLeft = GetTemplateChild<FrameworkElement>(RectMiddleLeftElementName, true, ref errors);
            _elementRectMiddleRight = GetTemplateChild<FrameworkElement>(RectMiddleRightElementName, true, ref errors);
            _elementRectBottomLeft = GetTemplateChild<FrameworkElement>(RectBottomLeftElementName, true, ref errors);
            _elementRectBottomMiddle = GetTemplateChild<FrameworkElement>(RectBottomMiddleElementName, true, ref errors);
            _elementRectBottomRight = GetTemplateChild<FrameworkElement>(RectBottomRightElementName, true, ref errors);

            // With any collected error the grips stay unwired; outside design mode an
            // InvalidOperationException lists the errors, while a missing Template returns
            // quietly.
            if (!string.IsNullOrEmpty(errors))
            {
                if (Template == null)
                    return;

                if (!PlatformIndependent.IsInDesignMode(this))
                    throw new InvalidOperationException(string.Format(System.Globalization.CultureInfo.InvariantCulture,
                        "Template cannot be applied to WPFWindow.\nDetails: {0}",
                        new object[] { errors }));
            }
            else
            {
                OnAfterApplyTemplate();
            }
        }

        /// <summary>
        /// Casts with as, so a part of the wrong type yields null rather than an exception; judging
        /// the required flag and writing the error text are left to VerifyTemplateChild.
        /// </summary>
        T GetTemplateChild<T>(string childName, bool required, ref string errors) where T : class
        {
            var result = GetTemplateChild(childName);
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, result, required, ref errors);
            return result as T;
        }

        static T GetTemplateChildResource<T>(FrameworkElement root, string resourceName, bool required, ref string errors) where T : class
        {
            // Looks the key up through root.Resources, with the same as-cast and error reporting
            // as the template parts.
            var resource = root.Resources[resourceName];
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource", resourceName, resource, required, ref errors);
            return resource as T;
        }

        static Storyboard GetTemplateChildResource(FrameworkElement root, string resourceName, bool required, ref string errors)
        {
            return GetTemplateChildResource<Storyboard>(root, resourceName, required, ref errors);
        }

        /// <summary>
        /// Gets or sets the distance between the left edge of the window and the left edge of the work area.
        /// </summary>
        double IWindow.Left
        {
            // Resize also changes Left and Top when the left or top grip is dragged.
            get { return Left; }
            set { Left = value; }
        }

        /// <summary>
        /// Gets or sets the distance between the top edge of the window and the top edge of the work area.
        /// </summary>
        double IWindow.Top
        {
            get { return Top; }
            set { Top = value; }
        }

        /// <summary>
        /// Opens a window and returns without waiting for the newly opened window to close.
        /// </summary>
        void IWindow.Show()
        {
            Show();
        }

        /// <summary>
        /// Immediately hides this window.
        /// </summary>
        void IWindow.Hide()
        {
            Hide();
        }

        /// <summary>
        /// Manually closes a Window.
        /// </summary>
        void IWindow.Close()
        {
            Close();
        }

        /// <summary>
        /// Indicates that the child window is about to be closed.
        /// </summary>
        event System.ComponentModel.CancelEventHandler IWindow.Closing
        {
            // Handlers subscribe directly to Window.Closing, so setting Cancel in them keeps the
            // window open.
            add { Closing += value; }
            remove { Closing -= value; }
        }
        #endregion
    }
}
