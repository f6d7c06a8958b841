using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Collections;
using System.Runtime.CompilerServices;
using C1.Util.Localization;

namespace C1.Win.C1Sizer
{
	/// <summary>
	/// Provides data for the ResizingFont and ResizingControl events.
	/// </summary>
	public class C1SizerLightEventArgs : EventArgs
	{
		private Control ctrl;
		private bool     cancel;

		/// <summary>
		/// Initializes a new instance of a <see cref="C1SizerLightEventArgs"/> class.
		/// </summary>
		/// <param name="control">Control that is being resized.</param>
		internal C1SizerLightEventArgs(Control control)
		{
			this.ctrl = control;
			this.cancel = false;
		}

	    /// <summary>
		/// Control that is being resized.
		/// </summary>
		public Control Control
		{
			get
			{
				return ctrl;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether control resizing is being cancelled.
		/// </summary>
		public bool Cancel
		{
			get
			{
				return cancel;
			}
			set
			{
				cancel = value;
			}
		}
	}

	/// <summary>
    /// Provides automatic resizing ability to forms. 
    /// </summary>
    /// <remarks>
 	/// <para>When a form is resized, the <see cref="C1SizerLight"/> component changes
	/// the size and location of the controls within the form, as well as their
	/// fonts.</para>
	///
	/// <para>Use <see cref="SetAutoResize"/> method to enable automatic 
    ///  resizing for the specified form. Use <see cref="GetAutoResize"/> method to determine 
	/// whether automatic resizing is enabled for the specified form, and <see cref="Enabled"/>
	/// to disable it if necessary.</para>
	/// 
	/// <para>To disable automatic font resizing, set the <see cref="ResizeFonts"/> property to false,
	/// otherwise the C1SizerLight will resize fonts in controls according to the ratio
	/// of current and original form sizes.</para>
	/// 
	/// <para>The original control sizes and font sizes are saved every time the
	/// <see cref="SetAutoResize"/> method is called, or any time that the layout
	/// of the form's child controls changes.</para>
	/// 
	/// <para>In addition, the <see cref="ResizingControl"/> event is fired before the
	/// control is resized. The <see cref="ResizingFont"/> event is fired before the control font
	/// is resized. You can disable resizing of a control in a code by setting the
	/// Cancel property of <see cref="C1SizerLightEventArgs"/> to True in the event handler.
	/// For example, you can disable resizing of an edit control with
	/// multiline text if you want to keep multiline text visible.</para>
	/// 
	/// </remarks>
	[ToolboxBitmap(typeof(C1SizerLight), "C1SizerLight.png")]
    [Designer(typeof(C1.Win.C1Sizer.Design.SizerLightDesigner))]
    [LicenseProvider(typeof(LicenseProvider))]
	[ProvideProperty("AutoResize", typeof(Form))]
	public class C1SizerLight : Component, IExtenderProvider,
		System.ComponentModel.ISupportInitialize
    {
        #region Fields

        /// <summary>
        /// Lower limit for scaled font sizes, so a very small form still gives a usable font.
        /// </summary>
        private const float MINIMUM_FONT_SIZE = 2f;

        private ControlState _mainWinInfo;
		private bool _enabled = true;
		private bool _resizeFont = true;
		/// <summary>
		/// These back the explicit event accessors. The Synchronized attribute makes add and remove
		/// lock on this instance.
		/// </summary>
		private C1SizerLightEventHandler ResizingFontEvent;
		private C1SizerLightEventHandler ResizingControlEvent;
		/// <summary>
		/// Setting child bounds raises Layout and SizeChanged again. This flag stops both
		/// re-entering Resize and replacing the saved layout in the middle of a pass.
		/// </summary>
		private bool _resizing;

        #endregion 

		#region C1SizerLight Events

		/// <summary>
		/// Occurs before the font of a control is resized.
		/// </summary>
		/// <remarks>Set the Cancel property of the event data to True to keep the current font.</remarks>
		[C1Description("ResizingFont", "Fires before the C1SizerLight resizes the font in a control in response to the form being resized.")]
		public event C1SizerLightEventHandler ResizingFont 
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add	{ ResizingFontEvent += value; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove	{ ResizingFontEvent -= value; }
		}
		/// <summary>
		/// Occurs before a control is resized.
		/// </summary>
		/// <remarks>Set the Cancel property of the event data to True to keep the current bounds of the control.</remarks>
		[C1Description("ResizingControl", "Fires before the C1SizerLight resizes a control in response to the form being resized.")]
		public event C1SizerLightEventHandler ResizingControl 
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add	{ ResizingControlEvent += value; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove	{ ResizingControlEvent -= value; }
		}


		#endregion 

        /// <summary>
        /// Initializes a new instance of the <see cref="C1SizerLight"/> class.
        /// Requires a container that exists already and uses <see cref="Container.Add"/>
		/// to add this instance to the container.
        /// </summary>
        /// <param name="container">A valid container where you want to add <see cref="C1SizerLight"/>.</param>
        public C1SizerLight(IContainer container)
        {
			C1.Util.Licensing.LicensingHelper.CheckLicense(typeof(C1SizerLight), this);
            container.Add(this);
        }

 		/// <summary>
        /// Initializes a new instance of the <see cref="C1SizerLight"/> class.
		/// Use this constructor if you want to create a C1SizerLight separate from 
		/// a container. 
        /// </summary>
        public C1SizerLight()
        {
			C1.Util.Licensing.LicensingHelper.CheckLicense(typeof(C1SizerLight), this);
        }

		//---------------------------------------------------------------------------

		#region IDisposable override
		protected override void Dispose(bool disposing)
		{
            // Binds the form again with Enabled false, so no further resizing runs. The cast holds
            // because only SetAutoResize chooses the target, and UpdateWinInfo keeps it.
            if (_mainWinInfo != null && _mainWinInfo.TargetControl != null)
                SetAutoResize((Form)_mainWinInfo.TargetControl, false);
			base.Dispose(disposing);
		}
		#endregion

        #region Public properties


        /// <summary>
        /// Indicates whether the sizer is enabled at run-time.
        /// </summary>
		[DefaultValue(true)]
		[C1Description("Enabled", "Determines whether controls will be automatically resized with the form at run-time.")]
		public bool Enabled
		{
			get 
			{
				return _enabled;
			}
			set
			{
				_enabled = value;
				// Turning the sizer on takes the current layout as the new original, so later
				// scaling is measured from these sizes.
				if (_enabled)
					UpdateWinInfo();
			}
		}

		/// <summary>
		/// Indicates whether font resizing is enabled at run-time.
		/// </summary>
		[DefaultValue(true)]
		[C1Description("ResizeFonts", "Determines whether fonts will be automatically resized with the form at run-time.")]
		public bool ResizeFonts 
		{
			get
			{
				return _resizeFont;
			}
			set
			{
				_resizeFont = value;
			}
		}
        #endregion

        #region IExtenderProvider Members
        bool IExtenderProvider.CanExtend(object target)
        {
            return target is Form;
        }
        #endregion

        #region ISupportInitialize Members
        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
            // The snapshot is taken once the designer code has created and placed every control.
            UpdateWinInfo();
        }
        #endregion

        #region Extender Section

		/// <summary>
		/// Gets a value indicating whether automatic resizing is enabled for the specified form.
		/// </summary>
        [Category("Layout")]
        public bool GetAutoResize(Form frm)
        {
			// This has a side effect: asking about a form that is not bound binds it with resizing
			// on. So the result is false only when that form is already bound and Enabled is
			// false.
			if ( _mainWinInfo == null || _mainWinInfo.TargetControl != frm )
			{
				SetAutoResize(frm, true);
			}

			return _mainWinInfo != null && _mainWinInfo.TargetControl == frm && Enabled;
		}

		/// <summary>
		/// Enables or disables automatic resizing for the specified form.
		/// </summary>
		public void SetAutoResize(Form frm, bool value)
		{
			// Only one form is served at a time, and binding a new form unhooks the old one.
			// Removal works because delegates compare equal by target and method.
			if ( _mainWinInfo != null )
			{
				_mainWinInfo.TargetControl.SizeChanged -= new EventHandler(Control_SizeChanged);
				_mainWinInfo.TargetControl.Layout -= new LayoutEventHandler(Control_Layout);
				_mainWinInfo = null;
			}

			_mainWinInfo = new ControlState(frm);
			_mainWinInfo.TargetControl.SizeChanged += new EventHandler(Control_SizeChanged);
			_mainWinInfo.TargetControl.Layout += new LayoutEventHandler(Control_Layout);
			Enabled = value;
		}

		// called when the layout of a child control changes
		private void Control_Layout(object sender, LayoutEventArgs e)
		{
			// Layout of the form itself is ignored. Only changes to child layout rebuild the saved
			// originals. Doing so during a resize would make the scaling compound.
			if (e.AffectedControl == _mainWinInfo.TargetControl)
				return;
			if (_resizing) // are we called while resizing?
				return;
			UpdateWinInfo();
		}

		private void Control_SizeChanged(object sender, System.EventArgs e)
		{
			if (_enabled && !DesignMode)
				Resize(_mainWinInfo);
		}
        #endregion

        #region Implementation

		// Updates the cache of original control sizes
		private void UpdateWinInfo()
		{
			if (_mainWinInfo == null || _mainWinInfo.TargetControl == null) return;
			_mainWinInfo = new ControlState(_mainWinInfo.TargetControl);
		}

        // Resizes the form and its contents
        private void Resize(ControlState winInfo)
        {
			if (_resizing)
				return; // prevent recursive calls
			_resizing = true;
            SizeControl(winInfo);
			_resizing = false;
        }

		/// <summary>
		/// Every pass scales from the saved original bounds and client area, not from current
		/// values, so rounding errors do not build up across repeated resizes.
		/// </summary>
		private void SizeControl(ControlState winInfo)
		{
			if (winInfo.Children.Count == 0) 
				return;

            Rectangle formClientRect = winInfo.ClientArea;
			Rectangle clientRect	 = ClientAreaCalculator.GetClientArea(winInfo.TargetControl);

            // For example, an original width of 400 and a current width of 600 give 1.5. A zero
            // original width gives 0, which collapses children to zero size and skips font
            // scaling.
            double wScale  = (formClientRect.Width > 0) ? (double)clientRect.Width / formClientRect.Width : 0.0;
            double hScale  = (formClientRect.Height > 0) ? (double)clientRect.Height / formClientRect.Height : 0.0;
            // Fonts use the smaller factor, so text still fits in the tighter direction. With 1.5
            // and 1.2, fonts grow by 1.2.
            double tScale = Math.Min(wScale, hScale);

			foreach( object obj in winInfo.Children.Keys )
			{
				ControlState ctrl = (ControlState)winInfo.Children[obj];
				Control child = ctrl.TargetControl;

				Form frm = child.TopLevelControl as Form;
				// The return ends the whole pass, not just this child.
				if (frm != null && frm.WindowState == FormWindowState.Minimized)
					// do not resize minimized form
					return;

				// Docking places these children itself. Only their contents are scaled, each
				// against that child's own saved state.
				if ( child.Dock != DockStyle.None )
				{
					if ( child.Controls.Count > 0 )
					{
                        SizeControl(ctrl);
					}
					continue;
				}

				Control parent = child.Parent;
				if ( parent != null && parent is C1Sizer && 
				   ((C1Sizer)parent).ControlSizing != ControlSizing.Manual )
					// when control layout is controlled by C1Sizer,
					// do not attempt to resize it
					continue;

				// Scroll bars that are hidden, zero-sized, or on the right edge of a parent that
				// is not a form are left as they are. The horizontal case below does the same for
				// the bottom edge.
				if ( child is VScrollBar && parent != null &&
				   (!child.Visible || child.Width == 0 || child.Height == 0 ||
				    (ctrl.Bounds.Right >= formClientRect.Right && !(parent is Form))) )
				{
					continue;
				}
					
				if ( child is HScrollBar && parent != null &&
				   (!child.Visible || child.Width == 0 || child.Height == 0 ||
				    (ctrl.Bounds.Bottom >= formClientRect.Bottom && !(parent is Form))) )
				{
					continue;
				}

				// The selection is read before the bounds change and written back afterwards. Its
				// length is kept only while the combo box has focus.
				int selStart = 0;
				int selLen   = 0;

				// Special handling for a ComboBox since Set/Get the Text changes both
				// the SelectionStart and TextLength members.
				System.Windows.Forms.ComboBox cb = child as System.Windows.Forms.ComboBox;
				if ( cb != null && cb.DropDownStyle == ComboBoxStyle.DropDown )
				{
					selStart = cb.SelectionStart;
					selLen   = cb.SelectionLength;
				}

                // The same arguments object is raised again for ResizingFont. Cancel is still
                // false there, because a true value skips the child here.
                C1SizerLightEventArgs resizingArgs = new C1SizerLightEventArgs(child);
                OnResizingControl(resizingArgs);
				if ( resizingArgs.Cancel == true )
					continue;

                Rectangle newBounds = ctrl.Bounds;
                // Positions are measured from the client origin, and the cast truncates. A saved X
                // of 100 with origin 0 and wScale 1.5 gives 150.
                newBounds.X = (int)(wScale * (newBounds.X - clientRect.X)) + clientRect.X;
                newBounds.Y = (int)(hScale * (newBounds.Y - clientRect.Y)) + clientRect.Y;
                newBounds.Width = (int)(wScale * newBounds.Width);
                newBounds.Height = (int)(hScale * newBounds.Height);

                // Assigning only on a change avoids extra layout events.
                if (child.Bounds != newBounds)
					child.Bounds = newBounds;

				// Resize the font.
				if ((ResizeFonts) && (tScale > 0))
				{
                    OnResizingFont(resizingArgs);
					if ( resizingArgs.Cancel == false )
					{
						Font f = child.Font;
						// Scales from the saved original size. For example, 8.25 times 1.2 gives
						// 9.9. Only the name, size and style are carried into the new font.
						float sz = (float)(ctrl.FontSize * tScale);
						if (sz < MINIMUM_FONT_SIZE)
							sz = MINIMUM_FONT_SIZE;
						if (sz != f.Size)
							child.Font = new Font(f.Name, sz, f.Style);
					}
				}

				if ( cb != null && cb.DropDownStyle == ComboBoxStyle.DropDown )
				{
					cb.SelectionStart  = selStart;
					cb.SelectionLength = (!cb.Focused ? 0 : selLen);
				}

                // size children only if they are not PropertyGrid or DataGrid
				if (child.Controls.Count > 0 && 
                      !(child is PropertyGrid) &&
					  !(child is DataGrid))
                {
                    // size control only if not C1Sizer (in Auto mode)
                    if (!(child is C1Sizer) || ((C1Sizer)child).ControlSizing == ControlSizing.Manual)
                        // do not size TDBGrid and DbNavigator since this can break them
                        if ( !( child.GetType().ToString().EndsWith("C1TrueDBGrid") ) && 
                            !( child.GetType().ToString().EndsWith("C1DbNavigator") ) )
                        SizeControl(ctrl);
                }
            }
        }

		/// <summary>
		/// Raises the <see cref="ResizingFont"/> event.
		/// </summary>
		/// <param name="e">A <see cref="C1SizerLightEventArgs"/> that contains the event data.</param>
		protected void OnResizingFont(C1SizerLightEventArgs e)
		{
			if ( ResizingFontEvent != null )
				ResizingFontEvent(this, e);
		}

		/// <summary>
		/// Raises the <see cref="ResizingControl"/> event.
		/// </summary>
		/// <param name="e">A <see cref="C1SizerLightEventArgs"/> that contains the event data.</param> 
		protected void OnResizingControl(C1SizerLightEventArgs e)
		{
			if ( ResizingControlEvent != null )
				ResizingControlEvent(this, e);
		}

        #endregion 
    }

	#region helper for the sizer
	/// <summary>
	/// A snapshot of a control tree taken when this object is built. Children is keyed by the child
	/// control itself. Controls added later are missing until a Layout event rebuilds the snapshot.
	/// </summary>
	internal class ControlState
	{
		internal Control TargetControl;		 // Control
		internal float FontSize;           // original font size
		internal Rectangle ClientArea;     // original client rectangle
		internal Rectangle Bounds;         // original control rect
		internal Hashtable Children;	 // key: child control value: ControlState

		internal ControlState(Control control)
		{
			TargetControl	  = control;
			FontSize          = control.Font.Size;
			ClientArea		  = ClientAreaCalculator.GetClientArea(control);
            Bounds			  = control.Bounds;
            Children          = new Hashtable();

			foreach (Control child in control.Controls)
			{
				ControlState childWinInfo  = new ControlState(child);
				Children.Add(child, childWinInfo);
			}
		}
	}

	/// <summary>
	/// Returns the client rectangle minus the space taken by docked children. Fill and None take
	/// nothing away.
	/// </summary>
	internal class ClientAreaCalculator
	{
		internal static Rectangle GetClientArea(System.Windows.Forms.Control control)
		{
			Rectangle ContClientRect = control.ClientRectangle;

			foreach ( System.Windows.Forms.Control child in control.Controls )
			{
				switch ( child.Dock )
				{
					// Bottom and Right shrink only the size, while Top and Left also move the
					// origin. For a 400x300 client with a 20-high top bar and a 22-high bottom
					// bar, the result is Y 20 and height 258.
					case System.Windows.Forms.DockStyle.Bottom :
						ContClientRect.Height               -= child.Height;
						break;
					case System.Windows.Forms.DockStyle.Top :
						ContClientRect.Height               -= child.Height;
						ContClientRect.Y                    += child.Height;
						break;
					case System.Windows.Forms.DockStyle.Left :
						ContClientRect.Width                -= child.Width;
						ContClientRect.X                    += child.Width;
						break;
					case System.Windows.Forms.DockStyle.Right :
						ContClientRect.Width                -= child.Width;
						break;
				}
			}

			return( ContClientRect );
		}
	}
	#endregion 
}
