using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Security.Permissions;
using System.Drawing.Design;
using System.Drawing;
using System.ComponentModel;

using C1.Util.Licensing;
using C1.Util.Localization;
using C1.Win.C1DynamicHelp.Design;
using C1.Win.C1DynamicHelp.Const;
using C1.Win.C1DynamicHelp.Providers;
using C1.Win.C1DynamicHelp.Internal;
using System.Runtime.InteropServices;

namespace C1.Win.C1DynamicHelp
{
	/// <summary>
	/// The <see cref="C1DynamicHelp"/> control facilitates viewing help files included in .chm, .demand, .hlp, .htm, .mht, .net and .xml format.
	/// </summary>
	/// <remarks>
	/// <para><see cref="C1DynamicHelp"/> provides users with dynamically created help based on the settings made
	/// through the <see cref="C1DynamicHelp"/> designer through the use of TopicMap. Using the designer you can
	/// setup a map for text fields, labels, buttons, list boxes, combo boxes, data grids, tab pages, check boxes
	/// and other controls on the form, then during design or runtime you can associate any control on the list
	/// including the form with any topic in the help file.</para>
	/// <para>The context-sensitive help can be viewed either in a separate window or in the same window. When the same
	/// window is used, the help text identified by the common TopicMap is retrieved and displayed in the control.</para>
	/// </remarks>
	[ToolboxBitmap(typeof(C1DynamicHelp),"C1DynamicHelp.png")]
	[LicenseProvider(typeof(System.ComponentModel.LicenseProvider))]
	[Designer("C1.Win.C1DynamicHelp.Design.DynamicHelpDesigner, C1.Win.C1DynamicHelp.4.Design")]
	[DefaultProperty("HelpSource")]
	[ProvideProperty("HelpTopic", typeof(System.ComponentModel.Component))]
	[C1Description("C1DynamicHelp", "Facilitates viewing help files in Windows Forms applications.")]
	[DefaultEvent("CurrentTopicChanged")]
	public class C1DynamicHelp :
		Control,
		IExtenderProvider
	{
		#region Constructors

		static C1DynamicHelp()
		{
            // Wraps the provider that is current for object and registers the wrapper for object.
            // Every type's descriptors in the AppDomain then pass through it. The static
            // constructor runs once, so this is registered only once.
            TypeDescriptor.AddProvider(new DynamizentaToerProvider(TypeDescriptor.GetProvider(typeof(object))), typeof(object));
		}

		private string _runtimeInfo = string.Empty;

		/// <summary>
		/// Initializes a new instance of the <see cref="C1DynamicHelp"/> control.
		/// </summary>
		public C1DynamicHelp()
		{
            // Runs before InitializeComponent, so if it throws, no timer, source or browser has
            // been created.
            ProviderInfo.Validate(typeof(C1DynamicHelp), this);
			InitializeComponent();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="C1DynamicHelp"/> control.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected C1DynamicHelp(string info)
		{
            _runtimeInfo = info;
            ProviderInfo.Validate(typeof(C1DynamicHelp), this);
			InitializeComponent();
		}

		/// <summary>
		/// The timer is created first because MouseHoverDelay reads its interval. The browser must
		/// exist before the ContextMenuStrip setter runs, but it is only added to Controls when the
		/// handle is created. The 500 ms interval and right docking match the DefaultValue
		/// attributes.
		/// </summary>
		private void InitializeComponent()
		{
			_timer = new Timer();
			_timer.Interval = 500;
			this.Size = new System.Drawing.Size(200, 300);
			this.BackColor = SystemColors.Window;
			base.Dock = DockStyle.Right;
			Source = new C1HelpSource();
			_browser = new WebBrowser();
		}

		#endregion

		#region Hide/Show unsupported properties/events

		/// <summary>
		/// Not supported for <b>C1DynamicHelp</b> control.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
		public override bool AllowDrop
		{
			get { return base.AllowDrop; }
			set { throw new NotSupportedException(string.Format(Strings.PropertyNotSupported, "AllowDrop")); }
		}

		/// <summary>
		/// Not supported for <b>C1DynamicHelp</b> control.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
		public override Color BackColor
		{
			get { return base.BackColor; }
			// The setter must pass through: InitializeComponent assigns BackColor, so throwing
			// here would break construction.
			set { base.BackColor = value; }
		}
		/// <summary>
		/// Not supported for <b>C1DynamicHelp</b> control.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
		public override Image BackgroundImage
		{
			get { return base.BackgroundImage; }
			set { throw new NotSupportedException(string.Format(Strings.PropertyNotSupported, "BackgroundImage")); }
		}
		/// <summary>
		/// Not supported for <b>C1DynamicHelp</b> control.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
		public override ImageLayout BackgroundImageLayout
		{
			get { return base.BackgroundImageLayout; }
			set { throw new NotSupportedException(string.Format(Strings.PropertyNotSupported, "BackgroundImageLayout")); }
		}
		/// <summary>
		/// Not supported for <b>C1DynamicHelp</b> control.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
		public override Cursor Cursor
		{
			get { return base.Cursor; }
			set { throw new NotSupportedException(string.Format(Strings.PropertyNotSupported, "Cursor")); }
		}
		/// <summary>
		/// Not supported for <b>C1DynamicHelp</b> control.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
		public new bool Enabled
		{
			get { return base.Enabled; }
			set { throw new NotSupportedException(string.Format(Strings.PropertyNotSupported, "Enabled")); }
		}
		/// <summary>
		/// Not supported for <b>C1DynamicHelp</b> control.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
		public override Font Font
		{
			get { return base.Font; }
			set { base.Font = value; }
		}
		/// <summary>
		/// Not supported for <b>C1DynamicHelp</b> control.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
		public override Color ForeColor
		{
			get { return base.ForeColor; }
			set { base.ForeColor = value; }
		}
		/// <summary>
		/// Not supported for <b>C1DynamicHelp</b> control.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
		public new ImeMode ImeMode
		{
			get { return base.ImeMode; }
			set { base.ImeMode = value; }
		}
		/// <summary>
		/// Not supported for <b>C1DynamicHelp</b> control.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
		public new Padding Padding
		{
			get { return base.Padding; }
			set { base.Padding = value; }
		}
		/// <summary>
		/// Not supported for <b>C1DynamicHelp</b> control.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
		public override RightToLeft RightToLeft
		{
			get { return base.RightToLeft; }
			set { throw new NotSupportedException(string.Format(Strings.PropertyNotSupported, "RightToLeft")); }
		}
		/// <summary>
		/// Not supported for <b>C1DynamicHelp</b> control.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
		public override string Text
		{
			// Always empty, whatever the base control holds.
			get { return ""; }
			set { throw new NotSupportedException(string.Format(Strings.PropertyNotSupported, "Text")); }
		}
		/// <summary>
		/// Not supported for <b>C1DynamicHelp</b> control.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
		public new bool UseWaitCursor
		{
			get { return base.UseWaitCursor; }
			set { throw new NotSupportedException(string.Format(Strings.PropertyNotSupported, "UseWaitCursor")); }
		}

		/// <summary>
		/// Not supported for <b>C1DynamicHelp</b> control.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public new event EventHandler BackColorChanged
		{ add { throw new NotSupportedException(string.Format(Strings.EventNotSupported, "BackColorChanged")); } remove { } }

		/// <summary>
		/// Not supported for <b>C1DynamicHelp</b> control.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public new event EventHandler BackgroundImageChanged
		{ add { throw new NotSupportedException(string.Format(Strings.EventNotSupported, "BackgroundImageChanged")); } remove { } }

		/// <summary>
		/// Not supported for <b>C1DynamicHelp</b> control.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public new event EventHandler BackgroundImageLayoutChanged
		{ add { throw new NotSupportedException(string.Format(Strings.EventNotSupported, "BackgroundImageLayoutChanged")); } remove { } }

		/// <summary>
		/// Not supported for <b>C1DynamicHelp</b> control.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public new event EventHandler BindingContextChanged
		{ add { throw new NotSupportedException(string.Format(Strings.EventNotSupported, "BindingContextChanged")); } remove { } }

		/// <summary>
		/// Not supported for <b>C1DynamicHelp</b> control.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public new event UICuesEventHandler ChangeUICues
		{ add { throw new NotSupportedException(string.Format(Strings.EventNotSupported, "ChangeUICues")); } remove { } }

		/// <summary>
		/// Not supported for <b>C1DynamicHelp</b> control.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public new event EventHandler Click
		{ add { throw new NotSupportedException(string.Format(Strings.EventNotSupported, "Click")); } remove { } }

		/// <summary>
		/// Not supported for <b>C1DynamicHelp</b> control.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public new event EventHandler CursorChanged
		{ add { throw new NotSupportedException(string.Format(Strings.EventNotSupported, "CursorChanged")); } remove { } }

		/// <summary>
		/// Not supported for <b>C1DynamicHelp</b> control.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public new event EventHandler DoubleClick
		{ add { throw new NotSupportedException(string.Format(Strings.EventNotSupported, "DoubleClick")); } remove { } }

		/// <summary>
		/// Not supported for <b>C1DynamicHelp</b> control.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public new event DragEventHandler DragDrop
		{ add { throw new NotSupportedException(string.Format(Strings.EventNotSupported, "DragDrop")); } remove { } }

		/// <summary>
		/// Not supported for <b>C1DynamicHelp</b> control.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public new event DragEventHandler DragEnter
		{ add { throw new NotSupportedException(string.Format(Strings.EventNotSupported, "DragEnter")); } remove { } }

		/// <summary>
		/// Not supported for <b>C1DynamicHelp</b> control.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public new event EventHandler DragLeave
		{ add { throw new NotSupportedException(string.Format(Strings.EventNotSupported, "DragLeave")); } remove { } }

		/// <summary>
		/// Not supported for <b>C1DynamicHelp</b> control.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public new event DragEventHandler DragOver
		{ add { throw new NotSupportedException(string.Format(Strings.EventNotSupported, "DragOver")); } remove { } }

		/// <summary>
		/// Not supported for <b>C1DynamicHelp</b> control.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public new event EventHandler EnabledChanged
		{ add { throw new NotSupportedException(string.Format(Strings.EventNotSupported, "EnabledChanged")); } remove { } }

		/// <summary>
		/// Not supported for <b>C1DynamicHelp</b> control.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public new event EventHandler Enter
		{ add { throw new NotSupportedException(string.Format(Strings.EventNotSupported, "Enter")); } remove { } }

		/// <summary>
		/// Not supported for <b>C1DynamicHelp</b> control.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public new event EventHandler FontChanged
		{ add { throw new NotSupportedException(string.Format(Strings.EventNotSupported, "FontChanged")); } remove { } }

		/// <summary>
		/// Not supported for <b>C1DynamicHelp</b> control.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public new event EventHandler ForeColorChanged
		{ add { throw new NotSupportedException(string.Format(Strings.EventNotSupported, "ForeColorChanged")); } remove { } }

		/// <summary>
		/// Not supported for <b>C1DynamicHelp</b> control.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public new event GiveFeedbackEventHandler GiveFeedback
		{ add { throw new NotSupportedException(string.Format(Strings.EventNotSupported, "GiveFeedback")); } remove { } }

		/// <summary>
		/// Not supported for <b>C1DynamicHelp</b> control.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public new event HelpEventHandler HelpRequested
		{ add { throw new NotSupportedException(string.Format(Strings.EventNotSupported, "HelpRequested")); } remove { } }

		/// <summary>
		/// Not supported for <b>C1DynamicHelp</b> control.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public new event EventHandler ImeModeChanged
		{ add { throw new NotSupportedException(string.Format(Strings.EventNotSupported, "ImeModeChanged")); } remove { } }

		/// <summary>
		/// Not supported for <b>C1DynamicHelp</b> control.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public new event KeyEventHandler KeyDown
		{ add { throw new NotSupportedException(string.Format(Strings.EventNotSupported, "KeyDown")); } remove { } }

		/// <summary>
		/// Not supported for <b>C1DynamicHelp</b> control.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public new event KeyPressEventHandler KeyPress
		{ add { throw new NotSupportedException(string.Format(Strings.EventNotSupported, "KeyPress")); } remove { } }

		/// <summary>
		/// Not supported for <b>C1DynamicHelp</b> control.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public new event KeyEventHandler KeyUp
		{ add { throw new NotSupportedException(string.Format(Strings.EventNotSupported, "KeyUp")); } remove { } }

		/// <summary>
		/// Not supported for <b>C1DynamicHelp</b> control.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public new event LayoutEventHandler Layout
		{ add { throw new NotSupportedException(string.Format(Strings.EventNotSupported, "Layout")); } remove { } }

		/// <summary>
		/// Not supported for <b>C1DynamicHelp</b> control.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public new event EventHandler Leave
		{ add { throw new NotSupportedException(string.Format(Strings.EventNotSupported, "Leave")); } remove { } }

		/// <summary>
		/// Not supported for <b>C1DynamicHelp</b> control.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public new event EventHandler MouseCaptureChanged
		{ add { throw new NotSupportedException(string.Format(Strings.EventNotSupported, "MouseCaptureChanged")); } remove { } }

		/// <summary>
		/// Not supported for <b>C1DynamicHelp</b> control.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public new event MouseEventHandler MouseClick
		{ add { throw new NotSupportedException(string.Format(Strings.EventNotSupported, "MouseClick")); } remove { } }

		/// <summary>
		/// Not supported for <b>C1DynamicHelp</b> control.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public new event MouseEventHandler MouseDoubleClick
		{ add { throw new NotSupportedException(string.Format(Strings.EventNotSupported, "MouseDoubleClick")); } remove { } }

		/// <summary>
		/// Not supported for <b>C1DynamicHelp</b> control.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public new event MouseEventHandler MouseDown
		{ add { throw new NotSupportedException(string.Format(Strings.EventNotSupported, "MouseDown")); } remove { } }

		/// <summary>
		/// Not supported for <b>C1DynamicHelp</b> control.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public new event EventHandler MouseEnter
		{ add { throw new NotSupportedException(string.Format(Strings.EventNotSupported, "MouseEnter")); } remove { } }

		/// <summary>
		/// Not supported for <b>C1DynamicHelp</b> control.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public new event EventHandler MouseHover
		{ add { throw new NotSupportedException(string.Format(Strings.EventNotSupported, "MouseHover")); } remove { } }

		/// <summary>
		/// Not supported for <b>C1DynamicHelp</b> control.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public new event EventHandler MouseLeave
		{ add { throw new NotSupportedException(string.Format(Strings.EventNotSupported, "MouseLeave")); } remove { } }

		/// <summary>
		/// Not supported for <b>C1DynamicHelp</b> control.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public new event MouseEventHandler MouseMove
		{ add { throw new NotSupportedException(string.Format(Strings.EventNotSupported, "MouseMove")); } remove { } }

		/// <summary>
		/// Not supported for <b>C1DynamicHelp</b> control.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public new event MouseEventHandler MouseUp
		{ add { throw new NotSupportedException(string.Format(Strings.EventNotSupported, "MouseUp")); } remove { } }

		/// <summary>
		/// Not supported for <b>C1DynamicHelp</b> control.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public new event MouseEventHandler MouseWheel
		{ add { throw new NotSupportedException(string.Format(Strings.EventNotSupported, "MouseWheel")); } remove { } }

		/// <summary>
		/// Not supported for <b>C1DynamicHelp</b> control.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public new event EventHandler PaddingChanged
		{ add { throw new NotSupportedException(string.Format(Strings.EventNotSupported, "PaddingChanged")); } remove { } }

		/// <summary>
		/// Not supported for <b>C1DynamicHelp</b> control.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public new event PaintEventHandler Paint
		{ add { throw new NotSupportedException(string.Format(Strings.EventNotSupported, "Paint")); } remove { } }

		/// <summary>
		/// Not supported for <b>C1DynamicHelp</b> control.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public new event QueryAccessibilityHelpEventHandler QueryAccessibilityHelp
		{ add { throw new NotSupportedException(string.Format(Strings.EventNotSupported, "QueryAccessibilityHelp")); } remove { } }

		/// <summary>
		/// Not supported for <b>C1DynamicHelp</b> control.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public new event QueryContinueDragEventHandler QueryContinueDrag
		{ add { throw new NotSupportedException(string.Format(Strings.EventNotSupported, "QueryContinueDrag")); } remove { } }

		/// <summary>
		/// Not supported for <b>C1DynamicHelp</b> control.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public new event EventHandler RightToLeftChanged
		{ add { throw new NotSupportedException(string.Format(Strings.EventNotSupported, "RightToLeftChanged")); } remove { } }

		/// <summary>
		/// Not supported for <b>C1DynamicHelp</b> control.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public new event EventHandler StyleChanged
		{ add { throw new NotSupportedException(string.Format(Strings.EventNotSupported, "StyleChanged")); } remove { } }

		/// <summary>
		/// Not supported for <b>C1DynamicHelp</b> control.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public new event EventHandler TextChanged
		{ add { throw new NotSupportedException(string.Format(Strings.EventNotSupported, "TextChanged")); } remove { } }

		#endregion

		#region Public properties

		/// <summary>
		/// Gets or sets the type of border to display around the control.
		/// </summary>
		[C1Category("Appearance"), C1Description("BorderStyle", "Gets or sets the type of border to display around the control.")]
		[DefaultValue(BorderStyle.FixedSingle)]
		public BorderStyle BorderStyle
		{
			get { return _borderStyle; }
			set
			{
				// UpdateStyles re-reads CreateParams, which is how a new border style reaches the
				// window.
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
		[C1Category("Layout"), C1Description("Dock", "Gets or sets which control borders are docked to its parent control and determines how the control is resized with its parent.")]
		[DefaultValue(DockStyle.Right)]
		public override DockStyle Dock
		{
			get { return base.Dock; }
			set { base.Dock = value; }
		}

		/// <summary>
		/// The shortcut menu to display when the user right-clicks the control.
		/// </summary>
		[C1Category("Behavior"), C1Description("ContextMenuStrip", "The shortcut menu to display when the user right-clicks the control.")]
		public override ContextMenuStrip ContextMenuStrip
		{
			get
			{
				return base.ContextMenuStrip;
			}
			set
			{
				// The browser's own context menu is enabled only when no strip is assigned.
				// Setting null restores it.
				_browser.IsWebBrowserContextMenuEnabled = value == null;
				_browser.ContextMenuStrip = value;
				base.ContextMenuStrip = value;
			}
		}

        /// <summary>
        /// Gets or sets a value indicating whether the control is currently in 'authoring mode'.
        /// </summary>
        [Browsable(false), C1Description("AuthoringMode", "Gets or sets a value indicating whether the control is currently in 'authoring mode'.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool AuthoringMode
		{
			get { return _authoringMode; }
			set
			{
				// Before the handle is created, and always in design mode, _capture is null. The
				// assignment is then dropped and the getter keeps returning the previous value.
				if (_capture != null)
				{
					if (value)
					{
						_capture.Show();
					}
					else
					{
						_capture.Hide();
					}
					_authoringMode = value;
				}
			}
		}

        /// <summary>
        /// Gets or sets the interval, in milliseconds, between the time the mouse enters a control or component and the time the associated <b>HelpTopic</b> 
        /// is displayed in the <b>C1DynamicHelp</b> control.
        /// </summary>
        [C1Category("Misc"), C1Description("MouseHoverDelay", "Gets or sets the interval, in milliseconds, between the time the mouse enters a control or component and the time the associated HelpTopic is displayed in the C1DynamicHelp control.")]
		[DefaultValue(500)]
		public int MouseHoverDelay
		{
			// MouseHoverDelay is the timer's own interval, so it sets both the polling period and
			// the stillness window. Windows Forms rejects values below 1.
			get { return _timer.Interval; }
			set { _timer.Interval = value; }
		}

        /// <summary>
        /// Gets or sets the <b>HelpTopic</b> that is currently displayed by the <b>C1DynamicHelp</b> control.
        /// </summary>
        [Browsable(false), C1Description("CurrentTopic", "Gets or sets the HelpTopic that is currently displayed by the C1DynamicHelp control.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public HelpTopic CurrentTopic
		{
			get
			{
				return _currentTopic;
			}
			set
			{
				// Reassigning the same topic instance raises no events and does not reload the
				// page.
				if (_currentTopic == value)
					return;

				// The Changing event runs before the field is assigned, so a cancel, including one
				// forced by IsPinnedDown, leaves the old topic in place.
				TopicEventArgs e = new TopicEventArgs(value);
				OnCurrentTopicChanging(e);
				if (e.Cancel)
					return;

				_currentTopic = value;
                // Assigning null stores null and still raises CurrentTopicChanged, but the browser
                // keeps showing the previous page.
                if (_currentTopic != null)
                {
                    // Navigation sounds are switched off process-wide only around programmatic
                    // navigation. Outside this window the setting is back to its normal state. If
                    // ShowUrl throws, the flag stays on.
                    DisableNavigationSounds = true;
                    ShowUrl(Source.Provider.GetFullUrl(_currentTopic.Url));
                    DisableNavigationSounds = false;
                }

                OnCurrentTopicChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Fires after the value of the <see cref="CurrentTopic"/> has changed.
		/// </summary>
        [C1Description("CurrentTopicChanged", "Fires after the value of the CurrentTopic has changed.")]
        public event EventHandler CurrentTopicChanged;

        /// <summary>
        ///  Fires before the value of the <b>CurrentTopic</b> changes.
        /// </summary>
        [C1Description("CurrentTopicChanging", "Fires before the value of the CurrentTopic changes.")]
        public event HelpTopicEventHandler CurrentTopicChanging;

		/// <summary>
		/// Raises the <see cref="CurrentTopicChanging"/> event, cancelling the change if the current topic is pinned down.
		/// </summary>
		protected void OnCurrentTopicChanging(TopicEventArgs e)
		{
			// When pinned, the change is cancelled before subscribers run, so CurrentTopicChanging
			// handlers never see it.
			if (IsPinnedDown)
			{
				e.Cancel = true;
				return;
			}

			if (CurrentTopicChanging != null)
				CurrentTopicChanging(this, e);
		}

		/// <summary>
		/// Fires after the value of the <see cref="CurrentTopic"/> has changed.
		/// </summary>
		protected void OnCurrentTopicChanged(EventArgs e)
		{
			if (CurrentTopicChanged != null)
				CurrentTopicChanged(this, e);
		}

        /// <summary>
        /// Gets or sets the location of the help source, such as the name of a .chm file (for HTML Help) or the name of the main .htm file (for NetHelp).
        /// </summary>
		[C1Category("Data"), C1Description("HelpSource", "Gets or sets the location of the help source, such as the name of a .chm file (for HTML Help) or the name of the main .htm file (for NetHelp).")]
        [Editor("C1.Win.C1DynamicHelp.Design.HelpFileNameEditor, C1.Win.C1DynamicHelp.4.Design, Version=4.0.20211.495, Culture=neutral, PublicKeyToken=f95c5890a3995862", typeof(UITypeEditor))]
		[DefaultValue("")]
		public string HelpSource
		{
			get { return _helpSource.Source; }
			set
			{
				// Design mode is copied to the source before the new location is assigned, so the
				// source already knows its context when it handles that assignment.
				_helpSource.IsDesignMode = IsDesignMode;
				_helpSource.Source = value;
			}
		}

        /// <summary>
        /// Represents a class with virtual methods that are used to supply information about custom controls used in the application.
        /// </summary>
        [Browsable(false), C1Description("Resolver", "Represents a class with virtual methods that are used to supply information about custom controls used in the application.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public UIElementResolver Resolver
		{
			get
			{
				// Returns null unless a non-null resolver was assigned, even though the source
				// always holds one after a null assignment.
				if (_userResolver)
					return _helpSource.Resolver;
				return null;
			}
			set
			{
				// Null installs a fresh default resolver rather than leaving the source without
				// one.
				if (value == null)
					_helpSource.Resolver = new UIElementResolver();
				else
					_helpSource.Resolver = value;
				_userResolver = value != null;
			}
		}

        /// <summary>
        /// Gets or sets a reference to a help provider.
        /// </summary>
        [Browsable(false), C1Description("Provider", "Gets or sets a reference to a help provider.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IHelpProvider Provider
		{
			get { return _helpSource.Provider; }
			set
			{
				// A provider is required; null is rejected.
				if (value == null)
					throw new ArgumentNullException();
				_helpSource.Provider = value;
			}
		}

        /// <summary>
        /// Gets or sets the default <see cref="HelpTopicTrigger"/> value for the <b>C1DynamicHelp</b> control.
        /// </summary>
        [Category("Misc"), C1Description("DefaultTrigger", "Gets or sets the default HelpTopicTrigger value for the C1DynamicHelp control.")]
		[DefaultValue(HelpTopicTrigger.MouseEnter)]
		public HelpTopicTrigger DefaultTrigger
		{
			get { return _helpSource.DefaultEvent; }
			set { _helpSource.DefaultEvent = value; }
		}

        /// <summary>
        /// A dictionary that maps UI elements to <see cref="MapItem"/> objects.
        ///</summary>
        [Browsable(false), C1Description("TopicMap", "A dictionary that maps UI elements to MapItem objects.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public TopicMap TopicMap
		{
			get
			{
				if (Source == null)
					return null;
				return Source.TopicMap;
			}
		}

        /// <summary>
        /// Gets or sets a reference to another <b>C1DynamicHelp</b> control which will be used as a source of data for the current <b>C1DynamicHelp</b> control
        /// </summary>
        [Browsable(false), C1Description("MainControl", "Gets or sets a reference to another C1DynamicHelp control which will be used as a source of data for the current C1DynamicHelp control")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public C1DynamicHelp MainControl
		{
			get
			{
				return _mainControl;
			}
			set
			{
				// The panel shares the main control's source object, including its TopicMap.
				// Clearing it gives this panel a new, empty source rather than its earlier one.
				_mainControl = value;
				if (_mainControl != null)
					Source = _mainControl.Source;
				else
					Source = new C1HelpSource();
			}
		}

        /// <summary>
        /// Gets or sets a value indicating whether the current help topic is pinned down.
        /// </summary>
        [Browsable(false), C1Description("IsPinnedDown", "Gets or sets a value indicating whether the current help topic is pinned down.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsPinnedDown
		{
			get { return _isPinnedDown; }
			set { _isPinnedDown = value; }
		}

        /// <summary>
        /// Provides access to the browser object used to display the topics, so the programmer can use browser features programmatically, 
        /// for example, to navigate help topics inside the <b>C1DynamicHelp</b> control.
        /// </summary>
        [Browsable(false), C1Description("Browser", "Provides access to the browser object used to display the topics, so the programmer can use browser features programmatically, for example, to navigate help topics inside the C1DynamicHelp control.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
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
		/// Makes the topic with the given URL show in the <see cref="C1DynamicHelp"/> control.
		/// </summary>
		/// <param name="topicUrl">URL of the topic that needs to be shown in the control.</param>
		public void ShowTopic(string topicUrl)
		{
			if (topicUrl == null)
				throw new ArgumentNullException("topicUrl");

			if (_helpSource == null)
				return;

			// The provider is asked for its topics before the URL map is read; the returned value
			// is not used.
			if (Provider != null)
			{
				Provider.GetTopics();
				Dictionary<string, HelpTopic> map = Provider.GetUrlMap();
				// Only an exact key in the URL map shows anything; unknown URLs are ignored
				// silently.
				if (map != null && map.ContainsKey(topicUrl))
					ShowTopic(map[topicUrl]);
			}
		}
		/// <summary>
		/// Makes the given topic show in the <see cref="C1DynamicHelp"/> control.
		/// </summary>
		/// <param name="topic">Topic that needs to be shown in the control.</param>
		public void ShowTopic(HelpTopic topic)
		{
			if (topic == null)
				throw new ArgumentNullException("topic");
			// Goes through CurrentTopic, so pinning and CurrentTopicChanging apply.
			CurrentTopic = topic;
		}
		/// <summary>
		/// Makes the topic with the given ID show in the <see cref="C1DynamicHelp"/> control.
		/// </summary>
		/// <param name="contextID">ID of the topic that needs to be shown in the control.</param>
		public void ShowTopic(int contextID)
		{
			if (_helpSource == null)
				return;

			Dictionary<int, HelpTopic> idMap = Source.Provider.GetCtxtIdMap();
			// An unknown context ID throws, unlike the URL overload, which ignores unknown URLs.
			if (idMap.ContainsKey(contextID))
				CurrentTopic = idMap[contextID];
			else
				throw new ArgumentException(Strings.NoSuchContextID, "contextID");
		}
		/// <summary>
		/// Makes the topic that is associated with the given UI element show in the <see cref="C1DynamicHelp"/> control.
		/// </summary>
		/// <param name="uiElement">UI element that's already bound to a help topic in the current help system.</param>
		public void ShowTopic(object uiElement)
		{
            if (uiElement == null)
                throw new ArgumentNullException("uiElement");

            if (_helpSource == null)
				return;

			// An unmapped element is ignored. The MapItem's own Url is used, not its resolved
			// HelpTopic.
			MapItem info = Source.TopicMap[uiElement];

			if (info == null)
				return;

            ShowTopic(info.Url);
		}

		/// <summary>
		/// Shows the default topic for the <see cref="C1DynamicHelp"/> control.
		/// </summary>
		public void ShowDefaultTopic()
		{
			if (_helpSource != null)
				_helpSource.ShowDefaultTopic(this);
		}

		/// <summary>
		/// This function shows the topic which is associated with the active control on the form by searching the current TopicMap.
		/// It also displays context sensitive help if there is a help which has been associated with the active control.
		/// </summary>
		/// <param name="displayTarget">Determines whether the context sensitive help needs to be displayed in an external window/help.</param>
		public void ShowTopicForActiveControl(DisplayTarget displayTarget)
		{
			if (_helpSource == null || _helpSource.Provider == null)
				return;

			// Only a ContainerControl top-level control has an ActiveControl. Otherwise no topic
			// is found, and at most the table of contents is shown.
			ContainerControl panel = TopLevelControl as ContainerControl;
			MapItem helpTopic = null;
			if (panel != null)
				helpTopic = _helpSource.GetHelpTopicWithParents(panel.ActiveControl);

			// Panel shows in this control only, ExternalWindow in the external viewer only, and
			// PanelAndWindow in both.
			bool showTopic = displayTarget == DisplayTarget.ExternalWindow || displayTarget == DisplayTarget.PanelAndWindow;
			bool showPanel = displayTarget == DisplayTarget.ControlPanel || displayTarget == DisplayTarget.PanelAndWindow;

			if (helpTopic != null)
			{
				// The resolved topic's URL is preferred over the URL stored in the MapItem.
				string url = (helpTopic.HelpTopic != null) ? helpTopic.HelpTopic.Url : helpTopic.Url;
				if (showTopic)
					_helpSource.Provider.ShowExternalHelp(HelpTab.Topic, url);
				if (showPanel)
					ShowTopic(url);
			}
			else // if no topic is found for the active control, select the [Table of Contents] help tab
			{
				// With no topic, the panel is left unchanged and only the external window reacts.
				if (showTopic)
					_helpSource.Provider.ShowExternalHelp(HelpTab.TableOfContents);
			}
		}
		/// <summary>
		/// Shows the given help tab in an external window.
		/// </summary>
		/// <param name="tab">Help tab that needs to be displayed (Topic, Table of Contents, Index, Search).</param>
		public void ShowExternalHelp(HelpTab tab)
		{
			_helpSource.Provider.ShowExternalHelp(tab);
		}
		/// <summary>
		/// Shows the given help tab in an external window.
		/// </summary>
		/// <param name="tab">Help tab that needs to be displayed (Topic, Table of Contents, Index, Search).</param>
		/// <param name="parameter">Tab-specific parameter value (e.g. for <see cref="HelpTab.Topic"/>, it can be a URL).</param>
		public void ShowExternalHelp(HelpTab tab, object parameter)
		{
			_helpSource.Provider.ShowExternalHelp(tab, parameter);
		}
		#endregion

		#region Protected methods

		/// <summary>
		/// Prepares values of parameters for the control's creation.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override CreateParams CreateParams
		{
			[SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
			get
			{
				// FixedSingle adds a window style bit and Fixed3D an extended style bit. None adds
				// neither.
				CreateParams cp = base.CreateParams;
				switch (BorderStyle)
				{
					case BorderStyle.FixedSingle:
						cp.Style |= 0x800000;
						break;

					case BorderStyle.Fixed3D:
						cp.ExStyle |= 0x200;
						break;
				}
				return cp;
			}
		}
		/// <summary>
		/// Processes system window messages before dispatching them to the object's Windows procedure.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[UIPermission(SecurityAction.LinkDemand)]
		[SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
		[SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.Infrastructure)]
		protected override void WndProc(ref System.Windows.Forms.Message m)
		{
			// For this message with a FixedSingle border, default processing runs first and the
			// border line is drawn over it. Every other message and border style goes straight to
			// the base.
			if ((m.Msg == 0x85) && (BorderStyle == BorderStyle.FixedSingle))
			{
				base.WndProc(ref m);
				IntPtr wParam = m.WParam;
				IntPtr hdc = GetDCEx(m.HWnd, wParam, 0xa1);
				if (hdc != IntPtr.Zero)
				{
					using (Graphics graphics = Graphics.FromHdc(hdc))
					{
						// Refreshes Width and Height from the window so the border follows the
						// current size.
						UpdateBounds();
						// The window DC's origin is the outer corner, so this rectangle covers the
						// outer edge of the window.
						Rectangle clientRectangle = new Rectangle(0, 0, this.Width, this.Height);
						ControlPaint.DrawBorder(graphics, clientRectangle, System.Windows.Forms.VisualStyles.VisualStyleInformation.TextControlBorder, ButtonBorderStyle.Solid);
					}
					// The message is reported as handled only when a DC was obtained; otherwise
					// the base result stands.
					m.Result = (IntPtr)1;
					// Released only after the Graphics wrapping the DC has been disposed at the
					// end of the using block.
					ReleaseDC(m.HWnd, hdc);
				}
			}
			else
			{
				base.WndProc(ref m);
			}
		}

		/// <summary>
		/// This override is used to make the desired initializations of the control after its handle is created.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override void OnHandleCreated(System.EventArgs e)
		{
			// In design mode no capture strip or browser is added and the timer is never enabled.
			// AuthoringMode therefore has no effect at design time, and hover detection only
			// exists at runtime.
			if (!IsDesignMode)
			{
				_capture = new ControlCapture();
				_capture.Dock = DockStyle.Top;
				_capture.Hide();
				Controls.Add(_capture);
				VisibleChanged += C1DynamicHelp_VisibleChanged;
				_timer.Tick += _timer_Tick;
				_timer.Enabled = true;
				_browser.Dock = DockStyle.Fill;
				// Gives the browser a minimal document before any topic is shown; that load also
				// passes through DocumentCompleted.
				_browser.DocumentText = " ";
				_browser.DocumentCompleted += _browser_DocumentCompleted;
				_browser.Navigating += _browser_Navigating;
				_browser.AllowWebBrowserDrop = false;
				Controls.Add(_browser);
				// The capture strip must end up after the browser in the collection. Docking is
				// laid out from the end of the collection, so the Top strip claims its height
				// before the Fill browser takes the rest. With only these two children, the order
				// after the Add calls is [capture, browser]. Index 2 is past the end, so the
				// capture moves last, giving [browser, capture].
				Controls.SetChildIndex(_browser, 1);
				Controls.SetChildIndex(_capture, 2);
			}
			// Child setup happens before the base call, so HandleCreated subscribers already see
			// the browser and capture strip.
			base.OnHandleCreated(e);
		}

		/// <summary>
		/// This override is used to dispose of resources used by this instance.
		/// </summary>
		/// <param name="disposing">A boolean value indicating if this function is called from the Dispose method.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override void Dispose(bool disposing)
		{
			if (_timer != null)
			{
				// Stopped before disposal so no tick runs against the fields cleared below.
				_timer.Stop();
				_timer.Dispose();
			}
			if (_helpSource != null)
			{
				// The source can be shared with other panels through MainControl and outlive this
				// one. Without this the shared source would keep raising ActiveControlChanged into
				// a disposed control.
				_helpSource.ActiveControlChanged -= _helpSource_ActiveControlChanged;
			}
			_lastCtrl = null;
			// After this, the public ShowTopic overloads and ShowDefaultTopic return early on the
			// null source.
			_helpSource = null;
			_mainControl = null;
			_currentTopic = null;
			base.Dispose(disposing);
		}
		#endregion

		#region Private members

		private WebBrowser _browser;
		private ControlCapture _capture;
		private Timer _timer;
		private object _lastCtrl;
		private string _urlShown;
		private bool _authoringMode;
		private bool _isPinnedDown;
		private C1HelpSource _helpSource;
		private C1DynamicHelp _mainControl;
		private HelpTopic _currentTopic;
		private BorderStyle _borderStyle = BorderStyle.FixedSingle;
		private bool _userResolver;
		/// <summary>
		/// Starts at (0,0), so the first tick treats the cursor as still only if it lies within 2
		/// pixels of the screen origin.
		/// </summary>
		private Point _lastPoint = Point.Empty;
		private bool _disableNavigationSounds;

		[DllImport("user32")]
		internal static extern IntPtr GetDCEx(IntPtr hWnd, IntPtr hRgnClip, uint flags);

		[DllImport("user32")]
		internal static extern int ReleaseDC(IntPtr hWnd, IntPtr hdc);

        /// <summary>
        /// Enables a specified Internet feature for a process.
        /// </summary>
        /// <param name="FeatureEntry">The Feature control key. Must be FEATURE_DISABLE_NAVIGATION_SOUNDS.</param>
        /// <param name="dwFlags">Specifies the process for which the Feature is enabled. Must be SET_FEATURE_ON_PROCESS.</param>
        /// <param name="fEnable">Specifies whether the Feature is enabled.</param>
        [DllImport("urlmon.dll")]
        [return: MarshalAs(UnmanagedType.Error)]
        private static extern int CoInternetSetFeatureEnabled(int FeatureEntry, [MarshalAs(UnmanagedType.U4)] int dwFlags, bool fEnable);

        const int FEATURE_DISABLE_NAVIGATION_SOUNDS = 21;
        const int SET_FEATURE_ON_PROCESS = 0x00000002;

        private void C1DynamicHelp_VisibleChanged(object sender, EventArgs e)
		{
			// Only becoming visible re-shows the current topic; hiding changes nothing.
			if (Visible)
			{
				if (_helpSource != null)
					_helpSource.ShowCurrentTopic(this);
			}
		}

		/// <summary>
		/// Checks for the change of help topic.
		/// </summary>
		private void _timer_Tick(object sender, EventArgs e)
		{
			// Nothing is done while disposed, before the panel is placed in a top-level control,
			// or while none of the application's forms is active.
			if (IsDisposed || TopLevelControl == null || Form.ActiveForm == null)
				return;
			// Hover is only looked for while the cursor is outside this panel and has stayed still
			// for one tick. An element is therefore picked up between one and two MouseHoverDelay
			// intervals after the cursor stops: between 500 and 1000 ms at the default.
			if (!IsMouseOver() && IsMousePositionStatic())
			{
				Point p = Cursor.Position;
				// The element is resolved before the bounds check. Points outside the top-level
				// window are then ignored even if the resolver returned an element.
				object ctrl = Source.Resolver.GetTopUIElementAtPoint(TopLevelControl, p);
				if (!TopLevelControl.Bounds.Contains(p)) return;

				// Moving over empty space leaves _lastCtrl unchanged. Returning to the same
				// element afterwards does not raise MouseEnter again; only a different element
				// does.
				if (ctrl != null && ctrl != _lastCtrl)
				{
					_lastCtrl = ctrl;
					Source.Resolver.HandleUIElementEventInt(_lastCtrl, UIElementAllEvents.MouseEnter);
				}
			}
			// Updated on every tick that gets past the first check, including ticks spent over
			// this panel, so the stillness test always compares consecutive ticks.
			_lastPoint = Cursor.Position;
		}

		bool IsMousePositionStatic()
		{
			// The cursor counts as still when it moved less than 3 pixels on each axis since the
			// previous tick. From (100,100), (102,98) is still but (103,100) is not.
			int x = Math.Abs(Cursor.Position.X - _lastPoint.X);
			int y = Math.Abs(Cursor.Position.Y - _lastPoint.Y);

			return x < 3 && y < 3;
		}

		void _browser_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
		{
			// Records what the browser actually finished loading; ShowUrl uses it to avoid
			// re-navigating to the same page.
			if (_browser.Document != null)
				_urlShown = e.Url.AbsoluteUri;
		}

		private bool IsMouseOver()
		{
			// The comparisons are strict, so row 0 and column 0 count as outside. For a width of
			// 200, only x from 1 to 199 is inside.
			Point p = PointToClient(Cursor.Position);
			return (p.X > 0 && p.Y > 0 && p.X < this.Width && p.Y < this.Height);
		}
		/// <summary>
		/// Makes the topic with the given URL show in the control.
		/// </summary>
		/// <param name="url">URL of the topic to be displayed in the control.</param>
		private void ShowUrl(string url)
		{
			if (IsDisposed || _browser == null)
				return;
			// Skips null or empty URLs and the page already loaded. The comparison is exact string
			// equality with the last completed AbsoluteUri, so a differently written form of the
			// same address navigates again.
			if (!string.IsNullOrEmpty(url) && url != _urlShown)
				_browser.Navigate(url);
		}
		/// <summary>
		/// Makes the topic associated with the active control to be displayed in this control.
		/// </summary>
		void _helpSource_ActiveControlChanged(object sender, CurrentUIElementEventArgs e)
		{
            if (IsDisposed)
                return;

            string rootElement = "";
			if (TopLevelControl != null)
				rootElement = TopLevelControl.Name;

			string elementName = Source.Resolver.GetTopLevelParentName(e.Control);
			MapItem info = Source.GetHelpTopicByEvent(e.Control, e.ShowTopicEvent);
			if (info == null)
				return;
			// The topic is applied only when the element's top-level parent has the same Name as
			// this control's top-level control. An unparented panel compares against "". Names are
			// compared, not instances, so two forms with equal names both match.
			if (elementName == rootElement)
			{
				// A MapItem without a resolved HelpTopic sets CurrentTopic to null. That fires
				// CurrentTopicChanged but leaves the last page in the browser.
				CurrentTopic = info.HelpTopic;
			}
		}

		/// <summary>
		/// Redirects any navigation whose URL the provider rewrites: the original request is
		/// cancelled and the corrected URL is navigated instead. That second navigation raises this
		/// handler again, so the loop stops only when CorrectUrl returns its input unchanged.
		/// </summary>
		void _browser_Navigating(object sender, WebBrowserNavigatingEventArgs e)
		{
            string url = e.Url.OriginalString;
			string correctedUrl = Provider.CorrectUrl(url);
			if (correctedUrl != url)
			{
				e.Cancel = true;
				_browser.Navigate(correctedUrl);
			}

			// If the browser leaves the current topic's page, for example through a link inside
			// the topic, the topic is dropped. Both sides go through GetFullUrl and CorrectUrl.
			// They are compared as unescaped absolute URIs ignoring case, so "…/Intro.htm" and
			// "…/intro.htm" count as the same page.
			if (_currentTopic != null && Uri.Compare(
				new Uri(Provider.CorrectUrl(Provider.GetFullUrl(_currentTopic.Url))),
				new Uri(correctedUrl),
				UriComponents.AbsoluteUri, UriFormat.SafeUnescaped,
				StringComparison.InvariantCultureIgnoreCase) != 0)
			{
				// The field is cleared directly, so neither CurrentTopicChanging nor
				// CurrentTopicChanged fires, and IsPinnedDown does not prevent it.
				_currentTopic = null;
			}
		}

		private bool IsDesignMode
		{
			get
			{
				// Any sited ancestor in design mode counts, so a panel nested inside a designed
				// container is treated as being in design mode too.
				Control ctrl = this;
				while (ctrl != null)
				{
					if (ctrl.Site != null && ctrl.Site.DesignMode)
						return true;
					ctrl = ctrl.Parent;
				}
				return false;
			}
		}

		bool DisableNavigationSounds
		{
			get => _disableNavigationSounds;
			set 
			{
				// A failing call is swallowed and the backing field keeps its old value, so the
				// getter reports the last value that was applied successfully.
				try
				{
					CoInternetSetFeatureEnabled(FEATURE_DISABLE_NAVIGATION_SOUNDS, SET_FEATURE_ON_PROCESS, value);
					_disableNavigationSounds = value;
				}
				catch { /* don't crash, just ignore */ }
			}
		}

		internal C1HelpSource Source
		{
			get
			{
				return _helpSource;
			}
			set
			{
				// The old source is unsubscribed before the new one is subscribed, so a panel
				// never receives ActiveControlChanged from two sources. _capture is null during
				// construction and before the handle exists, so the refresh is skipped then.
				if (_helpSource != value)
				{
					if (_helpSource != null)
						_helpSource.ActiveControlChanged -= _helpSource_ActiveControlChanged;

					_helpSource = value;

					if (_helpSource != null)
						_helpSource.ActiveControlChanged += new UIElementChangedEventHandler(_helpSource_ActiveControlChanged);
					// The capture strip reflects the current source, so it is refreshed whenever
					// the source object changes.
					if (_capture != null)
						_capture.RefreshControlState();
				}
			}
		}

		#endregion

		#region Internal members

		internal bool SelectTopic(object control, MapItemType topicAssignmentType)
		{
			HelpTopicSelectorForm c1DynamicHelpWizard			= new HelpTopicSelectorForm();
			c1DynamicHelpWizard.UIElement						= control;
			c1DynamicHelpWizard.DynamicHelp					= this;
			c1DynamicHelpWizard.ItemType			= topicAssignmentType;
			// The wizard is modal. The map is refreshed only when the user confirms, and the
			// result tells the caller whether they did.
			bool result										= c1DynamicHelpWizard.ShowDialog() == DialogResult.OK;
			if (result)
				Source.TopicMap.Refresh();
			return result;
		}
		#endregion

		#region IExtenderProvider Members

		/// <summary>
		/// Determines if this object can provide a HelpTopic property to the given object.
		/// </summary>
		/// <param name="extendee">The Object to receive the extender properties.</param>
		/// <returns>True if this object can provide the extender properties.</returns>
		bool IExtenderProvider.CanExtend(object extendee)
		{
			// Any component except another C1DynamicHelp, including this one, gets the HelpTopic
			// property.
			return (extendee is Component) && !(extendee is C1DynamicHelp);
		}
		/// <summary>
		/// Associates the given <see cref="MapItem"/> with the given UI element.
		/// </summary>
		public void SetHelpTopic(System.ComponentModel.Component uiElement, MapItem info)
		{
			SetHelpTopicInternal(uiElement, info);
		}
		
		/// <summary>
		/// Associates the given <see cref="MapItem"/> with the given UI element.
		/// </summary>
		internal void SetHelpTopicInternal(object uiElement, MapItem info)
		{
			if (uiElement == null)
				return;
			// A null MapItem or an empty URL removes the element's mapping, so clearing the URL
			// deletes the entry. A null element is ignored.
			if (info == null || string.IsNullOrEmpty(info.Url))
			{
				Source.TopicMap.Remove(uiElement);
				return;
			}

			Source.TopicMap.Add(uiElement, info);
		}

		/// <summary>
		/// Gets the <see cref="MapItem"/> associated with the given UI element.
		/// </summary>
		[Editor("C1.Win.C1DynamicHelp.Design.C1HelpTopicEditor, C1.Win.C1DynamicHelp.4.Design, Version=4.0.20211.495, Culture=neutral, PublicKeyToken=f95c5890a3995862", typeof(UITypeEditor))]
		public MapItem GetHelpTopic(System.ComponentModel.Component uiElement)
		{
			// Unmapped or null elements yield null rather than throwing.
			if (uiElement != null && Source.TopicMap.ContainsKey(uiElement))
				return Source.TopicMap[uiElement];
			return null;
		}
		#endregion
	}
}
