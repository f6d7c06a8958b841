/*
 * Hosts a WebBrowser that shows help topics and, as a designer extender provider, lets each
 * component on a form be mapped to a topic. The provider, resolver, topic map and default trigger
 * live in a HelpHost held in Source, and several controls can share one host through MainControl.
 * Topics reach the browser through the public ShowTopic overloads, through provider-update
 * notifications the host sends to OnProviderUpdated, and through a timer that polls the mouse and
 * hands the element under a resting cursor to the resolver. Topics shown inside the control all
 * pass through the CurrentTopic setter, which raises Changing (cancelled when pinned), navigates,
 * then raises Changed. The browser, the authoring panel and the timer handler are wired only in
 * OnHandleCreated, and only outside design mode.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using C1.Win.C1DynamicHelp.Const;
using C1.Win.C1DynamicHelp.Design;
using C1.Win.C1DynamicHelp.Providers;
using C1.Util.Localization;

namespace C1.Win.C1DynamicHelp
{
    /// <summary>
    /// Facilitates viewing help files in Windows Forms applications.
    /// </summary>
    [DefaultEvent("CurrentTopicChanged")]
    [ProvideProperty("HelpTopic", typeof(Component))]
    [LicenseProvider(typeof(LicenseProvider))]
    [C1Description("C1DynamicHelp", "Facilitates viewing help files in Windows Forms applications.")]
    [ToolboxBitmap(typeof(C1DynamicHelp), "C1DynamicHelp.png")]
    [Designer(typeof(DynamicHelpDesigner))]
    [DefaultProperty("HelpSource")]
    public class C1DynamicHelp : Control, IExtenderProvider
    {
        #region Members
        /// <summary>
        /// Holds the string passed to the protected constructor; it stays empty when the public
        /// constructor is used.
        /// </summary>
        private string _info = string.Empty;
        private WebBrowser _browser;
        /// <summary>
        /// Absolute URI of the last document the browser finished loading, recorded by the
        /// DocumentCompleted handler; Navigate compares against it so the page already shown is not
        /// loaded again.
        /// </summary>
        private string _currentUrl;
        private bool _authoringMode;
        private BorderStyle _borderStyle = BorderStyle.FixedSingle;
        /// <summary>
        /// Created in OnHandleCreated and only at run time, so it is null in design mode and before
        /// the handle exists; AuthoringMode and the Source setter test for that.
        /// </summary>
        private AuthoringModePanel _panel;
        /// <summary>
        /// Polls the mouse. Its Interval is also what MouseHoverDelay reads and writes, and its
        /// Tick handler is attached only at run time.
        /// </summary>
        private Timer _timer;
        /// <summary>
        /// Last UI element for which the timer raised an element event; a new event fires only when
        /// the element under a resting mouse differs from this one.
        /// </summary>
        private object _currentElement;
        private bool _isPinnedDown;
        /// <summary>
        /// Screen position of the mouse seen on the previous timer tick; it starts at (0,0).
        /// </summary>
        private Point _previousMousePos = Point.Empty;
        /// <summary>
        /// Change only through the Source property, which moves the provider-update subscription
        /// with it; Dispose is the one place that clears the field directly, after unregistering.
        /// </summary>
        private HelpHost _source;
        private C1DynamicHelp _mainControl;
        private HelpTopic _currentTopic;
        /// <summary>
        /// True only when a non-null resolver was assigned through Resolver; the getter uses it to
        /// report null while the host runs the default resolver.
        /// </summary>
        private bool _useCustomResolver;
        /// <summary>
        /// Last value successfully applied through the DisableNavigationSounds setter.
        /// </summary>
        private bool _disableNavigationSounds;

        /// <summary>
        /// Feature and flag values passed to CoInternetSetFeatureEnabled by the
        /// DisableNavigationSounds setter.
        /// </summary>
        private const int INTERNET_OPTION_DISABLE_NAVIGATION_SOUNDS = 21;
        private const int URLMON_OPTION_USERAGENT = 2;
        #endregion
        #region External code

        /// <summary>
        /// GetDCEx and ReleaseDC are used as a pair in WndProc to draw the single-line border on
        /// the window's nonclient area.
        /// </summary>
        [DllImport("user32")]
        internal static extern IntPtr GetDCEx(IntPtr A_0, IntPtr A_1, uint A_2);

        [DllImport("user32")]
        internal static extern int ReleaseDC(IntPtr A_0, IntPtr A_1);

        /// <summary>
        /// The status code comes back as a plain int and the DisableNavigationSounds setter ignores
        /// it; only exceptions raised by the call itself are caught there.
        /// </summary>
        [DllImport("urlmon.dll", CharSet = CharSet.Ansi)]
        [return: MarshalAs(UnmanagedType.Error)]
        private static extern int CoInternetSetFeatureEnabled(
            int A_0,
            [MarshalAs(UnmanagedType.U4)] int A_1,
            bool A_2);

        #endregion
        #region ** constructor and destructor
        /// <summary>
        /// Initializes a new instance of the <see cref="C1DynamicHelp"/> class.
        /// </summary>
        public C1DynamicHelp()
        {
            // Both constructors check the license first and then run the same initialization.
            C1.Util.Licensing.ProviderInfo.Validate(typeof(C1DynamicHelp), this);
            this.InitComponent();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1DynamicHelp"/> class.
        /// </summary>
        /// <param name="info">The info.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected C1DynamicHelp(string info)
        {
            _info = info;
            C1.Util.Licensing.ProviderInfo.Validate(typeof(C1DynamicHelp), this);
            this.InitComponent();
        }

        /// <summary>
        /// Sets up what both constructors share; child controls and event wiring wait for
        /// OnHandleCreated.
        /// </summary>
        private void InitComponent()
        {
            _timer = new Timer();
            // 500 ms matches the DefaultValue on MouseHoverDelay, which is just this timer's
            // interval.
            _timer.Interval = 500;
            this.Size = new Size(200, 300);
            // Goes through the BackColor override, whose setter passes to the base; a property
            // from this class whose setter throws could not be set here.
            this.BackColor = SystemColors.Window;
            // Matches DefaultValue(DockStyle.Right) on the Dock override, so the designer treats
            // this as the default value.
            Dock = DockStyle.Right;
            // Assigned through the Source property rather than the field so that OnProviderUpdated
            // is registered with the new host; _panel is still null, so no panel rebuild happens
            // here.
            this.Source = new HelpHost();
            // Created here, so ContextMenuStrip and Browser can reach it before a handle exists;
            // it joins Controls only in OnHandleCreated.
            _browser = new WebBrowser();
        }
        #endregion ** constructor and destructor

        #region ** componentmodel-specific members

        /// <include file='CS-Shared/ComponentModelProp.xml' path='Component[@name="AllowDrop"]/*'/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public override bool AllowDrop
        {
            get { return base.AllowDrop; }
            // Reading returns the base value, but setting throws NotSupportedException naming the
            // property. BackgroundImage, BackgroundImageLayout, Cursor, Enabled, RightToLeft, Text
            // and UseWaitCursor follow the same pattern.
            set { throw new NotSupportedException(string.Format(UiStrings.PropertyNotSupportedMessage, "AllowDrop")); }
        }

        /// <include file='CS-Shared/ComponentModelProp.xml' path='Component[@name="BackColor"]/*'/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public override Color BackColor
        {
            get { return base.BackColor; }
            // BackColor, Font, ForeColor, ImeMode and Padding are only hidden from the designer;
            // their setters still pass values to the base control, and InitComponent relies on
            // this one.
            set { base.BackColor = value; }
        }

        /// <include file='CS-Shared/ComponentModelProp.xml' path='Component[@name="BackgroundImage"]/*'/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public override Image BackgroundImage
        {
            get { return base.BackgroundImage; }
            set { throw new NotSupportedException(string.Format(UiStrings.PropertyNotSupportedMessage, "BackgroundImage")); }
        }

        /// <include file='CS-Shared/ComponentModelProp.xml' path='Component[@name="BackgroundImageLayout"]/*'/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public override ImageLayout BackgroundImageLayout
        {
            get { return base.BackgroundImageLayout; }
            set { throw new NotSupportedException(string.Format(UiStrings.PropertyNotSupportedMessage, "BackgroundImageLayout")); }
        }

        /// <include file='CS-Shared/ComponentModelProp.xml' path='Component[@name="Cursor"]/*'/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public override Cursor Cursor
        {
            get { return base.Cursor; }
            set { throw new NotSupportedException(string.Format(UiStrings.PropertyNotSupportedMessage, "Cursor")); }
        }

        /// <include file='CS-Shared/ComponentModelProp.xml' path='Component[@name="Enabled"]/*'/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public new bool Enabled
        {
            get { return base.Enabled; }
            // Declared with new rather than override, so the throwing setter applies only to calls
            // made through a C1DynamicHelp reference; code holding a plain Control reference still
            // reaches the base property. ImeMode, Padding and UseWaitCursor are hidden the same
            // way.
            set { throw new NotSupportedException(string.Format(UiStrings.PropertyNotSupportedMessage, "Enabled")); }
        }

        /// <include file='CS-Shared/ComponentModelProp.xml' path='Component[@name="Font"]/*'/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public override Font Font
        {
            get { return base.Font; }
            set { base.Font = value; }
        }

        /// <include file='CS-Shared/ComponentModelProp.xml' path='Component[@name="ForeColor"]/*'/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public override Color ForeColor
        {
            get { return base.ForeColor; }
            set { base.ForeColor = value; }
        }

        /// <include file='CS-Shared/ComponentModelProp.xml' path='Component[@name="ImeMode"]/*'/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public new ImeMode ImeMode
        {
            get { return base.ImeMode; }
            set { base.ImeMode = value; }
        }

        /// <include file='CS-Shared/ComponentModelProp.xml' path='Component[@name="Padding"]/*'/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public new Padding Padding
        {
            get { return base.Padding; }
            set { base.Padding = value; }
        }

        /// <include file='CS-Shared/ComponentModelProp.xml' path='Component[@name="RightToLeft"]/*'/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public override RightToLeft RightToLeft
        {
            get { return base.RightToLeft; }
            set { throw new NotSupportedException(string.Format(UiStrings.PropertyNotSupportedMessage, "RightToLeft")); }
        }

        /// <include file='CS-Shared/ComponentModelProp.xml' path='Component[@name="Text"]/*'/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public override String Text
        {
            // Always reads as an empty string whatever the base Text holds, and assignment throws.
            get { return ""; }
            set { throw new NotSupportedException(string.Format(UiStrings.PropertyNotSupportedMessage, "Text")); }
        }
        /// <include file='CS-Shared/ComponentModelProp.xml' path='Component[@name="UseWaitCursor"]/*'/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public new bool UseWaitCursor
        {
            get { return base.UseWaitCursor; }
            set { throw new NotSupportedException(string.Format(UiStrings.PropertyNotSupportedMessage, "UseWaitCursor")); }
        }

        /// <include file='CS-Shared/ComponentModelProp.xml' path='Component[@name="BackColorChanged"]/*'/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new event EventHandler BackColorChanged
        {
            // Subscribing throws NotSupportedException naming the event, while unsubscribing does
            // nothing, so removing a handler never fails. Every event redeclared in this region
            // behaves the same way, and since they are declared with new, subscribing through a
            // Control reference still reaches the base event.
            add { throw new NotSupportedException(string.Format(UiStrings.EventNotValidMessage, "BackColorChanged")); }
            remove { }
        }

        /// <include file='CS-Shared/ComponentModelProp.xml' path='Component[@name="BackgroundImageChanged"]/*'/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new event EventHandler BackgroundImageChanged
        {
            add { throw new NotSupportedException(string.Format(UiStrings.EventNotValidMessage, "BackgroundImageChanged")); }
            remove { }
        }

        /// <include file='CS-Shared/ComponentModelProp.xml' path='Component[@name="BackgroundImageLayoutChanged"]/*'/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new event EventHandler BackgroundImageLayoutChanged
        {
            add { throw new NotSupportedException(string.Format(UiStrings.EventNotValidMessage, "BackgroundImageLayoutChanged")); }
            remove { }
        }

        /// <include file='CS-Shared/ComponentModelProp.xml' path='Component[@name="BindingContextChanged"]/*'/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new event EventHandler BindingContextChanged
        {
            add { throw new NotSupportedException(string.Format(UiStrings.EventNotValidMessage, "BindingContextChanged")); }
            remove { }
        }

        /// <include file='CS-Shared/ComponentModelProp.xml' path='Component[@name="ChangeUICues"]/*'/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new event UICuesEventHandler ChangeUICues
        {
            add { throw new NotSupportedException(string.Format(UiStrings.EventNotValidMessage, "ChangeUICues")); }
            remove { }
        }

        /// <include file='CS-Shared/ComponentModelProp.xml' path='Component[@name="Click"]/*'/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new event EventHandler Click
        {
            add { throw new NotSupportedException(string.Format(UiStrings.EventNotValidMessage, "Click")); }
            remove { }
        }

        /// <include file='CS-Shared/ComponentModelProp.xml' path='Component[@name="CursorChanged"]/*'/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new event EventHandler CursorChanged
        {
            add { throw new NotSupportedException(string.Format(UiStrings.EventNotValidMessage, "CursorChanged")); }
            remove { }
        }

        /// <include file='CS-Shared/ComponentModelProp.xml' path='Component[@name="DoubleClick"]/*'/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new event EventHandler DoubleClick
        {
            add { throw new NotSupportedException(string.Format(UiStrings.EventNotValidMessage, "DoubleClick")); }
            remove { }
        }

        /// <include file='CS-Shared/ComponentModelProp.xml' path='Component[@name="DragDrop"]/*'/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new event DragEventHandler DragDrop
        {
            add { throw new NotSupportedException(string.Format(UiStrings.EventNotValidMessage, "DragDrop")); }
            remove { }
        }

        /// <include file='CS-Shared/ComponentModelProp.xml' path='Component[@name="DragEnter"]/*'/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new event DragEventHandler DragEnter
        {
            add { throw new NotSupportedException(string.Format(UiStrings.EventNotValidMessage, "DragEnter")); }
            remove { }
        }

        /// <include file='CS-Shared/ComponentModelProp.xml' path='Component[@name="DragLeave"]/*'/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new event EventHandler DragLeave
        {
            add { throw new NotSupportedException(string.Format(UiStrings.EventNotValidMessage, "DragLeave")); }
            remove { }
        }

        /// <include file='CS-Shared/ComponentModelProp.xml' path='Component[@name="DragOver"]/*'/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new event DragEventHandler DragOver
        {
            add { throw new NotSupportedException(string.Format(UiStrings.EventNotValidMessage, "DragOver")); }
            remove { }
        }

        /// <include file='CS-Shared/ComponentModelProp.xml' path='Component[@name="EnabledChanged"]/*'/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new event EventHandler EnabledChanged
        {
            add { throw new NotSupportedException(string.Format(UiStrings.EventNotValidMessage, "EnabledChanged")); }
            remove { }
        }

        /// <include file='CS-Shared/ComponentModelProp.xml' path='Component[@name="Enter"]/*'/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new event EventHandler Enter
        {
            add { throw new NotSupportedException(string.Format(UiStrings.EventNotValidMessage, "Enter")); }
            remove { }
        }

        /// <include file='CS-Shared/ComponentModelProp.xml' path='Component[@name="FontChanged"]/*'/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new event EventHandler FontChanged
        {
            add { throw new NotSupportedException(string.Format(UiStrings.EventNotValidMessage, "FontChanged")); }
            remove { }
        }

        /// <include file='CS-Shared/ComponentModelProp.xml' path='Component[@name="ForeColorChanged"]/*'/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new event EventHandler ForeColorChanged
        {
            add { throw new NotSupportedException(string.Format(UiStrings.EventNotValidMessage, "ForeColorChanged")); }
            remove { }
        }

        /// <include file='CS-Shared/ComponentModelProp.xml' path='Component[@name="GiveFeedback"]/*'/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new event GiveFeedbackEventHandler GiveFeedback
        {
            add { throw new NotSupportedException(string.Format(UiStrings.EventNotValidMessage, "GiveFeedback")); }
            remove { }
        }

        /// <include file='CS-Shared/ComponentModelProp.xml' path='Component[@name="HelpRequested"]/*'/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new event HelpEventHandler HelpRequested
        {
            add { throw new NotSupportedException(string.Format(UiStrings.EventNotValidMessage, "HelpRequested")); }
            remove { }
        }

        /// <include file='CS-Shared/ComponentModelProp.xml' path='Component[@name="ImeModeChanged"]/*'/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new event EventHandler ImeModeChanged
        {
            add { throw new NotSupportedException(string.Format(UiStrings.EventNotValidMessage, "ImeModeChanged")); }
            remove { }
        }

        /// <include file='CS-Shared/ComponentModelProp.xml' path='Component[@name="KeyDown"]/*'/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new event KeyEventHandler KeyDown
        {
            add { throw new NotSupportedException(string.Format(UiStrings.EventNotValidMessage, "KeyDown")); }
            remove { }
        }

        /// <include file='CS-Shared/ComponentModelProp.xml' path='Component[@name="KeyPress"]/*'/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new event KeyPressEventHandler KeyPress
        {
            add { throw new NotSupportedException(string.Format(UiStrings.EventNotValidMessage, "KeyPress")); }
            remove { }
        }

        /// <include file='CS-Shared/ComponentModelProp.xml' path='Component[@name="KeyUp"]/*'/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new event KeyEventHandler KeyUp
        {
            add { throw new NotSupportedException(string.Format(UiStrings.EventNotValidMessage, "KeyUp")); }
            remove { }
        }

        /// <include file='CS-Shared/ComponentModelProp.xml' path='Component[@name="Layout"]/*'/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new event LayoutEventHandler Layout
        {
            add { throw new NotSupportedException(string.Format(UiStrings.EventNotValidMessage, "Layout")); }
            remove { }
        }

        /// <include file='CS-Shared/ComponentModelProp.xml' path='Component[@name="Leave"]/*'/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new event EventHandler Leave
        {
            add { throw new NotSupportedException(string.Format(UiStrings.EventNotValidMessage, "Leave")); }
            remove { }
        }

        /// <include file='CS-Shared/ComponentModelProp.xml' path='Component[@name="MouseCaptureChanged"]/*'/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new event EventHandler MouseCaptureChanged
        {
            add { throw new NotSupportedException(string.Format(UiStrings.EventNotValidMessage, "MouseCaptureChanged")); }
            remove { }
        }

        /// <include file='CS-Shared/ComponentModelProp.xml' path='Component[@name="MouseClick"]/*'/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new event MouseEventHandler MouseClick
        {
            add { throw new NotSupportedException(string.Format(UiStrings.EventNotValidMessage, "MouseClick")); }
            remove { }
        }

        /// <include file='CS-Shared/ComponentModelProp.xml' path='Component[@name="MouseDoubleClick"]/*'/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new event MouseEventHandler MouseDoubleClick
        {
            add { throw new NotSupportedException(string.Format(UiStrings.EventNotValidMessage, "MouseDoubleClick")); }
            remove { }
        }

        /// <include file='CS-Shared/ComponentModelProp.xml' path='Component[@name="MouseDown"]/*'/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new event MouseEventHandler MouseDown
        {
            add { throw new NotSupportedException(string.Format(UiStrings.EventNotValidMessage, "MouseDown")); }
            remove { }
        }

        /// <include file='CS-Shared/ComponentModelProp.xml' path='Component[@name="MouseEnter"]/*'/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new event EventHandler MouseEnter
        {
            add { throw new NotSupportedException(string.Format(UiStrings.EventNotValidMessage, "MouseEnter")); }
            remove { }
        }

        /// <include file='CS-Shared/ComponentModelProp.xml' path='Component[@name="MouseHover"]/*'/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new event EventHandler MouseHover
        {
            add { throw new NotSupportedException(string.Format(UiStrings.EventNotValidMessage, "MouseHover")); }
            remove { }
        }

        /// <include file='CS-Shared/ComponentModelProp.xml' path='Component[@name="MouseLeave"]/*'/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new event EventHandler MouseLeave
        {
            add { throw new NotSupportedException(string.Format(UiStrings.EventNotValidMessage, "MouseLeave")); }
            remove { }
        }

        /// <include file='CS-Shared/ComponentModelProp.xml' path='Component[@name="MouseMove"]/*'/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new event MouseEventHandler MouseMove
        {
            add { throw new NotSupportedException(string.Format(UiStrings.EventNotValidMessage, "MouseMove")); }
            remove { }
        }

        /// <include file='CS-Shared/ComponentModelProp.xml' path='Component[@name="MouseUp"]/*'/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new event MouseEventHandler MouseUp
        {
            add { throw new NotSupportedException(string.Format(UiStrings.EventNotValidMessage, "MouseUp")); }
            remove { }
        }

        /// <include file='CS-Shared/ComponentModelProp.xml' path='Component[@name="MouseWheel"]/*'/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new event MouseEventHandler MouseWheel
        {
            add { throw new NotSupportedException(string.Format(UiStrings.EventNotValidMessage, "MouseWheel")); }
            remove { }
        }

        /// <include file='CS-Shared/ComponentModelProp.xml' path='Component[@name="PaddingChanged"]/*'/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new event EventHandler PaddingChanged
        {
            add { throw new NotSupportedException(string.Format(UiStrings.EventNotValidMessage, "PaddingChanged")); }
            remove { }
        }

        /// <include file='CS-Shared/ComponentModelProp.xml' path='Component[@name="Paint"]/*'/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new event PaintEventHandler Paint
        {
            add { throw new NotSupportedException(string.Format(UiStrings.EventNotValidMessage, "Paint")); }
            remove { }
        }

        /// <include file='CS-Shared/ComponentModelProp.xml' path='Component[@name="QueryAccessibilityHelp"]/*'/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new event QueryAccessibilityHelpEventHandler QueryAccessibilityHelp
        {
            add { throw new NotSupportedException(string.Format(UiStrings.EventNotValidMessage, "QueryAccessibilityHelp")); }
            remove { }
        }

        /// <include file='CS-Shared/ComponentModelProp.xml' path='Component[@name="QueryContinueDrag"]/*'/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new event QueryContinueDragEventHandler QueryContinueDrag
        {
            add { throw new NotSupportedException(string.Format(UiStrings.EventNotValidMessage, "QueryContinueDrag")); }
            remove { }
        }

        /// <include file='CS-Shared/ComponentModelProp.xml' path='Component[@name="RightToLeftChanged"]/*'/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new event EventHandler RightToLeftChanged
        {
            add { throw new NotSupportedException(string.Format(UiStrings.EventNotValidMessage, "RightToLeftChanged")); }
            remove { }
        }

        /// <include file='CS-Shared/ComponentModelProp.xml' path='Component[@name="StyleChanged"]/*'/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new event EventHandler StyleChanged
        {
            add { throw new NotSupportedException(string.Format(UiStrings.EventNotValidMessage, "StyleChanged")); }
            remove { }
        }

        /// <include file='CS-Shared/ComponentModelProp.xml' path='Component[@name="TextChanged"]/*'/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new event EventHandler TextChanged
        {
            add { throw new NotSupportedException(string.Format(UiStrings.EventNotValidMessage, "TextChanged")); }
            remove { }
        }
        #endregion ** componentmodel-specific members

        #region Public properties
        /// <summary>
        /// Gets or sets the type of border to display around the control.
        /// </summary>
        [C1Description("BorderStyle", "Gets or sets the type of border to display around the control.")]
        [DefaultValue(BorderStyle.FixedSingle)]
        [C1Category("Appearance")]
        public BorderStyle BorderStyle
        {
            get
            {
                return _borderStyle;
            }
            set
            {
                // Only a real change calls UpdateStyles, which applies the style bits that
                // CreateParams computes for the new value to the existing window.
                if (_borderStyle != value)
                {
                    _borderStyle = value;
                    UpdateStyles();
                }
            }
        }

        /// <summary>
        /// Gets or sets which control borders are docked to its parent control and determines how the control is resized with its parent.
        /// </summary>
        [C1Description("Dock", "Gets or sets which control borders are docked to its parent control and determines how the control is resized with its parent.")]
        [DefaultValue(DockStyle.Right)]
        [C1Category("Layout")]
        public override DockStyle Dock
        {
            get
            {
                return base.Dock;
            }
            set
            {
                // Passes straight through; the override carries the attributes that give the
                // designer DockStyle.Right as the default InitComponent sets.
                base.Dock = value;
            }
        }

        /// <summary>
        /// The shortcut menu to display when the user right-clicks the control.
        /// </summary>
        [C1Description("ContextMenuStrip", "The shortcut menu to display when the user right-clicks the control.")]
        [C1Category("Behavior")]
        public override ContextMenuStrip ContextMenuStrip
        {
            get
            {
                return base.ContextMenuStrip;
            }
            set
            {
                // Supplying a strip turns off the browser's built-in context menu and shows the
                // strip in the browser too; assigning null turns the built-in menu back on.
                _browser.IsWebBrowserContextMenuEnabled = value == null;
                _browser.ContextMenuStrip = value;

                base.ContextMenuStrip = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the control is currently in 'authoring mode'.
        /// </summary>
        [Browsable(false)]
        [C1Description("AuthoringMode", "Gets or sets a value indicating whether the control is currently in 'authoring mode'.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool AuthoringMode
        {
            get
            {
                return _authoringMode;
            }
            set
            {
                // The panel exists only at run time after the handle is created; before that, or
                // in design mode, the assignment changes nothing and the getter keeps returning
                // the old value.
                if (_panel != null)
                {
                    if (value)
                    {
                        _panel.Show();
                    }
                    else
                    {
                        _panel.Hide();
                    }

                    _authoringMode = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the interval, in milliseconds, between the time the mouse enters a control or component and the time the associated HelpTopic is displayed in the C1DynamicHelp control.
        /// </summary>
        [C1Category("Misc")]
        [DefaultValue(500)]
        [C1Description("MouseHoverDelay", "Gets or sets the interval, in milliseconds, between the time the mouse enters a control or component and the time the associated HelpTopic is displayed in the C1DynamicHelp control.")]
        public int MouseHoverDelay
        {
            get
            {
                return _timer.Interval;
            }
            set
            {
                // The WinForms Timer rejects values below 1 with ArgumentOutOfRangeException, so a
                // zero or negative delay fails here. The value also sets how long the mouse must
                // rest before a hover lookup.
                _timer.Interval = value;
            }
        }

        /// <summary>
        /// Gets or sets the HelpTopic that is currently displayed by the C1DynamicHelp control.
        /// </summary>
        [C1Description("CurrentTopic", "Gets or sets the HelpTopic that is currently displayed by the C1DynamicHelp control.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public HelpTopic CurrentTopic
        {
            get
            {
                return _currentTopic;
            }
            set
            {
                // Assigning the topic already shown returns before any event, so neither Changing
                // nor Changed fires.
                if (_currentTopic == value)
                {
                    return;
                }

                TopicEventArgs e = new TopicEventArgs(value);
                // A subscriber may set e.Cancel; OnCurrentTopicChanging also cancels on its own
                // when the control is pinned down, and in that case no subscriber is called.
                OnCurrentTopicChanging(e);

                if (e.Cancel)
                {
                    return;
                }

                // Null is accepted: the topic is cleared and Changed still fires, but no
                // navigation happens, so the browser keeps showing the previous page.
                _currentTopic = value;
                if (_currentTopic != null)
                {
                    // Navigation sounds are switched off only around this programmatic navigation.
                    // Navigate returns without loading when the expanded URL is empty or equals
                    // the page already shown.
                    this.DisableNavigationSounds = true;
                    // The provider expands the topic's Url with GetFullUrl before it reaches the
                    // browser; the Navigating handler later compares against this same expanded
                    // form.
                    this.Navigate(this.Source.GetProvider().GetFullUrl(_currentTopic.Url));
                    this.DisableNavigationSounds = false;
                }
                OnCurrentTopicChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Gets or sets the location of the help source, such as the name of a .chm file (for HTML Help) or the name of the main .htm file (for NetHelp).
        /// </summary>
        [C1Category("Data")]
        [DefaultValue("")]
        [C1Description("HelpSource", "Gets or sets the location of the help source, such as the name of a .chm file (for HTML Help) or the name of the main .htm file (for NetHelp).")]
        [Editor(typeof(HelpFileNameEditor), typeof(UITypeEditor))]
        public string HelpSource
        {
            get
            {
                // Stored in the host, so controls sharing a host through MainControl report the
                // same source.
                return this.Source.GetSource();
            }
            set
            {
                // Design-mode state is handed to the host before the new source, so it is already
                // set when SetSource runs.
                this.Source.SetDesignMode(this.IsDesignMode);
                this.Source.SetSource(value);
            }
        }

        /// <summary>
        /// Represents a class with virtual methods that are used to supply information about custom controls used in the application.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Description("Resolver", "Represents a class with virtual methods that are used to supply information about custom controls used in the application.")]
        public UIElementResolver Resolver
        {
            get
            {
                // Returns null unless a custom resolver was assigned, even though the host always
                // holds one.
                return _useCustomResolver ? this.Source.GetResolver() : null;
            }
            set
            {
                if (value == null)
                {
                    // Null installs a fresh default UIElementResolver, which the timer tick and
                    // OnProviderUpdated can then call without null checks; the getter reports null
                    // again afterwards.
                    this.Source.SetResolver(new UIElementResolver());
                }
                else
                {
                    this.Source.SetResolver(value);
                }

                _useCustomResolver = value != null;
            }
        }

        /// <summary>
        /// Gets or sets a reference to a help provider.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Description("Provider", "Gets or sets a reference to a help provider.")]
        public IHelpProvider Provider
        {
            get
            {
                return this.Source.GetProvider();
            }
            set
            {
                if (value == null)
                {
                    // The host must always have a provider, since many members call GetProvider()
                    // and use the result directly.
                    throw new ArgumentNullException();
                }
                else
                {
                    this.Source.SetProvider(value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the default HelpTopicTrigger value for the C1DynamicHelp control.
        /// </summary>
        [Category("Misc")]
        [DefaultValue(HelpTopicTrigger.MouseEnter)]
        [C1Description("DefaultTrigger", "Gets or sets the default HelpTopicTrigger value for the C1DynamicHelp control.")]
        public HelpTopicTrigger DefaultTrigger
        {
            get
            {
                return this.Source.GetTrigger();
            }
            set
            {
                this.Source.SetTrigger(value);
            }
        }

        /// <summary>
        /// A dictionary that maps UI elements to MapItem objects.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Description("TopicMap", "A dictionary that maps UI elements to MapItem objects.")]
        public TopicMap TopicMap
        {
            get
            {
                // Guards the designer and early callers; Source is set in InitComponent and
                // becomes null only after Dispose.
                if (this.Source == null)
                {
                    return null;
                }

                return this.Source.TopicMap;
            }
        }

        /// <summary>
        /// Gets or sets a reference to another C1DynamicHelp control which will be used as a source of data for the current C1DynamicHelp control
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Description("MainControl", "Gets or sets a reference to another C1DynamicHelp control which will be used as a source of data for the current C1DynamicHelp control")]
        public C1DynamicHelp MainControl
        {
            get
            {
                return _mainControl;
            }
            set
            {
                // A non-null control makes this one share its HelpHost, so provider, resolver,
                // topic map and trigger come from the other control. Assigning through Source also
                // moves the provider-update subscription to the shared host.
                _mainControl = value;
                if (_mainControl != null)
                {
                    this.Source = _mainControl.Source;
                }
                else
                {
                    // Clearing the link starts from a brand-new empty host; settings held by the
                    // host that was shared are not carried over.
                    this.Source = new HelpHost();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the current help topic is pinned down.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Description("IsPinnedDown", "Gets or sets a value indicating whether the current help topic is pinned down.")]
        public bool IsPinnedDown
        {
            get
            {
                // Read only by OnCurrentTopicChanging, so pinning blocks every CurrentTopic
                // change, including ShowTopic calls and hover updates; links followed inside the
                // browser still navigate.
                return _isPinnedDown;
            }
            set
            {
                _isPinnedDown = value;
            }
        }

        /// <summary>
        /// Provides access to the browser object used to display the topics, so the programmer can use browser features programmatically, for example, to navigate help topics inside the C1DynamicHelp control.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Description("Browser", "Provides access to the browser object used to display the topics, so the programmer can use browser features programmatically, for example, to navigate help topics inside the C1DynamicHelp control.")]
        public WebBrowser Browser
        {
            get
            {
                return _browser;
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Makes the C1DynamicHelp control display the help topic that has the specified URL.
        /// </summary>
        /// <param name="topicUrl">URL of the topic to show (the one specified in the HelpSource file).</param>
        public void ShowTopic(String topicUrl)
        {
            // A missing provider, a null URL map or an unknown URL leaves the current topic
            // unchanged without error, unlike the context-ID overload, which throws.
            if (topicUrl == null)
            {
                throw new ArgumentNullException("topicUrl");
            }
            if (this.Source == null)
            {
                return;
            }

            if (this.Provider != null)
            {
                // Topics are requested from the provider before its URL map is read; the value
                // returned here is not used.
                this.Provider.GetTopics();
                Dictionary<String, HelpTopic> urlMap = this.Provider.GetUrlMap();
                if (urlMap != null && urlMap.ContainsKey(topicUrl))
                {
                    // Forwards to the HelpTopic overload, so the change still goes through
                    // CurrentTopic and its events.
                    this.ShowTopic(urlMap[topicUrl]);
                }
            }
        }

        /// <summary>
        /// Makes the C1DynamicHelp control display the specified help topic.
        /// </summary>
        /// <param name="topic">The HelpTopic object to display.</param>
        public void ShowTopic(HelpTopic topic)
        {
            if (topic == null)
            {
                throw new ArgumentNullException("topic");
            }
            CurrentTopic = topic;
        }

        /// <summary>
        /// Makes the C1DynamicHelp control display the help topic that has the specified ContextId.
        /// </summary>
        /// <param name="contextID">The ContextId of the help topic to display.</param>
        public void ShowTopic(int contextID)
        {
            if (this.Source == null)
            {
                return;
            }

            // Neither the provider nor its map is checked for null here. A context ID missing from
            // the map throws instead of being ignored: with IDs 10 and 20 mapped, ShowTopic(20)
            // shows that topic and ShowTopic(30) throws ArgumentException.
            Dictionary<int, HelpTopic> ctxtIdMap = this.Source.GetProvider().GetCtxtIdMap();
            if (ctxtIdMap.ContainsKey(contextID))
            {
                CurrentTopic = ctxtIdMap[contextID];
            }
            else
            {
                throw new ArgumentException(UiStrings.ContextIdNotFoundMessage, "contextID");
            }
        }

        /// <summary>
        /// Makes the C1DynamicHelp control display the help topic assocaited with the specified UI element.
        /// </summary>
        /// <param name="uiElement">The UI element whose topic to display.</param>
        public void ShowTopic(object uiElement)
        {
            if (uiElement == null)
            {
                throw new ArgumentNullException("uiElement");
            }

            if (this.Source == null)
            {
                return;
            }

            // The mapping is looked up by the element object itself, and its Url goes through the
            // string overload, so a URL the provider's map does not know shows nothing.
            MapItem mapItem = this.Source.TopicMap[uiElement];
            if (mapItem == null)
            {
                return;
            }

            this.ShowTopic(mapItem.Url);
        }

        /// <summary>
        /// Displays the default help topic.
        /// Which is the help topic displayed when the help file is opened;
        /// usually, the <c>index.html</c> or <c>index.htm file</c>.
        /// </summary>
        public void ShowDefaultTopic()
        {
            if (this.Source != null)
            {
                // The host receives this control so it can direct the default topic into it.
                this.Source.ShowDefaultHelp(this);
            }
        }

        /// <summary>
        /// Displays the help topic assocaited with the active control.
        /// </summary>
        /// <param name="displayTarget">A DisplayTarget value that specifies
        /// which element of the application will display the help topic.</param>
        public void ShowTopicForActiveControl(DisplayTarget displayTarget)
        {
            if (this.Source == null || this.Source.GetProvider() == null)
            {
                return;
            }

            // Only a ContainerControl top level such as a Form exposes ActiveControl; otherwise
            // mapItem stays null and at most the table of contents opens.
            ContainerControl topLevelControl = this.TopLevelControl as ContainerControl;
            MapItem mapItem = null;
            if (topLevelControl != null)
            {
                mapItem = this.Source.GetTopicFor(topLevelControl.ActiveControl);
            }

            // PanelAndWindow sets both flags. Panel sets only hasPanel, and ExternalWindow sets
            // only hasExternalWindow.
            bool hasExternalWindow =
                displayTarget == DisplayTarget.ExternalWindow || displayTarget == DisplayTarget.PanelAndWindow;
            bool hasPanel =
                displayTarget == DisplayTarget.Panel || displayTarget == DisplayTarget.PanelAndWindow;

            if (mapItem != null)
            {
                // A resolved HelpTopic's Url is used in preference to the raw Url stored on the
                // mapping.
                String mapItemUrl = mapItem.HelpTopic != null ? mapItem.HelpTopic.Url : mapItem.Url;
                if (hasExternalWindow)
                {
                    // The external window receives the topic URL as the parameter of the Topic
                    // tab.
                    this.Source.GetProvider().ShowExternalHelp(HelpTab.Topic, mapItemUrl);
                }

                if (hasPanel)
                {
                    // The panel path resolves the same URL through the provider's URL map; a URL
                    // missing from that map leaves the panel unchanged.
                    this.ShowTopic(mapItemUrl);
                }
            }
            else if (hasExternalWindow)
            {
                // With no mapping only the external window reacts, opening the table of contents;
                // a Panel-only target does nothing.
                this.Source.GetProvider().ShowExternalHelp(HelpTab.TableOfContents);
            }
        }

        /// <summary>
        /// Displays the specific tab of the help file's external window.
        /// </summary>
        /// <param name="tab">A HelpTab value that indicates the window's topic.</param>
        /// <example>
        /// <code>
        /// C1DynamicHelp1.ShowExternalHelp(HelpTab.Index);
        /// </code>
        /// </example>
        public void ShowExternalHelp(HelpTab tab)
        {
            // Unlike the ShowTopic overloads, this does not check Source for null before using it.
            this.Source.GetProvider().ShowExternalHelp(tab);
        }

        /// <summary>
        /// Displays the specific tab of the help file's external window.
        /// </summary>
        /// <param name="tab">A HelpTab value that indicates the window's topic.</param>
        /// <param name="parameter">A String value that indicates the name of the topic that must be displayed in the external window, or null.</param>
        public void ShowExternalHelp(HelpTab tab, object parameter)
        {
            // The parameter is passed to the provider untouched; ShowTopicForActiveControl uses
            // this route with HelpTab.Topic and a topic URL.
            this.Source.GetProvider().ShowExternalHelp(tab, parameter);
        }
        #endregion

        #region Events
        /// <summary>
        /// Occurs when the value of the CurrentTopic has changed.
        /// </summary>
        [C1Description("CurrentTopicChanged", "Fires after the value of the CurrentTopic has changed.")]
        public event EventHandler CurrentTopicChanged;
        /// <summary>
        /// Occurs before the value of the CurrentTopic changes.
        /// </summary>
        [C1Description("CurrentTopicChanging", "Fires before the value of the CurrentTopic changes.")]
        public event HelpTopicEventHandler CurrentTopicChanging;

        /// <summary>
        /// Raises the <see cref="C1DynamicHelp.CurrentTopicChanging"/> event.
        /// </summary>
        /// <param name="e">A <see cref="C1.Win.C1DynamicHelp.TopicEventArgs"/> object that contains the event data.</param>
        protected void OnCurrentTopicChanging(TopicEventArgs e)
        {
            // Pinning cancels before any subscriber runs, so CurrentTopicChanging handlers never
            // see a change that is refused for that reason.
            if (this.IsPinnedDown)
            {
                e.Cancel = true;
                return;
            }

            if (this.CurrentTopicChanging != null)
            {
                this.CurrentTopicChanging(this, e);
            }
        }

        /// <summary>
        /// Raises the <see cref="C1DynamicHelp.CurrentTopicChanged"/> event.
        /// </summary>
        /// <param name="e">A <see cref="EventArgs"/> object that contains the event data.</param>
        protected void OnCurrentTopicChanged(EventArgs e)
        {
            // Raised only after the new topic is stored and navigation has started, including when
            // the topic was set to null.
            if (this.CurrentTopicChanged != null)
            {
                this.CurrentTopicChanged(this, e);
            }
        }

        #endregion

        #region Control interface support

        /// <summary>
        /// FixedSingle adds the plain window border, Fixed3D adds the sunken client edge, and any
        /// other style adds neither. WndProc then repaints the FixedSingle border in the
        /// visual-style color.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override CreateParams CreateParams
        {
            get
            {
                const int WS_BORDER = 0x00800000;
                const int WS_EX_CLIENTEDGE = 0x00000200;
                CreateParams parameters = base.CreateParams;
                switch (this.BorderStyle)
                {
                    case BorderStyle.FixedSingle:
                        parameters.Style |= WS_BORDER;
                        break;
                    case BorderStyle.Fixed3D:
                        parameters.ExStyle |= WS_EX_CLIENTEDGE;
                        break;
                    default:
                        break;
                }

                return parameters;
            }
        }

        /// <summary>
        /// Takes over nonclient painting only for the FixedSingle border; every other message, and
        /// WM_NCPAINT under other border styles, goes to the base handler unchanged.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            const int WM_NCPAINT = 0x0085;
            const uint DCX_WINDOW = 0x00000001;
            const uint DCX_PARENTCLIP = 0x00000020;
            const uint DCX_INTERSECTRGN = 0x00000080;
            int msg = m.Msg;
            if (msg == WM_NCPAINT && this.BorderStyle == BorderStyle.FixedSingle)
            {
                // Default nonclient painting runs first, and the border is drawn over it
                // afterwards.
                base.WndProc(ref m);
                IntPtr wparam = m.WParam;
                // WParam carries the update region: DCX_INTERSECTRGN clips drawing to it, and
                // DCX_WINDOW makes coordinates relative to the whole window, so (0,0,Width,Height)
                // covers the frame.
                IntPtr dcx = GetDCEx(m.HWnd, wparam, DCX_WINDOW | DCX_PARENTCLIP | DCX_INTERSECTRGN);
                if (dcx != IntPtr.Zero)
                {
                    using (Graphics graphics = Graphics.FromHdc(dcx))
                    {
                        // Refreshes Width and Height from the window before the rectangle is built
                        // from them.
                        this.UpdateBounds();
                        Rectangle bounds = new Rectangle(0, 0, this.Width, this.Height);
                        ControlPaint.DrawBorder(graphics, bounds, VisualStyleInformation.TextControlBorder, ButtonBorderStyle.Solid);
                    }

                    // Result 1 marks the message handled. The DC is released only when GetDCEx
                    // returned one, and the early return keeps the base handler from running a
                    // second time.
                    m.Result = new IntPtr(1);
                    ReleaseDC(m.HWnd, dcx);
                }

                return;
            }

            base.WndProc(ref m);
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            // Only at run time: in design mode no panel, browser, timer handler or visibility
            // handler is attached, so the designer shows an empty bordered control.
            if (!this.IsDesignMode)
            {
                _panel = new AuthoringModePanel();

                // Apply panel settings
                _panel.Dock = DockStyle.Top;
                // The panel starts hidden; AuthoringMode shows or hides it later.
                _panel.Hide();
                Controls.Add(_panel);

                // Each time the control becomes visible, the host's project is initialized for
                // this control.
                this.VisibleChanged += new EventHandler(OnVisibleChanged);

                _timer.Tick += new EventHandler(_timer_Tick);
                // Ticks start now, once per MouseHoverDelay interval, for as long as the control
                // lives.
                _timer.Enabled = true;

                _browser.Dock = DockStyle.Fill;
                // Loads a document made of a single space, so the browser starts on an empty page
                // instead of having no document.
                _browser.DocumentText = " ";
                _browser.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(_browser_DocumentCompleted);
                _browser.Navigating += new WebBrowserNavigatingEventHandler(_browser_Navigating);
                _browser.AllowWebBrowserDrop = false;

                Controls.Add(_browser);
                // An index past the end moves the panel to the end of the collection. Docking lays
                // out from the end, so the top panel claims its strip first and the browser fills
                // the rest.
                Controls.SetChildIndex(_browser, 1);
                Controls.SetChildIndex(_panel, 2);
            }

            base.OnHandleCreated(e);
        }

        #endregion

        #region Disposing

        /// <summary>
        /// Runs the cleanup whether disposing is true or false, then defers to the base.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (_timer != null)
            {
                _timer.Stop();
                _timer.Dispose();
            }

            if (this.Source != null)
            {
                // The handler is removed from the host before _source is nulled, because clearing
                // the field directly bypasses the Source setter that would unregister it. With a
                // shared host this keeps the other control's updates from reaching a disposed
                // instance.
                this.Source.UnregisterProviderUpdate(this.OnProviderUpdated);
            }

            _currentElement = null;

            _source = null;
            _mainControl = null;
            _currentTopic = null;

            base.Dispose(disposing);
        }

        #endregion // Disposing
        #region Event handlers

        /// <summary>
        /// May run many times, once for each change to visible, so InitProject can be called
        /// repeatedly for the same host.
        /// </summary>
        private void OnVisibleChanged(object sender, EventArgs e)
        {
            if (this.Visible && this.Source != null)
            {
                this.Source.InitProject(this);
            }
        }

        /// <summary>
        /// Works as a hover detector: each tick compares the mouse with where it was on the
        /// previous tick and reports a newly rested-on element to the resolver.
        /// </summary>
        private void _timer_Tick(object sender, EventArgs e)
        {
            // Skips ticks after disposal, before the control has a top-level parent, and while
            // none of the application's forms is active.
            if (this.IsDisposed || this.TopLevelControl == null || Form.ActiveForm == null)
            {
                return;
            }

            // Acts only when the mouse is outside this control and has moved less than 3 pixels on
            // each axis since the previous tick, so it has rested for about one MouseHoverDelay.
            if (!this.MouseOver() && this.MousePosUnchanged())
            {
                Point mousePosition = Control.MousePosition;
                // The resolver finds the topmost UI element at the screen point within the
                // top-level control, which may be a component rather than a Control.
                object element = this.Source.GetResolver().GetTopmostUIElementAt(this.TopLevelControl, mousePosition);

                // the next prevents the timer procedure from acting when the
                // mouse location is outside the window handled by the current application
                if (!this.TopLevelControl.Bounds.Contains(mousePosition))
                {
                    // Returning here also skips the position update at the end, so
                    // _previousMousePos keeps its earlier value.
                    return;
                }

                // the next prevents the timer procedure from acting when the
                // mouse is hovering over the same object all the time
                if (element != null && element != _currentElement)
                {
                    this._currentElement = element;
                    // The element is handed to the resolver as an event rather than shown
                    // directly; a matching topic comes back, if at all, through the host's
                    // provider-update notification.
                    this.Source.GetResolver().RaiseUIElementEvent(_currentElement, HelpStatus.Option3);
                }
            }

            // cache mouse position for future use
            _previousMousePos = Control.MousePosition;
        }

        /// <summary>
        /// Measures movement since the last tick in screen pixels. From (100,100) to (102,98) gives
        /// shifts 2 and 2, so it counts as unchanged; to (103,100) gives a horizontal shift of 3,
        /// so it does not.
        /// </summary>
        private bool MousePosUnchanged()
        {
            int horShift = Math.Abs(Control.MousePosition.X - _previousMousePos.X);
            int verShift = Math.Abs(Control.MousePosition.Y - _previousMousePos.Y);

            return horShift < 3 && verShift < 3;
        }

        /// <summary>
        /// Records the loaded page so that Navigate can skip loading it again.
        /// </summary>
        private void _browser_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            if (_browser.Document != null)
            {
                _currentUrl = e.Url.AbsoluteUri;
            }
        }

        /// <summary>
        /// Uses strict bounds in client coordinates: for a control 200 pixels wide, X from 1 to 199
        /// counts as over it, while X equal to 0 or 200 does not.
        /// </summary>
        private bool MouseOver()
        {
            Point mousePos = PointToClient(Control.MousePosition);
            return mousePos.X > 0 && mousePos.Y > 0 && mousePos.X < Width && mousePos.Y < Height;
        }

        /// <summary>
        /// Returns on a disposed control or a missing browser; null, empty, or the page already
        /// displayed, compared with its absolute URI, is not loaded.
        /// </summary>
        private void Navigate(string url)
        {
            if (this.IsDisposed || _browser == null)
            {
                return;
            }

            if (!string.IsNullOrEmpty(url) && url != _currentUrl)
            {
                _browser.Navigate(url);
            }
        }

        /// <summary>
        /// Called by the host, possibly shared among several controls, whenever an element event
        /// occurs. It looks up the mapping for the element and trigger and switches topic only for
        /// the control on the same root form.
        /// </summary>
        private void OnProviderUpdated(object sender, TopicRequestEventArgs e)
        {
            if (this.IsDisposed)
            {
                return;
            }

            string containerName = "";

            if (this.TopLevelControl != null)
            {
                // Stays empty when the control has no top-level parent, so only an element whose
                // root name is also empty can match.
                containerName = this.TopLevelControl.Name;
            }

            string formName = this.Source.GetResolver().GetRootElementName(e.GetSource());
            MapItem item = this.Source.GetTopicFor(e.GetSource(), e.GetTrigger());

            if (item == null)
            {
                return;
            }

            // Compares the root name of the element that raised the event with this control's
            // top-level name. With controls on forms MainForm and Options sharing a host, an
            // element on Options updates only the control on Options.
            if (formName == containerName)
            {
                this.CurrentTopic = item.HelpTopic;
            }
        }

        /// <summary>
        /// Every browser navigation, including ones CurrentTopic starts and links the user follows,
        /// passes through the provider's CorrectUrl before loading.
        /// </summary>
        private void _browser_Navigating(object sender, WebBrowserNavigatingEventArgs e)
        {
            string url = e.Url.OriginalString;
            string correctedUrl = Provider.CorrectUrl(url);

            // A URL the provider rewrites is cancelled and loaded again under its corrected form.
            if (correctedUrl != url)
            {
                e.Cancel = true;
                _browser.Navigate(correctedUrl);
            }

            // Both sides pass through CorrectUrl and are compared as absolute URIs, ignoring case.
            // Landing on any page other than the current topic's clears the field directly,
            // without raising CurrentTopicChanging or CurrentTopicChanged.
            if (this.CurrentTopic != null && Uri.Compare(new Uri(Provider.CorrectUrl(Provider.GetFullUrl(this.CurrentTopic.Url))), new Uri(correctedUrl), UriComponents.AbsoluteUri, UriFormat.SafeUnescaped, StringComparison.InvariantCultureIgnoreCase) != 0)
            {
                _currentTopic = null;
            }
        }

        #endregion

        #region Internal methods

        /// <summary>
        /// Walks up the parent chain because a control nested inside a designed control can lack a
        /// site of its own; any ancestor whose site is in design mode counts.
        /// </summary>
        private bool IsDesignMode
        {
            get
            {
                for (Control c = this; c != null; c = c.Parent)
                {
                    if (c.Site != null && c.Site.DesignMode)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Set true and then false around programmatic navigation in the CurrentTopic setter.
        /// </summary>
        private bool DisableNavigationSounds
        {
            get
            {
                return _disableNavigationSounds;
            }
            set
            {
                try
                {
                    CoInternetSetFeatureEnabled(INTERNET_OPTION_DISABLE_NAVIGATION_SOUNDS, URLMON_OPTION_USERAGENT, value);
                    // The field changes only after the call returns, so an exception leaves the
                    // previous value in place.
                    _disableNavigationSounds = value;
                }
                catch
                {
                    // no sounds - no problem
                }
            }
        }

        /// <summary>
        /// Swapping hosts moves the OnProviderUpdated subscription from the old host to the new
        /// one; assigning the same host again does nothing.
        /// </summary>
        internal HelpHost Source
        {
            get
            {
                return _source;
            }
            set
            {
                if (_source != value)
                {
                    if (_source != null)
                    {
                        _source.UnregisterProviderUpdate(this.OnProviderUpdated);
                    }
                    _source = value;
                    if (_source != null)
                    {
                        _source.RegisterProviderUpdate(this.OnProviderUpdated);
                    }

                    // Rebuilt only when the panel exists, which happens at run time once the
                    // handle has been created.
                    if (_panel != null)
                    {
                        _panel.Build();
                    }
                }
            }
        }

        /// <summary>
        /// Shows the topic selector modally for one UI element and reports whether the user
        /// accepted it.
        /// </summary>
        internal bool EditHelpTopic(object uiElement, MapItemType mapItemType)
        {
            HelpTopicSelectorForm dialog = new HelpTopicSelectorForm();
            dialog.SetUIElement(uiElement);
            dialog.SetDynamicHelp(this);
            dialog.SetItemType(mapItemType);

            bool result = dialog.ShowDialog() == DialogResult.OK;
            if (result)
            {
                // The topic map is refreshed only after OK; cancelling leaves it untouched.
                this.Source.TopicMap.Refresh();
            }

            return result;
        }
        #endregion

        #region IExtenderProvider Members
        /// <summary>
        /// Offers the HelpTopic property on every component except C1DynamicHelp controls
        /// themselves.
        /// </summary>
        bool IExtenderProvider.CanExtend(Object extendee)
        {
            return extendee is Component && !(extendee is C1DynamicHelp);
        }

        /// <summary>
        /// Associates the specified MapItem object with the specified UI element.
        /// </summary>
        /// <param name="uiElement">The UI element with which to associate a help topic.</param>
        /// <param name="info">The MapItem object to associate to the UI element.</param>
        public void SetHelpTopic(Component uiElement, MapItem info)
        {
            // Public setter of the HelpTopic extender property; it pairs with GetHelpTopic by the
            // Get and Set naming that ProvideProperty expects.
            this.SetHelpTopicMapping(uiElement, info);
        }

        // changes the information for the object specified.
        internal void SetHelpTopicMapping(Object uiElement, MapItem info)
        {
            // A null element is ignored instead of throwing.
            if (uiElement == null)
            {
                return;
            }

            // A null MapItem or one with an empty Url removes the element's mapping, so clearing
            // the property in the designer unmaps the component.
            if (info == null || string.IsNullOrEmpty(info.Url))
            {
                this.Source.TopicMap.Remove(uiElement);
            }
            else
            {
                this.Source.TopicMap.Add(uiElement, info);
            }
        }
        #endregion

        #region HelpTopic extender property

        /// <summary>
        /// Getter of the HelpTopic extender property. It returns null for a null or unmapped
        /// component and assumes Source is set.
        /// </summary>
        [Editor(typeof(C1HelpTopicEditor), typeof(UITypeEditor))]
        public MapItem GetHelpTopic(Component uiElement)
        {
            if (uiElement != null && this.Source.TopicMap.ContainsKey(uiElement))
            {
                return this.Source.TopicMap[uiElement];
            }

            return null;
        }

        #endregion
    }
}
